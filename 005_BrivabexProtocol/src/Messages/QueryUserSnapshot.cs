/*
 * A request for one user's snapshot, identified by a ulong UserId and a ushort ShardId.
 * QueryUserSnapshotAck is its reply.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// 请求用户快照
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryUserSnapshot : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		/// <summary>
		/// 用户 ID
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		public ulong UserId;

		/// <summary>
		/// 用户的分区 ID
		/// </summary>
		[ProtoField(2)]
		[FbField(2)]
		public ushort ShardId;
	}
}
