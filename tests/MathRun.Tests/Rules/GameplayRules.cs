using Math.Equations;
using MultyLanguages;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Q = GamePlayDirector.QualityScoreLevles;

namespace MathRun.Tests.Rules
{
    /// <summary>The stroke table and the quality levels, in a run of the example's scene.</summary>
    public class GameplayRules : JobTest
    {
        [Fact]
        public void EachDigitsStrokeTypesItsDigitAndTheEraseStrokeClears()
        {
            PlayAndSkipTutorial();
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            // The run frozen, and an answer too long to type, so that no entry is judged.
            Do("tap Freeze");
            GamePlayDirector.gamePlayDirector.OverrideEquation(new Equation("?", 10000));
            string typed = string.Empty;
            for (int digit = 0; digit <= 9; digit++)
            {
                Game.Draw(Strokes.Digits[digit]);
                typed += digit;
                Assert.Equal(typed, Game.Shown("GameScreen/Answer"));
                if (typed.Length == 4 || digit == 9)
                {
                    Game.Draw(Strokes.Erase);
                    Assert.Null(Game.Shown("GameScreen/Answer"));
                    typed = string.Empty;
                }
            }
        }

        [Fact]
        public void TheDistanceToTheDoorAtTheRightAnswerGivesTheQualityLevelShownWithTheBandsMultiplier()
        {
            PlayAndSkipTutorial();
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            GamePlayDirector director = GamePlayDirector.gamePlayDirector;
            Block room = BlocksController.blocksController.PlayerBlock;
            Text banner = (Text)Example.Build.Get(UIWindowsSystem.uiWindowsSystem.GetBanner("RightUpSmallBanner"), "m_messageText");
            // Score 25 is in the band that adds 2 (until 100).
            director.SetScore(25);
            // Distance as a part of the room's length: each band edge from both sides, the door itself and beyond the room.
            var cases = new (float part, Q level)[]
            {
                (0f, Q.Crazy), (0.249f, Q.Crazy), (0.251f, Q.NotBad), (0.399f, Q.NotBad), (0.401f, Q.Normal), (0.499f, Q.Normal),
                (0.501f, Q.Good), (0.599f, Q.Good), (0.601f, Q.Great), (0.749f, Q.Great), (0.751f, Q.Awesome), (0.899f, Q.Awesome),
                (0.901f, Q.Perfect), (1.5f, Q.Perfect),
            };
            int quality = 0;
            foreach (var c in cases)
            {
                PlayerController.playerController.transform.position = room.GetDoor.transform.position - new Vector3(0, 0, c.part * room.blockLength);
                int score = director.GetScore();
                director.ForceAnswer();
                quality += (int)c.level;
                Assert.Equal(c.level, director.lastScoreQualityLevel);
                Assert.Equal(quality, director.qualityScore);
                Assert.Equal(score + 2, director.GetScore());
                Assert.Equal(MultyLanguageSystem.GetLanguageItem("g_onScore" + ((int)c.level + 1)).text + " +<b>2</b>", banner.text);
            }
        }
    }
}
