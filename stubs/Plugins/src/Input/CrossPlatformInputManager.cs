// UnityStandardAssets.CrossPlatformInput: a small working stand-in for the cross-platform input helper,
// written from the client's calls. It keeps a registry of named virtual axes (set by on-screen sticks through
// VirtualAxis.Update) and virtual buttons (pressed and released through SetButtonDown/SetButtonUp); a button
// reads as "down" or "up" in the one frame after the one in which it was pressed or released, so a press
// made between frames or by a UI event during a frame is seen by the next frame's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> s_axes = new Dictionary<string, VirtualAxis>();
        static readonly Dictionary<string, VirtualButton> s_buttons = new Dictionary<string, VirtualButton>();

        public static bool AxisExists(string name) => s_axes.ContainsKey(name);

        public static bool ButtonExists(string name) => s_buttons.ContainsKey(name);

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (s_axes.ContainsKey(axis.name))
                throw new ArgumentException("There is already a virtual axis named " + axis.name + " registered.");
            s_axes.Add(axis.name, axis);
        }

        public static void RegisterVirtualButton(VirtualButton button)
        {
            if (s_buttons.ContainsKey(button.name))
                throw new ArgumentException("There is already a virtual button named " + button.name + " registered.");
            s_buttons.Add(button.name, button);
        }

        public static void UnRegisterVirtualAxis(string name) => s_axes.Remove(name);

        public static void UnRegisterVirtualButton(string name) => s_buttons.Remove(name);

        /// <summary>The value of a registered virtual axis; an unknown name throws, as it does in the engine's input.</summary>
        public static float GetAxis(string name) => Axis(name).GetValue;

        public static bool GetButton(string name) => Button(name).GetButton;

        public static bool GetButtonDown(string name) => Button(name).GetButtonDown;

        public static bool GetButtonUp(string name) => Button(name).GetButtonUp;

        /// <summary>Presses a button, registering it first if no button of that name exists.</summary>
        public static void SetButtonDown(string name) => ButtonOrNew(name).Pressed();

        public static void SetButtonUp(string name) => ButtonOrNew(name).Released();

        static VirtualAxis Axis(string name)
        {
            if (s_axes.TryGetValue(name, out var axis))
                return axis;
            throw new ArgumentException("No virtual axis named " + name + " is registered.");
        }

        static VirtualButton Button(string name)
        {
            if (s_buttons.TryGetValue(name, out var button))
                return button;
            throw new ArgumentException("No virtual button named " + name + " is registered.");
        }

        static VirtualButton ButtonOrNew(string name)
        {
            if (!s_buttons.TryGetValue(name, out var button))
                RegisterVirtualButton(button = new VirtualButton(name));
            return button;
        }

        public class VirtualAxis
        {
            float m_value;

            public VirtualAxis(string name)
            {
                this.name = name;
            }

            public string name { get; private set; }

            /// <summary>Takes the axis out of the registry.</summary>
            public void Remove() => UnRegisterVirtualAxis(name);

            public void Update(float value) => m_value = value;

            public float GetValue => m_value;
        }

        public class VirtualButton
        {
            int m_pressedFrame = -5;
            int m_releasedFrame = -5;
            bool m_pressed;

            public VirtualButton(string name)
            {
                this.name = name;
            }

            public string name { get; private set; }

            public void Pressed()
            {
                if (m_pressed)
                    return;
                m_pressed = true;
                m_pressedFrame = Time.frameCount;
            }

            public void Released()
            {
                if (!m_pressed)
                    return;
                m_pressed = false;
                m_releasedFrame = Time.frameCount;
            }

            public bool GetButton => m_pressed;

            public bool GetButtonDown => m_pressedFrame + 1 == Time.frameCount;

            public bool GetButtonUp => m_releasedFrame + 1 == Time.frameCount;
        }
    }
}
