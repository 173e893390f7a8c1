/*
 * Holds the per-user channel and session state that UserSnapshot keeps under tag 10, including
 * nested DeviceInfo and LoginCredentials records.
 */
using ProtoSharp;
using FastBuff;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class ChannelSnapshot : Brivabex.Protocol.Messages.UserSnapshot.GameplaySnapshot
	{
		[ProtoField(1), FbField(1)]
		public long LastLoginTime;
		[ProtoField(2), FbField(2)]
		public long LastLogoutTime;
		/// <summary>
		/// LastOnlineTime and TotalOnlineTime are plain longs; the type says nothing of their unit.
		/// </summary>
		[ProtoField(3), FbField(3)]
		public long LastOnlineTime;
		[ProtoField(4), FbField(4)]
		public long TotalOnlineTime;
		[ProtoField(5, Rule = ProtoFieldRule.None), FbField(5, Rule = FbFieldRule.None)]
		public string SessionToken;
		[ProtoField(6, Rule = ProtoFieldRule.None), FbField(6, Rule = FbFieldRule.None)]
		public Brivabex.Protocol.Messages.DeviceInfo DeviceInfo;
		[ProtoField(7, Rule = ProtoFieldRule.None), FbField(7, Rule = FbFieldRule.None)]
		public string ClientGuid;
		[ProtoField(8, Rule = ProtoFieldRule.None), FbField(8, Rule = FbFieldRule.None)]
		public Brivabex.Protocol.Messages.LoginCredentials LoginCredentials;
	}
}
