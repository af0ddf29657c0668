/*
 * A Button that, on each click, plays its named sound unless muted and then stays non-interactable
 * for _clickCull seconds. A value of 0 re-enables it on the next frame, and a negative value
 * leaves it disabled. OnDisable stops a pending re-enable, so interactableOnEnable decides whether
 * the button is usable again when it comes back.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
public class ModyfiedButton : Button
{
   [SerializeField]
   private bool _interactableOnEnable = false ;
   
   [SerializeField]
  private float _clickCull = 1f;
   
   public bool interactableOnEnable
   {
     get
     {
       return _interactableOnEnable;
     }
     set
     {
       _interactableOnEnable = value;
     }
   }
   
   public float clickCull
   {
     get
     {
       return _clickCull;
     }
     set
     {
       _clickCull = value;
     }
   }

   public string audioClipName;
   public bool mute = false;
   protected override void Awake()
   {
     base.Awake();
     // Registered in Awake, so the listener is added once per instance.
     onClick.AddListener(_onClick);
   }
   
   protected override void OnEnable()
   {
     base.OnEnable();
     if (_interactableOnEnable)
      interactable = true;
   }
   
   protected virtual void _onClick()
   {
     if (!mute && !string.IsNullOrEmpty(audioClipName))
       SFXController.PlaySound(audioClipName);
     CountDownInteractState();
   }
   
   protected void CountDownInteractState()
   {
     interactable = false;
     
     // An inactive button starts no cooldown and stays non-interactable until it is re-enabled.
     if (gameObject.activeInHierarchy)
     StartCoroutine(_countDownInteractState());
   }
   
   private IEnumerator _countDownInteractState()
   {
     if (_clickCull > 0)
     {
     yield return new WaitForSeconds(_clickCull);
     interactable = true;
     }
     else if (_clickCull == 0)
     {
       yield return null;
      interactable = true;
     }
     else if (_clickCull < 0)
     {
       yield return null;
     }
   }

   protected override void OnDisable()
   {
     base.OnDisable();
     StopAllCoroutines();
   }
}
