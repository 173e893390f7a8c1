/*
 * Snapshot payload holding a single unsigned energy value at tag 1.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CheeseSpawnerIdleSnapshot : ComponentSnapshot.IArgs
{
    [ProtoField(1), FbField(1)]
    public uint Energy;
}
