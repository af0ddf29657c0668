using System.Linq;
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

        [Fact]
        public void StrokesTypeOnAGridAtDepthZero()
        {
            PlayAndSkipTutorial();
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            Do("tap Freeze");
            GamePlayDirector.gamePlayDirector.OverrideEquation(new Equation("?", 10000));
            // The grid at depth zero, its dots in its plane; the pointer stays 10 in front.
            InputLinesPanel grid = PlayerController.playerController.InputPanel;
            grid.transform.position = new Vector3(grid.transform.position.x, grid.transform.position.y, 0f);
            grid.SetGrid(new Bounds(Vector3.zero, new Vector3(3f, 3f, 3f)), 0.5f);
            Game.Draw(Strokes.Digits[1]);
            Assert.Equal("1", Game.Shown("GameScreen/Answer"));
        }

        [Fact]
        public void RandomBlocksAreOfRandomTypesNeverTheLastOne()
        {
            // All types but the first spawn at random.
            BlocksController blocks = BlocksController.blocksController;
            foreach (BlocksController.BlockType type in blocks.AllBlocksTypes.Skip(1))
                Example.Build.Set(type, "randomSpawn", true);
            for (int i = 0, last = -1; i < 20; i++)
            {
                blocks.GetAndAttachRandomBlock();
                int id = (int)Example.Build.Get(blocks, "lastBlockTypeId");
                Assert.NotEqual(0, id);
                Assert.NotEqual(last, id);
                last = id;
            }
        }

        [Fact]
        public void TheTurnRoomsBonusIsTheDirectionShowingThree()
        {
            TurnRoomController turns = EngineHost.SceneObjects().Select(go => go.GetComponent<TurnRoomController>()).First(c => c != null);
            Text[] numbers = (Text[])Example.Build.Get(turns, "randomNumbersTexts");
            for (int entry = 0; entry < 10; entry++)
            {
                // A turn room is entered, then the turn screen shows.
                TurnBlock.OnTurnBlock(null);
                turns.gameObject.SetActive(true);
                Assert.Equal("3", numbers[(int)Example.Build.Get(turns, "randomBounsDirection")].text);
                turns.gameObject.SetActive(false);
            }
        }
    }
}
