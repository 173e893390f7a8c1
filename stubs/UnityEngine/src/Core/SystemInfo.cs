// Plain stand-in for the Unity engine API, written from the client's calls.
// SystemInfo, QualitySettings: device facts from the machine this runs on, and plain settings.
using System;
using System.IO;

namespace UnityEngine
{
    public static class SystemInfo
    {
        static string s_deviceId;

        public static string deviceModel => Environment.OSVersion.ToString();

        public static string graphicsDeviceName => "None";

        /// <summary>A random id kept in Application.persistentDataPath, so that it stays the same across runs.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_deviceId != null) return s_deviceId;
                var path = Path.Combine(Application.persistentDataPath, "device-id.txt");
                if (File.Exists(path)) s_deviceId = File.ReadAllText(path).Trim();
                if (string.IsNullOrEmpty(s_deviceId))
                {
                    s_deviceId = Guid.NewGuid().ToString("N");
                    File.WriteAllText(path, s_deviceId);
                }
                return s_deviceId;
            }
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
