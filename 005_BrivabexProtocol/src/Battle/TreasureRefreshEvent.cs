/*
 * Event args with no fields marking a treasure refresh; Treasure raises OnRefreshed on it.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	[ProtoMessage]
	[FbMessage]
	public class TreasureRefreshEvent : Event.IArgs
	{
	}
}
