/*
 * Moves the level blocks backward along the player's facing each frame and turns this object
 * toward a target direction, both eased over game time. Speed is set directly, or set as a target
 * that smoothing approaches; direction always eases toward its target.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
	public static MapController mapController;

    [SerializeField]
    private Transform blocks;

	private float m_speed;
	private bool m_useSmoothness;
	private float m_targetSpeed;
	private float m_smoothness;

	private Vector3 m_direction;
	private Vector3 m_targetDirection;
	private float m_directionSmoothness;

	private float m_lastSpeed;

    public float lastSpeed
    {
        get
        {
            return m_lastSpeed;
        }
        private set
        {
            m_lastSpeed = value;
        }
    }
    public Vector3 MapDirection
    {
        get
        {
            return m_direction;
        }
    }

    private void OnEnable()
    {
		mapController = this;
    }
	
	private void Start()
	{
        m_targetDirection = transform.forward;
    }

    private void Update()
    {
		m_direction = transform.forward;
		// The added 0.05 keeps the blend moving each frame even with smoothness 0. With smoothness
		// 2 and a 0.1 s frame, each frame closes 25% of the gap.
		m_direction = Vector3.Lerp(m_direction, m_targetDirection, m_directionSmoothness * GameTime.gameTime.DeltaTime + 0.05f);
		transform.forward = m_direction;
		
        if(m_useSmoothness)
		{
			// Uses the same per-frame factor as the direction blend, fed through SmoothStep.
			m_speed = Mathf.SmoothStep(m_speed, m_targetSpeed, m_smoothness * GameTime.gameTime.DeltaTime + 0.05f);
		}
        
        // Blocks move opposite the player's forward, at m_speed units per second of game time.
        blocks.Translate(-PlayerController.playerController.transform.transform.forward * m_speed * GameTime.gameTime.DeltaTime);
    }

    public float SetSpeed(float speed)
    {
        m_speed = speed;
        lastSpeed = speed;
        return speed;
    }

	/// <summary>
	/// Only sets a target. m_speed reaches it through Update only when useSmooth is true; otherwise
	/// the speed stays as it was.
	/// </summary>
	public float SetSpeed(float speed, float smoothness, bool useSmooth)
	{
		lastSpeed = speed;
		m_targetSpeed = speed;
		SetSmoothness(useSmooth, smoothness);
		return speed;
	}

	public bool SetSmoothness(bool use, float smoothness)
	{
		m_useSmoothness = use;
		m_smoothness = smoothness;
		return use;
	}

    public Vector3 SetDirection(Vector3 direction)
    {
		m_targetDirection = direction;
        return direction;
    }

	public Vector3 SetDirection(Vector3 direction, float smoothness)
	{
		m_directionSmoothness = smoothness;
		return SetDirection(direction);
	}

}
