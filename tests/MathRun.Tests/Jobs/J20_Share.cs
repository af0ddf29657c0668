using Soomla.Profile;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J20_Share : JobTest
    {
        [Fact]
        public void ASharePostsOrReportsFailureAndCancelAndThePostGivesTheShareAchievement()
        {
            // Not signed in to Twitter: the sign-in is refused and the share fails.
            Do("tap Leaderboard", "tap ShareTwitter");
            Assert.Equal("Sharing failed", Game.Shown("CenterBanner"));
            Assert.Null(Game.Shown("AchievementBanner"));

            // The network reports a story cancelled: the share's handlers still listen.
            Do("wait 4");
            ProfileEvents.OnSocialActionCancelled(Provider.TWITTER, SocialActionType.UPDATE_STORY, string.Empty);
            Do("wait 0.1");
            Assert.Equal("Sharing canceled", Game.Shown("CenterBanner"));

            // Signed in to Facebook, the share signs in, posts and earns "Social Guy".
            Do("wait 4");
            SoomlaProfile.TestProfile = new UserProfile { Provider = Provider.FACEBOOK, ProfileId = "42", FirstName = "Ann", LastName = "Lee" };
            Do("tap ShareFacebook");
            Assert.Equal("Shared!", Game.Shown("CenterBanner"));
            Assert.Equal("Achievement unlocked: Social Guy", Game.Shown("AchievementBanner"));
            Do("tap Back", "tap Achievements");
            Assert.Equal("Unlocked", Game.Shown("Achievement9/Lock"));
        }
    }
}
