/*
 * Keeps track of whether a character is idle or holding a pickable item, using an event-driven
 * state machine. On the server, use and abort commands, the character's death, game over and the
 * held item's own use all lead to ItemHoldingStarted or ItemHoldingStopped events. OnEventApplied
 * then swaps the state snapshot and raises the holding events, and it does this without any server
 * check. The held item is not stored. It is looked up from the entity id in the holding snapshot
 * and cached. Every pick, use and abort query first passes the same CanDoAction gate.
 */
using Brivabex.Protocol;

namespace Brivabex.Protocol.Battle
{
    public sealed class ItemPicker : CharacterComponent, ICountDownProgress
    {
        public delegate void ItemPickerEventHandler(ItemPicker sender, PickableItem item);
        public event ItemPickerEventHandler OnItemHoldingStarted;
        public event ItemPickerEventHandler OnItemHoldingStopped;
        public ItemPickerEventHandler OnItemReleased;
        public ItemPickerEventHandler OnItemUsed;

        /// <summary>
        /// Cache of the held item, resolved from the holding snapshot's entity id instead of being
        /// stored directly.
        /// </summary>
        private CachedProperty<PickableItem> m_holdingItem;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The first delegate checks whether a cached value still fits the state: the same
            // entity id while holding, or null while idle. The second finds the item in the scene
            // from the snapshot's id, or returns null when idle.
            this.m_holdingItem = new CachedProperty<PickableItem>((PickableItem v) => this.State is ItemPickerHoldingSnapshot value ? (v != null && v.Entity.Id == (InstanceId)value.ItemEntityId) : v == null, delegate
            {
                ComponentSnapshot.IArgs state = base.State;
                if (!(state is ItemPickerHoldingSnapshot itemPickerHoldingSnapshot))
                {
                    return null;
                }
                return base.Scene.FindEntity<Item, PickableItem>((InstanceId)itemPickerHoldingSnapshot.ItemEntityId);
            });
            // Every picker starts idle, so the switch in OnEventApplied always has one of its two
            // states to match.
            base.State = new ItemPickerIdleSnapshot();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Death and game-over reactions are server-only. OnDestroy repeats the same IsServer
            // check, so only subscriptions that were made get removed.
            if (base.IsServer)
            {
                base.Life.OnDied += Life_OnDied;
                base.GameManager.ProcessController.OnGameOver += ProcessController_OnGameOver;
            }
        }

        protected override void OnDestroy()
        {
            if (base.IsServer)
            {
                base.Life.OnDied -= Life_OnDied;
                base.GameManager.ProcessController.OnGameOver -= ProcessController_OnGameOver;
            }
            base.OnDestroy();
        }

        private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
        {
            // isAbort keeps its default of true, so an item being released when the character dies
            // gets OnUseAborted rather than OnUseInterrupted.
            if (base.IsServer && IsHoldingItem)
            {
                ApplyItemHoldingStoppedEvents();
            }
        }

        private void ProcessController_OnGameOver(ProcessController sender)
        {
            // On game over, only an item that is being released is stopped. An item that is merely
            // picked stays held. The null-conditional makes this a no-op when nothing is held.
            if (HoldingItem?.IsReleasing ?? false)
            {
                ApplyItemHoldingStoppedEvents();
            }
        }

        protected override void OnCommandReceived(Command.IArgs args)
        {
            // On the server, use and abort commands are consumed here and never reach the base
            // class. Other commands, and every command on a client, fall through to base.
            if (base.IsServer)
            {
                switch (args)
                {
                    case UseItemCommand c:
                        OnUseItemCommand(c);
                        return;
                    case AbortItemCommand c2:
                        OnAbortItemCommand(c2);
                        return;
                }
            }
            base.OnCommandReceived(args);
        }

        private void OnUseItemCommand(UseItemCommand c)
        {
            if (base.IsServer && CanUseItem())
            {
                // Before use starts, driving is ended and cheese eating is aborted if allowed. The
                // item then gets the command through OnUseStarted.
                if (base.VehicleDriver.IsDriving)
                {
                    base.VehicleDriver.ApplyDrivingCompletedEvents();
                }
                if (base.CheeseEater != null && base.CheeseEater.CanAbortEatCheese())
                {
                    base.CheeseEater.ApplyCheeseEatingAbortedEvent();
                }
                HoldingItem.OnUseStarted(this, c);
            }
        }

        private void OnAbortItemCommand(AbortItemCommand c)
        {
            // checkAbort only: this passes solely when the held item is abortable and currently
            // releasing.
            if (base.IsServer && CanAbortItem(checkAbort: true, checkReplace: false, null))
            {
                ApplyItemHoldingStoppedEvents();
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            // A start event is acted on only while idle, and a stop event only while holding. Any
            // other pairing, such as a second start while already holding, is ignored here.
            switch (base.State)
            {
                case ItemPickerIdleSnapshot itemPickerIdleSnapshot:
                    if (!(args is ItemHoldingStartedEvent e))
                    {
                        break;
                    }
                    OnItemHoldingStartedEvent(e);
                    break;
                case ItemPickerHoldingSnapshot itemPickerHoldingSnapshot:
                    if (!(args is ItemHoldingStoppedEvent))
                    {
                        break;
                    }
                    OnItemHoldingStoppedEvent();
                    break;
            }
        }

        private void OnItemHoldingStartedEvent(ItemHoldingStartedEvent e)
        {
            // The state is replaced before the handlers run, so HoldingItem inside them already
            // resolves from the new id.
            base.State = new ItemPickerHoldingSnapshot
            {
                ItemEntityId = e.ItemEntityId
            };
            this.OnItemHoldingStarted?.Invoke(this, HoldingItem);
        }

        private void OnItemHoldingStoppedEvent()
        {
            // Captured before going idle, because afterwards the cache treats only null as valid
            // and HoldingItem would return null.
            PickableItem holdingItem = HoldingItem;
            base.State = new ItemPickerIdleSnapshot();
            this.OnItemHoldingStopped?.Invoke(this, holdingItem);
        }

        internal void OnPickableItemUsed(PickableItem pickableItem)
        {
            // If the current item is still only picked and the new one could replace it, the old
            // item is dropped first. The new item is then notified. It is held only if it is
            // holdable and was not used up on pickup, and its OnUsed subscription ends the holding
            // when it is used later.
            if (CanAbortItem(checkAbort: false, checkReplace: true, pickableItem))
            {
                ApplyItemHoldingStoppedEvents();
            }
            pickableItem.OnPickedUp(this);
            if (pickableItem.Template.IsHoldable && !pickableItem.IsUsed)
            {
                ApplyItemHoldingStartedEvent(pickableItem);
                pickableItem.OnUsed += PickableItem_OnUsed;
            }
        }

        private void PickableItem_OnUsed(PickableItem sender, ItemPicker picker)
        {
            if (base.IsServer)
            {
                ApplyItemHoldingStoppedEvents();
            }
        }

        private void ApplyItemHoldingStartedEvent(PickableItem item)
        {
            ApplyEvent(new ItemHoldingStartedEvent
            {
                ItemEntityId = (uint)item.Entity.Id
            });
        }

        internal void ApplyItemHoldingStoppedEvents(bool isAbort = true)
        {
            // HoldingItem is dereferenced without a null check, so this must only run while an
            // item is held. Releasing items are aborted or interrupted according to isAbort,
            // picked items are removed, and the stop event is applied last.
            PickableItem holdingItem = HoldingItem;
            holdingItem.OnUsed -= PickableItem_OnUsed;
            if (holdingItem.IsReleasing)
            {
                if (isAbort)
                {
                    holdingItem.OnUseAborted(this);
                }
                else
                {
                    holdingItem.OnUseInterrupted(this);
                }
            }
            else if (holdingItem.IsPicked)
            {
                holdingItem.ApplyRemovedEvent();
            }
            ApplyEvent(new ItemHoldingStoppedEvent());
        }

        public Command.IArgs CreateUseCommand()
        {
            return new UseItemCommand();
        }

        public bool CanPickUpItem(PickableItem item, bool checkHoldable = true)
        {
            return GetPickItemResult(item, checkHoldable) == PickItemResult.Ok;
        }

        public PickItemResult GetPickItemResult(PickableItem item, bool checkHoldable = true)
        {
            // Checks run in order: lost control, then holding conflicts, then the item's own
            // rules. For example, carrying cheese and walking onto a holdable item returns
            // HoldingOtherItem, while a non-holdable item goes on to item.GetPickItemResult.
            if (!CanDoAction())
            {
                return PickItemResult.LostControl;
            }
            if (checkHoldable && ((IsHoldingItem || (base.CheeseTransporter != null && base.CheeseTransporter.IsTransportingCheese)) && item.Template.IsHoldable))
            {
                return PickItemResult.HoldingOtherItem;
            }
            return item.GetPickItemResult(this);
        }

        /// <summary>
        /// This overload ignores any specific item and checks only the control gate.
        /// </summary>
        public bool CanPickUpItem()
        {
            return CanDoAction();
        }

        public UseItemResult GetUseItemResult()
        {
            // Checks run in order: no item, then skill in use, then lost control, then the item's
            // own verdict. A skill in use is reported even when control is also lost.
            if (HoldingItem == null)
            {
                return UseItemResult.NotHoldingItem;
            }
            if (base.CharacterSkill.IsBeingUsed)
            {
                return UseItemResult.SkillBeingUsed;
            }
            if (!CanDoAction())
            {
                return UseItemResult.LostControl;
            }
            return HoldingItem.GetUseItemReslt();
        }

        public bool CanUseItem()
        {
            return GetUseItemResult() == UseItemResult.Ok;
        }

        public bool CanAbortItem(bool checkAbort = true, bool checkReplace = true, PickableItem pi = null)
        {
            // Returns false when control is lost, when nothing is held, or when a non-abortable
            // item is being released. The abort path needs an abortable item that is releasing.
            // The replace path needs the held item to be only picked, and pi to be a holdable item
            // this picker could pick up.
            if (!CanDoAction())
            {
                return false;
            }
            if (HoldingItem != null)
            {
                if (!HoldingItem.Template.IsUseAbortable && HoldingItem.IsReleasing)
                {
                    return false;
                }
                if (checkAbort && HoldingItem.Template.IsUseAbortable && HoldingItem.IsReleasing)
                {
                    return true;
                }
                if (checkReplace && HoldingItem.IsPicked && HasReplaceableItem(pi))
                {
                    return true;
                }
            }
            return false;
        }

        private bool CanDoAction()
        {
            // True only when the game has started and is not over, and the character is alive, on
            // the ground and able to move.
            return base.GameManager.ProcessController.IsGameStarted && !base.GameManager.ProcessController.IsGameOver && base.Life.IsAlive && base.Life.IsGround && base.Motion.CanMove(null, false);
        }

        public bool HasReplaceableItem(PickableItem pi)
        {
            // checkHoldable is false so that the item already held does not return
            // HoldingOtherItem and block its own replacement.
            if (pi != null && pi.Template.IsHoldable && CanPickUpItem(pi, checkHoldable: false))
            {
                return true;
            }
            return false;
        }

        public bool IsIdle => State is ItemPickerIdleSnapshot;

        public bool IsHoldingItem => State is ItemPickerHoldingSnapshot;

        public PickableItem HoldingItem => m_holdingItem.GetValue();

        /// <summary>
        /// Both countdown values are forwarded from the held item. They are null when nothing is
        /// held or when the item has no countdown.
        /// </summary>
        uint? ICountDownProgress.RemainingDuration => (HoldingItem as ICountDownProgress)?.RemainingDuration;

        uint? ICountDownProgress.TotalDuration => (HoldingItem as ICountDownProgress)?.TotalDuration;
    }
}
