/*
 * Chooses a device performance rank and applies its frame rate and vsync settings. If the stored
 * features hash still matches the client config's, Setup reuses the rank saved in preferences.
 * Otherwise it matches the CPU string against the high, middle and low regexes in that order,
 * falls back on memory size, and saves the result. The chosen config sets
 * Application.targetFrameRate and QualitySettings.vSyncCount through a disposable locker, and
 * disposing the locker puts the earlier values back.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Brivabex.App
{
    [Serializable]
    public class DeviceRankConfig
    {
        [HideInInspector]
        public DeviceRank Rank;

        public string CpuRegex;
        public int VSyncCount;
        public int FrameRate = 60;

        /// <summary>
        /// Reads the current values before overwriting them, so disposal restores whatever was in
        /// force when the lock was taken.
        /// </summary>
        class PerformanceLocker : Dvm.DisposableObject
        {
            int m_targetFrameRate;
            int m_vSyncCount;

            public PerformanceLocker(DeviceRankConfig config)
            {
                m_targetFrameRate = Application.targetFrameRate;
                m_vSyncCount = QualitySettings.vSyncCount;
                Application.targetFrameRate = config.FrameRate;
                QualitySettings.vSyncCount = config.VSyncCount;
            }

            protected override void DisposeUnmanaged()
            {
                Application.targetFrameRate = m_targetFrameRate;
                QualitySettings.vSyncCount = m_vSyncCount;
                base.DisposeUnmanaged();
            }
        }

        public IDisposable LockPerformance()
        {
            return new PerformanceLocker(this);
        }

        /// <summary>
        /// An empty or null regex gives an empty string. Otherwise the result is the MD5 string of
        /// the regex text's bytes in the default encoding.
        /// </summary>
        public string GetFeaturesHash()
        {
            if (string.IsNullOrEmpty(this.CpuRegex))
            {
                return string.Empty;
            }

            return Manifest.GetMD5String(System.Text.Encoding.Default.GetBytes(this.CpuRegex));
        }

        /// <summary>
        /// An empty pattern matches nothing, so a rank with no regex is never chosen by CPU. The
        /// pattern is compiled again on every call.
        /// </summary>
        public bool Match(string cpu)
        {
            if (string.IsNullOrEmpty(CpuRegex))
                return false;
            
            var regex = new Regex(CpuRegex);
            return regex.IsMatch(cpu);
        }
    }

    public static class DevicePerformance
    {
        public static IDisposable Setup(ClientConfig clientConfig)
        {
            DeviceRankConfig config;
            // A negative stored rank means none was saved. A different hash means the stored rank
            // was worked out against other rank settings, so it is computed again.
            if (AppRuntime.Preferences.Device.Rank.Value >= 0 &&
                clientConfig.GetDeviceFeaturesHash() == (string) AppRuntime.Preferences.Device.FeaturesHash)
            {
                config = clientConfig.GetDeviceRankConfig((DeviceRank) AppRuntime.Preferences.Device.Rank.Value);
            }
            else
            {
                config = DetermineDeviceRank(clientConfig, GetCpu(), GetMemorySize());
                AppRuntime.Preferences.Device.Rank.Value = (int) config.Rank;
                AppRuntime.Preferences.Device.FeaturesHash.Value = clientConfig.GetDeviceFeaturesHash();
                AppRuntime.Preferences.Save();
            }
            return config.LockPerformance();
        }

        static string GetCpu()
        {
            return AndroidHelper.GetCPU();
        }

        static int GetMemorySize()
        {
            return AndroidHelper.GetMemorySize();
        }

        static DeviceRankConfig DetermineDeviceRank(ClientConfig clientConfig, string cpu, int memory)
        {
            DeviceRankConfig rank = MatchDeviceRank(clientConfig, cpu);
            if (rank is null)
            {
                // The memory fallback picks only high or low, never middle. For example, with
                // HighRankMemorySize 3000, a memory of 3000 or 4000 picks high and 2000 picks low.
                rank = memory >= clientConfig.HighRankMemorySize ? clientConfig.DeviceRank_High : clientConfig.DeviceRank_Low;
            }
            return rank;
        }

        public static DeviceRankConfig MatchDeviceRank(ClientConfig clientConfig, string cpu)
        {
            // High is checked first, so a CPU that matches several patterns gets the highest rank
            // it matches.
            DeviceRankConfig rank = clientConfig.DeviceRank_High;
            if (rank.Match(cpu))
            {
                return rank;
            }

            rank = clientConfig.DeviceRank_Middle;
            if (rank.Match(cpu))
            {
                return rank;
            }

            rank = clientConfig.DeviceRank_Low;
            if (rank.Match(cpu))
            {
                return rank;
            }
            return null;
        }
    }
}
