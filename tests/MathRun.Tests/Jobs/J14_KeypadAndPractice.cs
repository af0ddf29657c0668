/*
 * Drives the practice screen's keypad through tap commands and reads the practice component's
 * private current equation to learn the right answer. New equations are requested until one has a
 * negative answer, so typing needs the minus key. A wrong value, then Erase, then the right value
 * are each entered and judged.
 */
using System.Linq;
using Example;
using Math.Equations;
using UnityEngine;
using Xunit;

namespace MathRun.Tests.Jobs
{
    public class J14_KeypadAndPractice : JobTest
    {
        static string Key(char c)
        {
            // '-' maps to the Minus key and each digit to its own key, so -12 becomes tap Minus,
            // tap Key1, tap Key2.
            return c == '-' ? "tap Minus" : "tap Key" + c;
        }

        [Fact]
        public void KeysTypeEraseClearsAndEnterMarksTheAnswerRightOrWrong()
        {
            MathGameTest practice = EngineHost.SceneObjects().Select(go => go.GetComponent<MathGameTest>()).First(p => p != null);
            Do("tap Practice");
            Equation equation = (Equation)Build.Get(practice, "currentEquation");
            // A negative answer, typed with the minus key.
            while (equation.Answer >= 0)
            {
                Do("tap NewEquation");
                equation = (Equation)Build.Get(practice, "currentEquation");
            }
            Assert.Equal(equation.EquationLine + " = ?", Game.Shown("PracticeScreen/Equation"));

            // One more than the answer, so an answer of -7 gives "-6" and the minus key is typed
            // here too.
            string wrong = (equation.Answer + 1).ToString();
            Do(wrong.Select(Key).ToArray());
            Assert.Equal(wrong, Game.Shown("PracticeScreen/Answer"));
            Do("tap Enter");
            Assert.Equal("Wrong", Game.Shown("PracticeScreen/Wrong"));
            Assert.Null(Game.Shown("PracticeScreen/Right"));

            Do("tap Erase");
            Assert.Null(Game.Shown("PracticeScreen/Answer"));
            Do(equation.Answer.ToString().Select(Key).ToArray());
            Do("tap Enter");
            Assert.Equal(equation.Answer.ToString(), Game.Shown("PracticeScreen/Answer"));
            Assert.Equal("Right", Game.Shown("PracticeScreen/Right"));
        }
    }
}
