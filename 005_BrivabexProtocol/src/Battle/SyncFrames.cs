// Auto Generated, Don't Edit!
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 实体快照
    /// </summary>
    public sealed class EntitySnapshot
    {
        /// <summary>
        /// Stored as the raw id value; readers wrap it in an InstanceId again.
        /// </summary>
        public uint EntityId { get; private set; }

        public SimulatorObject.ISettings Settings { get; private set; }

        public ComponentSnapshot[] Components { get; private set; }

        public EntitySnapshot(InstanceId entityId, SimulatorObject.ISettings settings, IEnumerable<ComponentSnapshot> components)
        {
            EntityId = entityId.Value;
            Settings = settings;
            // Components are copied into an array when the snapshot is built.
            Components = components.ToArray();
        }
    }

    /// <summary>
    /// 组件快照
    /// </summary>
    public sealed partial class ComponentSnapshot
    {
        /// <summary>
        /// 快照参数。
        /// </summary>
        public interface IArgs
        {
        }

        /// <summary>
        /// Raw value of the component's InstanceId.
        /// </summary>
        public uint ComponentId { get; private set; }

        public IArgs Args { get; private set; }

        public ComponentSnapshot(InstanceId componentId, IArgs args)
        {
            ComponentId = componentId.Value;
            Args = args;
        }
    }

    /// <summary>
    /// 全量同步帧
    /// </summary>    
    [ProtoMessage]
    [FbMessage]
    public sealed class FullSyncFrame : Dvm.Message
    {
        /// <summary>
        /// 生成该帧时的时间
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint Time;

        /// <summary>
        /// 实体
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Repeated)]
        [FbField(2, Rule = FbFieldRule.Repeated)]        
        public EntitySnapshot[] Entities;

        /// <summary>
        /// Returns the shared static meta info, which starts as null.
        /// </summary>
        protected override Dvm.Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        /// <summary>
        /// ToArray materializes the entities, so a lazy sequence is evaluated here.
        /// </summary>
        public FullSyncFrame(uint time, IEnumerable<EntitySnapshot> entities)
        {
            this.Time  = time;
            this.Entities  = entities.ToArray();
        } 

        /// <summary>
        /// Leaves Time at 0 and Entities null.
        /// </summary>
        public FullSyncFrame()
        {
        }

        public static Dvm.Message.MetaInfo s_metaInfo = null;
    }

    /// <summary>
    /// Marked only with FbMessage, while the frames also carry ProtoMessage.
    /// </summary>
    [FbMessage]
    public class AcknowledgedCommandSeq
    {
        [FbField(1)]
        public ulong UserId;
        [FbField(2)]
        public uint CommandSeq;

        public AcknowledgedCommandSeq(ulong userId, uint commandSeq)
        {
            this.UserId = userId;
            this.CommandSeq = commandSeq;
        }

        public AcknowledgedCommandSeq()
        {
        }
    }

    /// <summary>
    /// 增量同步帧
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public sealed class DeltaSyncFrame : Dvm.Message
    {
        /// <summary>
        /// 本帧生效时间
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint Time;

        /// <summary>
        /// 事件
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Repeated)]
        [FbField(2, Rule = FbFieldRule.Repeated)]       
        public Event[] Events;

        /// <summary>
        /// 已经确认的命令序号，每个客户端可能会有一个
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Repeated)]
        [FbField(3, Rule = FbFieldRule.Repeated)]       
        public AcknowledgedCommandSeq[] AcknowledgedCommandSeqs;

        protected override Dvm.Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        /// <summary>
        /// Both sequences are copied to arrays here, and a null argument makes ToArray throw.
        /// </summary>
        public DeltaSyncFrame(uint time, IEnumerable<Event> events, IEnumerable<AcknowledgedCommandSeq> acknowledgedCommandSeqs)
        {
            this.Time  = time;
            this.Events  = events.ToArray();
            this.AcknowledgedCommandSeqs  = acknowledgedCommandSeqs.ToArray();
        }

        public DeltaSyncFrame()
        {
        }

        /// <summary>
        /// Linear scan returning the first entry for the user. It returns 0 when the array is null
        /// or has no such entry, which clients read as nothing acknowledged, since sequences start
        /// at 1.
        /// </summary>
        public uint GetAcknowledgedCommandSeq(ulong userId)
        {
            if (AcknowledgedCommandSeqs != null)
            {
                foreach (var item in AcknowledgedCommandSeqs)
                {
                    if (item.UserId == userId)
                        return item.CommandSeq;
                }
            }
            return 0;
        }

        public static Dvm.Message.MetaInfo s_metaInfo = null;
    } 
}
//eof
