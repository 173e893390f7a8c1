/*
 * Describes the client device and its login context, and nests an AppleInfo record under tag 12.
 */
using ProtoSharp;
using FastBuff;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class DeviceInfo
	{
		[ProtoField(1), FbField(1)]
		public string DeviceId;
		[ProtoField(2), FbField(2)]
		public string AppVersion;
		/// <summary>
		/// AbVersion is unsigned, unlike the string-typed AppVersion.
		/// </summary>
		[ProtoField(3), FbField(3)]
		public uint AbVersion;
		[ProtoField(4, Rule = ProtoFieldRule.None), FbField(4, Rule = FbFieldRule.None)]
		public string Cpu;
		[ProtoField(5, Rule = ProtoFieldRule.None), FbField(5, Rule = FbFieldRule.None)]
		public string Gpu;
		[ProtoField(6, Rule = ProtoFieldRule.None), FbField(6, Rule = FbFieldRule.None)]
		public string SystemHardware;
		[ProtoField(7, Rule = ProtoFieldRule.None), FbField(7, Rule = FbFieldRule.None)]
		public string TelecomOper;
		[ProtoField(8, Rule = ProtoFieldRule.None), FbField(8, Rule = FbFieldRule.None)]
		public string Network;
		[ProtoField(9, Rule = ProtoFieldRule.None), FbField(9, Rule = FbFieldRule.None)]
		public string RegChannel;
		[ProtoField(10, Rule = ProtoFieldRule.None), FbField(10, Rule = FbFieldRule.None)]
		public string LoginChannel;
		[ProtoField(11, Rule = ProtoFieldRule.None), FbField(11, Rule = FbFieldRule.None)]
		public string LoginIP;
		/// <summary>
		/// AppleInfo is a nested message, so a DeviceInfo may carry a whole attribution record or
		/// leave this field null.
		/// </summary>
		[ProtoField(12, Rule = ProtoFieldRule.None), FbField(12, Rule = FbFieldRule.None)]
		public Brivabex.Protocol.Messages.AppleInfo AppleInfo;
	}
}
