using System;
using System.Collections.Concurrent;
using Brivabex.CommonUtils;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	[ProtoSharp.ProtoContractDefinition]
	[ProtoSharp.ProtoContractKind(ProtoSharp.ProtoContractKind.S2CAck)]
	public partial class QueryChatRoomAck : ICmProtocolDebugInfo
	{
		
		/// <summary>
		/// Only R is required. The uid and id are optional, so a reply can carry a result code
		/// alone.
		/// </summary>
		[ProtoSharp.ProtoFieldDefinition(1, true, DataFormat = ProtoSharp.ProtoFieldDataFormat.ZigZag)]
		public Brivabex.Protocol.Messages.QueryChatRoomAck.Result R { get; set; }
		
		[ProtoSharp.ProtoFieldDefinition(2, false, DataFormat = ProtoSharp.ProtoFieldDataFormat.Default)]
		public Brivabex.Protocol.Chat.ChatRoomUid ChatRoomUid { get; set; }
		
		[ProtoSharp.ProtoFieldDefinition(3, false, DataFormat = ProtoSharp.ProtoFieldDataFormat.FixedSize)]
		public System.Nullable<ulong> ChatRoomId { get; set; }
	}
}
