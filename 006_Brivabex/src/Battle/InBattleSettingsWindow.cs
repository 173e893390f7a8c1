/*
 * Builds the in-battle settings popup from a prefab, sets its toggles from stored audio and misc
 * preferences, and can freeze game time while it is open. Create loads and initializes in one
 * step, and any pause set there is undone in OnDispose. The sound toggles write straight to audio
 * preferences. The barrage toggle notifies its listener and then saves. The statistics and exit
 * controls only raise callbacks for the owner to handle.
 */
namespace Brivabex.Battle
{
    using System;
    using App;
    using UI;
    using UnityEngine;

    internal class InBattleSettingsWindow : PopupWindow
    {
        private bool m_pauseGame;

        public Action<bool> OnToggleBarrage;

        public Action<bool> OnToggleStatistics;

        public Action OnClickExit;

        public static InBattleSettingsWindow Create(bool pauseGame, bool withExitButton, bool hasOpenStatistics)
        {
            var window = Load<InBattleSettingsWindow>("Prefabs/UI/InBattleSettingsWindow.prefab");
            window.Initialize(pauseGame, withExitButton, hasOpenStatistics);
            return window;
        }

        private void Initialize(bool pauseGame, bool withExitButton, bool hasOpenStatistics)
        {
            this.m_pauseGame = pauseGame;

            this.transform.Find("Music").GetComponent<CmToggle>().isOn = AppRuntime.AudioControl.PreferenceMusicEnabled;
            this.transform.Find("Sfx").GetComponent<CmToggle>().isOn = AppRuntime.AudioControl.PreferenceSfxEnabled;
            this.transform.Find("Barrage").GetComponent<CmToggle>().isOn = AppRuntime.Preferences.Misc.BarrageEnabled;
            // The statistics toggle takes its state from the caller rather than from preferences,
            // and it is shown only when battle debug is enabled in the client config.
            var statisticsTransform = this.transform.Find("Statistics");
            statisticsTransform.GetComponent<CmToggle>().isOn = hasOpenStatistics;
            statisticsTransform.gameObject.SetActive(AppRuntime.ClientConfig.EnableBattleDebug);
            this.transform.Find("ExitButton").gameObject.SetActive(withExitButton);

            // Pausing here and unpausing in OnDispose are both gated on m_pauseGame, so each pause
            // is paired with one unpause.
            if (this.m_pauseGame) PauseGame(true);
        }

        protected override void OnDispose()
        {
            if (this.m_pauseGame) PauseGame(false);
            base.OnDispose();
        }

        private void PauseGame(bool pause)
        {
            // A scale of 0 stops time-scaled updates, and unpausing always sets 1 rather than any
            // earlier scale.
            Time.timeScale = pause ? 0 : 1;
        }

        public void Event_OnToggleSfx(bool on)
        {
            if (AppRuntime.AudioControl.PreferenceSfxEnabled != on)
            {
                AppRuntime.AudioControl.PreferenceSfxEnabled = on;
            }
        }

        public void Event_OnToggleMusic(bool on)
        {
            if (AppRuntime.AudioControl.PreferenceMusicEnabled != on)
            {
                AppRuntime.AudioControl.PreferenceMusicEnabled = on;
            }
        }

        public void Event_OnToggleBarrage(bool on)
        {
            if (AppRuntime.Preferences.Misc.BarrageEnabled != on)
            {
                // The listener runs before the new value is stored, so the stored preference still
                // holds the old value while it runs.
                if (this.OnToggleBarrage != null) this.OnToggleBarrage(on);

                AppRuntime.Preferences.Misc.BarrageEnabled.Value = on;
                AppRuntime.Preferences.Save();
            }
        }

        public void Event_OnToggleStatistics(bool on)
        {
            // This is only forwarded and nothing is saved, so the next Create gets this state from
            // the caller's hasOpenStatistics.
            if (this.OnToggleStatistics != null) this.OnToggleStatistics(on);
        }

        public void Event_OnClickExit()
        {
            if (this.OnClickExit != null) this.OnClickExit();
        }
    }
}
