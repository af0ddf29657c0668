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

        [Fact]
        public void RemovingTakesOneOfTwoAndAnUnscaledTimerRunsWhilePaused()
        {
            RulesKit.Fresh();
            Assert.Equal(new[] { "a", "b", "c" }, ArrayExtension.RemoveFromArray(new[] { "a", "b", "b", "c" }, "b"));
            int fired = 0;
            Timer timer = new Timer(0.5f, () => fired++, true);
            Time.timeScale = 0f;
            EngineHost.Step(0.3f);
            timer.Tick();
            EngineHost.Step(0.3f);
            timer.Tick();
            Assert.Equal(1, fired);
        }

        [Fact]
        public void TextsParseWithADotUnderACommaCultureAndMatricesAndScreensReadBack()
        {
            var comma = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = comma;
            try
            {
                Assert.Equal(new Vector3(1.5f, -2f, 3f), Vector3Extension.Parse("(1.5, -2, 3)"));
                Assert.Equal(0.5f, QuatarnionExtension.Parse("(0.5, 0.5, 0.5, 0.5)").x);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }

            RulesKit.Fresh();
            System.Type utils = typeof(World).Assembly.GetType("UnityEngine.Utils");
            Transform t = new GameObject("Copy").transform;
            Quaternion turn = Quaternion.Euler(0f, 90f, 30f);
            utils.GetMethod("FromMatrix4x4").Invoke(null, new object[] { t, Matrix4x4.TRS(Vector3.one, turn, new Vector3(2f, 1f, 3f)) });
            Assert.Equal(0f, Vector3.Distance(new Vector3(2f, 1f, 3f), t.localScale), 4);
            Assert.Equal(0f, Vector3.Distance(turn * Vector3.forward, t.forward) + Vector3.Distance(turn * Vector3.up, t.up), 4);
            utils.GetMethod("FromMatrix4x4").Invoke(null, new object[] { t, Matrix4x4.TRS(Vector3.one, Quaternion.Euler(0f, 180f, 0f), Vector3.one) });
            Assert.Equal(0f, Vector3.Distance(new Vector3(0f, 0f, -1f), t.forward), 4);

            System.Type ratio = typeof(World).Assembly.GetType("UnityEngine.ScreenExtension+AspectRatio");
            object wide = ratio.GetMethod("CalculateFromResoultion").Invoke(null, new object[] { 1920, 1080 });
            Assert.Equal(new object[] { 16, 9 }, new[] { ratio.GetProperty("Width").GetValue(wide), ratio.GetProperty("Height").GetValue(wide) });
        }
    }
}
