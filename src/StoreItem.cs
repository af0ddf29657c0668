/*
 * Shows one Soomla store item, chosen by its serialized id, in a UI row. UpdateInfo reads the
 * item's name, description, price and balance, writes them to whichever Text fields are assigned,
 * and raises onUpdated. It runs on enable when the store is ready, on store initialization, and on
 * balance changes of the item or of the good a pack holds. The values are also exposed as
 * properties and a dictionary, and Buy hands the id to the store controller.
 */
using System;
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;
using MultyLanguages;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour, IBindable, IGettableProperties
{
    [SerializeField]
    private string itemId;

    [SerializeField]
    private Text m_name = null;
    [SerializeField]
    private Text m_description = null;
    [SerializeField]
    private Text m_price = null;
    [SerializeField]
    private Text m_amount = null;

    private string _name;
    private string _description;
    private string _price;
    private string _amount;

    private VirtualItem _item;
    

    /// <summary>
    /// Hides the inherited Object name: through this type it returns the store item's name, not the
    /// GameObject's.
    /// </summary>
    public string name { get { return _name; } }
    public string description { get { return _description; } }
    public string price { get { return _price; } private set { _price = value; } }
    public string amount { get { return _amount; } }

    /// <summary>
    /// Starts as an empty handler, but UnbindAll sets it to null, so it is checked before being
    /// invoked.
    /// </summary>
    public UAction onUpdated = delegate { };

    void OnEnable ()
    {
        StoreEvents.OnSoomlaStoreInitialized += UpdateInfo;
        StoreEvents.OnGoodBalanceChanged += balanceChangedHandler;

        // If the store is not ready yet, the initialization event fills the row instead.
        if (SoomlaStore.Initialized)
        {
            UpdateInfo();
        }
    }

    void OnDisable ()
    {
        StoreEvents.OnSoomlaStoreInitialized -= UpdateInfo;
        StoreEvents.OnGoodBalanceChanged -= balanceChangedHandler;
    }

    void UpdateInfo ()
    {
        _item = StoreInfo.GetItemByItemId(itemId);

        _name = _item.Name;
        if (m_name != null)
            m_name.text = _item.Name;

        _description = _item.Description;
        if (m_description != null)
            m_description.text = _item.Description;

        // Only goods and currency packs get a price; for other item types the price keeps its
        // previous value, which is null at first.
        if (_item is VirtualGood)
        {
            VirtualGood good = _item as VirtualGood;
            // Market goods take price, title and description from the market; other goods are
            // priced as the amount, a space, and either the localized currency word when the
            // target is a currency or the target's id.
            if (good.PurchaseType is PurchaseWithMarket)
            {
                string price = (((PurchaseWithMarket) good.PurchaseType).MarketItem.MarketPriceAndCurrency);
                // An empty market price falls back to the asset price, parsed as a number and
                // shown with two decimals, so "1.5" becomes "1.50".
                this._price = price == string.Empty ? double.Parse(good.PurchaseType.GetPrice()).ToString("#0.00") : price;

                // Empty market texts, as before market details arrive, keep the asset's name and
                // description.
                string title = ((PurchaseWithMarket)good.PurchaseType).MarketItem.MarketTitle;
                _name = title == string.Empty ? _item.Name : title;
                // Names containing "(IQ" are cut at the first '(', so "Skip (IQ pack)" becomes
                // "Skip " with its trailing space.
                if(_name.Contains("(IQ"))
                {
                    for (int i = 0; i < _name.Length; i++)
                    {
                        if(_name[i] == '(')
                        {
                            _name = _name.Remove(i);
                            break;
                        }
                    }
                }
                if (m_name != null)
                    m_name.text = _name;


                string description = ((PurchaseWithMarket)good.PurchaseType).MarketItem.MarketDescription;
                _description = description == string.Empty ? _item.Description : description;
                if (m_description != null)
                    m_description.text = _description;
            }
            else
                _price = ((PurchaseWithVirtualItem)good.PurchaseType).Amount + " " +
                          (StoreInfo.GetItemByItemId(((PurchaseWithVirtualItem)good.PurchaseType).TargetItemId) is VirtualCurrency ? (string) MultyLanguageSystem.GetLanguageItem("cur_crypts") : ((PurchaseWithVirtualItem) good.PurchaseType).TargetItemId);

            if (m_price != null)
                m_price.text = _price;
        }

        // Single-use goods show their own balance, packs show the balance of the good they
        // contain, and other types keep the previous amount.
        if (_item is SingleUseVG)
        {
            _amount = _item.GetBalance().ToString();
        }
        else if (_item is SingleUsePackVG)
        {
            _amount = StoreInfo.GetItemByItemId(((SingleUsePackVG) _item).GoodItemId).GetBalance().ToString();
        }
        else if (_item is VirtualCurrencyPack)
        {
            // Currency packs repeat the goods' market and virtual-item logic on the pack's
            // purchase type.
            if (((VirtualCurrencyPack)(_item as VirtualCurrencyPack)).PurchaseType is PurchaseWithMarket)
            {
                string price = (((PurchaseWithMarket)((VirtualCurrencyPack)(_item as VirtualCurrencyPack)).PurchaseType).MarketItem.MarketPriceAndCurrency);
                this._price = price == string.Empty ? double.Parse(((VirtualCurrencyPack)(_item as VirtualCurrencyPack)).PurchaseType.GetPrice()).ToString("#0.00") : price;

                string title = ((PurchaseWithMarket)((VirtualCurrencyPack)(_item as VirtualCurrencyPack)).PurchaseType).MarketItem.MarketTitle;
                _name = title == string.Empty ? _item.Name : title;
                if (_name.Contains("(IQ"))
                {
                    for (int i = 0; i < _name.Length; i++)
                    {
                        if (_name[i] == '(')
                        {
                            _name = _name.Remove(i);
                            break;
                        }
                    }
                }
                if (m_name != null)
                    m_name.text = _name;

                string description = ((PurchaseWithMarket)((VirtualCurrencyPack)(_item as VirtualCurrencyPack)).PurchaseType).MarketItem.MarketDescription;
                _description = description == string.Empty ? _item.Description : description;
                if (m_description != null)
                    m_description.text = _description;

            }
            else
                _price = ((PurchaseWithVirtualItem)((VirtualCurrencyPack)(_item as VirtualCurrencyPack)).PurchaseType).Amount + " " +
                      (StoreInfo.GetItemByItemId(((PurchaseWithVirtualItem)((VirtualCurrencyPack)(_item as VirtualCurrencyPack)).PurchaseType).TargetItemId) is VirtualCurrency ? (string)MultyLanguageSystem.GetLanguageItem("cur_crypts") : ((PurchaseWithVirtualItem)((VirtualCurrencyPack)(_item as VirtualCurrencyPack)).PurchaseType).TargetItemId);

            if (m_price != null)
                m_price.text = _price;
        }

        if (m_amount != null)
            m_amount.text = _amount;

        if(onUpdated != null) onUpdated();
    }

    void balanceChangedHandler (VirtualGood vg, int balance, int amountAdded)
    {
        // A pack also refreshes when its contained good changes, because its amount shows that
        // good's balance.
        if (vg.ItemId == itemId || (_item is SingleUsePackVG && ((SingleUsePackVG)_item).GoodItemId == vg.ItemId))
            UpdateInfo();
    }

    public void Buy ()
    {
        // Relies on the StoreController instance being enabled, since its static field is null
        // otherwise.
        StoreController.storeController.BuyItem(itemId);
    }

    /*
	 * IBindable imlpementation
	 */
    public void Bind(string target, UAction action)
    {
        switch (target)
        {
            case "onUpdated":
                onUpdated += action;
                break;
        }
    }

    public void Unbind(string target, UAction action)
    {
        switch (target)
        {
            case "onUpdated":
                onUpdated -= action;
                break;
        }
    }

    public void UnbindAll(string target)
    {
        switch (target)
        {
            case "onUpdated":
                // Unlike SkillsManager, this clears the delegate to null rather than to an empty
                // handler.
                onUpdated = null;
                break;
        }
    }

    /*
	 * IGettableProperties implementation
	 */
    public Dictionary<string, System.Object> GetProperties()
    {
        // Keys are fixed; values are whatever UpdateInfo last stored and are null before the first
        // update.
        Dictionary<string, System.Object> properties = new Dictionary<string, object>();
        properties.Add("name", name);
        properties.Add("description", description);
        properties.Add("amount", amount);
        properties.Add("price", price);

        return properties;
    }
}
