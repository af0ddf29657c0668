/*
 * Drives the running game with taps, key presses and waits, and checks what the menus show: the
 * login prompt and screens, the rate banner after five finished games, and the quit window that
 * escape opens. It also checks that escape steps back one screen after the menu controller is
 * switched off and on again.
 */
using MultyLanguages;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J02_MenuAndQuit : JobTest
    {
        [Fact]
        public void MenuPromptsOffersTheRateBannerAfterFourGamesAndEscapeQuitsAfterAnAd()
        {
            Do("tap Logout");
            Assert.Equal(MultyLanguageSystem.GetLanguageItem("m_notloggedin").text, Game.Shown("TopBanner"));
            Do("tap Login");
            Assert.Equal("RegisterLoginMenu", Menu);
            Do("tap Back");
            Assert.Equal("MainMenu", Menu);

            // Five games (the first after skipping the tutorial), then back to the menu.
            PlayAndSkipTutorial();
            for (int game = 1; game <= 5; game++)
            {
                WaitUntil(() => Menu == "GameOver", 60f);
                // Restart after games one to four, so five games end; the fifth leaves through
                // Menu for the rate banner check.
                Do(game < 5 ? "tap Restart" : "tap Menu");
            }
            Assert.Equal("MainMenu", Menu);
            Assert.Equal(MultyLanguageSystem.GetLanguageItem("rateUs").text, Game.Shown("RateUsBanner"));

            Do("key escape");
            Assert.Equal(MultyLanguageSystem.GetLanguageItem("OnGameQuit").text, Game.Shown("ExitWindow"));
            Do("tap No");
            Assert.Null(Game.Shown("ExitWindow"));
            Assert.False(EngineHost.QuitRequested);
            int adsClosed = 0;
            // Counted before Yes so the ad shown on quitting is caught; exactly one is expected.
            AdvertismentManager.manager.appodealItertialad._onIterstitialClosed += () => adsClosed++;
            Do("key escape", "tap Yes");
            Assert.Equal(1, adsClosed);
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void EscapeGoesOneScreenBackAfterTheMenuIsReenabledAndAsksToQuitInAGameWithNoTutorial()
        {
            MenuController_alt menu = MenuController_alt.menuController;
            // Switching the menu controller off and on runs its disable and enable handlers;
            // escape must still go back just one screen.
            menu.enabled = false;
            menu.enabled = true;
            Do("tap Settings", "tap InputGrid", "key escape");
            Assert.Equal("Settings", Menu);

            Do("key escape");
            // With the tutorial off, escape after a second of play must bring the quit window.
            Tutorial.tutorial.enabled = false;
            Do("tap Play", "wait 1", "key escape");
            Assert.Equal(Text("OnGameQuit"), Game.Shown("ExitWindow"));
        }
    }
}
