/*
 * Describes a player's avatar as an icon type plus three fields that each hold a possible icon
 * source.
 */
using ProtoSharp;
using FastBuff;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class PlayerIcon
	{
		[ProtoField(1), FbField(1)]
		public Brivabex.Protocol.Messages.IconType IconType;
		[ProtoField(2), FbField(2)]
		public string SystemIconId;
		[ProtoField(3, Rule = ProtoFieldRule.None), FbField(3, Rule = FbFieldRule.None)]
		public ulong? UserIconId;
		[ProtoField(4, Rule = ProtoFieldRule.None), FbField(4, Rule = FbFieldRule.None)]
		public string ChannelIconUrl;
	}
}
