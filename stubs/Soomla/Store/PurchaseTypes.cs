// Stand-in for the store package's purchase types, written from MathRunStoreAsset, StoreItem and
// StoreController: a price in virtual currency is paid for real from the balances; market billing
// answers unpaid unless a test has set SoomlaStore.TestMarketPays.
using System;

namespace Soomla.Store
{
    public abstract class PurchaseType
    {
        public abstract string GetPrice();

        internal abstract bool CanAfford();

        internal abstract void Buy(PurchasableVirtualItem item);
    }

    public class MarketItem
    {
        // Empty: there is no market to report a localized price, so the asset price is shown.
        public string MarketPriceAndCurrency = string.Empty;
        // Filled from the item by SoomlaStore.Initialize, as there is no market to fetch them from.
        public string MarketTitle = string.Empty;
        public string MarketDescription = string.Empty;

        internal readonly string productId;
        internal readonly double price;

        internal MarketItem(string productId, double price)
        {
            this.productId = productId;
            this.price = price;
        }
    }

    public class PurchaseWithMarket : PurchaseType
    {
        private MarketItem _marketItem;

        public PurchaseWithMarket(string productId, double price)
        {
            _marketItem = new MarketItem(productId, price);
        }

        public MarketItem MarketItem { get { return _marketItem; } }

        public override string GetPrice()
        {
            return _marketItem.price.ToString();
        }

        internal override bool CanAfford()
        {
            return true;
        }

        internal override void Buy(PurchasableVirtualItem item)
        {
            StoreEvents.OnItemPurchaseStarted(item);
            if (!SoomlaStore.TestMarketPays)
            {
                StoreEvents.OnMarketPurchaseCancelled(item);
                return;
            }
            item.Give(1);
            StoreEvents.OnItemPurchased(item, string.Empty);
        }
    }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        private string _targetItemId;
        private int _amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            _targetItemId = targetItemId;
            _amount = amount;
        }

        public string TargetItemId { get { return _targetItemId; } }
        public int Amount { get { return _amount; } }

        public override string GetPrice()
        {
            return _amount.ToString();
        }

        internal override bool CanAfford()
        {
            return StoreInventory.GetItemBalance(_targetItemId) >= _amount;
        }

        // An unaffordable buy throws before anything is raised or given.
        internal override void Buy(PurchasableVirtualItem item)
        {
            if (!CanAfford())
                throw new InvalidOperationException("Not enough " + _targetItemId + " to buy " + item.ItemId);
            StoreEvents.OnItemPurchaseStarted(item);
            StoreInfo.GetItemByItemId(_targetItemId).Give(-_amount);
            item.Give(1);
            StoreEvents.OnItemPurchased(item, string.Empty);
        }
    }
}
