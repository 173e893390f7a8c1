/*
 * Holds the game-wide player settings, which are read from XML attributes and elements and carried
 * in two binary forms keyed by the ProtoField/FbField numbers. Nested config types cover scene
 * unlock levels and scripted newbie battles against AI. Validate must run on the root and on each
 * newbie battle entry before lookups: it checks required sections and fills in derived state
 * (NewbieBattlesConfig.TotalCount, NewbieBattle's AI selector). A newbie stage is chosen by how
 * many battles have been played, then CreateBattleSceneSettings fills a small Cheese room with the
 * local player and AI players.
 */
using System;
using System.Linq;
using Brivabex.Protocol.Utils;
using FastBuff;
using static Brivabex.Protocol.DataConfig;
using ProtoSharp;
using Brivabex.Protocol.Battle;
using Random = System.Random;
using Brivabex.Protocol.Battle.AI;
using System.Xml.Serialization;
using System.Xml;

namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// The ProtoField/FbField numbers identify each member in serialized data and do not follow
    /// declaration order (15 sits between 9 and 12, and 31 follows 32), so renumbering or reusing
    /// one changes the wire format.
    /// </summary>
    [ProtoMessage, FbMessage]
    public sealed class UserConfig : IConfg
    {
        /// <summary>
        /// 玩家名称最大长度
        /// </summary>
        [ProtoField(1),FbField(1), XmlAttribute]        
        public uint MaxPlayerNameLength = 12;

        /// <summary>
        /// 玩家签名最大长度
        /// </summary>
        [ProtoField(10),FbField(10), XmlAttribute]        
        public uint MaxSignatureLength = 20;

        /// <summary>
        /// 查询玩家信息时最大同时查询的玩家数量
        /// </summary>
        [ProtoField(11),FbField(11), XmlAttribute]        
        public uint MaxQueryUserCount = 10;

        /// <summary>
        /// 有的货币用途
        /// </summary>
        [ProtoField(4),FbField(4)]        
        public CurrencyList Currencies;

        /// <summary>
        /// 排名算法
        /// </summary>
        [ProtoField(6),FbField(6)]        
        public Protocol.Rankings.RankingsConfig Rankings;

        /// <summary>
        /// 升级需要经验
        /// </summary>
        [ProtoField(7),FbField(7)]        
        public LevelUpExps LevelUpExps;

        /// <summary>
        /// 聊天配置
        /// </summary>
        [ProtoField(8),FbField(8)]        
        public ChatConfig Chat;

        /// <summary>
        /// 对象存储配置
        /// </summary>
        [ProtoField(9),FbField(9)]        
        public Protocol.ObjectStorage.ObjectStorageConfig ObjectStorage;

        /// <summary>
        /// 设置时区偏移（以小时为单位），缺省是东8区
        /// </summary>
        [ProtoField(15),FbField(15),XmlAttribute]        
        public int TimeZoneOffset = 8;

        /// <summary>
        /// 大厅配置
        /// </summary>
        [ProtoField(12),FbField(12)]
        public Protocol.Lobbies.LobbyConfig Lobby;

        /// <summary>
        /// 排位赛配置
        /// </summary>
        [ProtoField(13),FbField(13)]
        public LadderTournamentConfig LadderTournament;

        /// <summary>
        /// 签到奖励
        /// </summary>
        [ProtoField(14),FbField(14)]
        public SignInConfigContainer SignIn;
        
        /// <summary>
        /// 每日任务
        /// </summary>
        [ProtoField(16),FbField(16)]
        public MissionConfig Missions;
        
        /// <summary>
        /// 最大关注数量
        /// </summary>
        [ProtoField(17),FbField(17),XmlAttribute]        
        public uint MaxFollowingCount = 100;

        /// <summary>
        /// 最近几场战斗的好友数量
        /// </summary>
        [ProtoField(18),FbField(18),XmlAttribute]        
        public uint RecentTeamFriendCount = 30;

        /// <summary>
        /// 系统头像Ids
        /// </summary>
        [ProtoField(19), FbField(19), XmlAttribute]
        public string[] SystemIconIds;

        /// <summary>
        /// 在线超时时间具体时间长度
        /// </summary>
        [XmlIgnore]        
        public TimeSpan OnlineTimeout { get; private set; } = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Exposes OnlineTimeout as text so the XML attribute "OnlineTimeout" and field 21 carry a
        /// string, for example "00:05:00" for the five-minute default; because OnlineTimeout has a
        /// private setter, this setter is the only way to change it from outside the class.
        /// </summary>
        [ProtoField(21),FbField(21), XmlAttribute("OnlineTimeout")]        
        public string OnlineTimeoutString
        {
            get { return OnlineTimeout.ToString(); }
            // TimeSpan.Parse throws on malformed text, so a bad attribute fails during
            // deserialization instead of leaving the default in place.
            set { OnlineTimeout = TimeSpan.Parse(value); }
        }

        /// <summary>
        /// 在线心跳间隔的具体时间长度
        /// </summary>
        [XmlIgnore]        
        public TimeSpan OnlineHeartbeatInterval { get; private set; } = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Works the same way as OnlineTimeoutString, for OnlineHeartbeatInterval, through field
        /// 22; the default round-trips as "00:01:00".
        /// </summary>
        [ProtoField(22),FbField(22), XmlAttribute("OnlineHeartbeatInterval")]        
        public string OnlineHeartbeatIntervalString
        {
            get { return OnlineHeartbeatInterval.ToString(); }
            set { OnlineHeartbeatInterval = TimeSpan.Parse(value); }
        }

        /// <summary>
        /// 场景解锁配置
        /// </summary>
        [ProtoField(23),FbField(23),XmlArrayItem("Scene")]        
        public SceneUnlockConfig[] SceneUnlock;

        /// <summary>
        /// 最近几盘的胜率
        /// </summary>
        [ProtoField(24),FbField(24), XmlAttribute]
        public uint RecentWinRateCount = 10;

        /// <summary>
        /// 单机配置
        /// </summary>
        [ProtoField(25),FbField(25)]
        public NewbieBattlesConfig NewbieBattles;

        /// <summary>
        /// GM相关配置
        /// </summary>
        [ProtoField(27),FbField(27)]
        public GmConfig Gm = new GmConfig();

        /// <summary>
        /// 开启RootVersion版本检查
        /// </summary>
        [ProtoField(28),FbField(28), XmlAttribute]        
        public bool EnableRootVersionCheck = true;

        /// <summary>
        /// RootVersion地址
        /// </summary>
        [ProtoField(29),FbField(29), XmlAttribute]        
        public string RootVersionUrl = "http://203.0.113.10:9000/cdn/RootVersions.json";

        /// <summary>
        /// 热更新根目录Json清单刷新间隔时间
        /// </summary>
        [ProtoField(30),FbField(30), XmlAttribute]        
        public uint ReloadRootVersionJsonIntervalMinutes = 5;

        /// <summary>
        /// 大区Id
        /// </summary>
        [ProtoField(32),FbField(32), XmlAttribute]        
        public uint ZoneId = 1;

        /// <summary>
        /// 测试时使用腾讯测试用户登录
        /// </summary>
        [ProtoField(31),FbField(31), XmlAttribute]        
        public bool IsTencentTestLogin;

        /// <summary>
        /// Validate requires this section to be present.
        /// </summary>
        [ProtoField(33),FbField(33)]
        public RuneConfig Runes;


        [ProtoField(34),FbField(34), XmlAttribute]
        public bool SkipTencentMTP = false;

        /// <summary>
        /// Validate does not check this value or the two cache settings below, so zero is accepted
        /// for them.
        /// </summary>
        [ProtoField(35), FbField(35), XmlAttribute]
        public uint EventCacheExpirationMinutes = 86400;

        [ProtoField(36), FbField(36), XmlAttribute]
        public uint MaxEventCacheSize = 10;

        [ProtoField(37), FbField(37), XmlAttribute]
        public uint UserViewCacheExpiration = 1440;

        /// <summary>
        /// An explicit interface implementation, so it can only be called through an IConfg
        /// reference. It rejects zero limits, null sections and empty arrays. The first failing
        /// check determines which error is reported. TimeZoneOffset, the root-version settings and
        /// the cache settings are not checked.
        /// </summary>
        void IConfg.Validate()
        {
            MaxPlayerNameLength.ValidateNotZero("玩家名称最大长度");
            Currencies.ValidateNotNull("货币");
            Rankings.ValidateNotNull("排名");
            LevelUpExps.ValidateNotNull("玩家等级");
            Chat.ValidateNotNull("聊天");
            ObjectStorage.ValidateNotNull("对象存储");
            MaxSignatureLength.ValidateNotZero("玩家签名最大长度");
            MaxQueryUserCount.ValidateNotZero("最大查询的用户数量");
            Lobby.ValidateNotNull("大厅");
            LadderTournament.ValidateNotNull("排位算");
            SignIn.ValidateNotNull("签到奖励");
            Missions.ValidateNotNull("每日任务");
            MaxFollowingCount.ValidateNotZero("最大关注数量");
            RecentTeamFriendCount.ValidateNotZero("最近战斗过的好友数量");
            SystemIconIds.ValidateNotEmpty("系统头像");
            SceneUnlock.ValidateNotEmpty("场景解锁");
            RecentWinRateCount.ValidateNotZero("最近几盘的胜率");
            NewbieBattles.ValidateNotNull("单机体验配置");
            Gm.ValidateNotNull("GM");
            ZoneId.ValidateNotZero("大区");
            Runes.ValidateNotNull("符文");
        }

        /// <summary>
        /// Searches SceneUnlock linearly with an exact, case-sensitive name match. A scene with no
        /// entry yields 0, so callers cannot tell an unlisted scene from one that needs no level.
        /// </summary>
        public uint GetSceneUnlockLevel(string scene)
        {
            var config = Array.Find(SceneUnlock, s => s.Name == scene);
            return config?.UnlockLevel ?? 0;
        }

        /// <summary>
        /// Maps one scene name to the player level required to unlock it.
        /// </summary>
        [ProtoMessage, FbMessage]
        public class SceneUnlockConfig : IConfg
        {
            /// <summary>
            /// 名称
            /// </summary>
            [ProtoField(1),FbField(1), XmlAttribute]            
            public string Name;

            /// <summary>
            /// 解锁等级
            /// </summary>
            [ProtoField(2),FbField(2), XmlAttribute]            
            public uint UnlockLevel;

            /// <summary>
            /// Both fields are required, so a listed scene never has an unlock level of 0.
            /// </summary>
            void IConfg.Validate()
            {
                Name.ValidateNotEmpty("场景名称");
                UnlockLevel.ValidateNotZero("解锁等级");
            }
        }

        /// <summary>
        /// An ordered list of newbie stages, where each stage covers Count consecutive battles.
        /// </summary>
        [ProtoMessage, FbMessage]
        public class NewbieBattlesConfig : IConfg
        {
            [ProtoField(1),FbField(1), XmlElement("Battle")]            
            public NewbieBattle[] Battles;

            /// <summary>
            /// Besides checking that Battles is not empty, this sets TotalCount; the uint counts
            /// are summed as long and cast back, so TotalCount stays 0 until Validate runs.
            /// </summary>
            public void Validate()
            {
                Battles.ValidateNotEmpty("单机比赛配置");
                TotalCount = (uint)(Battles.Sum(b => b.Count));
            }

            /// <summary>
            /// battleCount is the number of battles already played. The counts are accumulated in
            /// order until the running sum passes it. With counts 3 and 5, battleCount 0 to 2
            /// returns the first stage; for 3 the sum goes 3 (not above 3) and then 8, which
            /// returns the second stage; 8 or more returns null.
            /// </summary>
            internal NewbieBattle FindBattle(uint battleCount)
            {
                uint sum = 0;
                foreach (var b in Battles)
                {
                    sum += b.Count;
                    if (sum > battleCount) return b;
                }
                return null;
            }

            /// <summary>
            /// The number of battles covered before FindBattle starts returning null.
            /// </summary>
            public uint TotalCount { get; private set; }
        }

        /// <summary>
        /// One newbie stage: the character and scene pools plus the AI names used to fill the room.
        /// </summary>
        [ProtoMessage, FbMessage]
        public class NewbieBattle : IConfg
        {
            [ProtoField(1),FbField(1), XmlAttribute]            
            public uint Count;

            [ProtoField(2),FbField(2), XmlAttribute]            
            public string[] Mice;

            [ProtoField(3),FbField(3), XmlAttribute]            
            public string[] Cats;

            [ProtoField(4),FbField(4), XmlAttribute]            
            public string[] MouseAIs;

            [ProtoField(5),FbField(5), XmlAttribute]            
            public string[] CatAIs;

            [ProtoField(6),FbField(6), XmlAttribute]            
            public string[] Scenes;

            /// <summary>
            /// Built in Validate from CatAIs and MouseAIs, so it is null until Validate has run.
            /// </summary>
            private AISelector m_aiSelector;

            /// <summary>
            /// Passed to the selector's win-rate calculation for each AI slot; defaults to 1.
            /// </summary>
            [ProtoField(7),FbField(7), XmlAttribute]            
            public float ExpectWinRate = 1f;

            public void Validate()
            {
                Count.ValidateNotZero("比赛次数");
                Mice.ValidateNotEmpty("比赛的老鼠");
                // Fewer than three mouse characters fails validation, even though ValidateNotEmpty
                // above would accept one or two.
                if (Mice.Length < 3) throw new ValidationException("老鼠的数量必须 > 3");
                Cats.ValidateNotEmpty("比赛的猫");
                MouseAIs.ValidateNotEmpty("老鼠的AI");
                CatAIs.ValidateNotEmpty("猫的AI");
                Scenes.ValidateNotEmpty("可选的场景");

                // Building the selector here means CreateBattleSceneSettings depends on Validate
                // having been called first.
                m_aiSelector = new AISelector(CatAIs, MouseAIs);
            }

            /// <summary>
            /// Uses the Cheese gameplay's small room: slot 0 is the local player and every later
            /// slot gets an AI player. A new Random is created on each call, so the scene, the
            /// names and the character picks vary between calls.
            /// </summary>
            internal BattleSceneSettings CreateBattleSceneSettings(PlayerSettings localPlayerSettings, float playerWinRate, bool isCat)
            {
                var rnd = new Random();
                var gameplay = DataConfig.Battle.FindGameplay(BattleGameplay.Cheese);
                var room = gameplay.FindRoom(BattleRoomSize.Small);


                var settings = new BattleSceneSettings {
                    BattleEntry = BattleEntry.FreestyleMatch,
                    BattleGameplay = BattleGameplay.Cheese,
                    BattleRoomSize = room.Size,
                    BattleFlags = BattleFlags.NewbieBattle,
                    SceneName = Scenes[rnd.Next(Scenes.Length)],
                    EnableCharacterAI = true,
                    Players = new PlayerSettings[room.TotalPlayerCount], 
                };

                settings.Players[0] = localPlayerSettings;

                // These are working copies, so each picked character is removed for this battle
                // only and the configured arrays stay unchanged.
                var cat = Cats.ToList();
                var mouse = Mice.ToList();

                for (uint i = 1; i < room.TotalPlayerCount; i++)
                {
                    // Despite the variable name, this marks cat slots. Suppose a room has 5
                    // players and 1 cat. When isCat is true, i < 1 is never true, so slots 1 to 4
                    // are mice and the local player is the only cat. When isCat is false, slot 1
                    // (1 <= 1) is the cat and slots 2 to 4 are mice.
                    var isMyTeam = isCat ? i < room.TotalCatCount : i <= room.TotalCatCount;
                    var aiPlayerName = DataConfig.RandomAINames.GetRandomName(rnd);
                    // The first argument is true when this slot's team is the opposite of the
                    // local player's team.
                    var winRate = m_aiSelector.CalculateWinRate(isCat != isMyTeam, playerWinRate, ExpectWinRate);

                    PlayerSettings aiSettings = null;
                    if (isMyTeam)
                    {
                        var idx = rnd.Next(cat.Count);
                        var name = m_aiSelector.Select(true, winRate);
                        var team = BattleTeamId.Cat;
                        // The AI id is the local UserId plus the slot index, which keeps ids
                        // distinct within one battle; the AI also copies the local player's level.
                        // The pool is passed before the chosen character is removed.
                        aiSettings = PlayerSettings.CreateWithAllCharacters(team, localPlayerSettings.UserId + i, aiPlayerName, localPlayerSettings.Level, cat[idx], name, true, rnd, cat);
                        cat.RemoveAt(idx);
                    }
                    else
                    {
                        var idx = rnd.Next(mouse.Count);
                        var name = m_aiSelector.Select(false, winRate);
                        var team = BattleTeamId.Mouse;
                        aiSettings = PlayerSettings.CreateWithAllCharacters(team, localPlayerSettings.UserId + i, aiPlayerName, localPlayerSettings.Level, mouse[idx], name, true, rnd, mouse);
                        // Removing the pick keeps the same mouse character from going to two AI
                        // players in one battle.
                        mouse.RemoveAt(idx);
                    }

                    settings.Players[i] = aiSettings;
                }

                return settings;
            }
        }
    }
}
