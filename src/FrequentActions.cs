/*
 * Alternates between invoking offEvents and onEvents, counting pauses in game time. With
 * m_IsOnAction initially false, the first frame fires offEvents and arms the 2-second on pause;
 * onEvents then fires, followed by the 0.5-second off pause. The cycle then repeats: offEvents, 2
 * s, onEvents, 0.5 s.
 */
using UnityEngine;
using UnityEngine.Events;

public class FrequentActions : MonoBehaviour
{
    [SerializeField]
    private bool m_IsOnAction;
    [SerializeField]
    private float m_onPause = 2f;
    [SerializeField]
    private float m_offPausePause = 0.5f;

    /// <summary>
    /// Countdowns for the current phase. Each is rearmed only when the opposite phase's events
    /// fire.
    /// </summary>
    private float m_onPauseTimer;
    private float m_offPausePauseTimer;


    [SerializeField]
    public UnityEvent onEvents;
    [SerializeField]
    public UnityEvent offEvents;

    void Update()
    {
        if (m_IsOnAction)
        {
            if (m_onPauseTimer > 0)
            {
                m_onPauseTimer -= GameTime.gameTime.DeltaTime;
            }
            else
            {
                if (m_offPausePauseTimer <= 0)
                {
                    onEvents.Invoke();
                    m_IsOnAction = false;
                    m_offPausePauseTimer = m_offPausePause;
                }
            }
        }
        else
        {
            if (m_offPausePauseTimer > 0)
            {
                m_offPausePauseTimer -= GameTime.gameTime.DeltaTime;
            }
            else
            {
                if (m_onPauseTimer <= 0)
                {
                    offEvents.Invoke();
                    m_IsOnAction = true;
                    m_onPauseTimer = m_onPause;
                }
            }
        }
    }


}
