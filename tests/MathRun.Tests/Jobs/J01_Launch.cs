using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J01_Launch : JobTest
    {
        [Fact]
        public void SplashLoadsTheGameRecordsTheFirstStartAndWorldReportsConnectionChanges()
        {
            // The splash clip played its 2 s before scene 1 came up with the main menu.
            Assert.Equal(1, EngineHost.CurrentScene);
            Assert.InRange(Time.time, 2f, 2.2f);
            Assert.Equal("MainMenu", Menu);
            Assert.True(World.isFirstStart);
            Assert.Equal(1, PlayerPrefs.GetInt("FirstStart"));

            int lost = 0, back = 0;
            World.onInternetConnectionLost += () => lost++;
            World.onInternetConnected += () => back++;
            EngineHost.InternetReachability = NetworkReachability.NotReachable;
            Do("wait 5");
            Assert.Equal(1, lost);
            EngineHost.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            Do("wait 5");
            Do("wait 5");
            // One event per change, not per check.
            Assert.Equal(1, lost);
            Assert.Equal(1, back);
        }
    }
}
