/*
 * Holds the battle tuning values (durations, speeds, radii, tolerances, caps, and buff or skill
 * template ids) as one message marked for the ProtoSharp and FastBuff serializers and for
 * XmlSerializer, with a default for most scalar fields. Validate, reached only through the IConfg
 * interface, checks a chosen subset of these values. The nested types hold quick-chat message sets
 * and two weighted-choice tables: pickable items filtered by unlock level, and cheese counts drawn
 * by a cumulative weight walk. Several nested Validate methods also compute state that later calls
 * read (Messages, UnlockLevel, m_weight), so validation must run before those values are used.
 */
using ProtoSharp;
using FastBuff;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using System.Runtime.CompilerServices;
using Brivabex.Protocol.Battle.Tutorials;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Each serialized field carries the same number in ProtoField and FbField, and the numbers
    /// skip values, so a new field needs a number that is unused in both attributes. Scalar fields
    /// are XML attributes. Nested lists without XmlAttribute are written as child elements.
    /// </summary>
    [ProtoMessage, FbMessage]
    public sealed class BattleConfig : IConfg
    {
        /// <summary>
        /// Checks run in the listed order, and each one receives the value together with a label
        /// naming the setting. Fields left out here are accepted at any value. These include
        /// CheeseDecelertion, the ice-floor offsets (whose defaults are negative), the bounce
        /// coefficients and the Max… caps.
        /// </summary>
        void IConfg.Validate()
        {
            // The uint durations and counts mostly use ValidateNotZero, the floats mostly use
            // ValidateGreaterThanZero, ids and arrays use ValidateNotEmpty, and nested list
            // objects use ValidateNotNull.
            GameTotalDuration.ValidateNotZero("游戏总时间（毫秒）");
            MinCharacterMaxSpeed.ValidateGreaterThanZero("角色速度的下限");
            MaxCharacterMaxSpeed.ValidateGreaterThanZero("角色速度的上限");
            BaseCharacterMomentumAcceleration.ValidateGreaterThanZero("角色惯性加速度的起始值");
            MinCharacterMomentumAcceleration.ValidateGreaterThanZero("角色惯性加速度的上限");
            MaxCharacterMomentumAcceleration.ValidateGreaterThanZero("角色惯性加速度的上限");
            CharacterViewRadius.ValidateGreaterThanZero("角色可视半径");
            EnermyWarningRadius.ValidateGreaterThanZero("角色警报半径（在可视半径的基础上叠加）");
            FootprintDistance.ValidateGreaterThanZero("脚印距离");
            // PlayerScores has no default, so config data must supply it or this null check
            // rejects the config.
            PlayerScores.ValidateNotNull("玩家得分项");
            ServerSimulatorDeltaTime.ValidateNotZero("服务器模拟间隔时间（毫秒）");
            PositionErrorTolerance.ValidateGreaterThanZero("预测距离的容差范围");
            RotationAngleErrorTolerance.ValidateGreaterThanZero("预测角度的容差范围");
            PredictionConvergenceTime.ValidateNotZero("预测收敛时间");
            MaxCollisionSolveSteps.ValidateNotZero("移动碰撞处理的最大计算步数");
            CharacterMinSlideMovingAngle.ValidateGreaterThanZero("角色滑行移动的最小角度（角度值）");
            AbortCheeseTransportThrowDistance.ValidateGreaterThanZero("放弃奶酪时，投掷的距离");
            AbortCheeseTransportThrowAngle.ValidateGreaterThanZero("放弃奶酪时，投掷的最大角度（角度值）");
            AttackCooldownDuration.ValidateNotZero("攻击 CD（毫秒）");
            ChooseCharacterDuration.ValidateNotZero("选择角色时间（毫秒）");
            PlayerConnectionDuration.ValidateNotZero("等待玩家连接的时间（毫秒）");
            SpawnPositionAttemptWarningThreshold.ValidateNotZero("生成对象时选择位置警告的阈值");
            AttackCooldownBuffTemplateId.ValidateNotEmpty("攻击 CD Buff ID");
            InvincibleBuffTemplateId.ValidateNotEmpty("无敌 Buff ID");
            PositionRouteSavingInterval.ValidateNotZero("路径点记录间隔时间 (毫秒)");
            PositionRouteExpireTime.ValidateNotZero("路径点过期时间 (毫秒)");
            EventDetectInterval.ValidateNotZero("事件检测间隔的事件 (毫秒)");
            MiniMapVisibleBuffTemplateId.ValidateNotEmpty("小地图可见 Buff ID");
            ClientMoveInputChangeDuration.ValidateNotZero("客户端移动输入的持续时间（毫秒）");
            InputAngleErrorTolerance.ValidateGreaterThanZero("输入角度容差范围");
            InputMagnitudeErrorTolerance.ValidateGreaterThanZero("输入大小容差范围");
            MaxAuthoritativeTimelineDuration.ValidateNotZero("最大服务器时间轴时间");
            MaxPredictiveTimelineDuration.ValidateNotZero("最大客户端时间轴时间");
            ServerReplayFullSyncFrameSaveInterval.ValidateNotZero("服务端录像的完整快照保存间隔（毫秒）");
            CheeseTransportCompletedBuffTime.ValidateNotZero("运送奶酪成功后奖励的Buff持续时间");
            MimicDeathDuration.ValidateNotZero("镜像死亡事件");
            BaseCharacterBounceMaxSpeed.ValidateGreaterThanZero("反弹的基本速度");
            MinCharacterBounceMaxSpeed.ValidateGreaterThanZero("反弹的最小速度");
            MaxCharacterBounceMaxSpeed.ValidateGreaterThanZero("反弹的最大速度");
            TrainingBattleTotalDuration.ValidateNotZero("训练营模式的游戏总时间（毫秒）");
            GameStartCountdownDuration.ValidateNotZero("开始倒计时时间（毫秒）");
            MouseRespawnBuffTemplateId.ValidateNotEmpty("老鼠重生 Buff");
            MouseRespawnBuffDuration.ValidateNotZero("老鼠重生 Buff 持续时间（毫秒）");
            MinCharacterViewRadius.ValidateGreaterThanZero("角色最小可视半径");
            MaxCharacterViewRadius.ValidateGreaterThanZero("角色最大可视半径");
            KnockbackBuffTemplateId.ValidateNotEmpty("击退 Buff");
            InspirationSkillTemplateId.ValidateNotEmpty("鼓舞模板 Id");
            InspirationFriendsBuffTemplateId.ValidateNotEmpty("鼓舞好友 Buff");
            ChooseCharacterCountdownDuration.ValidateNotZero("选择角色倒计时（毫秒）");
            LuckyCloverBuffTemplateId.ValidateNotEmpty("幸运四叶草 Buff");
            SkillPillBuffTemplateId.ValidateNotEmpty("技能药丸 Buff");
            EnergyCookieBuffTemplateId.ValidateNotEmpty("能量饼干 Buff");
            QuickChatCooldownDuration.ValidateNotZero("快速聊天 CD 时间（毫秒）");
            // QuickChatMessageTeams has no default, so an empty or absent team list fails here.
            QuickChatMessageTeams.ValidateNotEmpty("快速聊天消息组");
            PickableItemWeights.ValidateNotNull("权重配置");
            APStandRecoveryDelayDuration.ValidateNotZero("AP 站立恢复的延迟时间（毫秒）");
            RollingBuffTemplateId.ValidateNotEmpty("翻滚 Buff ID");
            GrassHideDelay.ValidateNotZero("进入草丛的延迟时间 ");
            MouseGhostPrepareDuration.ValidateNotZero("进入幽灵模式的准备时间（毫秒）");
            MouseGhostMaxSpeed.ValidateNotZero("进入幽灵模式的速度偏移值");
            MaxPickableEnergyPotionCount.ValidateNotZero("可携带能量瓶数量");
            // Both unhide-buff arrays start out null, so the config must list at least one id for
            // each.
            GrassUnhidableBuffTemplateIds.ValidateNotEmpty("从草丛中显形的 buff");
            Gameplays.ValidateNotEmpty("房间配置");
            MouseGhostAppearDuration.ValidateNotZero("幽灵出现时间");
            // Only the presence of the tutorial list is checked here. Its contents are not
            // inspected by this method.
            Tutorial.ValidateNotNull("教学");
            SmokeUnhidableBuffTemplateIds.ValidateNotEmpty("从烟雾中显形的 buff");
            EnergyCookieHoldingBuffTemplateId.ValidateNotEmpty("能量饼干持有的 buff");
            MouseGhostDisappearDuration.ValidateNotZero("幽灵消失的时间");
            // This checks only that CheeseWeights exists. The per-entry checks live in
            // CheeseWeight.Validate.
            CheeseWeights.ValidateNotNull("生产奶酪的权重");
            Gameplays.ValidateNotEmpty("玩法");
            SafetyAreaBuffTemplateId.ValidateNotEmpty("安全区域 buff");
            CatRespawnBuffTemplateId.ValidateNotEmpty("猫重生 Buff");
            CatRespawnBuffDuration.ValidateNotZero("猫重生 Buff 持续时间（毫秒）");
            AttackTag.ValidateNotEmpty("攻击标签");
            BubbleSkillTemplateId.ValidateNotEmpty("泡泡技能");
        }

        /// <summary>
        /// 300000 ms is five minutes. The training-mode length is the separate
        /// TrainingBattleTotalDuration below.
        /// </summary>
        [ProtoField(1), XmlAttribute, FbField(1)]
        public uint GameTotalDuration = 300000;

        /// <summary>
        /// Lower and upper bounds for a character's maximum speed: 1.5 and 6 by default. Both must
        /// be above zero, but nothing here checks that the minimum is below the maximum.
        /// </summary>
        [ProtoField(2), XmlAttribute, FbField(2)]
        public float MinCharacterMaxSpeed = 1.5F;

        [ProtoField(3), XmlAttribute, FbField(3)]
        public float MaxCharacterMaxSpeed = 6F;

        /// <summary>
        /// Base momentum acceleration of 8, with bounds in the next two fields (1 and the upper
        /// default).
        /// </summary>
        [ProtoField(5), XmlAttribute, FbField(5)]
        public float BaseCharacterMomentumAcceleration = 8F;

        [ProtoField(6), XmlAttribute, FbField(6)]
        public float MinCharacterMomentumAcceleration = 1F;

        [ProtoField(7), XmlAttribute, FbField(7)]
        public float MaxCharacterMomentumAcceleration = 18.018019F;

        [ProtoField(8), XmlAttribute, FbField(8)]
        public float CharacterViewRadius = 4F;

        [ProtoField(10), XmlAttribute, FbField(10)]
        public float EnermyWarningRadius = 2F;

        [ProtoField(11), XmlAttribute, FbField(11)]
        public float FootprintDistance = 1F;

        /// <summary>
        /// Nested object with no default. It is read as a child element rather than an attribute.
        /// </summary>
        [ProtoField(12), FbField(12)]
        public PlayerScoreTemplateList PlayerScores;

        /// <summary>
        /// At 50 ms per step the server simulates 1000 / 50 = 20 steps per second.
        /// </summary>
        [ProtoField(13), XmlAttribute, FbField(13)]
        public uint ServerSimulatorDeltaTime = 50;

        /// <summary>
        /// Position and angle tolerances for prediction: 0.1 distance units and 20 angle units by
        /// default.
        /// </summary>
        [ProtoField(14), XmlAttribute, FbField(14)]
        public float PositionErrorTolerance = 0.1F;

        [ProtoField(15), XmlAttribute, FbField(15)]
        public float RotationAngleErrorTolerance = 20F;

        [ProtoField(16), XmlAttribute, FbField(16)]
        public uint PredictionConvergenceTime = 20000;

        /// <summary>
        /// Caps the collision-solving loop for a move at 20 steps. Zero is rejected because it
        /// would allow no steps at all.
        /// </summary>
        [ProtoField(17), XmlAttribute, FbField(17)]
        public uint MaxCollisionSolveSteps = 20;

        [ProtoField(18), XmlAttribute, FbField(18)]
        public float CharacterMinSlideMovingAngle = 15F;

        /// <summary>
        /// Not checked by Validate, so any value including zero or a negative one is accepted.
        /// </summary>
        [ProtoField(20), XmlAttribute, FbField(20)]
        public float CheeseDecelertion = 8F;

        [ProtoField(21), XmlAttribute, FbField(21)]
        public float AbortCheeseTransportThrowDistance = 2F;

        [ProtoField(22), XmlAttribute, FbField(22)]
        public float AbortCheeseTransportThrowAngle = 60F;

        /// <summary>
        /// The default "Attack" is the same text as AttackTag's default. They are separate fields,
        /// though, and changing one leaves the other alone.
        /// </summary>
        [ProtoField(23), XmlAttribute, FbField(23)]
        public string AttackCooldownBuffTemplateId = "Attack";

        [ProtoField(24), XmlAttribute, FbField(24)]
        public uint AttackCooldownDuration = 1000;

        [ProtoField(26), XmlAttribute, FbField(26)]
        public uint ChooseCharacterDuration = 15000;


        [ProtoField(27), XmlAttribute, FbField(27)]
        public uint PlayerConnectionDuration = 15000;

        /// <summary>
        /// Threshold of 5 attempts when choosing a spawn position. Validate requires it to be
        /// non-zero.
        /// </summary>
        [ProtoField(28), XmlAttribute, FbField(28)]
        public uint SpawnPositionAttemptWarningThreshold = 5;

        [ProtoField(29), XmlAttribute, FbField(29)]
        public string InvincibleBuffTemplateId = "Invincible";


        /// <summary>
        /// Not covered by Validate.
        /// </summary>
        [ProtoField(30), XmlAttribute, FbField(30)]
        public float MaxVehicleDriverColliderRadius = 0.7F;

        /// <summary>
        /// At the defaults, 10000 / 100 = 100 saving intervals fit inside the route expiry window.
        /// </summary>
        [ProtoField(31), XmlAttribute, FbField(31)]
        public uint PositionRouteSavingInterval = 100;

        [ProtoField(32), XmlAttribute, FbField(32)]
        public uint PositionRouteExpireTime = 10000;


        [ProtoField(33), XmlAttribute, FbField(33)]
        public uint EventDetectInterval = 100;

        [ProtoField(34), XmlAttribute, FbField(34)]
        public string MiniMapVisibleBuffTemplateId = "Catcher";

        [ProtoField(35), XmlAttribute, FbField(35)]
        public uint ClientMoveInputChangeDuration = 1000;

        /// <summary>
        /// Tolerances for client input, as an angle (90) and a magnitude (0.5).
        /// </summary>
        [ProtoField(36), XmlAttribute, FbField(36)]
        public float InputAngleErrorTolerance = 90F;

        [ProtoField(37), XmlAttribute, FbField(37)]
        public float InputMagnitudeErrorTolerance = 0.5F;

        /// <summary>
        /// Both timeline lengths default to 5000 and must be non-zero.
        /// </summary>
        [ProtoField(38), XmlAttribute, FbField(38)]
        public uint MaxAuthoritativeTimelineDuration = 5000;

        [ProtoField(39), XmlAttribute, FbField(39)]
        public uint MaxPredictiveTimelineDuration = 5000;

        /// <summary>
        /// 120000 ms means one full snapshot per two minutes of a replay. A default five-minute
        /// game spans two such intervals and part of a third.
        /// </summary>
        [ProtoField(41), XmlAttribute, FbField(41)]
        public uint ServerReplayFullSyncFrameSaveInterval = 120000;

        [ProtoField(42), XmlAttribute, FbField(42)]
        public uint CheeseTransportCompletedBuffTime = 1000;

        /// <summary>
        /// A bool, so Validate has nothing to check.
        /// </summary>
        [ProtoField(43), XmlAttribute, FbField(43)]
        public bool EnableCharacterAIForDisconnectedPlayers = true;

        /// <summary>
        /// The ice-floor values are signed offsets. The acceleration offsets default to negative
        /// numbers (-6 for characters, -18 for vehicles), and none of them is validated.
        /// </summary>
        [ProtoField(44), XmlAttribute, FbField(44)]
        public float IceFloorCharacterSkateMomentumAccelerationOffset = -6F;

        [ProtoField(45), XmlAttribute, FbField(45)]
        public float IceFloorCharacterMaxSpeedOffset = 2F;

        [ProtoField(46), XmlAttribute, FbField(46)]
        public float IceFloorCharacterBounceMaxSpeed = 5F;

        [ProtoField(47), XmlAttribute, FbField(47)]
        public float IceBounceVelocityCoefficient = 0.5F;

        [ProtoField(48), XmlAttribute, FbField(48)]
        public float IceFloorVehicleMomentumAccelerationOffset = -18F;

        [ProtoField(49), XmlAttribute, FbField(49)]
        public float IceFloorVehicleMaxSpeedOffset = 4F;

        [ProtoField(51), XmlAttribute, FbField(51)]
        public uint MimicDeathDuration = 1500;

        /// <summary>
        /// Bounce velocity coefficient range 0.3 to 1. Unlike the bounce max-speed fields below, it
        /// is not validated.
        /// </summary>
        [ProtoField(53), XmlAttribute, FbField(53)]
        public float MinCharacterBounceVelocityCoefficient = 0.3F;

        [ProtoField(54), XmlAttribute, FbField(54)]
        public float MaxCharacterBounceVelocityCoefficient = 1F;

        /// <summary>
        /// Base, minimum and maximum bounce speed: 3.5, 1.5 and 8. All three must be greater than
        /// zero.
        /// </summary>
        [ProtoField(55), XmlAttribute, FbField(55)]
        public float BaseCharacterBounceMaxSpeed = 3.5F;

        [ProtoField(56), XmlAttribute, FbField(56)]
        public float MinCharacterBounceMaxSpeed = 1.5F;

        [ProtoField(57), XmlAttribute, FbField(57)]
        public float MaxCharacterBounceMaxSpeed = 8F;

        [ProtoField(58), XmlAttribute, FbField(58)]
        public uint TrainingBattleTotalDuration = 120000;

        [ProtoField(60), XmlAttribute, FbField(60)]
        public uint GameStartCountdownDuration = 4000;

        [ProtoField(61), XmlAttribute, FbField(61)]
        public string MouseRespawnBuffTemplateId = "MouseRespawn";

        [ProtoField(62), XmlAttribute, FbField(62)]
        public uint MouseRespawnBuffDuration = 600;

        /// <summary>
        /// View radius clamps (1 to 20) are separate from the base CharacterViewRadius of 4, and
        /// each is validated only as being above zero.
        /// </summary>
        [ProtoField(63), XmlAttribute, FbField(63)]
        public float MinCharacterViewRadius = 1F;

        [ProtoField(64), XmlAttribute, FbField(64)]
        public float MaxCharacterViewRadius = 20F;

        [ProtoField(65), XmlAttribute, FbField(65)]
        public string KnockbackBuffTemplateId = "Knockback";

        [ProtoField(66), XmlAttribute, FbField(66)]
        public string InspirationSkillTemplateId = "Inspiration";

        [ProtoField(67), XmlAttribute, FbField(67)]
        public string InspirationFriendsBuffTemplateId = "InspirationFriends";

        [ProtoField(68), XmlAttribute, FbField(68)]
        public uint ChooseCharacterCountdownDuration = 3000;

        [ProtoField(69), XmlAttribute, FbField(69)]
        public string LuckyCloverBuffTemplateId = "LuckyClover";

        [ProtoField(70), XmlAttribute, FbField(70)]
        public string SkillPillBuffTemplateId = "SkillPill";

        [ProtoField(71), XmlAttribute, FbField(71)]
        public string EnergyCookieBuffTemplateId = "EnergyCookie";

        [ProtoField(72), XmlAttribute, FbField(72)]
        public uint QuickChatCooldownDuration = 3000;

        /// <summary>
        /// Read from XML as a wrapper element holding one "Team" element per entry.
        /// </summary>
        [ProtoField(73), XmlArrayItem("Team"), FbField(73)]
        public QuickChatMessageTeam[] QuickChatMessageTeams;

        /// <summary>
        /// Child element with no default. Validate only requires that it is non-null.
        /// </summary>
        [ProtoField(75), FbField(75)]
        public PickableItemWeightList PickableItemWeights;

        [ProtoField(76), XmlAttribute, FbField(76)]
        public uint APStandRecoveryDelayDuration = 1000;

        [ProtoField(77), XmlAttribute, FbField(77)]
        public string RollingBuffTemplateId = "Rolling";

        /// <summary>
        /// Not validated, so zero is accepted here even though most other durations reject it.
        /// </summary>
        [ProtoField(78), XmlAttribute, FbField(78)]
        public uint RollingMaxDelayDuration = 500;

        [ProtoField(83), XmlAttribute, FbField(83)]
        public uint GrassHideDelay = 1000;

        [ProtoField(84), XmlAttribute, FbField(84)]
        public uint MouseGhostPrepareDuration = 3000;

        /// <summary>
        /// Although this is a float, it is checked with ValidateNotZero rather than
        /// ValidateGreaterThanZero, so a negative value passes.
        /// </summary>
        [ProtoField(85), XmlAttribute, FbField(85)]
        public float MouseGhostMaxSpeed = 3.5F;

        /// <summary>
        /// The ghost-hammer timings, distance, stun buff and duration are not validated by
        /// BattleConfig.
        /// </summary>
        [ProtoField(87), XmlAttribute, FbField(87)]
        public uint MouseGhostHammerPrepareDuration = 500;

        [ProtoField(88), XmlAttribute, FbField(88)]
        public uint MouseGhostHammerReleaseDuration = 200;

        [ProtoField(89), XmlAttribute, FbField(89)]
        public float MouseGhostHammerDistance = 5;

        [ProtoField(90), XmlAttribute, FbField(90)]
        public string MouseGhostHammerStunBuffTemplateId = "Stun";

        [ProtoField(91), XmlAttribute, FbField(91)]
        public uint MouseGhostHammerBuffDuration = 3000;

        /// <summary>
        /// As an XML attribute, a string array is written as a single whitespace-separated list, so
        /// the individual ids cannot contain spaces.
        /// </summary>
        [ProtoField(92), XmlAttribute, FbField(92)]
        public string[] GrassUnhidableBuffTemplateIds;

        [ProtoField(93), XmlAttribute, FbField(93)]
        public uint MaxPickableEnergyPotionCount = 5;

        [ProtoField(94), XmlAttribute, FbField(94)]
        public float EnergyPotionDeathDropRate = 0.5F;

        [ProtoField(95), XmlAttribute, FbField(95)]
        public float EnergyPotionDeathDropRadius = 1;

        /// <summary>
        /// These two arrays are declared with the Repeated rule for both serializers and have no
        /// default. Validate does not check either of them.
        /// </summary>
        [ProtoField(96, Rule = ProtoFieldRule.Repeated), XmlAttribute, FbField(96, Rule = FbFieldRule.Repeated)]
        public string[] ImmuneGhostHammerBuffSkills;

        [ProtoField(97, Rule = ProtoFieldRule.Repeated), XmlAttribute, FbField(97, Rule = FbFieldRule.Repeated)]
        public string[] GhostHammerInterruptSkills;

        /// <summary>
        /// Read as a wrapper element with one "Gameplay" element per entry. FindGameplay searches
        /// this array.
        /// </summary>
        [ProtoField(99), XmlArrayItem("Gameplay"), FbField(99)]
        public GameplayTemplate[] Gameplays;

        [ProtoField(101), XmlAttribute, FbField(101)]
        public string Tombstone = "Tombstone";

        [ProtoField(102), XmlAttribute, FbField(102)]
        public uint MouseGhostAppearDuration = 850;

        [ProtoField(103), FbField(103)]
        public TutorialChapterTemplateList Tutorial;

        [ProtoField(104), XmlAttribute, FbField(104)]
        public string[] SmokeUnhidableBuffTemplateIds;

        [ProtoField(105), XmlAttribute, FbField(105)]
        public string MimicBuffTemplateId = "Mimic";

        [ProtoField(106), XmlAttribute, FbField(106)]
        public uint MimicBuffDuration = 1000;

        [ProtoField(107), XmlAttribute, FbField(107)]
        public string EnergyCookieHoldingBuffTemplateId = "EnergyCookieHolding";

        /// <summary>
        /// The training AI lists default to one entry each and are not validated.
        /// </summary>
        [ProtoField(108), XmlAttribute, FbField(108)]
        public string[] TrainingCatAIs = { "Lobby_Cat_Easy" };

        [ProtoField(109), XmlAttribute, FbField(109)]
        public string[] TrainingMouseAIs = { "Lobby_Mouse_Easy" };

        [ProtoField(110), XmlAttribute, FbField(110)]
        public uint MouseGhostDisappearDuration = 500;

        [ProtoField(111), XmlAttribute, FbField(111)]
        public uint CatDeathDuration = 3000;

        [ProtoField(112), XmlAttribute, FbField(112)]
        public string MediumCheese = "MediumCheese";

        /// <summary>
        /// No default. Validate requires it to be non-null.
        /// </summary>
        [ProtoField(113), FbField(113)]
        public CheeseWeightList CheeseWeights;

        [ProtoField(114), XmlAttribute, FbField(114)]
        public uint OpenTreasureHoldTime = 100;

        [ProtoField(115), XmlAttribute, FbField(115)]
        public uint PlayerReadyDuration = 10000;

        [ProtoField(116), XmlAttribute, FbField(116)]
        public string SafetyAreaBuffTemplateId = "SafetyArea";

        [ProtoField(117), XmlAttribute, FbField(117)]
        public float SafetyAreaRadius = 1.5F;

        [ProtoField(118), XmlAttribute, FbField(118)]
        public float SafetyOffsetX = 0F;

        [ProtoField(119), XmlAttribute, FbField(119)]
        public float SafetyOffsetY = 1F;

        [ProtoField(120), XmlAttribute, FbField(120)]
        public string CatRespawnBuffTemplateId = "CatRespawn";

        [ProtoField(121), XmlAttribute, FbField(121)]
        public uint CatRespawnBuffDuration = 600;

        /// <summary>
        /// Upper caps for character stats (for example 99999 AP and 99 HP). None of them is
        /// validated.
        /// </summary>
        [ProtoField(122), XmlAttribute, FbField(122)]
        public uint MaxCharacterMaxAP = 99999;

        [ProtoField(123), XmlAttribute, FbField(123)]
        public uint MaxCharacterStandAPRecoverySpeed = 99999;

        [ProtoField(124), XmlAttribute, FbField(124)]
        public uint MaxCharacterMoveAPRecoverySpeed = 99999;

        [ProtoField(125), XmlAttribute, FbField(125)]
        public uint MaxCharacterMaxPickableEnergyPotionCount = 99;

        [ProtoField(126), XmlAttribute, FbField(126)]
        public uint MaxCharacterEatSpeed = 9999;

        [ProtoField(128), XmlAttribute, FbField(128)]
        public uint MaxCharacterMaxHP = 99;

        [ProtoField(129), XmlAttribute, FbField(129)]
        public float MaxCharacterRollingMaxDistance = 9;

        [ProtoField(130), XmlAttribute, FbField(130)]
        public float MaxCharacterRunningMaxSpeedOffset = 9;

        /// <summary>
        /// Transport speed offset range of -9 to 9. The minimum is deliberately allowed to be
        /// negative, because it is not validated.
        /// </summary>
        [ProtoField(140), XmlAttribute, FbField(140)]
        public float MinCharacterTransportCheeseSpeedOffset = -9;

        [ProtoField(141), XmlAttribute, FbField(141)]
        public float MaxCharacterTransportCheeseSpeedOffset = 9;

        [ProtoField(142), XmlAttribute, FbField(142)]
        public float MaxCharacterCharacterPerceiveRadius = 99;

        [ProtoField(143), XmlAttribute, FbField(143)]
        public uint MaxMouseIncreaseGhostHammerStunDuration = 9999;

        [ProtoField(144), XmlAttribute, FbField(144)]
        public uint MaxCatDecreaseGhostHammerStunDuration = 9999;

        [ProtoField(145), XmlAttribute, FbField(145)]
        public uint MaxMouseDecreaseTombstoneEnergy = 9999;

        /// <summary>
        /// A float default of 0.5 with no validation.
        /// </summary>
        [ProtoField(146), XmlAttribute, FbField(146)]
        public float MaxRollingNoConsumeAP = 0.5F;

        [ProtoField(147), XmlAttribute, FbField(147)]
        public uint MinMouseGhostHammerBuffDuration = 500;

        [ProtoField(148), XmlAttribute, FbField(148)]
        public string AttackTag = "Attack";

        [ProtoField(149), XmlAttribute, FbField(149)]
        public string BubbleSkillTemplateId = "Bubble";



        /// <summary>
        /// A team's quick-chat set. Id must be a defined BattleTeamId value, and Groups must
        /// contain at least one group.
        /// </summary>
        [ProtoMessage, FbMessage]
        public class QuickChatMessageTeam : IConfg
        {
            void IConfg.Validate()
            {
                Id.ValidateIsDefined("队伍 ID");
                Groups.ValidateNotEmpty("消息组");
            }

            [ProtoField(1), XmlAttribute, FbField(1)]
            public BattleTeamId Id;

            /// <summary>
            /// XmlElement makes each group a repeated "Group" element directly under the team, with
            /// no wrapper element.
            /// </summary>
            [ProtoField(2), XmlElement("Group"), FbField(2)]
            public QuickChatMessageGroup[] Groups;
        }

        [ProtoMessage, FbMessage]
        public class QuickChatMessageGroup : IConfg
        {
            /// <summary>
            /// Rejects a group only when both arrays are null; non-null empty arrays pass and yield
            /// an empty Messages. Otherwise it builds Messages from whichever arrays exist.
            /// </summary>
            void IConfg.Validate()
            {
                if (CatMessages == null && MouseMessages == null)
                    throw new ArgumentException("缺少猫或鼠的消息");

                // When both arrays exist the cat messages come first. Concat is deferred, so
                // Messages enumerates the live arrays rather than a copied list.
                if (CatMessages != null && MouseMessages == null)
                    Messages = CatMessages;
                else if (CatMessages != null && MouseMessages != null)
                    Messages = CatMessages.Concat(MouseMessages);
                else if (CatMessages == null && MouseMessages != null)
                    Messages = MouseMessages;
            }

            [ProtoField(1, Rule = ProtoFieldRule.Repeated), XmlAttribute, FbField(1, Rule = FbFieldRule.Repeated)]
            public string[] CatMessages;

            [ProtoField(2, Rule = ProtoFieldRule.Repeated), XmlAttribute, FbField(2, Rule = FbFieldRule.Repeated)]
            public string[] MouseMessages;

            /// <summary>
            /// Not serialized, and it has a private setter, so it stays null until Validate has run
            /// on this group.
            /// </summary>
            [XmlIgnore]
            public IEnumerable<string> Messages { get; private set; }
        }
        #region pickable_weight

        /// <summary>
        /// Container of item weight tables. GetElements hands the raw array to DataConfigContainer,
        /// which keys the entries by their string Id.
        /// </summary>
        [ProtoMessage, FbMessage]
        public class PickableItemWeightList : DataConfigContainer<string, PickableItemWeight>
        {
            public override IEnumerable<PickableItemWeight> GetElements()
            {
                return PickableItemWeights;
            }

            [ProtoField(1), XmlElement("PickableItemWeight"), FbField(1)]
            public PickableItemWeight[] PickableItemWeights;
        }

        [ProtoMessage, FbMessage]
        public class PickableItemWeight : IConfigElement<string>, IConfg
        {
            /// <summary>
            /// The level check reads UnlockLevel, which Item.Validate fills. If the items have not
            /// been validated yet, every UnlockLevel is still 0 and the check passes.
            /// </summary>
            public void Validate()
            {
                Id.ValidateNotEmpty("权重配置ID");
                Items.ValidateNotEmpty("道具权重");
                // Example: items at unlock levels 2 and 3 make All return true and the table is
                // rejected. Adding an item at level 1 makes it valid, so a level-1 player always
                // has at least one candidate.
                if (Items.All(i => i.UnlockLevel > 1))
                    throw new ArgumentException($"最少需要一个Level=1的道具.");
            }

            [ProtoMessage, FbMessage]
            public class Item : IConfg
            {

                /// <summary>
                /// Besides the two field checks, this copies UnlockLevel from the
                /// PickableItemTemplate found under TemplateId. DataConfig.Items must therefore
                /// already hold that template when this runs.
                /// </summary>
                public void Validate()
                {
                    TemplateId.ValidateNotEmpty("道具ID");
                    Weight.ValidateNotZero("权重");
                    UnlockLevel = DataConfig.Items.FindElement<PickableItemTemplate>(TemplateId).UnlockLevel;
                }

                [ProtoField(1), XmlAttribute, FbField(1)]
                public string TemplateId;

                [ProtoField(2), XmlAttribute, FbField(2)]
                public uint Weight;

                /// <summary>
                /// Has no serializer attributes and an internal setter. Its value comes only from
                /// Validate.
                /// </summary>
                public uint UnlockLevel { get; internal set; }
            }

            [ProtoField(1), XmlAttribute, FbField(1)]
            public string Id { get; set; }

            [ProtoField(2), XmlElement("Item"), FbField(2)]
            public Item[] Items;

            /// <summary>
            /// Example: with A (weight 10, level 1) and B (weight 30, level 3), level 2 gives items
            /// [A] with total 10, and level 3 gives [A, B] with total 40.
            /// </summary>
            internal void GetItems(uint level, out Item[] items, out uint totalWeight)
            {
                items = Items.Where(i => i.UnlockLevel <= level).ToArray();
                totalWeight = (uint)items.Sum(i => i.Weight);
            }
        }
        #endregion

        #region cheese_weight

        /// <summary>
        /// Container of cheese weight tables, keyed by string Id in the same way as
        /// PickableItemWeightList.
        /// </summary>
        [ProtoMessage, FbMessage]
        public class CheeseWeightList : DataConfigContainer<string, CheeseWeight>
        {
            public override IEnumerable<CheeseWeight> GetElements()
            {
                return CheeseWeights;
            }

            [ProtoField(1), XmlElement("CheeseWeight"), FbField(1)]
            public CheeseWeight[] CheeseWeights;
        }

        [ProtoMessage, FbMessage]
        public class CheeseWeight : IConfigElement<string>, IConfg
        {
            /// <summary>
            /// Beyond the emptiness checks, the Fallback id must resolve in DataConfig.Items,
            /// otherwise a ValidationException names the missing cheese.
            /// </summary>
            public void Validate()
            {
                Id.ValidateNotEmpty("模板ID");
                Fallback.ValidateNotEmpty("填充的奶酪ID");
                Cheeses.ValidateNotEmpty("奶酪权重配置");
                if (DataConfig.Items.FindElement(Fallback) == null) throw new ValidationException($"找不到填充的奶酪 {Fallback}");
            }

            [ProtoMessage, FbMessage]
            public class Cheese : IConfg
            {
                /// <summary>
                /// Besides checking the id against DataConfig.Items, this caches the sum of item
                /// weights in m_weight. GetCount draws against that sum, so Validate must run
                /// first.
                /// </summary>
                public void Validate()
                {
                    Id.ValidateNotEmpty("奶酪ID");
                    Items.ValidateNotEmpty("掉落率");
                    if (DataConfig.Items.FindElement(Id) == null) throw new ValidationException($"找不到奶酪 {Id}");

                    m_weight = (int)Items.Sum(i => i.Weight);
                }

                /// <summary>
                /// Draws r from random.Range(m_weight), then walks the items, adding up weights
                /// until the running total reaches r, and returns that item's Count.
                /// </summary>
                internal uint GetCount(Random random)
                {
                    var r = random.Range(m_weight);
                    var w = 0;
                    Item ret = null;
                    foreach (var item in Items)
                    {
                        w += (int)item.Weight;

                        // Example: weights 2 and 3 give m_weight 5. A draw of 2 picks the first
                        // item (2 >= 2), and a draw of 3 picks the second (5 >= 3).
                        if (w >= r)
                        {
                            ret = item;
                            break;
                        }
                    }

                    // ReSharper disable once PossibleNullReferenceException
                    return ret.Count;
                }

                [ProtoField(1), XmlAttribute, FbField(1)]
                public string Id;

                [ProtoField(2), XmlElement("Item"), FbField(2)]
                public Item[] Items;

                /// <summary>
                /// Zero until Validate runs. It holds the sum of Items' weights cast to int.
                /// </summary>
                public int m_weight;
            }

            /// <summary>
            /// One outcome of a cheese draw. Count must be non-zero, and Weight must be non-zero so
            /// the outcome widens the running total in GetCount.
            /// </summary>
            [ProtoMessage, FbMessage]
            public class Item : IConfg
            {
                public void Validate()
                {
                    Count.ValidateNotZero("数量");
                    Weight.ValidateNotZero("权重");
                }

                [ProtoField(1), XmlAttribute, FbField(1)]
                public uint Count;

                [ProtoField(2), XmlAttribute, FbField(2)]
                public uint Weight;
            }

            [ProtoField(1), XmlAttribute, FbField(1)]
            public string Id { get; set; }

            /// <summary>
            /// A cheese template id that Validate requires to exist in DataConfig.Items.
            /// </summary>
            [ProtoField(2), XmlAttribute, FbField(2)]
            public string Fallback;

            [ProtoField(3), XmlElement("Cheese"), FbField(3)]
            public Cheese[] Cheeses;
        }
        #endregion


        /// <summary>
        /// Returns the first template whose Id equals the requested gameplay, or the default value
        /// when none matches. Array.Find throws if Gameplays is null.
        /// </summary>
        public GameplayTemplate FindGameplay(BattleGameplay gameplay)
        {
            return Array.Find(Gameplays, gp => gp.Id == gameplay);
        }

    }
}
