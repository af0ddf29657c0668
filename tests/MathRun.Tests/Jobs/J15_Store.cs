/*
 * Holds two store screen tests. The first spends the starting crypts on skills and sees an unpaid
 * market purchase give nothing. It then lets the market pay, buys a lifetime item twice and
 * restores. The second blanks the market texts of two market items and checks that the screen
 * falls back to the items' own name and description.
 */
using Soomla.Store;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J15_Store : JobTest
    {
        [Fact]
        public void CryptsBuySkillsTheMarketAnswersUnpaidOwnedItemsAreNotBoughtAgainAndRestoreReports()
        {
            Do("tap Store");
            Assert.Equal("FREEZE SKILL", Game.Shown("Freeze/Name"));
            Assert.Equal("90 " + Text("cur_crypts"), Game.Shown("Freeze/Price"));
            Assert.Equal("0.99", Game.Shown("Charge/Price"));
            Assert.Equal("5", Game.Shown("FiveCharges/Amount"));

            // The first start's 100 crypts buy a freeze (90) but then no skip (160).
            Do("tap BuyFreeze");
            Assert.Equal(Text("store_finished", "FREEZE SKILL"), Game.Shown("CenterBanner"));
            Assert.Equal("6", Game.Shown("Freeze/Amount"));
            Do("tap BuySkip");
            Assert.Equal(Text("store_notenough"), Game.Shown("CenterBanner"));
            Assert.Equal("5", Game.Shown("Skip/Amount"));
            // 100 minus the freeze's 90 leaves 10, so the refused skip at 160 leaves both the
            // balance and the skip count unchanged.
            Assert.Equal(10, StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId));

            // The market is not paid: nothing is given.
            Do("tap BuyFiveCharges");
            Assert.Equal(Text("store_canceled", "5 REVIVE POINTS"), Game.Shown("CenterBanner"));
            Assert.Equal("5", Game.Shown("FiveCharges/Amount"));

            // Paid once, a lifetime item is owned and not bought again.
            SoomlaStore.TestMarketPays = true;
            // The second tap finds the item already owned, so the balance stays 1 rather than 2.
            Do("tap BuyNoAds", "tap BuyNoAds");
            Assert.Equal(Text("store_alreadybough", "No ads"), Game.Shown("CenterBanner"));
            Assert.Equal(1, StoreInventory.GetItemBalance(MathRunStoreAsset.NO_ADS.ItemId));

            Do("tap Restore");
            Assert.Equal(Text("transactions_alredyrestored"), Game.Shown("TopBanner"));
        }

        [Fact]
        public void BeforeTheMarketSendsItsTextsMarketItemsShowTheirOwnNameAndDescription()
        {
            foreach (string id in new[] { MathRunStoreAsset.FIVE_CHARGE_POINTS.ItemId, MathRunStoreAsset.ONE_HUNDRED_CURRENCY_PACK.ItemId })
            {
                // The casts expect a PurchasableVirtualItem bought with the market; any other item
                // type or purchase type throws.
                MarketItem market = ((PurchaseWithMarket)((PurchasableVirtualItem)StoreInfo.GetItemByItemId(id)).PurchaseType).MarketItem;
                market.MarketTitle = market.MarketDescription = string.Empty;
            }
            Do("tap Store");
            Assert.Equal("5 REVIVE POINTS", Game.Shown("FiveCharges/Name"));
            Assert.Equal("FIVE REVIVE POINTS", Game.Shown("FiveCharges/Description"));
            Assert.Equal(MathRunStoreAsset.ONE_HUNDRED_CURRENCY_PACK.Name, Game.Shown("Crypts/Name"));
        }
    }
}
