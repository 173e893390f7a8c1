/*
 * Runs a server-side treasure spawner through three states: waiting for game start, spawning, and
 * over. On the server, OnUpdate picks which event to apply, and OnEventApplied moves the state or
 * updates the pending spawn time. Each treasure is placed by walking this spawner's group of
 * TreasureSpawnableArea components from a random start and asking each eligible area for a
 * position. If no area finds a free spot, the treasure falls back to an eligible area's own
 * position. The area list is filtered by Group once and then cached.
 */
using Brivabex.Protocol.Battle.Physics;
using FastBuff;
using Brivabex.Physics;
using ProtoSharp;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class TreasureSpawnerTemplate : SceneElementTemplate
    {
        public override void Validate()
        {
            base.Validate();

            MaxTreasureCount.ValidateNotZero("场景中最多可以存在的宝箱数量");
            AutoSpawnDuration.ValidateNotZero("自动生产时间间隔（毫秒）");
            TreasureTemplateId.ValidateNotEmpty("宝箱模板ID");
            RefreshInterval.ValidateNotZero("刷新间隔");
            Group.ValidateNotEmpty("类别组");
        }

        [XmlAttribute, ProtoField(1), FbField(1)]
        public uint MaxTreasureCount = 15;

        [XmlAttribute, ProtoField(2), FbField(2)]
        public uint AutoSpawnDuration = 4000;

        /// <summary>
        /// When true, the first update after game start creates MaxTreasureCount treasures at once
        /// before timed spawning begins.
        /// </summary>
        [XmlAttribute, ProtoField(3), FbField(3)]
        public bool BeginSpawnAll = true;

        [XmlAttribute, ProtoField(4), FbField(4)]
        public string TreasureTemplateId = "SupplyTreasure";

        [XmlAttribute, ProtoField(5), FbField(5)]
        public string Group = "Supply";

        /// <summary>
        /// Added to Simulator.Time to give each created treasure its EndTime.
        /// </summary>
        [XmlAttribute, ProtoField(6), FbField(6)]
        public uint RefreshInterval = 20000;
    }

    /// <summary>
    /// Initial state; the spawner waits here until the game has started.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class TreasureSpawnerSpawnAllSnapshot : ComponentSnapshot.IArgs
    {
    }

    [ProtoMessage, FbMessage]
    public class TreasureSpawnerSnapshot : ComponentSnapshot.IArgs
    {
        /// <summary>
        /// Null means no timed spawn is pending; otherwise this is the ElapsedTime value at which
        /// one treasure is created.
        /// </summary>
        [FbField(1, Rule = FbFieldRule.Optional), ProtoField(1, Rule = ProtoFieldRule.Optional)]
        public uint? SpawnTime;
    }

    /// <summary>
    /// Terminal state; neither OnUpdate nor OnEventApplied handles anything here.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class TreasureSpawnerOverSnapshot : ComponentSnapshot.IArgs
    {
    }


    [ProtoMessage, FbMessage]
    public class TreasureSpawnerSpawnAllEvent : Event.IArgs
    {
    }

    [ProtoMessage, FbMessage]
    public class TreasureSpawnTimeStartedEvent : Event.IArgs
    {
        [FbField(1), ProtoField(1)]
        public uint SpawnTime;
    }

    [ProtoMessage, FbMessage]
    public class TreasureSpawnedEvent : Event.IArgs
    {
        /// <summary>
        /// When true, the pending SpawnTime is reset so the next update can start a new timer.
        /// </summary>
        [FbField(1), ProtoField(1)]
        public bool ClearSpawnTime;
    }

    [ProtoMessage, FbMessage]
    public class TreasureSpawnerOverEvent : Event.IArgs
    {
    }


    public sealed class TreasureSpawner : SceneElementComponent
    {
        public delegate void SpawnedEventHandler(TreasureSpawner sender);

        /// <summary>
        /// Treasure-only mask, used to count treasures already inside an area's radius.
        /// </summary>
        static readonly int s_layer = CollisionLayerUtils.GetMask(CollisionLayer.Treasure);

        public event SpawnedEventHandler OnAutoSpawned;

        private IList<TreasureSpawnableArea> m_spawnableAreas = null;
        private TreasureTemplate m_treasureTemplate;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            State = new TreasureSpawnerSpawnAllSnapshot();
            // The treasure template is looked up by id once and reused for every spawn and count
            // check.
            m_treasureTemplate = (TreasureTemplate)DataConfig.Items.FindElement(Template.TreasureTemplateId);

            // Enables OnUpdate, which drives every state transition on the server.
            IsUpdateEnabled = true;
        }

        public override string ToString()
        {
            return base.ToString() + "(" + Template.Group + ")";
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if(IsServer)
            {
                switch (State)
                {
                    case TreasureSpawnerSpawnAllSnapshot snapshot:
                        // The initial fill and the spawn-all event happen in the same update. The
                        // state then leaves this branch, so it runs once.
                        if (GameManager.ProcessController.IsGameStarted)
                        {
                            if (Template.BeginSpawnAll)
                            {
                                ApplyTreasureCreatedEvents(MaxItemCount);
                            }
                            ApplyTreasureSpawnerSpawnAllEvent();
                        }
                        break;

                    case TreasureSpawnerSnapshot snapshot:
                        if (GameManager.ProcessController.IsGameOver)
                        {
                            ApplyTreasureSpawnerOverEvent();
                        }
                        else if (snapshot.SpawnTime is var spawnTime && spawnTime != null && GameManager.ProcessController.ElapsedTime >= spawnTime)
                        {                         
                            ApplyTreasureCreatedEvents(count: 1);
                        }
                        else if (snapshot.SpawnTime == null && Scene.Treasures.Count(t => t.Owner == Entity && t.IsIdle) < MaxItemCount)
                        {
                            ApplyTreasureSpawnTimeStartedEvent();
                        }
                        break;
                }
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            switch (State)
            {
                case TreasureSpawnerSpawnAllSnapshot snapshot:
                    switch (args)
                    {
                        case TreasureSpawnerSpawnAllEvent evt:
                            State = new TreasureSpawnerSnapshot();
                            break;
                    }
                    break;

                case TreasureSpawnerSnapshot snapshot:
                    switch (args)
                    {
                        case TreasureSpawnTimeStartedEvent evt:
                            // Mutates the existing snapshot object in place rather than replacing
                            // State.
                            snapshot.SpawnTime = evt.SpawnTime;
                            break;

                        case TreasureSpawnedEvent evt:
                            if (evt.ClearSpawnTime)
                            {
                                snapshot.SpawnTime = null;
                            }
                            // Fires on every spawn event handled in this state, whether or not the
                            // timer was cleared.
                            OnAutoSpawned?.Invoke(this);
                            break;

                        case TreasureSpawnerOverEvent evt:
                            State = new TreasureSpawnerOverSnapshot();
                            break;
                    }
                    break;
            }
        }

        internal void ApplyTreasureCreatedEvents(uint count, bool clearSpawnTime = true)
        {
            if (SpawnableAreas.Count > 0)
            {
                // areaIndex is set once, outside the per-treasure loop, so each treasure's search
                // resumes after the area the previous search ended on. With 3 areas and a start of
                // 1, the first treasure tries 1, 2, 0; if area 1 succeeds, the next treasure
                // starts at 2.
                for (int areaIndex = Random.Range(SpawnableAreas.Count), i = 0; i < count; i++)
                {
                    var spawnableAreaChoices = new List<TreasureSpawnableArea>();
                    Vector2D? position = null;
                    // Each area is visited at most once per treasure.
                    for (int j = 0; j < SpawnableAreas.Count; j++)
                    {
                        var spawnableArea = SpawnableAreas[areaIndex];
                        areaIndex = (areaIndex + 1) % SpawnableAreas.Count;

                        // An area is eligible if it has no cap (0), if no treasure colliders
                        // overlap its radius, or if its idle treasures of this template are below
                        // the cap.
                        if ((spawnableArea.Template.MaxTreasureSpawnCount == 0) 
                            || (!Scene.Physics.OverlapCircleAll(out ICollider[] areaColliders, spawnableArea.Transform.Position, spawnableArea.Template.Radius, s_layer)
                            || areaColliders.Count(c => c.Context is CircleCollider circleCollider && ((Item)circleCollider.Entity).Role is Treasure treasure && treasure.IsIdle && treasure.ItemTemplate.Id == m_treasureTemplate.Id) < spawnableArea.Template.MaxTreasureSpawnCount))
                        {
                            // The area is kept as a fallback choice even if GetSpawnPosition
                            // returns null.
                            spawnableAreaChoices.Add(spawnableArea);
                            position = spawnableArea.GetSpawnPosition(m_treasureTemplate);

                            if (position != null)
                            {
                                break;
                            }
                        }
                    }

                    // With no eligible area this treasure is skipped, but it still counts toward
                    // the loop's count.
                    if (spawnableAreaChoices.Count == 0)
                    {
                        LogWarning("Cannot find spawnable area");
                        continue;
                    }

                    if (position == null)
                    {
                        // The fallback places the treasure at a randomly chosen eligible area's
                        // own position, ignoring the blocker and overlap checks.
                        position = Random.Choice(spawnableAreaChoices).Transform.Position;
                        LogWarning("Cannot spawn '{0}' in {1} areas. Fallback to {2}", m_treasureTemplate.Id, SpawnableAreas.Count, position);
                    }

                    var evt = Scene.CreateEntityCreatedEvent(new ItemSettings()
                    {
                        TemplateId = m_treasureTemplate.Id,
                        Position = position.Value,
                        RotationAngle = Random.RotationAngle(),
                        OwnerEntityId = (uint)Entity.Id,
                        EndTime = Simulator.Time + Template.RefreshInterval
                    });

                    Scene.ApplyEvent(evt);
                }

                // A single spawned event follows the whole batch, even when some treasures were
                // skipped. It is not applied at all when the group has no areas.
                ApplyItemSpawnedEvent(clearSpawnTime);
            }
        }

        private void ApplyTreasureSpawnerSpawnAllEvent()
        {
            ApplyEvent(new TreasureSpawnerSpawnAllEvent());
        }

        private void ApplyTreasureSpawnTimeStartedEvent()
        {
            ApplyEvent(new TreasureSpawnTimeStartedEvent()
            {
                SpawnTime = GameManager.ProcessController.ElapsedTime + Template.AutoSpawnDuration
            });
        }

        private void ApplyItemSpawnedEvent(bool clearSpawnTime)
        {
            ApplyEvent(new TreasureSpawnedEvent() { ClearSpawnTime = clearSpawnTime });
        }

        private void ApplyTreasureSpawnerOverEvent()
        {
            ApplyEvent(new TreasureSpawnerOverEvent());
        }

        uint MaxItemCount => Template.MaxTreasureCount;

        private IList<TreasureSpawnableArea> SpawnableAreas
        {
            get
            {
                if (m_spawnableAreas == null)
                {
                    // Filled on first access and never rebuilt, so areas added to the scene later
                    // are not seen.
                    m_spawnableAreas = Scene.TreasureSpawnableAreas.Where(sa => sa.Template.Group == Template.Group).ToArray();
                }
                return m_spawnableAreas;
            }
        }

        public TreasureSpawnerTemplate Template => (TreasureSpawnerTemplate)ElementTemplate;
        public TreasureTemplate TreasureTemplate => m_treasureTemplate;
    }
}
