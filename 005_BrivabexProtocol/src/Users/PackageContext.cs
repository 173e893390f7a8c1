/*
 * Checks inventory and treasure-slot requests for one user and turns each into an event; a
 * separate apply step is what actually changes state. The creating methods (IncreaseItem,
 * IncreaseTreasure, StartOpenTreasure, CompleteOpenTreasure and others) fill in a result code R
 * and details. OnApplyEvent later dispatches each event to a handler that mutates m_items,
 * State.TreasureSlots and State.ItemFallStatuses. Item amounts live in m_items between snapshots
 * and are copied back to State.Items by OnCreateSnapshot. Item-fall miss counts are staged in
 * m_dirtyItemFallStatuses while a fall list rolls, then emitted as update events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Users
{
    public sealed class PackageContext : GameplayContext<PackageSnapshot>, ItemFallList.IContext
    {
        /// <summary>
        /// Live item store keyed by Id; it takes over from State.Items, which is only refreshed in
        /// OnCreateSnapshot.
        /// </summary>
        Dictionary<string, PackageSnapshot.Item> m_items = new Dictionary<string, PackageSnapshot.Item>();
        /// <summary>
        /// Miss-count changes staged by the ItemFallList.IContext callbacks during one roll, before
        /// they become ItemFallStatusUpdatedEvents.
        /// </summary>
        List<PackageSnapshot.ItemFallStatus> m_dirtyItemFallStatuses = new List<PackageSnapshot.ItemFallStatus>();

        internal PackageContext(UserEntity user, PackageSnapshot snapshot)
            : base(user, snapshot)
        {
            // Dictionary.Add throws on a repeated Id, so a snapshot holding two items with the
            // same Id fails here.
            if (snapshot.Items != null)
            {
                foreach (var item in snapshot.Items)
                    m_items.Add(item.Id, item);
            }
        }

        internal override void OnCreateSnapshot()
        {
            base.OnCreateSnapshot();
            // Copies the dictionary values back so the snapshot reflects amounts changed since
            // construction.
            State.Items = m_items.Values.ToList();
        }

        internal ItemIncreasedEvent IncreaseItem(ItemProps props)
        {
            ItemIncreasedEvent e = User.CreateEvent<ItemIncreasedEvent>();
            e.Props = props;

            // A missing template or a treasure template is rejected here; treasures must go
            // through IncreaseTreasure and occupy slots instead.
            var template = DataConfig.UserItems.Items.FindElement(e.Props.Id);
            if (template == null || template is TreasureTemplate)
            {
                e.R = ItemIncreasedEvent.Result.InvalidItemTemplateId;
                return e;
            }

            var item = FindItem(props.Id);
            // The null-conditional makes a missing item compare as not full, so a first grant is
            // never rejected here. When no check fails, R keeps the value the event was created
            // with.
            if (item?.Amount >= DataConfig.UserItems.MaxItemCount)
            {
                e.R = ItemIncreasedEvent.Result.MaxItemAmount;
                return e;
            }

            return e;
        }

        internal ItemDecreasedEvent DecreaseItem(ItemProps props)
        {
            ItemDecreasedEvent e = User.CreateEvent<ItemDecreasedEvent>();
            e.Props = props;

            var template = DataConfig.UserItems.Items.FindElement(e.Props.Id);
            if (template == null || template is TreasureTemplate)
            {
                e.R = ItemDecreasedEvent.Result.InvalidItemTemplateId;
                return e;
            }

            var item = FindItem(props.Id);
            // A missing item counts as amount zero, so any decrease of it is rejected.
            if (item == null || item.Amount < props.Amount)
            {
                e.R = ItemDecreasedEvent.Result.NotEnoughItemAmount;
                return e;
            }

            return e;
        }

        internal TreasureIncreasedEvent IncreaseTreasure(string treasureTemplateId)
        {
            TreasureIncreasedEvent e = User.CreateEvent<TreasureIncreasedEvent>();
            e.TreasureTemplateId = treasureTemplateId;

            // Capacity is checked before the template, so a full package reports
            // MaxTreasureSlotCount even for an unknown id.
            if (TreasureSlotCount >= State.MaxTreasureSlotCount)
            {
                e.R = TreasureIncreasedEvent.Result.MaxTreasureSlotCount;
                return e;
            }

            var template = DataConfig.UserItems.Items.FindElement<TreasureTemplate>(treasureTemplateId);
            if (template == null)
            {
                e.R = TreasureIncreasedEvent.Result.InvalidTreasureTemplateId;
                return e;
            }

            e.R = TreasureIncreasedEvent.Result.Ok;
            // The slot index is based only on applied slots; batches of treasures created before
            // applying are adjusted by IncreasePendingTreasure.
            e.TreasureSlotIndex = GetAvailableSlotIndex();

            return e;
        }

        /// <summary>
        /// Returns the lowest unused slot index by walking State.TreasureSlots. This relies on
        /// OnTreasureIncreasedEvent keeping the list sorted by Index. For indices 0,1,3 it returns
        /// 2; for 0,1,2 there is no gap, so it returns the count, 3.
        /// </summary>
        uint GetAvailableSlotIndex()
        {
            // Also covers a null State.TreasureSlots, which the foreach below would not handle.
            if (TreasureSlotCount == 0)
                return 0;
            uint index = 0;
            foreach (var slot in State.TreasureSlots)
            {
                if (slot.Index == index)
                    ++index;
                else
                    return index;
            }
            return (uint)State.TreasureSlots.Count;
        }

        public TreasureOpenStartedEvent StartOpenTreasure(StartOpenTreasure req)
        {
            TreasureOpenStartedEvent e = User.CreateEvent<TreasureOpenStartedEvent>();
            e.SlotIndex = req.SlotIndex;

            var slot = FindTreasureSlot(e.SlotIndex);
            if (slot == null)
            {
                e.R = TreasureOpenStartedEvent.Result.TreasureNotFound;
                return e;
            }

            // A slot whose StartOpenTime is set has already been started, whether or not its timer
            // has finished.
            if (slot.StartOpenTime != null)
            {
                e.R = TreasureOpenStartedEvent.Result.TreasureAlreadyOpened;
                return e;
            }

            // At most one slot may be opening at a time; a slot that has started and completed
            // does not block a new start.
            bool otherSlotOpening = State.TreasureSlots.Any(s => s.Index != slot.Index && s.IsOpenStarted && !s.IsOpenCompleted);
            if (otherSlotOpening)
            {
                e.R = TreasureOpenStartedEvent.Result.OtherTreasureOpening;
                return e;
            }

            e.R = TreasureOpenStartedEvent.Result.Ok;
            return e;
        }

        /// <summary>
        /// Finishes opening a slot, either after its timer or early by paying diamonds. On success
        /// it also rolls the template's fall lists and attaches the daily-mission reset and
        /// treasure-counter events. Everything is applied later by OnTreasureOpenCompletedEvent.
        /// </summary>
        public TreasureOpenCompletedEvent CompleteOpenTreasure(CompleteOpenTreasure req, bool generateRandomItems = true, bool isClient = true)
        {
            var e = User.CreateEvent<TreasureOpenCompletedEvent>();
            e.SlotIndex = req.SlotIndex;
            e.UseDiamonds = req.UseDiamonds;

            var slot = FindTreasureSlot(e.SlotIndex);
            if (slot == null)
            {
                e.R = TreasureOpenCompletedEvent.Result.TreasureNotFound;
                return e;
            }

            var template = DataConfig.UserItems.Items.FindElement<TreasureTemplate>(slot.TreasureTemplateId);

            if (slot.StartOpenTime == null)
            {
                if (e.UseDiamonds)
                {
                    // A slot that was never started can be bought out for its whole open time,
                    // converted from minutes to milliseconds (30 minutes gives 1,800,000).
                    CompleteOpenTreasureUsingDiamonds(e, template.OpenMinutes * 1000 * 60);
                    if (e.R == TreasureOpenCompletedEvent.Result.NotEnoughDiamonds) return e;
                }
                else
                {
                    e.R = TreasureOpenCompletedEvent.Result.TreasureNotOpen;
                    return e;
                }
            }
            else
            {
                // Timestamp is compared with a millisecond value. Example: OpenMinutes 30 started
                // at T; at T+600,000 the ready time is 1,200,000 ms away, and that remainder is
                // what gets priced.
                var readyTime = slot.StartOpenTime.Value + template.OpenMinutes * 1000 * 60;
                if (e.Timestamp < readyTime)
                {
                    if (e.UseDiamonds)
                    {
                        CompleteOpenTreasureUsingDiamonds(e, readyTime - e.Timestamp);
                        if (e.R == TreasureOpenCompletedEvent.Result.NotEnoughDiamonds) return e;
                    }
                    else
                    {
                        e.R = TreasureOpenCompletedEvent.Result.TreasureNotReady;
                        return e;
                    }
                }
            }

            // Overwrites any R value left by the diamond path, since only NotEnoughDiamonds
            // returns early.
            e.R = TreasureOpenCompletedEvent.Result.Ok;

            // When generateRandomItems is false, ItemsIncreased stays null and the apply step
            // grants nothing from the fall lists.
            if (generateRandomItems)
            {
                e.ItemsIncreased = IncreaseRandomItems(template.ItemFallLists.Select(id => DataConfig.UserItems.ItemFallLists.FindElement(id)));
            }

            e.EveryDayMissionReset = Missions.ResetEveryDayMission(null, isClient);
            e.EveryDayMissionIncreased = Missions.CreateEveryDayMissionIncreasedEvent(MissionCounterType.Treasure, 1);

            e.TemplateId = template.Id;
            return e;
        }

        /// <summary>
        /// Prices the remaining time and asks the player's diamonds for a decrease event. A null
        /// result means the player cannot pay. The decrease itself is applied only when the
        /// completed event is applied.
        /// </summary>
        void CompleteOpenTreasureUsingDiamonds(TreasureOpenCompletedEvent e, long time)
        {
            var discountDiamonds = DataConfig.UserItems.CalculateOpenTreasureDiamonds(time);
            var diamondsDecreased = Player.Diamonds.Decrease(discountDiamonds);
            if (diamondsDecreased == null)
                e.R = TreasureOpenCompletedEvent.Result.NotEnoughDiamonds;
            else
                e.DiamondsDecreased = diamondsDecreased;
        }

        /// <summary>
        /// Debug grant that first tries the id as a treasure and, if the id is not a treasure
        /// template, falls back to a plain item. A treasure is granted once no matter what Count
        /// is.
        /// </summary>
        public DevItemsIncreasedEvent IncreaseDevItems(IncreaseDevItems request)
        {
            var e = User.CreateEvent<DevItemsIncreasedEvent>();
            if (request.Count == 0)
                e.R = DevItemsIncreasedEvent.Result.InvalidCount;
            else
            {
                var evt = Package.IncreaseTreasure(request.ItemId);
                if (evt.R == TreasureIncreasedEvent.Result.Ok)
                    e.TreasureIncrease = evt;
                else if (evt.R == TreasureIncreasedEvent.Result.MaxTreasureSlotCount)
                    e.R = DevItemsIncreasedEvent.Result.ItemMax;
                else
                {
                    var evt2 = Package.IncreaseItem(new ItemProps
                    {
                        Id = request.ItemId,
                        Amount = request.Count
                    });

                    if (evt2.R == ItemIncreasedEvent.Result.Ok)
                        e.ItemIncrease = evt2;
                    else if(evt2.R == ItemIncreasedEvent.Result.InvalidItemTemplateId)
                        e.R = DevItemsIncreasedEvent.Result.InvalidItemId;
                    else
                        e.R = DevItemsIncreasedEvent.Result.ItemMax;
                }
            }

            return e;
        }

        /// <summary>
        /// All fall lists share one event, so treasures rolled by earlier lists are taken into
        /// account when later ones pick slot indices.
        /// </summary>
        public RandomItemsIncreasedEvent IncreaseRandomItems(IEnumerable<ItemFallList> itemFallLists)
        {
            var e = User.CreateEvent<RandomItemsIncreasedEvent>();
            foreach (var ifl in itemFallLists)
                IncreaseRandomItems(e, ifl);
            return e;
        }

        public RandomItemsIncreasedEvent IncreaseRandomItems(ItemFallList itemFallLists)
        {
            var e = User.CreateEvent<RandomItemsIncreasedEvent>();
            IncreaseRandomItems(e, itemFallLists);
            return e;
        }

        /// <summary>
        /// Rolls one fall list through this object as its IContext. That may stage miss-count
        /// changes, and it records the resulting grant in e.
        /// </summary>
        void IncreaseRandomItems(RandomItemsIncreasedEvent e, ItemFallList itemFallList)
        {
            // A null result means this list dropped nothing; staged miss counts are then left for
            // the next roll to emit.
            var itemProps = itemFallList.GenerateRandomItem(this);
            if (itemProps == null) return;

            var td = DataConfig.UserItems.Items.FindElement<TreasureTemplate>(itemProps.Id);
            if (td != null)
            {
                // Each unit of a treasure drop needs its own slot, so Amount 3 produces three
                // treasure events.
                for (int i = 0; i < itemProps.Amount; ++i)
                {
                    // e.TreasuresIncreased is still null for the first treasure in the event, so
                    // that one keeps the index chosen by IncreaseTreasure.
                    var evt = IncreasePendingTreasure(itemProps.Id, e.TreasuresIncreased);
                    e.TreasuresIncreased = e.TreasuresIncreased ?? new List<TreasureIncreasedEvent>();
                    e.TreasuresIncreased.Add(evt);
                }
            }
            else
            {
                var evt = IncreaseItem(itemProps);
                e.ItemsIncreased = e.ItemsIncreased ?? new List<ItemIncreasedEvent>();
                e.ItemsIncreased.Add(evt);
            }

            // Turns the staged miss counts into events and clears the staging list, so each roll
            // reports only its own changes.
            if (m_dirtyItemFallStatuses.Count > 0)
            {
                foreach(var d in m_dirtyItemFallStatuses)
                {
                    var evt = User.CreateEvent<ItemFallStatusUpdatedEvent>();
                    evt.Key = d.Key;
                    evt.MissCount = d.MissCount;
                    e.ItemFallStatusesUpdated = e.ItemFallStatusesUpdated ?? new List<ItemFallStatusUpdatedEvent>();
                    e.ItemFallStatusesUpdated.Add(evt);
                }
                m_dirtyItemFallStatuses.Clear();
            }
        }

        /// <summary>
        /// Wraps IncreaseTreasure for a batch whose earlier events are not yet applied. It counts
        /// those earlier successes against capacity and moves past their indices. Example: applied
        /// slots {0}, pending success at 1; IncreaseTreasure offers 1, which is taken, so the
        /// result is 2.
        /// </summary>
        TreasureIncreasedEvent IncreasePendingTreasure(string treasureTemplateId, List<TreasureIncreasedEvent> pending)
        {
            var evt = IncreaseTreasure(treasureTemplateId);
            if (evt.R != TreasureIncreasedEvent.Result.Ok || pending == null)
                return evt;
            var taken = pending.Where(p => p.R == TreasureIncreasedEvent.Result.Ok).Select(p => p.TreasureSlotIndex).ToList();
            // With capacity 4, one applied slot and three pending successes, 1+3 reaches 4, so
            // this event is rejected.
            if (TreasureSlotCount + (uint)taken.Count >= State.MaxTreasureSlotCount)
            {
                evt.R = TreasureIncreasedEvent.Result.MaxTreasureSlotCount;
                return evt;
            }
            uint index = evt.TreasureSlotIndex;
            while (taken.Contains(index) || FindTreasureSlot(index) != null)
                ++index;
            evt.TreasureSlotIndex = index;
            return evt;
        }

        /// <summary>
        /// Event types not listed here are ignored.
        /// </summary>
        internal override void OnApplyEvent(Event @event)
        {
            switch (@event)
            {
                case ItemIncreasedEvent e: OnItemIncreasedEvent(e); break;
                case ItemDecreasedEvent e: OnItemDecreasedEvent(e); break;
                case TreasureIncreasedEvent e: OnTreasureIncreasedEvent(e); break;
                case TreasureOpenStartedEvent e: OnTreasureOpenStartedEvent(e); break;
                case TreasureOpenCompletedEvent e: OnTreasureOpenCompletedEvent(e); break;
                case DevItemsIncreasedEvent e: OnDevItemsIncreasedEvent(e); break;
                case RandomItemsIncreasedEvent e: OnRandomItemsIncreasedEvent(e); break;
                case ItemFallStatusUpdatedEvent e: OnItemFallStatusUpdatedEvent(e); break;
            }
        }

        void OnItemIncreasedEvent(ItemIncreasedEvent e)
        {
            // A nonzero R marks a rejected event, which changes nothing.
            if (e.R != 0) return;

            if (m_items.TryGetValue(e.Props.Id, out var item))
            {
                // Existing amounts are capped at MaxItemCount; with a cap of 99, 95 plus 10 gives
                // 99. A brand-new entry takes the requested amount as is.
                item.Amount = Math.Min(item.Amount + e.Props.Amount, DataConfig.UserItems.MaxItemCount);
                e.Props.ValueAfterChanged = item.Amount;
            }
            else
            {
                m_items.Add(e.Props.Id, new PackageSnapshot.Item { Id = e.Props.Id, Amount = e.Props.Amount });
                e.Props.ValueAfterChanged = e.Props.Amount;
            }
        }

        void OnItemDecreasedEvent(ItemDecreasedEvent e)
        {
            if (e.R != 0) return;

            if (m_items.TryGetValue(e.Props.Id, out var item))
            {
                // Decreasing by exactly the held amount removes the entry rather than keeping a
                // zero-amount item.
                if (item.Amount > e.Props.Amount)
                {
                    item.Amount -= e.Props.Amount;
                    e.Props.ValueAfterChanged = item.Amount;
                }
                else
                {
                    m_items.Remove(e.Props.Id);
                    e.Props.ValueAfterChanged = 0;
                }
            }
        }

        void OnTreasureIncreasedEvent(TreasureIncreasedEvent e)
        {
            if (e.R != 0) return;

            var newSlot = new PackageSnapshot.TreasureSlot()
            {
                Index = e.TreasureSlotIndex,
                TreasureTemplateId = e.TreasureTemplateId
            };

            // Sorting after each insert keeps the ascending Index order that GetAvailableSlotIndex
            // depends on.
            if (State.TreasureSlots == null)
                State.TreasureSlots = new List<PackageSnapshot.TreasureSlot>();
            State.TreasureSlots.Add(newSlot);
            State.TreasureSlots.Sort(SlotSorter);

            // Reports how many slots now hold this template, not the slot count overall.
            e.ValueAfterChanged = (uint)State.TreasureSlots.Count(t => t.TreasureTemplateId == e.TreasureTemplateId);
        }

        int SlotSorter(PackageSnapshot.TreasureSlot x, PackageSnapshot.TreasureSlot y)
        {
            return x.Index.CompareTo(y.Index);
        }

        void OnTreasureOpenStartedEvent(TreasureOpenStartedEvent e)
        {
            if (e.R != 0) return;

            var slot = FindTreasureSlot(e.SlotIndex);
            // Marks the open start with the event's timestamp, which CompleteOpenTreasure later
            // adds the open duration to.
            slot.StartOpenTime = e.Timestamp;
        }

        void OnTreasureOpenCompletedEvent(TreasureOpenCompletedEvent e)
        {
            if (e.R != 0) return;

            // The diamond charge is applied through the user so the player context handles it.
            if (e.DiamondsDecreased != null)
                User.ApplyEvent(e.DiamondsDecreased);

            // ItemsIncreased is a RandomItemsIncreasedEvent, so this re-dispatches to
            // OnRandomItemsIncreasedEvent.
            if (e.ItemsIncreased != null)
                OnApplyEvent(e.ItemsIncreased);

            // The slot is removed after the grants above are applied, so rolled treasures were
            // indexed with this slot still counted as taken.
            int index = State.TreasureSlots.FindIndex(s => s.Index == e.SlotIndex);
            State.TreasureSlots.RemoveAt(index);

            if (e.EveryDayMissionReset != null)
                Missions.OnApplyEvent(e.EveryDayMissionReset);
            if (e.EveryDayMissionIncreased != null)
                Missions.OnApplyEvent(e.EveryDayMissionIncreased);

            // Counts the remaining slots of the opened template after its slot is gone.
            e.ValueAfterChanged = (uint)State.TreasureSlots.Count(t => t.TreasureTemplateId == e.TemplateId);
        }

        void OnDevItemsIncreasedEvent(DevItemsIncreasedEvent e)
        {
            if (e.R != 0) return;

            if (e.ItemIncrease != null)
                OnApplyEvent(e.ItemIncrease);
            if (e.TreasureIncrease != null)
                OnApplyEvent(e.TreasureIncrease);
        }

        /// <summary>
        /// Has no R check; each nested event is filtered by its own handler, except the fall-status
        /// updates, which are always written.
        /// </summary>
        void OnRandomItemsIncreasedEvent(RandomItemsIncreasedEvent e)
        {
            if (e.ItemsIncreased != null)
            {
                foreach (var ii in e.ItemsIncreased)
                    OnItemIncreasedEvent(ii);
            }

            if (e.TreasuresIncreased != null)
            {
                foreach (var ti in e.TreasuresIncreased)
                    OnTreasureIncreasedEvent(ti);
            }

            if (e.ItemFallStatusesUpdated != null)
            {
                foreach (var s in e.ItemFallStatusesUpdated)
                    OnItemFallStatusUpdatedEvent(s);
            }
        }

        /// <summary>
        /// Writes the staged miss count into State, creating the status entry if the key has none
        /// yet.
        /// </summary>
        void OnItemFallStatusUpdatedEvent(ItemFallStatusUpdatedEvent e)
        {
            var s = EnsureItemFallStatus(e.Key);
            s.MissCount = e.MissCount;
        }

        public PackageSnapshot.Item FindItem(string id)
        {
            m_items.TryGetValue(id, out var item);
            return item;
        }

        public uint FindItemAmount(string id)
        {
            var item = FindItem(id);
            // A missing item reads as zero.
            return item?.Amount ?? 0;
        }

        public PackageSnapshot.TreasureSlot FindTreasureSlot(uint index)
        {
            return State.TreasureSlots?.Find(s => s.Index == index);
        }

        Random ItemFallList.IContext.Random
        {
            get { return User.Random; }
        }

        /// <summary>
        /// Reads only applied state, so staged counts in m_dirtyItemFallStatuses are not seen here.
        /// </summary>
        uint ItemFallList.IContext.GetMissCount(string key)
        {
            return State.ItemFallStatuses?.Find(s => s.Key == key)?.MissCount ?? 0;
        }

        void ItemFallList.IContext.IncreaseMissCount(string key)
        {
            // Staging copies the applied count on first touch, so the increment works from that
            // value, not from zero.
            var s = EnsureDirtyItemFallStatus(key);
            ++s.MissCount;
        }

        void ItemFallList.IContext.ClearMissCount(string key)
        {
            var s = EnsureDirtyItemFallStatus(key);
            s.MissCount = 0;
        }

        /// <summary>
        /// Returns the staged status for key, adding one seeded from the applied miss count if none
        /// is staged yet.
        /// </summary>
        PackageSnapshot.ItemFallStatus EnsureDirtyItemFallStatus(string key)
        {
            var s = m_dirtyItemFallStatuses.Find(s1 => s1.Key == key);
            if (s == null)
            {
                s = new PackageSnapshot.ItemFallStatus { Key = key, MissCount = ((ItemFallList.IContext)this).GetMissCount(key) };
                m_dirtyItemFallStatuses.Add(s);
            }
            return s;
        }

        /// <summary>
        /// The seed from GetMissCount here finds no State entry for key, so a new entry starts at
        /// zero until the caller sets MissCount.
        /// </summary>
        PackageSnapshot.ItemFallStatus EnsureItemFallStatus(string key)
        {
            var s = State.ItemFallStatuses?.Find(s1 => s1.Key == key);
            if (s == null)
            {
                s = new PackageSnapshot.ItemFallStatus { Key = key, MissCount = ((ItemFallList.IContext)this).GetMissCount(key) };
                State.ItemFallStatuses = State.ItemFallStatuses ?? new List<PackageSnapshot.ItemFallStatus>();
                State.ItemFallStatuses.Add(s);
            }
            return s;
        }

        public IEnumerable<PackageSnapshot.Item> Items
        {
            // Exposes the live dictionary values, so enumerating while events are applied sees
            // changes and may fail.
            get { return m_items.Values; }
        }

        public IEnumerable<PackageSnapshot.TreasureSlot> TreasureSlots
        {
            // May be null when no treasure has ever been added.
            get { return State.TreasureSlots; }
        }

        public uint TreasureSlotCount
        {
            get { return (uint)(State.TreasureSlots?.Count ?? 0); }
        }

        public uint MaxTreasureSlotCount
        {
            get { return State.MaxTreasureSlotCount; }
        }
    }
}
