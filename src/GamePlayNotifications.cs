/*
 * Turns director events into UI banners. It shows the total and a graded message on each score,
 * the equation on each new equation, and a target score plus a possible tip at game start. The
 * equation banner is hidden on a right answer or at game over. Handlers are bound in Start only
 * when onStart is set. BindNotifications needs the director instance to exist, and
 * UnbindNotifications removes the same five handlers.
 */
using UnityEngine;
using MultyLanguages;

public class GamePlayNotifications : MonoBehaviour {

    public static GamePlayNotifications gamePlayNotifications;

    [SerializeField]
    private bool onStart = false;
    [SerializeField]
    private bool onEnable = false;

    void OnEnable()
    {
        gamePlayNotifications = this;
    }

    void OnDisable()
    {
        gamePlayNotifications = null;
    }

    void Start () {
        if (onStart)
        {
            BindNotifications();
        }
	}

    public void BindNotifications()
    {
        GamePlayDirector.gamePlayDirector.onGameStart += onGameStart;
        GamePlayDirector.gamePlayDirector.onRightAnswer += OnRightAnswer;
        GamePlayDirector.gamePlayDirector.onNewEquation += OnNewEquation;
        GamePlayDirector.gamePlayDirector.onAddScore += OnScore;
        GamePlayDirector.gamePlayDirector.onGameOver += OnGameOver;
    }

    public void UnbindNotifications()
    {
        GamePlayDirector.gamePlayDirector.onGameStart -= onGameStart;
        GamePlayDirector.gamePlayDirector.onRightAnswer -= OnRightAnswer;
        GamePlayDirector.gamePlayDirector.onNewEquation -= OnNewEquation;
        GamePlayDirector.gamePlayDirector.onAddScore -= OnScore;
        GamePlayDirector.gamePlayDirector.onGameOver -= OnGameOver;
    }

    void OnScore()
    {
        string s = string.Empty;

        // onAddScore fires after the score changes, so GetScore is already the new total.
        s = string.Format(MultyLanguageSystem.GetLanguageItem("onScore_total").text, GamePlayDirector.gamePlayDirector.GetScore());

        UIWindowsSystem.uiWindowsSystem.PopupBanner("TopBanner", s, 0);

        // Repeats the distance bands of OnRightAnswerHandler to pick one of seven messages; keys
        // g_onScore1 to g_onScore7 follow the levels Crazy to Perfect.
        float dist = Mathf.InverseLerp(0, BlocksController.blocksController.PlayerBlock.blockLength, Vector3.Distance(PlayerController.playerController.transform.position, BlocksController.blocksController.PlayerBlock.GetDoor.transform.position));

        string s2 = string.Empty;

        if (dist < 0.25f)
        {
            s2 = MultyLanguageSystem.GetLanguageItem("g_onScore1").text;
        }
        else if (dist < 0.4f)
        {
            s2 = MultyLanguageSystem.GetLanguageItem("g_onScore2").text;
        }
        else if (dist < 0.5f)
        {
            s2 = MultyLanguageSystem.GetLanguageItem("g_onScore3").text;
        }
        else if (dist < 0.6f)
        {
            s2 = MultyLanguageSystem.GetLanguageItem("g_onScore4").text;
        }
        else if (dist < 0.75f)
        {
            s2 = MultyLanguageSystem.GetLanguageItem("g_onScore5").text;
        }
        else if (dist < 0.9f)
        {
            s2 = MultyLanguageSystem.GetLanguageItem("g_onScore6").text;
        }
        else if (dist <= 1.0f)
        {
            s2 = MultyLanguageSystem.GetLanguageItem("g_onScore7").text;
        }

        // The reward is added in bold markup: a multiplier of 2 shows the message followed by +2
        // in bold.
        UIWindowsSystem.uiWindowsSystem.PopupBanner("RightUpSmallBanner", s2 + " +<b>" + GamePlayDirector.gamePlayDirector.lastScoreAdded + "</b>", 0);
    }

    void OnRightAnswer()
    {
        UIWindowsSystem.uiWindowsSystem.GetBanner("BottomBanner").Popdown();
    }

    void OnNewEquation()
    {
        // This banner stays up until OnRightAnswer or OnGameOver hides it.
        UIWindowsSystem.uiWindowsSystem.PopupBanner("BottomBanner", GamePlayDirector.gamePlayDirector.equation.EquationLine, new Vector2(350,130), -1);
    }

    void OnGameOver()
    {
        UIWindowsSystem.uiWindowsSystem.GetBanner("BottomBanner").Popdown();
    }

    void onGameStart()
    {
        MathRunLocalUser user = MathRunServer.server.user;

        // The target shows only when the user's next goal exceeds their best, and it displays
        // nextScore + 1, so nextScore 50 shows 51.
        if (user != null && user.nextScore > user.score)
        {
            UIWindowsSystem.uiWindowsSystem.PopupBanner("RightUpSmallBanner", string.Format(MultyLanguageSystem.GetLanguageItem("targetScore").text, user.nextScore + 1), 0);
        }

        // StartNewGame counts before onGameStart fires, so the first new game has count 1 and gets
        // the tip. A continue keeps the count and repeats the previous choice. The tip waits 1
        // second, stops the map, and its callback restores default speed.
        if (GamePlayDirector.gamePlayDirector.PlayedGamesTotal % 2 != 0)
        {
            World.timers.Add(new Timer(1, () =>
            {
                GamePlayDirector.gamePlayDirector.SetSpeed(0, 2);
                UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", string.Join("\n", new string[] { MultyLanguageSystem.GetLanguageItem("tip").text, Tips.GetRandomTip()}), Vector2.zero, () =>
                {
                    GamePlayDirector.gamePlayDirector.SetDefaultSpeed();
                }, true, 8);
            }));
        }
    }
}
