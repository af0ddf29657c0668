/*
 * Scales a grid layout by screen aspect: width over height is mapped between _min_apsect and
 * _max_aspect and used to blend _minScale into _maxScale. With the defaults, a 9:16 portrait
 * screen (0.5625) gets _maxScale, and 0.3 or narrower gets _minScale.
 */
using UnityEngine;

public class GridLayoutScaler : MonoBehaviour
{
    [SerializeField]
    private Vector3 _minScale;
    [SerializeField]
    private Vector3 _maxScale;

    [SerializeField]
    private float _currentAspect;

    [SerializeField]
    private float _max_aspect = 0.5625f;
    [SerializeField]
    private float _min_apsect = 0.3f;
    [SerializeField]
    private bool _auto;

    // Use this for initialization
    void Start()
    {
        if(_auto)
        {
            SetSize();
        }
    }

    public void SetSize()
    {
        // The GridLayoutGroup is off while the scale changes; re-enabling it afterwards marks the
        // layout for rebuilding at the new scale.
        GetComponent<UnityEngine.UI.GridLayoutGroup>().enabled = false;
        Vector3 scale = transform.localScale;

        float width = Screen.width;
        float height = Screen.height;

        // Outside play mode, the serialized _currentAspect is used instead of the screen size.
        float aspect = Application.isPlaying ? width / height : _currentAspect;

        float normalized_scale = Mathf.InverseLerp(_min_apsect, _max_aspect, aspect);

        scale = Vector3.Lerp(_minScale, _maxScale, normalized_scale);

        transform.localScale = scale;
        GetComponent<UnityEngine.UI.GridLayoutGroup>().enabled = true;
    }
}
