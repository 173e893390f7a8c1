/*
 * Event payload with no fields; the event type alone carries the meaning.
 */
using FastBuff;
using ProtoSharp;


namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CheeseSpawnerEnabledEvent : Event.IArgs
{
}
