/*
 * Holds the events PickableItem applies to change its state, each tagged for ProtoSharp and
 * FastBuff serialization. Picked carries the picker's entity id. Released carries an optional stop
 * time, which is copied into the releasing snapshot. Used, interrupted and aborted carry no data.
 */
namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PickableItemPickedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint PickerEntityId;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PickableItemReleasedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? StopTime;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PickableItemUsedEvent : Event.IArgs
    {
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PickableItemInterruptedEvent : Event.IArgs
    {
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class PickableItemAbortedEvent : Event.IArgs
    {
    }
}
