/*
 * Serializable snapshot of a character's rune-derived stats, using the same field numbers for the
 * ProtoSharp and FastBuff encodings. The fields are plain values with no logic of their own.
 */
namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class RuneManagerSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public uint MaxAP;
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public uint StandAPRecoverySpeed;
        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public uint MoveAPRecoverySpeed;
        [ProtoSharp.ProtoField(4)]
        [FastBuff.FbField(4)]
        public uint MaxPickableEnergyPotionCount;
        [ProtoSharp.ProtoField(5)]
        [FastBuff.FbField(5)]
        public uint EatSpeed;
        [ProtoSharp.ProtoField(6)]
        [FastBuff.FbField(6)]
        public uint MaxHP;
        [ProtoSharp.ProtoField(7)]
        [FastBuff.FbField(7)]
        public float RollingMaxDistance;
        [ProtoSharp.ProtoField(8)]
        [FastBuff.FbField(8)]
        public float RunningMaxSpeedOffset;
        [ProtoSharp.ProtoField(9)]
        [FastBuff.FbField(9)]
        public float TransportCheeseSpeedOffset;
        [ProtoSharp.ProtoField(10)]
        [FastBuff.FbField(10)]
        public float CharacterPerceiveRadius;
        /// <summary>
        /// Mouse adds the attacker's IncreaseGhostHammerStunDuration and subtracts the target's
        /// DecreaseGhostHammerStunDuration when computing how long the hammer stun lasts.
        /// </summary>
        [ProtoSharp.ProtoField(11)]
        [FastBuff.FbField(11)]
        public uint IncreaseGhostHammerStunDuration;
        [ProtoSharp.ProtoField(12)]
        [FastBuff.FbField(12)]
        public uint DecreaseGhostHammerStunDuration;
        [ProtoSharp.ProtoField(13)]
        [FastBuff.FbField(13)]
        public uint DecreaseTombstoneEnergy;
        [ProtoSharp.ProtoField(14)]
        [FastBuff.FbField(14)]
        public float RollingNoConsumeAP;
    }
}
