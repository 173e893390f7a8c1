/*
 * Event payload carrying a stop time and lamp entity ID, matching the spawning snapshot's fields.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CheeseSpawner2SpawningStartedEvent : Event.IArgs
{
    [ProtoField(1), FbField(1)]
    public uint StopTime;

    [ProtoField(2), FbField(2)]
    public uint LampEntityId;
}
