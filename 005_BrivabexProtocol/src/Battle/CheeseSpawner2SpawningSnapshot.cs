/*
 * Component snapshot payload holding a stop time and a lamp entity ID, both unsigned.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CheeseSpawner2SpawningSnapshot : ComponentSnapshot.IArgs
{
    [ProtoField(1), FbField(1)]
    public uint StopTime;

    [ProtoField(2), FbField(2)]
    public uint LampEntityId;
}
