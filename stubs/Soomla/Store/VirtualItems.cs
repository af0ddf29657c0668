// Stand-in for the store package's virtual items, written from MathRunStoreAsset and the scripts
// that read them: goods, currencies and packs whose balances are kept by item id in StoreInventory.
namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualGood[] GetGoods();
    }

    /// <summary>
    /// Empty in this stub, unlike the store package's category, which carries a name and the item
    /// ids of the goods in it.
    /// </summary>
    public class VirtualCategory
    {
    }

    public abstract class VirtualItem
    {
        private string _name;
        private string _description;
        private string _itemId;

        protected VirtualItem(string name, string description, string itemId)
        {
            _name = name;
            _description = description;
            _itemId = itemId;
        }

        public string Name { get { return _name; } }
        public string Description { get { return _description; } }
        public string ItemId { get { return _itemId; } }

        public int GetBalance()
        {
            return StoreInventory.GetItemBalance(_itemId);
        }

        public void ResetBalance(int balance)
        {
            StoreInventory.SetBalance(this, balance);
        }

        // Adds amount (negative takes) to the balance; packs give their contents instead.
        internal virtual void Give(int amount)
        {
            StoreInventory.SetBalance(this, GetBalance() + amount);
        }

        internal abstract void RaiseBalanceChanged(int balance, int amountAdded);
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        private PurchaseType _purchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            _purchaseType = purchaseType;
        }

        public PurchaseType PurchaseType { get { return _purchaseType; } }

        public bool CanAfford()
        {
            return _purchaseType.CanAfford();
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }

        internal override void RaiseBalanceChanged(int balance, int amountAdded)
        {
            StoreEvents.OnGoodBalanceChanged(this, balance, amountAdded);
        }
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }
    }

    // Owned or not: its balance is 1 once given and never goes above it.
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
        }

        internal override void Give(int amount)
        {
            StoreInventory.SetBalance(this, GetBalance() + amount > 0 ? 1 : 0);
        }
    }

    // Giving one pack gives its amount of the good GoodItemId.
    public class SingleUsePackVG : VirtualGood
    {
        private string _goodItemId;
        private int _goodAmount;

        public SingleUsePackVG(string goodItemId, int amount, string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            _goodItemId = goodItemId;
            _goodAmount = amount;
        }

        public string GoodItemId { get { return _goodItemId; } }

        internal override void Give(int amount)
        {
            StoreInfo.GetItemByItemId(_goodItemId).Give(amount * _goodAmount);
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId)
            : base(name, description, itemId)
        {
        }

        internal override void RaiseBalanceChanged(int balance, int amountAdded)
        {
            StoreEvents.OnCurrencyBalanceChanged(this, balance, amountAdded);
        }
    }

    // Giving one pack gives its amount of the currency.
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        private int _currencyAmount;
        private string _currencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            _currencyAmount = currencyAmount;
            _currencyItemId = currencyItemId;
        }

        internal override void Give(int amount)
        {
            StoreInfo.GetItemByItemId(_currencyItemId).Give(amount * _currencyAmount);
        }

        /// <summary>
        /// Raises nothing, so ResetBalance on a pack stores a balance here without any event,
        /// unlike the store package, whose currency packs keep no balance and refuse a reset with
        /// an error.
        /// </summary>
        internal override void RaiseBalanceChanged(int balance, int amountAdded)
        {
        }
    }
}
