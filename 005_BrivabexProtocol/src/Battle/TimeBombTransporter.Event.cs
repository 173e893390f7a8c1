namespace Brivabex.Protocol.Battle
{
    using ProtoSharp;
    using FastBuff;

    /// <summary>
    /// 搬运炸弹已开始事件。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TimeBombTransportStartedEvent : Event.IArgs
    {
        /// <summary>
        /// 获取或设置搬运角色的实体Id。
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint TransporterEntityId;

        /// <summary>
        /// 获取或设置定时炸弹的实体Id。
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint TimeBombEntityId;
    }

    /// <summary>
    /// 搬运炸弹被终止事件。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class TimeBombTransportAbortedEvent : Event.IArgs
    {
        /// <summary>
        /// 获取或设置搬运角色的实体Id。
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint TransporterEntityId;
    }

    /// <summary>
    /// CanTransportTimeBomb属性值已变更事件。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CanTransportTimeBombChangedEvent : ChangableBooleanPropertyChangedEvent
    {
    }

    /// <summary>
    /// CanTransportTimeBomb属性修改器变更已取消事件。
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CanTransportTimeBombCancelChangedEvent : ChangableBooleanPropertyCancelChangedEvent
    {
    }
}
