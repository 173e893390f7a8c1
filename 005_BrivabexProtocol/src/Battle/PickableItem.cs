/*
 * Tracks a pickable item through four State snapshots: idle, picked by a character, releasing, and
 * used. The virtual hooks apply events only on the server, and subclasses call the protected Apply
 * helpers. OnEventApplied routes each event by the current state, so an event changes State only
 * when that state accepts it; it then raises the item's callbacks and the picker's. The picker is
 * not kept in a field but resolved from the snapshot's PickerEntityId through a cached lookup.
 * Abort and interrupt always remove the entity from the scene, and use removes it when the
 * template's AutoDestroyAfterUsed is true.
 */
namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 可拾取物品。
    /// </summary>
    public abstract class PickableItem : ItemComponent
    {
        /// <summary>
        /// 可拾取物品调用失败事件委托。
        /// </summary>
        /// <param name="sender">请求拾取物品的实例。</param>
        /// <param name="picker">物品拾取者。</param>
        public delegate void PickFailedEventHandler(PickableItem sender, ItemPicker picker, PickItemResult result);

        /// <summary>
        /// 可拾取物品事件委托。
        /// </summary>
        /// <param name="sender">实例。</param>
        /// <param name="picker">物品拾取者。</param>
        public delegate void PickableItemEventHandler(PickableItem sender, ItemPicker picker);

        /// <summary>
        /// 拾取物品事件。
        /// </summary>
        public PickableItemEventHandler OnPicked;

        /// <summary>
        /// 释放物品事件。
        /// </summary>
        public PickableItemEventHandler OnReleased;

        /// <summary>
        /// 使用物品事件。
        /// </summary>
        public PickableItemEventHandler OnUsed;

        /// <summary>
        /// 中断使用物品事件。
        /// </summary>
        public PickableItemEventHandler OnInterrupted;

        /// <summary>
        /// 拾取物品失败事件。
        /// </summary>
        public PickFailedEventHandler OnPickFailed;

        /// <summary>
        /// 物品拾取更新器。
        /// </summary>
        private CachedProperty<ItemPicker> m_picker;

        /// <summary>
        /// 初始化。
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The first lambda checks a candidate picker against the current State. When State is
            // picked or used, the candidate must be non-null and carry the snapshot's
            // PickerEntityId; otherwise it must be null. The second lambda finds that Character
            // entity's ItemPicker by the id, or returns null when State holds no picker.
            m_picker = new CachedProperty<ItemPicker>(v =>
            {
                switch (State)
                {
                    // A releasing snapshot is also a PickableItemPickedSnapshot by inheritance, so
                    // this case covers releasing too and Picker still resolves while releasing.
                    case PickableItemPickedSnapshot s: return v != null && v.Entity.Id == (InstanceId)s.PickerEntityId;
                    case PickableItemUsedSnapshot s: return v != null && v.Entity.Id == (InstanceId)s.PickerEntityId;
                    default: return v == null;
                }
            }, () =>
            {
                switch (State)
                {
                    case PickableItemPickedSnapshot s: return Scene.FindEntity<Character, ItemPicker>((InstanceId)s.PickerEntityId);
                    case PickableItemUsedSnapshot s: return Scene.FindEntity<Character, ItemPicker>((InstanceId)s.PickerEntityId);
                    default: return null;
                }
            });

            State = new PickableItemIdleSnapshot();
        }

        /// <summary>
        /// 拾取物品。
        /// </summary>
        protected internal virtual void OnPickedUp(ItemPicker picker)
        {
            // Only the server applies the picked event.
            if (IsServer)
                ApplyPickedEvent(picker);
        }

        /// <summary>
        /// 使用物品开始。
        /// </summary>
        protected internal virtual void OnUseStarted(ItemPicker picker, UseItemCommand c)
        {
        }

        /// <summary>
        /// 使用物品终止。
        /// </summary>
        protected internal virtual void OnUseAborted(ItemPicker picker)
        {
            // On the server an abort also removes the entity, through ApplyAbortedEvent.
            if (IsServer)
                ApplyAbortedEvent();
        }

        /// <summary>
        /// 使用物品中断。
        /// </summary>
        protected internal virtual void OnUseInterrupted(ItemPicker picker)
        {
            if (IsServer)
                ApplyInterruptedEvent();
        }

        /// <summary>
        /// 事件已经应用。
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            // Releasing must be tested before Picked, since a releasing snapshot also matches the
            // Picked case. Used falls to default, so no event moves an item out of the used state.
            switch (State)
            {
                case PickableItemIdleSnapshot s: OnEventApplied_Idle(args); break;
                case PickableItemReleasingSnapshot s: OnEventApplied_Releasing(args); break;
                case PickableItemPickedSnapshot s: OnEventApplied_Picked(args); break;
                default: break;
            }
        }

        /// <summary>
        /// 事件已经应用。
        /// </summary>
        private void OnEventApplied_Idle(Event.IArgs args)
        {
            switch (args)
            {
                // Idle accepts only the picked event; other events are ignored.
                case PickableItemPickedEvent e: OnPickableItemPickedEvent(e); break;
                default: break;
            }
        }

        /// <summary>
        /// 事件已经应用。
        /// </summary>
        private void OnEventApplied_Picked(Event.IArgs args)
        {
            switch (args)
            {
                // A picked item can only be used or released.
                case PickableItemUsedEvent e: OnPickableItemUsedEvent(e); break;
                case PickableItemReleasedEvent e: OnPickableItemReleasedEvent(e); break;
                default: break;
            }
        }

        /// <summary>
        /// 事件已经应用。
        /// </summary>
        private void OnEventApplied_Releasing(Event.IArgs args)
        {
            switch (args)
            {
                // From releasing, use, interrupt and abort all end in the used state.
                case PickableItemUsedEvent e: OnPickableItemUsedEvent(e); break;
                case PickableItemInterruptedEvent e: OnPickableItemInterruptedEvent(e); break;
                case PickableItemAbortedEvent e: OnPickableItemAbortedEvent(e); break;
                default: break;
            }
        }

        /// <summary>
        /// 事件已经应用。
        /// </summary>
        private void OnPickableItemPickedEvent(PickableItemPickedEvent e)
        {
            State = new PickableItemPickedSnapshot
            {
                PickerEntityId = e.PickerEntityId
            };
            OnPicked?.Invoke(this, Picker);
        }

        /// <summary>
        /// 事件已经应用。
        /// </summary>
        private void OnPickableItemReleasedEvent(PickableItemReleasedEvent e)
        {
            // Picker is read before State is replaced, and its id is copied into the releasing
            // snapshot, so Picker keeps resolving to the same character. StopTime may be null.
            var picker = Picker;
            State = new PickableItemReleasingSnapshot
            {
                PickerEntityId = (uint)picker.Entity.Id,
                StopTime = e.StopTime
            };
            OnReleased?.Invoke(this, picker);
            // The item's own callback runs before the picker's.
            picker.OnItemReleased?.Invoke(picker, this);
        }

        /// <summary>
        /// 事件已经应用。
        /// </summary>
        private void OnPickableItemUsedEvent(PickableItemUsedEvent e)
        {
            var picker = Picker;
            State = new PickableItemUsedSnapshot
            {
                PickerEntityId = (uint)picker.Entity.Id
            };
            OnUsed?.Invoke(this, picker);
            picker.OnItemUsed?.Invoke(picker, this);
        }

        private void OnPickableItemInterruptedEvent(PickableItemInterruptedEvent e)
        {
            var picker = Picker;
            // An interrupt also ends in the used state. OnInterrupted fires first, then the same
            // OnUsed and picker callbacks, so used listeners see interrupted items too.
            State = new PickableItemUsedSnapshot
            {
                PickerEntityId = (uint)picker.Entity.Id
            };
            OnInterrupted?.Invoke(this, picker);
            OnUsed?.Invoke(this, picker);
            picker.OnItemUsed?.Invoke(picker, this);
        }

        private void OnPickableItemAbortedEvent(PickableItemAbortedEvent e)
        {
            var picker = Picker;
            // An abort ends in the used state like a use, but without OnInterrupted.
            State = new PickableItemUsedSnapshot
            {
                PickerEntityId = (uint)picker.Entity.Id
            };
            OnUsed?.Invoke(this, picker);
            picker.OnItemUsed?.Invoke(picker, this);
        }

        /// <summary>
        /// 应用拾取事件。
        /// </summary>
        protected void ApplyPickedEvent(ItemPicker picker)
        {
            ApplyEvent(new PickableItemPickedEvent
            {
                PickerEntityId = (uint)picker.Entity.Id
            });
        }

        /// <summary>
        /// 应用释放物品事件。
        /// </summary>
        protected void ApplyReleasedEvent(uint? stopTime = default)
        {
            ApplyEvent(new PickableItemReleasedEvent()
            {
                StopTime = stopTime
            });
        }

        /// <summary>
        /// 应用使用事件。
        /// </summary>
        protected void ApplyUsedEvent()
        {
            // The used event is applied before any removal, so State and callbacks change first.
            // PickableItemTemplate defaults AutoDestroyAfterUsed to true.
            ApplyEvent(new PickableItemUsedEvent());

            if (Template.AutoDestroyAfterUsed)
                Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Entity.Id));
        }

        /// <summary>
        /// 应用终止事件。
        /// </summary>
        protected void ApplyAbortedEvent()
        {
            // Unlike use, abort always removes the entity afterwards.
            ApplyEvent(new PickableItemAbortedEvent());
            Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Entity.Id));
        }

        /// <summary>
        /// 应用中断事件。
        /// </summary>
        protected void ApplyInterruptedEvent()
        {
            ApplyEvent(new PickableItemInterruptedEvent());
            Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Entity.Id));
        }

        /// <summary>
        /// 应用移除事件。
        /// </summary>
        internal void ApplyRemovedEvent()
        {
            Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Entity.Id));
        }

        /// <summary>
        /// 是否可以拾取物品。
        /// </summary>
        protected internal virtual bool CanBePickedUp(ItemPicker picker)
        {
            if (!IsIdle)
                return false;

            return CheckPickerRole(picker);
        }

        /// <summary>
        /// 获取拾取物品。
        /// </summary>
        protected internal virtual PickItemResult GetPickItemResult(ItemPicker picker)
        {
            // Every non-idle state, releasing and used included, reports ItemAlreadyPicked, and
            // this is checked before the role.
            if (!IsIdle)
                return PickItemResult.ItemAlreadyPicked;

            if (!CheckPickerRole(picker))
                return PickItemResult.PickerRoleNotMatch;

            return PickItemResult.Ok;
        }
        
        /// <summary>
        /// 检查拾取者角色是否匹配。
        /// </summary>
        public bool CheckPickerRole(ItemPicker picker)
        {
            // Only an exact Cat or Mouse value restricts the picker. All, or any other value
            // including combined flags, accepts every picker.
            switch (Template.PickerRole)
            {
                case CharacterFlags.Cat: return picker.Cat != null;
                case CharacterFlags.Mouse: return picker.Mouse != null;
            }

            return true;
        }

        /// <summary>
        /// 获取使用物品结果。
        /// </summary>
        protected internal virtual UseItemResult GetUseItemReslt()
        {
            // The usable flag is checked first. An idle or picked item passes; only used or
            // releasing items report AlreadyUsed.
            if (!Template.IsUsable)
                return UseItemResult.Unusable;

            if (IsUsed || IsReleasing)
                return UseItemResult.AlreadyUsed;

            return UseItemResult.Ok;
        }

        /// <summary>
        /// 是否空闲。
        /// </summary>
        public bool IsIdle => State is PickableItemIdleSnapshot;

        /// <summary>
        /// 是否已拾取。
        /// </summary>
        public bool IsPicked => State is PickableItemPickedSnapshot;

        /// <summary>
        /// 是否已释放。
        /// </summary>
        public bool IsReleasing => State is PickableItemReleasingSnapshot;

        /// <summary>
        /// 是否已使用。
        /// </summary>
        public bool IsUsed => State is PickableItemUsedSnapshot;

        /// <summary>
        /// 物品拾取者。
        /// </summary>
        public ItemPicker Picker => m_picker.GetValue();

        /// <summary>
        /// 模板。
        /// </summary>
        public PickableItemTemplate Template => (PickableItemTemplate)ItemTemplate;
    }
}
