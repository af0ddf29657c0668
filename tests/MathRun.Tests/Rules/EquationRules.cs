using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Math.Equations;
using Xunit;
using D = Math.Equations.EquatationsGeneratorExample.Difficulties;

namespace MathRun.Tests.Rules
{
    public class EquationRules
    {
        static int Evaluate(string line)
        {
            return Convert.ToInt32(new DataTable().Compute(line, null));
        }

        // Bounds are exclusive; from Hard on the line is "(a op b) op (c op d)".
        [Theory]
        [InlineData(D.VeryEazy, 1, 9)]
        [InlineData(D.Eazy, 10, 30)]
        [InlineData(D.Medium, 20, 50)]
        [InlineData(D.Hard, 20, 50)]
        [InlineData(D.VeryHard, 50, 100)]
        [InlineData(D.SuperHard, 100, 200)]
        [InlineData(D.Insane, 200, 500)]
        [InlineData(D.Impossible, 500, 1000)]
        public void EachDifficultyAnswersRightWithinItsRange(D difficulty, int min, int max)
        {
            RulesKit.Fresh(7);
            for (int i = 0; i < 20; i++)
            {
                Equation e = EquatationsGeneratorExample.GenerateEquation(difficulty);
                Assert.InRange(e.Answer, min + 1, max - 1);
                Assert.Equal(Evaluate(e.EquationLine), e.Answer);
                Assert.Equal(difficulty >= D.Hard, e.EquationLine.StartsWith("("));
            }
        }

        [Fact]
        public async Task RecentAnswersAreAvoidedUntilNoneIsLeft()
        {
            RulesKit.Fresh(3);
            // VeryEazy answers 2 to 8: each differs from the five before it.
            int[] answers = Enumerable.Range(0, 40).Select(i => EquatationsGeneratorExample.GenerateEquation(D.VeryEazy).Answer).ToArray();
            for (int i = 1; i < answers.Length; i++)
                Assert.DoesNotContain(answers[i], answers[System.Math.Max(0, i - 5)..i]);

            // Only 2 lies between 1 and 3, and it is now recent: after 100 tries the filter gives way.
            int again = await Task.Run(() =>
            {
                EquatationsGeneratorExample.GenerateEazyEquation(3, 1, true, true, true);
                return EquatationsGeneratorExample.GenerateEazyEquation(3, 1, true, true, true).Answer;
            }).WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(2, again);
        }
    }
}
