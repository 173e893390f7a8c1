/*
 * Groups components under one ID and drives their life cycle. Components can be added only once
 * the scene is set and before Start. Initialize then sorts them into update and late-update queues
 * by their flags, and Start, Update, LateUpdate and Destroy fan out to them. Snapshots gather each
 * component's state, and recovery routes each component snapshot back by component ID. The
 * FindComponent overloads search the component list in insertion order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 实体。
    /// </summary>
    public abstract class Entity : SimulatorObject
    {
        #region 字段

        /// <summary>
        /// 组件列表。
        /// </summary>
        private List<Component> m_components = new List<Component>();

        /// <summary>
        /// 用于执行 Update 回调的组件列表。
        /// </summary>
        private List<Component> m_updateQueue = new List<Component>();

        /// <summary>
        /// 用于执行 LateUpdate 回调的组件列表。
        /// </summary>
        private List<Component> m_lateUpdateQueue = new List<Component>();

        /// <summary>
        /// 所属场景。
        /// </summary>
        private Scene m_scene;

        /// <summary>
        /// 记录每帧时间。
        /// </summary>
        private SceneTickContext m_tickContext;

        /// <summary>
        /// 实体ID。
        /// </summary>
        private InstanceId m_id;

        /// <summary>
        /// 组件计数器。
        /// </summary>
        private uint m_componentId;

        #endregion

        #region 属性

        /// <summary>
        /// 获取所属场景。
        /// </summary>
        public Scene Scene
        {
            get { return m_scene; }
        }

        /// <summary>
        /// 获取此实体的ID。
        /// </summary>
        public InstanceId Id
        {
            get { return m_id; }
        }

        /// <summary>
        /// 记录每帧时间。
        /// </summary>
        internal SceneTickContext TickContext
        {
            get { return m_tickContext; }
        }

        /// <summary>
        /// 获取组件列表。
        /// </summary>
        internal IEnumerable<Component> Components
        {
            get { return m_components; }
        }

        /// <summary>
        /// 获取是否启用 Update 回调。
        /// </summary>
        internal bool IsUpdateEnabled
        {
            // True when at least one component was queued for Update during Initialize.
            get { return m_updateQueue.Count > 0; }
        }

        /// <summary>
        /// 获取是否启用LateUpdate回调。
        /// </summary>
        internal bool IsLateUpdateEnabled
        {
            get { return m_lateUpdateQueue.Count > 0; }
        }

        #endregion

        internal void Initialize(Scene scene, SceneTickContext tickContext, InstanceId id, SimulatorObject.ISettings settings)
        {
            // The scene is set before the base initialization because AddComponent throws while it
            // is null.
            m_scene = scene;
            m_tickContext = tickContext;
            m_id = id;
            Initialize(scene.Simulator, settings);

            // The queues are built once, from the flags as they stand now. A component added or
            // flagged after this point is never queued, so Update and LateUpdate never reach it.
            for (var i = 0; i < m_components.Count; i++)
            {
                var component = m_components[i];
                if (component.IsUpdateEnabled)
                    m_updateQueue.Add(component);

                if (component.IsLateUpdateEnabled)
                    m_lateUpdateQueue.Add(component);
            }
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Components start in the order they were added.
            for (var i = 0; i < m_components.Count; i++)
                m_components[i].Start();
        }

        protected override void OnUpdate()
        {
            for (var i = 0; i < m_updateQueue.Count; i++)
            {
                m_updateQueue[i].Update();

                // A component may destroy the entity while updating, so the loop stops and the
                // rest of the queue skips this frame.
                if (this.IsDestroyed)
                    return;
            }
        }

        protected override void OnLateUpdate()
        {
            for (var i = 0; i < m_lateUpdateQueue.Count; i++)
            {
                m_lateUpdateQueue[i].LateUpdate();

                // Same early exit as in OnUpdate, for late updates.
                if (this.IsDestroyed)
                    return;
            }
        }

        protected override void OnDestroy()
        {
            // Every component is destroyed in insertion order, including those never queued for
            // updates.
            for (var i = 0; i < m_components.Count; i++)
                m_components[i].Destroy();
        }

        public void ApplyEvent(Event.IArgs args)
        {
            // Sender is this entity and time is the simulator's current time.
            ApplyEvent(new EntityEvent(this, Simulator.Time, args));
        }

        public void ApplyEvent(EntityEvent e)
        {
            if (!IsStarted)
                throw new InvalidOperationException("Cannot apply event when not started");

            // Unlike Component.ApplyEvent, the subclass handles the event before the simulator
            // hook is invoked.
            OnEventApplied(e.Args);
            Simulator.OnEventApplied?.Invoke(e);
        }

        protected virtual void OnEventApplied(Event.IArgs args)
        {
        }

        public EntitySnapshot CreateSnapshot()
        {
            // Components whose snapshot or snapshot args are null are left out; the anonymous pair
            // only carries each snapshot through the filter.
            return new EntitySnapshot(Id, Settings, m_components.Select(c => new { c, s = c.CreateSnapshot() }).Where(a => a.s != null && a.s.Args != null).Select(a => a.s));
        }

        internal void RecoverSnapshot(uint time, EntitySnapshot snapshot)
        {
            // Only components named in the snapshot are touched, and the rest keep their state. An
            // unknown component ID throws InvalidOperationException, possibly after earlier
            // components were already restored.
            foreach (var componentSnapshot in snapshot.Components)
            {
                var component = FindComponent(componentSnapshot.ComponentId);
                if (component == null)
                    throw new InvalidOperationException(string.Format("Failed to find component #{0}", componentSnapshot.ComponentId));

                component.RecoverSnapshot(time, componentSnapshot);
            }
        }

        public T AddComponent<T>(SimulatorObject.ISettings settings = null) where T : Component, new()
        {
            // Allowed only after Initialize has set the scene and before Start.
            if (m_scene == null)
                throw new InvalidOperationException("Not initialized yet");

            if (IsStarted)
                throw new InvalidOperationException("Already started");

            var component = new T();
            // The counter is pre-incremented, so the first component gets number 1, the second 2,
            // and 0 is never used.
            component.Initialize(this, settings, ++m_componentId);
            m_components.Add(component);
            return component;
        }

        public Component AddComponent(Type type, SimulatorObject.ISettings settings = null)
        {
            if (m_scene == null)
                throw new InvalidOperationException("Not initialized yet");

            if (IsStarted)
                throw new InvalidOperationException("Already started");

            // The type needs a parameterless constructor and must derive from Component; otherwise
            // Activator.CreateInstance or the cast throws.
            var component = (Component)Activator.CreateInstance(type);
            component.Initialize(this, settings, ++m_componentId);
            m_components.Add(component);
            return component;
        }

        public Component FindComponent(InstanceId componentId)
        {
            foreach (var component in m_components)
            {
                if (component.Id == componentId)
                    return component;
            }

            return null;
        }

        public T FindComponent<T>(InstanceId componentId) where T : Component
        {
            foreach (var component in m_components)
            {
                // Stops at the first ID match even if that component is not a T, and then returns
                // null instead of searching further.
                if (component.Id == componentId)
                    return component as T;
            }

            return default(T);
        }

        public Component FindComponent(Predicate<Component> predicate)
        {
            foreach (var component in m_components)
            {
                if (predicate(component))
                    return component;
            }

            return null;
        }

        public T FindComponent<T>() where T : Component
        {
            foreach (var component in m_components)
            {
                // Returns the first component of type T, including subclasses of T.
                if (component is T)
                    return (T)component;
            }

            return null;
        }

        public IEnumerable<T> FindComponents<T>() where T : Component
        {
            // Components that are not a T are skipped; the result is lazy and reads the list only
            // when enumerated.
            return m_components.Select(c => new { c = c, t = c as T }).Where(a => a.t != null).Select(a => a.t);
        }

        public IEnumerable<Component> FindComponents(Predicate<Component> predicate)
        {
            // Lazy: the predicate runs only when the result is enumerated, over the list as it is
            // then.
            return m_components.Where(c => predicate(c));
        }

        public override string ToString()
        {
            return string.Format("{0}-{1}", GetType().Name, m_id);
        }
    }
}
