/*
 * The reply to QueryUserSequence. Its Result codes cover an invalid shard, an invalid snapshot
 * sequence and missing cached events.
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
	/// QueryUserSequence 的反馈结果
	/// 
	/// 根据返回的快照序列号限制，给出需要的游戏事件。
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryUserSequenceAck : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		public enum Result
		{
			Ok = 0,
			InvalidShardId = 1,
			InvalidSnapshotSequence = 2,
			CachedEventsNotExist = 3,
		}

		[ProtoField(1)]
		[FbField(1)]
		public Result R;

		/// <summary>
		/// The sequence number is nullable, so a reply can leave it as null.
		/// </summary>
		[ProtoField(2, Rule = ProtoFieldRule.Required)]
		[FbField(2, Rule = FbFieldRule.Required)]
		public ulong? SnapshotSequence;

		/// <summary>
		/// The events are returned as BasicMessage entries.
		/// </summary>
		[ProtoField(3, Rule = ProtoFieldRule.Required)]
		[FbField(3, Rule = FbFieldRule.Required)]
		public BasicMessage[] Events;
	}
}
