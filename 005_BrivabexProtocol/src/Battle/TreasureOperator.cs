/*
 * Lets a character open treasures it touches, with all decisions made on the server. Supply
 * treasures open on contact. Other treasures also open on contact unless the character carries
 * cheese. In that case it must stand still on the treasure until a hold time passes, tracked in
 * TreasureOperatorSnapshot and changed only through OperableTreasureChangedEvent. Initialization
 * also caches, per weight-table id, the pickable-item list for the player's level, taking the cat
 * or mouse table of each spawner's template. FindPickableItemWeight reads that cache.
 */
using System.Collections.Generic;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class TreasureOperatorSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// Both fields null means no hold is running; otherwise they name the treasure being held
        /// on and when the hold is done.
        /// </summary>
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? TreasureEntityId;
        [ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? OpenStopTime;
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class OperableTreasureChangedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? TreasureEntityId;
        [ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? OpenStopTime;
    }

    public class TreasureOperator : CharacterComponent
    {
        internal class PickableItemWeight
        {
            public readonly global::Brivabex.Protocol.Battle.BattleConfig.PickableItemWeight.Item[] Items;
            public readonly uint TotalWeight;

            public PickableItemWeight(global::Brivabex.Protocol.Battle.BattleConfig.PickableItemWeight.Item[] items, uint totalWeight)
            {
                Items = items;
                TotalWeight = totalWeight;
            }
        }

        /// <summary>
        /// Keyed by weight-table id, so spawners sharing one table add it once.
        /// </summary>
        private SortedList<string, PickableItemWeight> m_pickableItemWeights = new SortedList<string, PickableItemWeight>();

        public TreasureOpendEventHandler OnTreasureOpened;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            State = new TreasureOperatorSnapshot();

            // A character with a Mimic caches nothing, so FindPickableItemWeight would throw
            // KeyNotFoundException for it; CanOpenTreasure refuses such characters anyway.
            if (Mimic == null)
            {
                foreach (var ts in Scene.TreasureSpawners)
                {
                    var pw = Cat != null ? DataConfig.Battle.PickableItemWeights.FindElement(ts.TreasureTemplate.CatPickableItemWeightId) : DataConfig.Battle.PickableItemWeights.FindElement(ts.TreasureTemplate.MousePickableItemWeightId);

                    // The item list is fixed by Player.Level at initialization time.
                    pw.GetItems(Player.Level, out var items, out var totalWeight);

                    if (!m_pickableItemWeights.ContainsKey(pw.Id))
                        m_pickableItemWeights.Add(pw.Id, new PickableItemWeight(items, totalWeight));
                }
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (IsServer)
            {
                Collider.OnCollisionEnter += Collider_OnCollisionEnterOrStay;
                Collider.OnCollisionStay += Collider_OnCollisionEnterOrStay;
                Collider.OnCollisionExit += Collider_OnCollisionExit;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                Collider.OnCollisionEnter -= Collider_OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= Collider_OnCollisionEnterOrStay;
                Collider.OnCollisionExit -= Collider_OnCollisionExit;
            }

            base.OnDestroy();
        }

        private void Collider_OnCollisionEnterOrStay(global::Brivabex.Protocol.Battle.Physics.Collider collider)
        {
            if (IsServer && collider.LayerId == CollisionLayer.Treasure && collider.Entity is Item item && item.Treasure != null && CanOpenTreasure(item.Treasure))
            {
                // Supply treasures skip the hold even while cheese is carried.
                if (item.Treasure.Template.IsSupply)
                {
                    item.Treasure.ApplyTreasureOpenedEvent(this);
                }
                else
                {
                    if (CheeseTransporter?.IsTransportingCheese ?? false)
                    {
                        // Standing still on first contact starts the hold. With a hold time of
                        // 3000 started at 10000, the stop time is 13000. From then on, contact
                        // with the same treasure aborts the cheese transport. Moving while a hold
                        // runs clears it, so the timer restarts on the next still contact.
                        if (MathUtils.IsApproximate(Motion.InputMagnitude, 0))
                        {
                            if (!TheState.OpenStopTime.HasValue)
                                ApplyOperableTreasureChangedEvent((uint)item.Id);
                            else if (Simulator.Time >= TheState.OpenStopTime.Value && item.Id == (InstanceId)TheState.TreasureEntityId.Value)
                                CheeseTransporter.ApplyTransportAbortedEvent(Character);
                        }
                        else if (TheState.OpenStopTime.HasValue)
                            ApplyOperableTreasureChangedEvent(null);
                    }

                    // Re-checked after the hold logic, so if the abort has ended the transport,
                    // the treasure opens in the same callback; while cheese is still carried,
                    // nothing opens.
                    if (CheeseTransporter?.IsTransportingCheese != true)
                        item.Treasure.ApplyTreasureOpenedEvent(this);
                }
            }
        }

        private void Collider_OnCollisionExit(global::Brivabex.Protocol.Battle.Physics.Collider collider)
        {
            // Leaving any collider clears a running hold, not only leaving the treasure.
            if (IsServer && TheState.OpenStopTime.HasValue)
            {
                ApplyOperableTreasureChangedEvent(null);
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (args)
            {
                case OperableTreasureChangedEvent operableTreasureChangedEvent:
                    // Both fields are overwritten, so an event with nulls clears the hold.
                    TheState.TreasureEntityId = operableTreasureChangedEvent.TreasureEntityId;
                    TheState.OpenStopTime = operableTreasureChangedEvent.OpenStopTime;
                    break;
            }
        }

        private void ApplyOperableTreasureChangedEvent(uint? treasureEntityId)
        {
            // A non-null id starts a hold ending OpenTreasureHoldTime from now; a null id clears
            // the id and the stop time together.
            ApplyEvent(new OperableTreasureChangedEvent
            {
                TreasureEntityId = treasureEntityId,
                OpenStopTime = treasureEntityId != null ? (Simulator.Time + DataConfig.Battle.OpenTreasureHoldTime) as uint? : null,
            });
        }

        private bool CanOpenTreasure(Treasure treasure)
        {
            // Beyond the treasure's own check, the character must be alive, grounded, free to move
            // and without a Mimic. It also must not be releasing a held item unless the treasure
            // is a supply.
            if (!treasure.CanBeOpened())
                return false;

            if (Life.IsDead || Mimic != null || !IsGround || !Motion.CanMove(null, false) || (ItemPicker.HoldingItem?.IsReleasing == true && !treasure.Template.IsSupply))
                return false;

            return true;
        }

        internal PickableItemWeight FindPickableItemWeight(TreasureTemplate template)
        {
            // Chooses the cat or mouse id the same way initialization did, so the key matches the
            // cache.
            var id = Cat != null ? template.CatPickableItemWeightId : template.MousePickableItemWeightId;
            return m_pickableItemWeights[id];
        }

        private TreasureOperatorSnapshot TheState => (TreasureOperatorSnapshot)State;

        public delegate void TreasureOpendEventHandler(TreasureOperator sender, Treasure treasure, PickableItem item);
    }
}
