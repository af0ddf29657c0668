/*
 * Checks how the gameplay director's score bands choose equation difficulty and score multipliers.
 * Three bands go into the director while it is inactive, and then seven equations are given and
 * answered in turn.
 */
using System.Collections.Generic;
using MathRun.Tests.Rules;
using Xunit;
using D = Math.Equations.EquatationsGeneratorExample.Difficulties;

namespace MathRun.Tests.Jobs
{
    public class J04_EquationsAndDifficulty
    {
        [Fact]
        public void RightAnswersRaiseTheScoreIntoHarderBands()
        {
            RulesKit.Fresh(4);
            GamePlayDirector director = RulesKit.Inactive<GamePlayDirector>("GamePlayDirector");
            RulesKit.Set(director, "difficulties", new[]
            {
                new GamePlayDirector.ScoreDiffucluty("easy", D.Eazy, 0, new[] { "Block" }, 1, 5),
                new GamePlayDirector.ScoreDiffucluty("hard", D.Hard, 3, new[] { "Block" }, 2, 5),
                new GamePlayDirector.ScoreDiffucluty("impossible", D.Impossible, 7, new[] { "Block" }, 5, 5),
            });
            // Activated only after the bands are set.
            director.gameObject.SetActive(true);

            var scores = new List<int>();
            for (int i = 0; i < 7; i++)
            {
                director.GiveNewEquation();
                // Each band's equations: plain in the easy band, bracketed from Hard on.
                D band = director.GetCurrentDifficulties().Difficulty;
                Assert.Equal(band != D.Eazy, director.equation.EquationLine.StartsWith("("));
                // The band is chosen by the score before the add: scores 0, 1 and 2 give +1,
                // reaching 3; 3 and 5 give +2, reaching 7; 7 and 12 give +5, reaching 17.
                director.AddScore();
                scores.Add(director.GetScore());
            }
            // A right answer adds its band's multiplier: 1 in the easy band, 2 from score 3, 5 from score 7.
            Assert.Equal(new[] { 1, 2, 3, 5, 7, 12, 17 }, scores);
        }
    }
}
