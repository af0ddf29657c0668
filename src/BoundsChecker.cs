using UnityEngine;

public class BoundsChecker : MonoBehaviour {

	[SerializeField] private bool _active = true;
	[SerializeField] private Bounds m_bounds = new Bounds(new Vector3(0.0f, 0.0f, 0.0f), new Vector3(2.0f, 2.0f, 2.0f));

	public virtual bool active
	{
		get { return _active; }
		set { _active = value; }
	}

	/// <summary>
	/// Recomputed in world space on every read. The center is moved with the transform, and the
	/// size is scaled by lossyScale.
	/// </summary>
	public Bounds bounds
	{
		get 
		{
			return new Bounds(transform.TransformPoint(m_bounds.center), Vector3.Scale(this.transform.lossyScale, m_bounds.size));
		}
	}

	/// <summary>
	/// An inactive checker never reports an intersection.
	/// </summary>
	public bool Intersects(Bounds bounds)
	{
		if (!this.active)
		{
			return false;
		}
		return this.bounds.Intersects(bounds);
	}

}
