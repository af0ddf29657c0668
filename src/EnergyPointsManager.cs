/*
 * Manages energy points that regenerate over time. _addEnergyTime holds the moment of the next
 * point, and it is stored as ticks under "EnergyTime" in PlayerPrefs. Start loads it and calls
 * CheckEnergyTimer every 10 seconds. Each check grants one point for every 30-minute step since
 * that moment, then restarts the timer. When a point is taken, SetTimer and then CheckEnergyTimer
 * run in that order. Unlimited energy forces Amount to MaxAmount on every check.
 */
using UnityEngine;
using Soomla.Store;
using System;

public class EnergyPointsManager : ItemsManager
{
    #region const
    const int _checkInterval = 10; // cекунды
    /// <summary>
    /// There are 1800 seconds (30 minutes) between regenerated points.
    /// </summary>
    const double _energyTime_Seconds = 30*60; 
    #endregion

    public static EnergyPointsManager energyManager;

    public static UAction onEnergyTime = () => { };

    #region fields
    DateTime _addEnergyTime;
    #endregion

    #region properties
    public DateTime EnergyUpdateTime { get { return _addEnergyTime; } }
        /// <summary>
        /// Once the stored time has passed, the components become negative and the text turns into
        /// values like "-00:-05:-12". Days are not shown, only hours.
        /// </summary>
        public string EnergyUpdateTimeLeft
    {
        get
        {
            TimeSpan t = new TimeSpan(_addEnergyTime.Subtract(DateTime.Now).Ticks);
            return t.Hours.ToString("#00") + ":" + t.Minutes.ToString("#00") + ":" + t.Seconds.ToString("#00");
        }
    }
    #endregion

    #region methods

    #region Работа с энергией
    protected override string playerPrefName ()
    {
        return "Energy";
    }

    protected override string itemId ()
    {
        return MathRunStoreAsset.FULL_ENERGY.ItemId;
    }
    #endregion

    #endregion

    #region unity
    protected override void OnEnable () 
    {
        energyManager = this;
        // SetTimer is added before CheckEnergyTimer, so a taken point can restart the countdown
        // before that countdown is checked.
        onTakePoint += SetTimer; // ресет таймер при отнятии очка
        onTakePoint += CheckEnergyTimer; 
        base.OnEnable();
     }

    protected override void OnDisable () {
        energyManager = null;
        onTakePoint -= SetTimer;
        onTakePoint -= CheckEnergyTimer; 
        base.OnDisable();
    }
    
    /// <summary>
    /// Applies only to the full-energy item. A single-use good fills energy to the maximum, while a
    /// pack copies the store balance of the good it contains.
    /// </summary>
    public override void GivePoint(PurchasableVirtualItem item, string payload)
    {
        if (item.ItemId ==itemId())
        {
            if (item is SingleUseVG)
            {
                Amount = MaxAmount;
            }
            else if (item is SingleUsePackVG)
            {
                Amount = StoreInfo.GetItemByItemId(((SingleUsePackVG)item).GoodItemId).GetBalance();
            }
            if (onAmountChange!=null)
            {
                onAmountChange();
            }
        }
    }

    protected override void Start () 
    {
        base.Start();
        LoadTimer();
        InvokeRepeating("CheckEnergyTimer",0 ,_checkInterval);
    }

    public void CheckEnergyTimer ()
    {
        // The grant loop below still runs after this, whatever the result.
        if (StoreInfo.GetItemByItemId(MathRunStoreAsset.UNLIMITED_ENERGY.ItemId).GetBalance() > 0)
        {
            Amount = MaxAmount;
        }
        int mult = 0;
        bool changeSetTimer = false;
        for (; mult < MaxAmount; mult++) {
            // Checks whether each 30-minute step from _addEnergyTime has already passed. If the
            // timer fell 40 minutes ago, steps 0 and 1 have passed and step 2 is 20 minutes ahead,
            // so two points are granted. No more than MaxAmount points are granted per call.
            if (new DateTime(_addEnergyTime.AddSeconds(_energyTime_Seconds * mult).Ticks).Subtract(DateTime.Now).Ticks <= 0) {
                changeSetTimer = true;
                GivePoint();
            }
        }

        if (changeSetTimer) {
            // The timer restarts from now, so in the 40-minute example the 10 minutes already
            // spent toward the next point are not carried over.
            _addEnergyTime = DateTime.Now.AddSeconds(_energyTime_Seconds);
            PlayerPrefs.SetString("EnergyTime", _addEnergyTime.Ticks.ToString());
        }
    }

    // таймер энергии 
    private void LoadTimer ()
    {
        // When no time is stored, now is used, so the first check grants one point. A stored value
        // that is not a number makes Int64.Parse throw.
        _addEnergyTime = new DateTime(Int64.Parse(PlayerPrefs.GetString("EnergyTime", DateTime.Now.Ticks.ToString())));
    }

    /// <summary>
    /// Restarts the countdown only when Amount equals MaxAmount - 1, for example 4 of 5; at lower
    /// amounts the running countdown is kept. The time is saved in either case.
    /// </summary>
    void SetTimer () {
        if (Amount == MaxAmount - 1) {
            _addEnergyTime = DateTime.Now.AddSeconds(_energyTime_Seconds);
        }
        PlayerPrefs.SetString("EnergyTime", _addEnergyTime.Ticks.ToString());
    }
    #endregion
}
