// Stand-in for the store package's store, catalogue, inventory and events, written from the
// scripts that call them. Balances are kept on the device (PlayerPrefs) by item id and every
// change raises its balance event; there is no billing service, so restoring transactions restores nothing.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class SoomlaStore
    {
        // For tests only: lets market billing pay. The game never sets it; unset, every market
        // purchase is cancelled unpaid.
        public static bool TestMarketPays = false;

        private static bool _initialized = false;

        public static bool Initialized { get { return _initialized; } }

        public static void Initialize(IStoreAssets storeAssets)
        {
            StoreInfo.SetStoreAssets(storeAssets);
            _initialized = true;
            StoreEvents.OnSoomlaStoreInitialized();
        }

        public static void StartIabServiceInBg()
        {
        }

        public static void StopIabServiceInBg()
        {
        }

        public static void RestoreTransactions()
        {
            StoreEvents.OnRestoreTransactionsFinished(false);
        }
    }

    public static class StoreInfo
    {
        private static List<VirtualGood> _goods = new List<VirtualGood>();
        private static List<VirtualCurrency> _currencies = new List<VirtualCurrency>();
        private static Dictionary<string, VirtualItem> _items = new Dictionary<string, VirtualItem>();

        public static List<VirtualGood> Goods { get { return _goods; } }
        public static List<VirtualCurrency> Currencies { get { return _currencies; } }

        public static VirtualItem GetItemByItemId(string itemId)
        {
            VirtualItem item;
            if (!_items.TryGetValue(itemId, out item))
                throw new KeyNotFoundException("No virtual item with id " + itemId);
            return item;
        }

        internal static void SetStoreAssets(IStoreAssets storeAssets)
        {
            _goods = new List<VirtualGood>(storeAssets.GetGoods());
            _currencies = new List<VirtualCurrency>(storeAssets.GetCurrencies());
            _items = new Dictionary<string, VirtualItem>();
            foreach (var currency in _currencies)
                _items[currency.ItemId] = currency;
            foreach (var pack in storeAssets.GetCurrencyPacks())
                Register(pack);
            foreach (var good in _goods)
                Register(good);
        }

        static void Register(PurchasableVirtualItem item)
        {
            _items[item.ItemId] = item;
            var market = item.PurchaseType as PurchaseWithMarket;
            if (market != null)
            {
                market.MarketItem.MarketTitle = item.Name;
                market.MarketItem.MarketDescription = item.Description;
            }
        }
    }

    public static class StoreInventory
    {
        public static int GetItemBalance(string itemId)
        {
            return UnityEngine.PlayerPrefs.GetInt("soomla_balance_" + itemId);
        }

        public static void GiveItem(string itemId, int amount)
        {
            StoreInfo.GetItemByItemId(itemId).Give(amount);
        }

        // Throws for an unknown id, an item that cannot be bought and an unaffordable price.
        public static void BuyItem(string itemId)
        {
            var item = (PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId);
            item.PurchaseType.Buy(item);
        }

        internal static void SetBalance(VirtualItem item, int balance)
        {
            int old = GetItemBalance(item.ItemId);
            UnityEngine.PlayerPrefs.SetInt("soomla_balance_" + item.ItemId, balance);
            item.RaiseBalanceChanged(balance, balance - old);
        }
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized = delegate { };
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
        public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
        public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
        // Item, new balance, amount added (negative when taken).
        public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
        public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
        // True when something was restored.
        public static Action<bool> OnRestoreTransactionsFinished = delegate { };
    }
}
