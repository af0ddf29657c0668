/*
 * Produces a one-operation arithmetic question from two random operands. RandomMethod chooses the
 * operation and returns both its result and the spaced operator text used to build the line.
 */
using System;
namespace Math.Equations
{
    public static class EquationGenerator
    {
        /// <summary>
        /// Create a soft equation
        /// </summary>
        /// <returns>Solt equation line and answer</returns>
        public static Equation GenerateTwoVariablesEquation ()
        {
            string equationLine = string.Empty;
            int answer;
            // Unity's integer Range excludes the upper bound, so each operand is 1 to 8.
            int first = UnityEngine.Random.Range(1, 9);
            equationLine += first;

            int second = UnityEngine.Random.Range(1, 9);

            string methodChar;
            answer = RandomMethod(first, second, out methodChar);
            equationLine += methodChar + second;
            return new Equation(equationLine, answer);
        }

        /// <summary>
        /// using method
        /// </summary>
        /// <param name="a">first number</param>
        /// <param name="b">second number</param>
        /// <param name="methodChar">using  method</param>
        /// <returns>accourent answer</returns>
        public static int RandomMethod (int a, int b, out string methodChar)
        {
            methodChar = string.Empty;
            int answer;
            // Draws 0, 1 or 2: 2 multiplies, 1 subtracts, anything else adds. Example with a 3 and
            // b 7: " * " gives 21, " - " gives -4.
            var method = UnityEngine.Random.Range (0, 3);

            switch (method)
            {
                case 2:
                    methodChar += " * ";
                    answer = a * b;
                    break;
                case 1:
                    answer = a - b;
                    methodChar += " - ";
                    break;
                default:
                    methodChar += " + ";
                    answer = a + b;
                    break;
            }

            return answer;
        }
    }
}
