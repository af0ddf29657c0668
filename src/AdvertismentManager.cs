using AppodealAds.Unity.Api;
using Soomla.Store;
using UnityEngine;

/// <summary>
/// The game's ads: one interstitial that other scripts show and listen to, and the ad shown before
/// quitting.
/// </summary>
public class AdvertismentManager : MonoBehaviour
{
    // Singleton
    public static AdvertismentManager manager;

    public AppodealIterstitialAd appodealItertialad = new AppodealIterstitialAd();

    void OnEnable()
    {
        manager = this;
    }

    void OnDisable()
    {
        manager = null;
    }

    /// <summary>
    /// Shows an interstitial and quits once it is closed or has failed to load.
    /// </summary>
    public void WatchAdAndQuit()
    {
        UAction quit = null;
        quit = () =>
        {
            appodealItertialad._onIterstitialClosed -= quit;
            appodealItertialad._onIterstitialFailedToLoad -= quit;
            Application.Quit();
        };
        appodealItertialad._onIterstitialClosed += quit;
        appodealItertialad._onIterstitialFailedToLoad += quit;
        appodealItertialad.ShowAd();
    }
}

/// <summary>
/// An interstitial ad; listeners hear when it is closed or could not be loaded.
/// </summary>
public class AppodealIterstitialAd
{
    public event UAction _onIterstitialClosed = delegate { };
    public event UAction _onIterstitialFailedToLoad = delegate { };

    private Interstitial _interstitial = new Interstitial();

    public AppodealIterstitialAd()
    {
        _interstitial.Shown += () => Debug.Log("Interstitial shown");
        _interstitial.Closed += () => _onIterstitialClosed();
        _interstitial.FailedToLoad += (sender, args) =>
        {
            Debug.Log("Interstitial failed to load: " + args.Message);
            _onIterstitialFailedToLoad();
        };
    }

    /// <summary>
    /// Once "No ads" is owned no ad is shown: the listeners hear it closed at once.
    /// </summary>
    public void ShowAd()
    {
        if (StoreInventory.GetItemBalance(MathRunStoreAsset.NO_ADS.ItemId) > 0)
            _onIterstitialClosed();
        else
            _interstitial.Show();
    }
}
