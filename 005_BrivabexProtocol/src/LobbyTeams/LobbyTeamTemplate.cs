/*
 * Defines one lobby team template, which is read from XML as attributes and elements and carries
 * protocol attributes for two serializers. It is keyed by its LobbyType through IConfigElement.
 * Each nested TeamMemberPref is a member slot with a team preference, a character preference and a
 * cap, and MaxMemberCount adds the caps together.
 */
using System.Linq;
using ProtoSharp;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Lobbies;

namespace Brivabex.Protocol.LobbyTeams
{
	/// <summary>
	/// 战队的模板
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class LobbyTeamTemplate : IConfigElement<LobbyType>
	{
		/// <summary>
		/// 模板 ID，由战队类型确定。
		/// </summary>
		[XmlAttribute]
		[ProtoField(1)]
		[FbField(1)]
		public LobbyType Id { get; set; }

		[XmlElement("MemberPref")]
		[ProtoField(3)]
		[FbField(3)]
		public TeamMemberPref[] MemberPrefs;

		/// <summary>
		/// Sums MaxCount over every slot; the uint values widen to long for Sum, and the total is
		/// cast back to uint. Slots capped at 2 and 3 give 5. A null MemberPrefs makes Sum throw.
		/// </summary>
		public uint MaxMemberCount { get => (uint)MemberPrefs.Sum(m => m.MaxCount); }

		public void Validate()
		{
			Id.ValidateIsDefined("类型");
			MemberPrefs.ValidateNotEmpty("队员");
		}

		/// <summary>
		/// 队员偏好
		/// </summary>
		[ProtoMessage]
		[FbMessage]
		public class TeamMemberPref : IConfg
		{
			[XmlAttribute]
			[ProtoField(1)]
			[FbField(1)]
			public BattleTeamPref Team;

			[XmlAttribute]
			[ProtoField(2)]
			[FbField(2)]
			public BattleCharacterPref Character;

			[XmlAttribute]
			[ProtoField(3)]
			[FbField(3)]
			public uint MaxCount;

			/// <summary>
			/// This is an explicit interface implementation, so it can only be called through an
			/// IConfg reference.
			/// </summary>
			void IConfg.Validate()
			{
				Team.ValidateIsDefined("队伍偏好");
				Character.ValidateIsDefined("角色偏好");
				MaxCount.ValidateNotZero("最大数量");
			}
		}
	}
}
