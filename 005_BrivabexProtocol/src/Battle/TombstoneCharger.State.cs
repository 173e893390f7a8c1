namespace Brivabex.Protocol.Battle
{
    using System;
    using ProtoSharp;
    using FastBuff;

    /// <summary>
    /// 墓石蓄能者空闲状态快照。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TombstoneChargerIdleSnapshot : ComponentSnapshot.IArgs
    {
    }

    /// <summary>
    /// 墓石蓄能者准备状态快照。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TombstoneChargerPreparingSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 获取或设置正在蓄能的墓石对象的引用。
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint TombstoneEntityId;

        /// <summary>
        /// 获取或设置停止准备并开始蓄能的时间。
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint StopTime;
    }

    /// <summary>
    /// 墓石蓄能者蓄能状态快照。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TombstoneChargerChargingSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// 获取或设置正在蓄能的墓石对象的引用。
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint TombstoneEntityId;

        /// <summary>
        /// 获取或设置开始蓄能的时间。
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint StartTime;

        /// <summary>
        /// 获取或设置开始QTE的时间。
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public UInt32? QteStartTime;

        /// <summary>
        /// 获取或设置停止QTE的时间。
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Optional)]
        public UInt32? QteStopTime;

        /// <summary>
        /// 获取或设置QTE指针速度系数。
        /// </summary>
        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Optional)]
        public float? QteCursorSpeedCoefficient;
    }
}
