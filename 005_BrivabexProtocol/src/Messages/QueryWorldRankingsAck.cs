/*
 * Answers a world-rankings request with a result code, the ranked players and an optional creation
 * time.
 */
using ProtoSharp;
using System.Collections.Generic;
using FastBuff;
using Brivabex.Protocol;
using Brivabex.Protocol.Rankings;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class QueryWorldRankingsAck : Dvm.Message
	{
		/// <summary>
		/// Ok is 0, so it is also the value of R in a new instance.
		/// </summary>
		public enum Result
		{
			Ok,
			QueryFailure,
			NoWorldRanking
		}
		[ProtoField(1), FbField(1)]
		public Brivabex.Protocol.Messages.QueryWorldRankingsAck.Result R;
		[ProtoField(2, Rule = ProtoFieldRule.None), FbField(2, Rule = FbFieldRule.None)]
		public List<Brivabex.Protocol.Messages.PlayerRanking> PlayerRankings;
		/// <summary>
		/// Being nullable, CreateTime can be absent, for example alongside NoWorldRanking, rather
		/// than 0.
		/// </summary>
		[ProtoField(3, Rule = ProtoFieldRule.None), FbField(3, Rule = FbFieldRule.None)]
		public long? CreateTime;
		public static Dvm.Message.MetaInfo s_metaInfo;
		protected override Dvm.Message.MetaInfo Meta
		{
			get
			{
				return Brivabex.Protocol.Messages.QueryWorldRankingsAck.s_metaInfo;
			}
		}
	}
}
