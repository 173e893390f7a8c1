/*
 * Event payload carrying an energy amount and a lamp entity ID as unsigned fields.
 */
using FastBuff;
using ProtoSharp;


namespace Brivabex.Protocol.Battle;

[ProtoMessage]
[FbMessage]
public class CheeseSpawner2EnergyChargedEvent : Event.IArgs
{
    [ProtoField(1), FbField(1)]
    public uint Energy;

    [ProtoField(2), FbField(2)]
    public uint LampEntityId;
}
