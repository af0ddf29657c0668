/*
 * A scene singleton that owns game-wide services. It records whether this is the first launch,
 * ticks and prunes a static list of timers every frame, and polls network reachability every five
 * seconds, raising static events when the connection type changes. When the app is paused, it
 * syncs items with the server if the player is logged in and online. The reachability state is
 * static and shared with every direct caller of IsInternetAvialable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class World : MonoBehaviour {

    public static World world;

    /// <summary>
    /// Static, so timers added from any class are ticked by whichever World instance is updating.
    /// </summary>
    public static List<Timer> timers = new List<Timer>();

    /// <summary>
    /// These start as empty delegates so they can be invoked without null checks when nothing has
    /// subscribed.
    /// </summary>
    public static UAction onInternetConnectionLost = delegate { };
    public static UAction onInternetConnected = delegate { };
    public static UAction onCarrierConnected = delegate { };
    public static UAction onWifiConnected = delegate { };

    static bool _isFirstStart;
    public static bool isFirstStart
    {
        get
        {
            return _isFirstStart;
        }
        private set
        {
            _isFirstStart = value;
        }
    }
    static NetworkReachability _networkState;

    private void Awake()
    {
        world = this;
        // This is an assignment inside the if: isFirstStart is true only when the FirstStart pref
        // is 0 or missing, and the pref is then set to 1 so later launches read false.
        if (isFirstStart = PlayerPrefs.GetInt("FirstStart", 0) > 0 ? false : true)
            PlayerPrefs.SetInt("FirstStart", 1);
        StartCoroutine(_checkConnection());
    }


    IEnumerator _checkConnection()
    {
        while(true)
        {
            IsInternetAvialable();
            yield return new WaitForSeconds(5f);
        }
    }

    private void Update()
    {
        for (int i = 0; i < timers.Count; i++)
        {
            // Null or finished timers are removed in place; i-- makes the next pass look again at
            // the index the following timer moved into.
            if (timers[i] == null || timers[i].IsDone())
                timers.RemoveAt(i--);
            else
                Timers.TickTimer(timers[i]);
        }
    }

    public static bool IsInternetAvialable()
    {
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
            Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            // _networkState starts at the enum default, NotReachable, so a first check while
            // online raises the connected event and the carrier or wifi event, while a first check
            // offline raises nothing. A switch between wifi and carrier data also raises the
            // connected event.
            if (_networkState != Application.internetReachability)
                onInternetConnected();
        }
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork &&
            _networkState != NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            onCarrierConnected();
        }
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork &&
            _networkState != NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            onWifiConnected();
        }
        if (Application.internetReachability == NetworkReachability.NotReachable &&
            _networkState != NetworkReachability.NotReachable)
        {
            onInternetConnectionLost();
        }
       
        // Stored after the comparisons, so each event fires only on a change between two checks.
        _networkState = Application.internetReachability;

        Debug.Log("SytaRo: " + _networkState);
        return _networkState != NetworkReachability.NotReachable;
    }

    void OnApplicationPause(bool paused)
    {
        // IsInternetAvialable here also raises any pending connectivity events.
        if (MathRunServer.server.IsLoggedIn() && IsInternetAvialable())
            MathRunServer.server.SyncItems();
    }

}
