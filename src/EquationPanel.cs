/*
 * Holds the current equation, shows its text and returns its answer; GetAnswer throws
 * NullReferenceException before SetEquation has been called.
 */
using UnityEngine;
using Math.Equations;
using UnityEngine.UI;

public class EquationPanel : MonoBehaviour
{
    [SerializeField] Text equatationText;
    Equation _equatation;

    #region fields
    public Equation GetEquation { get { return _equatation; } }
    #endregion
    #region methods

    public void SetEquation(Equation equation)
    {
        _equatation = equation;
        equatationText.text = _equatation.EquationLine;
    }

    public int GetAnswer()
    {
        return _equatation.Answer;
    }

    #endregion
}
