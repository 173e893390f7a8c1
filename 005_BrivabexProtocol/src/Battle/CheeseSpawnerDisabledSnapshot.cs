/*
 * Snapshot payload holding AutoEnable, which defaults to false, unlike the disabled event.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CheeseSpawnerDisabledSnapshot : ComponentSnapshot.IArgs
{
    [ProtoField(1), FbField(1)]
    public bool AutoEnable;
}
