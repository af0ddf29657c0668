/*
 * Checks the achievements window before and after the first random present unlocks "First
 * Present", with the count and the lock state carrying over a restart.
 */
using System.Linq;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J17_Achievements : JobTest
    {
        [Fact]
        public void AGoalReachedShowsTheBannerAndTheWindowShowsItOpenAtTheNextStart()
        {
            Do("tap Achievements");
            Assert.Equal("Opened 0 of 12", Game.Shown("AchievementsWindow/Opened"));
            Assert.Equal("Locked", Game.Shown("Achievement4/Lock"));

            // The first random present reaches the goal of "First Present".
            Do("tap Back", "tap Present", "tap Yes");
            Assert.Equal("Achievement unlocked: First Present", Game.Shown("AchievementBanner"));

            Game.Restart(1);
            Do("tap Achievements");
            Assert.Equal("Opened 1 of 12", Game.Shown("AchievementsWindow/Opened"));
            Assert.Equal("First Present", Game.Shown("Achievement4/Title"));
            // Comparing with a one-entry array proves that Achievement4 is the only lock entry on
            // screen showing Unlocked.
            Assert.Equal(new[] { "Achievement4/Lock" }, Game.Screen.Where(s => s.Key.EndsWith("/Lock") && s.Value == "Unlocked").Select(s => s.Key));
        }
    }
}
