/*
 * Director that triggers an app reset, either on its first tick or only after the user answers a
 * message box.
 */
using Brivabex.UI;
using UnityEngine;

namespace Brivabex.App
{
    class ResetDirector : GameDirector
    {
        private bool m_close;

        public ResetDirector()
        {
        }

        public static ResetDirector Create()
        {
            var d = CreateDefault<ResetDirector>();
            d.m_close = true;
            return d;
        }

        public static ResetDirector Create(string message, PopupBox.Button button = PopupBox.Button.Ok)
        {
            var d = CreateDefault<ResetDirector>();
            // The callback ignores which button was pressed, so any answer arms the reset.
            MessageBox.Show(message, button, i => { d.m_close = true; });
            return d;
        }

        public static ResetDirector Create(System.Exception e, PopupBox.Button button = PopupBox.Button.Ok)
        {
            return Create(e.Message, button);
        }

        /// <summary>
        /// Stays the active director by returning itself; once m_close is set, each later tick
        /// calls Reset again.
        /// </summary>
        public override GameDirector Tick()
        {
            if (m_close)
            {
                GameApp.Instance.Reset();
            }
            return this;
        }
    }
}
