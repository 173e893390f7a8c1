/*
 * A request that names a user by UserId and ShardId, where ShardId is a ushort. It also carries a
 * SnapshotSequence, a ulong that QueryUserSequenceAck uses as its limit.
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
	/// 请求用户消息序列
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryUserSequence : Dvm.Message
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

		/// <summary>
		/// 快照消息序列
		/// </summary>
		[ProtoField(3)]
		[FbField(3)]
		public ulong SnapshotSequence;
	}
}
