using Soomla.Profile;
using Soomla.Store;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J18_AccountAndSync : JobTest
    {
        static int Crypts
        {
            get { return StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId); }
        }

        [Fact]
        public void SignInRegistersARunsScoreAndCryptsGoUpAndComeBackAfterLoggingOutAndInAgain()
        {
            // The first sign-in through a network registers the player.
            SoomlaProfile.TestProfile = new UserProfile { Provider = Provider.FACEBOOK, ProfileId = "42", FirstName = "Ann", LastName = "Lee" };
            Do("tap Login", "tap Facebook");
            Assert.Equal("Hello, Ann Lee!", Game.Shown("TopBanner"));
            Do("tap Back", "tap Login");
            Assert.Equal("Ann Lee is already logged in", Game.Shown("TopBanner"));

            // A run with one right answer.
            PlayAndSkipTutorial();
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            Type(GamePlayDirector.gamePlayDirector.equation.Answer);
            WaitUntil(() => Menu == "GameOver", 60f);
            Do("wait 1");
            int crypts = Crypts;
            Assert.True(crypts > 100);

            // The game started again logs the registered player in again, with the best score and the crypts.
            Assert.Contains("+ TopBanner: Hello, Ann Lee!", Game.Restart(1));
            Do("tap Login");
            Assert.Equal("Ann Lee is already logged in", Game.Shown("TopBanner"));
            Assert.Equal(crypts, Crypts);
            Assert.Equal(1, MathRunServer.server.user.score);

            Do("tap Logout");
            Assert.Equal("Goodbye, Ann Lee!", Game.Shown("TopBanner"));
            Assert.Equal(100, Crypts);
            Assert.Equal(0, MathRunServer.server.user.score);

            // Signing in again logs in to the same account: the best score and the crypts come back.
            // (The sign-in stand-in started anew with the game.)
            SoomlaProfile.TestProfile = new UserProfile { Provider = Provider.FACEBOOK, ProfileId = "42", FirstName = "Ann", LastName = "Lee" };
            Do("tap Login", "tap Facebook");
            Assert.Equal("Hello, Ann Lee!", Game.Shown("TopBanner"));
            Assert.Equal(crypts, Crypts);
            Assert.Equal(1, MathRunServer.server.user.score);

            // A network that refuses the sign-in: the failure shows.
            Do("tap Back", "tap Logout", "tap Login", "tap Twitter");
            Assert.Equal("Login failed", Game.Shown("TopBanner"));
        }
    }
}
