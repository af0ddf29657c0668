using UnityEngine;
using Xunit;

namespace MathRun.Tests.Rules
{
    public class SettingsRules
    {
        [Theory]
        [InlineData(19f, PlatformDependecy.GraphicsQuality.High)]
        [InlineData(21f, PlatformDependecy.GraphicsQuality.VeryHigh)]
        public void ThreeSamplesSummingUnderSixtyFpsLowerTheLevelOneStep(float fps, PlatformDependecy.GraphicsQuality level)
        {
            RulesKit.Fresh();
            PlatformDependecy platform = new GameObject("PlatformDependecy").AddComponent<PlatformDependecy>();
            // Samples at 10, 13 and 16 s; the next three end at 25 s.
            for (int frame = 0; frame < 17f * fps; frame++)
                EngineHost.Step(1f / fps);
            Assert.Equal(level, platform.Quality);
        }
    }
}
