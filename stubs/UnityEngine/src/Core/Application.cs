// Plain stand-in for the Unity engine API, written from the client's calls.
// Application: the data folders (set by the host; by default under the user's temp folder),
// the platform, the version and Quit (which ends PlayerLoop.Run).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public static class Application
    {
        static readonly string s_root = Path.Combine(Path.GetTempPath(), "Brivabex");
        static string s_persistentDataPath = Path.Combine(s_root, "persistent");
        static string s_temporaryCachePath = Path.Combine(s_root, "cache");
        static string s_streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        /// <summary>Writable folder for saved data; the host may point it elsewhere. Created on first read.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(s_persistentDataPath); return s_persistentDataPath; }
            set => s_persistentDataPath = value;
        }

        /// <summary>Writable cache folder; the host may point it elsewhere. Created on first read.</summary>
        public static string temporaryCachePath
        {
            get { Directory.CreateDirectory(s_temporaryCachePath); return s_temporaryCachePath; }
            set => s_temporaryCachePath = value;
        }

        /// <summary>Read-only folder of files shipped with the program; the host points it at the client's asset folder.</summary>
        public static string streamingAssetsPath
        {
            get => s_streamingAssetsPath;
            set => s_streamingAssetsPath = value;
        }

        public static RuntimePlatform platform { get; set; } =
            RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer
            : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer
            : RuntimePlatform.LinuxPlayer;

        public static string version { get; set; } = "1.0.0";

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Nothing opens a browser here: the URL is written to the log.</summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        public static void Quit() => PlayerLoop.RequestQuit();
    }
}
