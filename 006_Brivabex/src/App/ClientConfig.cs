using Brivabex.Bundles;
using Brivabex.Platforms;
using Brivabex.Protocol.Battle;
using Brivabex.UI;
using System;
using System.Linq;
using UnityEngine;

namespace Brivabex.App
{
    [CreateAssetMenu]
    public class ClientConfig : ScriptableObject
    {
        [Serializable]
        public class TeamColor
        {
            public BattleTeamId Id;
            public Color DefaultUIColor = Color.white;
        }

        [Serializable]
        public class CharacterAtlas
        {
            public string Name;
            public string[] Characters;
        }

        #region UI

        [Header("UI")]
        public string DefaultBattleLayoutJson;
        public TeamColor[] TeamColors;
        public bool EnableGuide;
        public bool EnablePredefinedBattle;
        public Color DefaultCatUIColor = Color.red;
        public Color DefaultMouseUIColor = Color.cyan;
        [SerializeField]
        string m_currencyIconPath = "UI/Packing/Icons/Currencies/{0}.png";
        [SerializeField]
        string m_itemsIconPath = "UI/Packing/Icons/Items/{0}.png";
        [SerializeField]
        string m_treasureIconPath = "UI/TreasureChestIcons/{0}.png";
        [SerializeField]
        string m_runesIconPath = "UI/Packing/Icons/Runes/{0}.png";

        public string DefaultCatUIColorString { get; private set; }
        public string DefaultMouseUIColorString { get; private set; }

        internal AssetRef<Sprite> LoadItemSprite(string itemId)
        {
            return Load<Sprite>(string.Format(m_itemsIconPath, itemId));
        }
        internal AssetRef<Sprite> LoadCurrencySprite(string currencyType)
        {
            return Load<Sprite>(string.Format(m_currencyIconPath, currencyType));
        }
        internal AssetRef<Sprite> LoadTreasureSprite(string treasureId)
        {
            return Load<Sprite>(string.Format(m_treasureIconPath, treasureId));
        }

        internal AssetRef<Sprite> LoadRuneSprite(string runeId)
        {
            return Load<Sprite>(string.Format(m_runesIconPath, runeId));
        }

        AssetRef<T> Load<T>(string path) where T : UnityEngine.Object
        {
            AssetRef<T> ar;
            try
            {
                ar = AppRuntime.AssetDepot.Load<T>(path);
            }
            catch
            {
                ar = null;
                Debug.LogWarningFormat("Can't find the sprite: '{0}'", path);
            }
            return ar;
        }

        public Color GetTeamDefaultUIColor(BattleTeamId id)
        {
            return this.TeamColors.First(t => t.Id == id).DefaultUIColor;
        }

        public string GetTeamDefaultUIColorString(BattleTeamId id)
        {
            return ColorUtility.ToHtmlStringRGB(this.GetTeamDefaultUIColor(id)) + "ff";
        }

        #endregion

        #region Character Atlases

        [Header("CharacterAtlas")]
        [SerializeField]
        CharacterAtlas[] m_characterAtlases;

        public System.Collections.Generic.IEnumerable<CharacterAtlas> CharacterAtlases { get { return m_characterAtlases; } }

        public string GetCharacterAtlasName(string characterTemplateId)
        {
            var atlas = m_characterAtlases.First(a => a.Characters.Contains(characterTemplateId));
            return atlas.Name;
        }

        #endregion

        #region Connection

        [Header("Connection")]
        [Range(0, 60)] public uint ConnectionTimeoutSeconds = 30;
        [Range(0, 60)] public uint DisconnectionTimeoutSeconds = 10;
        [Range(0, 60)] public uint RequestTimeoutSeconds = 30;
        [Range(0, 60)] public uint PollingRequestTimeoutSeconds = 30;
        [Range(0, 32768)] public uint ReceiveBufferSize = 16 * 1024;
        [Range(0, 32768)] public uint SendBufferSize = 16 * 1024;
        [Range(0, 32768)] public uint SocketReceiveBufferSize = 8 * 1024;
        [Range(0, 32768)] public uint SocketSendBufferSize = 8 * 1024;


        #endregion

        #region Device Rank

        public DeviceRankConfig DeviceRank_High;
        public DeviceRankConfig DeviceRank_Middle;
        public DeviceRankConfig DeviceRank_Low;

        internal DeviceRankConfig GetDeviceRankConfig(DeviceRank rank)
        {
            switch (rank)
            {
                case DeviceRank.High:
                    return this.DeviceRank_High;

                case DeviceRank.Middle:
                    return this.DeviceRank_Middle;

                case DeviceRank.Low:
                    return this.DeviceRank_Low;

                default:
                    throw new ArgumentException(rank.ToString(), "rank");
            }
        }

        public string GetDeviceFeaturesHash()
        {
            var hash = this.DeviceRank_High.GetFeaturesHash()
                + this.DeviceRank_Middle.GetFeaturesHash()
                + this.DeviceRank_Low.GetFeaturesHash();

            return hash;
        }

        public int HighRankMemorySize
        {
            get
            {
#if UNITY_ANDROID
                return HighRankMemorySize_Android;
#else
                return HighRankMemorySize_Ios;
#endif
            }
        }

        #endregion

        #region Giant Channel

        [Header("Giant channel")]
        public string GiantChannelGameId = "YOUR_GAME_ID";
        public string GiantChannelGameName = "猫和老鼠";

        #endregion

        #region Tencent Channel

        [Header("Tencent channel")]
        public string CommunityUrl = "http://community.example";
        public string QQGameCenterUrl = "http://gamecenter.qq.com/gcjump?appid=YOUR_APP_ID&pf=invite&plat=qq&from={0}&ADTAG={1}&originuin={2}&gamedata={3}&platformdata={4}";

        #endregion

        #region Dev Channel

        [Header("Dev channel")]
        public string DevChannelUidPostfix = String.Empty;

        #endregion

        public bool EnableBattleDebug = true;

        #region Version

        [Header("Version")]
        public string UpdateUrl;
        public string DefaultAppSourceUrl = "http://www.publisher.example";

        #endregion

        #region Audio

        [Header("Audio")]
        public AudioRolloffMode AudioSourceRolloffMode = AudioRolloffMode.Linear;
        public float AudioSourceRolloffMinDistance = 0.5f;
        public float AudioSourceRolloffMaxDistance = 5f;
        public string GVoiceID = "YOUR_GVOICE_ID";
        public string GVoiceKey = "YOUR_GVOICE_KEY";
        public string GVoiceServerAddress = "udp://cn.voice.gcloudcs.com:10001";
        public int GVoiceBitRate = 16000;

        #endregion


        [Header("Device Ranking")]
        public int HighRankMemorySize_Android = 2 * 1024;
        public int HighRankMemorySize_Ios = 1024;

        [Header("Rankings")]
        public float TodayMvpUpdateCD = 60;

        public void Initialize()
        {
            this.DefaultCatUIColorString = ColorUtility.ToHtmlStringRGB(this.DefaultCatUIColor) + "ff";
            this.DefaultMouseUIColorString = ColorUtility.ToHtmlStringRGB(this.DefaultMouseUIColor) + "ff";
        }
    }
}
