/*
 * Drives the settings popup. Start decides which account buttons and switch states the window
 * shows, then wires each window event to a platform call, an audio preference change or a pushed
 * layout director. Closing the window ends this director.
 */
using System;
using Brivabex.App;

namespace Brivabex.Main
{
    class SettingsDirector : CoroutineDirector
    {
        void Start()
        {
            var window = (SettingsWindow)Window;
            window.Initialize(AppRuntime.Platform.Channel.HasUserCenter(), AppRuntime.Platform.Channel.HasLogout());
            window.OnUserCenter += OpenUserCenter;
            window.OnLogout += Logout;
            window.SwitchMusic = AppRuntime.AudioControl.PreferenceMusicEnabled;
            window.SwitchSfx = AppRuntime.AudioControl.PreferenceSfxEnabled;
            window.Version = AppRuntime.VersionText;
            // Opening the custom layout screen pushes a new director on top of this one instead of
            // closing the settings.
            window.OnCustomLayout += () => { PushDirector = GameDirector.Create<CustomBattleLayoutDirector>(); };
            window.OnSwitchSound += OnSwitchSound;
            window.OnSwitchSfx += OnSwitchSfx;
            window.OnDisposing += End;
        }

        void OpenUserCenter()
        {
            AppRuntime.Platform.Channel.UserCenter();
        }

        void Logout()
        {
            AppRuntime.Platform.Channel.Logout();
        }

        void OnSwitchSound()
        {
            // The stored preference is the source of truth: it is flipped, saved and then pushed
            // back to the toggle, so the switch always mirrors the preference.
            var value = !AppRuntime.AudioControl.PreferenceMusicEnabled;
            AppRuntime.AudioControl.PreferenceMusicEnabled = value;
            ((SettingsWindow)Window).SwitchMusic = value;
        }

        void OnSwitchSfx()
        {
            var value = !AppRuntime.AudioControl.PreferenceSfxEnabled;
            AppRuntime.AudioControl.PreferenceSfxEnabled = value;
            ((SettingsWindow)Window).SwitchSfx = value;
        }
    }
}
