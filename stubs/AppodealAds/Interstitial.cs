// Stand-in for the ad network's interstitial, written from AdvertismentManager: there is no ad
// network, so nothing is shown. Show reports the ad shown and then closed at once; without an
// internet connection it reports that the ad failed to load.
using System;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public class Interstitial
    {
        public event Action Shown = delegate { };
        public event Action Closed = delegate { };
        // The args' Message is the reason the ad could not be loaded.
        public event EventHandler<AdFailedToLoadEventArgs> FailedToLoad = delegate { };

        public void Show()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                FailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No internet connection" });
                return;
            }
            Shown();
            Closed();
        }
    }
}
