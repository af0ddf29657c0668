// What the screen shows, read from the scene: the menu animator's state, each open window with its
// message, every button that can be tapped ([name]), every other active text, each slider's value,
// each image's picture (its sprite's name) and each outline's colour, all but what a transparent
// canvas group hides; texts are named parent/name; and the clip each audible audio source plays
// ("name plays"). Changes between two readings become output
// lines: "+ name: text" appeared, "~ name: text" changed, "- name" hidden.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class ScreenReader
    {
        public static Dictionary<string, string> Read()
        {
            Dictionary<string, string> screen = new Dictionary<string, string>();
            string state = Scene1.MenuState();
            if (state != null)
                screen["menu"] = state;
            GameObject[] shown = EngineHost.SceneObjects().Where(go => go.activeInHierarchy).ToArray();
            HashSet<Text> messages = new HashSet<Text>();
            foreach (UIWindow window in shown.Select(go => go.GetComponent<UIWindow>()).Where(w => w != null))
            {
                Text message = (window is UIBanner ? Build.Get(window, "m_messageText") : window is UIMessageWindow ? Build.Get(window, "m_text") : null) as Text;
                messages.Add(message);
                screen[window.Name] = message != null ? message.text : string.Empty;
            }
            foreach (GameObject go in shown.Where(Seen))
            {
                Button button = go.GetComponent<Button>();
                Text text = go.GetComponent<Text>();
                Scrollbar slider = go.GetComponent<Scrollbar>();
                Image image = go.GetComponent<Image>();
                Outline outline = go.GetComponent<Outline>();
                AudioSource audio = go.GetComponent<AudioSource>();
                if (button != null && button.enabled && button.interactable)
                    screen["[" + go.name + "]"] = string.Empty;
                if (text != null && text.enabled && !messages.Contains(text) && !string.IsNullOrEmpty(text.text))
                    screen[Label(screen, go)] = text.text;
                if (slider != null)
                    screen[Label(screen, go)] = slider.value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
                if (image != null && image.enabled && image.sprite != null)
                    screen[Label(screen, go)] = image.sprite.name;
                if (outline != null)
                    screen[Label(screen, go) + " outline"] = "#" + Hex(outline.effectColor.r) + Hex(outline.effectColor.g) + Hex(outline.effectColor.b);
                if (audio != null && audio.enabled && audio.isPlaying && audio.clip != null && EngineHost.Audible(audio))
                    screen[go.name + " plays"] = audio.clip.name;
            }
            return screen;
        }

        static string Hex(float channel)
        {
            return ((int)System.Math.Round(Mathf.Clamp01(channel) * 255)).ToString("X2");
        }

        /// <summary>False under a fully transparent canvas group.</summary>
        static bool Seen(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.alpha <= 0f)
                    return false;
            }
            return true;
        }

        static string Label(Dictionary<string, string> screen, GameObject go)
        {
            string label = go.transform.parent != null ? go.transform.parent.name + "/" + go.name : go.name;
            while (screen.ContainsKey(label))
                label += "'";
            return label;
        }

        /// <summary>One change: mark (+ ~ -), name, text.</summary>
        public class Change
        {
            public string mark, name, text;

            public override string ToString()
            {
                return mark == "-" || string.IsNullOrEmpty(text) ? mark + " " + name : mark + " " + name + ": " + text.Replace("\n", " / ");
            }
        }

        /// <summary>Adds the changes from before to now; a further change of a thing already listed as
        /// shown or changed replaces its text, so a command lists each thing's last text.</summary>
        public static void Diff(Dictionary<string, string> before, Dictionary<string, string> now, List<Change> changes)
        {
            foreach (KeyValuePair<string, string> item in now)
            {
                string old;
                if (!before.TryGetValue(item.Key, out old))
                    changes.Add(new Change { mark = "+", name = item.Key, text = item.Value });
                else if (old != item.Value)
                {
                    Change last = changes.FindLast(c => c.name == item.Key);
                    if (last != null && last.mark != "-")
                        last.text = item.Value;
                    else
                        changes.Add(new Change { mark = "~", name = item.Key, text = item.Value });
                }
            }
            foreach (string key in before.Keys)
                if (!now.ContainsKey(key))
                    changes.Add(new Change { mark = "-", name = key });
        }
    }
}
