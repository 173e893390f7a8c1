/*
 * Serialized role snapshots for a mouse: a plain state, a ghost-preparing state with stop time,
 * tombstone appear time and an optional tombstone id, and a ghost-appear state in which the
 * tombstone id is required.
 */
namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MouseSnapshot : CharacterRoleSnapshot
    {
    }


    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MouseGhostPreparingSnapshot : CharacterRoleSnapshot
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint TombstoneAppearTime;

        /// <summary>
        /// Optional here but required in MouseGhostAppearSnapshot, so this snapshot can exist
        /// without a tombstone id.
        /// </summary>
        [ProtoSharp.ProtoField(3, Rule = ProtoSharp.ProtoFieldRule.Optional)]
        [FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? TombstoneEntityId;
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MouseGhostAppearSnapshot : CharacterRoleSnapshot
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint TombstoneEntityId;

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint StopTime;
    }
}
