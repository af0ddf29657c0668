/*
 * Offers a random store item in return for watching an interstitial ad, then locks the offer for
 * thirty minutes. The unlock time is kept in PlayerPrefs as ticks. A click goes through
 * GiveRandomPresent: when unlocked it opens a confirmation window whose agree action shows the ad,
 * otherwise it shows the time left. Ad handlers are bound only while an ad is pending. When the ad
 * closes, a random entry is granted and the timer saved, and the store's balance-change event then
 * triggers the announcement and OnRandomPresent.
 */
using UnityEngine;
using System;
using Soomla.Store;


public class RandomPresent : MonoBehaviour
{
      [Serializable]
      public struct StoreRandomPresnet
      {
            public string itemId;
            public int min;
            public int max;

            public int GetRandomAmount()
            {
                  // The integer overload of Random.Range excludes max, so min 5 and max 10 give 5
                  // to 9, and equal bounds always give min.
                  return UnityEngine.Random.Range(min, max);
            }
      }
      
      [SerializeField]
      private StoreRandomPresnet[] _presents;

      /// <summary>
      /// Starts with an empty handler, so onGavePresent can invoke it with no subscribers and no
      /// null check.
      /// </summary>
      public static UAction<VirtualItem, int, int> OnRandomPresent = (a, b, c) => { };

      private const double waitMinutes = 30f;
      /// <summary>
      /// Left at its default of zero ticks until LoadTimer runs, and zero ticks always counts as
      /// unlocked.
      /// </summary>
      private DateTime _unlockPresentTime;

      /// <summary>
      /// Records that the loading icon is up, so OnDisable can take it down if the object is
      /// disabled mid-ad.
      /// </summary>
      private bool _waitingForTheAds = false;

      void OnEnable() 
      {
            LoadTimer();
      }

      void OnDisable() 
      {
            // UnbindAds dereferences the manager, so it is skipped when the manager no longer
            // exists.
            if (AdvertismentManager.manager != null)
            {
                  UnbindAds();
            }

            if (_waitingForTheAds)
            {
                  UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingIcon").Popdown();
                  _waitingForTheAds = false;
            }
      }


      public void GiveRandomPresent()
      {
            if (IsAvialable())
            {
                  UIWindowsSystem.uiWindowsSystem.GetWindow("CenterMessageWindow").Open();
                  (UIWindowsSystem.uiWindowsSystem.GetWindow("CenterMessageWindow") as UIMessageWindow).text = MultyLanguages.MultyLanguageSystem.GetLanguageItem("randomPresent_ask").text;
                  (UIWindowsSystem.uiWindowsSystem.GetWindow("CenterMessageWindow") as UIMessageWindow).BindActions(null, onAgreedToGiveRandomPresent);
            } 
            
            else 
            {
                  // Only the Hours, Minutes and Seconds components are printed, not total hours.
                  // With 12 minutes 5 seconds left, the format receives "00", "12" and "05".
                  TimeSpan timeLeft = new TimeSpan(_unlockPresentTime.Subtract(DateTime.Now).Ticks);
                  UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner",
                                                              string.Format(MultyLanguages.MultyLanguageSystem.GetLanguageItem("randomPresent_wait").text, 
                                                                            timeLeft.Hours.ToString("#00"), timeLeft.Minutes.ToString("#00"), timeLeft.Seconds.ToString("#00"), 1f),
                                                            0f);
            }
      }

      private void onAgreedToGiveRandomPresent()
      {
            UIWindowsSystem.uiWindowsSystem.PopupBanner("LoadingIcon", string.Empty, -1f);
            _waitingForTheAds = true;
            // Handlers are attached before ShowAd, so a close or load failure reported at once is
            // still caught.
            BindAds();
            AdvertismentManager.manager.appodealItertialad.ShowAd();
      }

      private void onWatchedAd()
      {
            _waitingForTheAds = false;
            UnbindAds();

            Debug.Log("randomPresent!");

            // Give random present
            int randomIndex = UnityEngine.Random.Range(0, _presents.Length);

            // Subscribed before GiveItem, so the balance event raised by this grant is caught.
            // onGavePresent removes both subscriptions at the first event of either kind.
            StoreEvents.OnGoodBalanceChanged += onGavePresent;
            StoreEvents.OnCurrencyBalanceChanged += onGavePresent;
            int amount = _presents[randomIndex].GetRandomAmount();
            // A skill's count in SkillsManager follows the balance change that this raises.
            StoreInventory.GiveItem(_presents[randomIndex].itemId, amount);
            // The lock starts only after a present is granted and is saved at once, so it survives
            // a restart.
            _unlockPresentTime = DateTime.Now.AddMinutes(waitMinutes);
            SaveTimer();
      }

      private void onAdsFailedOrClosed()
      {
            _waitingForTheAds = false;
            UnbindAds();
            UIWindowsSystem.uiWindowsSystem.GetBanner("LoadingIcon").Popdown();
            UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner", 
                                                        MultyLanguages.MultyLanguageSystem.GetLanguageItem("ads_failed_video").text, 
                                                        2f);
      }

      private void onGavePresent(VirtualItem item, int total, int added)
      {
            StoreEvents.OnGoodBalanceChanged -= onGavePresent;
            StoreEvents.OnCurrencyBalanceChanged -= onGavePresent;

            UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner", 
                                    string.Format(MultyLanguages.MultyLanguageSystem.GetLanguageItem("randomPresent_gave").text, 
                                    added, item.Name), 2f);

            OnRandomPresent(item, total, added);
      }

      public bool IsAvialable()
      {
            // Zero or negative remaining ticks means the unlock moment is now or past.
            return (_unlockPresentTime.Subtract(DateTime.Now).Ticks <= 0);
      }

      private void SaveTimer() 
      {
            // Stored as ticks in a string so LoadTimer can rebuild the exact DateTime.
            PlayerPrefs.SetString("RandomPresentTimer", _unlockPresentTime.Ticks.ToString());
      }

      private void LoadTimer() 
      {
            // A missing key reads as "0", which is the earliest DateTime and makes the present
            // available. A stored value that is not a number makes Parse throw.
            _unlockPresentTime = new DateTime(System.Int64.Parse(PlayerPrefs.GetString("RandomPresentTimer", "0")));
      }

      // Ads

      private void BindAds()
      {
            AdvertismentManager.manager.appodealItertialad._onIterstitialClosed += onAdsFailedOrClosed;
            AdvertismentManager.manager.appodealItertialad._onIterstitialFailedToLoad += onAdsFailedOrClosed;
            AdvertismentManager.manager.appodealItertialad._onIterstitialClosed += onWatchedAd;
      }
      private void UnbindAds()
      {
            // Removing a handler that is not attached does nothing in C#, so unbinding twice is
            // harmless.
            AdvertismentManager.manager.appodealItertialad._onIterstitialClosed -= onWatchedAd;
            AdvertismentManager.manager.appodealItertialad._onIterstitialClosed -= onAdsFailedOrClosed;
            AdvertismentManager.manager.appodealItertialad._onIterstitialFailedToLoad -= onAdsFailedOrClosed;
      }
}
