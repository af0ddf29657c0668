/*
 * Toggles a stored state on each FireEvent call and raises the on or off UnityEvent for the new
 * state. SetState changes the state without raising anything.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class EventSwitcher : MonoBehaviour
{
    [SerializeField] bool m_state;
    [SerializeField] bool resetStateOnEnable = false;
    Button m_button;
    public UnityEvent _event_onOn ;
    public UnityEvent _event_onOff;
    #region unity
    void OnEnable()
    {
        // Setting the state to true means the next FireEvent flips it to false and raises the off
        // event.
        if (resetStateOnEnable)
        {
            m_state = true;
        }
    } 
    void Start () {
        m_button = GetComponent<Button>();
	}

    #endregion
    #region methods
    public void FireEvent()
    {
        // The state flips before the check, so a state of false raises the on event.
        m_state = !m_state;
        if (m_state)
        {
            _event_onOn.Invoke();
        }
        else
        {
            _event_onOff.Invoke();
        }
    }

    public void SetState(bool state)
    {
        m_state = state;
    }

    #endregion
}
