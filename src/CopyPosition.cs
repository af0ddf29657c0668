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
			// The offset and scale difference are captured once and then held constant as the
			// target moves and scales.
			_baseOffset = m_target.position - transform.position;
			_baseDirection = transform.forward;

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
