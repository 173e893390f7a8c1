/*
 * Runs a timed four-phase cycle for speed-change areas: speed-up change, speed-up hold, speed-down
 * change, speed-down hold, then back to speed-up change. Only the server decides when a phase has
 * run out, in OnUpdate, and it applies an event that carries the next deadline. OnEventApplied
 * then swaps State to the matching snapshot and raises the matching C# event. The snapshot classes
 * derive from SpeedUpSnapshot or SpeedDownSnapshot, so type tests on State give both the direction
 * and the phase. StatePercent reports progress through the current change phase.
 */
using System;
using System.Xml.Serialization;
using FastBuff;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage,FbMessage]
    public class SpeedChangeableAreaControllerTemplate : SceneElementTemplate
    {
        #region 字段

        /// <summary>
        /// The durations are added directly to Simulator.Time, so they use its time unit.
        /// SpeedUpDuration and SpeedDownDuration set the two hold phases.
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(1), FbField(1)]
        public uint SpeedUpDuration = 5000;

        [XmlAttribute, ProtoSharp.ProtoField(2), FbField(2)]
        public uint SpeedDownDuration = 5000;

        /// <summary>
        /// This one length is used for both change phases, for the first phase set in OnInitialize,
        /// and as the divisor in StatePercent.
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(3), FbField(3)]
        public uint SpeedChangeDuration = 5000;

        [XmlAttribute, ProtoSharp.ProtoField(4), FbField(4)]
        public float SpeedUpChangeableFloorCharacterMaxSpeedOffset = 5.5f;

        [XmlAttribute, ProtoSharp.ProtoField(5), FbField(5)]
        public float SpeedDownChangeableFloorCharacterMaxSpeedOffset = -1.5f;

        [XmlAttribute, ProtoSharp.ProtoField(6), FbField(6)]
        public float SpeedUpChangeableFloorVehicleMaxSpeedOffset = 6.5f;

        [XmlAttribute, ProtoSharp.ProtoField(7), FbField(7)]
        public float SpeedDownChangeableFloorVehicleMaxSpeedOffset = -2.5f;

        /// <summary>
        /// This must equal the Group of at least one SpeedChangeableAreaTemplate, and each area
        /// finds its controller through this value.
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(8), FbField(8)]
        public string Group;

        #endregion

        public override void Validate()
        {
            base.Validate();
            this.SpeedUpDuration.ValidateNotZero("提速持续时间");
            this.SpeedDownDuration.ValidateNotZero("减速持续时间");
            this.Group.ValidateNotEmpty("加减速区域的组名");
        }
    }

    /// <summary>
    /// StopTime is an absolute simulator time, not a duration. The changing and holding subclasses
    /// add no fields, so the runtime type alone records the phase.
    /// </summary>
    [ProtoSharp.ProtoMessage, FbMessage]
    public class SpeedUpSnapshot : ComponentSnapshot.IArgs
    {
        #region 字段

        /// <summary>
        /// 结束时间
        /// </summary>
        [ProtoSharp.ProtoField(1), FbField(1)]
        public uint StopTime;

        #endregion
    }

    [ProtoSharp.ProtoMessage, FbMessage]
    public class SpeedDownSnapshot : ComponentSnapshot.IArgs
    {
        #region 字段

        /// <summary>
        /// 结束时间
        /// </summary>
        [ProtoSharp.ProtoField(1), FbField(1)]
        public uint StopTime;

        #endregion
    }

    [ProtoSharp.ProtoMessage,FbMessage]
    public class SpeedUpChangingSnapshot : SpeedUpSnapshot
    {
    }

    [ProtoSharp.ProtoMessage,FbMessage]
    public class SpeedUpHoldingSnapshot : SpeedUpSnapshot
    {
    }

    [ProtoSharp.ProtoMessage, FbMessage]
    public class SpeedDownChangingSnapshot : SpeedDownSnapshot
    {
    }

    [ProtoSharp.ProtoMessage,FbMessage]
    public class SpeedDownHoldingSnapshot : SpeedDownSnapshot
    {
    }

    /// <summary>
    /// The event carries a StopTime that the server has already computed, so every side that
    /// applies it adopts the same deadline instead of recomputing it from its own clock.
    /// </summary>
    [ProtoSharp.ProtoMessage,FbMessage]
    public class SpeedUpChangeStartedEvent : Event.IArgs
    {
        #region 字段

        /// <summary>
        /// 结束时间
        /// </summary>
        [ProtoSharp.ProtoField(1), FbField(1)]
        public uint StopTime;

        #endregion
    }

    [ProtoSharp.ProtoMessage,FbMessage]
    public class SpeedUpHoldStartedEvent : Event.IArgs
    {
        /// <summary>
        /// 结束时间
        /// </summary>
        [ProtoSharp.ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    [ProtoSharp.ProtoMessage,FbMessage]
    public class SpeedDownChangeStartedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    [ProtoSharp.ProtoMessage,FbMessage]
    public class SpeedDownHoldStartedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    /// <summary>
    /// 加速区域 的控制器
    /// </summary>
    public sealed class SpeedChangeableAreaController : SceneElementComponent
    {
        #region 事件

        /// <summary>
        /// The single argument is the controller whose phase just changed; State has already been
        /// replaced when handlers run.
        /// </summary>
        public delegate void SpeedChangeableAreaEventHandler(SpeedChangeableAreaController sender);

        public event SpeedChangeableAreaEventHandler OnSpeedUpChangeStarted;
        public event SpeedChangeableAreaEventHandler OnSpeedUpHoldStarted;
        public event SpeedChangeableAreaEventHandler OnSpeedDownChangeStarted;
        public event SpeedChangeableAreaEventHandler OnSpeedDownHoldStarted;

        #endregion

        #region 字段

        /// <summary>
        /// Set in OnInitialize; Template returns null before then, and StatePercent dereferences
        /// this field.
        /// </summary>
        private SpeedChangeableAreaControllerTemplate m_template;

        #endregion

        #region 方法

        /// <summary>
        /// The cycle starts in speed-up change without applying an event, so OnSpeedUpChangeStarted
        /// is not raised for this first phase. For example, at time 1000 with the default 5000 the
        /// first StopTime is 6000. Enabling updates is what lets OnUpdate drive the later
        /// transitions.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.m_template = (SpeedChangeableAreaControllerTemplate) this.ElementTemplate;
            this.State = new SpeedUpChangingSnapshot
            {
                StopTime = Simulator.Time + this.m_template.SpeedChangeDuration
            };
            IsUpdateEnabled = true;
        }

        /// <summary>
        /// The comparison is strict, so a phase ends on the first update whose time is past
        /// StopTime. Because the next deadline is taken from that update's time, delays add up: an
        /// update at 6016 gives a hold StopTime of 11016 with the default 5000. Clients never
        /// advance the phase themselves.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                switch (this.State)
                {
                    case SpeedUpChangingSnapshot speedUpChanging:
                        if (this.Simulator.Time > speedUpChanging.StopTime)
                        {
                            this.ApplySpeedUpHoldStartedEvent();
                        }
                        break;
                    case SpeedUpHoldingSnapshot speedUpHolding:
                        if (this.Simulator.Time > speedUpHolding.StopTime)
                        {
                            this.ApplySpeedDownChangeStartedEvent();
                        }
                        break;
                    case SpeedDownChangingSnapshot speedDownChanging:
                        if (this.Simulator.Time > speedDownChanging.StopTime)
                        {
                            this.ApplySpeedDownHoldStartedEvent();
                        }
                        break;
                    case SpeedDownHoldingSnapshot speedDownHolding:
                        if (this.Simulator.Time > speedDownHolding.StopTime)
                        {
                            this.ApplySpeedUpChangeStartedEvent();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// A transition happens only when the current snapshot and the event form the expected
        /// pair. Any other pairing, such as a repeated or out-of-order event, leaves State
        /// unchanged and raises nothing. State is replaced before the handler is invoked, so
        /// subscribers already see the new IsSpeedUp and StatePercent values.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (this.State)
            {
                case SpeedUpChangingSnapshot speedUpChanging
                    when args is SpeedUpHoldStartedEvent speedUpHoldStartedEvent:
                    this.State = new SpeedUpHoldingSnapshot
                    {
                        StopTime = speedUpHoldStartedEvent.StopTime
                    };
                    this.OnSpeedUpHoldStarted?.Invoke(this);
                    break;

                case SpeedUpHoldingSnapshot speedUpHolding
                    when args is SpeedDownChangeStartedEvent speedDownChangingStartedEvent:
                    this.State = new SpeedDownChangingSnapshot
                    {
                        StopTime = speedDownChangingStartedEvent.StopTime
                    };
                    this.OnSpeedDownChangeStarted?.Invoke(this);
                    break;

                case SpeedDownChangingSnapshot speedDownChanging
                    when args is SpeedDownHoldStartedEvent speedDownHoldStartedEvent:
                    this.State = new SpeedDownHoldingSnapshot
                    {
                        StopTime = speedDownHoldStartedEvent.StopTime
                    };
                    this.OnSpeedDownHoldStarted?.Invoke(this);
                    break;

                case SpeedDownHoldingSnapshot speedDownHolding
                    when args is SpeedUpChangeStartedEvent speedUpChangingStarted:
                    this.State = new SpeedUpChangingSnapshot
                    {
                        StopTime = speedUpChangingStarted.StopTime
                    };
                    this.OnSpeedUpChangeStarted?.Invoke(this);
                    break;
            }
        }

        /// <summary>
        /// None of these helpers changes State; the move to the next snapshot is made in
        /// OnEventApplied, and only from the phase that matches the event.
        /// </summary>
        private void ApplySpeedUpChangeStartedEvent()
        {
            this.ApplyEvent(new SpeedUpChangeStartedEvent
            {
                StopTime = Simulator.Time + this.m_template.SpeedChangeDuration
            });
        }

        /// <summary>
        /// The hold deadline uses SpeedUpDuration, while both change phases use
        /// SpeedChangeDuration.
        /// </summary>
        private void ApplySpeedUpHoldStartedEvent()
        {
            this.ApplyEvent(new SpeedUpHoldStartedEvent
            {
                StopTime = Simulator.Time + this.m_template.SpeedUpDuration
            });
        }

        private void ApplySpeedDownChangeStartedEvent()
        {
            this.ApplyEvent(new SpeedDownChangeStartedEvent
            {
                StopTime = Simulator.Time + this.m_template.SpeedChangeDuration
            });
        }

        private void ApplySpeedDownHoldStartedEvent()
        {
            this.ApplyEvent(new SpeedDownHoldStartedEvent
            {
                StopTime = Simulator.Time + this.m_template.SpeedDownDuration
            });
        }

        #endregion

        #region 属性

        /// <summary>
        /// This is true in both speed-up phases because the changing and holding snapshots both
        /// derive from SpeedUpSnapshot.
        /// </summary>
        public bool IsSpeedUp
        {
            get { return this.State is SpeedUpSnapshot; }
        }

        public bool IsSpeedDown
        {
            get { return this.State is SpeedDownSnapshot; }
        }

        /// <summary>
        /// This tests the exact phase, so it is false during the speed-up hold even though
        /// IsSpeedUp is true.
        /// </summary>
        public bool IsSpeedUpChanging
        {
            get { return this.State is SpeedUpChangingSnapshot; }
        }

        public bool IsSpeedDownChanging
        {
            get { return this.State is SpeedDownChangingSnapshot; }
        }

        /// <summary>
        ///  加速区域的状态的进度，最小 0 ，最大1
        /// </summary>
        public float StatePercent
        {
            get
            {
                // In a change phase, progress is 1 minus remaining time divided by
                // SpeedChangeDuration, for example StopTime 6000, time 4000 and duration 5000 give
                // 1 - 2000/5000 = 0.6. Math.Max keeps the result at 0 or above if the remaining
                // time exceeds the duration. Hold phases report 1, and any other State, including
                // null, throws NotSupportedException.
                switch (this.State)
                {
                    case SpeedUpChangingSnapshot speedUpChanging:
                    {
                        float restTime = MathUtils.SafeSub(speedUpChanging.StopTime, Simulator.Time);
                        return Math.Max(0, 1 - restTime / this.m_template.SpeedChangeDuration);
                    }
                    case SpeedUpHoldingSnapshot speedUpHolding:
                        return 1;
                    case SpeedDownChangingSnapshot speedDownChanging:
                    {
                        float restTime = MathUtils.SafeSub(speedDownChanging.StopTime, Simulator.Time);
                        return Math.Max(0, 1 - restTime / this.m_template.SpeedChangeDuration);
                    }
                    case SpeedDownHoldingSnapshot speedDownHolding:
                        return 1;
                }

                throw new NotSupportedException("不存在的状态");
            }
        }

        public SpeedChangeableAreaControllerTemplate Template
        {
            get { return this.m_template; }
        }

        #endregion
    }
}
