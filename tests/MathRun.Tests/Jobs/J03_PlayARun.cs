using MultyLanguages;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J03_PlayARun : JobTest
    {
        [Fact]
        public void StrokesAnswerEquationsRightAnswersOpenTheDoorAndAClosedDoorEndsTheRun()
        {
            PlayAndSkipTutorial();
            Assert.Equal(9, EnergyPointsManager.energyManager.Amount);
            GamePlayDirector director = GamePlayDirector.gamePlayDirector;
            BlocksController blocks = BlocksController.blocksController;

            // Entering the next room gives an equation; a wrong answer of the right length does nothing.
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            Block room = blocks.PlayerBlock;
            int answer = director.equation.Answer, blocksBefore = blocks.BlocksCount;
            Assert.Equal(director.equation.EquationLine, Game.Shown("BottomBanner"));
            int wrong = answer % 10 == 9 ? answer - 1 : answer + 1;
            Type(wrong);
            Assert.Equal(wrong.ToString(), Game.Shown("GameScreen/Answer"));
            Assert.Equal(0, director.GetScore());
            Assert.True(room.GetDoor.GetComponent<Collider>().enabled);

            // Erased and answered right: a point, the door opens and the next room is attached.
            Game.Draw(Strokes.Erase);
            Type(answer);
            Assert.Equal(1, director.GetScore());
            Assert.Equal(string.Format(MultyLanguageSystem.GetLanguageItem("onScore_total").text, 1), Game.Shown("TopBanner"));
            Assert.False(room.GetDoor.GetComponent<Collider>().enabled);
            Assert.Equal(blocksBefore + 1, blocks.BlocksCount);

            // The next room's equation goes unanswered: its closed door ends the run.
            WaitUntil(() => blocks.PlayerBlock != room);
            WaitUntil(() => Menu == "GameOver");
            Assert.Equal(1, director.lastScore);
        }
    }
}
