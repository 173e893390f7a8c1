/*
 * Holds the entities of one simulation by InstanceId, plus two linked lists that run update and
 * late update in creation order. CreateEntity<T> initializes an entity with a new
 * SceneTickContext, registers it, links it into the lists it opted into, raises OnEntityCreated
 * and then starts it. RemoveEntity reverses this through the nodes kept in that context, destroys
 * the entity and raises OnEntityRemoved. Scene events pass through the OnEventApplied hook and
 * then the simulator's OnEventApplied delegate. Lookup helpers filter entities by id, type and
 * component.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 有状态战斗模拟中，场景和实体分别主宰着一类高层逻辑。
    /// 场景用来管理实体集合，实体则管理自己的数据和行为方式，而这些针对
    /// 某类实体实际执行内容的产生来源则是事件，而不是命令， 因此命令仅仅存在于控制对象和实体之间，以及
    /// 服务器与客户端之间。
    /// </summary>
    public abstract class Scene : SimulatorObject
    {
        public delegate void EntityCreatedEventHandler(Entity entity);

        public delegate void EntityRemovedEventHandler(Entity entity);

        Dictionary<InstanceId, Entity> m_entities = new Dictionary<InstanceId, Entity>();
        /// <summary>
        /// Holds only entities with IsUpdateEnabled. Each node is also kept in the entity's
        /// SceneTickContext, so removal needs no search.
        /// </summary>
        LinkedList<Entity> m_updateQueue = new LinkedList<Entity>();
        LinkedList<Entity> m_lateUpdateQueue = new LinkedList<Entity>();

        /// <summary>
        /// 触发实体对象被创建的事件。
        /// </summary>
        public event EntityCreatedEventHandler OnEntityCreated;

        /// <summary>
        /// 触发实体对象被删除的事件。      
        /// </summary>
        public event EntityRemovedEventHandler OnEntityRemoved;

        public abstract Entity CreateEntity(InstanceId id, ISettings settings);

        /// <summary>
        /// 场景对象初始化，在构造函数返回后执行。
        /// </summary>
        protected override void OnInitialize() { }

        /// <summary>
        /// 服务端模拟认为场景加载，会发布一个场景加载完毕事件，客户端不应该具有此行为，
        /// 只应该依靠事件流进行事件应用，否则可能发布错误的事件。
        /// </summary>
        protected override void OnStart()
        {
            // ApplyEvent requires IsStarted, which already holds here because Start sets the
            // Started state before calling OnStart.
            if (this.IsServer)
            {
                this.ApplyEvent(new SceneLoadedEvent());
            }
        }

        protected override void OnUpdate()
        {
            // The walk tolerates removal. next is read before Update; if Update unlinked the
            // current node (its List becomes null), the walk resumes from that saved next.
            // Otherwise it re-reads Next, so entities appended during this pass are also updated
            // in it.
            for (var node = m_updateQueue.First; node != null; )
            {
                var next = node.Next;
                if (!node.Value.IsDestroyed)
                    node.Value.Update();
                node = node.List != null ? node.Next : next;
            }
        }

        protected override void OnLateUpdate()
        {
            for (var node = m_lateUpdateQueue.First; node != null; )
            {
                var next = node.Next;
                // Unlike OnUpdate, entities must also be started.
                if (node.Value.IsStarted && !node.Value.IsDestroyed)
                    node.Value.LateUpdate();
                node = node.List != null ? node.Next : next;
            }
        }

        protected override void OnDestroy()
        {
            // Destroys any entity not yet destroyed but leaves it in the dictionary and lists.
            foreach (var entity in m_entities.Values)
            {
                if (!entity.IsDestroyed)
                    entity.Destroy();
            }
        }

        public void ApplyEvent(Event.IArgs args)
        {
            // Stamps the event with the simulator's current Time.
            var e = new SceneEvent(this, this.Simulator.Time, args);
            ApplyEvent(e);
        }

        public void ApplyEvent(SceneEvent e)
        {
            // Throws unless the scene is started. The subclass hook runs first, then the simulator
            // delegate, which by default appends to the EventStream.
            if (!this.IsStarted)
                throw new InvalidOperationException("Cannot apply event when not started");
            OnEventApplied(e.Args);
            Simulator.OnEventApplied?.Invoke(e);
        }

        protected virtual void OnEventApplied(Event.IArgs args) { }

        /// <summary>
        /// Order matters: the entity is registered and linked before OnEntityCreated fires and
        /// before Start, so listeners and OnStart can already find it. A duplicate id makes
        /// Dictionary.Add throw after Initialize, before the entity is linked or started.
        /// </summary>
        public T CreateEntity<T>(InstanceId id, ISettings settings) where T : Entity, new()
        {
            // 创建一个新的实体并加入正在管理的队列中，
            var entity = new T();
            var context = new SceneTickContext();
            ((Entity)entity).Initialize(this, context, id, settings);
            m_entities.Add(entity.Id, entity);

            // 如果实体对象支持帧更新，则将对象插入到当前的链表中。
            if (entity.IsUpdateEnabled)
                context.UpdateNode = m_updateQueue.AddLast(entity);
            // 如果实体对象支持帧后更新，则将对象插入到当前的链表中。
            if (entity.IsLateUpdateEnabled)
                context.LateUpdateNode = m_lateUpdateQueue.AddLast(entity);

            // 触发事件告诉监听者，加入了一个新的实体。
            OnEntityCreated?.Invoke(entity);
            // 启动实体。
            entity.Start();

            return entity;
        }

        public bool RemoveEntity(Entity entity)
        {
            // Only acts on an entity registered under its id. The entity is destroyed before
            // OnEntityRemoved fires, so listeners receive it already destroyed.
            if (m_entities.Remove(entity.Id))
            {
                // 如果删除的实体支持帧更新功能的话，从更新链表中移除实体所在的节点。
                if (entity.IsUpdateEnabled)
                    m_updateQueue.Remove(entity.TickContext.UpdateNode);
                // 如果删除的实体支持帧后更新功能的话，从更新链表中移除实体所在的节点。
                if (entity.IsLateUpdateEnabled)
                    m_lateUpdateQueue.Remove(entity.TickContext.LateUpdateNode);
                // 销毁实体。
                entity.Destroy();

                
                // 触发事件告诉监听者，删除了一个已有的实体。
                OnEntityRemoved?.Invoke(entity);
                return true;
            }

            return false;
        }
 

        public bool RemoveEntity(InstanceId entityId)
        {
            Entity entity;
            return RemoveEntity(entityId, out entity);
        }

        /// <summary>
        /// entity is set to the found instance, or null when the id is unknown.
        /// </summary>
        public bool RemoveEntity(InstanceId entityId, out Entity entity)
        {
            if (m_entities.TryGetValue(entityId, out entity))
            {
                return RemoveEntity(entity);
            }
            return false;
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public Entity FindEntity(InstanceId entityId)
        {
            Entity entity;
            m_entities.TryGetValue(entityId, out entity);
            return entity;
        }

        /// <summary>
        /// Returns null when the id is unknown or the entity is not a TEntity.
        /// </summary>
        public TEntity FindEntity<TEntity>(InstanceId entityId) where TEntity : Entity
        {
            Entity entity;
            m_entities.TryGetValue(entityId, out entity);
            return entity as TEntity;
        }

        public TComponent FindEntity<TEntity, TComponent>(InstanceId entityId) where TEntity : Entity where TComponent : Component
        {
            var entity = FindEntity<TEntity>(entityId);
            if (entity != null)
                return entity.FindComponent<TComponent>();
            return null;
        }

        /// <summary>
        /// Lazy query over the live dictionary, so adding or removing entities while enumerating it
        /// throws InvalidOperationException.
        /// </summary>
        public IEnumerable<T> FindEntities<T>() where T : Entity
        {
            return m_entities.Values
                .Select(e => new { Entity = e, Cast = e as T })
                .Where(a => a.Cast != null)
                .Select(a => a.Cast);
        }

        /// <summary>
        /// Returns components of type TComponent on entities of type TEntity, skipping entities
        /// that lack one.
        /// </summary>
        public IEnumerable<TComponent> FindEntities<TEntity, TComponent>() 
            where TEntity:Entity 
            where TComponent:Component
        {
            return m_entities.Values
                .Select(e => new { Entity = e, Cast = e as TEntity })
                .Where(a => a.Cast != null)
                .Select(a => new { EntityBase = a, Component = a.Cast.FindComponent<TComponent>() })
                .Where(a => a.Component != null)
                .Select(a => a.Component);
        }

        /// <summary>
        /// The predicate is only called with non-null components.
        /// </summary>
        public IEnumerable<TComponent> FindEntities<TEntity, TComponent>(Predicate<TComponent> predicate)
            where TEntity : Entity
            where TComponent : Component
        {
            return m_entities.Values
                .Select(e => new { Entity = e, Cast = e as TEntity })
                .Where(a => a.Cast != null)
                .Select(a => new { EntityBase = a, Component = a.Cast.FindComponent<TComponent>() })
                .Where(a => a.Component != null && predicate(a.Component))
                .Select(a => a.Component);
        }

        /// <summary>
        /// Live view of the registered entities, not a copy.
        /// </summary>
        public IEnumerable<Entity> Entities
        {
            get { return m_entities.Values; }
        }
    }
}
