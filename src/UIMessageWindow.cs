/*
 * A yes/no message window. okButton runs the agree action and the inherited close button runs the
 * decline action, both bound by BindActions, and each closes the window when its flag is set. The
 * close button also carries the base class OnClick listener, added in OnEnable, which closes the
 * window whether or not closeOnDecline is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMessageWindow : UIWindowInteractable, ITextable, IClickable {
    [SerializeField] private Button okButton;
    [SerializeField] private Text m_text;
    public string text {
        get {
            // A missing text field reads as an empty string.
            return m_text == null ? string.Empty : m_text.text;
        }
        set {
            if (m_text != null) {
                m_text.text = value;
            }
        }
    }

    public bool closeOnDecline;
    public bool closeOnAgree;

    UAction OnAgree = delegate { };
    UAction OnDecline = delegate { };

    protected override void Start () {
        base.Start ();
        if (closeButton != null) {
            closeButton.onClick.AddListener (onDecline);
        }
        if(okButton != null)
            okButton.onClick.AddListener(onAgree);
    }

    public void SetText (string message) {
        m_text.text = message;
    }

    public void Clear () {
        m_text.text = string.Empty;
    }

    /// <summary>
    /// Either action may be null, because the handlers check for null before invoking.
    /// </summary>
    public void BindActions (UAction declineAction, UAction agreeAction) {
        OnDecline = declineAction;
        OnAgree = agreeAction;
    }

    void onAgree () {
        if(OnAgree != null)
        OnAgree ();
        if (closeOnAgree)
            Close ();
    }

    void onDecline () {
        if(OnDecline != null)
        OnDecline ();
        if (closeOnDecline)
            Close ();
    }
}
