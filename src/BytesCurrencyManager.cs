/*
 * Mirrors the Bytes virtual currency between the Soomla store and the inherited Amount. Store
 * balance events for this item overwrite Amount and raise both change events. At game over, the
 * run's score and quality score are added and saved back to the store. Load and Save do nothing
 * until the store is initialized.
 */
using UnityEngine;
using Soomla.Store;

public class BytesCurrencyManager : ItemsManager 
{
    public static BytesCurrencyManager bytesManager;
    /// <summary>
    /// Instance event that starts as an empty handler; it receives the currency, the new balance
    /// and the amount added.
    /// </summary>
    public UAction<VirtualCurrency, int, int> onCurrencyBalanceChanged = (a, b, c) => { };

    #region unity
    protected override void OnEnable () {
        bytesManager = this;
        StoreEvents.OnCurrencyBalanceChanged += _onCurrencyBalanceChangedHandle;
    }

    protected override void OnDisable () {
        bytesManager = null;
        StoreEvents.OnCurrencyBalanceChanged -= _onCurrencyBalanceChangedHandle;
    }

    protected override void Start () {
        base.Start();
        // Needs GamePlayDirector's static instance to be set when Start runs, or this line throws.
        GamePlayDirector.gamePlayDirector.onGameOver += onGameOverHandler;
    }

    protected override void onStoreInitialized () {
        base.onStoreInitialized();
    }
    #endregion
    #region methods
    void _onCurrencyBalanceChangedHandle ( VirtualCurrency currency, int amount, int added ) {
        // The store raises this event for every currency, so only changes to this item's id are
        // applied.
        if (currency.ItemId == itemId()) {
            Amount = amount;
            if (onCurrencyBalanceChanged != null) {
                onCurrencyBalanceChanged(currency, amount, added);
            }
            if (onAmountChange != null) {
                onAmountChange();
            }
        }
    }

    void onGameOverHandler () {
        // For example, Amount 50 with score 12 and quality score 3 becomes 65, and that total is
        // then written to the store.
        Amount += GamePlayDirector.gamePlayDirector.GetScore() + GamePlayDirector.gamePlayDirector.qualityScore;
        Save();
    }

    protected override string playerPrefName () {
        return "Bytes";
    }

    protected override string itemId () {
        return MathRunStoreAsset.BYTES_CURRENCY.ItemId;
    }

    public override void Load () {
        if (SoomlaStore.Initialized) {
            Amount = StoreInfo.GetItemByItemId(itemId()).GetBalance();
        }
    }

    public override void Save () {
        if (SoomlaStore.Initialized) {
            // Overwrites the store balance with the local Amount rather than adding to it.
            StoreInfo.GetItemByItemId(itemId()).ResetBalance(Amount);
        }
    }
    #endregion
}
