/*
 * Keeps the static playerController reference and forwards answer input to its InputLinesPanel.
 * Start wires death to stopping the map through SetSpeed(0, 99, true). On each right answer the
 * panel is cleared, notified and then locked, in that subscription order. Damage has no effect
 * outside normal mode.
 */
using UnityEngine;

/// <summary>
/// Player that dies on collision in normal mode and passes answer input to its InputLinesPanel.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public static PlayerController playerController;
  [SerializeField]
	private float m_normalSpeed = 3f;
	
	protected bool m_alive;
	public UnityEngine.Events.UnityEvent onPlayerDeath;
	
	[SerializeField]
	private InputLinesPanel m_inputPanel;
	public InputLinesPanel InputPanel
	{
		get
		{
			return m_inputPanel;
		}
	}
	void OnEnable ()
	{
		playerController = this;
		
	}
	
	void Start()
	{
		onPlayerDeath.AddListener(() => 
		{
			MapController.mapController.SetSpeed(0, 99,true);
		});
		
		GamePlayDirector.gamePlayDirector.onRightAnswer += m_inputPanel.Clear;
		GamePlayDirector.gamePlayDirector.onRightAnswer += m_inputPanel.OnRightAnswer;
		GamePlayDirector.gamePlayDirector.onRightAnswer += () => 
		{
			m_inputPanel.Lock(true);
		};
	}
	
	public bool IsAlive()
	{
		return m_alive;
	}
	
	public virtual void Damage()
	{
		// Only normal mode can kill the player.
		if (GamePlayDirector.gamePlayDirector.gameMode != GamePlayDirector.GameMode.normal)
			return;
		
		// m_alive is cleared before onPlayerDeath runs, so listeners see the player as dead.
		m_alive = false;
		
		onPlayerDeath.Invoke();
	}
	protected virtual void OnCollisionEnter(Collision collision)
	{
		Damage();
	}
	
	protected virtual void OnTriggerEnter(Collider collider)
	{
		// Triggers on layer 8 are ignored; any other trigger and any collision count as damage.
		if (collider.gameObject.layer != 8)
			Damage();
	}
	
	public void LockPanelInput(bool _lock = true)
	{
		m_inputPanel.Lock(_lock);
	}
	
	public void AddDelegateToInputOnEnter(UAction action)
	{
		m_inputPanel.onEnter += action;
	}
	
	public int GetAnswer()
	{
		return m_inputPanel.GetAnswer();
	}

	public void SetInputLibrary(InputLinesLibrary library)
	{
		m_inputPanel.SetLibrary(library);
	}
}
