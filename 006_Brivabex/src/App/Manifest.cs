/*
 * Describes the resource manifest and the root version file, both read from and written to JSON
 * with Unity's JsonUtility. Manifest lists named elements, each with a version and an MD5 hex
 * string. Comparing a local manifest with a newer one yields SyncItem records that say which
 * elements to keep, add, modify or remove. RootVersions holds app versions, asset-bundle versions
 * and download sources for each platform, picked by PlatformId through switch-based getters and a
 * setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Brivabex.Protocol.Messages;
using UnityEngine;

namespace Brivabex.App
{
    /// <summary>
    /// 资源的同步
    /// </summary>
    public class SyncItem
    {
        /// <summary>
        /// Pairs a sync decision with the element it applies to; both are fixed after construction
        /// because the setters are private.
        /// </summary>
        public SyncItem(SyncType type, Manifest.Element element)
        {
            Type = type;
            Element = element;
        }

        public SyncType Type
        {
            get; private set;
        }

        public Manifest.Element Element
        {
            get; private set;
        }
    }

    /// <summary>
    /// 资源统一清单，保存在资源包中。
    /// </summary>
    [Serializable]
    public class Manifest
    {
        public const string DefaultFileName = "Manifest.json";

        public uint Version;

        public Element[] Elements;

        [NonSerialized]
        public bool Embedded;

        [Serializable]
        public class Element
        {
            public string Name;

            public uint Version;

            /// <summary>
            /// Lowercase hex digest in the format GetMD5String produces; GetSync compares it as a
            /// plain string, so letter case matters.
            /// </summary>
            public string MD5;
        }

        public static Manifest Load(string json)
        {
            return JsonUtility.FromJson<Manifest>(json);
        }

        public string ToJson()
        {
            // The second argument asks JsonUtility for indented output.
            return JsonUtility.ToJson(this, true);
        }

        /// <summary>
        /// 获取本地数据与next的同步情况
        /// </summary>
        /// <param name="latest"></param>
        /// <returns></returns>
        public IEnumerable<SyncItem> GetSync(Manifest latest)
        {
            // The method is an iterator, so nothing here runs until the result is enumerated.
            // Names in this manifest are mapped to their MD5, and a name listed twice here makes
            // Add throw.
            Dictionary<string, string> dict = new Dictionary<string, string>();

            foreach (Manifest.Element e in this.Elements)
            {
                dict.Add(e.Name, e.MD5);
            }

            // Walks latest in its own order. A matching MD5 gives Keep, a different MD5 gives
            // Modify and an unknown name gives Add; Keep and Modify carry latest's element.
            // Example: local {a:x, b:y} against latest {a:x, c:z} yields Keep a, then Add c, then
            // Remove b.
            foreach (Manifest.Element e in latest.Elements)
            {
                string md5;
                if (dict.TryGetValue(e.Name, out md5))
                {
                    if (md5 == e.MD5)
                    {
                        yield return new SyncItem(SyncType.Keep, e);
                    }
                    else
                    {
                        yield return new SyncItem(SyncType.Modify, e);
                    }
                    // Removing the matched name leaves only names absent from latest for the final
                    // loop; a name repeated in latest is therefore reported as Add on its second
                    // occurrence.
                    dict.Remove(e.Name);
                }
                else
                {
                    yield return new SyncItem(SyncType.Add, e);
                }
            }

            // Remove items carry this manifest's element, looked up by name, because latest has no
            // entry for it.
            foreach (string name in dict.Keys)
            {
                var element = Elements.First(e => e.Name == name);
                yield return new SyncItem(SyncType.Remove, element);
            }
        }

        public IEnumerable<SyncItem> ConvertToAddSyncItems()
        {
            // Treats every element as new, the same result GetSync gives against an empty local
            // manifest; Select is lazy, so the SyncItems are built during enumeration.
            return this.Elements.Select(e => new SyncItem(SyncType.Add, e));
        }

        public static string GetMD5String(byte[] bytes)
        {
            // A 16-byte MD5 digest becomes a 32-character lowercase hex string, the format that
            // Element.MD5 holds.
            return ToHexString(GetMD5(bytes));
        }

        static byte[] GetMD5(byte[] bytes)
        {
            // Each call creates a new MD5 instance, and the using block disposes it.
            using (MD5 md5 = MD5.Create())
            {
                return md5.ComputeHash(bytes);
            }
        }

        static string ToHexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            //BitConverter.ToString 转换结果，每字节之间多一'-'，适合于打印，不适合计算md5
            // http://stackoverflow.com/questions/623104/byte-to-hex-string
            foreach (byte b in bytes)
            {
                // The x2 format pads every byte to two lowercase digits, so 0x0A becomes "0a" and
                // byte order is kept.
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    /// <summary>
    /// contains all the version 
    /// </summary>
    [Serializable]
    public class RootVersions
    {
        [Serializable]
        public class AppSource
        {
            //同一平台不同来源的程序
            public string Channel;
            public string Url;

            //是否需要间接跳转,主要用来增加渠道统计，发行休闲合集游戏时会用到
            //现在不用，按照安装包大小排序
            public bool Indirect;
        }

        public string AndroidAppVersion;
        public string IosAppVersion;
        public string WindowsAppVersion;
        public string IosReviewAppVersion;

        public uint AndroidAbVersion;
        public uint IosAbVersion;
        public uint WindowsAbVersion;

        //最好由高到底排列
        public AppSource[] AndroidAppSources;
        public AppSource[] IosAppSources;
        public AppSource[] WindowsAppSources;

        public static RootVersions Load(string json)
        {
            return JsonUtility.FromJson<RootVersions>(json);
        }

        public string ToJson()
        {
            return JsonUtility.ToJson(this, true);
        }

        /// <summary>
        /// This getter, GetAbVersion, SetAbVersion and GetAppSourceUrl all throw ArgumentException
        /// for any PlatformId other than Android, Ios and Windows.
        /// </summary>
        public string GetAppVersion(PlatformId platform)
        {
            switch (platform)
            {
                case PlatformId.Android:
                    return AndroidAppVersion;
                case PlatformId.Ios:
                    return IosAppVersion;
                case PlatformId.Windows:
                    return WindowsAppVersion;
                default:
                    throw new ArgumentException("Unknown platform id", "platform");
            }
        }

        public uint GetAbVersion(PlatformId platform)
        {
            switch (platform)
            {
                case PlatformId.Android:
                    return AndroidAbVersion;
                case PlatformId.Ios:
                    return IosAbVersion;
                case PlatformId.Windows:
                    return WindowsAbVersion;
                default:
                    throw new ArgumentException("Unknown platform id", "platform");
            }
        }

        public void SetAbVersion(PlatformId platform, uint version)
        {
            switch (platform)
            {
                case PlatformId.Android:
                    AndroidAbVersion = version;
                    break;
                case PlatformId.Ios:
                    IosAbVersion = version;
                    break;
                case PlatformId.Windows:
                    WindowsAbVersion = version;
                    break;
                default:
                    throw new ArgumentException("Unknown platform id", "platform");
            }
        }

        /// <summary>
        /// 查看指定渠道包的下载地址，如果没有客户端自己寻找线上渠道
        /// </summary>
        /// <param name="platform"></param>
        /// <param name="channel"></param>
        /// <returns></returns>
        public AppSource GetAppSourceUrl(PlatformId platform, string channel)
        {
            AppSource[] sources;
            switch (platform)
            {

                case PlatformId.Android:
                    sources = AndroidAppSources;
                    break;
                case PlatformId.Ios:
                    sources = IosAppSources;
                    break;
                case PlatformId.Windows:
                    sources = WindowsAppSources;
                    break;
                default:
                    throw new ArgumentException("Unknown platform id", "platform");
            }

            // Prefers an exact channel match. Failing that, the first source with a null or empty
            // Channel serves as the default, and with neither the result is null. Example: channel
            // "x" against sources with channels "" and "y" returns the empty-channel source.
            AppSource appSource = sources.FirstOrDefault(s => s.Channel == channel);
            if (appSource == null)
            {
                appSource = sources.FirstOrDefault(s => string.IsNullOrEmpty(s.Channel));
            }
            return appSource;
        }
        public bool IsAppleReview(string appVersion)
        {
            return false;
        }
    }
}
