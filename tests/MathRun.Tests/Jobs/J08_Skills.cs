using Soomla.Store;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J08_Skills : JobTest
    {
        [Fact]
        public void FreezeStopsTheRunForThirtySecondsSkipAnswersAndCountsFollowTheStore()
        {
            // A freeze bought in the store shows on the game screen's button.
            Do("tap Store", "tap BuyFreeze", "tap Back");
            PlayAndSkipTutorial();
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            Assert.Equal("6", Game.Shown("Freeze/Count"));

            // Frozen, the run stands still before the closed door while the timer counts down.
            Do("tap Freeze", "wait 20");
            Assert.Equal("5", Game.Shown("Freeze/Count"));
            Assert.Equal("GamePlay", Menu);
            Assert.InRange(float.Parse(Game.Shown("GameScreen/FreezeTimer"), System.Globalization.CultureInfo.InvariantCulture), 9.9f, 10f);
            Do("wait 10");
            Assert.Null(Game.Shown("GameScreen/FreezeTimer"));

            // Running again, a skip answers the equation: the score and the open door.
            Do("tap Skip");
            Assert.Equal("4", Game.Shown("Skip/Count"));
            Assert.Equal(1, GamePlayDirector.gamePlayDirector.GetScore());

            // At game over the counts go back to the store.
            WaitUntil(() => Menu == "GameOver", 60f);
            Do("tap Menu", "tap Store");
            Assert.Equal("5", Game.Shown("Freeze/Amount"));
            Assert.Equal("4", Game.Shown("Skip/Amount"));
        }

        [Fact]
        public void AnotherGoodsBalanceChangeMidGameKeepsAUsedSkillUsed()
        {
            PlayAndSkipTutorial();
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            Do("tap Freeze");
            StoreInventory.GiveItem(MathRunStoreAsset.SINGLE_CHARGE_POINT.ItemId, 1);
            Do("wait 0.1");
            Assert.Equal("4", Game.Shown("Freeze/Count"));
        }

        [Fact]
        public void TheFreezeTimerLetsGoOfAGoneText()
        {
            PlayAndSkipTutorial();
            UnityEngine.Object.Destroy(System.Linq.Enumerable.First(UnityEngine.EngineHost.SceneObjects(), go => go.name == "FreezeTimer"));
            Do("wait 0.1");
            Assert.DoesNotContain(FreezeSkill.OnTimerTick.GetInvocationList(), d => d.Target is UnityEngine.Object o && o == null);
        }
    }
}
