// Plain stand-in for the Unity engine API, written from the client's calls.
// Input: keys, mouse buttons and touches as plain state. The host sets what happens in the next
// frame (PressKey, PressMouseButton, SetTouches); PlayerLoop clears it when that frame ends.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0 }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<string> s_keysDown = new HashSet<string>();
        static readonly HashSet<int> s_mouseButtonsDown = new HashSet<int>();
        static Touch[] s_touches = new Touch[0];

        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount => s_touches.Length;

        public static Touch[] touches => (Touch[])s_touches.Clone();

        public static bool GetKeyDown(string name) => s_keysDown.Contains(name);

        public static bool GetMouseButtonDown(int button) => s_mouseButtonsDown.Contains(button);

        /// <summary>Host: the key (by its engine name, e.g. "a", "1", "`", "escape") goes down in the next frame.</summary>
        public static void PressKey(string name) => s_keysDown.Add(name);

        /// <summary>Host: the mouse button goes down in the next frame.</summary>
        public static void PressMouseButton(int button) => s_mouseButtonsDown.Add(button);

        /// <summary>Host: the touches seen in the next frame.</summary>
        public static void SetTouches(params Touch[] touches) => s_touches = touches ?? new Touch[0];

        internal static void EndFrame()
        {
            s_keysDown.Clear();
            s_mouseButtonsDown.Clear();
            s_touches = new Touch[0];
        }
    }
}
