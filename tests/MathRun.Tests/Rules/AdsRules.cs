/*
 * Checks that once No Ads is bought, the present is given with no ad asked for, even offline. Yes
 * on the quit prompt then quits the game. Interstitial listeners count closes and load failures
 * across both steps.
 */
using Example;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Rules
{
    public class AdsRules
    {
        readonly Game _game = new Game();

        [Fact]
        public void OnceNoAdsIsOwnedNoAdIsAskedForThePresentIsGivenAndYesQuitsAsOnAClosedAd()
        {
            _game.Start(seed: 1);
            SoomlaStore.TestMarketPays = true;
            StoreController.storeController.BuyItem(MathRunStoreAsset.NO_ADS.ItemId);
            int closed = 0, failed = 0;
            AdvertismentManager.manager.appodealItertialad._onIterstitialClosed += () => closed++;
            AdvertismentManager.manager.appodealItertialad._onIterstitialFailedToLoad += () => failed++;
            int crypts = StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId);

            // Offline an ad would fail to load; none is asked for (seeded: the present is 26 crypts).
            EngineHost.InternetReachability = NetworkReachability.NotReachable;
            // Seeding the random state with 2 fixes the present at 26 crypts.
            Random.InitState(2);
            _game.Run("tap Present");
            _game.Run("tap Yes");
            Assert.Equal(crypts + 26, StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId));
            _game.Run("key escape");
            _game.Run("tap Yes");
            Assert.True(_game.QuitRequested);
            // Two closes and no failures: the present and the quit each report a closed
            // interstitial while offline, with no failed load.
            Assert.Equal(new[] { 2, 0 }, new[] { closed, failed });
        }
    }
}
