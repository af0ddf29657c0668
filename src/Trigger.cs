/*
 * Turns its collider into a trigger on the Triggers layer and raises the enter and exit
 * UnityEvents for colliders whose tag is listed, or for any collider when useTag is off. With
 * useOnce, the collider is switched off after the first event that fires.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.Events;

[RequireComponent (typeof(Collider))]
public class Trigger : BoundsChecker {
	[SerializeField] private bool useTag = true;
	[SerializeField] private string[] tags = new string[]{"Player"};
	[SerializeField] private bool useOnce;

	public UnityEvent _OnTriggerEnter;
	public UnityEvent _OnTriggerExit;

	protected Collider m_collider;

	public override bool active {
		get { return enabled; }
		set { enabled = value;}
	}

	public Bounds bounds {
		get {
			return m_collider.bounds;
		}
	}

    protected virtual void Start() {
		m_collider = GetComponent<Collider> ();
		m_collider.isTrigger = true;
		gameObject.layer = LayerMask.NameToLayer ("Triggers");
	}

	void OnEnable(){
		// OnEnable runs before Start, so the first call finds m_collider null and does nothing;
		// later re-enables turn a useOnce collider back on.
		SetColliderActive (true);
	}
		
	void OnTriggerEnter(Collider col) {
		if (!useTag) {
			_OnTriggerEnter.Invoke();
		} else if (useTag && tags.Contains(col.tag)){
			_OnTriggerEnter.Invoke();
		} else
			return;
		if (useOnce) {
			SetColliderActive (false);
		}
	}

	void OnTriggerExit(Collider col) {
		if (!useTag) {
			_OnTriggerExit.Invoke();
		} else if (useTag && tags.Contains(col.tag)){
			_OnTriggerExit.Invoke();
		} else
			return;
		if (useOnce) {
			SetColliderActive (false);
		}
	}

	private bool SetColliderActive(bool enable) {
		if (m_collider != null) {
			m_collider.enabled = enable;
		} 
		return enable;
	}
}
