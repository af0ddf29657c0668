using UnityEngine;

/// <summary>
/// A room the run passes through. Entering it asks for a new equation and unlocks the input; the
/// right answer marks it done, and its door, whose collider stops a player who did not answer, is
/// opened by the director. Blocks are pooled: an inactive block is free.
/// </summary>
public class Block : MonoBehaviour
{
    [SerializeField]
    private Trigger _enterTrigger;
    [SerializeField]
    protected Trigger exitTrigger;
    [SerializeField]
    protected Door m_door;
    [SerializeField]
    private float _blockLength = 10f;
    [SerializeField]
    private float _blockSpeed = 2.3f;

    private bool _isDone;

    protected UAction onEnter;

    public bool IsActive
    {
        get
        {
            return gameObject.activeSelf;
        }
    }

    public Door GetDoor
    {
        get
        {
            return m_door;
        }
    }

    public float blockLength
    {
        get
        {
            return _blockLength;
        }
    }

    /// <summary>
    /// The speed the run goes on with after the block stopped it.
    /// </summary>
    public float blockSpeed
    {
        get
        {
            return _blockSpeed;
        }
    }

    public bool isDone
    {
        get
        {
            return _isDone;
        }
        set
        {
            _isDone = value;
        }
    }

    /// <summary>
    /// Switching the object off also closes its door and rearms its triggers when it is reused.
    /// </summary>
    public void SetBlockActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void OpenDoor()
    {
        m_door.OpenDoors(true);
    }

    protected virtual void OnEnable()
    {
        isDone = false;
    }

    /// <summary>
    /// The exit may be pointed at another trigger after Start (TurnBlock picks it per turn), so
    /// every trigger of the block reports and only the current exit calls OnExit.
    /// </summary>
    protected virtual void Start()
    {
        if (_enterTrigger != null)
            _enterTrigger._OnTriggerEnter.AddListener(OnEnter);
        foreach (var trigger in GetComponentsInChildren<Trigger>(true))
        {
            Trigger t = trigger;
            t._OnTriggerEnter.AddListener(() =>
            {
                if (t == exitTrigger)
                    OnExit();
            });
        }
    }

    protected virtual void OnEnter()
    {
        BlocksController.blocksController.PlayerBlock = this;
        GiveNewEquation();
        PlayerController.playerController.LockPanelInput(false);
        GamePlayDirector.gamePlayDirector.onRightAnswer += onRightAnswerHandler;
        if (onEnter != null)
            onEnter();
    }

    protected virtual void OnExit()
    {
        GamePlayDirector.gamePlayDirector.onRightAnswer -= onRightAnswerHandler;
    }

    protected virtual void GiveNewEquation()
    {
        GamePlayDirector.gamePlayDirector.GiveNewEquation();
    }

    protected virtual void onRightAnswerHandler()
    {
        GamePlayDirector.gamePlayDirector.onRightAnswer -= onRightAnswerHandler;
        isDone = true;
    }
}
