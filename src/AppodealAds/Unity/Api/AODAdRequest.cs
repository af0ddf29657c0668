using System;

namespace AppodealAds.Unity.Api
{
    /// <summary>
    /// Holds constants only.
    /// </summary>
    public class AODAdRequest
    {
        /// <summary>
        /// Appodeal version.
        /// </summary>
        public const string Version = "0.0.1";

        /// <summary>
        /// The simulator ID.
        /// </summary>
        public const string TestDeviceSimulator = "SIMULATOR";
    }
}
