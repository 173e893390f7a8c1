/*
 * Settings popup view that raises events for its buttons and lets a caller set the switch states
 * and the version label. It stores no settings itself; the switch properties only write to the
 * toggles.
 */
using System;
using Brivabex.App;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Brivabex.Main
{
    internal class SettingsWindow : PopupWindow
    {
        public event Action OnCustomLayout;
        public event Action OnUserCenter;
        public event Action OnLogout;

        CmToggle m_switchSound;
        CmToggle m_switchSfx;

        void Awake()
        {
            m_switchSound = transform.Find("SwitchMusic").GetComponent<CmToggle>();
            m_switchSfx = transform.Find("SwitchSfx").GetComponent<CmToggle>();
        }

        public void Initialize(bool enableUserCenter, bool enableLogout)
        {
            // User center takes precedence over logout, so at most one of the two buttons is
            // switched on here; neither one is switched off.
            if (enableUserCenter)
            {
                transform.Find("Buttons/UserCenter").gameObject.SetActive(true);
            }
            else if (enableLogout)
            {
                transform.Find("Buttons/Logout").gameObject.SetActive(true);
            }
        }

        public void Event_OnClickCustomLayout()
        {
            if (OnCustomLayout != null)
            {
                OnCustomLayout();
            }
        }

        public void Event_OnClickUserCenter()
        {
            if (OnUserCenter != null)
            {
                OnUserCenter();
            }
        }

        public void Event_OnClickLogout()
        {
            // The logout event fires only when the confirmation box returns button index 0; any
            // other index just closes the box.
            MessageBox.ShowOkCancel(AppRuntime.StringTable["SettingsWindow.LogoutTips"], (buttonIndex) =>
            {
                if (buttonIndex == 0 && OnLogout != null)
                {
                    OnLogout();
                }
            });
        }

        public void Event_OnClickExitGame()
        {
            // Quits the app directly once index 0 confirms; no event is raised, so no director is
            // involved.
            MessageBox.ShowOkCancel(AppRuntime.StringTable["SettingsWindow.ExitGameTips"], (buttonIndex) =>
            {
                if (buttonIndex == 0)
                {
                    GameApp.Instance.Quit();
                }
            });
        }

        public void Event_OnClickSwitchSound()
        {
            if (OnSwitchSound != null)
            {
                OnSwitchSound();
            }
        }

        public void Event_OnClickSwitchSfx()
        {
            if (OnSwitchSfx != null)
            {
                OnSwitchSfx();
            }
        }

        /// <summary>
        /// Set-only: the toggle state cannot be read back through this window, so callers keep
        /// their own copy.
        /// </summary>
        public bool SwitchMusic
        {
            set
            {
                m_switchSound.isOn = value;
            }
        }

        public bool SwitchSfx
        {
            set
            {
                m_switchSfx.isOn = value;
            }
        }

        public string Version
        {
            // The label is looked up on every set instead of being cached in Awake.
            set { transform.Find("Version").GetComponent<Text>().text = value; }
        }

        public event Action OnSwitchSound;
        public event Action OnSwitchSfx;
    }
}
