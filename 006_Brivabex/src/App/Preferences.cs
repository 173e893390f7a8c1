/*
 * Wraps Unity PlayerPrefs in typed items grouped by scope: device, login, audio, per-user and
 * miscellaneous settings. Each item holds only a key source and a default. Reading Value queries
 * PlayerPrefs every time and writing stores the value at once, while Save flushes pending changes
 * to disk. Keys come from an IPrefKey, which is either a fixed string or a per-user key rebuilt
 * from the current user id on each access, so one item object follows whichever user is logged in.
 * RedPoint builds per-user flags on demand for named entries.
 */
using System.Collections.Generic;
using System.Text;
using Brivabex.Protocol.Messages;
using UnityEngine;

namespace Brivabex.App
{
    class Preferences
    {
        //每个玩家有单独的用户设置
        private PerUserGroup m_perUser = null;

        //对一个设备都生效的设置
        private DeviceGroup m_device = new DeviceGroup();

        private LoginGroup m_login = new LoginGroup();

        private AudioGroup m_audio = new AudioGroup();

        private MiscGroup m_misc = new MiscGroup();

        public Preferences()
        {
        }

        public void Save()
        {
            // Setters already write into PlayerPrefs; this call only forces the stored values onto
            // disk.
            PlayerPrefs.Save();
        }

        public DeviceGroup Device
        {
            get { return m_device; }
        }

        public LoginGroup Login
        {
            get { return m_login; }
        }

        public AudioGroup Audio
        {
            get { return m_audio; }
        }

        public PerUserGroup PerUser
        {
            get
            {
                if (m_perUser == null)
                {
                    m_perUser = new PerUserGroup();
                }
                return m_perUser;
            }
        }

        public MiscGroup Misc
        {
            get { return m_misc; }
        }

        public interface IPrefKey
        {
            string Value { get; }
            
        }

        /// <summary>
        /// Key that never changes; the string constructors of the item classes wrap their key in
        /// it.
        /// </summary>
        struct ConstantKey : IPrefKey
        {
            private string m_key;

            public ConstantKey(string key)
            { m_key = key; }

            public string Value { get { return m_key; }}
        }

        /// <summary>
        /// Base for the typed items. It stores the key source and resolves Key afresh at each use,
        /// which lets per-user keys change with the logged-in user.
        /// </summary>
        public abstract class PrefItem
        {
            private IPrefKey m_key;

            protected PrefItem(IPrefKey key)
            {
                m_key = key;
            }
            
            protected string Key
            {
                get { return m_key.Value; }
            }
        }

        public class IntItem : PrefItem
        {
            private readonly int m_defaultValue;
            
            public IntItem(string key, int defaultValue = 0)
                : this(new ConstantKey(key), defaultValue)
            {}

            public IntItem(IPrefKey key, int defaultValue = 0)
                :base(key)
            {
                m_defaultValue = defaultValue;
            }

            public int Value
            {
                // Returns the default when the key was never stored; the default is not written
                // back.
                get { return PlayerPrefs.GetInt(Key, m_defaultValue); }
                set { PlayerPrefs.SetInt(Key, value); }
            }

            public override string ToString()
            {
                return this.Value.ToString();
            }

            /// <summary>
            /// Lets an item stand in for its value, as in int v = audio.MusicVolume; a null item
            /// throws NullReferenceException here.
            /// </summary>
            public static implicit operator int(IntItem obj)
            {
                return obj.Value;
            }
        }


        public class BoolItem : PrefItem
        {
            private readonly bool m_defaultValue;
            
            public BoolItem(string key, bool defaultValue = false)
                : this(new ConstantKey(key), defaultValue)
            {}

            public BoolItem(IPrefKey key, bool defaultValue = false)
                :base(key)
            {
                m_defaultValue = defaultValue;
            }

            public bool Value
            {
                // Stored as an int: true writes 1 and false writes 0, and any nonzero stored int
                // reads as true.
                get { return PlayerPrefs.GetInt(Key, m_defaultValue ? 1 : 0) != 0; }
                set { PlayerPrefs.SetInt(Key, value ? 1 : 0); }
            }

            public override string ToString()
            {
                return this.Value.ToString();
            }

            public static implicit operator bool(BoolItem obj)
            {
                return obj.Value;
            }
        }

        public class FloatItem : PrefItem
        {
            private readonly float m_defaultValue;
            
            public FloatItem(string key, float defaultValue = 0f)
                : this(new ConstantKey(key), defaultValue)
            {}

            public FloatItem(IPrefKey key, float defaultValue = 0f)
                :base(key)
            {
                m_defaultValue = defaultValue;
            }

            public float Value
            {
                get { return PlayerPrefs.GetFloat(Key, m_defaultValue); }
                set { PlayerPrefs.SetFloat(Key, value); }
            }

            public override string ToString()
            {
                return this.Value.ToString();
            }

            public static implicit operator float (FloatItem obj)
            {
                return obj.Value;
            }
        }

        public class StringItem : PrefItem
        {
            private readonly string m_defaultValue;
            
            public StringItem(string key, string defaultValue = "")
                : this(new ConstantKey(key), defaultValue)
            {}

            public StringItem(IPrefKey key, string defaultValue = "")
                :base(key)
            {
                m_defaultValue = defaultValue;
            }

            public string Value
            {
                get { return PlayerPrefs.GetString(Key, m_defaultValue); }
                set { PlayerPrefs.SetString(Key, value); }
            }

            public override string ToString()
            {
                // Returns the stored text itself, or the default when nothing is stored.
                return this.Value;
            }

            public static implicit operator string (StringItem obj)
            {
                return obj.Value;
            }
        }

        struct PerUserKey : IPrefKey
        {
            private string m_basicName;

            public PerUserKey(string basicName)
            {
                m_basicName = basicName;
            }

            public string Value
            {
                // Evaluated on every Key lookup, so the user entity chain must be non-null at that
                // moment. Example: user id 42 with basic name PerUser.Sym3v3 gives the key
                // U42-PerUser.Sym3v3.
                get { return string.Format("U{0}-{1}", AppRuntime.User.Entity.Battle.User.UserId, m_basicName); }
            }
        }

        /// <summary>
        /// 对于一台设备生效的设置
        /// </summary>
        public class DeviceGroup
        {
            /// <summary>
            /// 显卡等级
            /// 这个属性其实并不适合存放在Player里，暂时放在这里
            /// </summary>
            public readonly IntItem Rank = new IntItem("Device.Rank", -1);

            /// <summary>
            /// Device keys carry no user prefix, so every player on the device shares these values.
            /// </summary>
            public readonly StringItem FeaturesHash = new StringItem("Device.FeaturesHash", string.Empty);

            public readonly BoolItem ReportDeviceInfo = new BoolItem("Device.ReportDeviceInfo", true);
        }

        /// <summary>
        /// 使用相同的登陆设备生效的设置
        /// </summary>
        public class LoginGroup
        {
            /// <summary>
            /// 首次进入游戏
            /// </summary>
            public readonly BoolItem FirstPlay = new BoolItem("Login.FirstPlay", true);

            /// <summary>
            /// Login keys are plain constants too, shared by every account that signs in on this
            /// device.
            /// </summary>
            public readonly StringItem BattleServer = new StringItem("Login.BattleServer", string.Empty);

            /// <summary>
            /// 角色名称
            /// </summary>
            public readonly StringItem PlayerName = new StringItem("Login.PlayerName", string.Empty);

            /// <summary>
            /// 选择角色猫族
            /// </summary>
            public readonly BoolItem IsCat = new BoolItem("Login.IsCat", false);

            public readonly StringItem LoginServer = new StringItem("Login.LoginServer", string.Empty);
            
            public readonly StringItem LoginName = new StringItem("Login.LoginName", string.Empty);
        }

        public class AudioGroup
        {
            /// <summary>
            /// Volumes default to 100 when never set; this code does not check their range.
            /// </summary>
            public readonly IntItem MusicVolume = new IntItem("Audio.MusicVolume", 100);
            public readonly IntItem SfxVolume = new IntItem("Audio.SfxVolume", 100);
        }

        /// <summary>
        /// 与玩家关联的配置是针对于特定设备而言，而不是针对于用户,
        /// 如果针对用户本身将会增加客户端和服务端交互的复杂度
        /// </summary>
        public class PerUserGroup
        {
            //问卷调查
            public readonly BoolItem FirstTimeQuestionnaire = new BoolItem(new PerUserKey("PerUser.FirstTimeQuestionnaire"), true);
            //主界面3v3提示
            public readonly BoolItem FirstShow3v3Guide = new BoolItem(new PerUserKey("PerUser.FirstShow3v3Guide"), true);
            //练习赛模式界面纪录上次选择
            public readonly StringItem TrainingSelectedMap = new StringItem(new PerUserKey("PerUser.TrainingSelectedMap"), string.Empty);
            
            /// <summary>
            /// RedPoint takes a prefix rather than a key and wraps each key it derives in
            /// PerUserKey itself.
            /// </summary>
            public readonly RedPoint MapsRedPoint = new RedPoint("PerUser.MapList");
            public readonly RedPoint ItemsRedPoint = new RedPoint("PerUser.ItemList");
            public readonly RedPoint CharacterRedPoint = new RedPoint("PerUser.CharacterList");

            public readonly BoolItem LadderTournament = new BoolItem(new PerUserKey("PerUser.LadderTournament"), false);
            public readonly BoolItem Sym3v3 = new BoolItem(new PerUserKey("PerUser.Sym3v3"), false);
            public readonly RedPoint RuneRedPoint = new RedPoint("PerUser.Rune");
        }

        public class RedPoint
        {
            private string m_prefix;
            /// <summary>
            /// Caches one item per full key so repeated lookups reuse the same BoolItem. The cache
            /// holds no values, which are still read from PlayerPrefs.
            /// </summary>
            private Dictionary<string, BoolItem> m_redPoints = new Dictionary<string, BoolItem>();

            public RedPoint(string prefix)
            {
                m_prefix = prefix;
            }

            public bool HasClicked(string name)
            {
                // Example: prefix PerUser.MapList and name Desert give
                // RedPoint.PerUser.MapList.Desert, stored for user 42 as
                // U42-RedPoint.PerUser.MapList.Desert.
                string key = string.Format("RedPoint.{0}.{1}", m_prefix, name);
                BoolItem value;
                if (! m_redPoints.TryGetValue(key, out value))
                {
                    value = new BoolItem(new PerUserKey(key));
                    m_redPoints.Add(key, value);
                }

                // Entries never clicked default to false; the BoolItem converts implicitly to
                // bool.
                return value;
            }

            public void SetClicked(string name)
            {
                string key = string.Format("RedPoint.{0}.{1}", m_prefix, name);
                BoolItem value;
                if (!m_redPoints.TryGetValue(key, out value))
                {
                    value = new BoolItem(new PerUserKey(key));
                    m_redPoints.Add(key, value);
                }

                // Only sets true; nothing in this class clears a red point.
                value.Value = true;
            }
        }

        public class MiscGroup
        {
            public readonly IntItem LoadingTipsIndex = new IntItem("Misc.LoadingTipsIndex", 0);
            public readonly BoolItem BarrageEnabled = new BoolItem("Misc.BarrageEnabled", false);
        }
    }


}
