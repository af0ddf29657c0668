using UnityEngine;

/// <summary>
/// Tilts the object around m_axis from the accelerometer's x component, clamped between min_angle
/// and max_angle.
/// </summary>
public class AccelerometrRotation : MonoBehaviour
{
    [SerializeField]
    private float m_sensivity;
    [SerializeField]
    private float m_backForce;
    [SerializeField]
    private float min_angle, max_angle;
    [SerializeField]
    private Vector3 m_axis;
    [SerializeField]
    private Space m_space;

    float m_angle;
    private void Update()
    {
        float angle = Mathf.Clamp(Input.acceleration.normalized.x * m_sensivity, min_angle, max_angle);
        // Lerp toward zero with backForce scaling the pull. Only the change from last frame's angle
        // is rotated, so the tilt from the start pose is m_angle.
        float lastAngle = m_angle;
        m_angle = Mathf.Lerp(angle, 0, Time.deltaTime * m_backForce);
        
        transform.Rotate(m_axis, m_angle - lastAngle, m_space);
    }
}
