/*
 * Checks that crypts are credited only at game over, as the run's score plus its quality score,
 * and that the total carries over to the next start. The balance is read from the store inventory
 * before the run and stays the same while answers are scored. At game over it matches the
 * inventory, the BytesCurrencyManager amount and the last line of the stats text. A second game
 * after a restart adds its own sum to that kept total.
 */
using Soomla.Store;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J11_CryptsEarned : JobTest
    {
        [Fact]
        public void ScorePlusQualityScoreIsAddedToTheCryptsAtGameOver()
        {
            string crypts = MathRunStoreAsset.BYTES_CURRENCY.ItemId;
            int before = StoreInventory.GetItemBalance(crypts);
            PlayAndSkipTutorial();
            GamePlayDirector director = GamePlayDirector.gamePlayDirector;
            PlayUntil(b => director.GetScore() >= 3);
            Assert.Equal(before, StoreInventory.GetItemBalance(crypts));

            // Each answer's quality level adds to the quality score (Crazy 0 to Perfect 6).
            WaitUntil(() => Menu == "GameOver");
            int added = director.GetScore() + director.qualityScore;
            // The upper bound 18 is three answers at the Perfect level of 6.
            Assert.InRange(director.qualityScore, 1, 18);
            Assert.Equal(before + added, StoreInventory.GetItemBalance(crypts));
            Assert.Equal(before + added, BytesCurrencyManager.bytesManager.Amount);
            Do("wait 2");
            Assert.EndsWith("Crypts total: " + (before + added), Game.Shown("Stats/Crypts"));

            // On a later start the next game's crypts are added to the kept total.
            int kept = before + added;
            Game.Restart(seed: 1);
            Do("tap Play");
            PlayUntil(b => GamePlayDirector.gamePlayDirector.GetScore() >= 1);
            WaitUntil(() => Menu == "GameOver");
            added = GamePlayDirector.gamePlayDirector.GetScore() + GamePlayDirector.gamePlayDirector.qualityScore;
            Assert.Equal(kept + added, StoreInventory.GetItemBalance(crypts));
        }
    }
}
