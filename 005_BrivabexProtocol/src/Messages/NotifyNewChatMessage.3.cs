using System;
using System.Collections.Concurrent;
using Brivabex.CommonUtils;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	[ProtoSharp.ProtoContractDefinition]
	[ProtoSharp.ProtoContractKind(ProtoSharp.ProtoContractKind.S2CNotify)]
	public partial class NotifyNewChatMessage : ICmProtocolDebugInfo
	{
		
		/// <summary>
		/// There are five required fields. The value-typed ones are always written, so only
		/// ChatRoomUid can fail on the write side.
		/// </summary>
		[ProtoSharp.ProtoFieldDefinition(1, true, DataFormat = ProtoSharp.ProtoFieldDataFormat.FixedSize)]
		public ulong ChatRoomId { get; set; }
		
		[ProtoSharp.ProtoFieldDefinition(2, true, DataFormat = ProtoSharp.ProtoFieldDataFormat.Default)]
		public Brivabex.Protocol.Chat.ChatRoomUid ChatRoomUid { get; set; }
		
		[ProtoSharp.ProtoFieldDefinition(3, true, DataFormat = ProtoSharp.ProtoFieldDataFormat.Default)]
		public bool RequireReminding { get; set; }
		
		/// <summary>
		/// FixedSize means the sequence always takes 8 bytes on the wire.
		/// </summary>
		[ProtoSharp.ProtoFieldDefinition(4, true, DataFormat = ProtoSharp.ProtoFieldDataFormat.FixedSize)]
		public ulong MessageSequence { get; set; }
		
		[ProtoSharp.ProtoFieldDefinition(5, true, DataFormat = ProtoSharp.ProtoFieldDataFormat.ZigZag)]
		public Brivabex.Protocol.Messages.ChatContentType MessageContentType { get; set; }
		
		/// <summary>
		/// Optional. A null text omits tag 6, while an empty string is still written, since only
		/// null is skipped.
		/// </summary>
		[ProtoSharp.ProtoFieldDefinition(6, false, DataFormat = ProtoSharp.ProtoFieldDataFormat.LengthPrefixed)]
		public string MessageText { get; set; }
	}
}
