/*
 * Swings the object's local z rotation between two angles every frame, following a sine of time.
 * The x and y angles are kept as they are.
 */
using UnityEngine;

public class UISwingingElement : MonoBehaviour {
    
    [SerializeField,Range(0f,2f)]private float m_interval;
    [SerializeField] private float m_swingAngleMin;
    [SerializeField] private float m_swingAngleMax;
    [SerializeField] private float m_swingSpeed;
    [SerializeField, Range(0f,1f)] private float m_swingBalance = 0.5f;
        
    void Update()
    {
        var eulers = transform.localRotation.eulerAngles;
        // The sine of time times speed is divided by the interval and shifted by the balance.
        // InverseLerp then maps it from -1..1 to 0..1, with clamping, and that value picks an
        // angle from max at 0 to min at 1.
        var angle = Mathf.Lerp(m_swingAngleMax, m_swingAngleMin, Mathf.InverseLerp(-1f,1f, Mathf.Sin(Time.time*m_swingSpeed)/m_interval + m_swingBalance));
        eulers.z = angle;
        transform.localRotation = Quaternion.Euler(eulers);
    }

}
