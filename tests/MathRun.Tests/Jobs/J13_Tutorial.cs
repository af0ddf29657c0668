using MultyLanguages;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J13_Tutorial : JobTest
    {
        [Fact]
        public void LessonsRunWithTheirFixedAnswersEscapeOffersToSkipAndTheEndGivesTheAchievement()
        {
            GamePlayDirector director = GamePlayDirector.gamePlayDirector;
            Do("tap Play");
            Assert.True(Tutorial.tutorial.showingTutorial);

            // The demo's fixed equation; Escape offers to skip, declining goes on with the tutorial.
            WaitUntil(() => Game.Shown("BottomBanner") == "((35 * 38) / pi - (sqr(423) * 20.195))");
            Do("key escape");
            Assert.Equal(MultyLanguageSystem.GetLanguageItem("tutorial_skip").text, Game.Shown("CenterMessageWindow"));
            Do("tap No");
            Assert.Null(Game.Shown("CenterMessageWindow"));
            WaitUntil(() => Game.Shown("GameScreen/Answer") == "8");

            // Each lesson's equation has its fixed answer; its banners wait for a tap, then the
            // player draws the answer.
            foreach (int answer in new[] { 1, 2, 3, 4, 56, 78, 90, 24 })
            {
                WaitUntil(() => Game.Shown("BottomBanner") != null && director.equation.Answer == answer);
                Do("wait 1.5");
                while (Game.Shown("[CenterBanner]") != null)
                    Do("tap CenterBanner", "wait 0.6");
                Type(answer);
            }

            // The store lesson, the erase hint, the closing banner; a normal run follows.
            WaitUntil(() => Game.Shown("CenterBanner") == MultyLanguageSystem.GetLanguageItem("tutorial_12").text);
            Assert.Equal("ToStore", Menu);
            Do("wait 2", "tap CenterBanner", "wait 0.6", "tap CenterBanner", "wait 0.6");
            Assert.Equal(MultyLanguageSystem.GetLanguageItem("tutorial_15").text, Game.Shown("CenterBanner"));
            Do("tap CenterBanner");
            Assert.False(Tutorial.tutorial.showingTutorial);
            Assert.True(Achievements.achievements.GetAchievementByAchievementId(MathrunAchivmentsAsset.tutorial_completed.achivmentId).achived);
            Assert.Equal("StartGame", Menu);
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            Assert.Equal(director.equation.EquationLine, Game.Shown("BottomBanner"));
        }
    }
}
