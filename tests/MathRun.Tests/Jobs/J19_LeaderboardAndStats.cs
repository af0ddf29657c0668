/*
 * Seeds the server with two players by calling the service directly, signs in through Google,
 * plays a run with one right answer, then checks the stats screen and the leaderboard. Bob and Cid
 * score 50 and 20, so the run's score of 1 puts the player third of three.
 */
using MathRunServerReference;
using Soomla.Profile;
using ThirdParties;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J19_LeaderboardAndStats : JobTest
    {
        [Fact]
        public void StatsShowTheRunAndTheLeaderboardTheTopListWithThePlayersPlace()
        {
            // Two other players are on the server already.
            MathRunService others = new MathRunService();
            foreach (var player in new[] { new { name = "Bob", score = 50 }, new { name = "Cid", score = 20 } })
            {
                // The login and password go to the service encrypted with BasicEncryptor, while
                // the display name is sent as it is.
                string login = BasicEncryptor.Encrypt(player.name, true), password = BasicEncryptor.Encrypt("pw", true);
                others.registerNewUser(new NewUserInfo { login = login, name = player.name, password = password });
                others.processTOP(new TOPRequest { login = login, password = password, score = player.score });
            }
            SoomlaProfile.TestProfile = new UserProfile { Provider = Provider.GOOGLE, ProfileId = "7", FirstName = "Ann", LastName = "Lee" };
            Do("tap Login", "tap Google", "tap Back");

            // A run with one right answer, at a crypts balance of 100.
            PlayAndSkipTutorial();
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            Type(GamePlayDirector.gamePlayDirector.equation.Answer);
            WaitUntil(() => Menu == "GameOver", 60f);
            Do("wait 1");
            // Crypts added are the last score plus the quality score; the stats total adds them to
            // the 100 held before the run.
            int added = GamePlayDirector.gamePlayDirector.lastScore + GamePlayDirector.gamePlayDirector.qualityScore;
            Assert.Equal("Score: 1", Game.Shown("Stats/Score"));
            Assert.Equal("Best: 1", Game.Shown("Stats/Best"));
            Assert.Equal("You are smarter than 33.3% of players", Game.Shown("Stats/Smarter"));
            Assert.Equal("Score: 1\nCrypts added: " + added + "\nCrypts total: " + (100 + added), Game.Shown("Stats/Crypts"));

            Do("tap Menu", "tap Leaderboard", "wait 1");
            Assert.Equal("1. Bob 50", Game.Shown("LeaderboardScreen/Place1"));
            Assert.Equal("2. Cid 20", Game.Shown("LeaderboardScreen/Place2"));
            Assert.Equal("3. Ann Lee 1", Game.Shown("LeaderboardScreen/Place3"));
            // Only three players exist, so no fourth row appears.
            Assert.Null(Game.Shown("LeaderboardScreen/Place4"));
            Assert.Equal("You: Ann Lee\nBest: 1\nPlace: 3", Game.Shown("LeaderboardScreen/You"));
        }
    }
}
