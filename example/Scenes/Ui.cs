// Scene 1, UI: the menu with its animator and screens, the window system with every banner and
// window the scripts name, and the message system's moving panels. The menu animator's controller
// table holds every trigger the scripts set and every state they play or test; each state's clip
// shows its screens (PlayMenuClips, run by the host around each frame as the engine's animation
// pass would).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static partial class Scene1
    {
        // trigger, from state (empty: any), to state
        static readonly string[,] MenuTable =
        {
            { "ToMainMenu", "", "MainMenu" },
            { "LoginRegister", "MainMenu", "RegisterLoginMenu" },
            { "Store", "MainMenu", "ToStore" },
            { "Settings", "MainMenu", "Settings" },
            { "Achievements", "MainMenu", "Achievements" },
            { "Leaderboard", "MainMenu", "Leaderboard" },
            { "Practice", "MainMenu", "Practice" },
            { "Back", "Practice", "MainMenu" },
            { "Back", "RegisterLoginMenu", "MainMenu" },
            { "Back", "ToStore", "MainMenu" },
            { "Back", "Settings", "MainMenu" },
            { "Back", "Achievements", "MainMenu" },
            { "Back", "Leaderboard", "MainMenu" },
            { "Back", "GameOver", "MainMenu" },
            { "InputGrid", "Settings", "InputGridSetup" },
            { "Back", "InputGridSetup", "Settings" },
            { "ToGame", "MainMenu", "StartGame" },
            { "ToGame", "GameOver", "StartGame" },
            { "ToGame", "GameTurnScreen", "GamePlay" },
            { "ToGame", "Continue", "GamePlay" },
            { "TurnRoom", "StartGame", "GameTurnScreen" },
            { "TurnRoom", "GamePlay", "GameTurnScreen" },
            { "Die", "StartGame", "GameOver" },
            { "Die", "GamePlay", "GameOver" },
            { "Die", "GameTurnScreen", "GameOver" },
            { "Continue", "GameOver", "Continue" },
        };

        // What each state's clip shows.
        static Dictionary<string, List<GameObject>> Screens;
        static string ShownState;

        static Transform MainMenuScreen, LoginScreen, GameScreen, TurnScreen, GameOverScreen, ContinueScreen, StoreScreen,
            SettingsScreen, AchievementsScreen, LeaderboardScreen, InputGridSetupScreen, PracticeScreen;
        static MenuController_alt Menu;

        /// <summary>The menu animator's state, null before it has one.</summary>
        public static string MenuState()
        {
            if (MenuAnimator == null)
                return null;
            int hash = MenuAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash;
            return Screens.Keys.FirstOrDefault(s => Animator.StringToHash(s) == hash);
        }

        /// <summary>Shows the screens of the menu's state and hides the others, when the state changed.</summary>
        public static void PlayMenuClips()
        {
            string state = MenuState();
            if (state == null || state == ShownState)
                return;
            ShownState = state;
            foreach (GameObject screen in Screens.Values.SelectMany(s => s).Distinct().Except(Screens[state]))
                screen.SetActive(false);
            foreach (GameObject screen in Screens[state])
                screen.SetActive(true);
        }

        /// <summary>A screen the clips of these states show; hidden until then, unless its scripts must
        /// start with the scene.</summary>
        static Transform Screen(string name, bool activeAtLoad, params string[] states)
        {
            GameObject go = Ui(name, Menu.transform);
            go.SetActive(activeAtLoad);
            foreach (string state in states)
            {
                if (!Screens.ContainsKey(state))
                    Screens[state] = new List<GameObject>();
                Screens[state].Add(go);
            }
            return go.transform;
        }

        static void BuildUi()
        {
            Canvas = Ui("Canvas", null).transform;
            GameObject menu = Ui("Menu", Canvas);
            MenuAnimator = menu.Add<Animator>();
            for (int i = 0; i < MenuTable.GetLength(0); i++)
                MenuAnimator.AddTransition(MenuTable[i, 0], MenuTable[i, 1], MenuTable[i, 2]);
            Menu = menu.Add<MenuController_alt>();
            // A game that starts from the continue screen goes back to the game screen.
            Menu.OnGameStart.AddPersistentCall(MenuAnimator, "SetTrigger", "ToGame");

            Screens = new Dictionary<string, List<GameObject>>();
            ShownState = null;
            MainMenuScreen = Screen("MainMenuScreen", false, "MainMenu");
            Button("Play", MainMenuScreen, Menu, "PlayGame");
            foreach (string trigger in new[] { "Store", "Settings", "Achievements", "Leaderboard", "Practice" })
                Button(trigger, MainMenuScreen, MenuAnimator, "SetTrigger", trigger);
            Button("Login", MainMenuScreen, Menu, "Login");
            Button("Logout", MainMenuScreen, Menu, "Logout");
            LoginScreen = Screen("LoginScreen", false, "RegisterLoginMenu");
            GameScreen = Screen("GameScreen", false, "StartGame", "GamePlay", "GameTurnScreen");
            // The turn room controller listens for turn rooms from the start.
            TurnScreen = Screen("TurnScreen", true, "GameTurnScreen");
            GameOverScreen = Screen("GameOverScreen", false, "GameOver");
            Button("Restart", GameOverScreen, Menu, "Restart");
            Button("Menu", GameOverScreen, Menu, "ToMenu").onClick.AddPersistentCall(MenuAnimator, "SetTrigger", "ToMainMenu");
            ContinueScreen = Screen("ContinueScreen", false, "Continue");
            StoreScreen = Screen("StoreScreen", false, "ToStore");
            SettingsScreen = Screen("SettingsScreen", false, "Settings");
            AchievementsScreen = Screen("AchievementsScreen", false, "Achievements");
            LeaderboardScreen = Screen("LeaderboardScreen", false, "Leaderboard");
            InputGridSetupScreen = Screen("InputGridSetupScreen", false, "InputGridSetup");
            PracticeScreen = Screen("PracticeScreen", false, "Practice");
            foreach (Transform screen in new[] { LoginScreen, StoreScreen, SettingsScreen, AchievementsScreen, LeaderboardScreen, InputGridSetupScreen, PracticeScreen })
                Button("Back", screen, MenuAnimator, "SetTrigger", "Back");

            Windows = Ui("Windows", Canvas).transform;
            Windows.gameObject.Add<UIWindowsSystem>();
            foreach (string name in new[] { "TopBanner", "BottomBanner", "CenterBanner", "RightUpSmallBanner", "LoadingIcon", "LoadingScreen", "EmptyPanel" })
                Banner<UIBanner>(name);
            UIBanner achievement = Banner<UIBanner>("AchievementBanner");
            achievement.Set("_img", Ui("Icon", achievement.transform).AddComponent<Image>());
            // The rate prompt waits the longest its auto-hide delay allows (10 s) for an answer.
            UIRateBanner rate = Banner<UIRateBanner>("RateUsBanner").Set("m_PopupAutoHideDelay", 10f);
            Button("Rate", rate.transform, rate, "Rate");
            Button("Later", rate.transform, rate, "Later");
            Button("NoThanks", rate.transform, rate, "No");
            MessageWindow("CenterMessageWindow");
            MessageWindow("ExitWindow");

            // The moving message panels, hidden below or above the screen until shown.
            GameObject messages = Ui("Messages", Canvas);
            messages.Add<UIMessageSystem>("m_movingUIElements", new object[]
            {
                MovingElement("TopBanner", messages.transform, new Vector3(0, 200, 0)),
                MovingElement("BottomBanner", messages.transform, new Vector3(0, -200, 0)),
                MovingElement("CenterWindow", messages.transform, new Vector3(0, -600, 0)),
            });
        }

        static object[] MovingElement(string name, Transform parent, Vector3 hidden)
        {
            GameObject go = Ui("Message" + name, parent);
            go.AddComponent<CanvasGroup>();
            Image image = Ui("Image", go.transform).AddComponent<Image>();
            RawImage rawImage = Ui("RawImage", go.transform).AddComponent<RawImage>();
            return new object[] { "m_name", name, "rectTransform", go.transform, "text", Label("Text", go.transform), "group", go.GetComponent<CanvasGroup>(),
                "hiddenPosition", hidden, "image", image, "rawImage", rawImage, "button", Button("Message" + name + "Button", go.transform) };
        }

        static T Banner<T>(string name) where T : UIBanner
        {
            GameObject go = Ui(name, Windows);
            return go.Add<T>("m_name", name, "m_messageText", Label("Text", go.transform));
        }

        /// <summary>A dialog with Yes (agree) and No (decline) that closes on either, on Escape, and holds
        /// the focus while open.</summary>
        static UIMessageWindow MessageWindow(string name)
        {
            GameObject go = Ui(name, Windows);
            return go.Add<UIMessageWindow>("m_name", name, "m_text", Label("Text", go.transform),
                "okButton", Button("Yes", go.transform), "closeButton", Button("No", go.transform),
                "closeOnAgree", true, "closeOnDecline", true, "focus", true, "closeOnExitButton", true);
        }
    }
}
