/*
 * Builds random arithmetic questions whose answers fall inside a difficulty-specific open range
 * and differ from recent answers. GenerateEquation maps a difficulty to bounds and picks either
 * the two-operand generator or a composite one that joins two simple equations in parentheses.
 * Both bounded generators redraw in a loop. After more than maxIterationsCount tries they fall
 * back to an unbounded search that checks only the range. They can also record the answer in the
 * static lastAnswers history, which later calls with searchInArray consult.
 */
using System;
using UnityEngine;
using Math.Equations;
using Extensions.Array;

namespace Math.Equations
{
    public static class EquatationsGeneratorExample
    {
        private struct AppropriateAnswerCondition
        {
            public int Min;
            public int Max;

            public AppropriateAnswerCondition(int min, int max)
            {
                this.Min = min;
                this.Max = max;
            }
        }

        public enum Difficulties
        {
            VeryEazy,
            Eazy,
            Medium,
            Hard,
            VeryHard,
            SuperHard,
            Insane,
            Impossible
        }

        private const int lastAnswersLength = 5;
        private const int maxIterationsCount = 100;

        /// <summary>
        /// Recent answers, newest first, shared by every caller. It starts as three -1 slots, and
        /// the first AddAnswer replaces it with a zeroed array of lastAnswersLength.
        /// </summary>
        private static int[] lastAnswers = new int[3] { -1, -1, -1 };

        public static Equation GenerateEquation(Difficulties difficulty)
        {
            // Bounds are exclusive: Eazy (30, 10) accepts answers 11 to 29. VeryEazy falls to the
            // default, which accepts 2 to 8. Hard and above use the composite generator.
            switch(difficulty)
            {
                case Difficulties.Eazy: return GenerateEazyEquation(30, 10, true, true, true);
                case Difficulties.Medium: return GenerateEazyEquation(50, 20, true, true, true);
                case Difficulties.Hard: return GenerateDificultEquation(50, 20, true, true, true);
                case Difficulties.VeryHard: return GenerateDificultEquation(maxIterationsCount, 50, true, true, true);
                case Difficulties.SuperHard: return GenerateDificultEquation(200, maxIterationsCount, true, true, true);
                case Difficulties.Insane: return GenerateDificultEquation(500, 200, true, true, true);
                case Difficulties.Impossible: return GenerateDificultEquation(1000, 500, true, true, true);
                default: return GenerateEazyEquation(9,1,true,true,true);
            }
        }

        public static Equation GenerateEazyEquation ()
        {
            return EquationGenerator.GenerateTwoVariablesEquation ();
        }

        public static Equation GenerateEazyEquation (int max, int min = 0, bool useIter = false, bool searchInArray = false, bool useAnswer = false)
        {
            int iter = 0;
            Equation equat;

            do
            {
                equat = GenerateEazyEquation ();
                
                // The check runs after each draw, so the fallback comes on the 102nd pass. The
                // recursive call drops the history check and the iteration cap, and loops until
                // the answer is merely in range.
                if(useIter && iter > maxIterationsCount)
                {
                    equat = GenerateEazyEquation(max, min, false, false, false);
                    break;
                }
                iter++;

            } while (!IsAnswerInRange (equat.Answer, min, max) || (searchInArray && Extensions.Array.Array.FindInArray(lastAnswers, equat.Answer)));

            // Only the answer actually returned is recorded, including one that came from the
            // fallback.
            if(useAnswer)
                AddAnswer (equat.Answer);
            
            return equat;
        }

        public static Equation GenerateDificultEquation (int max, int min = 0, bool useIter = false, bool searchInArray = false, bool useAnswer = false)
        {
            int iter = 0;
            Equation equat;

            do
            {
                equat = GenerateDificultEquation ();

                if(useIter && iter > maxIterationsCount)
                {
                    equat = GenerateDificultEquation(max, min, false, false, false);
                    break;
                }
                iter++;

            } while (!IsAnswerInRange (equat.Answer, min, max) || (searchInArray && Extensions.Array.Array.FindInArray(lastAnswers, equat.Answer)));

            if(useAnswer)
                AddAnswer (equat.Answer);
            
            return equat;
        }

        public static Equation GenerateDificultEquation ()
        {
            string equation = string.Empty;

            int newAnswer;
            // Each operand equation has an answer from 2 to 99 and is checked against lastAnswers
            // without being recorded. Example: (3 * 7) and (5 + 4) joined by " - " give "(3 * 7) -
            // (5 + 4)" with answer 12.
            Equation firstEquat =  GenerateEazyEquation(maxIterationsCount, 1, true, true);

            equation += "(" + firstEquat.EquationLine + ")";

            Equation secondEquat = GenerateEazyEquation(maxIterationsCount, 1, true, true);
            string methodChar;
            newAnswer = EquationGenerator.RandomMethod (firstEquat.Answer, secondEquat.Answer, out methodChar);
            equation += methodChar + "(" + secondEquat.EquationLine + ")";

            

            return new Equation (equation, newAnswer);
        }

        public static Equation GenerateEquationForNumber (int answer)
        {
            Equation equation;
            do {
                // There is no limit on draws: the loop ends only when a two-operand equation hits
                // the number, and those answers lie between -7 and 64.
                equation = GenerateEazyEquation();
            }while (equation.Answer != answer);
            return equation;
        }

        private static bool IsAnswerInRange (int answer, int min, int max)
        {
            // Example: min 10, max 30 rejects both 10 and 30.
            return answer > min && answer < max;
        }
        
        public static void AddAnswer (int answer)
        {
            // A history shorter than lastAnswersLength, including the initial three-slot one, is
            // replaced rather than shifted, so its earlier entries are dropped.
            if (lastAnswers == null || lastAnswers.Length < lastAnswersLength)
            {
                lastAnswers = new int[lastAnswersLength];
                lastAnswers [0] = answer;
                return;
            }
            // Moves each entry one step toward the end, discarding the oldest, before the new
            // answer goes to index 0.
            for (int i = lastAnswers.Length - 1; i > 0; i--)
            {
                lastAnswers[i] = lastAnswers[i - 1];
            }
            lastAnswers [0] = answer;

        }
    }
}
