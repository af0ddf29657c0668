/*
 * Spends one charge from the items manager when any are left and raises the success event;
 * otherwise, only when a failure event is set, it shows a not-enough banner and raises that event.
 */
using UnityEngine;
using UnityEngine.Events;

public class UseChargeButton : MonoBehaviour {

    public UnityEvent onUseCharge;
    public UnityEvent onUseChargeFailed;

    public void UseCharge()
    {
        if (ItemsManager.manager.Amount > 0)
        {
            ItemsManager.manager.TakePoint();
            if(onUseCharge!=null)
                onUseCharge.Invoke();
        }else
        {
            if(onUseChargeFailed!=null)
            {
                UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", MultyLanguages.MultyLanguageSystem.GetLanguageItem("revive_not_enough").text, 2f);
                onUseChargeFailed.Invoke();
            }
        }
    }

}
