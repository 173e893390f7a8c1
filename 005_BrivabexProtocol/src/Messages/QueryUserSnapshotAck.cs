/*
 * The reply to QueryUserSnapshot, carrying a Result code and the UserSnapshot.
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
	/// QueryUserSnapshot 的返回值
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryUserSnapshotAck : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		public enum Result
		{
			Ok = 0,
			/// <summary>
			/// InvalidShardId is the only failure code, so the ShardId sent in the request is the
			/// one value this reply rejects.
			/// </summary>
			InvalidShardId = 1,
		}

		[ProtoField(1)]
		[FbField(1)]
		public Result R;

		[ProtoField(2, Rule = ProtoFieldRule.Required)]
		[FbField(2, Rule = FbFieldRule.Required)]
		public UserSnapshot UserSnapshot;
	}
}
