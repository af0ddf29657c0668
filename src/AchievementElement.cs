/*
 * A view for one achievement row: it exposes its serialized image and two texts for callers to
 * fill, and swaps the sprites of the main image and of the lock overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementElement : MonoBehaviour {
    [SerializeField] Image _img;
    [SerializeField] Text _text;
    [SerializeField] Text _title;
    [SerializeField] Image lock_image;
    public Image img { get { return _img; } }
    public Text text { get { return _text; } }
    public Text title { get { return _title; } private set { _title = value; } }

    public void SetImage(Sprite sprite)
    {
        img.sprite = sprite;
    }

    public void SetLockerImage(Sprite sprite)
    {
        lock_image.sprite = sprite;
    }
}
