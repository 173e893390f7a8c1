namespace Brivabex.Protocol.Battle
{
    using System;
    using ProtoSharp;
    using FastBuff;

    /// <summary>
    /// 使用QTE命令。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class UseQteCommand : Command.IArgs
    {
        /// <summary>
        /// 获取或设置QTE进度。
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public float Progress;
    }

    /// <summary>
    /// 开始QTE事件。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class QteStartedEvent : Event.IArgs
    {
        /// <summary>
        /// 获取或设置QTE结束时间。
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public UInt32 QteStopTime;

        /// <summary>
        /// 获取或设置QTE指针速度系数。
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public float QteCursorSpeedCoefficient;
    }

    /// <summary>
    /// 停止QTE事件。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class QteStoppedEvent : Event.IArgs
    {
        /// <summary>
        /// 获取或设置QTE起始时间。
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public UInt32? QteStartTime;

        /// <summary>
        /// QTE进度。
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public float? QteProgress;
    }

    /// <summary>
    /// 墓石蓄能者进入准备状态事件。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TombstoneChargerPreparingStartedEvent : Event.IArgs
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
    /// 墓石蓄能者准备状态停止事件。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TombstoneChargerPreparingStoppedEvent : Event.IArgs
    {
    }

    /// <summary>
    /// 墓石蓄能者蓄能状态开始事件。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TombstoneChargerChargingStartedEvent : Event.IArgs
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
        [ProtoField(3)]
        [FbField(3)]
        public uint QteStartTime;
    }

    /// <summary>
    /// 墓石蓄能者蓄能状态停止事件。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TombstoneChargerChargingStoppedEvent : Event.IArgs
    {
    }
}
