/*
 * Static access point that forwards each value to GameApp.Instance.AppDirector. Unity's object
 * test makes every getter return null, 0 or false while the director is missing or destroyed, and
 * the User setter is dropped in that case. Values built during loading, such as AudioControl, also
 * read as null until that step has run, which is what HasAudioControl reports.
 */
using Brivabex.Bundles;
using Brivabex.Localization;
using Brivabex.Platforms;
using Brivabex.Users;
using Brivabex.Audio;

namespace Brivabex.App
{
    class AppRuntime
    {
        public static Preferences Preferences { get { return GameApp.Instance.AppDirector ? GameApp.Instance.AppDirector.Preferences : null; } }

        public static IAssetDepot AssetDepot { get { return GameApp.Instance.AppDirector ? GameApp.Instance.AppDirector.AssetDepot : null; } }

        public static StringTable StringTable { get { return GameApp.Instance.AppDirector ? GameApp.Instance.AppDirector.StringTable : null; } }

        public static ClientConfig ClientConfig { get { return GameApp.Instance.AppDirector ? GameApp.Instance.AppDirector.ClientConfig : null; } }

        public static IPlatform Platform { get { return GameApp.Instance.AppDirector ? GameApp.Instance.AppDirector.Platform : null; } }

        public static User User
        {
            get { return GameApp.Instance.AppDirector ? GameApp.Instance.AppDirector.User : null; }
            // Assignment follows the director's rule: null disposes the current user, and a second
            // non-null user throws.
            set { if (GameApp.Instance.AppDirector) GameApp.Instance.AppDirector.User = value; }
        }

        public static string VersionText { get { return GameApp.Instance.AppDirector ? GameApp.Instance.AppDirector.VersionText : null; } }

        public static uint LocalManifestVersion { get { return GameApp.Instance.AppDirector ? GameApp.Instance.AppDirector.LocalManifestVersion : 0; } }

        public static AudioControl AudioControl { get { return GameApp.Instance.AppDirector ? GameApp.Instance.AppDirector.AudioControl : null; } }

        public static bool HasAudioControl { get { return AudioControl != null; } }

        public static MusicPlayer MusicPlayer { get { return GameApp.Instance.AppDirector ? GameApp.Instance.AppDirector.MusicPlayer : null; } }

        public static bool GuestLoginEnabled { get { return GameApp.Instance.AppDirector && GameApp.Instance.AppDirector.GuestLoginEnabled; } }
    }
}
