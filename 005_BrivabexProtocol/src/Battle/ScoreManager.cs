/*
 * Awards player and team scores on the server by turning simulator events about this player's
 * current character into PlayerScoreChangedEvent and TeamScoreChangedEvent records. OnStart
 * subscribes, and OnSimulatorEventApplied routes each event to a handler. Handlers call the Apply
 * methods, which feed new events through ApplyEvent into OnEventApplied; that updates the
 * PlayerScoreSnapshot and raises the change events. Cooldowns and streaks are checked by scanning
 * earlier events in the simulator's event stream, not by stored counters. OnUpdate pays repeated
 * awards from two timers while cheese is carried or eaten, and the properties derive totals,
 * counts and ranking from the snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Handlers compare the event's character against CurrentCharacterId, so each instance reacts
    /// only to events about its own player's current character. Several handlers still credit
    /// another player's ScoreManager instead of this one, such as the cat that forced an abort, the
    /// smoke owner or a mouse interrupter.
    /// </summary>
    public sealed class ScoreManager : PlayerComponent
    {
        /// <summary>
        /// Cheese being transported or eaten, shared by both timers. The Started methods set it
        /// together with a stop time, which OnUpdate relies on when it reads .Value. Either Stopped
        /// method clears it, whichever timer it belongs to.
        /// </summary>
        private uint? m_cheeseEntityId;
        /// <summary>
        /// Simulator time after which OnUpdate pays the next CheeseHolding award; null means no
        /// transport timer is running.
        /// </summary>
        private uint? m_cheeseHoldingStopTime;
        /// <summary>
        /// Simulator time after which OnUpdate pays the next CheeseEating award; null means no
        /// eating timer is running.
        /// </summary>
        private uint? m_cheeseEatingStopTime;

        /// <summary>
        /// Per character id, the event time from which CanDetect lets the next chase or escape
        /// check through.
        /// </summary>
        private SortedList<uint, uint> m_eventDetects = new SortedList<uint, uint>();

        #region Methods

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // TheState casts State to this type, so every state read and write below depends on
            // this assignment. IsUpdateEnabled turns on OnUpdate, which drives the cheese timers.
            State = new PlayerScoreSnapshot();
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Only the server scores. Clients never subscribe, so none of the handlers below run
            // there.
            if (IsServer)
            {
                Simulator.OnEventApplied += OnSimulatorEventApplied;
            }
        }

        protected override void OnDestroy()
        {
            // Mirrors the subscription in OnStart so the simulator stops calling this handler once
            // the component is destroyed.
            if (IsServer)
            {
                Simulator.OnEventApplied -= OnSimulatorEventApplied;
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Dispatches on the runtime type of the event arguments. The whole Event is passed along
        /// because handlers need its Sender, its Time and its place in the event stream for
        /// backward scans. Argument types not listed fall to default and are ignored.
        /// </summary>
        private void OnSimulatorEventApplied(Event event_)
        {
            switch (event_.Args)
            {
                case TreasureOpenedEvent e:
                    OnSimulatorEventApplied_TreasureOpenedEvent(event_, e);
                    break;
                case DiedEvent e:
                    OnSimulatorEventApplied_Died(event_, e);
                    break;
                case CheeseEatingCompletedEvent e:
                    OnSimulatorEventApplied_CheeseEatingCompletedEvent(event_, e);
                    break;
                case CheeseTransportAbortedEvent e:
                    OnSimulatorEventApplied_CheeseTransportAbortedEvent(event_, e);
                    break;
                // Moved and synced transforms share one handler, which reads only the sender and
                // time, not the arguments.
                case TransformMovedEvent e:
                    OnSimulatorEventApplied_TransformSyncedEventOrTransformMovedEvent(event_);
                    break;
                case TransformSyncedEvent e:
                    OnSimulatorEventApplied_TransformSyncedEventOrTransformMovedEvent(event_);
                    break;
                case CheeseEatingStartedEvent e:
                    OnSimulatorEventApplied_CheeseEatingStartedEvent(event_, e);
                    break;
                case CheeseEatingAbortedEvent e:
                    OnSimulatorEventApplied_CheeseEatingAbortedEvent(event_, e);
                    break;
                case EnergyPotionEatingCompletedEvent e:
                    OnSimulatorEventApplied_EnergyPotionEatingCompletedEvent(event_, e);
                    break;
                case CheeseTransportCompletedEvent e:
                    OnSimulatorEventApplied_CheeseTransportCompleted(event_, e);
                    break;
                case CheeseTransportStartedEvent e:
                    OnSimulatorEventApplied_CheeseTransportStartedEvent(event_, e);
                    break;
                case SkillEffectsTakenEvent e:
                    OnSimulatorEventApplied_SkillEffectsTakenEvent(event_, e);
                    break;
                case GhostHammerReleasingCompletedEvent e:
                    OnSimulatorEventApplied_GhostHammerReleasingCompletedEvent(event_, e);
                    break;
                case EnergyPotionTotalEnergyEvent e:
                    OnSimulatorEventApplied_EnergyPotionTotalEnergyEvent(event_, e);
                    break;
                case AoeBuffsAddedEvent e:
                    OnSimulatorEventApplied_AoeBuffsAddedEvent(event_, e);
                    break;
                case IsHidingChangedEvent e:
                    OnSimulatorEventApplied_IsHidingChangedEvent(event_, e);
                    break;
                case LoadItemAddedEvent e:
                    OnSimulatorEventApplied_LoadItemAddedEvent(event_, e);
                    break;
                case SafetyAreaEnterEvent e:
                    OnSimulatorEventApplied_SafetyAreaEnterEvent(event_, e);
                    break;
                default:
                    break;
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                // Holding has priority: while the transport deadline has passed, the eating timer
                // is not checked in the same update. Each payout restarts the deadline from the
                // current time. Example: with CheeseHoldingTime 5 started at 100, an update at 106
                // pays the award and sets the deadline to 111. This repeats until the count for
                // that cheese reaches CheeseHoldingCount.
                if (m_cheeseHoldingStopTime.HasValue && Simulator.Time > m_cheeseHoldingStopTime.Value)
                {
                    // On the first payout for a cheese, the entry is seeded with 0, and count is
                    // also 0 because TryGetValue failed, so the cap test works either way. Once
                    // the cap is reached, the deadline is not restarted, and this branch keeps
                    // being entered each update without paying.
                    if (!m_cheeseHoldingCount.TryGetValue(m_cheeseEntityId.Value, out int count))
                        m_cheeseHoldingCount.Add(m_cheeseEntityId.Value, 0);
                    if (count < m_cheeseHolding.CheeseHoldingCount)
                    {
                        ApplyPlayerScoreChangedEvent(m_cheeseHolding);
                        TransportCheeseStarted(m_cheeseEntityId.Value);
                        m_cheeseHoldingCount[m_cheeseEntityId.Value] = ++count;
                    }
                }
                else if (m_cheeseEatingStopTime.HasValue && Simulator.Time > m_cheeseEatingStopTime.Value)
                {
                    // Same scheme for eating: CheeseEatingCount caps the CheeseEating awards per
                    // cheese id, and EatCheeseStarted restarts the deadline after each payout.
                    if (!m_cheeseEatingCount.TryGetValue(m_cheeseEntityId.Value, out int count))
                        m_cheeseEatingCount.Add(m_cheeseEntityId.Value, 0);
                    if (count < m_cheeseEating.CheeseEatingCount)
                    {
                        ApplyPlayerScoreChangedEvent(m_cheeseEating);
                        EatCheeseStarted(m_cheeseEntityId.Value);
                        m_cheeseEatingCount[m_cheeseEntityId.Value] = ++count;
                    }
                }
            }
        }

        private void OnSimulatorEventApplied_TreasureOpenedEvent(Event @event, TreasureOpenedEvent e) 
        {
            // Only openings by this player's character count. ApplyEvent routes the arguments to
            // OnEventApplied, which tallies them as supply or attack treasures.
            if (@event.Sender is Treasure && e.OpenerEntityId == CurrentCharacterId)
            {
                ApplyEvent(e);
            } 
        }

        private void OnSimulatorEventApplied_Died(Event @event, DiedEvent e)
        {
            // Deaths whose LifeManager role is Mimic give no score to anyone.
            if ((@event.Sender as LifeManager)?.Role is Mimic)
                return;

            // The HasValue test stops a death with no killer from matching when CurrentCharacterId
            // is also null, because null == null would otherwise be true.
            if (e.KillerEntityId.HasValue && CurrentCharacterId == e.KillerEntityId)
            {
                if (e.Reason == DiedEvent.DeathReason.GhostHammer)
                    ApplyPlayerScoreChangedEvent(m_ghostHammer);
                else
                    ApplyPlayerScoreChangedEvent(m_kill);
                // Every kill also adds one team score entry with reason Kill and value 1.
                // KillCount counts these entries.
                ApplyTeamScoreChangedEvent(TeamScoreReason.Kill, 1);

                // Kill streaks are tracked only for cats. The scan walks earlier events and stops
                // at the first streak score this manager issued; the reason found picks the next
                // tier. A Kill within DoubleKillDuration earns DoubleKill, a DoubleKill within
                // TripleKillDuration earns TripleKill, and so on; after QuintupleKill nothing more
                // is added. Example: Kill at 10, DoubleKillDuration 5, this death at 14: 10 + 5 >=
                // 14, so DoubleKill is applied.
                if (CharacterManager.CurrentCharacter?.Cat != null)
                {
                    ForEachEventsBefore(@event, e1 =>
                    {
                        if (e1.Sender == this && e1.Args is PlayerScoreChangedEvent e2)
                        {
                            switch (e2.Reason)
                            {
                                case PlayerScoreReason.Kill:
                                    if (e1.Time + m_doubleKill.DoubleKillDuration >= @event.Time)
                                        ApplyPlayerScoreChangedEvent(m_doubleKill);
                                    return true;
                                case PlayerScoreReason.DoubleKill:
                                    if (e1.Time + m_tripleKill.TripleKillDuration >= @event.Time)
                                        ApplyPlayerScoreChangedEvent(m_tripleKill);
                                    return true;
                                case PlayerScoreReason.TripleKill:
                                    if (e1.Time + m_quadrupleKill.QuadrupleKillDuration >= @event.Time)
                                        ApplyPlayerScoreChangedEvent(m_quadrupleKill);
                                    return true;
                                case PlayerScoreReason.QuadrupleKill:
                                    if (e1.Time + m_quintupleKill.QuintupleKillDuration >= @event.Time)
                                        ApplyPlayerScoreChangedEvent(m_quintupleKill);
                                    return true;
                                case PlayerScoreReason.QuintupleKill:
                                    return true;
                            }
                        }
                        // Ends the scan at the first event older than QuintupleKillDuration,
                        // whatever its sender. This bounds how far back every tier check can
                        // reach.
                        if (e1.Time + m_quintupleKill.QuintupleKillDuration < @event.Time)
                            return true;
                        return false;
                    });
                }
            }
        }

        private void OnSimulatorEventApplied_CheeseTransportCompleted(Event @event, CheeseTransportCompletedEvent e)
        {
            // Pays the cheese template's own TransportScore and TeamScore, not m_transport's
            // Score. m_cheeseEntityId is read before TransportCheeseStopped clears it, so these
            // lines must stay in this order.
            if (@event.Sender is Cheese cheese && CurrentCharacterId == e.TransporterEntityId)
            {
                ApplyPlayerScoreChangedEvent(m_transport.Id, cheese.TheTemplate.TransportScore, m_cheeseEntityId);
                ApplyTeamScoreChangedEvent(TeamScoreReason.Transport, cheese.TheTemplate.TeamScore);
                TransportCheeseStopped();

                // Transport streaks have no time window. The scan goes back until it meets either
                // a death of this player's character, which ends the streak with no bonus, or this
                // manager's latest transport-tier score, which is raised one tier. Example: if the
                // last one found was DoubleTransport, TrippleTransport is added now. After
                // QuintupleTransport no bonus is given.
                ForEachEventsBefore(@event, e1 =>
                {
                    if (e1.Args is DiedEvent && (e1.Sender as LifeManager)?.Character.Id.Value == CurrentCharacterId)
                        return true;

                    if (e1.Sender == this && e1.Args is PlayerScoreChangedEvent e2)
                    {
                        switch (e2.Reason)
                        {
                            case PlayerScoreReason.Transport:
                                ApplyPlayerScoreChangedEvent(m_doubleTransport);
                                return true;
                            case PlayerScoreReason.DoubleTransport:
                                ApplyPlayerScoreChangedEvent(m_trippleTransport);
                                return true;
                            case PlayerScoreReason.TrippleTransport:
                                ApplyPlayerScoreChangedEvent(m_quadrupleTransport);
                                return true;
                            case PlayerScoreReason.QuadrupleTransport:
                                ApplyPlayerScoreChangedEvent(m_quintupleTransport);
                                return true;
                            case PlayerScoreReason.QuintupleTransport:
                                return true;
                        }
                    }
                    return false;
                });
            }
        }

        private void OnSimulatorEventApplied_CheeseEatingCompletedEvent(Event @event, CheeseEatingCompletedEvent e)
        {
            // Credits the eater with the score carried by the event itself. m_cheeseEntityId is
            // read before EatCheeseStopped clears it; clearing also ends the CheeseEating timer.
            if (@event.Sender is CheeseEater eater && CurrentCharacterId == eater.Character.Id.Value)
            {
                ApplyPlayerScoreChangedEvent(m_eatCheese.Id, e.Score, m_cheeseEntityId);
                EatCheeseStopped();
            }
        }

        private void OnSimulatorEventApplied_CheeseTransportAbortedEvent(Event @event, CheeseTransportAbortedEvent e)
        {
            if (@event.Sender is CheeseTransporter transporter && transporter.Character.Id.Value == CurrentCharacterId)
            {
                // The holding timer ends before deciding who gets credit for stopping the
                // transport.
                TransportCheeseStopped();

                var interrupter = Scene.FindTarget(e.InterrupterEntityId);
                // When no interrupter is found, or the transporter interrupted itself, credit goes
                // to the nearest cat hostile to this character's team. That cat's collider center
                // must be closer than the query radius to the transporter's collider center. With
                // no such cat in range, nobody is credited.
                if (interrupter == null || interrupter == CharacterManager.CurrentCharacter)
                {
                    Cat cat = Scene.Cats.Where(c => CharacterManager.CurrentCharacter.Team.IsEnemy(c.Team))
                        .Select(c => new { c, Distance = (transporter.Transform.Position + transporter.Collider.Center - (c.Transform.Position + c.Collider.Center)).Length() })
                        .Where(a => a.Distance < m_catforceToAbortCheeseTransport.CatForceToAbortCheeseTransportQueryRadius)
                        .OrderBy(a => a.Distance)
                        .Select(a => a.c)
                        .FirstOrDefault();

                    if (cat == null)
                        return;

                    var interrupterCharacter = cat.Character;
                    // Counts this cat's earlier CatForceToAbortCheeseTransport awards against this
                    // character that are still inside the cooldown. The break callback runs before
                    // counting and stops as soon as one is counted or an event lies outside the
                    // cooldown, so count is only 0 or 1. Example: cooldown 10, earlier award at
                    // 95, abort at 100: 95 + 10 > 100, so it is counted and no new award follows.
                    int count = CountEventsBefore(@event, e1 =>
                    {
                        if (e1.Sender == interrupterCharacter.Player.ScoreManager &&
                            e1.Args is PlayerScoreChangedEvent e2 &&
                            e2.Reason == PlayerScoreReason.CatForceToAbortCheeseTransport && e2.EffectEntityId.Value == CurrentCharacterId &&
                            e1.Time + m_catforceToAbortCheeseTransport.CatForceToAbortCheeseTransportCooldownDuration > @event.Time)
                        {
                            return true;
                        }
                        return false;
                    }, (e1, c) =>
                    {
                        if (c > 0)
                            return true;
                        else if (e1.Time + m_catforceToAbortCheeseTransport.CatForceToAbortCheeseTransportCooldownDuration <= @event.Time)
                            return true;
                        return false;
                    });
                    // The award is written to the cat's own ScoreManager, with this character as
                    // the effect entity, which is exactly what the cooldown scan above matches on.
                    if (count == 0)
                        interrupterCharacter.Player.ScoreManager.ApplyPlayerScoreChangedEvent(m_catforceToAbortCheeseTransport, CurrentCharacterId);
                }
                else if (interrupter.Template.Role == Protocol.Characters.CharacterRole.Mouse)
                {
                    // A mouse interrupter is credited with no cooldown check. A known interrupter
                    // that is neither self nor a mouse gets nothing.
                    interrupter.Player.ScoreManager.ApplyPlayerScoreChangedEvent(m_mouseForceToAbortCheeseTransport);
                }
            }
        }

        private void OnSimulatorEventApplied_TransformSyncedEventOrTransformMovedEvent(Event @event)
        {
            // Reacts to movement of this player's character, or of a scene element whose vehicle
            // this character is driving. In the vehicle case, the driver's character is the one
            // scored.
            if (@event.Sender is Transform transform && (transform.Entity.Id == CurrentCharacterId ||
                (transform.Entity is SceneElement e && e.Vehicle != null && e.Vehicle.IsBeingDriven && e.Vehicle.Driver.Character.Id == CurrentCharacterId)))
            {
                var tempCharacter = transform.Entity is SceneElement sceneElement ?
                        Scene.FindEntity<Character>(sceneElement.Vehicle.Driver.Entity.Id) :
                        Scene.FindEntity<Character>(transform.Entity.Id);

                // Dead characters neither chase nor escape.
                if (tempCharacter.Life.IsDead)
                    return;

                if (tempCharacter.Role is Cat)
                {
                    CatChase(tempCharacter, @event);
                }
                else if (tempCharacter.Role is Mouse)
                {
                    MouseEscape(tempCharacter, @event);
                }
            }
        }

        /// <summary>
        /// Throttles chase and escape checks per character. The first call stores the event time
        /// and passes. Later calls fail until the stored time is reached, and each pass pushes it
        /// forward by EventDetectInterval. Example with an interval of 3: calls at 100 and 101 both
        /// pass (the second stores 104), 102 and 103 fail, and 104 passes and stores 107.
        /// </summary>
        private bool CanDetect(Character character, Event @event)
        {
            if (!m_eventDetects.TryGetValue(character.Id.Value, out var nextDetectTime))
            {
                m_eventDetects.Add(character.Id.Value, @event.Time);
            }
            else
            {
                if (nextDetectTime > @event.Time)
                        return false;
                m_eventDetects[character.Id.Value] = @event.Time + (DataConfig.Battle.EventDetectInterval);
            }
            return true;
        }

        /// <summary>
        /// Credits the cat for each enemy, living mouse visible to the cat's team that it has just
        /// closed in on. The mouse must be closer than ChaseDistance now (compared squared to avoid
        /// a square root). The view manager's stored route must also put it farther than
        /// ChaseDistance one PositionRouteSavingInterval earlier.
        /// </summary>
        private void CatChase(Character cat, Event @event)
        {
            if (!CanDetect(cat, @event))
                return;

            foreach (var mouse in Scene.Mice)
            {
                if (mouse.Team.IsFriend(cat.Team) || mouse.Life.IsDead ||
                    !mouse.CanBeSeen(cat.Player.Team) ||
                    (cat.Transform.Position + cat.Collider.Center - mouse.Transform.Position - mouse.Collider.Center).LengthSquared() >= m_chase.ChaseDistance * m_chase.ChaseDistance ||
                    GameManager.ViewManager.QueryDistance(cat.Transform, mouse.Transform, @event.Time - DataConfig.Battle.PositionRouteSavingInterval) <= m_chase.ChaseDistance)
                {
                    continue;
                }

                bool hasDone = false;
                // Cooldown per cat and mouse pair: looks for a Chase award from the cat's manager
                // naming this mouse within ChaseCooldownDuration. The scan stops at the first
                // event of any kind older than the cooldown.
                ForEachEventsBefore(@event, e1 =>
                {
                    var cooldownTime = e1.Time + m_chase.ChaseCooldownDuration;
                    if (e1.Sender == cat.Player.ScoreManager &&
                        e1.Args is PlayerScoreChangedEvent e &&
                        e.Reason == PlayerScoreReason.Chase &&
                        e.EffectEntityId == mouse.Character.Id.Value &&
                        cooldownTime > @event.Time)
                    {
                        hasDone = true;
                        return true;
                    }
                    else if (cooldownTime <= @event.Time)
                        return true;
                    return false;
                });
                if (!hasDone)
                {
                    // The mouse is stored as the effect entity, so later cooldown scans can match
                    // this pair.
                    cat.Player.ScoreManager.ApplyPlayerScoreChangedEvent(m_chase, mouse.Character.Id.Value);
                }
            }
        }

        /// <summary>
        /// Mirror of CatChase for mice: a cat counts as escaped when it is now at least
        /// EscapeStartDistance away but was closer than that one PositionRouteSavingInterval
        /// earlier. Nothing is checked when the scene has no cats.
        /// </summary>
        private void MouseEscape(Character mouse, Event @event)
        {
            if (!CanDetect(mouse, @event) || Scene.Cats.Count == 0)
                return;

            foreach (var cat in Scene.Cats)
            {
                if (cat.Team.IsFriend(mouse.Team) ||
                    (mouse.Transform.Position + mouse.Collider.Center - cat.Transform.Position - cat.Collider.Center).LengthSquared() < m_escape.EscapeStartDistance * m_escape.EscapeStartDistance ||
                    GameManager.ViewManager.QueryDistance(mouse.Transform, cat.Transform, @event.Time - DataConfig.Battle.PositionRouteSavingInterval) >= m_escape.EscapeStartDistance)
                {
                    continue;
                }

                bool hasEscape = false;
                // Same pairwise cooldown as chasing, matched on Escape awards from the mouse's
                // manager naming this cat within EscapeCooldownDuration.
                ForEachEventsBefore(@event, e1 =>
                {
                    var cooldownTime = e1.Time + m_escape.EscapeCooldownDuration;
                    if (e1.Sender == mouse.Player.ScoreManager &&
                        e1.Args is PlayerScoreChangedEvent e &&
                        e.Reason == PlayerScoreReason.Escape &&
                        e.EffectEntityId == cat.Character.Id.Value &&
                        cooldownTime > @event.Time)
                    {
                        hasEscape = true;
                        return true;
                    }
                    else if (cooldownTime <= @event.Time)
                        return true;
                    return false;
                });
                if (!hasEscape)
                {
                    mouse.Player.ScoreManager.ApplyPlayerScoreChangedEvent(m_escape, cat.Character.Id.Value);
                }
            }
        }

        private void OnSimulatorEventApplied_CheeseEatingStartedEvent(Event @event, CheeseEatingStartedEvent e)
        {
            if (@event.Sender is CheeseEater && CurrentCharacterId == e.CheeseEaterEntityId)
            {
                // Starts the CheeseEating timer that OnUpdate pays from.
                EatCheeseStarted(e.CheeseEntityId);

                bool hasEated = false;
                // The start bonus is paid once per cheese, whoever earned it. The match test
                // checks neither sender nor time and runs before the cooldown break. So a
                // CheeseEatingStarted award for this cheese from any manager blocks the bonus if
                // it appears up to and including the first event older than the cooldown.
                ForEachEventsBefore(@event, e1 =>
                {
                    var cooldownTime = e1.Time + m_cheeseEatingStarted.CheeseEatingStartedCooldownDuration;
                    if (e1.Args is PlayerScoreChangedEvent e2 && e2.Reason == PlayerScoreReason.CheeseEatingStarted &&
                        e.CheeseEntityId == e2.EffectEntityId.Value)
                    {
                        hasEated = true;
                        return true;
                    }
                    else if (cooldownTime <= @event.Time)
                        return true;
                    return false;
                });
                if (!hasEated)
                    ApplyPlayerScoreChangedEvent(m_cheeseEatingStarted, e.CheeseEntityId);
            }
        }

        private void OnSimulatorEventApplied_CheeseTransportStartedEvent(Event @event, CheeseTransportStartedEvent e)
        {
            if (@event.Sender is CheeseTransporter transporter && CurrentCharacterId == e.TransporterEntityId)
            {
                // Starts the CheeseHolding timer for this cheese.
                TransportCheeseStarted(e.CheeseEntityId);

                bool hasTransported = false;
                // Blocks the bonus when either start-transport reason was already awarded for the
                // same cheese within CheeseTransportStartedCooldownDuration, by any manager. The
                // scan ends at the first older event.
                ForEachEventsBefore(@event, e1 =>
                {
                    var cooldownTime = e1.Time + m_cheeseTransportStarted.CheeseTransportStartedCooldownDuration;
                    if (e1.Args is PlayerScoreChangedEvent e2 &&
                        (e2.Reason == PlayerScoreReason.CheeseTransportStarted || e2.Reason == PlayerScoreReason.CheeseTransportStartedNearCat) &&
                        e.CheeseEntityId == e2.EffectEntityId.Value &&
                        cooldownTime > @event.Time)
                    {
                        hasTransported = true;
                        return true;
                    }
                    else if (cooldownTime <= @event.Time)
                        return true;
                    return false;
                });
                if (!hasTransported)
                {
                    // Picks the near-cat variant when any cat hostile to the transporter's team
                    // has its collider center within CheeseTransportStartedNearCatDistance of the
                    // cheese's collider center.
                    var cheese = Scene.FindEntity<Item>(e.CheeseEntityId);
                    var hasCat = Scene.Cats.Where(c => c.Team.IsEnemy(transporter.Team)).
                        Any(c => (c.Transform.Position + c.Collider.Center - cheese.Transform.Position - cheese.Collider.Center).Length() <= m_cheeseTransportStartedNearCat.CheeseTransportStartedNearCatDistance);
                    if (hasCat)
                        ApplyPlayerScoreChangedEvent(m_cheeseTransportStartedNearCat, e.CheeseEntityId);
                    else
                        ApplyPlayerScoreChangedEvent(m_cheeseTransportStarted, e.CheeseEntityId);
                }
            }
        }

        private void OnSimulatorEventApplied_CheeseEatingAbortedEvent(Event @event, CheeseEatingAbortedEvent e)
        {
            // Aborting clears the eating timer and the shared cheese id; no score already paid is
            // taken back.
            if (@event.Sender is CheeseEater eater && eater.Character.Id.Value == CurrentCharacterId)
            {
                EatCheeseStopped();
            }
        }

        private void OnSimulatorEventApplied_EnergyPotionEatingCompletedEvent(Event @event, EnergyPotionEatingCompletedEvent e)
        {
            if (@event.Sender is EnergyPotionEater eater && eater.Character.Id.Value == CurrentCharacterId)
            {
                // ApplyEvent must come first: OnEventApplied increments EatEnergyPotionCount, and
                // the modulo test reads the new count. Example: with a template count of 3, the
                // award is paid on the 3rd, 6th and 9th potion.
                ApplyEvent(e);
                
                if (TheState.EatEnergyPotionCount % m_eatEnergyPotion.EatEnergyPotionCount == 0)
                    ApplyPlayerScoreChangedEvent(m_eatEnergyPotion);
            }
        }

        private void OnSimulatorEventApplied_SkillEffectsTakenEvent(Event @event, SkillEffectsTakenEvent e)
        {
            if (@event.Sender is SkillManager skillManager && skillManager.Character.Id.Value == CurrentCharacterId)
            {
                // Only effects from a skill or item whose template carries the battle AttackTag
                // count. An empty id, an unknown template or null tags all count as no tag.
                if ((!string.IsNullOrEmpty(e.SkillTemplateId) && DataConfig.CharacterSkills.FindElement(e.SkillTemplateId)?.Tags?.Contains(DataConfig.Battle.AttackTag) == true) ||
                    (!string.IsNullOrEmpty(e.ItemTemplateId) && DataConfig.Items.FindElement(e.ItemTemplateId)?.Tags?.Contains(DataConfig.Battle.AttackTag) == true))
                {
                    var character = Scene.FindEntity<Character>(e.TargetEntityId);
                    // Only targets whose template role is Cat earn AttackCat.
                    if (character.Template.Role == Protocol.Characters.CharacterRole.Cat)
                        ApplyPlayerScoreChangedEvent(m_attackCat);
                }
            }
        }

        private void OnSimulatorEventApplied_AoeBuffsAddedEvent(Event @event, AoeBuffsAddedEvent e)
        {
            if (@event.Sender is AddAoeBuffs && (@event.Sender as AddAoeBuffs).Character.Id.Value == CurrentCharacterId)
            {
                // Applies only when the inspiration skill adds the inspiration buff for friends.
                // Other skills and buffs sent through AddAoeBuffs are ignored.
                if ((@event.Sender as AddAoeBuffs).SkillTemplate.Id != DataConfig.Battle.InspirationSkillTemplateId)
                    return;
                if (e.Targets.Count == 0 || e.BuffTemplateId != DataConfig.Battle.InspirationFriendsBuffTemplateId)
                    return;
                // One target pays the single award, two the double, and three or more the triple.
                // No targets pays nothing.
                if (e.Targets.Count == 1)
                {
                    ApplyPlayerScoreChangedEvent(m_inspireSingleMouse);
                }
                else if (e.Targets.Count == 2)
                {
                    ApplyPlayerScoreChangedEvent(m_inspireDoubleMouse);
                }
                else
                {
                    ApplyPlayerScoreChangedEvent(m_inspireTripleMouse);
                }
            }
        }

        private void OnSimulatorEventApplied_IsHidingChangedEvent(Event @event, IsHidingChangedEvent e)
        {
            // Credits the owner of the smoke screen the character is hiding in, not this player.
            // Hiding in one's own smoke, or while the character has a Mimic, earns nothing. Any
            // IsHidingChangedEvent from this character's SmokeHider triggers the check.
            if (@event.Sender is SmokeHider && (@event.Sender as SmokeHider).Character.Id.Value == CurrentCharacterId)
            {
                var smokeCharacter = Scene.FindEntity<Item, SmokeScreen>(e.SmokeEntityId).OwnerCharacter;
                if (smokeCharacter == (@event.Sender as SmokeHider).Character)
                    return;
                if ((@event.Sender as SmokeHider).Character.Mimic != null)
                    return;
                bool hasHide = false;
                // Only events sent by the smoke owner's ScoreManager take part. A
                // SmokeHidingFriend award within SmokeHidingFriendTime blocks the new one, and the
                // owner's first event older than that window ends the scan. Events from other
                // senders never stop it.
                ForEachEventsBefore(@event, e1 =>
                {
                    if (e1.Sender is ScoreManager s && smokeCharacter.Player.ScoreManager == s)
                    {
                        var cooldownTime = e1.Time + m_smokeHidingFriend.SmokeHidingFriendTime;
                        if (e1.Args is PlayerScoreChangedEvent e2 && e2.Reason == PlayerScoreReason.SmokeHidingFriend &&
                            cooldownTime > @event.Time)
                        {
                            hasHide = true;
                            return true;
                        }
                        else if (cooldownTime <= @event.Time)
                            return true;
                    }
                    return false;
                });
                if (!hasHide)
                {
                    smokeCharacter.Player.ScoreManager.ApplyPlayerScoreChangedEvent(m_smokeHidingFriend);
                }
            }
        }

        private void OnSimulatorEventApplied_LoadItemAddedEvent(Event @event, LoadItemAddedEvent e)
        {
            if (@event.Sender is LoadItem && (@event.Sender as LoadItem).Character.Id.Value == CurrentCharacterId)
            {
                // Applies only to the bubble skill, and only when its query includes friends. When
                // the query also includes Self, one target is taken off to leave out the caster.
                if ((@event.Sender as LoadItem).SkillTemplate.Id != DataConfig.Battle.BubbleSkillTemplateId)
                    return;
                if (e.Targets.Count == 0 || (e.QueryTargetTeam & TargetTeamFilter.Friends) == 0)
                    return;
                // Example: three targets with both Friends and Self set give a real count of 2 and
                // the double award. One target with Self set gives 0, and nothing is paid.
                var realTargetCount = e.Targets.Count;
                if ((e.QueryTargetTeam & TargetTeamFilter.Self) != 0)
                    realTargetCount--;
                if (realTargetCount == 0)
                    return;
                if (realTargetCount == 1)
                {
                    ApplyPlayerScoreChangedEvent(m_bubbleSingleMouse);
                }
                else if (realTargetCount == 2)
                {
                    ApplyPlayerScoreChangedEvent(m_bubbleDoubleMouse);
                }
                else
                {
                    ApplyPlayerScoreChangedEvent(m_bubbleTripleMouse);
                }
            }
        }

        private void OnSimulatorEventApplied_GhostHammerReleasingCompletedEvent(Event @event, GhostHammerReleasingCompletedEvent e)
        {
            if (@event.Sender is Mouse && (@event.Sender as Mouse).Character.Id == CurrentCharacterId)
            {
                // A hit pays the GhostHammer award. The hit entity is recorded as the effect only
                // when the hit killed a cat. The Died handler separately pays m_ghostHammer when a
                // death's reason is GhostHammer.
                if (e.HitEntityId != null)
                    ApplyPlayerScoreChangedEvent(m_ghostHammer, e.KillCat == true ? e.HitEntityId : null);
            }
        }

        private void OnSimulatorEventApplied_EnergyPotionTotalEnergyEvent(Event @event, EnergyPotionTotalEnergyEvent e)
        {
            if (@event.Sender is EnergyPotionPicker && (@event.Sender as EnergyPotionPicker).Character.Id == CurrentCharacterId)
            {
                // Uses the reason overload because the amount scales with energy. Example: 4
                // energy at a template Score of 5 gives 20, or 40 under the lucky clover.
                ApplyPlayerScoreChangedEvent(PlayerScoreReason.EnergyPotionTransport, e.TotalEnergy * m_energyPotionTransport.Score);
            }
        }

        private void OnSimulatorEventApplied_EnergyPotionPickedEvent(Event @event, EnergyPotionPickedEvent e)
        {
            if (@event.Sender is EnergyPotionPicker && (@event.Sender as EnergyPotionPicker).Character.Id == CurrentCharacterId)
            {
                ApplyEvent(e);
            }
        }

        private void OnSimulatorEventApplied_SafetyAreaEnterEvent(Event @event, SafetyAreaEnterEvent e)
        {
            if (@event.Sender is SafetyArea safetyArea && safetyArea.Character.Id == CurrentCharacterId)
            {
                var target = Scene.FindEntity<Character>(e.TargetEntityId);
                bool hasCat = false;
                foreach (var c in Scene.Cats)
                {
                    // Scores only when a cat hostile to the area's team is within
                    // ProtectFriendsNearCatDistance of the character that entered (compared
                    // squared). One such cat is enough, so the loop stops at the first.
                    if (c.Team.IsEnemy(safetyArea.Team) &&
                        (c.Transform.Position + c.Collider.Center - target.Transform.Position - target.Collider.Center).LengthSquared() <= m_protectFriends.ProtectFriendsNearCatDistance * m_protectFriends.ProtectFriendsNearCatDistance)
                    {
                        hasCat = true;
                        break;
                    }
                }
                if (hasCat)
                {
                    bool hasProtect = false;
                    // Cooldown over this manager's own ProtectFriends awards within
                    // ProtectFriendsCooldownDuration. It does not depend on which friend entered.
                    ForEachEventsBefore(@event, e1 =>
                    {
                        var cooldownTime = e1.Time + m_protectFriends.ProtectFriendsCooldownDuration;
                        if (e1.Sender == this && e1.Args is PlayerScoreChangedEvent e2 &&
                            e2.Reason == PlayerScoreReason.ProtectFriends &&
                            cooldownTime > @event.Time)
                        {
                            hasProtect = true;
                            return true;
                        }
                        else if (cooldownTime <= @event.Time)
                            return true;
                        return false;
                    });
                    if (!hasProtect)
                        ApplyPlayerScoreChangedEvent(m_protectFriends);
                }
            }
        }

        #endregion

        #region Helper

        /// <summary>
        /// Hands each earlier event to the callback until it returns true. Every cooldown and
        /// streak check in this class is built on this scan of Simulator.EventStream.
        /// </summary>
        private void ForEachEventsBefore(Event @event, Func<Event, bool> breakCondition)
        {
            Simulator.EventStream.FindEventBefore(@event, e => breakCondition(e));
        }

        /// <summary>
        /// The break callback runs before counting on every event and receives the count so far, so
        /// a scan can stop as soon as enough matches are found.
        /// </summary>
        private int CountEventsBefore(Event @event, Func<Event, bool> countCondition, Func<Event, int, bool> breakCondition)
        {
            int result = 0;
            Simulator.EventStream.FindEventBefore(@event, e =>
            {
                if (breakCondition(e, result))
                    return true;

                if (countCondition(e))
                    result++;
                return false;
            });
            return result;
        }

        /// <summary>
        /// On each event the break test wins over the check, so an event that satisfies both ends
        /// the scan with false.
        /// </summary>
        private bool HasEventsBefore(Event @event, Func<Event, bool> checkCondition, Func<Event, bool> breakCondition)
        {
            bool result = false;
            Simulator.EventStream.FindEventBefore(@event, e =>
            {
                if (breakCondition(e))
                    return true;
                else if (checkCondition(e))
                {
                    result = true;
                    return true;
                }

                return false;
            });
            return result;
        }

        #endregion

        #region Apply

        /// <summary>
        /// Uses the template's Id as the reason and its Score as the base amount.
        /// </summary>
        public void ApplyPlayerScoreChangedEvent(PlayerScoreTemplate score, uint? effectEntityId = null)
        {
            ApplyPlayerScoreChangedEvent(score.Id, score.Score, effectEntityId);
        }

        public void ApplyPlayerScoreChangedEvent(PlayerScoreReason reason, uint score, uint? effectEntityId = null)
        {
            // With the lucky clover buff on the current character, the amount is doubled and
            // IsDouble is set. Example: a base of 10 becomes 20, and listeners receive 20.
            var isDouble = CharacterManager.CurrentCharacter.BuffManager.HasBuffSlot(DataConfig.Battle.LuckyCloverBuffTemplateId);

            var e = new PlayerScoreChangedEvent
            {
                Reason = reason,
                ScoreChanged = isDouble ? score * 2 : score,
                EffectEntityId = effectEntityId,
                IsDouble = isDouble
            };

            // Goes through the component's event path, so OnEventApplied updates the snapshot and
            // raises OnPlayerScoreChanged.
            ApplyEvent(e);
        }

        public void ApplyTeamScoreChangedEvent(TeamScoreReason scoreId, uint score)
        {
            var e = new TeamScoreChangedEvent
            {
                Reason = scoreId,
                ScoreChanged = score
            };
            // Applied twice: to this manager, where it is appended to TeamScores for the kill and
            // transport counters, and to the team.
            ApplyEvent(e);
            Team.ApplyEvent(e);
        }

        /// <summary>
        /// Also called by OnUpdate to restart the holding deadline after each payout.
        /// </summary>
        private void TransportCheeseStarted(uint cheeseEntityId)
        {
            m_cheeseEntityId = cheeseEntityId;
            m_cheeseHoldingStopTime = Simulator.Time + m_cheeseHolding.CheeseHoldingTime;
        }

        /// <summary>
        /// Clears the shared cheese id as well, which the eating timer's payout also reads.
        /// </summary>
        private void TransportCheeseStopped() 
        {
            m_cheeseEntityId = null;
            m_cheeseHoldingStopTime = null;
        }

        private void EatCheeseStarted(uint cheeseEntityId)
        {
            m_cheeseEntityId = cheeseEntityId;
            m_cheeseEatingStopTime = Simulator.Time + m_cheeseEating.CheeseEatingTime;
        }

        /// <summary>
        /// Clears the shared cheese id as well, which the holding timer's payout also reads.
        /// </summary>
        private void EatCheeseStopped()
        {
            m_cheeseEntityId = null;
            m_cheeseEatingStopTime = null;
        }

        #endregion

        #region States

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            // Only the four argument types below are handled. Anything else passed to ApplyEvent
            // on this component throws NotSupportedException.
            switch (args)
            {
                case PlayerScoreChangedEvent e:
                    {
                        // The score is added to the running total first; then the per-reason
                        // counters are updated.
                        TheState.Score += e.ScoreChanged;
                        switch (e.Reason)
                        {
                            case PlayerScoreReason.EatCheese:
                                TheState.EatCheeseCount++;
                                break;
                        }

                        // PlayerScores keeps one aggregated entry per reason, and the list is
                        // created on first use.
                        if (TheState.PlayerScores == null)
                            TheState.PlayerScores = new List<PlayerScore>();
                        var item = TheState.PlayerScores.FirstOrDefault(p => p.Reason == e.Reason);
                        if (item != null)
                            item.Score += e.ScoreChanged;
                        else
                            TheState.PlayerScores.Add(new PlayerScore
                            {
                                Reason = e.Reason,
                                Score = e.ScoreChanged,
                            });
                        // Raised after the snapshot is updated, so listeners reading the
                        // properties see the new totals.
                        OnPlayerScoreChanged?.Invoke(this, e.Reason, e.ScoreChanged, e.IsDouble);
                    }
                    break;
                case TeamScoreChangedEvent e:
                    {
                        // Unlike player scores, each team score event appends its own entry. This
                        // is what lets KillCount and CheeseTransportCount count entries.
                        if (TheState.TeamScores == null)
                            TheState.TeamScores = new List<TeamScore>();
                        TheState.TeamScores.Add(new TeamScore
                        {
                            Reason = e.Reason,
                            Score = e.ScoreChanged,
                        });
                        OnTeamScoreChanged?.Invoke(this);
                    }
                    break;
                case TreasureOpenedEvent e:
                    {
                        // The treasure's template decides whether the opening counts as a supply
                        // or an attack treasure.
                        var treasureTemplate = Scene.FindEntity<Item, Treasure>(e.TreasureEntityId);
                        if (treasureTemplate.Template.IsSupply)
                            TheState.OpenSupplyTreasureCount++;
                        else
                            TheState.OpenAttackTreasureCount++;
                    }
                    break;
                case EnergyPotionEatingCompletedEvent e:
                    {
                        TheState.EatEnergyPotionCount++;
                    }
                    break;
                default:
                    throw new NotSupportedException(args.ToString());
            }
        }

        /// <summary>
        /// Null when there is no current character. Comparing null with a non-null id is then
        /// false, so handlers ignore the event.
        /// </summary>
        private uint? CurrentCharacterId => CharacterManager.CurrentCharacter?.Id.Value;
        /// <summary>
        /// Valid only after OnInitialize has stored a PlayerScoreSnapshot in State.
        /// </summary>
        private PlayerScoreSnapshot TheState => (PlayerScoreSnapshot)State;

        public uint PlayerScore => TheState.Score;

        /// <summary>
        /// One plus the number of players with a strictly higher score, so ties share a rank:
        /// scores 50, 30, 30 rank 1, 2, 2. A player compared with itself never raises its own rank.
        /// </summary>
        public uint Ranking
        {
            get
            {
                uint rank = 1;
                foreach (var player in Scene.Players)
                {
                    if (player.ScoreManager.PlayerScore > PlayerScore)
                        rank++;
                }
                return rank;
            }
        }

        /// <summary>
        /// Counts team score entries with reason Kill. When no TeamScores list exists yet, the null
        /// propagation yields 0.
        /// </summary>
        public uint KillCount => (uint?)TheState.TeamScores?.Where(s => s.Reason == TeamScoreReason.Kill).Count() ?? 0;

        public uint KillTeamScore => (uint?)TheState.TeamScores?.Where(s => s.Reason == TeamScoreReason.Kill).Sum(s => s.Score) ?? 0;

        /// <summary>
        /// Counts team score entries with reason Transport, one per completed transport; with no
        /// list yet it yields 0.
        /// </summary>
        public uint CheeseTransportCount => (uint?)TheState.TeamScores?.Where(s => s.Reason == TeamScoreReason.Transport).Count() ?? 0;

        public uint CheeseTransportTeamScore => (uint?)TheState.TeamScores?.Where(s => s.Reason == TeamScoreReason.Transport).Sum(s => s.Score) ?? 0;

        public uint TeamScore
        {
            get
            {
                var character = CharacterManager.CurrentCharacter;
                if (character == null)
                    return 0;
                // Cats are credited only with kill team score; other characters with kill plus
                // transport team score. With no current character the result is 0.
                return character.Cat != null ? KillTeamScore : KillTeamScore + CheeseTransportTeamScore;
            }
        }

        public uint EatCheeseCount => TheState.EatCheeseCount;

        public uint EatEnergyPotionCount => TheState.EatEnergyPotionCount;

        public uint OpenAttackTreasureCount => TheState.OpenAttackTreasureCount;

        public uint OpenSupplyTreasureCount => TheState.OpenSupplyTreasureCount;

        /// <summary>
        /// Exposes the snapshot's own list, which stays null until the first player score is
        /// applied.
        /// </summary>
        public IList<PlayerScore> PlayerScores => TheState.PlayerScores;

        #endregion

        #region Cache

        /// <summary>
        /// Templates are looked up once per instance from DataConfig when the component is
        /// constructed. Handlers read reasons, base scores, cooldowns and tier windows from them.
        /// </summary>
        private PlayerScoreTemplate m_kill = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.Kill);
        private PlayerScoreTemplate m_doubleKill = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.DoubleKill);
        private PlayerScoreTemplate m_tripleKill = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.TripleKill);
        private PlayerScoreTemplate m_quadrupleKill = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.QuadrupleKill);
        private PlayerScoreTemplate m_quintupleKill = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.QuintupleKill);
        private PlayerScoreTemplate m_catforceToAbortCheeseTransport = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.CatForceToAbortCheeseTransport);
        private PlayerScoreTemplate m_eatCheese = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.EatCheese);
        private PlayerScoreTemplate m_chase = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.Chase);
        private PlayerScoreTemplate m_cheeseEatingStarted = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.CheeseEatingStarted);
        private PlayerScoreTemplate m_eatEnergyPotion = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.EatEnergyPotion);
        private PlayerScoreTemplate m_protectFriends = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.ProtectFriends);
        private PlayerScoreTemplate m_transport = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.Transport);
        private PlayerScoreTemplate m_doubleTransport = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.DoubleTransport);
        private PlayerScoreTemplate m_trippleTransport = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.TrippleTransport);
        private PlayerScoreTemplate m_quadrupleTransport = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.QuadrupleTransport);
        private PlayerScoreTemplate m_quintupleTransport = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.QuintupleTransport);
        private PlayerScoreTemplate m_escape = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.Escape);
        private PlayerScoreTemplate m_chargingLamp = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.ChargingLamp);
        private PlayerScoreTemplate m_cheeseTransportStarted = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.CheeseTransportStarted);
        private PlayerScoreTemplate m_cheeseHolding = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.CheeseHolding);
        private PlayerScoreTemplate m_cheeseEating = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.CheeseEating);
        private PlayerScoreTemplate m_attackCat = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.AttackCat);
        private PlayerScoreTemplate m_cheeseTransportStartedNearCat = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.CheeseTransportStartedNearCat);
        private PlayerScoreTemplate m_ghostHammer = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.GhostHammer);
        private PlayerScoreTemplate m_energyPotionTransport = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.EnergyPotionTransport);
        private PlayerScoreTemplate m_mouseForceToAbortCheeseTransport = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.MouseForceToAbortCheeseTransport);
        private PlayerScoreTemplate m_inspireSingleMouse = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.InspireSingleMouse);
        private PlayerScoreTemplate m_inspireDoubleMouse = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.InspireDoubleMouse);
        private PlayerScoreTemplate m_inspireTripleMouse = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.InspireTripleMouse);
        private PlayerScoreTemplate m_smokeHidingFriend = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.SmokeHidingFriend);
        private PlayerScoreTemplate m_bubbleSingleMouse = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.BubbleSingleMouse);
        private PlayerScoreTemplate m_bubbleDoubleMouse = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.BubbleDoubleMouse);
        private PlayerScoreTemplate m_bubbleTripleMouse = DataConfig.Battle.PlayerScores.FindElement(PlayerScoreReason.BubbleTripleMouse);

        /// <summary>
        /// Per cheese id, how many holding or eating awards OnUpdate has paid. Entries are only
        /// added or raised here, so each cheese's cap lasts for the life of this component.
        /// </summary>
        private SortedList<uint, int> m_cheeseHoldingCount = new SortedList<uint, int>();
        private SortedList<uint, int> m_cheeseEatingCount = new SortedList<uint, int>();

        #endregion

        #region Events

        /// <summary>
        /// Receives the reason, the amount actually applied after any lucky clover doubling, and
        /// whether doubling happened.
        /// </summary>
        public delegate void PlayerScoreChangedEventHandler(ScoreManager sender, PlayerScoreReason reason, uint scoreChanged, bool isDouble);

        public event PlayerScoreChangedEventHandler OnPlayerScoreChanged;

        /// <summary>
        /// Carries only the sender; listeners read team totals from the properties above.
        /// </summary>
        public delegate void TeamScoreChangedEventHandler(ScoreManager sender);

        public event TeamScoreChangedEventHandler OnTeamScoreChanged;

        #endregion
    }
}
