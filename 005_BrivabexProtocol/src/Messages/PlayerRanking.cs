/*
 * A plain record of one user's Score and Ranking within the rankings set named by RankingsUid.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Rankings;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// 玩家排名
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class PlayerRanking
	{
		[ProtoField(1)]
		[FbField(1)]
		public RankingsUid RankingsUid;

		[ProtoField(2)]
		[FbField(2)]
		public ulong UserId;

		[ProtoField(3)]
		[FbField(3)]
		public uint Score;

		[ProtoField(4)]
		[FbField(4)]
		public uint Ranking;

		/// <summary>
		/// Because this is a nullable bool, a missing value is null and can be told apart from
		/// false.
		/// </summary>
		[ProtoField(5, Rule = ProtoFieldRule.Required)]
		[FbField(5, Rule = FbFieldRule.Required)]
		public bool? IsFinalVersion;
	}
}
