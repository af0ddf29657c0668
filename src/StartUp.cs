/*
 * At start, configures the AppsFlyer SDK with a developer key and an app id, registers callback
 * object and method names for in-app purchase validation and for conversion data, then reports the
 * app launch.
 */
using UnityEngine;

public class StartUp : MonoBehaviour {
	
	void Start () {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
        AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks", "didReceiveConversionData", "didReceiveConversionDataWithError");
        AppsFlyer.trackAppLaunch();
	}
}
