/*
 * Defines scoring data shared by configuration files and network messages: per-reason score
 * templates, their container with per-role coefficients, and the score records, snapshot and
 * change event used during a battle. Every class carries both FastBuff and ProtoSharp attributes
 * with matching field numbers. Template fields also map to XML attributes for config loading.
 * PlayerScoreTemplate.Validate checks only the tuning fields that apply to its own reason, so a
 * template may leave unrelated fields at their defaults.
 */
using System.Collections.Generic;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;
using Xml = System.Xml.Serialization;

namespace Brivabex.Protocol.Battle
{
	[ProtoMessage]
	[FbMessage]
	public class PlayerScoreTemplate : DataConfig.IConfigElement<PlayerScoreReason>
	{
		[FbField(1)]
		[ProtoField(1)]
		[Xml.XmlAttribute]
		public PlayerScoreReason Id { get; set; }

		[FbField(2)]
		[ProtoField(2)]
		[Xml.XmlAttribute]
		public uint Score;

		/// <summary>
		/// Checks that Id is a defined enum value first, then checks only the fields tied to that
		/// reason; reasons with no case, and AttackCat or EatCheese whose cases are empty, need
		/// nothing beyond the Id check. Each check receives a descriptive label for the field.
		/// </summary>
		public void Validate()
		{
			Id.ValidateIsDefined("原因");

			switch(Id)
			{
				// The kill-streak windows are labelled as milliseconds, so the default 5000 for a
				// double kill is five seconds.
				case PlayerScoreReason.DoubleKill:
					DoubleKillDuration.ValidateNotZero("双杀最大间隔时间（毫秒）");
					break;
				case PlayerScoreReason.TripleKill:
					TripleKillDuration.ValidateNotZero("三杀最大间隔时间（毫秒）");
					break;
				case PlayerScoreReason.QuadrupleKill:
					QuadrupleKillDuration.ValidateNotZero("四杀最大间隔时间（毫秒）");
					break;
				case PlayerScoreReason.QuintupleKill:
					QuintupleKillDuration.ValidateNotZero("五杀最大间隔时间（毫秒）");
					break;
				// Here the cooldown is a uint, so nonzero already means positive, while the radius
				// is a float and must be strictly greater than zero.
				case PlayerScoreReason.CatForceToAbortCheeseTransport:
					CatForceToAbortCheeseTransportCooldownDuration.ValidateNotZero("猫迫使老鼠放弃奶酪的 CD 时间（毫秒）");
					CatForceToAbortCheeseTransportQueryRadius.ValidateGreaterThanZero("猫迫使老鼠放弃奶酪的 检测半径");
					break;
				case PlayerScoreReason.Chase:
					ChaseCooldownDuration.ValidateNotZero("追逐的 CD 时间（毫秒）");
					ChaseDistance.ValidateNotZero("追逐的距离");
					break;
				case PlayerScoreReason.Escape:
					EscapeStartDistance.ValidateGreaterThanZero("逃跑触发的距离");
					EscapeCooldownDuration.ValidateNotZero("逃跑的 CD 时间（毫秒）");
					break;
				case PlayerScoreReason.AttackCat:
					break;
				case PlayerScoreReason.EatCheese:
					break;
				case PlayerScoreReason.ChargingLamp:
					ChargingLampCoolDownDuration.ValidateNotZero("开灯的 CD 时间（毫秒）");
					break;
				case PlayerScoreReason.CheeseEatingStarted:
					CheeseEatingStartedCooldownDuration.ValidateNotZero("吃奶酪最大的间隔时间");
					break;
				case PlayerScoreReason.CheeseTransportStarted:
					CheeseTransportStartedCooldownDuration.ValidateNotZero("捡起奶酪最大的间隔时间");
					break;
				// Holding and eating awards each need both a time value and a nonzero count, the
				// count being labelled as how many times the award can be given.
				case PlayerScoreReason.CheeseHolding:
					CheeseHoldingTime.ValidateNotZero("持有奶酪的时间");
					CheeseHoldingCount.ValidateNotZero("持有奶酪可加分次数");
					break;
				case PlayerScoreReason.CheeseEating:
					CheeseEatingTime.ValidateNotZero("吃奶酪的时间");
					CheeseEatingCount.ValidateNotZero("吃奶酪可加分次数");
					break;
				case PlayerScoreReason.CheeseTransportStartedNearCat:
					CheeseTransportStartedNearCatDistance.ValidateGreaterThanZero("离猫多近距离开始搬运奶酪");
					break;
				case PlayerScoreReason.SmokeHidingFriend:
					SmokeHidingFriendTime.ValidateNotZero("烟雾隐藏队友的奖励间隔时间");
					break;
				case PlayerScoreReason.EatEnergyPotion:
					EatEnergyPotionCount.ValidateNotZero("吃掉能量瓶的次数");
					break;
				case PlayerScoreReason.ProtectFriends:
					ProtectFriendsCooldownDuration.ValidateNotZero("保护队友冷却时间");
					ProtectFriendsNearCatDistance.ValidateNotZero("保护队友时候附近猫的距离");
					break;
			}
		}

		/// <summary>
		/// Optional tuning fields keep these initializer values when absent from the XML or
		/// message; the kill windows widen from 5000 to 7000, 10000 and 13000 ms for double through
		/// quintuple kills.
		/// </summary>
		[FbField(12, Rule = FbFieldRule.Optional)]
		[ProtoField(12, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint DoubleKillDuration = 5000;
		[FbField(13, Rule = FbFieldRule.Optional)]
		[ProtoField(13, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint TripleKillDuration = 7000;
		[FbField(14, Rule = FbFieldRule.Optional)]
		[ProtoField(14, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint QuadrupleKillDuration = 10000;
		[FbField(15, Rule = FbFieldRule.Optional)]
		[ProtoField(15, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint QuintupleKillDuration = 13000;
		[FbField(16, Rule = FbFieldRule.Optional)]
		[ProtoField(16, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint CatForceToAbortCheeseTransportCooldownDuration = 10000;
		[FbField(17, Rule = FbFieldRule.Optional)]
		[ProtoField(17, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint ChaseCooldownDuration = 10000;
		[FbField(18, Rule = FbFieldRule.Optional)]
		[ProtoField(18, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public float EscapeStartDistance = 3;
		[FbField(19, Rule = FbFieldRule.Optional)]
		[ProtoField(19, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint EscapeCooldownDuration = 10000;
		[FbField(20, Rule = FbFieldRule.Optional)]
		[ProtoField(20, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public float CatForceToAbortCheeseTransportQueryRadius = 2;
		[FbField(21, Rule = FbFieldRule.Optional)]
		[ProtoField(21, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint ChaseDistance = 4;
		[FbField(23, Rule = FbFieldRule.Optional)]
		[ProtoField(23, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint ChargingLampCoolDownDuration = 10000;
		[FbField(26, Rule = FbFieldRule.Optional)]
		[ProtoField(26, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint CheeseEatingStartedCooldownDuration = 10000;
		[FbField(27, Rule = FbFieldRule.Optional)]
		[ProtoField(27, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint CheeseTransportStartedCooldownDuration = 10000;
		[FbField(28, Rule = FbFieldRule.Optional)]
		[ProtoField(28, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint CheeseHoldingTime = 5000;
		[FbField(29, Rule = FbFieldRule.Optional)]
		[ProtoField(29, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint CheeseHoldingCount = 3;
		[FbField(30, Rule = FbFieldRule.Optional)]
		[ProtoField(30, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint CheeseEatingTime = 2000;
		[FbField(31, Rule = FbFieldRule.Optional)]
		[ProtoField(31, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint CheeseEatingCount = 3;
		[FbField(32, Rule = FbFieldRule.Optional)]
		[ProtoField(32, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public float CheeseTransportStartedNearCatDistance = 2;
		[FbField(35, Rule = FbFieldRule.Optional)]
		[ProtoField(35, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint SmokeHidingFriendTime = 10000;
		[FbField(36, Rule = FbFieldRule.Optional)]
		[ProtoField(36, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint EatEnergyPotionCount = 3;
		[FbField(37, Rule = FbFieldRule.Optional)]
		[ProtoField(37, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public uint ProtectFriendsCooldownDuration = 10000;
		[FbField(38, Rule = FbFieldRule.Optional)]
		[ProtoField(38, Rule = ProtoFieldRule.Optional)]
		[Xml.XmlAttribute]
		public float ProtectFriendsNearCatDistance = 4;
	}

	[ProtoMessage]
	[FbMessage]
	public class PlayerScoreTemplateList : DataConfigContainer<PlayerScoreReason, PlayerScoreTemplate>
	{
		/// <summary>
		/// Yields nothing when Scores is null, so a config with no Score elements produces an empty
		/// sequence instead of an exception.
		/// </summary>
		public override IEnumerable<PlayerScoreTemplate> GetElements()
		{
			if(Scores == null)
				yield break;

			foreach(var score in Scores)
				yield return score;
		}

		[FbField(1)]
		[ProtoField(1)]
		[Xml.XmlElement("Score")]
		public PlayerScoreTemplate[] Scores;

		[FbField(2)]
		[ProtoField(2)]
		[Xml.XmlAttribute]
		public float CatScoreCoefficient = 1;
		[FbField(3)]
		[ProtoField(3)]
		[Xml.XmlAttribute]
		public float MouseScoreCoefficient = 1;
	}

	[ProtoMessage]
	[FbMessage]
	public class PlayerScore
	{
		[FbField(1)]
		[ProtoField(1)]
		public PlayerScoreReason Reason;
		[FbField(2)]
		[ProtoField(2)]
		public uint Score;
	}

	[ProtoMessage]
	[FbMessage]
	public class TeamScore
	{
		[FbField(1)]
		[ProtoField(1)]
		public TeamScoreReason Reason;
		[FbField(2)]
		[ProtoField(2)]
		public uint Score;
	}

	[ProtoMessage]
	[FbMessage]
	public class PlayerScoreSnapshot : ComponentSnapshot.IArgs
	{
		[FbField(1)]
		[ProtoField(1)]
		public uint Score;
		[FbField(2, Rule = FbFieldRule.Optional)]
		[ProtoField(2, Rule = ProtoFieldRule.Optional)]
		public List<PlayerScore> PlayerScores;
		[FbField(5)]
		[ProtoField(5)]
		public uint EatCheeseCount;
		[FbField(6)]
		[ProtoField(6)]
		public uint EatEnergyPotionCount;
		[FbField(7)]
		[ProtoField(7)]
		public uint OpenAttackTreasureCount;
		[FbField(8)]
		[ProtoField(8)]
		public uint OpenSupplyTreasureCount;
		[FbField(9, Rule = FbFieldRule.Optional)]
		[ProtoField(9, Rule = ProtoFieldRule.Optional)]
		public List<TeamScore> TeamScores;
	}

	[ProtoMessage]
	[FbMessage]
	public class PlayerScoreChangedEvent : Event.IArgs
	{
		[FbField(1)]
		[ProtoField(1)]
		public PlayerScoreReason Reason;
		[FbField(2)]
		[ProtoField(2)]
		public uint ScoreChanged;
		[FbField(3, Rule = FbFieldRule.Optional)]
		[ProtoField(3, Rule = ProtoFieldRule.Optional)]
		public uint? EffectEntityId;
		[FbField(4)]
		[ProtoField(4)]
		public bool IsDouble;
	}
}
