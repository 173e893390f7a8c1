/*
 * Defines the serialized snapshot of whether a character may eat an energy potion, and the event
 * carrying the id of the potion whose eating completed.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionEaterSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public ChangableBooleanProperty CanEatEnergyPotion;
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionEatingCompletedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint PotionEntityId;
    }
}
