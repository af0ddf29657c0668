using System.Linq;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J12_InGameNotifications : JobTest
    {
        [Fact]
        public void RightAnswersShowScoreAndQualityGamesShowTheTargetAndEveryOtherOneATip()
        {
            // A rival has a best of 30 on the server; this player signs up with none.
            MathRunServer server = MathRunServer.server;
            server.Register("rival", "Rival", "secret");
            server.UpdatetopResponseAsync(0, "rival", "secret", 30);
            server.LogOut();
            server.Register("me", "Me", "secret");
            PlayAndSkipTutorial();
            GamePlayDirector director = GamePlayDirector.gamePlayDirector;

            // Game 1: a right answer shows the score and the quality level with the points added.
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            Type(director.equation.Answer);
            Assert.Equal(Text("onScore_total", 1), Game.Shown("TopBanner"));
            Assert.Equal(Text("g_onScore" + ((int)director.lastScoreQualityLevel + 1)) + " +<b>1</b>", Game.Shown("RightUpSmallBanner"));

            // Game 2 shows the score to beat (the rival's plus one) and no tip.
            WaitUntil(() => Menu == "GameOver");
            Do("tap Restart");
            WaitUntil(() => Game.Shown("RightUpSmallBanner") != null);
            Assert.Equal(Text("targetScore", 31), Game.Shown("RightUpSmallBanner"));
            Do("wait 2");
            Assert.Null(Game.Shown("CenterBanner"));

            // Game 3: a second after the start the run stops for a tip; closing it runs on.
            WaitUntil(() => Menu == "GameOver");
            Do("tap Restart");
            WaitUntil(() => Game.Shown("CenterBanner") != null);
            string[] tip = Game.Shown("CenterBanner").Split('\n');
            Assert.Equal(Text("tip"), tip[0]);
            Assert.Contains(tip[1], Enumerable.Range(1, 4).Select(i => Text("tip" + i)));
            Assert.Equal(0f, MapController.mapController.lastSpeed);
            Do("tap CenterBanner");
            Assert.Equal(2.3f, MapController.mapController.lastSpeed);
        }
    }
}
