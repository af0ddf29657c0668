/*
 * A serializable helper, not a MonoBehaviour, so its owner must call Update each frame.
 * SetVisibility picks a target and restarts a countdown of updateCountDown seconds. During that
 * countdown Update moves the anchored position, and the CanvasGroup alpha when one is set, toward
 * the hidden or normal values. SetImage shows either the Image or the RawImage, never both.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class UIMovingElement
{
  [SerializeField]
  private string m_name;
  public string Name
  {
      get
      {
          return m_name;
      }
  }
  public RectTransform rectTransform;
    public Text text;  
  /// <summary>
  /// Starts Hidden, so an initial SetVisibility(Hidden) changes nothing and starts no animation.
  /// </summary>
  private UIMovingElement.Visibility visibility = UIMovingElement.Visibility.Hidden;
  public float updateCountDown = 1f;
  private float updateTimeLeft = 0f;
  public Vector3 normalPosition;
  public Vector3 hiddenPosition;
  public CanvasGroup group;
  public float minAlpha;
  public float maxAlpha = 1f;
  
  public Image image;
  public RawImage rawImage;
  
  public Button button;

  public enum Visibility
  {
    Hidden,Shown
  }
  public void Update()
  {
    if (updateTimeLeft <= 0f)
      return;
    
    updateTimeLeft -= Time.deltaTime;
    
    switch(visibility)
    {
      case Visibility.Hidden:
      	if (group != null)
      	  UpdateAlpha(minAlpha);
     	  UpdateMove(hiddenPosition);
     	break;
      case Visibility.Shown:
      	if (group != null)
      	UpdateAlpha(maxAlpha);
        UpdateMove(normalPosition);
     	break;
    }
  }
  
  public void SetVisibility(UIMovingElement.Visibility visibility)
  {
  	// Setting the current visibility again does not restart the countdown.
  	if (this.visibility != visibility)
  	{
  		this.visibility = visibility;
    	updateTimeLeft = updateCountDown;
  	}
  }
  
  private void UpdateMove(Vector3 position)
  {
  	// Lerps from the current position each frame with a fraction rising toward 1. With
  	// updateCountDown 1 and 0.5 s left, it covers half the remaining gap. Once updateTimeLeft
  	// drops to 0 or below, InverseLerp clamps to 1 and the element lands exactly on the target.
  	SetPosition(Vector3.Lerp(rectTransform.anchoredPosition3D, position, Mathf.InverseLerp(updateCountDown, 0, updateTimeLeft)));
  }
  
  private void UpdateAlpha(float alpha)
  {
  	SetAlpha(Mathf.Lerp(group.alpha, alpha, Mathf.InverseLerp(updateCountDown, 0, updateTimeLeft)));
  }
  
  public Vector3 SetPosition(Vector3 position)
  {
  	rectTransform.anchoredPosition3D = position;
  	return position;
  }
  
  public float SetAlpha(float alpha)
  {
  	group.alpha = alpha;
  	return alpha;
  }
  
  public string SetText(string text)
  {
      this.text.text = text;
    return text;
  }
  
  public void SetImage(Sprite sprite)
  {
    rawImage.enabled = false;
    image.enabled = true;
    
    image.sprite = sprite;
  }
  
  public void SetImage(Texture texture)
  {
    image.enabled = false;
    rawImage.enabled = true;
    
    rawImage.texture = texture;
  }
  
  public void AddActionToButton(UnityEngine.Events.UnityAction action)
  {
    if (action != null)
    button.onClick.AddListener(action);
  }
}
