// The engine's part for one play session: loads the scenes, steps frames of a fixed length and
// turns commands into taps, strokes, keys and waits. Each command returns what changed on the
// screen (see ScreenReader). The example's Main and the tests drive it alike.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public class Game
    {
        /// <summary>Game time of one frame.</summary>
        public const float FrameTime = 1f / 30f;

        Dictionary<string, string> _screen = new Dictionary<string, string>();
        List<ScreenReader.Change> _changes = new List<ScreenReader.Change>();

        /// <summary>What the screen shows now, by name (see ScreenReader).</summary>
        public IReadOnlyDictionary<string, string> Screen
        {
            get { return _screen; }
        }

        /// <summary>The text shown under name, or null when nothing of that name is shown.</summary>
        public string Shown(string name)
        {
            string text;
            return _screen.TryGetValue(name, out text) ? text : null;
        }

        /// <summary>A new play session on a fresh device set to that language: scene 0 runs its splash
        /// clip until scene 1 is loaded and started.</summary>
        public List<string> Start(int? seed = null, SystemLanguage language = SystemLanguage.English)
        {
            EngineHost.Reset(typeof(GamePlayDirector).Assembly, typeof(Soomla.Store.SoomlaStore).Assembly);
            EngineHost.SystemLanguage = language;
            return Begin(seed);
        }

        /// <summary>The player leaves and starts the game again on the same device: what the game saved
        /// (PlayerPrefs, files), the device's language and the game server are kept, all else starts anew.</summary>
        public List<string> Restart(int? seed = null)
        {
            SystemLanguage language = EngineHost.SystemLanguage;
            EngineHost.Quit();
            EngineHost.Restart(typeof(GamePlayDirector).Assembly, typeof(Soomla.Store.SoomlaStore).Assembly);
            EngineHost.SystemLanguage = language;
            return Begin(seed);
        }

        List<string> Begin(int? seed)
        {
            if (seed.HasValue)
                UnityEngine.Random.InitState(seed.Value);
            EngineHost.RegisterScene(0, Scene0.Build);
            EngineHost.RegisterScene(1, Scene1.Build);
            _screen = new Dictionary<string, string>();
            EngineHost.LoadScene(0);
            // Nothing is drawn before scene 1's scripts have started.
            for (int i = 0; EngineHost.CurrentScene != 1; i++)
            {
                if (i * FrameTime > 60f)
                    throw new InvalidOperationException("The splash screen never loaded scene 1.");
                EngineHost.Step(FrameTime);
            }
            Frame();
            return Done();
        }

        /// <summary>One typed command: tap NAME, draw 2 5 8, slide NAME 0.5, key escape, wait SECONDS, quit, restart.</summary>
        public List<string> Run(string line)
        {
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return new List<string>();
            string rest = line.Trim().Substring(words[0].Length).Trim();
            try
            {
                switch (words[0])
                {
                    case "tap": return Tap(rest);
                    case "draw": return Draw(words.Skip(1).Select(int.Parse).Where(d => d >= 1 && d <= 9).ToArray());
                    case "key": return Key(rest);
                    case "slide": return Slide(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                    case "wait": return Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                    case "quit": return Quit();
                    case "restart": return Restart();
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
            }
            return new List<string> { "? commands: tap NAME, draw DOTS (1 to 9), slide NAME 0..1, key escape, wait SECONDS, quit, restart" };
        }

        /// <summary>Clicks the active, interactable button of that name (the topmost, made last, when
        /// several are shown), then runs a frame.</summary>
        public List<string> Tap(string name)
        {
            Button button = EngineHost.SceneObjects().Where(go => go.name == name && go.activeInHierarchy)
                .Select(go => go.GetComponent<Button>()).LastOrDefault(b => b != null && b.enabled && b.interactable);
            if (button == null)
                return new List<string> { "? nothing to tap named " + name };
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.Log("Exception: " + e);
            }
            Frame();
            return Done();
        }

        /// <summary>Drags the active slider of that name to value (0 to 1), then runs a frame.</summary>
        public List<string> Slide(string name, float value)
        {
            Scrollbar slider = EngineHost.SceneObjects().Where(go => go.name == name && go.activeInHierarchy)
                .Select(go => go.GetComponent<Scrollbar>()).LastOrDefault(s => s != null && s.enabled && s.interactable);
            if (slider == null)
                return new List<string> { "? nothing to slide named " + name };
            slider.value = value;
            Frame();
            return Done();
        }

        /// <summary>A stroke on the input grid through dots 1..9: down on the first dot, a frame on each
        /// dot, up on the last.</summary>
        public List<string> Draw(params int[] dots)
        {
            InputLinesPanel panel = PlayerController.playerController.InputPanel;
            Camera camera = (Camera)Build.Get(panel, "_camera");
            Vector3[] points = dots.Select(d => camera.WorldToScreenPoint(panel.GetCirclePosition(d - 1))).ToArray();
            EngineHost.SetMouse(points[0], true);
            Frame();
            foreach (Vector3 p in points)
            {
                EngineHost.SetMouse(p, true);
                Frame();
            }
            EngineHost.SetMouse(points[points.Length - 1], false);
            Frame();
            Frame();
            return Done();
        }

        /// <summary>The key is down for one frame and up the next.</summary>
        public List<string> Key(string name)
        {
            KeyCode key;
            if (!Enum.TryParse(name, true, out key))
                return new List<string> { "? no key named " + name };
            EngineHost.PressKey(key);
            Frame();
            Frame();
            return Done();
        }

        public List<string> Wait(float seconds)
        {
            for (int i = (int)System.Math.Round(seconds / FrameTime); i > 0 && !EngineHost.QuitRequested; i--)
                Frame();
            return Done();
        }

        /// <summary>Runs frames until the condition holds (at most maxSeconds); false if it never did.</summary>
        public bool WaitUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            for (int i = (int)(maxSeconds / FrameTime); !condition(); i--)
            {
                if (i <= 0 || EngineHost.QuitRequested)
                    return false;
                Frame();
            }
            return true;
        }

        /// <summary>The lines of the frames run since the last command.</summary>
        public List<string> Changes()
        {
            return Done();
        }

        /// <summary>The player leaves the game (OnApplicationQuit to the scene).</summary>
        public List<string> Quit()
        {
            EngineHost.Quit();
            return Done();
        }

        public bool QuitRequested
        {
            get { return EngineHost.QuitRequested; }
        }

        void Frame()
        {
            // A trigger set between frames (by a tap) is played at the frame's start.
            Scene1.PlayMenuClips();
            EngineHost.Step(FrameTime);
            Scene1.PlayMenuClips();
            Dictionary<string, string> now = ScreenReader.Read();
            ScreenReader.Diff(_screen, now, _changes);
            _screen = now;
        }

        List<string> Done()
        {
            List<string> lines = _changes.Select(c => c.ToString()).ToList();
            lines.AddRange(EngineHost.PlayedSounds.Select(s => "sound " + s));
            EngineHost.PlayedSounds.Clear();
            if (EngineHost.QuitRequested)
                lines.Add("quit");
            _changes.Clear();
            return lines;
        }
    }
}
