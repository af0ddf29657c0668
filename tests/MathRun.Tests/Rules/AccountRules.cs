using MathRunServerReference;
using Soomla.Store;
using ThirdParties;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Rules
{
    /// <summary>The account codes, the sync of items and achievements and the anonymous best, through the scene's MathRunServer.</summary>
    public class AccountRules : JobTest
    {
        string _failed;

        public AccountRules()
        {
            ServerEvents.OnRegisterFailed += m => _failed = m;
            ServerEvents.OnLoginFailed += m => _failed = m;
        }

        static MathRunServer Server
        {
            get { return MathRunServer.server; }
        }

        [Fact]
        public void NewLoginRegistersTakenLoginAndWrongPasswordAreRefusedAndTheSavedUserLogsInAgain()
        {
            Assert.Equal(0, Server.TryRegister("ann", "Ann", "pw"));
            Do("wait 0.1");
            Assert.True(Server.IsLoggedIn());
            Assert.Equal("Hello, Ann!", Game.Shown("TopBanner"));

            Assert.Equal(1, Server.TryRegister("ann", "Bob", "pw2"));
            Assert.Equal("This login is already taken", _failed);
            Assert.Equal("Ann", Server.user.name);

            Server.LogOut();
            Assert.Equal(1, Server.TryLogin("ann", "pw2"));
            Assert.Equal("Wrong login or password", _failed);
            Assert.False(Server.IsLoggedIn());
            Assert.Null(MathRunLocalUser.LoadSaved());

            // Logging in asynchronously answers a frame later.
            _failed = null;
            Server.TryLoginAsync("ann", "pw2");
            Assert.Null(_failed);
            Do("wait 0.1");
            Assert.Equal("Wrong login or password", _failed);
            Server.TryLoginAsync("ann", "pw");
            Do("wait 0.1");
            Assert.True(Server.IsLoggedIn());

            // The next server started logs the saved user in again.
            Object.Destroy(Server.gameObject);
            new GameObject("MathRunServer").AddComponent<MathRunServer>();
            Do("wait 0.1");
            Assert.True(Server.IsLoggedIn());
            Assert.Equal("Ann", Server.user.name);
        }

        [Fact]
        public void ItemsAndAchievementsGoUpOnRegisteringAndComeBackOnLoginWhatTheServerLacksIsCleared()
        {
            string freeze = MathRunStoreAsset.FREEZE_SKILL.ItemId, energy = MathRunStoreAsset.FULL_ENERGY.ItemId;
            StoreInventory.GiveItem(freeze, 3);
            MathrunAchivmentsAsset.first_present.Achive();
            Server.TryRegister("ann", "Ann", "pw");
            Assert.Equal(8, Server.GetItemBalance(freeze));
            Assert.Equal(100, Server.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId));
            // Full energy is left out of the sync.
            Assert.Equal(1, StoreInventory.GetItemBalance(energy));
            Assert.Equal(0, Server.GetItemBalance(energy));
            Assert.True(Server.GetAchievement("first_present"));
            Assert.False(Server.GetAchievement("score_50"));

            // Logged out, the device is back to the defaults, no achievement open.
            Do("tap Logout");
            Assert.Equal(5, StoreInventory.GetItemBalance(freeze));
            Assert.False(MathrunAchivmentsAsset.first_present.achived);

            // One earned now is unknown to the account: logging in clears it and brings back the rest.
            MathrunAchivmentsAsset.score_50.Achive();
            Server.Login("ann", "pw");
            Do("wait 0.1");
            Assert.Equal(8, StoreInventory.GetItemBalance(freeze));
            Assert.True(MathrunAchivmentsAsset.first_present.achived);
            Assert.False(MathrunAchivmentsAsset.score_50.achived);

            // An account made elsewhere holds no balances: they read as none.
            new MathRunService().registerNewUser(new NewUserInfo { login = BasicEncryptor.Encrypt("bob", true), name = "Bob", password = BasicEncryptor.Encrypt("pw", true) });
            Server.LogOut();
            Server.Login("bob", "pw");
            Assert.True(Server.IsLoggedIn());
            Assert.Equal(0, StoreInventory.GetItemBalance(freeze));
            Assert.Equal(0, StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId));
        }

        [Fact]
        public void AnAnonymousPlayersBestIsKeptWhenTheGameStartsAgain()
        {
            // A run with two right answers, the game started again, a run with one.
            PlayAndSkipTutorial();
            RunTo(2);
            Game.Restart(1);
            Do("tap Play");
            RunTo(1);
            Assert.Equal("Score: 1", Game.Shown("Stats/Score"));
            Assert.Equal("Best: 2", Game.Shown("Stats/Best"));
        }

        [Fact]
        public void AServerCallThatFailsIsNoLoginAndTakesNoBalanceButLosingThePlayersInfoIsNoFailure()
        {
            Server.TryRegister("ann", "Ann", "pw");
            Server.LogOut();
            // A login the server fails to answer logs nobody in.
            MathRunService.TestFailing.Add("authenticateUser");
            Server.TryLoginAsync("ann", "pw");
            Do("wait 0.1");
            Assert.False(Server.IsLoggedIn());

            // A login or registration answered, the player's info then lost: still a success.
            MathRunService.TestFailing[0] = "processTOP";
            Assert.Equal(0, Server.TryLogin("ann", "pw"));
            Server.LogOut();
            Assert.Equal(0, Server.TryRegister("bob", "Bob", "pw"));
            Server.LogOut();

            // Balances that fail to load leave the device's as they are.
            MathRunService.TestFailing[0] = "processItem";
            Server.Login("ann", "pw");
            Assert.Equal(5, StoreInventory.GetItemBalance(MathRunStoreAsset.SINGLE_CHARGE_POINT.ItemId));
            Assert.Equal(100, StoreInventory.GetItemBalance(MathRunStoreAsset.BYTES_CURRENCY.ItemId));
        }

        [Fact]
        public void EachItemUploadFinishesOnceAndEachFailedSocialLoginFailsOnce()
        {
            var finished = new System.Collections.Generic.List<string>();
            ServerEvents.onResetItemBalanceFinished += (id, balance) => finished.Add(id + " " + balance);
            // Registering uploads the items, each reported once with its own balance.
            Server.TryRegister("ann", "Ann", "pw");
            Assert.Contains(MathRunStoreAsset.FREEZE_SKILL.ItemId + " 5", finished);
            Assert.Equal(System.Linq.Enumerable.ToList(System.Linq.Enumerable.Distinct(finished)), finished);

            // A second refused sign-in reports one failure, not one for each attempt so far.
            int failures = 0;
            ServerEvents.OnLoginFailed += m => failures++;
            Server.Login(MathRunServer.SocialNetworks.twitter);
            Server.Login(MathRunServer.SocialNetworks.twitter);
            Assert.Equal(2, failures);
        }

        /// <summary>Answers that many rooms' equations, then none, to the game over.</summary>
        void RunTo(int answers)
        {
            WaitUntil(() => Game.Shown("BottomBanner") != null);
            PlayUntil(room => !(room is TurnBlock || room is SpeedTubeBlock) && answers-- == 0);
            WaitUntil(() => Menu == "GameOver", 60f);
            Do("wait 1");
        }
    }
}
