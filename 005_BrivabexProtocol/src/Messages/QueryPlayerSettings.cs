/*
 * A request that carries a preferred BattleTeamId in field 1 and a CharacterRole in field 2. The
 * field BattleTeamPref shares its name with the Lobbies.BattleTeamPref type that
 * ValidateBattleStatus uses, but here its type is BattleTeamId.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// 请求配置状态
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryPlayerSettings : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		/// <summary>
		/// 首选的战斗队伍
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		public BattleTeamId BattleTeamPref;

		/// <summary>
		/// 首选的战斗角色
		/// </summary>
		[ProtoField(2)]
		[FbField(2)]
		public CharacterRole BattleCharacterPref;
	}
}
