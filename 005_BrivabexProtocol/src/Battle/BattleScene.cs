/*
 * Loads a scene template, turns its collider templates into static physics colliders, and keeps
 * typed lists of every entity the scene reports as created or removed, so game logic can look up
 * cats, mice, items and map elements directly. Entities arrive through events:
 * CreateEntityCreatedEvent allocates an id, and when the event is applied, OnEventApplied calls
 * CreateEntity, which picks the entity type from the settings object. The created and removed
 * handlers, attached in OnStart and detached in OnDestroy, sort each entity into the matching
 * lists by its Role. Entities reported before OnStart are not filed, because the handlers are not
 * attached yet. The query methods combine a physics circle overlap with team, role and status
 * filters to find living characters, either all of them, the nearest, or the nearest by role
 * priority.
 */
using System;
using System.Collections.Generic;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.AI;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Battle-specific physics scene. Template and NavMesh are set in OnInitialize, so anything
    /// that reads them must run after initialization.
    /// </summary>
    public sealed class BattleScene : PhysicsScene
    {
        /// <summary>
        /// Colliders built from the template in OnInitialize. Each one is also added to Physics,
        /// and this list keeps them reachable through StaticColliders.
        /// </summary>
        private readonly List<ICollider> m_staticColliders = new List<ICollider>();

        /// <summary>
        /// Scene elements keyed by their template Id. Registration uses Dictionary.Add, so two
        /// elements with the same template Id throw ArgumentException.
        /// </summary>
        private readonly Dictionary<string, SceneElement> m_sceneElements = new Dictionary<string, SceneElement>();
        private readonly List<Player> m_players = new List<Player>();
        private readonly List<CharacterSpawner> m_characterSpawners = new List<CharacterSpawner>();
        private readonly List<Character> m_characters = new List<Character>();
        private readonly List<Cat> m_cats = new List<Cat>();
        private readonly List<Mouse> m_mice = new List<Mouse>();
        private readonly List<Mimic> m_mimics = new List<Mimic>();
        private readonly List<CheeseSpawnableArea> m_cheeseSpawnableAreas = new List<CheeseSpawnableArea>();
        private readonly List<Item> m_items = new List<Item>();
        private readonly List<Cheese> m_cheeses = new List<Cheese>();
        private readonly List<CheeseStorageSpot> m_cheeseStorageSpots = new List<CheeseStorageSpot>();
        private readonly List<TimeBomb> m_timeBombs = new List<TimeBomb>();
        private readonly List<Tire> m_tires = new List<Tire>();
        private readonly List<Catcher> m_catchers = new List<Catcher>();
        private readonly List<Broom> m_brooms = new List<Broom>();
        private readonly List<AnywhereDoor> m_anywhereDoors = new List<AnywhereDoor>();
        private readonly List<QigongBomb> m_qigongBombs = new List<QigongBomb>();
        private readonly List<CheeseLamp> m_cheeseLamps = new List<CheeseLamp>();
        /// <summary>
        /// A single slot rather than a list. Only the first registered spawner of this type is
        /// stored, and later ones are not tracked.
        /// </summary>
        private CheeseSpawner2 m_cheeseSpawner2 = null;
        private readonly List<SpeedChangeableAreaController> m_speedChangeableAreaControllers = new List<SpeedChangeableAreaController>();
        private readonly List<SpeedChangeableArea> m_speedChangeableAreas = new List<SpeedChangeableArea>();
        private readonly List<TreasureSpawner> m_treasureSpawners = new List<TreasureSpawner>();
        private readonly List<TreasureSpawnableArea> m_treasureSpawnableAreas = new List<TreasureSpawnableArea>();
        private readonly List<Tombstone> m_tombstones = new List<Tombstone>();
        private readonly List<Telescope> m_telescopes = new List<Telescope>();        
        private readonly List<EnergyPotion> m_energyPotions = new List<EnergyPotion>();
        private readonly List<EnergyPotionSpawner> m_energyPotionSpawners = new List<EnergyPotionSpawner>();
        private readonly List<EnergyPotionSpawnableArea> m_energyPotionSpawnableAreas = new List<EnergyPotionSpawnableArea>();
        private readonly List<Door> m_doors = new List<Door>();
        private readonly List<Treasure> m_treasures = new List<Treasure>();
        private readonly List<HidableElement> m_hidableElements = new List<HidableElement>();
        private readonly List<Bubble> m_bubbles = new List<Bubble>();

        /// <summary>
        /// Initialization order matters: settings are validated first, then the template is loaded
        /// and the nav mesh wrapped, and only then are the static colliders built from the
        /// template.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            Settings.Validate();

            // The simulator context must also act as a template loader; if it does not, the cast
            // throws InvalidCastException before anything is loaded.
            Template = ((SceneTemplate.ILoader)Simulator.Context).Load(Settings.SceneName, false, false);
            NavMesh = new NavMeshWrapper(Template.NavMesh);

            // The same context is cast to the physics factory, so it must implement both
            // interfaces.
            var physicsSimulator = (IPhysics)Simulator.Context;
            foreach (var collider in Template.Colliders.Colliders)
            {
                switch (collider)
                {
                    case BoxColliderTemplate boxCollider:
                        // The collider keeps the template's size, offset and layer. The layer enum
                        // is cast to int to match the factory's signature.
                        var staticBoxCollider = physicsSimulator.CreateBoxCollider(boxCollider.Size, boxCollider.Offset, (int)boxCollider.LayerId, Vector2D.Zero, 0);
                        // The template is stored as the collider's Context so code that receives
                        // this collider from a physics query can get back to its source template.
                        staticBoxCollider.Context = boxCollider;
                        Physics.AddCollider(staticBoxCollider);
                        m_staticColliders.Add(staticBoxCollider);
                        break;
                    case CircleColliderTemplate circleCollider:
                        var staticCircleCollider = physicsSimulator.CreateCircleCollider(circleCollider.Radius, circleCollider.Offset, (int)circleCollider.LayerId, Vector2D.Zero, 0);
                        staticCircleCollider.Context = circleCollider;
                        Physics.AddCollider(staticCircleCollider);
                        m_staticColliders.Add(staticCircleCollider);
                        break;
                    default:
                        // Any collider template type other than box or circle stops
                        // initialization, and no further colliders are created.
                        throw new NotSupportedException();
                }
            }
        }

        /// <summary>
        /// Entity registration starts here, so the lists only reflect entities created or removed
        /// after the scene has started.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            OnEntityCreated += Scene_OnEntityCreated;
            OnEntityRemoved += Scene_OnEntityRemoved;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Only the server creates the GameManager, and it does so by applying an event.
            // GameManager is assigned in Scene_OnEntityCreated, so this check repeats on each
            // update until that handler has recorded one.
            if (IsServer && GameManager == null)
                ApplyEvent(CreateEntityCreatedEvent(new GameManagerSettings()));
        }

        protected override void OnDestroy()
        {
            // Handlers are detached before base teardown, so entities removed during
            // base.OnDestroy no longer reach the lists.
            OnEntityCreated -= Scene_OnEntityCreated;
            OnEntityRemoved -= Scene_OnEntityRemoved;
            base.OnDestroy();
        }

        /// <summary>
        /// Files a new entity by type and then by Role. The first matching case wins, so
        /// GameManager is tested before the other entity types. A role with no case here is still
        /// added to the general list (scene elements, characters or items) but to no specific one.
        /// </summary>
        private void Scene_OnEntityCreated(Entity entity)
        {
            switch (entity)
            {
                case GameManager gameManager:
                    GameManager = gameManager;
                    break;
                case SceneElement sceneElement:
                    // Throws on a duplicate template Id before the role is examined, so a
                    // duplicate element is not added to any role list either.
                    m_sceneElements.Add(sceneElement.Template.Id, sceneElement);
                    switch (sceneElement.Role)
                    {
                        case CharacterSpawner characterSpawner:
                            m_characterSpawners.Add(characterSpawner);
                            break;
                        case CheeseSpawnableArea cheeseSpawnableArea:
                            m_cheeseSpawnableAreas.Add(cheeseSpawnableArea);
                            break;
                        case CheeseStorageSpot cheeseStorageSpot:
                            m_cheeseStorageSpots.Add(cheeseStorageSpot);
                            break;
                        case Broom broom:
                            m_brooms.Add(broom);
                            break;
                        case CheeseLamp cheeseLamp:
                            m_cheeseLamps.Add(cheeseLamp);
                            break;
                        case CheeseSpawner2 cheeseSpawner2:
                            // Keeps the first spawner of this type and ignores any later ones.
                            if (m_cheeseSpawner2 == null)
                                m_cheeseSpawner2 = cheeseSpawner2;
                            break;
                        case SpeedChangeableAreaController speedChangeableAreaController:
                            m_speedChangeableAreaControllers.Add(speedChangeableAreaController);
                            break;
                        case SpeedChangeableArea speedChangeableArea:
                            m_speedChangeableAreas.Add(speedChangeableArea);
                            break;
                        case TreasureSpawner treasureSpawner:
                            m_treasureSpawners.Add(treasureSpawner);
                            break;
                        case TreasureSpawnableArea treasureSpawnableArea:
                            m_treasureSpawnableAreas.Add(treasureSpawnableArea);
                            break;
                        case Telescope telescope:
                            m_telescopes.Add(telescope);
                            break;
                        case EnergyPotionSpawner energyPotionSpawner:
                            m_energyPotionSpawners.Add(energyPotionSpawner);
                            break;
                        case EnergyPotionSpawnableArea energyPotionSpawnableArea:
                            m_energyPotionSpawnableAreas.Add(energyPotionSpawnableArea);
                            break;
                        case Door door:
                            m_doors.Add(door);
                            break;
                        case HidableElement hidableElement:
                            m_hidableElements.Add(hidableElement);
                            break;
                    }
                    break;
                // Every character goes into m_characters; the role switch then also adds it to the
                // cat, mouse or mimic list when the role matches.
                case Character character:
                    m_characters.Add(character);
                    switch (character.Role)
                    {
                        case Cat cat:
                            m_cats.Add(cat);
                            break;
                        case Mouse mouse:
                            m_mice.Add(mouse);
                            break;
                        case Mimic mimic:
                            m_mimics.Add(mimic);
                            break;
                    }
                    break;
                // Players have no role switch and are stored only in m_players.
                case Player player:
                    m_players.Add(player);
                    break;
                // Every item goes into m_items; the role switch adds it to at most one specific
                // list as well.
                case Item item:
                    m_items.Add(item);
                    switch(item.Role)								
                    {
                        case Cheese cheese:
                            m_cheeses.Add(cheese);
                            break;
                        case TimeBomb timeBomb:
                            m_timeBombs.Add(timeBomb);
                            break;
                        case Tire tire:
                            m_tires.Add(tire);
                            break;
                        case Catcher catcher:
                            m_catchers.Add(catcher);
                            break;
                        case AnywhereDoor anywhereDoor:
                            m_anywhereDoors.Add(anywhereDoor);
                            break;
                        case QigongBomb qigongBomb:
                            m_qigongBombs.Add(qigongBomb);
                            break;
                        case Tombstone tombstone:
                            m_tombstones.Add(tombstone);
                            break;
                        case EnergyPotion energyPotion:
                            m_energyPotions.Add(energyPotion);
                            break;
                        case Treasure treasure:
                            m_treasures.Add(treasure);
                            break;
                        case Bubble bubble:
                            m_bubbles.Add(bubble);
                            break;
                    }								
					break;
            }
        }

        /// <summary>
        /// Mirrors Scene_OnEntityCreated. List.Remove and Dictionary.Remove return false when the
        /// entry is absent, so removing an entity that was never filed does not throw.
        /// </summary>
        private void Scene_OnEntityRemoved(Entity entity)
        {
            switch (entity)
            {
                case SceneElement sceneElement:
                    m_sceneElements.Remove(sceneElement.Template.Id);
                    switch (sceneElement.Role)
                    {
                        case CharacterSpawner characterSpawner:
                            m_characterSpawners.Remove(characterSpawner);
                            break;
                        case CheeseSpawnableArea cheeseSpawnableArea:
                            m_cheeseSpawnableAreas.Remove(cheeseSpawnableArea);
                            break;
                        case CheeseStorageSpot cheeseStorageSpot:
                            m_cheeseStorageSpots.Remove(cheeseStorageSpot);
                            break;
                        case Broom broom:
                            m_brooms.Remove(broom);
                            break;
                        case CheeseLamp cheeseLamp:
                            m_cheeseLamps.Remove(cheeseLamp);
                            break;
                        case CheeseSpawner2 cheeseSpawner2:
                            // Clears the single slot.
                            m_cheeseSpawner2 = null;
                            break;
                        case SpeedChangeableAreaController speedChangeableAreaController:
                            m_speedChangeableAreaControllers.Remove(speedChangeableAreaController);
                            break;
                        case SpeedChangeableArea speedChangeableArea:
                            m_speedChangeableAreas.Remove(speedChangeableArea);
                            break;
                        case TreasureSpawner treasureSpawner:
                            m_treasureSpawners.Remove(treasureSpawner);
                            break;
                        case TreasureSpawnableArea treasureSpawnableArea:
                            m_treasureSpawnableAreas.Remove(treasureSpawnableArea);
                            break;
                        case Telescope telescope:
                            m_telescopes.Remove(telescope);
                            break;
                        case EnergyPotionSpawner energyPotionSpawner:
                            m_energyPotionSpawners.Remove(energyPotionSpawner);
                            break;
                        case EnergyPotionSpawnableArea energyPotionSpawnableArea:
                            m_energyPotionSpawnableAreas.Remove(energyPotionSpawnableArea);
                            break;
                        case Door door:
                            m_doors.Remove(door);
                            break;
                        case HidableElement hidableElement:
                            m_hidableElements.Remove(hidableElement);
                            break;
                    }
                    break;
                case Character character:
                    m_characters.Remove(character);
                    switch (character.Role)
                    {
                        case Cat cat:
                            m_cats.Remove(cat);
                            break;
                        case Mouse mouse:
                            m_mice.Remove(mouse);
                            break;
                        case Mimic mimic:
                            m_mimics.Remove(mimic);
                            break;
                    }
                    break;
                case Player player:
                    m_players.Remove(player);
                    break;
                case Item item:
                    m_items.Remove(item);
                    switch(item.Role)
                    {
                        case Cheese cheese:
                            m_cheeses.Remove(cheese);
                            break;
                        case TimeBomb timeBomb:
                            m_timeBombs.Remove(timeBomb);
                            break;
                        case Tire tire:
                            m_tires.Remove(tire);
                            break;
                        case Catcher catcher:
                            m_catchers.Remove(catcher);
                            break;
                        case AnywhereDoor anywhereDoor:
                            m_anywhereDoors.Remove(anywhereDoor);
                            break;
                        case QigongBomb qigongBomb:
                            m_qigongBombs.Remove(qigongBomb);
                            break;
                        case Tombstone tombstone:
                            m_tombstones.Remove(tombstone);
                            break;
                        case EnergyPotion energyPotion:
                            m_energyPotions.Remove(energyPotion);
                            break;
                        case Treasure treasure:
                            m_treasures.Remove(treasure);
                            break;
                        case Bubble bubble:
                            m_bubbles.Remove(bubble);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Lets the base handle the event first, then turns creation and removal events into entity
        /// operations.
        /// </summary>
        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            switch (args)
            {
                case EntityCreatedEvent entityCreatedEvent:
                    // The id comes from the event, so the entity gets the id allocated when the
                    // event was built.
                    CreateEntity(new InstanceId(entityCreatedEvent.EntityId), entityCreatedEvent.EntitySettings);
                    break;
                case EntityRemovedEvent entityRemovedEvent:
                    // Removal looks the entity up by the id stored in the event.
                    RemoveEntity((InstanceId)entityRemovedEvent.EntityId);
                    break;
            }
        }

        /// <summary>
        /// Maps the settings type to the entity type to construct. An unrecognized settings type
        /// throws NotSupportedException with the settings' text. A null settings value matches no
        /// case and then fails on ToString with NullReferenceException.
        /// </summary>
        public override Entity CreateEntity(InstanceId id, SimulatorObject.ISettings settings)
        {
            switch (settings)
            {
                case GameManagerSettings gameManagerSettings:
                    return CreateEntity<GameManager>(id, gameManagerSettings);
                case SceneElementSettings sceneElementSettings:
                    return CreateEntity<SceneElement>(id, sceneElementSettings);
                case CharacterSettings characterSettings:
                    return CreateEntity<Character>(id, characterSettings);
                case PlayerSettings playerSettings:
                    return CreateEntity<Player>(id, playerSettings);
                case ItemSettings itemSettings:
                    return CreateEntity<Item>(id, itemSettings);
            }
            throw new NotSupportedException(settings.ToString());
        }

        public EntityCreatedEvent CreateEntityCreatedEvent(SimulatorObject.ISettings settings)
        {
            // A fresh id is taken from the simulator when the event is built, not when it is
            // applied, so every party that applies the event creates the entity under the same id.
            return new EntityCreatedEvent() { EntityId = Simulator.CreateEntityId().Value, EntitySettings = settings };
        }

        public EntityRemovedEvent CreateEntityRemovedEvent(InstanceId instanceId)
        {
            // Only the id is carried; the entity type is known from the registered entity when the
            // event is applied.
            return new EntityRemovedEvent() { EntityId = instanceId.Value };
        }

        /// <summary>
        /// A null id returns null without a lookup; otherwise the entity with that id is looked up
        /// as a Character.
        /// </summary>
        public Character FindTarget(uint? entityId)
        {
            return entityId == null ? null : FindEntity<Character>(new InstanceId(entityId.Value));
        }

        /// <summary>
        /// An unknown template Id returns null because TryGetValue sets the out value to default. A
        /// null Id throws ArgumentNullException.
        /// </summary>
        public SceneElement FindSceneElement(string sceneElementTemplateId)
        {
            m_sceneElements.TryGetValue(sceneElementTemplateId, out SceneElement sceneElement);
            return sceneElement;
        }

        /// <summary>
        /// A lazy iterator: the physics overlap runs only when the result is enumerated, and again
        /// on each enumeration. The role filter becomes a layer mask; a mask of zero, or an overlap
        /// that finds nothing, yields no characters. Each hit must be a character's circle
        /// collider, alive, and accepted by TargetFilterUtils.FilterTarget.
        /// </summary>
        public IEnumerable<Character> QueryCharactersInCircle(Character querier, Vector2D position, float radius, TargetTeamFilter targetTeamFilter, TargetRoleFilter targetRoleFilter, TargetStatusFilter targetStatusFilter)
        {
            var targetRoleFilterMask = TargetFilterUtils.GetMask(targetRoleFilter);
            // ReSharper disable once InvertIf
            if (targetRoleFilterMask > 0 && Physics.OverlapCircleAll(out ICollider[] colliders, position, radius, targetRoleFilterMask))
            {
                foreach (var collider in colliders)
                {
                    // ReSharper disable once InvertIf
                    if (collider.Context is CircleCollider circleCollider)
                        if (circleCollider.IsCharacterCollider(out Character character))
                            if (character.Life.IsAlive)
                                if (TargetFilterUtils.FilterTarget(querier, character, targetTeamFilter, targetRoleFilter, targetStatusFilter))
                                    yield return character;
                }
            }
        }

        /// <summary>
        /// Picks the match nearest to the querier's own position, not to the circle center, using
        /// squared distance so no square root is needed. For example, with the querier at (0,0),
        /// candidates at (3,4) and (1,1) have squared distances 25 and 2, so (1,1) wins. Because
        /// the comparison is strict, a tie keeps the candidate found first. No matches gives null.
        /// </summary>
        public Character QueryClosestCharacterInCircle(Character querier, Vector2D position, float radius, TargetTeamFilter targetTeamFilter, TargetRoleFilter targetRoleFilter, TargetStatusFilter targetStatusFilter)
        {
            Character closestTarget = null;
            var closestDistanceSquared = float.MaxValue;

            var targetCharacters = QueryCharactersInCircle(querier, position, radius, targetTeamFilter, targetRoleFilter, targetStatusFilter);
            foreach (var targetCharacter in targetCharacters)
            {
                var distanceSquared = Vector2D.DistanceSquared(targetCharacter.Transform.Position, querier.Transform.Position);
                if (distanceSquared < closestDistanceSquared)
                {
                    closestTarget = targetCharacter;
                    closestDistanceSquared = distanceSquared;
                }
            }

            return closestTarget;
        }

        /// <summary>
        /// Searches role groups in priority order and returns the nearest match from the first
        /// group that has any. A cat querier checks cats and then mice; a mouse querier checks mice
        /// and then cats. For example, a cat querier whose filter allows both roles gets the
        /// nearest cat within the radius even when a mouse is closer. Any other querier role throws
        /// NotSupportedException.
        /// </summary>
        public unsafe Character QueryClosestCharacterByPriority(Character querier, Vector2D position, float radius, TargetTeamFilter targetTeamFilter, TargetRoleFilter targetRoleFilter, TargetStatusFilter targetStatusFilter)
        {
            // Two priority slots on the stack, which is why the method is marked unsafe; both are
            // always filled by the switch before the loop reads them.
            TargetRoleFilter* targetRoles = stackalloc TargetRoleFilter[2];
            switch (querier.Template.Role)
            {
                case CharacterRole.Cat:
                    targetRoles[0] = TargetRoleFilter.Cat;
                    targetRoles[1] = TargetRoleFilter.Mouse;
                    break;
                case CharacterRole.Mouse:
                    targetRoles[0] = TargetRoleFilter.Mouse;
                    targetRoles[1] = TargetRoleFilter.Cat;
                    break;
                default:
                    throw new NotSupportedException(querier.Template.Role.ToString());
            }
            for (var i = 0; i < 2; i++)
            {
                // Narrows the caller's filter to one role group. If the caller's filter excludes
                // that group, the result is zero and the group is skipped without a physics query.
                var realTargetRoleFilter = targetRoleFilter & targetRoles[i];
                if (realTargetRoleFilter != 0)
                {
                    var targetCharacter = QueryClosestCharacterInCircle(querier, position, radius, targetTeamFilter, realTargetRoleFilter, targetStatusFilter);
                    if (targetCharacter != null)
                    {
                        return targetCharacter;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reinterprets the base settings; if they are not BattleSceneSettings, the cast throws
        /// InvalidCastException.
        /// </summary>
        public new BattleSceneSettings Settings => (BattleSceneSettings)base.Settings;
        /// <summary>
        /// Set in OnInitialize from the loaded scene and not reassigned after that.
        /// </summary>
        public SceneTemplate Template { get; private set; }
        public INavMesh NavMesh { get; private set; }
        /// <summary>
        /// Assigned only by Scene_OnEntityCreated when a GameManager entity is filed; it stays null
        /// until then.
        /// </summary>
        public GameManager GameManager { get; private set; }

        /// <summary>
        /// Exposed as IEnumerable, so callers can read the static colliders but cannot add to or
        /// remove from them.
        /// </summary>
        public IEnumerable<ICollider> StaticColliders => m_staticColliders;

        /// <summary>
        /// These properties return the live internal lists typed as IList, so whatever a caller
        /// adds or removes through them changes the scene's own registries.
        /// </summary>
        public IList<Player> Players => m_players;
        public IList<CharacterSpawner> CharacterSpawners => m_characterSpawners;
        public IList<Character> Characters => m_characters;
        public IList<Cat> Cats => m_cats;
        public IList<Mouse> Mice => m_mice;
        public IList<Mimic> Mimics => m_mimics;
        public IList<CheeseSpawnableArea> CheeseSpawnableAreas => m_cheeseSpawnableAreas;
        public IList<Item> Items => m_items;
        public IList<Cheese> Cheeses => m_cheeses;
        public IList<CheeseStorageSpot> CheeseStorageSpots => m_cheeseStorageSpots;
        public IList<TimeBomb> TimeBombs => m_timeBombs;
        public IList<Tire> Tires => m_tires;
        public IList<Catcher> Catchers => m_catchers;
        public IList<Broom> Brooms => m_brooms;
        public IList<AnywhereDoor> AnywhereDoors => m_anywhereDoors;
        public IList<QigongBomb> QigongBombs => m_qigongBombs;
        public IList<CheeseLamp> CheeseLamps => m_cheeseLamps;
        /// <summary>
        /// Null until a spawner of this type has been registered, and null again after one is
        /// removed.
        /// </summary>
        public CheeseSpawner2 CheeseSpawner2 => m_cheeseSpawner2;
        public IList<SpeedChangeableAreaController> SpeedChangeableAreaControllers => m_speedChangeableAreaControllers;
        public IList<SpeedChangeableArea> SpeedChangeableAreas => m_speedChangeableAreas;
        public IList<TreasureSpawner> TreasureSpawners => m_treasureSpawners;
        public IList<TreasureSpawnableArea> TreasureSpawnableAreas => m_treasureSpawnableAreas;
        public IList<Tombstone> Tombstones => m_tombstones;
        public IList<Telescope> Telescopes => m_telescopes;
        public IList<EnergyPotion> EnergyPotions => m_energyPotions;
        public IList<EnergyPotionSpawner> EnergyPotionSpawners => m_energyPotionSpawners;
        public IList<EnergyPotionSpawnableArea> EnergyPotionSpawnableAreas => m_energyPotionSpawnableAreas;
        public IList<Door> Doors => m_doors;
        public IList<Treasure> Treasures => m_treasures;
        public IList<HidableElement> HidableElements => m_hidableElements;
        public IList<Bubble> Bubbles => m_bubbles;
    }
}
