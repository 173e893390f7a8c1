/*
 * The reply to ValidateBattleStatus. It repeats the request's team, user and preferences as fields
 * 2 to 5, and adds a Result code and match stats.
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
	/// 返回确认战斗状态是否通过
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class ValidateBattleStatusAck : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		public enum Result
		{
			Ok = 0,
			TeamNotMatch = 1,
			BattleNotComplete = 2,
			NotInTeamView = 3,
			TutorialNotComplete = 4,
		}

		[ProtoField(1)]
		[FbField(1)]
		public Result R;

		[ProtoField(2)]
		[FbField(2)]
		public LobbyTeams.LobbyTeamUid LobbyTeamUid;

		[ProtoField(3)]
		[FbField(3)]
		public ulong UserId;

		[ProtoField(4)]
		[FbField(4)]
		public Lobbies.BattleTeamPref BattleTeamPref;

		[ProtoField(5)]
		[FbField(5)]
		public Lobbies.BattleCharacterPref BattleCharacterPref;

		/// <summary>
		/// The stats use the nested MatchStats type declared inside LobbySnapshot.
		/// </summary>
		[ProtoField(6)]
		[FbField(6)]
		public LobbySnapshot.MatchStats Stats;

	}
}
