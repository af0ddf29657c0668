using System.Linq;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Rules
{
    public class UtilityRules
    {
        [Fact]
        public void ArraysGrowFromNothingAndLoseOneElement()
        {
            RulesKit.Fresh(2);
            // A stroke's first dots: the lists start as null.
            int[] ids = null;
            Assert.False(ids.ExistsInArray(1));
            ids = ids.AddRangeToArray(new[] { 1, 2 }).AddToArray(5).AddRangeToArray(new[] { 5, 6 });
            Assert.Equal(new[] { 1, 2, 5, 5, 6 }, ids);
            Assert.True(ids.ExistsInArray(5));

            Assert.Equal(new[] { "a", "c" }, ArrayExtension.RemoveFromArray(new[] { "a", "b", "c" }, "b"));
            Assert.Equal(new[] { "1", "2", "3", "4" }, new[] { "1", "2", "3", "4" }.Shuffle().OrderBy(s => s));
        }

        [Fact]
        public void AStoppedTimerFinishesOnItsNextTick()
        {
            RulesKit.Fresh();
            EngineHost.Step(0.1f);
            int fired = 0;
            Timer timer = new Timer(30f, () => fired++);
            timer.Stop();
            Assert.False(timer.IsDone());
            Timers.TickTimer(timer);
            Assert.True(timer.IsDone());
            Assert.Equal(1, fired);
        }
    }
}
