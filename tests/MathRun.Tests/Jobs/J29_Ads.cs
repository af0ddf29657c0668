using MultyLanguages;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J29_Ads : JobTest
    {
        [Fact]
        public void AnInterstitialsCloseOrFailureReachesItsListeners()
        {
            int crypts = StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId);

            // Offline the ad fails: the present waiting for it says so and gives nothing.
            EngineHost.InternetReachability = NetworkReachability.NotReachable;
            Do("tap Present", "tap Yes", "wait 1");
            Assert.Equal(MultyLanguageSystem.GetLanguageItem("ads_failed_video").text, Game.Shown("TopBanner"));
            Assert.Null(Game.Shown("LoadingIcon"));
            Assert.Equal(crypts, StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId));

            // Online the ad is shown and closed: the present is given (seeded: 26 crypts).
            EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            UnityEngine.Random.InitState(2);
            Do("tap Present", "tap Yes");
            Assert.Equal(crypts + 26, StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId));
        }
    }
}
