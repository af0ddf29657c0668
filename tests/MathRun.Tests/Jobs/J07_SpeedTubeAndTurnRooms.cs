using System.Linq;
using MultyLanguages;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J07_SpeedTubeAndTurnRooms : JobTest
    {
        [Fact]
        public void TheTubeSpeedsUpAndScoresATurnRoomStopsAndTheChosenDirectionGivesItsBonus()
        {
            PlayAndSkipTutorial();
            GamePlayDirector director = GamePlayDirector.gamePlayDirector;
            BlocksController blocks = BlocksController.blocksController;

            // Entering the tube adds 3 to the last right answer's score; its 20 units take 9 s at
            // the normal 2.3, far less at its speed, and leaving it brings the normal speed back.
            Block tube = PlayUntil(b => b is SpeedTubeBlock);
            Assert.Equal(director.lastScore + 3, director.GetScore());
            WaitUntil(() => blocks.PlayerBlock != tube, 4f);
            Assert.Equal(2.3f, MapController.mapController.lastSpeed);

            // A turn room stops the run and shows the three directions, even entered at the tube's speed
            // (straight after a tube): the player stops before the turn trigger and may take its time.
            Block room = PlayUntil(b => b is TurnBlock);
            Example.Build.Set(MapController.mapController, "m_speed", 15f);
            Do("wait 5");
            float turnAt = ((Trigger)Example.Build.Get(room, "_turnTrigger")).transform.localPosition.z;
            Assert.InRange(room.transform.InverseTransformPoint(PlayerController.playerController.transform.position).z, 0f, turnAt - 1f);
            Assert.Equal("GameTurnScreen", Menu);
            Assert.Equal(0f, MapController.mapController.lastSpeed);
            Assert.All(new[] { "[Left]", "[Forward]", "[Right]" }, b => Assert.NotNull(Game.Shown(b)));

            // The direction holding the bonus gives 3, then the run goes on into the next room.
            int score = director.GetScore();
            TurnBlock.TurnDirections bonus = (TurnBlock.TurnDirections)Example.Build.Get(EngineHost.SceneObjects().Select(go => go.GetComponent<TurnRoomController>()).First(c => c != null), "randomBounsDirection");
            Do("tap " + new[] { "Left", "Forward", "Right" }[(int)bonus]);
            Assert.Equal(string.Format(MultyLanguageSystem.GetLanguageItem("turnroom_bonus").text, 3), Game.Shown("RightUpSmallBanner"));
            Assert.Equal(score + 3, director.GetScore());
            Assert.Equal("GamePlay", Menu);
            Block turn = blocks.PlayerBlock;
            WaitUntil(() => blocks.PlayerBlock != turn);
            Do("wait 0.1");
            Assert.Equal(director.equation.EquationLine, Game.Shown("BottomBanner"));
        }
    }
}
