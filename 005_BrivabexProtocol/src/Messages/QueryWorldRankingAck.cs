/*
 * Answers a world-ranking query with a result code and an optional list of player rankings.
 */
using ProtoSharp;
using System.Collections.Generic;
using FastBuff;
using Brivabex.Protocol;
using Brivabex.Protocol.Rankings;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class QueryWorldRankingAck : Dvm.Message
	{
		/// <summary>
		/// Ok is the first member, so it has value 0 and a new instance's R is Ok until it is set.
		/// </summary>
		public enum Result
		{
			Ok,
			QueryRankingFailure
		}
		[ProtoField(1), FbField(1)]
		public Brivabex.Protocol.Messages.QueryWorldRankingAck.Result R;
		/// <summary>
		/// PlayerRankings has no initializer and is null when nothing was assigned.
		/// </summary>
		[ProtoField(2, Rule = ProtoFieldRule.None), FbField(2, Rule = FbFieldRule.None)]
		public List<Brivabex.Protocol.Messages.PlayerRanking> PlayerRankings;
		public static Dvm.Message.MetaInfo s_metaInfo;
		protected override Dvm.Message.MetaInfo Meta
		{
			get
			{
				return Brivabex.Protocol.Messages.QueryWorldRankingAck.s_metaInfo;
			}
		}
	}
}
