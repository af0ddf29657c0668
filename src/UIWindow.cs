/*
 * Base class for UI windows built on a RectTransform and a CanvasGroup. Start caches both
 * components, records the anchored position and size as base values, and then opens or closes the
 * window according to the serialized visible flag. Open and Close set the visible flag, toggle the
 * GameObject and raise their events, and Open also plays the clip unless the window is muted. The
 * setters write to the cached components, so they need Start to have run first.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent (typeof (RectTransform)), RequireComponent (typeof (CanvasGroup))]
abstract public class UIWindow : MonoBehaviour, IPositionable, IScalable, IAlpha, IOpenable {

    [SerializeField] private string m_name;

    public string Name {
        get 
        {
            return m_name;
        } 
    }

    protected RectTransform rectTransform;
    protected CanvasGroup canvasGroup;

    protected Vector3 basePosition;
    protected Vector2 baseScale;

    [SerializeField] protected bool m_visible;
    public bool isVisible {
        get {
            return m_visible;
        }
    }

    public UnityEvent OnOpen;
    public UnityEvent OnClose;

    public bool mute;

    [SerializeField] protected string m_clipName;
    public string clipName {
        get {
            return m_clipName;
        }
        private set {
            m_clipName = value;
        }
    }

    protected virtual void Start () {
        rectTransform = GetComponent<RectTransform> ();
        canvasGroup = GetComponent<CanvasGroup> ();
        basePosition = rectTransform.anchoredPosition3D;
        // Despite the name, this stores sizeDelta, not localScale.
        baseScale = rectTransform.sizeDelta;
        // Open and Close are virtual, so subclass overrides run from here before the rest of a
        // subclass Start continues.
        if (m_visible) {
            Open ();
        } else
            Close ();
    }

    public virtual void Open () {
        m_visible = true;
        gameObject.SetActive (true);
        if (OnOpen != null) {
            OnOpen.Invoke ();
        }
        if (!mute && !string.IsNullOrEmpty(clipName)) {
            SFXController.PlaySound (clipName);
        }

    }

    public virtual void Close () {
        m_visible = false;
        gameObject.SetActive (false);
        if (OnClose != null) {
            OnClose.Invoke ();
        }

    }

    public void SetPosition (Vector3 position) {
        rectTransform.anchoredPosition3D = position;
    }

    public void SetScale (Vector2 scale) {
        rectTransform.localScale = scale;
    }

    public void SetSize (Vector2 size) {
        rectTransform.sizeDelta = size;
    }

    public void SetAlpha (float alpha) {
        canvasGroup.alpha = alpha;
    }

}
