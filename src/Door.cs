/*
 * Opens and closes a door through an animator bool while switching its collider, and exposes
 * UnityEvents for each stage of opening and closing. Each enable closes the door, jumps the close
 * animation to its end and restores canBeOpened from the serialized default.
 */
using UnityEngine;
using UnityEngine.Events;

public class Door : MonoBehaviour
{

	[SerializeField] bool openDoor;
	Collider m_collider;
	Animator m_animator;
	[SerializeField]
	private bool canBeOpenedOnEnable = true;
	public UnityEvent OnDoorOpened;
	public UnityEvent OnDoorClosed;
	public UnityEvent OnDoorStartOpen;
	public UnityEvent OnDoorStartClose;

	public bool canBeOpened;

    private void Start()
    {
		m_collider = this.GetComponent<Collider>();
		m_animator = this.GetComponent<Animator>();
		
	}

    /// <summary>
    /// On the first enable this runs before Start, so the collider and animator fields are still
    /// null and only the flag is updated.
    /// </summary>
    private void OnEnable()
    {
		OpenDoors(false);
		if (m_animator!=null)
		{
			// A normalized time of 1 jumps straight to the last frame of the close animation, so
			// the door appears shut without playing the animation.
			m_animator.Play("CloseDoor",-1, 1);
		}
		
		// Runs after the OpenDoors call, so that call still uses the previous value of
		// canBeOpened.
		canBeOpened = canBeOpenedOnEnable;
	}

   public void OpenDoors(bool open)
	{
		// Only this flag depends on canBeOpened; the collider and the animator below always follow
		// the open argument.
		openDoor = canBeOpened ? open : false;
		if (m_collider!=null)
		{
			m_collider.enabled = !open;
		}
		if (m_animator!=null)
		{
			m_animator.SetBool("OpenDoor",open);
			
		}

	}
	/// <summary>
	/// The four invoke methods each raise one UnityEvent, skipping it when it is null.
	/// </summary>
	public void invokeOnDoorOpen()
	{
		if (OnDoorOpened!=null)
		{
			OnDoorOpened.Invoke();
		}
	}
	public void invokeOnDoorClosed()
	{
		if (OnDoorClosed != null)
		{
			OnDoorClosed.Invoke();
		}
	}
	public void invokeOnDoorStartOpen()
	{
		if (OnDoorStartOpen != null)
		{
			OnDoorStartOpen.Invoke();
		}
	}
	public void invokeOnDoorStartClose()
	{
		if (OnDoorStartClose != null)
		{
			OnDoorStartClose.Invoke();
		}
	}
}
