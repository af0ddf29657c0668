using UnityEngine;

public class CopyPosition : MonoBehaviour {

	[SerializeField] Transform m_target;
	Vector3 _baseOffset;
	Vector3 _baseDirection;
	Vector3 _baseScale;


	void Start()
	{
		if (m_target != null)
		{
			// The offset and direction are captured once in the target's own frame, so they are
			// kept as the target moves, turns and scales; the scale difference is held constant.
			_baseOffset = -m_target.InverseTransformPoint(transform.position);
			_baseDirection = m_target.InverseTransformDirection(transform.forward);

			_baseScale = m_target.localScale-transform.localScale;
		}
	}


	void LateUpdate () 
	{
		if (m_target != null)
		{
			transform.position = m_target.TransformPoint(-_baseOffset);
			transform.forward = m_target.TransformDirection(_baseDirection );
			transform.localScale = m_target.localScale - _baseScale;
		}
	}
}
