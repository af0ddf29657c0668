/*
 * A registry and helper for the windows under this GameObject. Start indexes them by name, and
 * GetWindow and GetBanner look them up. The PopupBanner overloads build on one another: each sets
 * one banner option and then calls a shorter overload, ending in SetText and Popup. Static focus
 * state is set by OnWindowOpened and OnWindowClosed, which focusing windows call from Open and
 * Close. Listeners learn about those changes through the static events.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIWindowsSystem : MonoBehaviour {
    public static UIWindowsSystem uiWindowsSystem;
    /// <summary>
    /// Default window names for lookup, which must match each window's serialized Name.
    /// </summary>
    public string centerBanner = "CenterBanner", bottomBanner = "BottomBanner", topBanner = "TopBanner", emptyPanel = "EmptyPanel", centerMessageWindow = "CenterMessageWindow";
    private static bool _isWindowInFocus;
    public static bool isWinowInFocus {
        get {
            return _isWindowInFocus;
        }
    }
    private static UIWindow _focusedWindow;
    public static UIWindow focusedWindow {
        get {
            return _focusedWindow;
        }
        private set {
            _focusedWindow = value;
        }
    }

    private Dictionary<string, UIWindow> _allWindows = new Dictionary<string, UIWindow>();

    private Dictionary<string, UIBanner> _allBanners = new Dictionary<string, UIBanner>();
    private Dictionary<string, UIMessageWindow> _allMessageWindows = new Dictionary<string, UIMessageWindow>();
    /// <summary>
    /// Empty delegates let these events be invoked without a null check.
    /// </summary>
    public static UAction<UIWindow> OnWindowOpenedEvent = delegate {};
    public static UAction<UIWindow> OnWindowClosedEvent = delegate {};

    /// <summary>
    /// The static instance is whichever system was enabled last, and it is cleared on destroy.
    /// </summary>
    private void OnEnable () {
        uiWindowsSystem = this;
    }

    private void OnDestroy () {
        uiWindowsSystem = null;
    }

    private void Start () {
        // Passing true includes inactive children, so hidden windows are registered too.
        var windowsFound = GetComponentsInChildren<UIWindow>(true);
        foreach (var item in windowsFound) {
            // Dictionary.Add throws when two windows share a Name.
            _allWindows.Add(item.Name, item);
            if(item is UIBanner) 
                _allBanners.Add(item.Name, item as UIBanner);
            if(item.GetType().Equals(typeof(UIMessageWindow))) 
                _allMessageWindows.Add(item.name, item as UIMessageWindow);
        }
    }

    /// <summary>
    /// Timers ticked every frame. Null entries are removed while the list is being walked.
    /// </summary>
    private List<Timer> timers = new List<Timer>();
    private void Update () {
       for(int i = 0; i < timers.Count; i++){
           // The index steps back after a removal, so the next timer still ticks this frame.
           if(timers[i] == null)
                timers.RemoveAt(i--);
            else
                Timers.TickTimer(timers[i]);
       }
    }
    public UIWindow GetWindow (string name) {
        UIWindow window = null;
        // TryGetValue leaves the result null for an unknown name.
        _allWindows.TryGetValue(name, out window);
        return window;
    }

    public UIBanner GetBanner (string name) {
        UIBanner window = null;
        _allBanners.TryGetValue (name, out window);
        return window;
    }

    /// <summary>
    /// An unknown banner name is ignored.
    /// </summary>
    public void PopupBanner (string name, string message, float duration = 0) {
        var banner = GetBanner (name);
        if (banner != null) {
            banner.SetText (message);
            banner.Popup (duration);
        }
    }

    /// <summary>
    /// The name must belong to a registered banner, because the size is set before any null check.
    /// </summary>
    public void PopupBanner (string name, string message, Vector2 size, float duration = 0) {
        var banner = GetBanner (name);
        banner.SetSize (size);
        PopupBanner (name, message, duration);
    }

    public void PopupBanner (string name, string message, Vector2 size, bool closeByUser, float duration = 0) {
        var banner = GetBanner (name);
        banner.closeByUser = closeByUser;
        PopupBanner (name, message, size, duration);
    }

    /// <summary>
    /// The default duration of -1 keeps the banner shown until it is clicked. Forcing closeByUser
    /// makes a click call Popdown, which runs onClick. The action is set after the popup because
    /// Open clears the actions.
    /// </summary>
    public void PopupBanner (string name, string message, Vector2 size, UAction onClick, float duration = -1) {
        var banner = GetBanner (name);
        PopupBanner (name, message, size, true, duration);
        banner.SetAction (onClick);
    }

    public void PopupBanner (string name, string message, Vector2 size, UAction onClick, bool callClickActionOnClose, float duration = -1) {
        var banner = GetBanner (name);
        banner.invokeClickActionOnClose = callClickActionOnClose;
        PopupBanner (name, message, size, onClick, duration);
    }

    public void ShowMessageWindow (string name, string message, UnityEngine.Events.UnityAction action) {
        // The cast throws if the named window is not a UIMessageWindow. SetListeners makes the
        // close button run the action after closing.
        var window = (UIMessageWindow) GetWindow (name);
        if (window != null) {
            window.SetText (message);
            window.SetListeners (action);
            window.Open ();
        }
    }

    public void ShowMessageWindow (string name, string message, UAction noAction, UAction yesAction) {
        var window = (UIMessageWindow) GetWindow (name);
        if (window != null) {
            window.SetText (message);
            // The no action is bound to decline and the yes action to agree.
            window.BindActions (noAction, yesAction);
            window.Open ();
        }
    }

    /// <summary>
    /// There is only one focus slot, so the window opened last holds it.
    /// </summary>
    public static void OnWindowOpened (UIWindow window) {
        _isWindowInFocus = true;
        focusedWindow = window;
        OnWindowOpenedEvent (window);
    }

    /// <summary>
    /// Closing any focused window clears the slot, whichever window currently holds focus.
    /// </summary>
    public static void OnWindowClosed (UIWindow window) {
        _isWindowInFocus = false;
        focusedWindow = null;
        OnWindowClosedEvent (window);
    }

}
