/*
 * Central game controller, reached through the static gamePlayDirector field. Start wires the
 * player's enter key to answer checking. A right answer grades how far the player still is from
 * the door, adds score, opens the door, attaches the next block and raises onRightAnswer.
 * Difficulty tiers, chosen by the running score, supply pooled equations, block names and the
 * score multiplier. Restart and ContinueFromCrash set speed -2 and use local timers, ticked in
 * Update, to resume play; GameOver stores the best score.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Math.Equations;
using MultyLanguages;

public class GamePlayDirector : MonoBehaviour
{
    /// <summary>
    /// Assigned in OnEnable and set back to null in OnDisable.
    /// </summary>
    public static GamePlayDirector gamePlayDirector;

    private int _score;

    [SerializeField]
    private ScoreDiffucluty[] difficulties;

    [SerializeField]
    private RandomBlock[] _randomBlocks;
    /// <summary>
    /// When false, AddNewBlock always uses a block name from the current tier.
    /// </summary>
    public bool canSpawnRandomBlocks = false;

    private Equation _equation;
    private int _lastScoreAdded;
    private int _lastScore;
    /// <summary>
    /// Running sum of the integer quality level of each right answer.
    /// </summary>
    private int _qualityScore;
    private QualityScoreLevles _lastScoreQualityLevel;

    /// <summary>
    /// These events start as empty lambdas, so they are non-null until handlers are removed;
    /// listeners attach with +=.
    /// </summary>
    public UAction onRightAnswer = () => { }; 

    public UAction onWrongAnswer = () => { }; 

    public UAction onAddScore = () => { }; 

    public UAction onNewEquation = () => { }; 

    public UAction onGameOver = () => { }; 

    public UAction onGameStart = () => { }; 

    /// <summary>
    /// Static, so listeners can subscribe before an instance exists. It is raised at the end of
    /// Start, after the answer check is wired.
    /// </summary>
    public static UAction onInit = () => { }; 

    public enum GameMode
    {
        normal,
        godmode
    }

    public GameMode gameMode;
    [SerializeField]
    private float normalSpeed = 2.3f;
    private int _playedGamesTotal;
    private bool _isGameContinued;
    public bool canUseSkills = false;

    /// <summary>
    /// Timers owned by this director. Restart and ContinueFromCrash add to the list, and Update
    /// ticks it.
    /// </summary>
    private List<Timer> _timers = new List<Timer>();

    public RandomBlock[] randomBlocks
    {
        get
        {
            return _randomBlocks;
        }
    }

    public Equation equation
    {
        get
        {
            return _equation;
        }
    }

    public int lastScoreAdded
    {
        get
        {
            return _lastScoreAdded;
        }
    }
    public int qualityScore
    {
        get
        {
            return _qualityScore;
        }
        private set
        {
            _qualityScore = value;
        }
    }

    public QualityScoreLevles lastScoreQualityLevel
    {
        get
        {
            return _lastScoreQualityLevel;
        }
        private set
        {
            _lastScoreQualityLevel = value;
        }
    }

    public int lastScore
    {
        get
        {
            return _lastScore;
        }
        private set
        {
            _lastScore = value;
        }
    }

    public int PlayedGamesTotal
    {
        get
        {
            return _playedGamesTotal;
        }

        private set
        {
            _playedGamesTotal = value;
        }
    }

    public bool isGameContinued
    {
        get
        {
            return _isGameContinued;
        }

        private set
        {
            _isGameContinued = value;
        }
    }

    /// <summary>
    /// Grades a right answer by the share of the block length still between the player and the
    /// door. The values 0 to 6 are added to qualityScore.
    /// </summary>
    public enum QualityScoreLevles
    {
        Crazy = 0,
        NotBad = 1,
        Normal = 2,
        Good = 3,
        Great = 4,
        Awesome = 5,
        Perfect = 6
    }

    private void OnEnable()
    {
        gamePlayDirector = this;
    }

    private void OnDisable()
    {
        gamePlayDirector = null;
    }

    /// <summary>
    /// Builds every tier's equation pool before any equation is requested.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < difficulties.Length; i++)
        {
            difficulties[i].GeneratePool();
        }
    }

    void Start()
    {
        // Player death ends the game through GameOver.
        PlayerController.playerController.onPlayerDeath.AddListener(GameOver);
        PlayerController.playerController.LockPanelInput(true);
        PlayerController.playerController.AddDelegateToInputOnEnter(() =>
        {
            int answer = PlayerController.playerController.GetAnswer();

            // An answer is judged once it has at least as many digits as the correct one, e.g.
            // answer 12 with 7 as the goal waits no further. Shorter input is ignored while typing
            // continues.
            if (Mathf.FloorToInt(Mathf.Log10(answer)) >= Mathf.FloorToInt(Mathf.Log10(_equation.Answer)))
            {
                if (answer == _equation.Answer)
                {
                    OnRightAnswerHandler();
                }
                else
                {
                    OnWrongAnswerHandler();
                }
            }
        });

        // Raised after input is wired, so onInit listeners can rely on answer handling being in
        // place.
        onInit.Invoke();
    }

    /// <summary>
    /// Used for both fresh games and continues. It attaches a block, restores normal speed, enables
    /// numeric input, then raises onGameStart.
    /// </summary>
    public void StartGame()
    {
        AddNewBlock();
        SetDefaultSpeed();
        PlayerController.playerController.InputPanel.enabled = true;
        PlayerController.playerController.SetInputLibrary(InputLinesLibrary.Numbers);

        if (onGameStart != null) onGameStart();
    }

    private void Update()
    {
        // Each frame ticks every timer through Timers.TickTimer and drops null entries.
        for (int i = 0; i < _timers.Count; i++)
        {
            if (_timers[i] == null)
            {
                _timers.Remove(_timers[i]);
            }
            else
            {
                Timers.TickTimer(_timers[i]);
            }
        }
    }

    /// <summary>
    /// The tier is looked up at call time, so it follows the current score.
    /// </summary>
    public void GiveNewEquation()
    {
        _equation = GetCurrentDifficulties().GetEquation();

        if (onNewEquation != null) onNewEquation();
    }

    /// <summary>
    /// Equations built elsewhere, such as IQ questions, still raise onNewEquation so listeners show
    /// the new text.
    /// </summary>
    public void GiveNewEquation(Equation equation)
    {
        _equation = equation;

        if (onNewEquation != null) onNewEquation();
    }

    /// <summary>
    /// Unlike GiveNewEquation, raises no event, so listeners keep the text of the previous
    /// equation.
    /// </summary>
    public void OverrideEquation(Equation equation)
    {
        _equation = equation;
    }

    /// <summary>
    /// Tests one randomly chosen special block per call. Because &amp;&amp; short-circuits, that
    /// block's counter advances only when spawning is enabled and the block may appear. A
    /// successful check resets the counter and attaches that block; otherwise a random name from
    /// the current tier is used.
    /// </summary>
    public void AddNewBlock()
    {
        int index = UnityEngine.Random.Range(0, _randomBlocks.Length);

        if (canSpawnRandomBlocks && _randomBlocks[index].apearRoom && _randomBlocks[index].IsReady(true))
        {
            _randomBlocks[index].roomApearCountDown = 0;

            BlocksController.blocksController.GetAndAttachBlockByName(_randomBlocks[index].blockId);
        }
        else
        {
            BlocksController.blocksController.GetAndAttachBlockByName(GetCurrentDifficulties().GetRandomBlockName());
        }

    }

    /// <summary>
    /// With thresholds 0, 10 and 25, a score of 12 returns the second tier (10 &lt;= 12 &lt; 25).
    /// The last tier has no upper bound, so any score of 25 or more returns it.
    /// </summary>
    public ScoreDiffucluty GetCurrentDifficulties()
    {
        for (int i = 0; i < difficulties.Length; i++)
        {
            if (i + 1 < difficulties.Length)
            {
                if (_score >= difficulties[i].DifficultyScore && _score < difficulties[i + 1].DifficultyScore)
                {
                    return difficulties[i];
                }
            }
            else
            {
                return difficulties[i];
            }

        }

        return difficulties[0];
    }

    public void ForceAnswer()
    {
        OnRightAnswerHandler();
    }

    private void OnRightAnswerHandler()
    {

        // InverseLerp clamps the distance to 0..1, so a larger value means the answer came farther
        // from the door. For blockLength 20 with 12 units left, dist is 0.6, which fails < 0.6 and
        // lands in Great.
        float dist = Mathf.InverseLerp(0, BlocksController.blocksController.PlayerBlock.blockLength, Vector3.Distance(PlayerController.playerController.transform.position, BlocksController.blocksController.PlayerBlock.GetDoor.transform.position));

        if (dist < 0.25f)
        {
            lastScoreQualityLevel = QualityScoreLevles.Crazy;
        }
        else if (dist < 0.4f)
        {
            lastScoreQualityLevel = QualityScoreLevles.NotBad;
        }
        else if (dist < 0.5f)
        {
            lastScoreQualityLevel = QualityScoreLevles.Normal;
        }
        else if (dist < 0.6f)
        {
            lastScoreQualityLevel = QualityScoreLevles.Good;
        }
        else if (dist < 0.75f)
        {
            lastScoreQualityLevel = QualityScoreLevles.Great;
        }
        else if (dist < 0.9f)
        {
            lastScoreQualityLevel = QualityScoreLevles.Awesome;
        }
        else if (dist <= 1.0f)
        {
            lastScoreQualityLevel = QualityScoreLevles.Perfect;
        }

        // AddScore runs first, so its listeners see this answer's quality level and reward.
        // onRightAnswer fires last, after the next block is attached.
        AddScore();
        BlocksController.blocksController.PlayerBlock.OpenDoor();
        AddNewBlock();

        if (onRightAnswer != null) onRightAnswer();
    }

    void OnWrongAnswerHandler()
    {
        onWrongAnswer();
    }

    /// <summary>
    /// The tier's multiplier is the reward. With ScoreMult 3, a score of 10 becomes 13 and
    /// lastScoreAdded becomes 3.
    /// </summary>
    public void AddScore()
    {
        int mult = GetCurrentDifficulties().ScoreMult;

        qualityScore += (int)lastScoreQualityLevel;
        _lastScoreAdded = mult;
        _score += mult;

        if (onAddScore != null) onAddScore();

        // lastScore is updated after onAddScore, so during that event it still holds the previous
        // total while GetScore already returns the new one.
        lastScore = _score;

    }

    /// <summary>
    /// Leaves lastScoreAdded and qualityScore unchanged.
    /// </summary>
    public void AddScore(int add)
    {
        _score += add;
        if (onAddScore != null) onAddScore();

        lastScore = _score;
    }

    /// <summary>
    /// Raises no event and leaves lastScore as it was.
    /// </summary>
    public void SetScore(int score)
    {
        _score = score;
    }

    public int GetScore()
    {
        return _score;
    }

    protected bool CompareToAnswer(int c)
    {
        return c == _equation.Answer;
    }


    public void SetSpeed(float speed, float smoothness = 2.0f, bool useSmoothness = true)
    {
        MapController.mapController.SetSpeed(speed, smoothness, useSmoothness);
    }

    public void SetDefaultSpeed()
    {
        SetSpeed(normalSpeed);
    }

    /// <summary>
    /// StartNewGame increments PlayedGamesTotal before StartGame raises onGameStart; game-start
    /// listeners use its parity.
    /// </summary>
    public void StartNewGame()
    {
        _playedGamesTotal++;

        BlocksController.blocksController.PlayerBlock.OpenDoor();
        StartGame();
    }

    public void Restart()
    {
        ResetScore();
        SetSpeed(-2, 2);

        // The OpenDoor delegate is bound to whatever PlayerBlock is when Restart runs, even if
        // another block is attached before the 2-second timer fires.
        _timers.Add(new Timer(2, new UAction[] { StartNewGame, BlocksController.blocksController.PlayerBlock.OpenDoor }));
    }

    public void ResetScore()
    {
        _score = 0;
        _lastScore = 0;
        _lastScoreAdded = 0;
        _qualityScore = 0;
    }

    public void ContinueFromCrash()
    {
        // Unlike Restart, keeps the score and does not increase PlayedGamesTotal.
        isGameContinued = true;
        // condinue game

        SetSpeed(-2, 2);
        _timers.Add(new Timer(2, new UAction[] { StartGame, BlocksController.blocksController.PlayerBlock.OpenDoor }));
    }

    public void GameOver()
    {

        if (isGameContinued)
        {
            isGameContinued = false;
        }

        PlayerController.playerController.LockPanelInput(true);

        for (int i = 0; i < _randomBlocks.Length; i++)
        {
            _randomBlocks[i].roomApearCountDown = 0;
        }

        // With a user, the best score is compared to user.score and also written to PlayerPrefs
        // key m_score. Without a user, PlayerPrefs alone is used, where GetInt returns 0 for a
        // missing key. For example, lastScore 40 replaces a stored 35.
        if(MathRunServer.server.user != null)
        {
            if (lastScore > MathRunServer.server.user.score)
            {
                MathRunServer.server.user.score = lastScore;
                PlayerPrefs.SetInt("m_score", lastScore);
            }
        }
        else
        {
            if (lastScore > PlayerPrefs.GetInt("m_score"))
            {
                PlayerPrefs.SetInt("m_score", lastScore);
            }
        }

        // FreezeSkill.Stop reads this flag on IQ blocks to decide between default and saved speed.
        BlocksController.blocksController.PlayerBlock.isDone = true;
        onGameOver();
    }

    /// <summary>
    /// Clears the same state as GameOver, but without saving scores, locking input or raising
    /// onGameOver.
    /// </summary>
    public void Reset()
    {
        ResetScore();
        isGameContinued = false;
        for (int i = 0; i < _randomBlocks.Length; i++)
        {
            _randomBlocks[i].roomApearCountDown = 0;
        }
        BlocksController.blocksController.PlayerBlock.isDone = true;
    }

    /// <summary>
    /// One difficulty tier: score threshold, generator difficulty, block names, reward multiplier,
    /// and a pool of pregenerated equations handed out without repeats.
    /// </summary>
    [System.Serializable]
    public class ScoreDiffucluty
    {
        [SerializeField]
        private string name;
        [SerializeField]
        EquatationsGeneratorExample.Difficulties _difficulty;
        [SerializeField]
        private int _difficultyScore;
        [SerializeField]
        private string[] _possibleBlocksNames;
        [SerializeField]
        private int _scoreMult;

        Equation[] _equationsPool;
        [SerializeField]
        int equationsPoolSize;
        /// <summary>
        /// Pool entries already handed out; nothing in this class clears it.
        /// </summary>
        private HashSet<Equation> _usedEquations = new HashSet<Equation>();

        InputLinesLibrary library;

        public ScoreDiffucluty(string name, EquatationsGeneratorExample.Difficulties difficulty, int difficultyScore, string[] possibleBlocksIndexes, int scoreMult, int poolSize)
        {
            this.name = name;
            _difficulty = difficulty;
            _difficultyScore = difficultyScore;
            _possibleBlocksNames = possibleBlocksIndexes;
            _scoreMult = scoreMult;
            _equationsPool = null;
            equationsPoolSize = poolSize;

            GeneratePool();
        }

        public EquatationsGeneratorExample.Difficulties Difficulty
        {
            get
            {
                return _difficulty;
            }
        }

        public int DifficultyScore
        {
            get
            {
                return _difficultyScore;
            }
        }

        public string[] PossibleBlocksNames
        {
            get
            {
                return _possibleBlocksNames;
            }
        }

        public int ScoreMult
        {
            get
            {
                return _scoreMult;
            }
        }

        public string GetRandomBlockName()
        {
            return _possibleBlocksNames[Random.Range(0, _possibleBlocksNames.Length)];
        }

        /// <summary>
        /// Replaces the whole pool with equationsPoolSize new equations. A size of 0 leaves it
        /// empty, so GetEquation always generates on demand.
        /// </summary>
        public void GeneratePool()
        {
            _equationsPool = new Equation[equationsPoolSize];

            for (int i = 0; i < equationsPoolSize; i++)
            {
                _equationsPool[i] = EquatationsGeneratorExample.GenerateEquation(_difficulty);
            }
        }

        /// <summary>
        /// Returns the first unused pool entry and marks it. Once all are used, each call generates
        /// a new equation that is not recorded; with pool size 3, the fourth and later calls come
        /// straight from the generator.
        /// </summary>
        public Equation GetEquation()
        {
            for (int i = 0; i < equationsPoolSize; i++)
            {
                if (_usedEquations == null || !_usedEquations.Contains(_equationsPool[i]))
                {
                    if (_usedEquations == null)
                        _usedEquations = new HashSet<Equation>();

                    _usedEquations.Add(_equationsPool[i]);
                    return _equationsPool[i];
                }
            }

            return EquatationsGeneratorExample.GenerateEquation(_difficulty);
        }
    }

    /// <summary>
    /// Special block that becomes eligible once its counter exceeds a random threshold drawn anew
    /// on every check.
    /// </summary>
    [System.Serializable]
    public class RandomBlock
    {
        [SerializeField]
        private string _blockId;
        [SerializeField]
        private bool _apearRoom;
        [SerializeField]
        private int _roomApearCountDown;
        [SerializeField]
        private int _roomApearMinCount = 5;
        [SerializeField]
        private int _roomApearMaxCount = 10;

        public string blockId
        {
            get
            {
                return _blockId;
            }
        }

        public bool apearRoom
        {
            get
            {
                return _apearRoom;
            }
        }

        public int roomApearCountDown
        {
            get
            {
                return _roomApearCountDown;
            }

            set
            {
                _roomApearCountDown = value;
            }
        }

        public bool IsReady()
        {
            // Integer Random.Range excludes its maximum, so with the defaults the threshold is 5
            // to 9, and a counter of 10 or more always passes.
            return _roomApearCountDown > Random.Range(_roomApearMinCount, _roomApearMaxCount);
        }

        public bool IsReady(bool addTick)
        {
            // The post-increment compares the old value and then adds one. A counter of 7 against
            // a threshold of 6 passes and leaves 8, which AddNewBlock then resets to 0.
            return addTick ? _roomApearCountDown++ > Random.Range(_roomApearMinCount, _roomApearMaxCount) : IsReady();
        }
    }
}
