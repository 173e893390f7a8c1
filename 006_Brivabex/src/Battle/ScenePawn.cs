/*
 * Builds and maintains the Unity presentation of a battle simulation. ScenePawn.Create
 * instantiates the scene prefab and binds it to a BattleScene. Initialize then warms the object
 * pool with every prefab the battle may need, places the camera, and subscribes to entity creation
 * and removal. Entities whose colliders lie on the character culling layers are tracked by an
 * Observable entry and get pawns only while near the camera's view. Other entities are queued for
 * a pawn right away, and Update drains that queue with a per-frame cap. SimulatorContext gives the
 * simulator its logging, debug drawing, physics and scene-loading services.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Dvm;
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Physics;
using Component = Brivabex.Protocol.Battle.Component;
using Collider = Brivabex.Protocol.Battle.Physics.Collider;
using Transform = Brivabex.Protocol.Battle.Transform;
using Brivabex.Audio;
using System;
using Brivabex.Physics;

namespace Brivabex.Battle
{
    /// <summary>
    /// Owns every entity pawn of one battle scene and is stored as the scene's Context. Pawns come
    /// from GameObjectPool, and the code treats an entity whose Context is an EntityPawn as already
    /// having one.
    /// </summary>
    public class ScenePawn : CmBehaviour
    {
        // Only character colliders (the Cat and Mouse layers) make an entity camera-culled: every
        // character has a pawn, while items and scene elements on the other layers may have none.
        private static readonly int CullingLayerMask = CollisionLayerMask.ToMasks((int)CollisionLayer.Cat, (int)CollisionLayer.Mouse);

        public bool DrawStaticColliders;
        public bool CameraFreeMode;
        [SerializeField]
        private BuffEffectsConfig m_buffConfig;
        [SerializeField]
        private ItemEffectsConfig m_itemConfig;
        [SerializeField]
        private CharacterPawn m_characterPawnPrefab;
        [SerializeField]
        private ItemPawn m_itemPawnPrefab;
        [SerializeField]
        private SceneElementPawn m_sceneElementPawnPrefab;
        [SerializeField]
        private float m_extraObservableRadius;
        [SerializeField]
        private int m_spawnEntityPawnLimit = 20;
        [SerializeField]
        private string m_skillConfigAssetPath;
        [SerializeField]
        private float m_updateObserverListsInterval = 0.1f;

        [SerializeField]
        private EnergyPotionConfig[] m_energyPositons;
        [SerializeField]
        private CheeseConfig[] m_cheeses;
        [SerializeField]
        private ShakeConfig[] m_grassShakes;
        [SerializeField]
        private ShakeConfig[] m_purdahShakes;
        [SerializeField]
        private TeamColorConfig[] m_teamColors;

        /// <summary>
        /// FIFO of entities waiting for a pawn; entries can be stale by the time they are dequeued
        /// and are filtered in Update.
        /// </summary>
        private Queue<Entity> m_spawnEntityPawnQueue = new Queue<Entity>();
        /// <summary>
        /// Skill effect configs keyed by skill id, filled only by PreloadSkillConfig.
        /// </summary>
        private Dictionary<string, SkillEffectConfig> m_configs = new Dictionary<string, SkillEffectConfig>();
        private Player m_localPlayer;

        public bool DrawRaycasts = true;
        public bool DrawOverlapCircles = true;
        public bool DrawOverlapAABBs = true;
        public bool DrawCircleCasts = true;
        public bool DrawNavMesh = true;
        public bool DrawFindPath = true;
        public bool DrawRaycastPath = true;

        public bool EnableTransformSmooth = true;
        public float TransformSmoothTime = 0.067f;

        public bool EnableCharacterRotationAngleSmooth = true;

        public BattleScene Scene { get; private set; }
        internal CameraPawn CameraPawn { get; private set; }
        internal GameObjectPool GameObjectPool { get; private set; }
        internal CommandManager CommandManager { get; private set; }
        internal SfxPlayer SfxPlayer { get; private set; }

        internal bool IsVisible(Character character)
        {
            return character.IsVisible(LocalPlayer, LocalCharacter);
        }

        internal BuffEffectConfig GetBuffConfig(string id)
        {
            return m_buffConfig.GetBuffConfig(id);
        }

        internal ItemEffectConfig GetItemConfig(string id)
        {
            return m_itemConfig.GetItemConfig(id);
        }

        internal SkillEffectConfig GetSkillConfig(string id)
        {
            // Uses the dictionary indexer, so a skill whose config was never preloaded through a
            // character throws KeyNotFoundException.
            return m_configs[id];
        }

        internal EnergyPotionConfig GetEnergyPotionConfig(string id)
        {
            // First throws InvalidOperationException when no configured potion has this id.
            return m_energyPositons.First(x => x.Id == id);
        }

        internal CheeseConfig GetCheeseConfig(string id)
        {
            return m_cheeses.First(x => x.Id == id);
        }

        internal ShakeConfig GetRandomGrassShake()
        {
            // Random.Range with int bounds excludes the upper bound, so any index of the array can
            // be picked; at least one entry must be configured.
            return m_grassShakes[UnityEngine.Random.Range(0, m_grassShakes.Length)];
        }

        internal ShakeConfig GetRandomPurdahShake()
        {
            return m_purdahShakes[UnityEngine.Random.Range(0, m_purdahShakes.Length)];
        }

        internal int SpawnEntityPawnQueue
        {
            get { return m_spawnEntityPawnQueue.Count; }
        }

        internal ItemEffectsConfig ItemEffectsConfig
        {
            get { return m_itemConfig; }
        }

        [Serializable]
        public class EnergyPotionConfig
        {
            public string Id;
            public Color UIMapColor;
            public Sprite ItemIcon;
        }

        [Serializable]
        public class CheeseConfig
        {
            public string Id;
            public Sprite SceneSprite;
            public Sprite MapIcon;
            public Color ArrowBgColor = Color.yellow;
        }

        [Serializable]
        private class TeamColorConfig
        {
            public BattleTeamId TeamId;
            public Color Color = Color.black;
        }

        internal Player LocalPlayer
        {
            get
            {
                // A LocalUserId of 0 means there is no local player, so null is returned and
                // nothing is cached.
                if (Scene.Simulator.LocalUserId == 0) { return null; }
                // Only a found player is cached; a failed lookup returns null and is retried on
                // the next read.
                if (m_localPlayer != null) { return m_localPlayer; }
                m_localPlayer = Scene.Players.FirstOrDefault(p => p.UserId == Scene.Simulator.LocalUserId);
                return m_localPlayer;
            }
        }

        internal Character LocalCharacter
        {
            get { return LocalPlayer != null ? LocalPlayer.CharacterManager.CurrentCharacter : null; }
        }

        internal Color? GetTeamColor(BattleTeamId teamId)
        {
            TeamColorConfig color = m_teamColors.FirstOrDefault(t => t.TeamId == teamId);
            // Teams with no configured entry yield null, leaving the fallback to the caller.
            if (color != null)
            {
                return color.Color;
            }
            return null;
        }

        internal static ScenePawn Create(BattleScene scene, CommandManager commandManager)
        {
            var assetRef = AppRuntime.AssetDepot.Load<GameObject>("Prefabs/Battle/ScenePawn.prefab");
            GameObject go = Instantiate(assetRef.Asset);
            go.name = typeof(ScenePawn).Name;
            ScenePawn scenePawn = go.GetComponent<ScenePawn>();
            // Initialize must run before the pawn is used, since it sets Scene, the pool and the
            // camera that the rest of the class reads.
            scenePawn.Initialize(scene, commandManager, assetRef);
            return scenePawn;
        }

        private void Initialize(BattleScene scene, CommandManager commandManager, AssetRef<GameObject> assetRef)
        {
            Scene = scene;
            // Setting the scene's Context lets SimulatorContext route scene log messages to this
            // pawn.
            Scene.Context = this;
            CommandManager = commandManager;
            // The pool is fetched first because every preload step below goes through it.
            GameObjectPool = transform.Find("GameObjectPool").GetComponent<GameObjectPool>();
            SfxPlayer = GetComponent<SfxPlayer>();

            foreach (var config in m_grassShakes)
            {
                config.Initialize();
            }
            foreach (var config in m_purdahShakes)
            {
                config.Initialize();
            }

            // Warm the pool for all configured items, buffs and scene elements up front so
            // spawning later does not have to load them.
            foreach (ItemEffectConfig itemConfig in m_itemConfig.Items)
            {
                PreloadItem(itemConfig.Id);
            }

            foreach (var buffConfig in m_buffConfig.Buffs)
            {
                PreloadBuff(buffConfig);
            }

            foreach (SceneElementTemplate element in scene.Template.Elements.GetElements())
            {
                PreloadSceneElement(element);
            }

            // The camera pivot starts at half the template size, keeping this object's own z.
            Vector2 sceneCenter = (scene.Template.Size / 2).AsUnity();
            Vector3 pivotPosition = new Vector3(sceneCenter.x, sceneCenter.y, transform.position.z);
            CameraPawn = CameraPawn.Create(this, pivotPosition);

            // The camera must exist before this, because UpdateObservables computes its view box
            // from CameraPawn.
            InvokeRepeating("UpdateObservables", m_updateObserverListsInterval, m_updateObserverListsInterval);
            Scene.OnEntityCreated += OnEntityCreated;
            Scene.OnEntityRemoved += OnEntityRemoved;
            // Entities created before the subscription get the same handling as new ones.
            foreach (var entity in Scene.Entities)
            {
                OnEntityCreated(entity);
            }
        }

        protected override void OnDispose()
        {
            m_grassShakes.SafeDispose();
            m_purdahShakes.SafeDispose();
            base.OnDispose();
        }

        private void OnEntityCreated(Entity entity)
        {
            // Entities that never get a pawn (for example an item with no asset path) are neither
            // tracked nor queued.
            if (!HasEntityPawn(entity)) { return; }

            if (entity is Character)
            {
                Character character = (Character)entity;
                PreloadCharacterResources(character);
            }

            // Only colliders on the culling layers (the characters') make an entity
            // camera-culled; an entity with none of them gets its pawn spawned at once and is
            // never released for leaving the view.
            Collider[] observables = entity.FindComponents<Collider>().Where(c => ((1 << (int)c.LayerId) & CullingLayerMask) != 0).ToArray();
            if (observables.Length > 0)
            {
                Observable observable = new Observable(this, entity, observables);
                // Keyed by entity id so OnEntityRemoved and UpdateObservables can find the entry
                // again.
                m_observables.Add(entity.Id, observable);
            }
            else
            {
                m_spawnEntityPawnQueue.Enqueue(entity);
            }
        }

        private void OnEntityRemoved(Entity entity)
        {
            // Return the pawn to the pool if one is live; an entity still waiting in the queue is
            // dropped by Update because it is destroyed.
            EntityPawn entityPawn = entity.Context as EntityPawn;
            if (entityPawn != null)
            {
                GameObjectPool.ReleaseInstance(entityPawn.gameObject);
            }
            if (HasEntityPawn(entity))
            {
                // Dictionary.Remove is harmless when the entity was queued directly and had no
                // Observable entry.
                m_observables.Remove(entity.Id);
            }
        }

        private void CreateEntityPawn(Entity entity)
        {
            if (entity is Character)
            {
                var go = CreateEntityPawn(m_characterPawnPrefab.gameObject, entity);
                Character character = entity as Character;
                // In camera free mode the camera is never bound to the local character.
                if (!CameraFreeMode && character.IsLocalCharacter)
                {
                    CameraPawn.SetFollowTarget(go.GetComponent<CharacterPawn>());
                }
            }
            else if (entity is SceneElement)
            {
                CreateEntityPawn(m_sceneElementPawnPrefab.gameObject, entity);
            }
            else if (entity is Item)
            {
                CreateEntityPawn(m_itemPawnPrefab.gameObject, entity);
            }
        }

        private GameObject CreateEntityPawn(GameObject prefab, Entity entity)
        {
            // The pawn is placed at the entity's current dynamic position, parented under this
            // scene object.
            Vector3 pos = entity.FindComponent<Transform>().GetDynamicStuffPosition();
            var go = GameObjectPool.CreateInstance(prefab.gameObject, pos, Quaternion.identity, this.transform);
            var pawns = go.GetComponents<EntityPawn>();
            // A prefab may carry several EntityPawn components, and each one is bound to the same
            // entity.
            foreach (var pawn in pawns)
            {
                pawn.Initialize(this, entity);
            }
            return go;
        }

        /// <summary>
        /// Characters always get a pawn; scene elements and items only when their template names an
        /// asset path. Any other entity type gets none.
        /// </summary>
        public static bool HasEntityPawn(Entity entity)
        {
            if (entity is Character)
            {
                return true;
            }
            else if (entity is SceneElement)
            {
                SceneElement element = (SceneElement)entity;
                return !string.IsNullOrEmpty(element.Template.AssetPath);
            }
            else if (entity is Item)
            {
                Item element = (Item)entity;
                return !string.IsNullOrEmpty(element.Template.AssetPath);
            }
            return false;
        }
        private void Update()
        {
            int spawnCount = 0;
            // Example: with a limit of 20 and 50 queued entries, 20 pawns are made this frame and
            // 30 wait; skipped entries do not count toward the limit.
            while (spawnCount < m_spawnEntityPawnLimit && m_spawnEntityPawnQueue.Count > 0)
            {
                Entity entity = m_spawnEntityPawnQueue.Dequeue();
                // Skips entities removed since they were queued and entities that already hold a
                // pawn.
                if (entity.IsDestroyed || entity.Context is EntityPawn)
                {
                    continue;
                }
                CreateEntityPawn(entity);
                ++spawnCount;
            }
            if (m_spawnEntityPawnQueue.Count > 0)
            {
                LogWarning("Too many spawn requests. spawned {0}, left {1}", m_spawnEntityPawnLimit, m_spawnEntityPawnQueue.Count);
            }
            // 游戏结束，CountDown没有停止
            if (Scene.GameManager != null && Scene.GameManager.ProcessController.IsGameOver)
            {
                SfxPlayer.StopAll();
            }
        }

        private void PreloadCharacterResources(Character character)
        {
            // The character pawn and skin prefabs are warmed only for characters that have a
            // player.
            if (character.Player != null)
            {
                PreloadPrefab(m_characterPawnPrefab.gameObject);
                PreloadPrefab(string.Format("Characters/{0}.prefab", character.CurrentSkinTemplate.AssetPath));
            }
            // Skill configs are loaded once per skill id, however many characters share the skill.
            if (!m_configs.ContainsKey(character.CharacterSkill.SkillTemplate.Id))
            {
                PreloadSkillConfig(character.CharacterSkill.SkillTemplate);
            }
        }

        private void PreloadSkillConfig(SkillTemplate skill)
        {
            // The config is cached in m_configs and kept in use after the using block has disposed
            // the asset reference.
            using (var assetRef = AppRuntime.AssetDepot.Load<SkillEffectConfig>(string.Format(m_skillConfigAssetPath, skill.Id)))
            {
                SkillEffectConfig config = assetRef.Asset;
                this.PreloadCharacterEffects(config.PrepareEffects);
                this.PreloadCharacterEffects(config.ReleaseEffects);
                this.PreloadCharacterEffects(config.EndEffects);
                this.PreloadCharacterEffects(config.SpecialEffects);
                m_configs.Add(skill.Id, config);

                // Skills that create items also need those items' prefabs and effects warmed.
                if (skill is ThrowItemTemplate)
                {
                    ThrowItemTemplate st = (ThrowItemTemplate)skill;
                    PreloadItem(st.ItemTemplateId);
                }
                else if (skill is LoadItemTemplate)
                {
                    LoadItemTemplate st = (LoadItemTemplate)skill;
                    if (st.Items != null)
                    {
                        foreach (var item in st.Items)
                        {
                            PreloadItem(item.ItemTemplateId);
                        }
                    }
                }
                else if (skill is AnywhereTemplate)
                {
                    AnywhereTemplate st = (AnywhereTemplate)skill;
                    PreloadItem(st.ItemTemplateId);
                }
            }
        }

        private void PreloadItem(string itemTemplateId)
        {
            // The item template comes from global data; its prefab path is under Prefabs/Battle,
            // matching PreloadSceneElement.
            ItemTemplate itemTemplate = DataConfig.Items.FindElement(itemTemplateId);
            if (!string.IsNullOrEmpty(itemTemplate.AssetPath))
            {
                PreloadPrefab(string.Format("Prefabs/Battle/{0}.prefab", itemTemplate.AssetPath));
            }

            // GetItemConfig may return null for items with no effect config, in which case no
            // effects are warmed.
            var itemConfig = GetItemConfig(itemTemplateId);
            if (itemConfig != null)
            {
                PreloadCharacterEffect(itemConfig.ReleaseEffect);
                PreloadCharacterEffect(itemConfig.SpecialEffect);
                PreloadCharacterEffect(itemConfig.HitEffect);
            }
        }

        private void PreloadBuff(BuffEffectConfig buff)
        {
            PreloadCharacterEffect(buff.Effect);
        }

        private void PreloadSceneElement(SceneElementTemplate element)
        {
            // Scene elements with no asset path get no pawn (see HasEntityPawn), so nothing is
            // warmed for them.
            if (string.IsNullOrEmpty(element.AssetPath)) { return; }
            PreloadPrefab(m_sceneElementPawnPrefab.gameObject);
            PreloadPrefab(string.Format("Prefabs/Battle/{0}.prefab", element.AssetPath));
        }

        private void PreloadCharacterEffect(CharacterEffectConfig effect)
        {
            // Both a missing effect and an effect with no prefab are skipped.
            if (effect != null && effect.Prefab != null)
            {
                PreloadPrefab(effect.Prefab);
            }
        }

        private void PreloadCharacterEffects(CharacterEffectConfig[] effects)
        {
            if (effects == null) { return; }
            foreach (CharacterEffectConfig effect in effects)
            {
                PreloadCharacterEffect(effect);
            }
        }

        private void PreloadPrefab(string assetPath)
        {
            // Resolves the path to a prefab registered in the pool before warming it.
            GameObject prefab = GameObjectPool.EnsurePrefab(assetPath);
            PreloadPrefab(prefab);
        }

        private void PreloadPrefab(GameObject prefab)
        {
            // Pre-creates a pool instance, then recurses into every prefab listed by the
            // IPreloadEffects components on it, so nested effects are warmed too.
            GameObjectPool.PreCreateInstance(prefab);
            var effects = prefab.GetComponents<IPreloadEffects>();
            foreach (var effects1 in effects)
            {
                foreach (var e in effects1.Effects)
                {
                    PreloadPrefab(e);
                }
            }
        }

        /// <summary>
        /// Implemented by prefab components to list extra effect prefabs that must be warmed with
        /// their owner.
        /// </summary>
        public interface IPreloadEffects
        {
            IEnumerable<GameObject> Effects { get; }
        }

        private AABB CalculateObservableAABB()
        {
            Camera camera = CameraPawn.Camera;

            // Half-extents of the orthographic view plus the margin. Example: orthographicSize 5
            // on a 1920x1080 screen with a margin of 2 gives a half-width of about 10.89 and a
            // half-height of 7.
            Vector2D extend = new Vector2D(camera.orthographicSize * Screen.width / Screen.height + m_extraObservableRadius, camera.orthographicSize + m_extraObservableRadius);
            // Centered on the local character when one exists, otherwise on the camera position
            // converted to simulation units.
            Vector2D center = LocalCharacter != null ? LocalCharacter.Transform.Position : camera.transform.position.AsCm();
            return new AABB(center - extend, center + extend);
        }

        #region Observable

        /// <summary>
        /// Tracks when one culled entity was last inside the observable box and creates or releases
        /// its pawn to match.
        /// </summary>
        class Observable
        {
            private ScenePawn m_scenePawn;
            private Entity m_entity;
            private Collider[] m_observables;
            /// <summary>
            /// Starts at float.MinValue so the entity counts as unseen until its first overlap.
            /// </summary>
            private float m_lastObservableTime = float.MinValue;

            public Observable(ScenePawn scenePawn, Entity entity, Collider[] observables)
            {
                m_scenePawn = scenePawn;
                m_entity = entity;
                m_observables = observables;

                // A pickable item is rechecked as soon as it is released, without waiting for the
                // next UpdateObservables tick.
                if (entity is Item && ((Item)entity).Role is PickableItem)
                {
                    ((PickableItem)((Item)entity).Role).OnReleased += Item_OnReleased;
                }
                // Checked at once so an entity spawned inside the view is queued without waiting
                // for the next tick.
                this.ManualUpdate();
            }

            void Item_OnReleased(PickableItem sender, ItemPicker picker)
            {
                this.ManualUpdate();
            }

            public void ManualUpdate()
            {
                // Tests the entity's own colliders against the view box; one overlap is enough to
                // mark it seen.
                AABB aabb = m_scenePawn.CalculateObservableAABB();
                foreach (var col in m_observables)
                {
                    if (aabb.Overlap(col.TheCollider.AABB))
                    {
                        this.SetObservale();
                        Update();
                        break;
                    }
                }
            }

            public void Update()
            {
                bool isCreated = m_entity.Context is EntityPawn;
                // Seen within the last second. Example: last seen at 10.0 s, it still counts at
                // 10.9 s but no longer at 11.0 s, so a pawn lingers about a second after leaving
                // view.
                bool observale = Time.time - m_lastObservableTime < 1.0f;

                if (!isCreated && observale)
                {
                    // Context is null only while nothing is pending. Storing this Observable marks
                    // the entity as already queued so it is not queued twice, and because it is
                    // not an EntityPawn, Update still spawns it.
                    if (m_entity.Context == null)
                    {
                        m_scenePawn.m_spawnEntityPawnQueue.Enqueue(m_entity);
                        m_entity.Context = this;
                    }
                }
                else if (isCreated && !observale)
                {
                    EntityPawn entityPawn = m_entity.Context as EntityPawn;
                    if (entityPawn)
                    {
                        m_scenePawn.GameObjectPool.ReleaseInstance(entityPawn.gameObject);
                    }
                    // Clearing Context lets the entity be queued again once it comes back into
                    // view.
                    m_entity.Context = null;
                }
            }

            public void SetObservale()
            {
                m_lastObservableTime = Time.time;
            }
        }

        /// <summary>
        /// One entry per culled entity, keyed by entity id.
        /// </summary>
        private Dictionary<InstanceId, Observable> m_observables = new Dictionary<InstanceId, Observable>();

        /// <summary>
        /// Runs on the InvokeRepeating timer. It marks every tracked entity that has a
        /// culling-layer collider in the view box, then lets every entry create or release its
        /// pawn.
        /// </summary>
        private void UpdateObservables()
        {
            AABB aabb = CalculateObservableAABB();

            List<ICollider> observables = null;
            // The list is passed as null and filled by reference with the colliders on the culling
            // layers that overlap the box.
            Scene.Physics.OverlapAABBAll(ref observables, aabb, CullingLayerMask);
            foreach (ICollider observable in observables)
            {
                // Physics colliders whose Context is not a battle Collider are ignored.
                Collider col = observable.Context as Collider;
                if (col == null) { continue; }

                // A culling-layer collider whose entity has no Observable entry is skipped.
                Observable entry;
                if (m_observables.TryGetValue(col.Entity.Id, out entry))
                {
                    entry.SetObservale();
                }
            }

            // All entries are updated, not only the ones seen this tick, so entities out of view
            // for over a second get released.
            foreach (var ob in m_observables)
            {
                ob.Value.Update();
            }
        }
        #endregion
    }

    /// <summary>
    /// Serves as the simulator's Unity-side host. It routes log calls to the pawn behind the
    /// sender, draws debug shapes with Debug.DrawLine, delegates collider and world creation to
    /// PhysicsWrapper, and loads scene templates from assets.
    /// </summary>
    class SimulatorContext : Simulator.IContext, SceneTemplate.ILoader, IPhysics
    {
        private ScenePawn m_scenePawn;
        private PhysicsWrapper m_physics = new PhysicsWrapper();

        public void CreateScenePawn(BattleScene scene, CommandManager commandManager)
        {
            // Until this runs, m_scenePawn is null, and log messages that have no owning pawn are
            // dropped.
            this.m_scenePawn = ScenePawn.Create(scene, commandManager);
        }

        void Simulator.IContext.LogDebug(SimulatorObject sender, string msg, params object[] args)
        {
            var context = GetContext(sender);
            if (context)
            {
                context.Log(msg, args);
            }
        }

        /// <summary>
        /// Info messages go to the same Log call as debug messages.
        /// </summary>
        void Simulator.IContext.LogInfo(SimulatorObject sender, string msg, params object[] args)
        {
            var context = GetContext(sender);
            if (context)
            {
                context.Log(msg, args);
            }
        }

        void Simulator.IContext.LogWarning(SimulatorObject sender, string msg, params object[] args)
        {
            var context = GetContext(sender);
            if (context)
            {
                context.LogWarning(msg, args);
            }
        }

        void Simulator.IContext.LogError(SimulatorObject sender, string msg, params object[] args)
        {
            var context = GetContext(sender);
            if (context)
            {
                context.LogError(msg, args);
            }
        }

        void Simulator.IContext.DrawCircle(SimulatorObject sender, Vector2D center, float raduis)
        {
            var from = Vector3.zero;
            var last = Vector3.zero;
            // Steps the angle by 0.1 rad from 0 up to 2π, giving about 63 points joined in order.
            for (float theta = 0; theta < 2 * Mathf.PI; theta += 0.1f)
            {
                var x = center.X + raduis * Mathf.Cos(theta);
                var y = center.Y + raduis * Mathf.Sin(theta);

                // Every debug line is drawn at z -10 and kept for int.MaxValue seconds, so it
                // stays for the whole session.
                var to = new Vector3(x, y, -10f);
                // The first point is only stored so the final segment can close the loop back to
                // it.
                if (theta == 0)
                {
                    last = to;
                }
                else
                {
                    Debug.DrawLine(from, to, Color.red, int.MaxValue);
                }
                from = to;
            }
            // Closes the circle from the last point back to the first.
            Debug.DrawLine(last, from, Color.red, int.MaxValue);
        }

        void Simulator.IContext.DrawAABB(SimulatorObject sender, AABB aabb)
        {
            var p1 = new Vector3(aabb.LowerBound.X, aabb.LowerBound.Y, -10f);
            var p2 = new Vector3(aabb.LowerBound.X, aabb.UpperBound.Y, -10f);
            var p3 = new Vector3(aabb.UpperBound.X, aabb.UpperBound.Y, -10f);
            var p4 = new Vector3(aabb.UpperBound.X, aabb.LowerBound.Y, -10f);
            Debug.DrawLine(p1, p2, Color.yellow, int.MaxValue);
            Debug.DrawLine(p2, p3, Color.yellow, int.MaxValue);
            Debug.DrawLine(p3, p4, Color.yellow, int.MaxValue);
            Debug.DrawLine(p4, p1, Color.yellow, int.MaxValue);
        }

        void Simulator.IContext.DrawLine(SimulatorObject sender, Vector2D from, Vector2D to)
        {
            var f = new Vector3(from.X, from.Y, -10f);
            var t = new Vector3(to.X, to.Y, -10f);
            Debug.DrawLine(f, t, Color.green, int.MaxValue);
        }

        /// <summary>
        /// Components resolve to the pawn of their entity, entities to their own pawn, and scenes
        /// to their ScenePawn. Anything else, or a missing or destroyed pawn (Unity's bool check),
        /// falls back to the scene pawn.
        /// </summary>
        private CmBehaviour GetContext(SimulatorObject sender)
        {
            CmBehaviour context = null;
            if (sender is Component)
            {
                context = ((Component)sender).Entity.Context as EntityPawn;
            }
            else if (sender is Entity)
            {
                context = sender.Context as EntityPawn;
            }
            else if (sender is Scene)
            {
                context = sender.Context as ScenePawn;
            }
            if (!context)
            {
                context = this.m_scenePawn;
            }
            return context;
        }

        IPhysicsWorld IPhysics.CreateWorld()
        {
            return m_physics.CreateWorld();
        }

        ICircleCollider IPhysics.CreateCircleCollider(float radius, Vector2D center, int layerId, Vector2D position, float rotationAngle)
        {
            return m_physics.CreateCircleCollider(radius, center, layerId, position, rotationAngle);
        }

        IBoxCollider IPhysics.CreateBoxCollider(Vector2D size, Vector2D center, int layerId, Vector2D position, float rotationAngle)
        {
            return m_physics.CreateBoxCollider(size, center, layerId, position, rotationAngle);
        }

        /// <summary>
        /// Reads Maps/Scenes/{path}.bytes, deserializes it with ProtoSharp and validates it before
        /// returning; the asset reference is disposed once the bytes are parsed.
        /// </summary>
        SceneTemplate SceneTemplate.ILoader.Load(string path, bool flipX, bool flipY)
        {
            string assetPath = string.Format("Maps/Scenes/{0}.bytes", path);
            using (var assetRef = AppRuntime.AssetDepot.Load<TextAsset>(assetPath))
            {
                var template = ProtoSharp.ProtoSerializer<SceneTemplate>.Deserialize(assetRef.Asset.bytes);
                template.Validate();
                return template;
            }
        }
    }
}
