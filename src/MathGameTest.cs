/*
 * Drives a small quiz screen. GenerateEquation shows a composite question and hides both result
 * images, and TryAnswer parses the typed text and shows either the right or the wrong image.
 */
using UnityEngine;
using UnityEngine.UI;

using Math.Equations;

public class MathGameTest : MonoBehaviour
{
#pragma warning disable

    [SerializeField]
    private Text equationText;
    [SerializeField]
    private Text answerText;

    [SerializeField]
    private Image rightAnswer;
    [SerializeField]
    private Image wrongAnswer;

    Equation currentEquation;

#pragma warning restore

    public void GenerateEquation()
    {
        currentEquation = Math.Equations.EquatationsGeneratorExample.GenerateDificultEquation();
        equationText.text = currentEquation.EquationLine + " = ?";
        rightAnswer.enabled = false;
        wrongAnswer.enabled = false;
    }

    public void TryAnswer()
    {
        // A failed parse leaves userAnswer at 0, so empty or non-numeric input is judged as 0.
        // Before any GenerateEquation call, the expected answer is also 0.
        int userAnswer = 0;
        int.TryParse(answerText.text, out userAnswer);

        if (CompareAnswers(userAnswer, currentEquation.Answer))
            rightAnswer.enabled = true;
        else
            wrongAnswer.enabled = true;
    }

    private bool CompareAnswers(int userAnswer, int rightAnswer)
    {
        return userAnswer == rightAnswer;
    }
    
}
