/*
 * Defines the serializable data behind buffs: individual buff instances, slots that group
 * instances under one template id, the manager snapshot listing the slots, and the add, remove,
 * remove-all and slot-removal events. Each field carries matching ProtoSharp and FastBuff
 * attributes whose numbers identify it on the wire, so the numbers must stay stable and paired.
 */
using FastBuff;
using ProtoSharp;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Buff快照
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class Buff
    {
        /// <summary>
        /// Buff实例ID，同一时间on界面唯一，可用于数据查询等功能
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint InstanceId;

        /// <summary>
        /// Buff来源实例ID，一般为触发Buff生成的对象ID
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint SourceInstanceId;

        /// <summary>
        /// Buff起始时间
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public uint StartTime;

        /// <summary>
        /// Buff结束时间
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        public uint EndTime;
    }

    /// <summary>
    /// Buff区块，表现角色身上装饰的Buff区块
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BuffSlot
    {
        /// <summary>
        /// Buff实例ID，同一时间on界面唯一，可用于数据查询等功能
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public uint InstanceId;

        /// <summary>
        /// Buff模板ID,可用于获取模板数据
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public string BuffTemplateId;

        /// <summary>
        /// Stacks of one template share this slot, and the AP cookie handling treats an empty list
        /// as the template being gone. EndTime below takes the latest EndTime among these buffs:
        /// 500 and 800 give 800. Enumerable.Max throws InvalidOperationException on an empty list.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public List<Buff> Buffs = new List<Buff>();

        [ProtoField(4)]
        [FbField(4)]
        public uint Level;

        /// <summary>
        /// Buff最大结束时间
        /// </summary>
        public uint EndTime => Buffs.Max(b => b.EndTime);
    }

    #region Component X
    /// <summary>
    /// Buff管理器Component快照
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BuffManagerSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// Buff区块序列
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public List<BuffSlot> BuffSlots = new List<BuffSlot>();
    }
    #endregion

    #region Event X
    /// <summary>
    /// Buff添加Event
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BuffAddedEvent : Event.IArgs
    {
        /// <summary>
        /// BuffTemplateId
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public string BuffTemplateId;

        /// <summary>
        /// Buff实例对象Id
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public uint BuffInstanceId;

        /// <summary>
        /// BuffSlot实例Id,添加成功生成有效值，否则不存在此属性
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public uint? BuffSlotInstanceId;

        /// <summary>
        /// Buff来源实例ID
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        public uint SourceInstanceId;

        /// <summary>
        /// Buff结束时间
        /// </summary>
        [ProtoField(5)]
        [FbField(5)]
        public uint EndTime;

        /// <summary>
        /// Sent as field 6 in both encodings; any new field needs the next free number in both
        /// attributes.
        /// </summary>
        [ProtoField(6)]
        [FbField(6)]
        public uint Level;
    }

    /// <summary>
    /// 移除Buff对象Event
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BuffRemovedEvent : Event.IArgs
    {
        /// <summary>
        /// Targets one buff by template and instance id, unlike AllBuffsRemovedEvent and
        /// BuffSlotRemovedEvent, which clear everything or a whole slot.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public string BuffTemplateId;

        [ProtoField(2)]
        [FbField(2)]
        public uint BuffInstanceId;
    }

    /// <summary>
    /// 移除所有Buff对象
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class AllBuffsRemovedEvent : Event.IArgs
    { }

    /// <summary>
    /// 清理一个Buff区块
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class BuffSlotRemovedEvent : Event.IArgs
    {
        /// <summary>
        /// Only the template id is sent, so a slot is addressed by its template rather than by its
        /// InstanceId.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public string BuffTemplateId;
    }
    #endregion
}
