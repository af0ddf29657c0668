using System.Text.RegularExpressions;
using Soomla.Store;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J16_RandomPresent : JobTest
    {
        [Fact]
        public void AfterAnAdARandomItemIsGivenAndTheHalfHourWaitIsShown()
        {
            Do("tap Present");
            Assert.Equal(Text("randomPresent_ask"), Game.Shown("CenterMessageWindow"));
            // Seeded so that the draw after the ad is one freeze.
            UnityEngine.Random.InitState(1);
            Do("tap Yes");
            Assert.Equal(Text("randomPresent_gave", 1, "FREEZE SKILL"), Game.Shown("TopBanner"));
            Assert.Equal(6, StoreInventory.GetItemBalance(MathRunStoreAsset.FREEZE_SKILL.ItemId));
            Assert.Equal(6, SkillsManager.manager.GetSkill("Freeze").amount);

            // Asked again, even after a restart, it shows the time left (the real clock's seconds may have moved).
            Game.Restart();
            Do("tap Present");
            Assert.Null(Game.Shown("CenterMessageWindow"));
            Assert.Matches(Regex.Escape(Text("randomPresent_wait", "00", "29", "5")) + @"\d$", Game.Shown("TopBanner"));
        }
    }
}
