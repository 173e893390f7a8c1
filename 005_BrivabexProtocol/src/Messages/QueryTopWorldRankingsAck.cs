/*
 * The reply to QueryTopWorldRankings. It carries a Result code, the PlayerRanking entries, the
 * update time as a nullable long, and the requesting player's own rank and score.
 */
using System.Collections.Generic;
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
	/// QueryTopWorldRankings 的反馈结果
	/// 
	/// 查询世界排名的返回结果
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryTopWorldRankingsAck : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		public enum Result
		{
			Ok = 0,
			InvalidQueryCount = 1,
			QueryFailure = 2,
			NoWorldRanking = 3,
		}

		/// <summary>
		/// Ok is 0 and is the enum default, so R reads as Ok until it is set.
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		public Result R;

		/// <summary>
		/// 如果无法查询成功，返回空
		/// </summary>
		[ProtoField(2, Rule = ProtoFieldRule.Required)]
		[FbField(2, Rule = FbFieldRule.Required)]
		public List<PlayerRanking> PlayerRankings;

		/// <summary>
		/// 世界排名的更新时间
		/// </summary>
		[ProtoField(3, Rule = ProtoFieldRule.Required)]
		[FbField(3, Rule = FbFieldRule.Required)]
		public long? WorldRankingTime;

		/// <summary>
		/// Holds the requesting player's own rank, which is kept apart from the entries in
		/// PlayerRankings.
		/// </summary>
		[ProtoField(4, Rule = ProtoFieldRule.Required)]
		[FbField(4, Rule = FbFieldRule.Required)]
		public uint SelfRanking;

		[ProtoField(5, Rule = ProtoFieldRule.Required)]
		[FbField(5, Rule = FbFieldRule.Required)]
		public uint SelfScore;
		/// <summary>
		/// This mirrors PlayerRanking.IsFinalVersion. Being nullable, it stays null rather than
		/// false when unset.
		/// </summary>
		[ProtoField(6, Rule = ProtoFieldRule.Required)]
		[FbField(6, Rule = FbFieldRule.Required)]
		public bool? IsFinalVersion;
	}
}
