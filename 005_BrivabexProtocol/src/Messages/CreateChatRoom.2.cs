using System;
using System.Collections.Concurrent;
using Brivabex.CommonUtils;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	[ProtoSharp.ProtoContractDefinition]
	[ProtoSharp.ProtoContractKind(ProtoSharp.ProtoContractKind.C2SRequest)]
	public partial class CreateChatRoom : ICmProtocolDebugInfo
	{
		
		/// <summary>
		/// Required: a null ChatRoomUid is refused on write, and a missing tag 1 is refused on
		/// read.
		/// </summary>
		[ProtoSharp.ProtoFieldDefinition(1, true, DataFormat = ProtoSharp.ProtoFieldDataFormat.Default)]
		public Brivabex.Protocol.Chat.ChatRoomUid ChatRoomUid { get; set; }
	}
}
