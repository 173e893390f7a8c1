/*
 * A request with no fields, so the message type alone carries the query. Meta exposes the static
 * s_metaInfo.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using Brivabex.Protocol.Utils;


namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// 请求关注者列表
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryContactFollowers : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
	}
}
