/*
 * Shows and hides named UI elements, such as the top and bottom banners and a center window, from
 * UIMovingElement entries set in the inspector and looked up by Name. The active instance is
 * published in a static field while enabled. Delayed hides are queued as Timer objects, which
 * Update ticks each frame alongside updating every element.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIMessageSystem : MonoBehaviour {
    public static UIMessageSystem uiMessageSystem;

    [SerializeField]
	private UIMovingElement[] m_movingUIElements;
	/// <summary>
	/// Null until the first AddTimer, which lets AddToArray create it.
	/// </summary>
	private Timer[] timers;

    void OnEnable() {
        uiMessageSystem = this;
    }

    void OnDisable() {
        uiMessageSystem = null;
    }

    public class UIMessageArgs : EventArgs {
        public Texture rawImage;
        public Sprite image;
        public UnityEngine.UAction callBack;

        public UIMessageArgs(Texture texture) {
            rawImage = texture;
        }

        public UIMessageArgs(Sprite sprite) {
            image = sprite;
        }

        public UIMessageArgs(Texture texture, UAction action) {
            rawImage = texture;
            callBack = action;
        }

        public UIMessageArgs(Sprite sprite, UAction action) {
            image = sprite;
            callBack = action;
        }

        public UIMessageArgs(UAction action) {
            callBack = action;
        }
    }

    void Awake() {
        foreach (UIMovingElement m in m_movingUIElements) {
            // Stores the laid-out position in normalPosition before moving the element to its
            // hidden position, transparent and hidden.
            m.normalPosition = m.rectTransform.anchoredPosition3D;
            m.SetPosition(m.hiddenPosition);
            m.SetAlpha(0);
            m.SetVisibility(UIMovingElement.Visibility.Hidden);
        }
    }



    public void ShowBottomBanner(string message, float delay) {
        PopupWindow(GetMovingUIElemntByName("BottomBanner"), message, delay);
    }

    public void ShowTopBanner(string message, float delay) {
        PopupWindow(GetMovingUIElemntByName("TopBanner"), message, delay);
    }

    public void ShowBottomBanner(string message) {
        PopupWindow(GetMovingUIElemntByName("BottomBanner"), message);
    }

    public void ShowTopBanner(string message) {
        PopupWindow(GetMovingUIElemntByName("TopBanner"), message);
    }

    public void HideBottomBanner(float delay) {
        HideWindow(GetMovingUIElemntByName("BottomBanner"), delay);
    }

    public void HideTopBanner(float delay) {
        HideWindow(GetMovingUIElemntByName("TopBanner"), delay);
    }

    public void HideBottomBanner() {
        HideWindow(GetMovingUIElemntByName("BottomBanner"));
    }

    public void HideTopBanner() {
        HideWindow(GetMovingUIElemntByName("TopBanner"));
    }

    /// <summary>
    /// Shows the element at once and queues a hide after delay seconds of scaled time, because the
    /// Timer is built without ignoring time scale; at timeScale 0 the banner stays up.
    /// </summary>
    public void PopupWindow(UIMovingElement element, string message, float delay) {
        PopupWindow(element, message);
        AddTimer(new Timer(delay, () => { element.SetVisibility(UIMovingElement.Visibility.Hidden); }));
    }

    public void PopupWindow(UIMovingElement element, string message) {
        element.SetVisibility(UIMovingElement.Visibility.Shown);
        element.SetText(message);
    }

    public void HideWindow(UIMovingElement element, float delay) {
        AddTimer(new Timer(delay, () => { element.SetVisibility(UIMovingElement.Visibility.Hidden); }));
    }

    public void HideWindow(UIMovingElement element) {
        element.SetVisibility(UIMovingElement.Visibility.Hidden);
    }

    public void ShowCenterWindow(string message, UIMessageArgs args) {
        UIMovingElement element = GetMovingUIElemntByName("CenterWindow");
        element.SetText(message);
        element.SetVisibility(UIMovingElement.Visibility.Shown);
        // args is dereferenced, so it must not be null; a sprite wins over a texture when both are
        // set.
        if (args.image != null) {
            element.SetImage(args.image);
        } else if (args.rawImage != null) {
            element.SetImage(args.rawImage);
        }
        // The callback is attached only when the element has a button.
        if (args.callBack != null && element.button != null) {
            element.AddActionToButton(() => { args.callBack(); });
        }

    }

    public void HideCenterWindow() {
        GetMovingUIElemntByName("CenterWindow").SetVisibility(UIMovingElement.Visibility.Hidden);
    }

    void Update() {
		if (timers != null) {
			foreach (Timer t in timers) {
				// IsDone is checked before Tick, so a finished timer fires its callback on one
				// Tick and is removed on the next Update.
				if (t.IsDone ()) {
					// RemoveFromArray returns a new array here, so this loop keeps walking the old
					// one.
					timers = ArrayExtension.RemoveFromArray <Timer>(timers, t);
				} else {
					t.Tick ();
				}
			}
		}
		foreach(UIMovingElement element in m_movingUIElements){
			element.Update ();
		}
	}
		
	public UIMovingElement GetMovingUIElemntByName(string name) {
		foreach (UIMovingElement element in m_movingUIElements) {
			// Uses an exact, case-sensitive match where the first match wins; an unknown name
			// returns null, which the Show and Hide callers dereference.
			if (element.Name.Equals(name)) {
				return element;				
			}
		}
		return null;
	}
		
	public void AddTimer(Timer timer){
		timers = ArrayExtension.AddToArray <Timer> (timers, timer);
	}

}
