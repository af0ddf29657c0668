/*
 * Checks how IQ tests are handed out: three tests go into an inactive manager, and none is given
 * before a frame runs. After that, each comes once in its set order, and then thirty more are
 * drawn only from those three.
 */
using System.Linq;
using MathRun.Tests.Rules;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J06_IQPictureTests
    {
        [Fact]
        public void TestsAreHandedOutUnusedFirstThenAtRandom()
        {
            RulesKit.Fresh(6);
            IQTest[] tests = { new IQTest("2 4 8 ?", 16, null), new IQTest("1 3 5 ?", 7, null), new IQTest("9 7 5 ?", 3, null) };
            IQTestsManager manager = RulesKit.Inactive<IQTestsManager>("IQTestsManager");
            RulesKit.Set(manager, "_tests", tests);
            manager.gameObject.SetActive(true);
            // Nothing is handed out before the engine runs a step after activation.
            Assert.Null(IQLibrary.GetFreeTest());

            EngineHost.Step(0.02f);
            Assert.Equal(tests, Enumerable.Range(0, 3).Select(i => IQLibrary.GetFreeTest()));
            IQTest[] later = Enumerable.Range(0, 30).Select(i => IQLibrary.GetFreeTest()).ToArray();
            Assert.All(later, t => Assert.Contains(t, tests));
            // All three turn up among the thirty later draws.
            Assert.Equal(3, later.Distinct().Count());
        }
    }
}
