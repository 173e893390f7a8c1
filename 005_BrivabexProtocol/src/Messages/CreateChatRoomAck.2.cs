using System;
using System.Collections.Concurrent;
using Brivabex.CommonUtils;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	[ProtoSharp.ProtoContractDefinition]
	[ProtoSharp.ProtoContractKind(ProtoSharp.ProtoContractKind.S2CAck)]
	public partial class CreateChatRoomAck : ICmProtocolDebugInfo
	{
		
		/// <summary>
		/// R is a value type with no null state, so it is always written. Its default value goes
		/// out like any other.
		/// </summary>
		[ProtoSharp.ProtoFieldDefinition(1, true, DataFormat = ProtoSharp.ProtoFieldDataFormat.ZigZag)]
		public Brivabex.Protocol.Messages.CreateChatRoomAck.Result R { get; set; }
		
		[ProtoSharp.ProtoFieldDefinition(2, true, DataFormat = ProtoSharp.ProtoFieldDataFormat.Default)]
		public Brivabex.Protocol.Chat.ChatRoomUid ChatRoomUid { get; set; }
		
		/// <summary>
		/// Optional. FixedSize stores the id in 8 bytes whatever its magnitude.
		/// </summary>
		[ProtoSharp.ProtoFieldDefinition(3, false, DataFormat = ProtoSharp.ProtoFieldDataFormat.FixedSize)]
		public System.Nullable<ulong> ChatRoomId { get; set; }
	}
}
