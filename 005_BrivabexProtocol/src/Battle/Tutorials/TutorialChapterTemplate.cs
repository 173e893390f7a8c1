/*
 * Describes a tutorial chapter as configuration data and turns it into the BattleSceneSettings
 * that start the tutorial battle. Validate checks the fields that must be set, and the nested
 * AIPlayerTemplate arrays describe AI teammates and enemies by character template and AI agent
 * template. CreateBattleSceneSettings looks up the gameplay and room in DataConfig.Battle and
 * fills the scene settings from the chapter. It then builds the player list with the local player
 * first, followed by friends and then enemies.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.Tutorials
{
    /// <summary>
    /// 教学章节模板。TutorialChapterTemplate 不要修改已有元素的结构，只应该尾部添加新的元素
    /// </summary>
    [FbMessage, ProtoMessage]
    public class TutorialChapterTemplate : DataConfig.IConfigElement<uint>, DataConfig.IConfg
    {
        [FbField(1), ProtoField(1), XmlAttribute] public uint Id { get; set; }
        [FbField(2), ProtoField(2), XmlAttribute] public BattleGameplay BattleGameplay = BattleGameplay.Cheese;
        [FbField(3), ProtoField(3), XmlAttribute] public BattleRoomSize BattleRoomSize = BattleRoomSize.Small;
        [FbField(4), ProtoField(4), XmlAttribute] public string Scene;              // 场景
        [FbField(5), ProtoField(5), XmlAttribute] public string ControllerTypeName; // 控制器类名
        [FbField(6), ProtoField(6), XmlAttribute] public uint GameTotalDuration = 120000; // 游戏总时长
        [FbField(7), ProtoField(7), XmlAttribute] public float SkillCostDiscountRate = 0.5f; // 技能成本的折扣率
        [FbField(8, Rule = FbFieldRule.Repeated), ProtoField(8, Rule = ProtoFieldRule.Repeated), XmlElement("Team")] public TeamSettings[] Teams; // 队伍
        [FbField(11), ProtoField(11), XmlAttribute] public BattleTeamId BattleTeamId; // 玩家所在的队伍
        [FbField(12), ProtoField(12), XmlAttribute] public string CharacterTemplateId; // 玩家的默认姿态的角色
        [FbField(13), ProtoField(13), XmlAttribute] public CharacterRole CharacterRole; // 玩家的角色类型
        [FbField(14), ProtoField(14), XmlAttribute] public uint PlayerLevel = 1; // 玩家等级
        [FbField(15, Rule = FbFieldRule.Repeated), ProtoField(15, Rule = ProtoFieldRule.Repeated), XmlElement("Friend")] public AIPlayerTemplate[] FriendPlayers; // 当菜队友
        [FbField(16, Rule = FbFieldRule.Repeated), ProtoField(16, Rule = ProtoFieldRule.Repeated), XmlElement("Enemy")] public AIPlayerTemplate[] EnemyPlayers; // 当菜敌人

        void DataConfig.IConfg.Validate()
        {
            Scene.ValidateNotEmpty("场景");
            ControllerTypeName.ValidateNotEmpty("控制器类名");
            GameTotalDuration.ValidateNotZero("游戏总时长");
            // The AI and team arrays are optional: each is checked only when it has at least one
            // element, so null or empty arrays pass.
            if (FriendPlayers?.Length > 0) FriendPlayers.ValidateNotEmpty("AI 队友");
            if (EnemyPlayers?.Length > 0) EnemyPlayers.ValidateNotEmpty("AI 敌人");
            if (Teams?.Length > 0) Teams.ValidateNotEmpty("队伍");
        }

        public BattleSceneSettings CreateBattleSceneSettings(ulong userId, string userDisplayName, PlayerSettings localPlayerSettings = null)
        {
            // Both lookups must succeed; a gameplay or a room that is missing from the battle
            // configuration throws ArgumentNullException naming that local.
            var gameplay = DataConfig.Battle.FindGameplay(BattleGameplay);
            if (gameplay == null)
                throw new System.ArgumentNullException(nameof(gameplay));

            var room = gameplay.FindRoom(BattleRoomSize);
            if (room == null)
                throw new System.ArgumentNullException(nameof(room));

            // The fixed seed 0 means the random sequence handed to GetRandomName is the same on
            // every call.
            var random = new System.Random(0);
            // The chapter's Teams array is assigned by reference, so the scene settings and the
            // template share one array. Character selection time is zero and the countdown does
            // not start automatically.
            var battleSceneSettings = new BattleSceneSettings
            {
                BattleEntry = BattleEntry.Tutorial,
                BattleGameplay = BattleGameplay,
                BattleRoomSize = BattleRoomSize,
                SceneName = Scene,
                TutorialChapterId = Id,
                EnableCharacterAI = true,
                GameTotalDuration = GameTotalDuration,
                ChooseCharacterDuration = 0,
                AutoStartCountdown = false,
                Teams = Teams,
            };

            // TotalPlayerCount only sets the initial capacity; the list still grows if the chapter
            // lists more players than the room holds.
            var players = new List<PlayerSettings>((int)room.TotalPlayerCount);

            // A caller-supplied local player is changed in place, with its default character,
            // level and team overwritten from the chapter. Otherwise a new non-AI player is
            // created with the "Default" AI agent template id.
            if (localPlayerSettings != null)
            {
                localPlayerSettings.DefaultCharacterTemplateId = CharacterTemplateId;
                localPlayerSettings.Level = PlayerLevel;
                localPlayerSettings.TeamId = BattleTeamId;
            }
            else
            {
                localPlayerSettings = PlayerSettings.CreateWithAllCharacters(BattleTeamId,
                    userId, userDisplayName,
                    PlayerLevel,
                    CharacterTemplateId,
                    "Default",
                    isAI: false);
            }

            players.Add(localPlayerSettings);

            // AI players get user ids counting up from userId + 1, friends first and then enemies;
            // for example, userId 1000 with two friends and one enemy yields 1001, 1002 and 1003.
            var userIdOffset = 1ul;
            if (FriendPlayers?.Length > 0)
            {
                foreach (var friend in FriendPlayers)
                {
                    var displayName = DataConfig.RandomAINames.GetRandomName(random);

                    // Friends join the local player's team and use its level, which equals
                    // PlayerLevel in both branches above.
                    players.Add(PlayerSettings.CreateWithAllCharacters(BattleTeamId, userId + userIdOffset++,
                        displayName,
                        localPlayerSettings.Level,
                        friend.CharacterTemplateId,
                        friend.AIAgentTemplateId,
                        isAI: true));
                }
            }

            if (EnemyPlayers?.Length > 0)
            {
                foreach (var enemy in EnemyPlayers)
                {
                    // Enemies go to the room's first team unless that is the player's team, in
                    // which case they go to the second. The room therefore needs at least two
                    // teams when the player is on the first one.
                    var teamId = room.Teams[0].Id != BattleTeamId ? room.Teams[0].Id : room.Teams[1].Id;
                    var displayName = DataConfig.RandomAINames.GetRandomName(random);

                    players.Add(PlayerSettings.CreateWithAllCharacters(teamId, userId + userIdOffset++,
                        displayName,
                        localPlayerSettings.Level,
                        enemy.CharacterTemplateId,
                        enemy.AIAgentTemplateId,
                        isAI: true));
                }
            }

            battleSceneSettings.Players = players.ToArray();
            return battleSceneSettings;
        }

        /// <summary>
        /// AI 玩家模板
        /// </summary>
        [FbMessage, ProtoMessage]
        public class AIPlayerTemplate : DataConfig.IConfg
        {
            [FbField(1), ProtoField(1), XmlAttribute] public string CharacterTemplateId;
            /// <summary>
            /// Defaults to "Default" when it is not set, but Validate still rejects an explicitly
            /// empty value.
            /// </summary>
            [FbField(2), ProtoField(2), XmlAttribute] public string AIAgentTemplateId = "Default";

            public void Validate()
            {
                CharacterTemplateId.ValidateNotEmpty("角色模板 ID");
                AIAgentTemplateId.ValidateNotEmpty("AI 模板 ID");
            }
        }
    }
}
