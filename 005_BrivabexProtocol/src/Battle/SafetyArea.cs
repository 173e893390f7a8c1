/*
 * Declares the serializable messages for a safety area: a snapshot holding a list of mouse entity
 * ids, and events carrying the single target entity that enters or exits.
 */
using System.Collections.Generic;
using Brivabex.Physics;
using Brivabex.Protocol.Users;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class SafetyAreaSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// Marked repeated in both the ProtoSharp and FastBuff encodings.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Repeated)]
        [FbField(1, Rule = FbFieldRule.Repeated)]
        public List<uint> MiceEntityIds;
    }

    [ProtoMessage]
    [FbMessage]
    public class SafetyAreaEnterEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint TargetEntityId;
    }

    [ProtoMessage]
    [FbMessage]
    public class SafetyAreaExitEvent : Event.IArgs
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint TargetEntityId;
    }
}
