/*
 * Tracks in PlayerPrefs whether the rate prompt may appear, with a missing key reading as 0, yes.
 * Rate sets no and gives 50 of the BYTES_CURRENCY item, Later and No only set the state, and all
 * three close the banner.
 */
using Soomla.Store;
using UnityEngine;

public class UIRateBanner : UIBanner {

    public enum CanBePopup {
        yes = 0,
        later = 1,
        no = 2,
    }

    public CanBePopup canPopupState {
        get {
            return (CanBePopup)PlayerPrefs.GetInt("RateBanner", 0);
        }
        private set {
            PlayerPrefs.SetInt("RateBanner", (int)value);
        }
    }

    public void Rate() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
        canPopupState = CanBePopup.no;
        // The same 50 is written into the thanks message along with the currency name.
        StoreInventory.GiveItem(MathRunStoreAsset.BYTES_CURRENCY.ItemId, 50);
        UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", string.Format(MultyLanguages.MultyLanguageSystem.GetLanguageItem("rate_thanks").text, 50, MathRunStoreAsset.BYTES_CURRENCY.Name), -1);
        Popdown();
    }

    public void Later() {
        canPopupState = CanBePopup.later;
        Popdown();
    }

    public void No() {
        canPopupState = CanBePopup.no;
        Popdown();
    }

    public bool CanPopup() {
        // Any stored value other than 0 blocks the prompt.
        return canPopupState == CanBePopup.yes;
    }

    /// <summary>
    /// Later only silences the prompt for this session. At the next start it turns back into yes.
    /// </summary>
    void Awake() {
        if (canPopupState == CanBePopup.later) {
            canPopupState = CanBePopup.yes;
        }
    }


}
