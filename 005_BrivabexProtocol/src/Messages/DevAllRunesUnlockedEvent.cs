/*
 * An event with no fields of its own, so its type alone is the payload. Meta returns the static
 * s_metaInfo, which starts null.
 */
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.EventSourcing;

namespace Brivabex.Protocol.Messages
{
	[ProtoMessage]
	[FbMessage]
	public class DevAllRunesUnlockedEvent : Event
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
	}
}
