/*
 * Picks spawn points for energy potion items and keeps a scene stocked with them.
 * EnergyPotionSpawner runs on the server each update once the game has started. It asks the
 * spawnable areas that share its Group for positions, and each area samples candidate points and
 * tests them against physics layers and nearby live characters. The spawner's snapshot fields
 * change only in OnEventApplied, after ApplyEvent. Templates hold the tunable numbers and are
 * checked in Validate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Brivabex.Physics;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Battle.Physics;
using PhysicsDependency = Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionSpawnableAreaTemplate : SceneElementTemplate
    {
        /// <summary>
        /// Sampling radius around the area's position. A value of 0 switches GetSpawnPosition to
        /// drawing a point anywhere in the scene.
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public float Radius = 5.0f;

        /// <summary>
        /// Number of candidate points GetSpawnPosition tries before giving up and returning null.
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public uint GetSpawnPositionRetryCount = 10;

        /// <summary>
        /// Cap on potions already inside Radius. Above this cap, the spawner skips the area.
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
        public uint MaxEnergyPotionSpawnCount = 10;

        /// <summary>
        /// Extra depth added below the test box, so a potion is not placed right against the top
        /// edge of a wall.
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
        public float BlockLayerOffset = 1.0f;

        [XmlAttribute, ProtoSharp.ProtoField(5), FastBuff.FbField(5)]
        public string Group = "EnergyPotion";

        [XmlAttribute, ProtoSharp.ProtoField(6), FastBuff.FbField(6)]
        public float CharacterRadius = 10.0f;

        /// <summary>
        /// Half-size of the potion's test box. It is also the margin kept from the scene borders by
        /// the clamp.
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(7), FastBuff.FbField(7)]
        public float EnergyRadius = 0.45f;

        public override void Validate()
        {
            base.Validate();
            Radius.ValidateGreaterThanOrEqualToZero("生成半径");
            GetSpawnPositionRetryCount.ValidateNotZero("重试生成次数");
            MaxEnergyPotionSpawnCount.ValidateNotZero("能量瓶生成的数量限制");
            BlockLayerOffset.ValidateNotZero("避免在墙边缘生成的偏移值");
            Group.ValidateNotEmpty("生成点的批次");
        }
    }

    public sealed class EnergyPotionSpawnableArea : SceneElementComponent
    {
        private static readonly int s_blockLayerMask =
            CollisionLayerUtils.GetBlockableElementMask();

        private static readonly int s_floorMask =
            CollisionLayerUtils.GetFloorMask();

        private static readonly int s_characterMaskAndItemMask =
            CollisionLayerUtils.GetCharacterMask() |
            CollisionLayerUtils.GetItemMask() |
            CollisionLayerUtils.GetMask(CollisionLayer.Trampoline, CollisionLayer.Vehicle);

        /// <summary>
        /// Hides the base Template with a cast of ElementTemplate. A template of another type
        /// throws InvalidCastException.
        /// </summary>
        public new EnergyPotionSpawnableAreaTemplate Template => (EnergyPotionSpawnableAreaTemplate)ElementTemplate;

        /// <summary>
        /// Returns the first sampled point that passes all four checks, shifted back by the circle
        /// collider offset. It returns null when every try fails. The loop counts from 1 so that i
        /// equals the number of tries when the warning threshold is compared.
        /// </summary>
        public Vector2D? GetSpawnPosition(EnergyPotionTemplate potion)
        {
            // Reused buffer for OverlapAABBAll, passed by ref so it can be filled on each try.
            List<ICollider> _c = null;
            for (int i = 1; i <= Template.GetSpawnPositionRetryCount; ++i)
            {
                // For a nonzero Radius the point is offset by the potion's collider offset, so
                // every check below is made where the collider will sit.
                var position = (Template.Radius == 0 ?
                    new Vector2D(Random.Range(Scene.Template.Size.X - Template.EnergyRadius), Random.Range(Scene.Template.Size.Y - Template.EnergyRadius)) :
                    (Random.InsideUnitCircle() * Template.Radius + Transform.Position + potion.Collider.Offset));

                // Keeps the point at least EnergyRadius inside the scene. With Size.X 100 and
                // EnergyRadius 0.45, X ends up in [0.45, 99.55].
                position.X = MathUtils.Clamp(position.X, Template.EnergyRadius, Scene.Template.Size.X - Template.EnergyRadius);
                position.Y = MathUtils.Clamp(position.Y, Template.EnergyRadius, Scene.Template.Size.Y - Template.EnergyRadius);

                // The box is EnergyRadius around the point, plus BlockLayerOffset below it. For
                // point (10, 5), EnergyRadius 0.45 and offset 1, it spans (9.55, 3.55) to (10.45,
                // 5.45).
                var rect = new AABB(
                    new Vector2D(position.X - Template.EnergyRadius, position.Y - Template.EnergyRadius - Template.BlockLayerOffset),
                    new Vector2D(position.X + Template.EnergyRadius, position.Y + Template.EnergyRadius));

                var characterCheck = CheckCharacterDistance(position);
                var collided = Scene.Physics.OverlapAABBAll(ref _c, rect, s_blockLayerMask);
                var floored = Scene.Physics.OverlapCircle(position, potion.CircleCollider.Radius, s_floorMask);
                var overaped = Scene.Physics.OverlapCircle(position, potion.CircleCollider.Radius, s_characterMaskAndItemMask);

                // Accepted only if no live character is too close, no blocking element is in the
                // box, nothing from the character, item, trampoline or vehicle layers overlaps,
                // and the point is on a floor.
                if (characterCheck && !collided && !overaped && floored)
                {
                    if (i >= DataConfig.Battle.SpawnPositionAttemptWarningThreshold)
                        LogWarning("Too many position attempts to spawn '{0}': {1}", potion.Id, i);
                    return position - potion.CircleCollider.Offset;
                }
            }

            return null;
        }

        private bool CheckCharacterDistance(Vector2D position)
        {
            // Ignores mimics and dead characters. Squared distances are compared, so a
            // CharacterRadius of 10 rejects any collider centre closer than 100 squared units.
            Func<Character, bool> lf = (c) => c.Mimic == null && c.Life.IsAlive && Vector2D.DistanceSquared(position, c.Collider.Position + c.Collider.Center) < (Template.CharacterRadius * Template.CharacterRadius);
            return !Scene.Characters.Where(lf).Any();
        }
    }

    #region Protocol Definition
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionSpawnerTemplate : SceneElementTemplate
    {
        [XmlAttribute, ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public uint ExtraPotionCount = 5;

        [XmlAttribute, ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public uint GetSpawnPositionRetryCount = 10;

        /// <summary>
        /// 生成出的奖励物ID
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
        public string EnergyPotionId = "EnergyPotion";

        /// <summary>
        /// 批次
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
        public string Group = "EnergyPotion";

        /// <summary>
        /// 场景中最多保持这么多个道具的数量
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(5), FastBuff.FbField(5)]
        public uint MaxPotionCount = 10;

        /// <summary>
        /// 能量药水生成时间
        /// </summary>
        [XmlAttribute, ProtoSharp.ProtoField(6), FastBuff.FbField(6)]
        public uint SpawnTime = 1000;

        /// <summary>
        /// 进行验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            ExtraPotionCount.ValidateNotZero("额外SP药水数量");
            EnergyPotionId.ValidateNotEmpty("产出的能量瓶ID");
            Group.ValidateNotEmpty("能量生成的组");
            MaxPotionCount.ValidateNotZero("场景最大出现的能量瓶数量");
            SpawnTime.ValidateNotZero("产出的间隔时间");
        }
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionSpawnerSnapshot : ComponentSnapshot.IArgs
    {
        // 是否满额生成初始能量
        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public bool FullSpawned;

        // 下次生成能量的时间
        [ProtoSharp.ProtoField(2, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? SpawnTime;

        // 是否启用生成活动
        [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
        public bool IsEnabled = true;
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionFullSpawnedEvent : Event.IArgs
    { }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionSpawnStartedEvent : Event.IArgs
    {
        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public uint SpawnTime;
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionSpawnStoppedEvent : Event.IArgs
    { }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionSpawnerEnabledEvent : Event.IArgs
    { }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class EnergyPotionSpawnerDisabledEvent : Event.IArgs
    { }
    #endregion
    public sealed class EnergyPotionSpawner : SceneElementComponent
    {
        /// <summary>
        /// Filled lazily by SpawnableAreas on first use and not refreshed afterwards.
        /// </summary>
        private IList<EnergyPotionSpawnableArea> m_spawnableAreas;
        private uint m_lampEnergy;
        private uint m_maxPotionCount;

        private static readonly int s_layer =
            CollisionLayerUtils.GetMask(PhysicsDependency.CollisionLayer.EnergyPotion);

        protected override void OnInitialize()
        {
            base.OnInitialize();

            State = new EnergyPotionSpawnerSnapshot();

            // 路灯能量
            m_lampEnergy = this.Scene.CheeseSpawner2.Template.SpawnEnergy;

            // Target potion count is the smaller of MaxPotionCount and ExtraPotionCount plus the
            // lamp energy from CheeseSpawner2. For example, max 10, extra 5 and lamp 3 give 8.
            m_maxPotionCount = Math.Min(TheTemplate.MaxPotionCount, TheTemplate.ExtraPotionCount + m_lampEnergy);

            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The handler is only attached on the server, and OnDestroy detaches it under the same
            // condition.
            if (IsServer)
                Scene.OnEntityRemoved += Scene_OnEntityRemoved;
        }

        protected override void OnDestroy()
        {
            if (IsServer)
                Scene.OnEntityRemoved -= Scene_OnEntityRemoved;
            base.OnDestroy();
        }

        private void Scene_OnEntityRemoved(Entity entity)
        {
            // When an item carrying a cheese is removed and no cheeses remain, the scene is
            // refilled up to the target count right away.
            if (IsServer && TheState.IsEnabled && entity is Item item && item.Cheese != null && Scene.Cheeses.Count == 0)
                ApplyCreateAllEnergyPotion();
        }

        public override string ToString()
        {
            return base.ToString() + "(" + TheTemplate.Group + ")";
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // The branches are tried in order, and at most one runs per tick. The first tick fills
            // up to the target. Later, with no cheeses left, the count is topped up to
            // ExtraPotionCount. Otherwise, a timer is started when the count is below the target,
            // and when that timer expires one potion is added and the timer cleared.
            if (IsServer)
            {
                if (GameManager.ProcessController.IsGameStarted && TheState.IsEnabled)
                {
                    if (!TheState.FullSpawned)
                    {
                        ApplyCreateAllEnergyPotion();
                        ApplyEnergyPotionFullSpawnedEvent();
                    }
                    else if (Scene.Cheeses.Count == 0 && Scene.EnergyPotions.Count < TheTemplate.ExtraPotionCount)
                        ApplyEnergyPotionCreatedEvents((uint)(TheTemplate.ExtraPotionCount - Scene.EnergyPotions.Count));
                    else if (Scene.EnergyPotions.Count < m_maxPotionCount && !TheState.SpawnTime.HasValue)
                        ApplyEnergyPotionSpawnStartedEvent();
                    else if (TheState.SpawnTime.HasValue && Simulator.Time >= TheState.SpawnTime.Value)
                    {
                        // Rechecked because potions may have been added or removed while the timer
                        // ran. The timer is cleared either way, so a new cycle starts on a later
                        // tick.
                        if (Scene.EnergyPotions.Count < m_maxPotionCount)
                            ApplyEnergyPotionCreatedEvents(1);
                        ApplyEnergyPotionSpawnStoppedEvent();
                    }
                }
            }
        }

        private void ApplyCreateAllEnergyPotion()
        {
            // If the scene already holds more than the target, this uint subtraction wraps. The
            // second test then returns before the value is used.
            var count = m_maxPotionCount - (uint)Scene.EnergyPotions.Count;
            if (count == 0 || Scene.EnergyPotions.Count > m_maxPotionCount)
                return;

            ApplyEnergyPotionCreatedEvents(count);
        }

        private void ApplyEnergyPotionCreatedEvents(uint count)
        {
            if (SpawnableAreas.Count == 0)
                return;

            // Starts at a random area, then walks the areas in turn. Each try moves the index on,
            // so a retry uses the next area. The index carries over to the next potion in the same
            // call.
            var index = Random.Range(SpawnableAreas.Count);
            for (int i = 0; i < count; ++i)
            {
                Vector2D? position = null;
                for (int j = 0; j < TheTemplate.GetSpawnPositionRetryCount; ++j)
                {
                    var area = SpawnableAreas[index];
                    index = (index + 1) % SpawnableAreas.Count;

                    // Skips an area whose Radius already holds MaxEnergyPotionSpawnCount or more
                    // energy potions. A cap of 0 would disable this test.
                    if (area.Template.MaxEnergyPotionSpawnCount
                        != 0
                        && Scene.Physics.OverlapCircleAll(out ICollider[] colliders, area.Transform.Position, area.Template.Radius, s_layer)
                        && colliders.Count(c => c.Context is CircleCollider cc && ((Item)cc.Entity).Role is EnergyPotion)
                        >= area.Template.MaxEnergyPotionSpawnCount)
                        continue;

                    position = area.GetSpawnPosition(PotionTemplate);
                    if (position != null)
                        break;
                }

                if (position == null)
                {
                    // If every try fails, the potion is placed at a random area's own position
                    // with no physics checks, and a warning is logged.
                    position = Random.Choice(SpawnableAreas).Transform.Position;
                    LogWarning("Cannot spawn '{0}' in {1} areas. Fallback to {2}", PotionTemplate.Id, SpawnableAreas.Count, position);
                }

                Scene.ApplyEvent(Scene.CreateEntityCreatedEvent(new ItemSettings
                {
                    TemplateId = PotionTemplate.Id,
                    Position = position.Value,
                    RotationAngle = Random.RotationAngle(),
                }));
            }
        }

        private void ApplyEnergyPotionFullSpawnedEvent()
        {
            ApplyEvent(new EnergyPotionFullSpawnedEvent());
        }

        private void ApplyEnergyPotionSpawnStartedEvent()
        {
            ApplyEvent(new EnergyPotionSpawnStartedEvent
            {
                SpawnTime = Simulator.Time + TheTemplate.SpawnTime
            });
        }

        private void ApplyEnergyPotionSpawnStoppedEvent()
        {
            ApplyEvent(new EnergyPotionSpawnStoppedEvent());
        }

        public void ApplyEnabledEvent()
        {
            ApplyEvent(new EnergyPotionSpawnerEnabledEvent());
        }

        public void ApplyDisabledEvent()
        {
            ApplyEvent(new EnergyPotionSpawnerDisabledEvent());
        }

        /// <summary>
        /// The only place the snapshot changes. Each event type sets or clears one field.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            switch (args)
            {
                case EnergyPotionFullSpawnedEvent newArgs:
                    {
                        TheState.FullSpawned = true;
                        break;
                    }
                case EnergyPotionSpawnStartedEvent newArgs:
                    {
                        TheState.SpawnTime = newArgs.SpawnTime;
                        break;
                    }
                case EnergyPotionSpawnStoppedEvent newArgs:
                    {
                        TheState.SpawnTime = null;
                        break;
                    }
                case EnergyPotionSpawnerEnabledEvent newArgs:
                    {
                        TheState.IsEnabled = true;
                        break;
                    }
                case EnergyPotionSpawnerDisabledEvent newArgs:
                    {
                        TheState.IsEnabled = false;
                        break;
                    }
            }
        }

        private IList<EnergyPotionSpawnableArea> SpawnableAreas
        {
            get
            {
                if (m_spawnableAreas == null)
                    m_spawnableAreas = Scene.EnergyPotionSpawnableAreas.Where(sa => sa.Template.Group == TheTemplate.Group).ToArray();
                return m_spawnableAreas;
            }
        }

        private EnergyPotionSpawnerSnapshot TheState => (EnergyPotionSpawnerSnapshot)State;

        private EnergyPotionSpawnerTemplate TheTemplate => (EnergyPotionSpawnerTemplate)ElementTemplate;

        /// <summary>
        /// Looked up in the item config on every access.
        /// </summary>
        private EnergyPotionTemplate PotionTemplate => DataConfig.Items.FindElement<EnergyPotionTemplate>(TheTemplate.EnergyPotionId);
    }
}
