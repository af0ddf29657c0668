// Scene 1, social: the achievements and their window, the leaderboard, the game over stats with
// their share buttons, and the sign-in through a social network on the login screen.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static partial class Scene1
    {
        /// <summary>
        /// These counts set how many achievement elements and leaderboard place labels are built.
        /// </summary>
        const int AchievementCount = 12, LeaderboardRows = 10;

        static void BuildSocial()
        {
            Obj("MathrunAchievements").Add<MathrunAchievements>();

            // One element for each achievement, in the asset's order; a padlock shows locked or open.
            GameObject window = Ui("AchievementsWindow", AchievementsScreen);
            for (int i = 0; i < AchievementCount; i++)
            {
                // Elements are named Achievement0 to Achievement11, each with its own icon, title,
                // text and padlock image.
                GameObject element = Ui("Achievement" + i, window.transform);
                element.Add<AchievementElement>("_img", Ui("Icon", element.transform).AddComponent<Image>(),
                    "_title", Label("Title", element.transform), "_text", Label("Text", element.transform),
                    "lock_image", Ui("Lock", element.transform).AddComponent<Image>());
            }
            window.Add<AchievementsWindow>("achievementsOpened", Label("Opened", window.transform),
                "lockedAchievementSprite", new Sprite { name = "Locked" }, "unlockedAchievementSprite", new Sprite { name = "Unlocked" });

            Text[] rows = new Text[LeaderboardRows];
            // Labels count from one, so rows[0] is Place1 and rows[9] is Place10.
            for (int i = 0; i < rows.Length; i++)
                rows[i] = Label("Place" + (i + 1), LeaderboardScreen);
            // The leaderboard and the game over stats each get their own three share buttons from
            // ShareButtons.
            LeaderboardScreen.gameObject.Add<LoadLeaderboard>("_scoresText", rows, "_playerScore", Label("You", LeaderboardScreen),
                "shareButtons", ShareButtons(LeaderboardScreen));

            GameObject stats = Ui("Stats", GameOverScreen);
            stats.Add<StatsWindow>("playerScoreText", Label("Score", stats.transform), "playerBestScore", Label("Best", stats.transform),
                "smartText", Label("Smarter", stats.transform), "currencyText", Label("Crypts", stats.transform),
                "shareButtons", ShareButtons(stats.transform));

            // Server is created in Build before BuildSocial runs, so each login button's
            // persistent call targets an existing server; Network gives the button names Facebook,
            // Twitter and Google.
            foreach (MathRunServer.SocialNetworks network in new[] { MathRunServer.SocialNetworks.facebook, MathRunServer.SocialNetworks.twitter, MathRunServer.SocialNetworks.googlePlus })
                Button(Network(network), LoginScreen, Server, "Login", network);
        }

        static ShareButton[] ShareButtons(Transform parent)
        {
            ShareButton[] buttons = new ShareButton[3];
            for (int i = 0; i < buttons.Length; i++)
            {
                // The enum value is i + 1, so the buttons use values 1, 2 and 3 and value 0 never
                // gets a share button.
                MathRunServer.SocialNetworks network = (MathRunServer.SocialNetworks)(i + 1);
                // Each share button's name is "Share" plus Network's name for its value, and the
                // ShareButton keeps the same value.
                buttons[i] = Button("Share" + Network(network), parent).gameObject.Add<ShareButton>("network", network);
            }
            return buttons;
        }

        static string Network(MathRunServer.SocialNetworks network)
        {
            // Only googlePlus and facebook are matched; every other value, whatever it is, is
            // named Twitter.
            return network == MathRunServer.SocialNetworks.googlePlus ? "Google" : network == MathRunServer.SocialNetworks.facebook ? "Facebook" : "Twitter";
        }
    }
}
