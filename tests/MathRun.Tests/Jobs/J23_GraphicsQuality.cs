using System.Linq;
using MultyLanguages;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J23_GraphicsQuality : JobTest
    {
        static string Level(int n)
        {
            return MultyLanguageSystem.GetLanguageItem("b_settings_quality" + n).text;
        }

        static ReflectionProbe Probe
        {
            get { return EngineHost.SceneObjects().Single(go => go.name == "ReflectionProbe").GetComponent<ReflectionProbe>(); }
        }

        [Fact]
        public void LevelsSwitchAreRememberedDropOnLowFrameRatesAndTheProbeFollows()
        {
            // The first start runs at the highest level; the button steps up and wraps to the lowest.
            Do("tap Settings");
            Assert.Equal(Level(4), Game.Shown("Quality/Label"));
            Assert.True(Probe.enabled);
            Do("tap Quality");
            Assert.Equal(Level(1), Game.Shown("Quality/Label"));
            Assert.False(Probe.enabled);
            Do("wait 1", "tap Quality");
            Assert.Equal(Level(2), Game.Shown("Quality/Label"));

            Game.Restart(1);
            Do("tap Settings");
            Assert.Equal(Level(2), Game.Shown("Quality/Label"));
            Do("tap Quality", "wait 1", "tap Quality");
            Assert.Equal(Level(4), Game.Shown("Quality/Label"));
            Assert.True(Probe.enabled);

            // A slow device: 10 frames a second for 20 s lowers the level by a step or two.
            for (int i = 0; i < 200; i++)
                EngineHost.Step(0.1f);
            Do("tap Back", "tap Settings");
            Assert.Contains(Game.Shown("Quality/Label"), new[] { Level(2), Level(3) });
            Assert.False(Probe.enabled);
        }
    }
}
