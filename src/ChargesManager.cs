/*
 * Tracks charges as a Soomla virtual good. Load pulls the balance and raises onAmountChange, and
 * store balance events for this good overwrite Amount. Spending a charge writes the new balance
 * straight to the store, which is why Save is left empty.
 */
using UnityEngine;
using Soomla.Store;

public class ChargesManager : ItemsManager
{
    #region methods

    #region Работа с игровыми валютами
    protected override string playerPrefName ()
    {
        return "Charges";
    }

    protected override string itemId ()
    {
        return MathRunStoreAsset.SINGLE_CHARGE_POINT.ItemId;
    }
    #endregion
    #endregion

    protected override void Start()
    {
        base.Start();
        // This subscription is removed in OnDestroy, not in OnDisable, so it stays active while
        // the component is disabled.
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
    }

    void OnDestroy()
    {
        StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
    }

    /// <summary>
    /// Empty on purpose, because TakePoint already persists the balance to the store.
    /// </summary>
    public override void Save()
    {
    }
    public override void TakePoint()
    {
        base.TakePoint();
        StoreInfo.GetItemByItemId(itemId()).ResetBalance(Amount);
    }

    public override void Load()
    {
        if (SoomlaStore.Initialized)
        {
            Amount = StoreInfo.GetItemByItemId(itemId()).GetBalance();
            if (onAmountChange!=null)
            {
                onAmountChange();
            }
        }
    }

    /// <summary>
    /// Unlike Load, this updates Amount without raising onAmountChange.
    /// </summary>
    void onGoodBalanceChanged (VirtualItem item, int amount, int added) {
        if (item.ItemId == itemId()) {
            Amount = amount;
        }
    }
}
