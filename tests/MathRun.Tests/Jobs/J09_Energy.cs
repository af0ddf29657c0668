using System;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J09_Energy : JobTest
    {
        /// <summary>The shown energy bar's fill (0 to 1).</summary>
        static float Bar()
        {
            return EngineHost.SceneObjects().Single(go => go.name == "Fill" && go.activeInHierarchy).transform.localScale.x;
        }

        [Fact]
        public void AGameSpendsAPointThatComesBackInHalfAnHourAndUnlimitedEnergyKeepsItFull()
        {
            Do("tap Store", "tap BuyFullEnergy");
            Assert.Equal(Text("energy_full"), Game.Shown("CenterBanner"));
            Assert.Equal("10/10", Game.Shown("StoreScreen/Energy"));

            // A game spends a point; the next one is due in half an hour.
            Do("tap Back");
            PlayAndSkipTutorial();
            WaitUntil(() => Menu == "GameOver", 60f);
            Do("tap Menu", "wait 5");
            Assert.Equal("9/10", Game.Shown("MainMenuScreen/Energy"));
            Assert.Equal(0.9f, Bar(), 2);
            DateTime due = new DateTime(long.Parse(PlayerPrefs.GetString("EnergyTime")));
            Assert.InRange((due - DateTime.Now).TotalMinutes, 29, 30);
            // Not full, the energy is sold (the market does not pay).
            Do("tap Store", "tap BuyFullEnergy", "tap Back");
            Assert.Equal(Text("store_canceled", "FULL ENERGY"), Game.Shown("CenterBanner"));

            // The player comes back half an hour later: the point is back.
            PlayerPrefs.SetString("EnergyTime", due.AddMinutes(-30).Ticks.ToString());
            Game.Restart();
            Do("wait 5");
            Assert.Equal("10/10", Game.Shown("MainMenuScreen/Energy"));
            Assert.Equal(1f, Bar(), 2);

            // Unlimited energy: a game spends nothing and the bar shows it.
            SoomlaStore.TestMarketPays = true;
            Do("tap Store", "tap BuyUnlimitedEnergy", "tap Back");
            Assert.Equal("Infinity", Game.Shown("EnergyBar/Unlimited"));
            Do("tap Play");
            Assert.Equal(10, EnergyPointsManager.energyManager.Amount);
        }

        [Fact]
        public void TheLastPointStartsAGameAndNoPointRestartsNone()
        {
            // The other menu controller, which the scene does not hold, on its own animator.
            MenuController menu = new GameObject("Menu").AddComponent<Animator>().gameObject.AddComponent<MenuController>();
            Do("wait 0.1");
            EnergyPointsManager energy = EnergyPointsManager.energyManager;
            PlayerPrefs.SetInt("Energy", 1);
            energy.Load();
            int blocks = BlocksController.blocksController.BlocksCount;
            menu.PlayGame();
            Assert.Equal(0, energy.Amount);
            Assert.Equal(blocks + 1, BlocksController.blocksController.BlocksCount);

            int played = GamePlayDirector.gamePlayDirector.PlayedGamesTotal;
            menu.Restart();
            Do("wait 3");
            Assert.Equal(played, GamePlayDirector.gamePlayDirector.PlayedGamesTotal);
        }
    }
}
