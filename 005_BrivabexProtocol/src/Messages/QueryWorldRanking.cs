/*
 * Requests a user's ranking data for the given ranking ids and carries shared message metadata
 * through s_metaInfo.
 */
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol;
using Brivabex.Protocol.Rankings;

namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class QueryWorldRanking : Dvm.Message
	{
		[ProtoField(1), FbField(1)]
		public ulong UserId;
		[ProtoField(2), FbField(2)]
		public Brivabex.Protocol.Rankings.RankingsUid[] RankingUids;
		/// <summary>
		/// Static and without an initializer, so it is null until assigned, and every instance's
		/// Meta returns this same value.
		/// </summary>
		public static Dvm.Message.MetaInfo s_metaInfo;
		protected override Dvm.Message.MetaInfo Meta
		{
			get
			{
				return Brivabex.Protocol.Messages.QueryWorldRanking.s_metaInfo;
			}
		}
	}
}
