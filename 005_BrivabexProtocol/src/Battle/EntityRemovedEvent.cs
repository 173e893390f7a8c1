/*
 * Announces that the battle entity with this id has been removed.
 */
using ProtoSharp;
using FastBuff;
namespace Brivabex.Protocol.Battle
{
	[ProtoMessage, FbMessage]
	public class EntityRemovedEvent : Event.IArgs
	{
		[ProtoField(1), FbField(1)] public uint EntityId;
	}
}
