/*
 * A block where the player picks a turn: entering it calls SetSpeed with 0, fires the menu
 * animator's TurnRoom trigger, locks panel input and announces the block through OnTurnBlock.
 * SetTurn or SetRandomTurn then takes one entry of _turns, which supplies the snap point, door and
 * exit trigger. SetTurn also calls SetSpeed with blockSpeed and moves the player to the turn
 * trigger. Touching the turn trigger moves the player to the current snap-with point.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class TurnBlock : Block {

    /// <summary>
    /// Starts as an empty lambda, so invoking it needs no null check when nobody has subscribed.
    /// </summary>
    public static UAction<TurnBlock> OnTurnBlock = (a) => { };

    [SerializeField]
    private Trigger _turnTrigger;
    [SerializeField] float _turnMoveSpeed = 0.5f;
    [SerializeField] float _turnRotateSpeed = 2f;
    /// <summary>
    /// _turns is indexed by casting TurnDirections, so the inspector order must be left, forward,
    /// right.
    /// </summary>
    [SerializeField]
    private Turn[] _turns;

    public Door[] doors {
        get {
            // Builds a new array on each read, in _turns order.
            Door[] d = new Door[_turns.Length];
            for (int i = 0; i < d.Length; i++) {
                d[i] = _turns[i].door;
            }
            return d;
        }
    }

    protected override void OnEnable() {
        Vector3 newRotation = transform.localEulerAngles;
        // Clears only the local z tilt on each enable; x and y stay as they were.
        newRotation.z = 0;
        transform.localEulerAngles = newRotation;
    }


    protected override void Start() {
        base.Start();
        if (_turnTrigger != null)
        _turnTrigger._OnTriggerEnter.AddListener(TranslateToTarget);
    }



    protected override void OnEnter() {
        GamePlayDirector.gamePlayDirector.SetSpeed(0, 2, true);
        MenuController_alt.menuController.GetComponent<Animator>().SetTrigger("TurnRoom");
        PlayerController.playerController.LockPanelInput(true);
        BlocksController.blocksController.PlayerBlock = this;
        // Subscribers such as TurnRoomController run before this block's own onEnter.
        OnTurnBlock(this);
        if (onEnter != null) {
            onEnter();
        }
    }

    public void SetExitTrigger(Trigger trig) {
        exitTrigger = trig;
    }

    public void SetDoor(Door door) {
        m_door = door;
    }

    protected override void OnExit() {
        base.OnExit();
        OpenDoor();
        GamePlayDirector.gamePlayDirector.AddNewBlock();
    }

    public void Exit() {
        OnExit();
    }

    public void TranslateToTarget() {
        StartCoroutine(_translateToTarget(GetComponent<VertexSnap>().GetSnapWithPoint()));
    }


    /// <summary>
    /// Uses unscaled time, so the move still runs while the game is slowed or paused. Rotation finishes
    /// _turnRotateSpeed times faster than the move. At speed 0.5 the move takes about 2 seconds.
    /// </summary>
    IEnumerator _translateToTarget(Transform target) {
        Transform player = PlayerController.playerController.transform;
        Vector3 startPos = player.position;
        Vector3 startDir = player.forward;
        float t = 0;

        while (t < 1) {
            // t can pass 1 on the last frame; Lerp clamps it, and the lines after the loop snap
            // the player exactly to the target.
            t += Time.unscaledDeltaTime * _turnMoveSpeed;
            player.position = Vector3.Lerp(startPos, target.position, t);
            // At a rotate speed of 2, the facing reaches the target's forward once t is 0.5,
            // halfway through the move.
            player.forward = Vector3.Lerp(startDir, target.forward, t * _turnRotateSpeed);
            yield return new WaitForEndOfFrame();
        }
        player.position = target.position;
        player.forward = target.forward;

    }

    IEnumerator _alignPlayer() {
        Vector3 startUpDir = PlayerController.playerController.transform.up;
        while (Vector3.Distance(startUpDir, transform.up) > 0.05f) {
            PlayerController.playerController.transform.up = Vector3.Lerp(startUpDir, transform.up, Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        PlayerController.playerController.transform.up = transform.up;
    }


    public enum TurnDirections {
        left = 0,
        forward = 1,
        right = 2
    }

    public void SetRandomTurn() {
        Turn turn = _turns[Random.Range(0, _turns.Length)];
        GetComponent<VertexSnap>().SetSnapWith(turn.point);
        m_door = turn.door;
        exitTrigger = turn.ExitTrigger;
    }

    public void SetTurn(TurnDirections direction) {
        // The enum value indexes _turns directly, so right (2) reads the third entry.
        Turn turn = _turns[(int)direction];
        GetComponent<VertexSnap>().SetSnapWith(turn.point);
        m_door = turn.door;
        exitTrigger = turn.ExitTrigger;

        GamePlayDirector.gamePlayDirector.SetSpeed(blockSpeed, 2, true);
        StartCoroutine(_translateToTarget(_turnTrigger.transform));
        MenuController_alt.menuController.GetComponent<Animator>().SetTrigger("ToGame");
    }

    [System.Serializable]
    struct Turn {

        [SerializeField] private Trigger _exitTrigger;
        [SerializeField] private Door _door;
        [SerializeField] private Transform _point;

        public Trigger ExitTrigger {
            get {
                return _exitTrigger;
            }
        }

        public Door door {
            get {
                return _door;
            }
        }

        public Transform point {
            get {
                return _point;
            }
        }
    }


}
