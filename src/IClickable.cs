/*
 * Declares a click entry point and a setter taking any number of UnityActions.
 */
using UnityEngine.Events;

public interface IClickable {
    void OnClick ();
    void SetListeners (params UnityAction [] actions);
}
