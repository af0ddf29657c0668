/*
 * Drives the game with scripted taps, keys and waits, then checks which windows and banners are
 * shown. The first test logs in with a Facebook test profile and then goes offline, so Logout asks
 * first. It then checks Escape, No and Yes against that window, and how long the goodbye banner
 * stays. The second test pauses time to check that a banner still reaches full alpha. It then
 * destroys an open message window and checks that Escape's listeners let go of it.
 */
using MultyLanguages;
using Soomla.Profile;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J26_WindowsAndBanners : JobTest
    {
        [Fact]
        public void MessageWindowsHoldTheFocusEscapeClosesThemTheirActionsRunAndBannersHideAfterTheirTime()
        {
            // The names in this profile, given back by the Facebook login, make up the goodbye
            // banner text checked later.
            SoomlaProfile.TestProfile = new UserProfile { Provider = Provider.FACEBOOK, ProfileId = "7", FirstName = "Ann", LastName = "Lee" };
            Do("tap Login", "tap Facebook", "wait 3", "tap Back");
            Assert.True(MathRunServer.server.IsLoggedIn());
            // Going offline after logging in is what makes Logout ask for confirmation instead of
            // logging out at once.
            EngineHost.InternetReachability = NetworkReachability.NotReachable;

            // Offline, logging out asks first; the window holds the focus, so Escape closes it
            // without the menu's quit prompt.
            string ask = MultyLanguageSystem.GetLanguageItem("logout_no_internet").text;
            Do("tap Logout");
            Assert.Equal(ask, Game.Shown("CenterMessageWindow"));
            Assert.True(UIWindowsSystem.isWinowInFocus);
            Do("key escape");
            Assert.Null(Game.Shown("CenterMessageWindow"));
            // ExitWindow staying null shows that the Escape press went to the focused message
            // window, not to the menu.
            Assert.Null(Game.Shown("ExitWindow"));
            Assert.False(UIWindowsSystem.isWinowInFocus);

            // No runs no action; Yes logs out, and the banner hides after its second.
            Do("tap Logout", "tap No");
            Assert.Null(Game.Shown("CenterMessageWindow"));
            Assert.True(MathRunServer.server.IsLoggedIn());
            Do("tap Logout", "tap Yes");
            Assert.False(MathRunServer.server.IsLoggedIn());
            Assert.Equal(MultyLanguageSystem.GetLanguageItem("goodBye").text + " Ann Lee!", Game.Shown("TopBanner"));
            // The checks at 1.8 s and at 2.2 s put the banner's hiding between those two times.
            Do("wait 1.8");
            Assert.NotNull(Game.Shown("TopBanner"));
            Do("wait 0.4");
            Assert.Null(Game.Shown("TopBanner"));
        }

        [Fact]
        public void ABannerSlidesInWhilePausedAndEscapeLetsGoOfAGoneWindow()
        {
            // Paused, a banner still slides fully in.
            Time.timeScale = 0f;
            // With timeScale at 0, scaled time stops, so reaching alpha 1 after a second shows the
            // banner's fade does not wait on scaled time.
            UIWindowsSystem.uiWindowsSystem.PopupBanner("CenterBanner", "Paused", -1);
            Do("wait 1");
            Assert.Equal(1f, UIWindowsSystem.uiWindowsSystem.GetBanner("CenterBanner").GetComponent<CanvasGroup>().alpha);
            Time.timeScale = 1f;

            // Escape no longer holds a window destroyed while open.
            UIWindowsSystem.uiWindowsSystem.ShowMessageWindow("CenterMessageWindow", "Bye", null, null);
            // Object.Destroy completes at the end of the frame, which is why the test waits before
            // checking the listeners.
            Object.Destroy(UIWindowsSystem.uiWindowsSystem.GetWindow("CenterMessageWindow").gameObject);
            Do("wait 0.1");
            // A destroyed UnityEngine.Object compares equal to null, so this predicate finds
            // delegates whose target object was destroyed.
            Assert.DoesNotContain(InputController.onEscapePressed.GetInvocationList(), d => d.Target is Object o && o == null);
        }
    }
}
