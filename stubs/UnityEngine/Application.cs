// Stand-in for the engine: the application. What the device would tell (version, language,
// connection, storage folder) is set through EngineHost; opened URLs and quitting are remembered for
// the host; LoadLevelAsync loads the scene the host registered under that index at the end of the frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static string s_Version = "1.0";
        internal static SystemLanguage s_SystemLanguage = SystemLanguage.English;
        internal static NetworkReachability s_InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        internal static string s_PersistentDataPath;
        internal static bool s_QuitRequested;
        internal static List<string> s_OpenedUrls = new List<string>();
        internal static int s_PendingLevel = -1;
        internal static AsyncOperation s_PendingOperation;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string version
        {
            get { return s_Version; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return s_SystemLanguage; }
        }

        public static NetworkReachability internetReachability
        {
            get { return s_InternetReachability; }
        }

        /// <summary>A folder of its own under the temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                    s_PersistentDataPath = DefaultDataPath;
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
        }

        internal static string DefaultDataPath
        {
            get { return Path.Combine(Path.GetTempPath(), "engine-persistent-" + Environment.ProcessId); }
        }

        public static void OpenURL(string url)
        {
            s_OpenedUrls.Add(url);
        }

        /// <summary>The scene is loaded at the end of the current frame; the operation is then done.</summary>
        public static AsyncOperation LoadLevelAsync(int index)
        {
            s_PendingLevel = index;
            s_PendingOperation = new AsyncOperation();
            return s_PendingOperation;
        }

        /// <summary>Sends OnApplicationQuit once and leaves the quitting to the host (EngineHost.QuitRequested).</summary>
        public static void Quit()
        {
            if (s_QuitRequested)
                return;
            s_QuitRequested = true;
            Lifecycle.Broadcast("OnApplicationQuit");
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null)
                handler(condition, stackTrace, type);
        }

        /// <summary>keepData: the persistent data folder stays (the same device).</summary>
        internal static void Reset(bool keepData)
        {
            logMessageReceived = null;
            s_Version = "1.0";
            s_SystemLanguage = SystemLanguage.English;
            s_InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            if (!keepData && (s_PersistentDataPath == null || s_PersistentDataPath == DefaultDataPath))
            {
                if (Directory.Exists(DefaultDataPath))
                    Directory.Delete(DefaultDataPath, true);
            }
            if (!keepData)
                s_PersistentDataPath = null;
            s_QuitRequested = false;
            s_OpenedUrls.Clear();
            s_PendingLevel = -1;
            s_PendingOperation = null;
        }
    }
}
