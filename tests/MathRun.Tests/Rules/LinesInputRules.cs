using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MathRun.Tests.Rules
{
    public class LinesInputRules
    {
        static LinesInputSettings Settings()
        {
            LinesInputSettings settings = RulesKit.Inactive<LinesInputSettings>("LinesInputSettings");
            settings._linesInput = new GameObject("InputLinesPanel").AddComponent<InputLinesPanel>();
            settings.gameObject.SetActive(true);
            return settings;
        }

        [Fact]
        public void OpeningTheSetupWindowKeepsTheCentre()
        {
            RulesKit.Fresh();
            LinesInputSettings settings = Settings();
            settings.SetCenterX(1f);
            settings.SetCenterY(2f);
            settings.SetUp();
            settings.Save();

            // The window's centre sliders drive the settings, as the scene wires them.
            LinesInputSetupWindow window = RulesKit.Inactive<LinesInputSetupWindow>("LinesInputSetupWindow");
            RulesKit.Set(window, "settings", settings);
            string[] sliders = { "raduisSlider", "xCenterSlider", "yCenterSlider", "xOffsetSlider", "yOffsetSlider" };
            string[] setters = { "SetRaduis", "SetCenterXLerp", "SetCenterYLerp", "SetOffsetXLerp", "SetOffsetYLerp" };
            for (int i = 0; i < sliders.Length; i++)
            {
                Scrollbar slider = new GameObject(sliders[i]).AddComponent<Scrollbar>();
                slider.onValueChanged.AddPersistentCall(settings, setters[i]);
                RulesKit.Set(window, sliders[i], slider);
            }
            EngineHost.Step(0.02f);
            // Opened, then the saved settings load into it.
            window.gameObject.SetActive(true);
            settings.Load();

            Assert.Equal(1f, settings.centerX, 4);
            Assert.Equal(2f, settings.centerY, 4);
        }
    }
}
