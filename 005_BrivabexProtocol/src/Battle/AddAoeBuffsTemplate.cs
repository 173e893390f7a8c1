/*
 * Configuration for the area buff skill, marked with FbMessage and ProtoMessage and read from XML
 * attributes and elements. Each Buff entry pairs a target query (team, role, radius) with a buff
 * id and a duration. Validate rejects a non-positive radius, an empty id, a zero duration or an
 * empty Buffs list.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle {
	[FbMessage]
	[ProtoMessage]
	public class AddAoeBuffsTemplate : SkillTemplate {
		[FbMessage]
		[ProtoMessage]
		public class Buff : DataConfig.IConfg {
			[FbField(1), ProtoField(1), XmlAttribute] public TargetTeamFilter QueryTargetTeam = TargetTeamFilter.Enemies;
			[FbField(2), ProtoField(2), XmlAttribute] public TargetRoleFilter QueryTargetRole = TargetRoleFilter.All;
			[FbField(3), ProtoField(3), XmlAttribute] public float QueryRadius = 4f;
			[FbField(4), ProtoField(4), XmlAttribute] public string BuffTemplateId;
			/// <summary>
			/// Milliseconds; it is added to the simulator time to give the buff's expiry.
			/// </summary>
			[FbField(5), ProtoField(5), XmlAttribute] public uint BuffDuration;

			void IConfg.Validate() {
				QueryRadius.ValidateGreaterThanZero("查询半径");
				BuffTemplateId.ValidateNotEmpty("Buff ID");
				BuffDuration.ValidateNotZero("Buff 持续时间（毫秒）");
			}
		}

		/// <summary>
		/// Buff。
		/// </summary>
		[FbField(1), ProtoField(1), XmlElement("Buff")]
		public Buff[] Buffs;

		/// <summary>
		/// 技能施放完毕后，结束技能施放状态α毫秒后才开始计算技能冷却。若为 0，则不进入技能施放状态。
		/// </summary>
		[FbField(2), ProtoField(2), XmlAttribute]
		public uint ReleaseDuration;

		public override void Validate() {
			base.Validate();
			Buffs.ValidateNotEmpty("Buff");
		}
	}
}
