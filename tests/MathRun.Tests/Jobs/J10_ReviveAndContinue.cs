using MultyLanguages;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J10_ReviveAndContinue : JobTest
    {
        [Fact]
        public void AChargeContinuesTheCrashedRunAfterACountdownAndNoneLeftShowsTheBanner()
        {
            PlayAndSkipTutorial();
            GamePlayDirector director = GamePlayDirector.gamePlayDirector;
            Block crashed = PlayUntil(b => director.GetScore() >= 2);
            int score = director.GetScore();
            WaitUntil(() => Menu == "GameOver");
            Assert.Equal("5", Game.Shown("Continue/Charges"));

            // A charge is spent, the count runs down, the crashed room's door opens and the run goes on
            // with its score.
            Do("tap Continue");
            Assert.Equal("Continue", Menu);
            int count = int.Parse(Game.Shown("ContinueScreen/Countdown"));
            Do("wait 1");
            Assert.Equal((count - 1).ToString(), Game.Shown("ContinueScreen/Countdown"));
            WaitUntil(() => Menu == "GamePlay");
            Assert.False(crashed.GetDoor.GetComponent<Collider>().enabled);
            PlayUntil(b => b != crashed);
            Type(director.equation.Answer);
            Assert.Equal(score + 1, director.GetScore());

            // On a later start the kept charges are offered and Continue spends one.
            Game.Restart(seed: 1);
            Do("tap Play");
            WaitUntil(() => Menu == "GameOver");
            Assert.Equal("4", Game.Shown("Continue/Charges"));
            Do("tap Continue");
            Assert.Equal("Continue", Menu);

            // With the other charges gone too, the next crash cannot be continued: the banner says so.
            WaitUntil(() => Menu == "GameOver");
            Assert.Equal("3", Game.Shown("Continue/Charges"));
            StoreInfo.GetItemByItemId(MathRunStoreAsset.SINGLE_CHARGE_POINT.ItemId).ResetBalance(0);
            Do("tap Continue");
            Assert.Equal(MultyLanguageSystem.GetLanguageItem("revive_not_enough").text, Game.Shown("CenterBanner"));
            Assert.Equal("GameOver", Menu);
        }
    }
}
