// Scene 1, settings: music and sounds with their switches, graphics quality (and the reflection
// probe that follows it), one button for each language, the version, the login screen's localized
// prompt, and the input grid setup
// screen with its sliders and its own settings (loaded when shown, saved when left).
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static partial class Scene1
    {
        static void BuildSettings()
        {
            // Each source plays through its group's mixer; the controller sets the mixer's "Volume".
            GameObject music = Obj("Music");
            AudioMixer musicMixer = new AudioMixer { name = "Music" };
            music.AddComponent<AudioSource>().outputAudioMixerGroup = new AudioMixerGroup { name = "Music", audioMixer = musicMixer };
            music.Add<MusicController>("mixer", musicMixer, "trackList", new[]
            {
                new AudioClip { name = "Track1", length = 120f }, new AudioClip { name = "Track2", length = 95f }, new AudioClip { name = "Track3", length = 140f },
            });
            GameObject sfx = Obj("SFX");
            AudioMixer sfxMixer = new AudioMixer { name = "SFX" };
            sfx.AddComponent<AudioSource>().outputAudioMixerGroup = new AudioMixerGroup { name = "SFX", audioMixer = sfxMixer };
            sfx.Add<SFXController>("mixer", sfxMixer, "_audioClips", new object[]
            {
                new object[] { "_name", "click", "_clip", new AudioClip { name = "click", length = 0.1f } },
            });
            Obj("PlatformDependecy").Add<PlatformDependecy>();
            Obj("ReflectionProbe", Player.transform).AddComponent<ReflectionProbe>().gameObject.Add<ReflectonProbesQuality>();

            Switch<MusicButton>("Music");
            Switch<SfxButton>("Sounds");
            Button quality = Button<ModyfiedButton>("Quality", SettingsScreen).Set("audioClipName", "click");
            quality.gameObject.Add<QualityButton>("_qualityText", Label("Label", quality.transform));
            foreach (string language in new[] { "English" }.Concat(Languages))
                Button<LanguageButton>(language, SettingsScreen).Set("m_language", language, "audioClipName", "click");
            Ui("Version", SettingsScreen).Add<VersionText>().font = TextFont;
            // A text of the language file, in the chosen language and its font.
            Ui("Prompt", LoginScreen).Add<LocalizedText>("localizedTextId", "leaderboard_loginregister").font = TextFont;

            Button("InputGrid", SettingsScreen, MenuAnimator, "SetTrigger", "InputGrid");
            GameObject setup = InputGridSetupScreen.gameObject;
            LinesInputSetupWindow window = setup.Add<LinesInputSetupWindow>();
            LinesInputSettings settings = setup.Add<LinesInputSettings>("_linesInput", Grid, "loadOnEnable", true, "setUpOnEnable", true, "saveOnDisable", true);
            window.Set("settings", settings, "raduisSlider", Slider("Radius", settings, "SetRaduis"), "xCenterSlider", Slider("CenterX", settings, "SetCenterXLerp"),
                "yCenterSlider", Slider("CenterY", settings, "SetCenterYLerp"), "xOffsetSlider", Slider("OffsetX", settings, "SetOffsetXLerp"),
                "yOffsetSlider", Slider("OffsetY", settings, "SetOffsetYLerp"));
        }

        /// <summary>An on/off switch whose outline shows the state.</summary>
        static void Switch<T>(string name) where T : ModyfiedButton
        {
            T button = Button<T>(name, SettingsScreen);
            button.Set("_outline", button.gameObject.AddComponent<Outline>(), "_onColor", Color.white, "_offColor", new Color(0.5f, 0.5f, 0.5f, 1f), "audioClipName", "click");
        }

        static Scrollbar Slider(string name, LinesInputSettings settings, string setter)
        {
            Scrollbar slider = Ui(name, InputGridSetupScreen).AddComponent<Scrollbar>();
            slider.onValueChanged.AddPersistentCall(settings, setter);
            return slider;
        }
    }
}
