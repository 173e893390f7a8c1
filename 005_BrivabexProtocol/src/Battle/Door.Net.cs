/*
 * Declares the serializable snapshot, commands and change event for operating doors, marked for
 * both the ProtoSharp and FastBuff serializers. The door's entity id is optional in both the
 * snapshot and the event.
 */
using Brivabex.Physics;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class DoorOperatorSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)] [FbField(1, Rule = FbFieldRule.Optional)] public uint? DoorEntityId;
    }

    [ProtoMessage, FbMessage]
    public class OpenDoorCommand : Command.IArgs
    {
    }

    [ProtoMessage, FbMessage]
    public class CloseDoorCommand : Command.IArgs
    {
    }

    [ProtoMessage, FbMessage]
    public class OperableDoorChangedEvent : Event.IArgs
    {
        [ProtoField(1, Rule = ProtoFieldRule.Optional)] [FbField(1, Rule = FbFieldRule.Optional)] public uint? DoorEntityId;
    }
}
