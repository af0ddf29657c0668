using Example;
using MultyLanguages;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J25_RateUs : JobTest
    {
        /// <summary>Four games count as played this session (J02 plays them), so the next one ends with the question.</summary>
        static void FourGamesPlayed()
        {
            Build.Set(GamePlayDirector.gamePlayDirector, "_playedGamesTotal", 4);
        }

        /// <summary>A game from the menu to its end, then back to the menu: whether the rate banner asks.</summary>
        bool GameAsks()
        {
            Do("tap Play");
            WaitUntil(() => Menu == "GameOver", 60f);
            Do("tap Menu");
            return Game.Shown("RateUsBanner") == MultyLanguageSystem.GetLanguageItem("rateUs").text;
        }

        /// <summary>Whether the banner would ask at the next game's end.</summary>
        static bool WouldAsk
        {
            get { return ((UIRateBanner)UIWindowsSystem.uiWindowsSystem.GetBanner("RateUsBanner")).CanPopup(); }
        }

        [Fact]
        public void RateGivesCryptsAndStopsAskingLaterAsksAgainNextStartNoStopsAsking()
        {
            FourGamesPlayed();
            Assert.True(GameAsks());
            // The question waits 10 s for an answer.
            Do("wait 9");
            Assert.NotNull(Game.Shown("[Later]"));
            Do("tap Later", "wait 1");
            Assert.Null(Game.Shown("RateUsBanner"));
            Assert.False(WouldAsk);
            Game.Restart(1);
            FourGamesPlayed();
            Assert.True(GameAsks());
            Do("tap NoThanks");
            Game.Restart(1);
            Assert.False(WouldAsk);

            // A new device: rating opens the store page, gives 50 crypts with thanks, and asks no more.
            Game.Start(1);
            FourGamesPlayed();
            Assert.True(GameAsks());
            int crypts = StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId);
            Do("tap Rate");
            Assert.Equal(crypts + 50, StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId));
            Assert.Single(EngineHost.OpenedUrls);
            Assert.Equal(string.Format(MultyLanguageSystem.GetLanguageItem("rate_thanks").text, 50, MathRunStoreAsset.BYTES_CURRENCY.Name),
                Game.Shown("CenterBanner"));
            Game.Restart(1);
            Assert.False(WouldAsk);
        }
    }
}
