/*
 * Starts the Soomla store and keeps its balances in step with the game server account. OnEnable
 * registers store event handlers and starts the billing service in the background, and Start
 * initializes the store with the game's asset and schedules server syncs at menu return and game
 * over. Once the store is ready it may seed default balances, then loads or syncs items for a
 * logged-in user; any good or currency balance change also triggers a sync. BuyItem checks a
 * purchase before handing it to the store, and purchase events show loading and result banners.
 */
using System;
using UnityEngine;
using System.Text;
using MultyLanguages;
using Soomla.Store;

public class StoreController : MonoBehaviour
{
    // Singleton
    public static StoreController storeController;

    void OnEnable()
    {
        storeController = this;

        StoreEvents.OnItemPurchaseStarted += onStorePurchaseStarted;
        StoreEvents.OnItemPurchased += onStorePurchaseFinished;
        StoreEvents.OnMarketPurchaseCancelled += onStorePurchaseCanceled;

        // OnEnable runs before Start, so this handler is in place when Start initializes the
        // store.
        StoreEvents.OnSoomlaStoreInitialized += onStoreInitialized;

        SoomlaStore.StartIabServiceInBg();

        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;

        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
    }

    void OnDisable()
    {
        StoreEvents.OnItemPurchaseStarted -= onStorePurchaseStarted;
        StoreEvents.OnItemPurchased -= onStorePurchaseFinished;
        StoreEvents.OnMarketPurchaseCancelled -= onStorePurchaseCanceled;
        StoreEvents.OnSoomlaStoreInitialized -= onStoreInitialized;

        SoomlaStore.StopIabServiceInBg();

        StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;

        StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;

        storeController = null;
    }

    void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
        // Syncing only happens for a logged-in user with internet available; otherwise the change
        // stays local.
        uploadItemsAsync();
    }

    void onCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
    {
        uploadItemsAsync();
    }

    void Start()
    {
        // Init SkillsStore
        SoomlaStore.Initialize(new MathRunStoreAsset());

        MenuController_alt.onToMenu += uploadItemsAsync;
        GamePlayDirector.gamePlayDirector.onGameOver += uploadItemsAsync;
    }

    void onStoreInitialized ()
    {
        // Defaults are seeded only on a first start without a logged-in user; a logged-in user
        // gets balances from the server below.
        if(World.isFirstStart && !MathRunServer.server.IsLoggedIn())
        {
            SetDefaults();
        }
        if(MathRunServer.server.IsLoggedIn())
        {
            onLoggedIn();
        }

        // Server login and registration handlers are attached only after the store is ready;
        // OnDestroy, not OnDisable, removes them.
        ServerEvents.OnRegisterSuccess += onRegistered;
        ServerEvents.OnLoginSuccess += onLoggedIn;
    }

    void OnDestroy()
    {
        ServerEvents.OnRegisterSuccess -= onRegistered;
        ServerEvents.OnLoginSuccess -= onLoggedIn;
    }

    public void SetDefaults ()
    {
        // Clearing the saved login makes the next login load items from the server instead of
        // syncing local ones.
        PlayerPrefs.SetString("loginOnQuit", string.Empty);
        // Starting balances: 100 of the first currency, 1 full energy, and 5 each of charge
        // points, skip skills and freeze skills.
        StoreInfo.GetItemByItemId(StoreInfo.Currencies[0].ItemId).ResetBalance(100);
        StoreInfo.GetItemByItemId(MathRunStoreAsset.FULL_ENERGY.ItemId).ResetBalance(1);
        StoreInfo.GetItemByItemId(MathRunStoreAsset.SINGLE_CHARGE_POINT.ItemId).ResetBalance(5);
        StoreInfo.GetItemByItemId(MathRunStoreAsset.SKIP_SKILL.ItemId).ResetBalance(5);
        StoreInfo.GetItemByItemId(MathRunStoreAsset.FREEZE_SKILL.ItemId).ResetBalance(5);
    }

    void onRegistered ()
    {
        uploadItemsToServer();
    }

    void onLoggedIn()
    {
        // If the user who was logged in at the last quit logs in again, local balances are synced;
        // any other user, or no saved login, gets the server's items loaded into the store.
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("loginOnQuit")) && PlayerPrefs.GetString("loginOnQuit") == MathRunServer.server.user.login)
        {
            uploadItemsAsync();
        }
        else
        {
            loadItemsFromServer();
        }
    }

    void onStorePurchaseStarted (PurchasableVirtualItem item)
    {
        Debug.Log(string.Format("SOOMLA PURCHASE STARTED {0} ", item.Name));
        // The loading icon stays until the finished or cancelled handler pops it down.
        UIWindowsSystem.uiWindowsSystem.PopupBanner("LoadingIcon", string.Empty, -1f);
    }

    void onStorePurchaseFinished(PurchasableVirtualItem item = null, string payload = "")
    {
        Debug.Log(string.Format("SOOMLA " +
												(string) MultyLanguageSystem.GetLanguageItem("store_finished"), item.Name));
        // The localized "store_finished" text is a format string that takes the item name as its
        // first argument.
        UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner",
            string.Format((string) MultyLanguageSystem.GetLanguageItem("store_finished"), item.Name), Vector2.zero);
        UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingIcon").Popdown();
    }

    void onStorePurchaseCanceled (PurchasableVirtualItem item)
    {
        Debug.Log(string.Format("SOOMLA " +
            (string)MultyLanguageSystem.GetLanguageItem("store_canceled"), item.Name));
        UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner",
            string.Format((string)MultyLanguageSystem.GetLanguageItem("store_canceled"), item.Name), Vector2.zero);
        UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingIcon").Popdown();
    }

    public void BuyItem(string itemId)
    {
        try
        {
            // The cast throws for items that are not purchasable; that exception and any store
            // exception are only logged.
            PurchasableVirtualItem item = ((PurchasableVirtualItem)StoreInfo.GetItemByItemId(itemId));
            // Checks run in order, and each one shows a banner and returns without buying: market
            // purchases need internet, virtual-item purchases must be affordable, and a lifetime
            // good with a balance above 0 is already owned.
            if (item.PurchaseType is PurchaseWithMarket)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner",
                        MultyLanguageSystem.GetLanguageItem("no_internet").text, 2f);
                    return;
                }
            }
            if (item.PurchaseType is PurchaseWithVirtualItem)
            {
                if (!item.CanAfford())
                {
                    UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner",
                        MultyLanguageSystem.GetLanguageItem("store_notenough").text, 5f);
                    return;
                }
            }
            if (item is LifetimeVG && item.GetBalance() > 0)
            {
                UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner",
						string.Format(MultyLanguageSystem.GetLanguageItem("store_alreadybough").text, ((VirtualItem)StoreInfo.GetItemByItemId(itemId)).Name), 5f);
                return;
            }

            StoreInventory.BuyItem(itemId);
        }
        catch (Exception ex)
        {
            Debug.Log("UNITY/SOOMLA/STORE " + ex);
        }
    }

    public void RestoreTransactions()
    {
        // The handler removes itself, so each call handles exactly one restore result.
        StoreEvents.OnRestoreTransactionsFinished += onTransactionsRestored;
        SoomlaStore.RestoreTransactions();
    }

    void onTransactionsRestored(bool restored)
    {
        StoreEvents.OnRestoreTransactionsFinished -= onTransactionsRestored;

        if (restored)
        {
            UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner",
                MultyLanguageSystem.GetLanguageItem("transactions_restored").text, 1f);
        }
        else
        {
            UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner",
                MultyLanguageSystem.GetLanguageItem("transactions_alredyrestored").text, 1f);
        }
    }

    void loadItemsFromServer ()
    {
        if(MathRunServer.server.IsLoggedIn())
        {
            MathRunServer.server.LoadItemsFromServerToSoomlaStore();
        }
    }

    void uploadItemsToServer ()
    {
        if(MathRunServer.server.IsLoggedIn())
        {
            MathRunServer.server.UploadItemsFromSoomlaStoreToServerAsync();
        }
    }

    /// <summary>
    /// Unlike the other server calls, this one also requires internet to be available.
    /// </summary>
    void uploadItemsAsync ()
    {
        if(MathRunServer.server.IsLoggedIn() && World.IsInternetAvialable())
        {
            MathRunServer.server.SyncItems();
        }
    }

    void OnApplicationPause ()
    {
        Debug.Log("SytaRo : Pause");
    }

    void OnApplicationQuit()
    {
        // Saving the login lets the next matching login sync local items rather than load the
        // server's.
        uploadItemsToServer();
        Debug.Log("SytaRo : Quit");
        if(MathRunServer.server.IsLoggedIn())
        {
            PlayerPrefs.SetString("loginOnQuit", MathRunServer.server.user.login);
        }
    }
}
