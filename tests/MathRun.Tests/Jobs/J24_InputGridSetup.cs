using System.Linq;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J24_InputGridSetup : JobTest
    {
        static InputLinesPanel Grid
        {
            get { return PlayerController.playerController.InputPanel; }
        }

        [Fact]
        public void SlidersMoveAndSizeTheGridAndItStaysSoAtTheNextStart()
        {
            float centreX = Grid.GetCirclePosition(4).x;
            Do("tap Settings", "tap InputGrid");
            // The bundled settings: centred, dots 1.7 apart, radius 0.5.
            Assert.Equal("0.50", Game.Shown("InputGridSetupScreen/CenterX"));
            Assert.Equal("0.50", Game.Shown("InputGridSetupScreen/Radius"));

            // The centre slider spans -4..4, the spacing one 0..4 (the dots half that apart).
            Do("slide CenterX 0.75", "slide OffsetX 0.5", "slide Radius 0.8", "wait 3");
            Assert.Equal(centreX + 2f, Grid.GetCirclePosition(4).x, 3);
            Assert.Equal(1f, Grid.GetCirclePosition(5).x - Grid.GetCirclePosition(4).x, 3);
            Transform dot = EngineHost.SceneObjects().First(go => go.name == "Circle_4").transform;
            Assert.Equal(0.8f, dot.localScale.x, 2);

            // Saved when the screen is left; the game's grid loads it at the next start.
            Do("tap Back");
            Game.Restart(1);
            Assert.Equal(centreX + 2f, Grid.GetCirclePosition(4).x, 3);
            Do("tap Settings", "tap InputGrid");
            Assert.Equal("0.75", Game.Shown("InputGridSetupScreen/CenterX"));
            Assert.Equal("0.50", Game.Shown("InputGridSetupScreen/OffsetX"));
            Assert.Equal("0.80", Game.Shown("InputGridSetupScreen/Radius"));
        }
    }
}
