/*
 * Keeps a saved point count for one store item, capped by a maximum, and announces every change
 * through static events. On enable the instance becomes the static manager, listens for store
 * purchases with GivePoint and hooks Save to onAmountChange, so each change that raises
 * onAmountChange is written to PlayerPrefs. Start loads the count and raises onStarted. It then
 * loads again once the store is initialized, either at once or when the store's init event fires.
 * Subclasses supply the PlayerPrefs key and the store item id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

/// <summary>
/// Base class for controlling different items -> focus areas: mice, cheese - tokens, superhealth + give/take lives and add/remove focus mode activation item
/// </summary>
public abstract class ItemsManager : MonoBehaviour, IBindable, IGettableProperties
{
    /// <summary>
    /// The events are static, so their handlers are shared by every ItemsManager subclass. Starting
    /// each with an empty delegate keeps it non-null until UnbindAll sets onAmountChange to null.
    /// </summary>
    public static UAction
        onStarted = delegate { },
        onAmountChange = delegate { },
        onTakePoint = delegate { },
        onGivePoint = delegate { };

    [SerializeField]
    private int _maxAmount = 10;
    public int MaxAmount
    {
        get
        {
            // A serialized maximum of zero or less means no cap: with _maxAmount 0, MaxAmount is
            // int.MaxValue.
            return _maxAmount > 0 ? _maxAmount : int.MaxValue;
        }
        protected set
        {
            _maxAmount = value;
        }
    }

    [SerializeField]
    private int _pointsAmount;
    public int Amount
    {
        get
        {
            return _pointsAmount;
        }
        protected set
        {
            _pointsAmount = value;
        }
    }

    /// <summary>
    /// Set to the most recently enabled instance, and set to null when any instance is disabled.
    /// </summary>
    public static ItemsManager manager;

    protected virtual void OnEnable()
    {
        manager = this;
        StoreEvents.OnItemPurchased += GivePoint;
        onAmountChange += Save; //Auto Save
    }

    protected virtual void OnDisable()
    {
        manager = null;
        onAmountChange -= Save; //Fail safe
        StoreEvents.OnItemPurchased -= GivePoint;
    }

    protected virtual void Start()
    {
        Load();
        if (onStarted != null) onStarted();

        // If the store is already up, the second load runs now; otherwise it waits for the store's
        // init event.
        if (SoomlaStore.Initialized)
        {
            onStoreInitialized();
        }
        else StoreEvents.OnSoomlaStoreInitialized += onStoreInitialized;
    }

    protected virtual void onStoreInitialized() { Load(); }

    public virtual void Load()
    {
        // A missing key starts the count at the raw serialized maximum, not the capped MaxAmount,
        // so a maximum of 0 starts the count at 0.
        _pointsAmount = PlayerPrefs.GetInt(playerPrefName(), _maxAmount);
    }

    public virtual void Save()
    {
        PlayerPrefs.SetInt(playerPrefName(), _pointsAmount);
    }

    public virtual void TakePoint()
    {
        // Taking a point at zero does nothing and raises no events.
        if (_pointsAmount > 0)
        {
            _pointsAmount--;
            if (onAmountChange != null) onAmountChange();
            if (onTakePoint != null) onTakePoint();
        }
    }

    public virtual void GivePoint()
    {
        if (_pointsAmount < MaxAmount)
        {
            _pointsAmount += 1;
            if (onAmountChange != null) onAmountChange();
        }

    }

    public virtual void GivePoints(int amount = 1)
    {
        if (_pointsAmount < MaxAmount)
        {
            // Clamps to MaxAmount. Comparing with MaxAmount - amount, instead of adding first,
            // keeps a positive amount from pushing the sum past int range when MaxAmount is
            // int.MaxValue. Example: max 10, count 5, amount 7: 5 > 3, so the count becomes 10.
            _pointsAmount = _pointsAmount > MaxAmount - amount ? MaxAmount : _pointsAmount + amount;
            if (onAmountChange != null) onAmountChange();
        }
    }

    /// <summary>
    /// Purchase handler: it acts when the bought item is this manager's good, or a pack of it. It
    /// replaces the count with the store balance rather than adding to it.
    /// </summary>
    public virtual void GivePoint(PurchasableVirtualItem item, string payload)
    {
        if (item.ItemId == itemId() || (item is SingleUsePackVG && ((SingleUsePackVG)item).GoodItemId == itemId()))
        {
            if (item is SingleUseVG) // mouse
            {
                _pointsAmount = item.GetBalance();
            }
            else if (item is SingleUsePackVG) // cheese token
            {
                // For a pack, the balance of the good inside the pack is read.
                _pointsAmount = StoreInfo.GetItemByItemId(((SingleUsePackVG)item).GoodItemId).GetBalance();
            }
            if (onAmountChange != null) onAmountChange(); 
        }
    }

    /// <summary>
    /// Only the name "onAmountChange" is recognised here and in Unbind and UnbindAll; other targets
    /// are ignored.
    /// </summary>
    public virtual void Bind(string target, UAction action)
    {
        switch (target)
        {
            case "onAmountChange": onAmountChange += action; break;
        }
    }

    public virtual void Unbind(string target, UAction action)
    {
        switch (target)
        {
            case "onAmountChange": onAmountChange -= action; break;
        }
    }

    public virtual void UnbindAll(string target)
    {
        switch (target)
        {
            // Clearing also drops Save, so later changes are not saved until OnEnable adds it
            // again.
            case "onAmountChange": onAmountChange = null; break; //Should clear all
        }
    }

    /// <summary>
    /// Builds a new dictionary on each call; MaxAmount is reported capped, as int.MaxValue when
    /// there is no limit.
    /// </summary>
    public Dictionary<string, object> GetProperties()
    {
        return new Dictionary<string, object>()
        {
            {"MaxAmount", MaxAmount },
            {"Amount", Amount },
        };
    }

    /// <summary>
    /// Key under which the count is stored in PlayerPrefs.
    /// </summary>
    protected abstract string playerPrefName();
    /// <summary>
    /// Store item id that GivePoint(item, payload) compares against purchased items.
    /// </summary>
    protected abstract string itemId();
}
