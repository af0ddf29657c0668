/*
 * Generates number puzzles whose hidden value is the Equation answer: doubling progressions,
 * step-doubling progressions, arithmetic and sum-of-previous sequences, a grid of digit orderings,
 * two-line pairs with a shared result, and a progression with one altered term. Most builders
 * compute an int array, render it as space-separated text and swap the chosen term for "?".
 * GenerateRandomTest picks a puzzle id through GetUnusedTest, which draws against the static
 * usedTests list, and pairs the puzzle with a localized prompt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Math.Equations
{
    public static class IQTestGenerator
    {
        /// <summary>
        /// Ids returned by GetUnusedTest since the last reset, shared across all calls.
        /// </summary>
        static List<int> usedTests = new List<int>();
        /// <summary>
        /// Pairs a puzzle with its prompt text. The implicit conversion rebuilds a plain Equation
        /// from the line and answer, so the message is lost when an IQEquation is used as an
        /// Equation.
        /// </summary>
        public struct IQEquation
        {
            Equation _equation;
            string _message;

            public IQEquation (Equation equation, string message)
            {
                _equation = equation;
                _message = message;
            }

            public Equation equation
            {
                get { return _equation; }
                private set { _equation = value; }
            }
            public string message
            {
                get { return _message; }
                private set { _message = value; }
            }

            public static implicit operator Equation (IQEquation equation)
            {
                return new Equation(equation.equation.EquationLine, equation.equation.Answer);
            }
        }

        public static IQEquation GenerateRandomTest()
        {
            
            int v = GetUnusedTest();

            // Each case pairs a puzzle builder with its own language key. The looked-up item is
            // cast to string, so an item of another type would throw InvalidCastException.
            switch(v)
            {
                case 1: return new IQEquation(SameNumbers(), (string)MultyLanguages.MultyLanguageSystem.GetLanguageItem("iq_quiz_conseq"));
                case 2: return new IQEquation(GenerateSquareTest(), (string)MultyLanguages.MultyLanguageSystem.GetLanguageItem("iq_quiz_squaretest"));
                case 3: return new IQEquation(ProgressiveEquationPositiveInverted(), (string)MultyLanguages.MultyLanguageSystem.GetLanguageItem("iq_quiz_progresive_pos_inv"));
                case 4: return new IQEquation(InappropriateAnswer(), (string)MultyLanguages.MultyLanguageSystem.GetLanguageItem("iq_quiz_inapanswer"));
                case 5: return new IQEquation(FibonacciEquation(), (string)MultyLanguages.MultyLanguageSystem.GetLanguageItem("iq_quiz_fibo"));
                case 6: return new IQEquation(ArithmeticPositive(), (string)MultyLanguages.MultyLanguageSystem.GetLanguageItem("iq_quiz_arithmetic_pos"));
                default: return new IQEquation(ProgressiveEquationPositive(), (string)MultyLanguages.MultyLanguageSystem.GetLanguageItem("iq_quiz_progresive_pos"));
            }
        }

        public static Equation GenerateThreeNumbersTest(bool randomOperator = false)
        {
            int firstNumber = UnityEngine.Random.Range(12, 200);
            // The first number is 12 to 199, and the second runs from first/3 up to, but not
            // including, first - first/10. Example: first 100 gives second 33 to 89, so the
            // difference is 11 to 67 and always positive.
            int secondNumber = UnityEngine.Random.Range(firstNumber / 3, firstNumber - firstNumber / 10);
            // Range(1, 3) gives 1 or 2: 2 subtracts and 1 adds. Without randomOperator the result
            // is always first minus second. The operator never appears in the line, which reads
            // "first second ?".
            int resultNumber = randomOperator ? (UnityEngine.Random.Range(1, 3) == 2 ? firstNumber - secondNumber : firstNumber + secondNumber) : firstNumber - secondNumber;
            string equationLine = string.Format("{0} {1} ?", firstNumber, secondNumber);
            return new Equation(equationLine, resultNumber);
        }

        public static Equation GenerateThreeNumbersTest(char @operator)
        {
            int firstNumber = UnityEngine.Random.Range(12, 200);
            int secondNumber = UnityEngine.Random.Range(firstNumber / 3, firstNumber - firstNumber / 10);
            int resultNumber = @operator == '+' ? firstNumber + secondNumber : firstNumber - secondNumber;
            string equationLine = string.Format("{0} {1} ?", firstNumber, secondNumber);
            return new Equation(equationLine, resultNumber);
        }

        public static Equation GenerateThreeNumbersTwoLines()
        {
            // One operator serves both lines. The second line is redrawn without limit until its
            // result equals the first line's, then the two are joined with a newline.
            char @operator = UnityEngine.Random.Range(0, 2) == 1 ? '+' : '-';
            Equation eq1 = GenerateThreeNumbersTest(@operator);

            int answer = eq1.Answer;

            Equation eq2= GenerateThreeNumbersTest(@operator);

            while(eq2.Answer != answer)
                eq2 = GenerateThreeNumbersTest(@operator);

            return new Equation (string.Join("\n", eq1.EquationLine, eq2.EquationLine), answer);
        }

        /// <summary>
        /// Range(0, 7) yields 0 to 6. Cases 1 to 6 map to specific tests, while 0 falls to the
        /// default case. After 50 draws in total, a used id is accepted again.
        /// </summary>
        private static int GetUnusedTest()
        {
            // Once seven ids are recorded, the list is replaced with an empty one and the cycle
            // starts over.
            if (usedTests.Count >= 7)
                usedTests = new List<int>();

            int value = 0;

            int maxIterations = 50;

            int it = 0;

            do
            {
                do
                {
                    value = UnityEngine.Random.Range(0, 7);
                    it++;
                } while (usedTests.Contains(value) && it < maxIterations);
            } while (value >= 7 );
            usedTests.Add(value);
            return value;
        }


        public static Equation GenerateSquareTest ()
        {
            // Range(5, 6) always returns 5, so there are five terms. Start is 2 to 7 and each term
            // doubles the one before, e.g. start 3 gives 3 6 12 24 48.
            int length = UnityEngine.Random.Range(5, 6);
            int start = UnityEngine.Random.Range(2, 8);
            int questionPlace = UnityEngine.Random.Range(0, start - 1);
            int[] answers = new int[length];
            answers[0] = start;
            string[] lineElements = new string[length];
            lineElements[0] = answers[0].ToString();
            for(int i =0;i<length;i++)
            {
                if (i > 0)
                {

                    answers[i] = (answers[i - 1] * 2);
                    lineElements[i] = answers[i].ToString();
                }
            }
            // randomPlace is 0 to 3, so the "?" replaces one of the first four terms, and that
            // term's value is the answer.
            int randomPlace = UnityEngine.Random.Range(0, length - 1);
            lineElements[randomPlace] = "?";
            return new Equation(string.Join(" ", lineElements), answers[randomPlace]);
        }

        public static Equation ProgressiveEquationPositive(int length, int answerIndex, int start, int stepSize)
        {
            // Term i is start plus stepSize times 2 to the power i: start 10 with step 3 gives 13
            // 16 22 34 58. The line comes back complete with no "?", and the answer is the term at
            // answerIndex; callers hide or alter it.
            int[] answers = new int[length];
            string[] lineElements = new string[answers.Length];
            int stepS = stepSize;
            for (int i = 0; i < answers.Length; i++)
            {
                answers[i] = stepS + start;
                lineElements[i] = answers[i].ToString("#0");
                stepS*=2;
            }
           
            return new Equation(string.Join(" ", lineElements), answers[answerIndex]);
        }

        public static Equation ProgressiveEquationPositive()
        {
            int length = UnityEngine.Random.Range(5, 6);
            int start = UnityEngine.Random.Range(0, 100);
            int stepSize = UnityEngine.Random.Range(1, 5);
            int answerIndex = UnityEngine.Random.Range(0, length - 1);
            Equation gen = ProgressiveEquationPositive(length, answerIndex, start, stepSize);
            // The finished line is split on spaces so that the term at answerIndex can be swapped
            // for "?" by position.
            string[] terms = gen.EquationLine.Split(' ');
            terms[answerIndex] = "?";
            return new Equation(string.Join(" ", terms), gen.Answer);
        }

        public static Equation ArithmeticPositive()
        {
            int length = UnityEngine.Random.Range(5, 6);
            int answerPlace = UnityEngine.Random.Range(0, length - 1);
            int start = UnityEngine.Random.Range(0, 200);
            // Range(2, 3) always returns 2, so every sequence starts at start + 2 and steps by 2:
            // start 10 gives 12 14 16 18 20.
            int stepSize = UnityEngine.Random.Range(2, 3);
            int[] answers = new int[length];
            string[] lineElements = new string[answers.Length];
            int stepS = stepSize;
            for (int i = 0; i < answers.Length; i++)
            {
                if(i == 0)
                {
                    answers[i] = stepS + start;
                } else
                {
                    answers[i] = answers[i-1] + stepS;
                }

                lineElements[i] = answers[i].ToString("#0");
            }

           lineElements[answerPlace] = "?";

            return new Equation(string.Join(" ", lineElements), answers[answerPlace]);
        }

        public static Equation ProgressiveEquationPositiveInverted()
        {
            Equation eq = ProgressiveEquationPositive();
            string[] strlines = eq.EquationLine.Split(' ');
            string[] outStrings = new string[strlines.Length];
            int j = 0;
            // Walks strlines from the end while filling outStrings from the front, so the same
            // terms and "?" read in descending order. The answer is unchanged.
            for (int i = strlines.Length; i-- > 0;)
            {
                outStrings[j] = strlines[i];
                j++;
            }
            return new Equation(string.Join(" ", outStrings), eq.Answer);
        }

        public static Equation InappropriateAnswer()
        {
            // There are five to seven terms. Unlike the other puzzles, no "?" is inserted; the
            // altered term's new value becomes the answer.
            int length = UnityEngine.Random.Range(5, 8);
            int answerPlace =  UnityEngine.Random.Range(0, length - 1);
            int start = UnityEngine.Random.Range(0, 100);
            int stepSize = UnityEngine.Random.Range(1, 5);
            Equation eq = ProgressiveEquationPositive(length, answerPlace, start, stepSize);

            string[] stringArr = eq.EquationLine.Split(' ');

            // The altered term is one or two above its true value, or, from the reversed range
            // Range(-1, -3) that draws from -2 to -1, one or two below it.
            int randomPlace =  UnityEngine.Random.Range(0, 2) == 1 ?  UnityEngine.Random.Range(1, 3) :  UnityEngine.Random.Range(-1, -3);

            int newAnswer = eq.Answer + randomPlace;

            // Replaces the first term whose text equals the true value. Example: terms 13 16 22 34
            // 58 with answerPlace 2 and offset +2 give "13 16 24 34 58" and answer 24.
            for(int i = 0;i<stringArr.Length;i++)
            {
                if(stringArr[i] == eq.Answer.ToString())
                {
                    stringArr[i] = newAnswer.ToString();
                    break;
                }
            }

            return new Equation (string.Join(" ", stringArr), newAnswer);
        }

        public static Equation FibonacciEquation (int length, int n1, int n2, int answerPlace)
        {
            // Needs a length of at least 2 and an answerPlace below length. From index 2, each
            // term is the sum of the two before it: 3 and 5 give 3 5 8 13 21 34.
            int[] answers = new int[length];
            string[] lineElements = new string[length];
            answers[0] = n1;
            answers[1] = n2;
            lineElements[0] = n1.ToString();
            lineElements[1] = n2.ToString();
            for(int i=2;i<answers.Length;i++)
            {
                answers[i] = answers[i-2] + answers[i - 1];
                lineElements[i] = answers[i].ToString();
            }

            lineElements[answerPlace] = "?";

            return new Equation(string.Join(" ", lineElements), answers[answerPlace]);
        }

        public static Equation FibonacciEquation()
        {
            int length = UnityEngine.Random.Range(0, 2) == 1 ? 8 : 6;
            // The float Range includes both ends, so the floored interpolation is 0 to length - 1.
            // It reaches the last index only when the draw is exactly 1.
            int answerPlace = UnityEngine.Mathf.FloorToInt(UnityEngine.Mathf.Lerp(0, length - 1, UnityEngine.Random.Range(0f, 1f)));
            
            int n1 = UnityEngine.Random.Range(3, 20);
            // Range(1, 2) always returns 1, and any int modulo 1 is 0, so n2 is simply 3 to 19,
            // like n1.
            int n2 = UnityEngine.Random.Range(3, 20) + n1 % UnityEngine.Random.Range(1, 2);

            return FibonacciEquation(length, n1, n2, answerPlace);
        }

        public static Equation SameNumbers (string originNumbers, Vector2 answersPlace)
        {
            // Uses only the first three characters of originNumbers. Each row starts with a
            // different character and holds two orderings: "123" gives rows 123 132, 213 231 and
            // 321 312.
            string[,] numbers = new string [3, 2]{
                {originNumbers[0] + "" + originNumbers[1] + "" + originNumbers[2], originNumbers[0] + "" + originNumbers[2]+ ""+originNumbers[1]},
                {originNumbers[1] + "" + originNumbers[0] + "" + originNumbers[2], originNumbers[1] + "" + originNumbers[2]+ ""+originNumbers[0]},
                {originNumbers[2] + "" + originNumbers[1] + "" + originNumbers[0], originNumbers[2] + "" + originNumbers[0]+ ""+originNumbers[1]}
            };

            string[] lines = new string [numbers.GetLength(0)];

            for (int i = 0; i < numbers.GetLength(0); i++)
            {
                for (int j = 0; j < numbers.GetLength(1); j++)
                {
                    // answersPlace.x picks the row (0 to 2) and y the column (0 to 1), both
                    // truncated to int. The matching cell is written as "?", and every cell gets a
                    // trailing space.
                    if ((int)answersPlace.x == i && (int)answersPlace.y == j)
                        lines[i] += "? ";
                    else
                        lines[i] += numbers[i, j] + " ";
                }
            }

            // The hidden cell is parsed as the answer, so a leading zero is dropped: "012" gives
            // 12.
            return new Equation(string.Join("\n",lines), int.Parse(numbers[(int)answersPlace.x, (int)answersPlace.y]));
        }

        public static Equation SameNumbers ()
        {
            int[] nums = new int[3];
            // Redraws until the three digits, each 0 to 8, are pairwise different, which makes all
            // six orderings in the grid distinct.
            do
            {
                nums[0] = UnityEngine.Random.Range(0, 9);
                nums[1] = UnityEngine.Random.Range(0, 9);
                nums[2] = UnityEngine.Random.Range(0, 9);
            } while (nums[0] == nums[1] || nums[0] == nums[2] || nums[1] == nums[2]);
            int randomX = UnityEngine.Random.Range(0, 3);
            int randomY = UnityEngine.Random.Range(0, 2);
            Equation eq = SameNumbers($"{nums[0]}{nums[1]}{nums[2]}", new Vector2(randomX, randomY));
            // Splitting on newlines and spaces separates every cell and the "?". The pieces pass
            // through Shuffle and are rejoined with single spaces onto one line, while the answer
            // stays the hidden cell's value.
            return new Equation(string.Join(" ", eq.EquationLine.Split(new char[] { '\n', ' ' }).Shuffle()), eq.Answer);
        }
    }
}
