/*
 * Requests one world ranking by id, limited to TopCount entries.
 */
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol;
using Brivabex.Protocol.Rankings;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class QueryWorldRankings : Dvm.Message
	{
		[ProtoField(1), FbField(1)]
		public Brivabex.Protocol.Rankings.RankingsUid RankingsUid;
		[ProtoField(2), FbField(2)]
		public uint TopCount;
		/// <summary>
		/// Shared by all instances through Meta, and null until assigned.
		/// </summary>
		public static Dvm.Message.MetaInfo s_metaInfo;
		protected override Dvm.Message.MetaInfo Meta
		{
			get
			{
				return Brivabex.Protocol.Messages.QueryWorldRankings.s_metaInfo;
			}
		}
	}
}
