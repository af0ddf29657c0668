// Stand-in for the engine: the input of the current frame, as the host set it for that frame
// (EngineHost.SetMouse, PressKey, acceleration).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        static Vector3 s_MousePosition;
        static bool s_Button, s_ButtonBefore;
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        internal static Vector3 s_NextMousePosition;
        internal static bool s_NextButton;
        internal static HashSet<KeyCode> s_NextKeys = new HashSet<KeyCode>();
        internal static Vector3 s_Acceleration;

        /// <summary>In pixels, (0, 0) at the bottom left of the screen.</summary>
        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static Vector3 acceleration
        {
            get { return s_Acceleration; }
        }

        /// <summary>Held this frame; the host drives button 0 (the touch) only.</summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_Button;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_Button && !s_ButtonBefore;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !s_Button && s_ButtonBefore;
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        // The host's input for the new frame becomes current; key presses last one frame.
        internal static void NextFrame()
        {
            s_ButtonBefore = s_Button;
            s_Button = s_NextButton;
            s_MousePosition = s_NextMousePosition;
            s_Keys = s_NextKeys;
            s_NextKeys = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            s_MousePosition = s_NextMousePosition = s_Acceleration = Vector3.zero;
            s_Button = s_ButtonBefore = s_NextButton = false;
            s_Keys.Clear();
            s_NextKeys.Clear();
        }
    }
}
