using System;
using System.Collections.Generic;
using System.Linq;
using Math.Equations;
using MultyLanguages;
using Xunit;

namespace MathRun.Tests.Rules
{
    public class IQTestGeneratorRules
    {
        /// <summary>The terms with the "?" (exactly one) replaced by the answer.</summary>
        static int[] Solved(Equation e)
        {
            string[] tokens = e.EquationLine.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Single(tokens, t => t == "?");
            return tokens.Select(t => t == "?" ? e.Answer : int.Parse(t)).ToArray();
        }

        static bool StepDoubles(int[] t)
        {
            return Enumerable.Range(0, t.Length - 2).All(i => t[i + 2] - t[i + 1] == 2 * (t[i + 1] - t[i]));
        }

        /// <summary>
        /// The odd term is the answer: the offsets that, added to it, make the step double again
        /// (negative when the answer lies above the true term).
        /// </summary>
        static int[] Restoring(Equation e)
        {
            int[] t = e.EquationLine.Split(' ').Select(int.Parse).ToArray();
            return Enumerable.Range(0, t.Length).Where(i => t[i] == e.Answer).SelectMany(i =>
                new[] { -2, -1, 1, 2 }.Where(d => StepDoubles(t.Select((v, j) => j == i ? v + d : v).ToArray()))).ToArray();
        }

        static readonly Dictionary<string, Func<Equation, bool>> Rules = new Dictionary<string, Func<Equation, bool>>
        {
            { "iq_quiz_progresive_pos", e => StepDoubles(Solved(e)) },
            { "iq_quiz_progresive_pos_inv", e => StepDoubles(Solved(e).Reverse().ToArray()) },
            { "iq_quiz_squaretest", e => Solved(e).Zip(Solved(e).Skip(1), (a, b) => b == 2 * a).All(x => x) },
            { "iq_quiz_arithmetic_pos", e => Solved(e).Zip(Solved(e).Skip(1), (a, b) => b - a == 2).All(x => x) },
            { "iq_quiz_fibo", e => { int[] t = Solved(e); return Enumerable.Range(2, t.Length - 2).All(i => t[i] == t[i - 1] + t[i - 2]); } },
            { "iq_quiz_conseq", e => { int[] t = Solved(e); return t.Length == 6 && t.Select(n => string.Concat(n.ToString("D3").OrderBy(c => c))).Distinct().Count() == 1 && t.Distinct().Count() == 6; } },
            { "iq_quiz_inapanswer", e => Restoring(e).Length > 0 },
        };

        [Fact]
        public void EveryCycleHandsOutAllSevenTypesEachWithItsRightAnswer()
        {
            RulesKit.Fresh(1);
            RulesKit.LoadLanguages();
            Dictionary<string, string> idOfText = Rules.Keys.ToDictionary(id => (string)MultyLanguageSystem.GetLanguageItem(id));
            for (int cycle = 0; cycle < 30; cycle++)
            {
                IQTestGenerator.IQEquation[] tests = Enumerable.Range(0, 7).Select(i => IQTestGenerator.GenerateRandomTest()).ToArray();
                Assert.Equal(idOfText.Keys.OrderBy(s => s), tests.Select(t => t.message).OrderBy(s => s));
                foreach (IQTestGenerator.IQEquation t in tests)
                    Assert.True(Rules[idOfText[t.message]](t.equation), t.message + ": " + t.equation.EquationLine + " = " + t.equation.Answer);
            }
        }

        [Fact]
        public void ProgressionHidesOnlyTheChosenTerm()
        {
            RulesKit.Fresh(546); // draws start 2, step 2, hidden index 0: 4 6 10 18 34
            Equation e = IQTestGenerator.ProgressiveEquationPositive();
            Assert.Equal("? 6 10 18 34", e.EquationLine);
            Assert.Equal(4, e.Answer);
        }

        [Fact]
        public void EachCoinFlipComesUpBothWays()
        {
            RulesKit.Fresh();
            var seen = new HashSet<string>();
            for (int seed = 0; seed < 200 && seen.Count < 8; seed++)
            {
                UnityEngine.Random.InitState(seed);
                Equation fibo = IQTestGenerator.FibonacciEquation();
                seen.Add("fibo" + fibo.EquationLine.Split(' ').Length);

                Equation odd = IQTestGenerator.InappropriateAnswer();
                int[] restoring = Restoring(odd);
                Assert.NotEmpty(restoring);
                seen.UnionWith(restoring.Select(d => d < 0 ? "odd-above" : "odd-below"));

                Equation three = IQTestGenerator.GenerateThreeNumbersTest(true);
                int[] ab = three.EquationLine.Split(' ').Take(2).Select(int.Parse).ToArray();
                Assert.True(three.Answer == ab[0] + ab[1] || three.Answer == ab[0] - ab[1]);
                seen.Add(three.Answer == ab[0] + ab[1] ? "three+" : "three-");

                Equation two = IQTestGenerator.GenerateThreeNumbersTwoLines();
                int[][] lines = two.EquationLine.Split('\n').Select(l => l.Split(' ').Take(2).Select(int.Parse).ToArray()).ToArray();
                bool plus = lines.All(l => l[0] + l[1] == two.Answer), minus = lines.All(l => l[0] - l[1] == two.Answer);
                Assert.True(plus || minus, two.EquationLine);
                seen.Add(plus ? "two+" : "two-");
            }
            Assert.Equal(new[] { "fibo6", "fibo8", "odd-above", "odd-below", "three+", "three-", "two+", "two-" }, seen.OrderBy(s => s, StringComparer.Ordinal));
        }

        [Fact]
        public void SameNumbersCanAskEveryCellOfTheGrid()
        {
            RulesKit.Fresh();
            var asked = new HashSet<int>();
            for (int seed = 0; seed < 500 && asked.Count < 6; seed++)
            {
                // The origin digits are the generator's first draws; the grid is (row, column) = abc acb / bac bca / cba cab.
                UnityEngine.Random.InitState(seed);
                int a, b, c;
                do { a = UnityEngine.Random.Range(0, 9); b = UnityEngine.Random.Range(0, 9); c = UnityEngine.Random.Range(0, 9); } while (a == b || a == c || b == c);
                string[] grid = { $"{a}{b}{c}", $"{a}{c}{b}", $"{b}{a}{c}", $"{b}{c}{a}", $"{c}{b}{a}", $"{c}{a}{b}" };
                UnityEngine.Random.InitState(seed);
                Equation e = IQTestGenerator.SameNumbers();
                Assert.True(Rules["iq_quiz_conseq"](e), e.EquationLine);
                asked.Add(Array.IndexOf(grid, e.Answer.ToString("D3")));
            }
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, asked.OrderBy(i => i));
        }
    }
}
