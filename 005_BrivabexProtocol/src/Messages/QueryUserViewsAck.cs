/*
 * The reply to QueryUserViews, carrying a Result code and a list of UserViewProps entries.
 */
using System.Collections.Generic;
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// QueryUserViews 的反馈结果
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryUserViewsAck : Dvm.Message
	{

		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		public enum Result
		{
			Ok = 0,
			QueryFailure = 1,
			OutOfMaxCount = 2,
			MissingUsers = 3,
			Error = 4,
		}

		[ProtoField(1)]
		[FbField(1)]
		public Result R;

		/// <summary>
		/// This is a List, unlike the array in the request, and it holds one UserViewProps entry
		/// per returned user.
		/// </summary>
		[ProtoField(2, Rule = ProtoFieldRule.Required)]
		[FbField(2, Rule = FbFieldRule.Required)]
		public List<UserViewProps> UserViews;
	}
}
