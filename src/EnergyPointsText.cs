/*
 * Shows energy in a text field by filling placeholders in a template whenever the item managers
 * start or change an amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyPointsText : MonoBehaviour
{
    Text m_text;
    [TextArea]
    [SerializeField] string _text = string.Empty;

    #region unity
    /// <summary>
    /// This first call comes before Start has fetched the Text component, so it returns early; the
    /// call in Start does the first real update.
    /// </summary>
    void OnEnable()
    {
        UpdateText();
        ItemsManager.onStarted += UpdateText;
        ItemsManager.onAmountChange += UpdateText;
    }
    void OnDisable()
    {
        ItemsManager.onStarted -= UpdateText;
        ItemsManager.onAmountChange -= UpdateText;
    }

    void Start()
    {
        m_text = this.GetComponent<Text>();
        UpdateText();
    }
    #endregion

    #region methods

    /// <summary>
    /// Replaces "_POINTS" with the current amount and "_MAX" with the maximum, so "_POINTS/_MAX"
    /// becomes "3/5" at 3 of 5. Nothing happens until both the text component and the energy
    /// manager exist.
    /// </summary>
    public void UpdateText()
    {
        if (m_text==null || EnergyPointsManager.energyManager==null)
        {
            return;
        }
        string stringToShow = _text;
        if (stringToShow.Contains("_POINTS"))
        {
            stringToShow= stringToShow.Replace("_POINTS", EnergyPointsManager.energyManager.Amount.ToString());
        }
        if (stringToShow.Contains("_MAX"))
        {
            stringToShow = stringToShow.Replace("_MAX", EnergyPointsManager.energyManager.MaxAmount.ToString());
        }
        m_text.text= stringToShow;
    }


    #endregion
}
