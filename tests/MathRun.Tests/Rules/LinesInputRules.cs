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

        [Fact]
        public void AHoldIsTimedWhileTheGameIsPaused()
        {
            RulesKit.Fresh();
            new GameObject("InputController").AddComponent<InputController>();
            Time.timeScale = 0f;
            EngineHost.SetMouse(Vector3.zero, true);
            EngineHost.Step(0.5f);
            EngineHost.Step(0.5f);
            Assert.Equal(1f, InputController.ClickTimer, 3);
        }

        [Fact]
        public void BothLoadFlagsSetStillLoadTheSavedGrid()
        {
            RulesKit.Fresh();
            LinesInputSettings saved = Settings();
            saved.SetCenterX(1f);
            saved.SetUp();
            saved.Save();

            LinesInputSettings settings = RulesKit.Inactive<LinesInputSettings>("LinesInputSettings");
            settings._linesInput = saved._linesInput;
            RulesKit.Set(settings, "loadOnEnable", true);
            RulesKit.Set(settings, "loadOnStart", true);
            settings.gameObject.SetActive(true);
            EngineHost.Step(0.02f);
            Assert.Equal(1f, settings.centerX, 4);
        }
    }
}
