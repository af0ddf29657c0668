/*
 * Event arguments carrying a failure message for a failed ad load, and a reward amount.
 */
using System;

namespace AppodealAds.Unity.Api
{
    //
    // AdFailedToLoad event args.
    //
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    //
    // AdRewardUser event args.
    //
    public class AdRewardUserEventArgs : EventArgs
    {
        public int Amount { get; set; }
    }
}
