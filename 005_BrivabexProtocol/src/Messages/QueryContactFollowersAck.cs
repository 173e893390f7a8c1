/*
 * The reply to QueryContactFollowers, carrying a Result code and the follower user IDs as an
 * array.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using Brivabex.Protocol.Utils;


namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// QueryContactFollowers 的反馈结果
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryContactFollowersAck : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		/// <summary>
		/// Ok has the value 0, which is the enum default, so a newly created reply reads as Ok
		/// until R is assigned.
		/// </summary>
		public enum Result
		{
			Ok = 0,
			QueryFailure = 1,
		}

		[ProtoField(1)]
		[FbField(1)]
		public Result R;

		/// <summary>
		/// 收藏玩家ID
		/// </summary>
		[ProtoField(2, Rule = ProtoFieldRule.Required)]
		[FbField(2, Rule = FbFieldRule.Required)]
		public ulong[] FollowerUserIds;
	}
}
