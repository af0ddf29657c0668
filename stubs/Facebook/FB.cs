// Stand-in for the social network's analytics SDK, written from MathRunServer and Tutorial: it is
// never initialized and sends nothing.
public static class FB
{
    public static bool IsInitialized
    {
        get { return false; }
    }

    public static void ActivateApp()
    {
    }

    public static class AppEvents
    {
        public static void LogEvent(string logEvent)
        {
        }
    }
}
