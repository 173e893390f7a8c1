using System;
using System.Collections.Concurrent;
using Brivabex.CommonUtils;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	[ProtoSharp.ProtoContractDefinition]
	[ProtoSharp.ProtoContractKind(ProtoSharp.ProtoContractKind.C2SRequest)]
	public partial class QueryChatRoom : ICmProtocolDebugInfo
	{
		
		/// <summary>
		/// Both fields are optional, so a request may carry the uid, the id, both or neither.
		/// </summary>
		[ProtoSharp.ProtoFieldDefinition(1, false, DataFormat = ProtoSharp.ProtoFieldDataFormat.Default)]
		public Brivabex.Protocol.Chat.ChatRoomUid ChatRoomUid { get; set; }
		
		[ProtoSharp.ProtoFieldDefinition(2, false, DataFormat = ProtoSharp.ProtoFieldDataFormat.FixedSize)]
		public System.Nullable<ulong> ChatRoomId { get; set; }
	}
}
