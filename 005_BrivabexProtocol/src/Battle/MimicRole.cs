/*
 * Serialized settings, snapshots and death event for the mimic role. The settings' EndTime becomes
 * the alive snapshot's StopTime, and MimicDiedEvent carries the removal time into the dead
 * snapshot.
 */
namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MimicSettings : SimulatorObject.ISettings
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint EndTime { get; set; }
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MimicAliveSnapshot : CharacterRoleSnapshot
    {
        /// <summary>
        /// Simulator time after which Mimic.OnUpdate kills the mimic.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime { get; set; }
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MimicDeadSnapshot : CharacterRoleSnapshot
    {
        /// <summary>
        /// Simulator time after which Mimic.OnUpdate removes the entity from the scene.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime { get; set; }
    }

    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class MimicDiedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint StopTime;
    }
}
