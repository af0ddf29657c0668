using System.IO;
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
        public void SaveAndLoadKeepCentreOffsetAndRadius()
        {
            RulesKit.Fresh();
            // A settings file written as the bundled default is: the values in attributes.
            File.WriteAllText(Application.persistentDataPath + "/LinesInputSettings.txt",
                "<LinesInputSettingsInfo centerX=\"1.5\" centerY=\"-2\" centerZ=\"6\" offsetX=\"2.5\" offsetY=\"3\" offsetZ=\"1\" Radius=\"0.7\" />");
            LinesInputSettings saved = Settings();
            saved.Load();
            saved.SetUp();
            saved.Save();

            LinesInputSettings loaded = Settings();
            loaded.Load();
            Assert.Equal(new[] { 1.5f, -2f, 6f, 2.5f, 3f, 1f, 0.7f },
                new[] { loaded.centerX, loaded.centerY, loaded.centerZ, loaded.xOffset, loaded.yOffset, loaded.zOffset, loaded.radius });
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
