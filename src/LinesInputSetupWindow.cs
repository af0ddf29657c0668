/*
 * Setup screen for the lines input. While it is enabled it calls Lock(false) on the input panel,
 * makes LinesInputSettings re-run SetUp on each value change, and moves its scrollbars to match
 * the settings each time they load. Disabling undoes all three.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinesInputSetupWindow : MonoBehaviour
{
    [SerializeField]
    private LinesInputSettings settings;
    
    [SerializeField]
    private Scrollbar raduisSlider;
    [SerializeField]
    private Scrollbar xCenterSlider;
    [SerializeField]
    private Scrollbar yCenterSlider;
    [SerializeField]
    private Scrollbar xOffsetSlider;
    [SerializeField]
    private Scrollbar yOffsetSlider;
    
    private void OnEnable()
    {
        settings.onLoaded += GetSettingsFromLinesInputSettings;
        settings._linesInput.Lock(false);
        settings.updateWhenValuesChanges = true;
    }

    private void OnDisable()
    {
        settings.onLoaded -= GetSettingsFromLinesInputSettings;
        settings._linesInput.Lock(true);
        settings.updateWhenValuesChanges = false;
    }


    private void GetSettingsFromLinesInputSettings()
    {
        settings.onSetup -= GetSettingsFromLinesInputSettings;
        // The radius goes to the slider as it is, not normalized.
        raduisSlider.value = settings.radius;
        // Scrollbars hold 0..1, so the centers are mapped back with InverseLerp; with xCenterMax 4
        // and centerX 2 the slider sits at 0.75.
        xCenterSlider.value = Mathf.InverseLerp(-settings.xCenterMax, settings.xCenterMax, settings.centerX);
        yCenterSlider.value = Mathf.InverseLerp(-settings.yCenterMax, settings.yCenterMax, settings.centerY);
        xOffsetSlider.value = Mathf.InverseLerp(0f, settings.xOffsetMax, settings.xOffset);
        yOffsetSlider.value = Mathf.InverseLerp(0f, settings.yOffsetMax, settings.yOffset);
    }

}
