/*
 * Declares the data for the disguise item: its template, its snapshot and its start event. The
 * template marks the item holdable, usable and abortable during use. It sets the disguise length
 * and two radii. It also lists buff template ids tied to interruption. The snapshot and event
 * carry the disguised entity id, and the event also carries the stop time.
 */
using System.Xml.Serialization;
using static Brivabex.Protocol.Battle.Event;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Battle.Physics;
using ProtoSharp;
using FastBuff;
namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 伪装
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class FakeTemplate : PickableItemTemplate
    {
        [ProtoField(2), FbField(2), XmlAttribute]
        public uint FakeDuration = 2500; // 持续多久


        [ProtoField(3), FbField(3), XmlAttribute]
        public float FakeQueryRadius = 2F; // 查询半径


        [ProtoField(4), FbField(4), XmlAttribute]
        public float FakeAbortRadius = 2F; // 中断半径


        [ProtoField(5), FbField(5), XmlAttribute]
        public string[] CanBeInterruptedBuffs = { "Stun", "BananaPeelStun", "Knockback", "SlingshotKnockback" };

        /// <summary>
        /// Both radii must be strictly positive; the defaults of 2 for each pass.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            FakeDuration.ValidateNotZero("伪装的时间");
            FakeQueryRadius.ValidateGreaterThanZero("伪装扫描的半径");
            FakeAbortRadius.ValidateGreaterThanZero("中断伪装的半径");
        }
        public override bool IsHoldable
        {
            get { return true; }
        }
        public override bool IsUsable
        {
            get { return true; }
        }
        public override bool IsUseAbortable
        {
            get { return true; }
        }
    }


    /// <summary>
    /// 伪装快照
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class FakeSnapshot : PickableItemReleasingSnapshot
    {
        /// <summary>
        /// Added on top of the releasing snapshot, which holds the id of the entity taken as the
        /// disguise.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint FakeEntityId;
    }

    /// <summary>
    /// 伪装开始的事件
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class FakeStartedEvent : IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;

        [ProtoField(2), FbField(2)]
        public uint FakeEntityId;
    }
} 
