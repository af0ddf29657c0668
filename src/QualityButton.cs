/*
 * Shows the current graphics quality as a localized label on a UI button. Each click asks the
 * platform object to change the quality and then rewrites the label. The label is also rewritten
 * whenever the object is enabled.
 */
using UnityEngine;
using MultyLanguages;

public class QualityButton : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Text _qualityText;

    private UnityEngine.UI.Button m_button;

    void OnEnable() 
    {
        SetQualityText();
    }

    void Start()
    {
        // Start runs only once per object, so the click listener is added once even if the object
        // is enabled and disabled many times.
        m_button = GetComponent<UnityEngine.UI.Button>();
        m_button.onClick.AddListener(SwitchQuality);
    }
    
    public void SwitchQuality()
    {
        PlatformDependecy.platform.SetQuality();
        SetQualityText();
    }

    private void SetQualityText()
    {
        // With no label assigned nothing is written, and a quality value outside the four listed
        // cases leaves the current text as it was.
        if (_qualityText != null)
        {
            switch (PlatformDependecy.platform.Quality)
            {
                case PlatformDependecy.GraphicsQuality.Low : _qualityText.text = (string)MultyLanguageSystem.GetLanguageItem("b_settings_quality1"); break;
                case PlatformDependecy.GraphicsQuality.Medium : _qualityText.text = (string)MultyLanguageSystem.GetLanguageItem("b_settings_quality2"); break;
                case PlatformDependecy.GraphicsQuality.High : _qualityText.text = (string)MultyLanguageSystem.GetLanguageItem("b_settings_quality3"); break;
                case PlatformDependecy.GraphicsQuality.VeryHigh : _qualityText.text = (string)MultyLanguageSystem.GetLanguageItem("b_settings_quality4"); break;
            }
        }
    }
}
