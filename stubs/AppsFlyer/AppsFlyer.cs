// Stand-in for the install-tracking analytics SDK, written from StartUp and Tutorial: every call
// does nothing.
public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string appId)
    {
    }

    public static void createValidateInAppListener(string callbackObject, string successMethod, string failureMethod)
    {
    }

    public static void loadConversionData(string callbackObject, string successMethod, string failureMethod)
    {
    }

    public static void trackAppLaunch()
    {
    }

    public static void trackEvent(string eventName, string eventValue)
    {
    }
}
