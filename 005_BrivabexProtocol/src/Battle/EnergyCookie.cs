/*
 * Defines the energy cookie item: picking it up either gives the full AP buff at once or leaves
 * the picker holding a buff for a limited time. OnPickedUp applies picked, used and
 * holding-started events in that order. If the picker has a slot for the main buff, the cookie
 * refills AP, adds the buff and removes itself. Otherwise it adds the holding buff and waits: the
 * picker's first AP consumption swaps that buff for the main one. Death, or passing StopTime in
 * OnUpdate, removes the cookie.
 */
using System.Xml.Serialization;
using static Brivabex.Protocol.Battle.Event;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;
namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 能量饼干
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class EnergyCookieTemplate : AddBuffItemTemplate
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public string HoldingBuffTemplateId = "EnergyCookieHolding"; // 持有BUFF


        /// <summary>
        /// Milliseconds of simulator time, judging by the sums with Simulator.Time; the default
        /// gives a 30-second hold.
        /// </summary>
        [ProtoField(2), FbField(2), XmlAttribute]
        public uint HoldingDuration = 30000; // 持有时间


        public override void Validate()
        {

            base.Validate();
            HoldingBuffTemplateId.ValidateNotEmpty("持有道具的Buff");
            HoldingDuration.ValidateNotZero("持有时间"); 
        }
        /// <summary>
        /// The cookie must outlive its use so it can track the holding period, and it removes
        /// itself through ApplyRemovedEvent.
        /// </summary>
        public override bool AutoDestroyAfterUsed
        {
            get { return false; }
        }

    }

    /// <summary>
    /// 能量饼干持有
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class EnergyCookieHoldingSnapshot : PickableItemUsedSnapshot
    {
        /// <summary>
        /// Absolute simulator time after which OnUpdate removes a cookie that is still held.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }
    /// <summary>
    /// 能量饼干已使用事件
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class EnergyCookieHoldingStartedEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    // 能量饼干
    public sealed class EnergyCookie : AddBuffItem
    {
        protected override void OnInitialize()
        {
            base.OnInitialize();
            IsUpdateEnabled = true;
        }
        protected internal override void OnPickedUp(ItemPicker picker)
        {
            if (IsServer)
            {
                // 拾取
                ApplyPickedEvent(picker);
                // 使用                 
                ApplyUsedEvent();
                // 持有事件
                ApplyEnergyCookieHoldingStartedEvent();


                if (Picker.BuffManager.HasBuffSlot(Template.BuffTemplateId))
                {
                    Picker.AP.ApplyFullRecoveredEvent();
                    // The buff's source is the cookie's id, which lets the holding buff later be
                    // removed by source without touching other cookies' buffs.
                    Picker.BuffManager.ApplyBuffAddedEvent(Template.BuffTemplateId, (uint)Id, Simulator.Time + Template.BuffDuration, 1);
                    // 直接销毁
                    ApplyRemovedEvent();


                }
                else
                {
                    // 否则添加持有BUFF
                    Picker.BuffManager.ApplyBuffAddedEvent(TheTemplate.HoldingBuffTemplateId, (uint)Id, Simulator.Time + TheTemplate.HoldingDuration, 1);
                    picker.AP.OnAPConsumingStarted += OnAPConsumingStarted;
                    picker.Life.OnDied += Life_OnDied;
                }






            }

        }
        protected override void OnDestroy()
        {
            if (IsServer)
            {
                // These unsubscribe the handlers attached in the holding branch of OnPickedUp.
                Picker.AP.OnAPConsumingStarted -= OnAPConsumingStarted;
                Picker.Life.OnDied -= Life_OnDied;
            }
            base.OnDestroy();
        }
        private void OnAPConsumingStarted(AP sender)
        {
            if (IsServer)
            {
                // Only a cookie still in the holding state responds, so one AP consumption
                // triggers the swap at most once before the cookie is removed.
                if (IsHolding)
                {
                    // 加满
                    Picker.AP.ApplyFullRecoveredEvent();
                    // 移除持有BUFF
                    Picker.BuffManager.ApplyBuffRemovedEventBySource(TheTemplate.HoldingBuffTemplateId, (uint)Id);
                    // 添加使用BUFF
                    Picker.BuffManager.ApplyBuffAddedEvent(Template.BuffTemplateId, (uint)Id, Simulator.Time + Template.BuffDuration, 1);
                    // 已使用
                    ApplyRemovedEvent();
                }
            }
        }
        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            if (IsServer)
            {
                ApplyRemovedEvent();
            }
        }
        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (IsServer)
            {
                if (State is EnergyCookieHoldingSnapshot s)
                    if (Simulator.Time > s.StopTime)
                        ApplyRemovedEvent();
            }
        }
        protected override void OnEventApplied(IArgs args)
        {
            base.OnEventApplied(args);
            // EnergyCookieHoldingSnapshot derives from PickableItemUsedSnapshot, so events still
            // reach the handler while holding.
            if (State is PickableItemUsedSnapshot s)
                OnEventApplied_Used(s, args);
        }
        private void OnEventApplied_Used(PickableItemUsedSnapshot s, IArgs args)
        {
            switch (args)
            {
                case EnergyCookieHoldingStartedEvent e:
                    // The picker id is copied from the used snapshot so that the holding state
                    // keeps track of its owner.
                    State = new EnergyCookieHoldingSnapshot
                    {
                        PickerEntityId = s.PickerEntityId,
                        StopTime = e.StopTime
                    };
                    break;
                // Other events are left to the base class.
                default: break;
            }

        }
        private void ApplyEnergyCookieHoldingStartedEvent()
        {
            ApplyEvent(new EnergyCookieHoldingStartedEvent()
            {
                StopTime = Simulator.Time + TheTemplate.HoldingDuration,
            });
        }

        protected internal override PickItemResult GetPickItemResult(ItemPicker picker)
        {
            var r = base.GetPickItemResult(picker);
            if (r != PickItemResult.Ok) return r;
            // Picking is refused with PickerFullAP when AP is not below its maximum. Example: 100
            // of 100 is refused, and 99 of 100 passes.
            if (!(picker.AP.Value < picker.AP.MaxValue)) return PickItemResult.PickerFullAP;
            return PickItemResult.Ok;
        }
        private EnergyCookieTemplate TheTemplate
        {
            get { return (EnergyCookieTemplate)ItemTemplate; }
        }
        public bool IsHolding
        {
            get { return State is EnergyCookieHoldingSnapshot; }
        }
    }
} 
