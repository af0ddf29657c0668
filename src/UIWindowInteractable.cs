/*
 * A window whose close button closes it and then runs the listeners given to SetListeners. When
 * focus is set, Open and Close report the window to UIWindowsSystem. When closeOnExitButton is
 * set, the escape event closes the window while it is open.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIWindowInteractable : UIWindow, IClickable {

    [SerializeField] protected Button closeButton;

    UnityAction onCick;
    [SerializeField]private bool focus;
    [SerializeField]private bool closeOnExitButton;

    private void OnEnable () {
        if (closeButton != null) {
            // Removing before adding keeps repeated enables from attaching OnClick twice.
            closeButton.onClick.RemoveListener (OnClick);
            closeButton.onClick.AddListener (OnClick);
        }
    }
    protected override void Start () {
        base.Start ();
    }

    private void OnDestroy () {
        if(closeOnExitButton)
            InputController.onEscapePressed -= this.Close;
    }

    /// <summary>
    /// Closes first and then invokes the listeners, so they run after the window is hidden.
    /// </summary>
    public void OnClick () {
        Close ();
        if (onCick != null) {
            onCick.Invoke ();
        }
    }

    public override void Open () {
        base.Open ();
        if (focus) {
            UIWindowsSystem.OnWindowOpened (this);
        }

        // This subscribes on open and unsubscribes in Close and OnDestroy.
        if(closeOnExitButton)
            InputController.onEscapePressed += this.Close;
    }

    public override void Close () {
        base.Close ();
        if (focus) {
            UIWindowsSystem.OnWindowClosed (this);
        }
        if(closeOnExitButton)
            InputController.onEscapePressed -= this.Close;

    }

    public void SetListeners (params UnityAction [] actions) {
        // Clears any earlier listeners before combining the new ones in order.
        onCick = null;
        foreach (var action in actions) {
            onCick += action;
        }
    }
}
