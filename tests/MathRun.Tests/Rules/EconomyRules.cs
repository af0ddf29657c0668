/*
 * Checks the energy refill on a player's return, store purchases paid in crypts, the market's
 * checks for payment and connection, and the crypts manager. ComeBack starts a game, saves an
 * energy amount and a due time in PlayerPrefs, and restarts, so the energy manager loads them as a
 * returning player. Text comes from JobTest through the static using.
 */
using System;
using System.Text.RegularExpressions;
using Example;
using Soomla.Store;
using UnityEngine;
using Xunit;
using static MathRun.Tests.JobTest;

namespace MathRun.Tests.Rules
{
    public class EconomyRules
    {
        readonly Game _game = new Game();

        static int Balance(VirtualItem item)
        {
            return StoreInventory.GetItemBalance(item.ItemId);
        }

        /// <summary>A player who saved this energy and the time its next point is due comes back now.</summary>
        EnergyPointsManager ComeBack(int energy, DateTime due)
        {
            _game.Start(seed: 1);
            PlayerPrefs.SetInt("Energy", energy);
            // The due time is saved as DateTime ticks written as a string.
            PlayerPrefs.SetString("EnergyTime", due.Ticks.ToString());
            // Restarting after the PlayerPrefs are written is what makes the energy manager read
            // the saved values.
            _game.Restart();
            return EnergyPointsManager.energyManager;
        }

        [Theory]
        [InlineData(5, 65, 8)]   // due 65 min ago: the points of 0, 30 and 60 min
        [InlineData(8, 600, 10)] // ten hours away: no more than the maximum
        public void TheTimeAwayGivesAPointEachHalfHourUpToTheMaximumAndRestartsTheWait(int saved, int minutesSinceDue, int regained)
        {
            // Traced: 5 saved plus points at 0, 30 and 60 minutes gives 8. 8 saved plus 20 points
            // over ten hours stops at the maximum of 10.
            EnergyPointsManager energy = ComeBack(saved, DateTime.Now.AddMinutes(-minutesSinceDue));
            Assert.Equal(regained, energy.Amount);
            Assert.Equal(regained, PlayerPrefs.GetInt("Energy"));
            // The next point falls due about 30 minutes from now, not from the old due time.
            Assert.InRange((energy.EnergyUpdateTime - DateTime.Now).TotalMinutes, 29, 30);
        }

        [Fact]
        public void BeforeThePointIsDueAnEmptyPlayerIsToldTheTimeLeft()
        {
            // Due 12 minutes ahead; after setup takes a few seconds, the time left reads 00:11:5
            // followed by one more digit.
            DateTime due = DateTime.Now.AddMinutes(12);
            EnergyPointsManager energy = ComeBack(0, due);
            _game.Run("tap Play");
            Assert.Equal(0, energy.Amount);
            Assert.Equal(due, energy.EnergyUpdateTime);
            Assert.Equal("MainMenu", _game.Shown("menu"));
            // Regex.Escape makes the banner text literal, and \d$ accepts any last digit of the
            // seconds.
            Assert.Matches(Regex.Escape(Text("waitCharge", "00:11:5")) + @"\d$", _game.Shown("CenterBanner"));
        }

        [Fact]
        public void CryptsBuyAtTheExactPriceButNotOneShort()
        {
            _game.Start();
            VirtualItem crypts = MathRunStoreAsset.BYTES_CURRENCY;
            // 160 crypts pay exactly for one skip: the balance drops to 0 and skips go from 5 to
            // 6.
            crypts.ResetBalance(160);
            StoreController.storeController.BuyItem(MathRunStoreAsset.SKIP_SKILL.ItemId);
            Assert.Equal(0, Balance(crypts));
            Assert.Equal(6, Balance(MathRunStoreAsset.SKIP_SKILL));

            // 89 crypts fall short for a freeze, so both balances stay unchanged.
            crypts.ResetBalance(89);
            StoreController.storeController.BuyItem(MathRunStoreAsset.FREEZE_SKILL.ItemId);
            Assert.Equal(89, Balance(crypts));
            Assert.Equal(5, Balance(MathRunStoreAsset.FREEZE_SKILL));
            // The not-enough banner is read one frame after the purchase.
            _game.Wait(Game.FrameTime);
            Assert.Equal(Text("store_notenough"), _game.Shown("CenterBanner"));
        }

        [Fact]
        public void TheMarketGivesNothingUnpaidNorOffline()
        {
            _game.Start();
            VirtualItem crypts = MathRunStoreAsset.BYTES_CURRENCY;
            // The balance stays at its starting 100: with the market not paying, the pack adds
            // nothing.
            StoreController.storeController.BuyItem(MathRunStoreAsset.ONE_HUNDRED_CURRENCY_PACK.ItemId);
            Assert.Equal(100, Balance(crypts));

            // Offline the market is not asked, even one that would pay.
            SoomlaStore.TestMarketPays = true;
            // Offline, even a market set to pay is not asked, and a no-internet banner follows a
            // frame later.
            EngineHost.InternetReachability = NetworkReachability.NotReachable;
            StoreController.storeController.BuyItem(MathRunStoreAsset.ONE_HUNDRED_CURRENCY_PACK.ItemId);
            Assert.Equal(100, Balance(crypts));
            _game.Wait(Game.FrameTime);
            Assert.Equal(Text("no_internet"), _game.Shown("CenterBanner"));
        }

        [Fact]
        public void AnUncappedManagerTakesEveryPointGiven()
        {
            _game.Start();
            BytesCurrencyManager crypts = BytesCurrencyManager.bytesManager;
            crypts.GivePoint();
            crypts.GivePoints(5);
            // Starting at 100, one point and then five more give 106.
            Assert.Equal(106, crypts.Amount);
        }
    }
}
