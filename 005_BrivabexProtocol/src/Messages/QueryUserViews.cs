/*
 * A request for views of several users at once.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// 请求用户快照列表描述
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryUserViews : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		/// <summary>
		/// The users to look up are given as an array of IDs.
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		public ulong[] UserIds;
	}
}
