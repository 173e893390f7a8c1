/*
 * A request that carries a LobbyTeamUid, a UserId, and the team and character preferences from the
 * Lobbies namespace. ValidateBattleStatusAck echoes these fields back along with a Result.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// 确认战斗状态
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class ValidateBattleStatus : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		/// <summary>
		/// The namespace is partly qualified as LobbyTeams.LobbyTeamUid because this file has no
		/// using directive for that namespace.
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		public LobbyTeams.LobbyTeamUid LobbyTeamUid;

		[ProtoField(2)]
		[FbField(2)]
		public ulong UserId;

		[ProtoField(3)]
		[FbField(3)]
		public Lobbies.BattleTeamPref BattleTeamPref;

		[ProtoField(4)]
		[FbField(4)]
		public Lobbies.BattleCharacterPref BattleCharacterPref;
	}
}
