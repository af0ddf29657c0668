/*
 * A banner window that slides between its base position and a hide position while fading alpha and
 * changing scale. Popup opens it and gives Popdown and UpdatePopup to a new Timer, which Update
 * ticks each frame. Popdown clears the visible flag, starts a reverse slide whose timer ends in
 * Close, and then fires the click actions. UpdatePopup chooses its direction from m_visible and
 * its progress from _popupTimeLeft, so both methods reset those values before they start a timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBanner : UIWindow, IPopable, IPositionable, IScalable, ITextable
{
    [SerializeField] protected Text m_messageText;
    [SerializeField] private Vector3 hidePosition;
    [SerializeField, Range(0f, 1f)] private float minAlpha;   
    [SerializeField, Range(0.01f, 1f)]private float _positionThreshold = 0.05f;
    [Range(0f, 1f), SerializeField] private float maxAlpha = 1;
    [SerializeField] private Vector2 maxScale = Vector2.one;
    [SerializeField] private Vector2 minScale = Vector2.one;
    [SerializeField, Range(0.01f, 1f)] private float _alphaThreshold = 0.05f;
    [SerializeField,Range(0.1f, 10f)]private float m_popupDuration = 0.5f;
    [SerializeField,Range(-1f, 10f)]private float m_PopupAutoHideDelay = 1f;
    private float _popupTimeLeft;
    private Timer _timer;
    [SerializeField] private bool closableByUser;
    private Vector2 m_startSize;
    public bool closeByUser {
        get {
            return closableByUser;
        }
        set {
            closableByUser = value;
        }
    }
    public bool dontClearActionsOnEnable;
    public bool invokeClickActionOnClose;

    [SerializeField] private Image _img;
    public Image img {
        get {
            return _img;
        }
        private set {
            _img = value;
        }
    }
    UAction onClickAction = delegate {};

    protected override void Start () {
        base.Start ();
        // This runs before anything can read the size, so Close and SetSize(zero) can restore it.
        // base.Start may already have called Close while the size was still zero, which is why
        // Close skips the restore when it is zero.
        m_startSize = this.rectTransform.sizeDelta;
        // The inspector value is an offset from basePosition, set by base.Start. It becomes an
        // absolute position once here, because Start runs only once.
        hidePosition = basePosition + hidePosition;
        SetPosition (m_visible ? basePosition : hidePosition);
        SetAlpha (m_visible ? maxAlpha : minAlpha);
        gameObject.SetActive (m_visible);
        if (_img != null) {
            _img.enabled = _img.sprite != null;
        }
        
    }
    public override void Open()
    {
        base.Open();
        if(closableByUser)
        {
            // Reuses an existing button component or adds one. Removing all listeners first keeps
            // repeated opens from stacking Popdown calls.
            ModyfiedButton button = GetComponent<ModyfiedButton>() == null ? gameObject.AddComponent<ModyfiedButton>() : GetComponent<ModyfiedButton>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(Popdown);
			button.interactableOnEnable = true;
         }
         // Every Open drops the click actions unless the flag is set, so SetAction has to be
         // called after Popup.
         if(!dontClearActionsOnEnable)
            ClearActions();
    }
    public override void Close()
    {
        base.Close();
        if(m_startSize != Vector2.zero)
            SetSize(m_startSize);
    }
    /// <summary>
    /// A positive duration keeps the banner shown for that long after the slide-in, so with a 0.5
    /// second slide, 2 gives a 2.5 second timer. Zero uses the serialized auto-hide delay instead.
    /// A negative duration only slides in and passes no end callback, so the banner stays until
    /// Popdown is called.
    /// </summary>
    public void Popup (float duration = 0) {
        Open ();
        _popupTimeLeft = m_popupDuration;
        if (duration > 0f) {
            _timer = new Timer (duration + m_popupDuration, Popdown, UpdatePopup, false);
        } else if (duration == 0) {
            _timer = new Timer (m_PopupAutoHideDelay + m_popupDuration, Popdown, UpdatePopup, false);
        } else {
            _timer = new Timer (m_popupDuration, null, UpdatePopup, false);
        }
    }
    
    public void Popdown () {
        // Only a visible banner can pop down. A repeated call returns before the click actions
        // run, so they fire once per hide.
        if (m_visible) {
            m_visible = false;
            _popupTimeLeft = m_popupDuration;
            // Replacing _timer means Update stops ticking any earlier auto-hide timer.
            _timer = new Timer (_popupTimeLeft, Close, UpdatePopup, false);
        }else
            return;
        if(onClickAction != null) onClickAction();
    }

    protected void Update () {
        if (_timer != null)
            Timers.TickTimer (_timer);
    }

    void UpdatePopup () {
        if (_popupTimeLeft > 0f) {
            // Unscaled time, so the slide keeps real-time pace when the game is slowed or paused.
            _popupTimeLeft -= Time.unscaledDeltaTime;
            // p rises from 0 to 1 as the time left falls from the full duration to zero. For
            // example, 0.25 seconds left of 0.5 gives p = 0.5.
            var p = Mathf.InverseLerp (m_popupDuration, 0, _popupTimeLeft);
            // The thresholds push the interpolation ahead. Lerp and SmoothStep clamp to 1, so the
            // end pose is reached even if the last tick stops short, for example when p = 0.96
            // plus 0.05 is clamped to 1.
            SetPosition (m_visible ? Vector3.Lerp (hidePosition, basePosition, p + _positionThreshold) : Vector3.Lerp (basePosition, hidePosition, p + _positionThreshold));
            SetAlpha (m_visible ? Mathf.SmoothStep (minAlpha, maxAlpha, p + _alphaThreshold) : Mathf.SmoothStep (maxAlpha, minAlpha, p + _alphaThreshold));
            SetScale (m_visible ? Vector3.Lerp (minScale, maxScale, p + _positionThreshold) : Vector3.Lerp (maxScale, minScale, p + _positionThreshold));
        }

    }

    public void SetScale (Vector2 scale) {
        // The z scale copies x rather than staying at 1.
        transform.localScale = new Vector3 (scale.x, scale.y, scale.x);
    }

    public void SetSize (Vector2 size) {
        // A zero size means restore the size recorded in Start.
        if(size == Vector2.zero)
        {
            rectTransform.sizeDelta = m_startSize;
            return;
        }
        rectTransform.sizeDelta = size;
    }

    public void SetText (string message) {
        if (m_messageText != null) {
            m_messageText.text = message;
        }
    }

    public void SetImage (params UnityEngine.Object [] pics) {
       // Only the first argument is used. Anything that is not a Sprite becomes null, which hides
       // the image.
       _img.sprite = pics [0] as Sprite;
       _img.enabled = _img.sprite != null;
    }

    public void Clear () {
        m_messageText.text = string.Empty;
    }

    public string GetText () {
        return m_messageText.text;
    }

    /// <summary>
    /// Replaces the earlier actions. The given actions are combined and then run in array order.
    /// </summary>
    public void SetAction (params UAction[] actions) {
		ClearActions();
        for(int i = 0; i < actions.Length; i++)
            onClickAction += actions[i];
    }
	public void ClearActions()
	{
		// An empty delegate lets the actions be invoked without a null check.
		onClickAction = delegate {};
	}
}
