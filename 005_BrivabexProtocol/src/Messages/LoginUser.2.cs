using System;
using System.Collections.Concurrent;
using Brivabex.CommonUtils;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	[ProtoSharp.ProtoContractDefinition]
	[ProtoSharp.ProtoContractKind(ProtoSharp.ProtoContractKind.C2SRequest)]
	public partial class LoginUser : ICmProtocolDebugInfo
	{
		
		/// <summary>
		/// Both nested messages are required. Each is encoded by its own serializer and embedded as
		/// bytes.
		/// </summary>
		[ProtoSharp.ProtoFieldDefinition(1, true, DataFormat = ProtoSharp.ProtoFieldDataFormat.Default)]
		public Brivabex.Protocol.Messages.LoginCredentials LoginCredentials { get; set; }
		
		[ProtoSharp.ProtoFieldDefinition(2, true, DataFormat = ProtoSharp.ProtoFieldDataFormat.Default)]
		public Brivabex.Protocol.Messages.DeviceInfo DeviceInfo { get; set; }
	}
}
