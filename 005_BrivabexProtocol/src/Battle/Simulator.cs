/*
 * Base simulation driver that owns the single Scene, the clock, the EventStream and host callbacks
 * for logs and debug drawing. Start<T> creates, initializes and starts the scene once. Simulate
 * only advances Time, leaving it to subclasses when commands and updates run. A command without a
 * receiver is resolved to a component only after checking that the sending user owns the target
 * entity, and events are routed to the scene, entity or component their ids name. Scene.ApplyEvent
 * forwards each event it applies to OnEventApplied, which by default appends it to the
 * EventStream. Random numbers and entity ids are server-only.
 */
using Brivabex.Physics;
using System;
using System.Linq;

namespace Brivabex.Protocol.Battle
{
    public abstract class Simulator
    {
        /// <summary>
        /// 场景模拟器运行环境接口定义。
        /// </summary>
        public interface IContext
        {
            void LogDebug(SimulatorObject sender, string msg, params object[] args);

            void LogInfo(SimulatorObject sender, string msg, params object[] args);

            void LogWarning(SimulatorObject sender, string msg, params object[] args);

            void LogError(SimulatorObject sender, string msg, params object[] args);

            void DrawCircle(SimulatorObject sender, Vector2D center, float raduis);

            void DrawAABB(SimulatorObject sender, AABB aabb);

            void DrawLine(SimulatorObject sender, Vector2D from, Vector2D to);

        }
 

        public delegate void EventAppliedEventHandler(Event @event);

        /// <summary>
        /// A public delegate field. The constructor subscribes the EventStream append, so assigning
        /// it with = instead of += drops that recording.
        /// </summary>
        public EventAppliedEventHandler OnEventApplied;

        IContext m_context;
        bool m_isServer;
        bool m_isClient;
        /// <summary>
        /// Null when no seed is given.
        /// </summary>
        Random m_random;
        ulong m_localUserId;
        Scene m_scene;
        EventStream m_eventStream = new EventStream();

        uint m_time; // 当前模拟时间点。
        uint m_deltaTime; // 每次推动模拟的度量单位的模拟时间。

        /// <summary>
        /// Pre-incremented, so the first entity id is created from 1.
        /// </summary>
        uint m_instanceIdAllocator; // 实例ID的生成器。

        /// <summary>
        /// isServer and isClient may both be true, as in a standalone run. A null randomSeed leaves
        /// Random returning null even on a server.
        /// </summary>
        protected Simulator(IContext context, bool isServer, bool isClient, int? randomSeed, ulong localUserId)
        {
            m_context = context;
            m_isServer = isServer;
            m_isClient = isClient;
            if (randomSeed.HasValue)
                m_random = new Random(randomSeed.Value);
            m_localUserId = localUserId;
            OnEventApplied += e => m_eventStream.AppendEvent(e);
        }

        /// <summary>
        /// Throws on a second call. Initialize must precede Start because Start accepts only the
        /// Initialized state.
        /// </summary>
        public virtual T Start<T>(SimulatorObject.ISettings settings) where T : Scene, new()
        {
            if (m_scene != null)
                throw new InvalidOperationException("Already initialized");
            m_scene = new T();
            m_scene.Initialize(this, settings);
            m_scene.Start();
            return (T)m_scene;
        }

        /// <summary>
        /// Example: Time 100 and deltaTime 33 give Time 133, DeltaTime 33 and TimeBeforeSimulate
        /// 100.
        /// </summary>
        public virtual void Simulate(uint deltaTime)
        {
            m_deltaTime = deltaTime;
            m_time += deltaTime;
        }

        public abstract Command InputCommand(Component component, Command.IArgs commandArgs);

        /// <summary>
        /// Hands the arguments straight to the component, with no ownership check.
        /// </summary>
        public void DispatchCommand(Component component, Command.IArgs commandArgs)
        {
            component.ReceiveCommand(commandArgs);
        }

        /// <summary>
        /// A command with no Receiver is resolved from its EntityId and ComponentId, and only if
        /// its UserId owns the entity. A Player owns it directly, a Character through its Player,
        /// and a SceneElement through its vehicle driver's Player; any other entity type is
        /// refused. Refused commands are dropped silently.
        /// </summary>
        protected void DispatchCommand(Command command)
        {
            if (command.Receiver == null)
            {
                var entity = m_scene.FindEntity(new InstanceId(command.EntityId));
                if (entity != null)
                {
                    bool permitted = false;
                    switch(entity)
                    {
                        case Player player:
                            permitted = player.UserId == command.UserId;
                            break;
                        case Character cha:
                            permitted = cha.Player?.UserId == command.UserId;
                            break;
                        case SceneElement se:
                            permitted = se.Vehicle?.Driver?.Player?.UserId == command.UserId;
                            break;
                    }

                    // 未授权的入侵。
                    if (!permitted)
                        return;
                    command.Receiver = entity.FindComponent(new InstanceId(command.ComponentId));
                }
            }

            // Reached with no receiver when the entity id is unknown or the component id is not
            // found on it.
            if (command.Receiver == null)
                throw new InvalidOperationException(string.Format("No component to apply command {0}", command));

            DispatchCommand(command.Receiver, command.Args);
        }

        /// <summary>
        /// Fills a missing Sender from the event's ids, throwing when the entity or component is
        /// absent. A SceneEvent falls back to the current scene, and any other event type throws
        /// NotSupportedException.
        /// </summary>
        protected void DispatchEvent(Event @event)
        {
            switch (@event)
            {
                case SceneEvent e:
                    if (e.Sender == null)
                        e.Sender = m_scene;
                    e.Scene.ApplyEvent(e);
                    break;
                case EntityEvent e:
                    if (e.Sender == null)
                    {
                        e.Sender = m_scene.FindEntity(new InstanceId(e.EntityId));
                        if (e.Sender == null)
                            throw new InvalidOperationException(string.Format("No entity to apply event {0}", e));
                    }
                    e.Entity.ApplyEvent(e);
                    break;
                case ComponentEvent e:
                    if (e.Sender == null)
                    {
                        var entity = m_scene.FindEntity(new InstanceId(e.EntityId));
                        if (entity == null)
                            throw new InvalidOperationException(string.Format("No entity to apply event {0}", e));
                        e.Sender = entity.FindComponent(new InstanceId(e.ComponentId));
                        if (e.Sender == null)
                            throw new InvalidOperationException(string.Format("No component to apply event {0}", e));
                    }
                    e.Component.ApplyEvent(e);
                    break;
                default:
                    throw new NotSupportedException(@event.ToString());
            }
        }

        internal void LogDebug(SimulatorObject sender, string msg, params object[] args)
        {
            m_context.LogDebug(sender, msg, args);
        }

        internal void LogInfo(SimulatorObject sender, string msg, params object[] args)
        {
            m_context.LogInfo(sender, msg, args);
        }

        internal void LogWarning(SimulatorObject sender, string msg, params object[] args)
        {
            m_context.LogWarning(sender, msg, args);
        }

        internal void LogError(SimulatorObject sender, string msg, params object[] args)
        {
            m_context.LogError(sender, msg, args);
        }

        internal InstanceId CreateEntityId()
        {
            if (!IsServer)
                throw new InvalidOperationException("CreateEntityId is not available in non-server simulator");
            return InstanceId.CreateInstanceId(++m_instanceIdAllocator);
        }

        /// <summary>
        /// Derives the component id from the entity id and a per-entity number. Unlike
        /// CreateEntityId, it is allowed on clients.
        /// </summary>
        internal InstanceId CreateComponentId(InstanceId entityId, uint componentId)
        {
            return InstanceId.CreateChildInstanceId(entityId, componentId);
        }

        public IContext Context
        {
            get { return m_context; }
        }

        public bool IsServer
        {
            get { return m_isServer; }
        }

        public bool IsClient
        {
            get { return m_isClient; }
        }

        /// <summary>
        /// Throws only for a pure server; a standalone simulator, which is both server and client,
        /// may read it.
        /// </summary>
        public ulong LocalUserId
        {
            get
            {
                if(m_isServer && !m_isClient)
                    throw new InvalidOperationException("LocalUserId is not available in server simulator");
                return m_localUserId;
            }
        }

        public Random Random
        {
            get
            {
                // Clients get no random source.
                if (!m_isServer)
                    throw new InvalidOperationException("Random is not available in non-server simulator");
                return m_random;
            }
        }

        public EventStream EventStream
        {
            get { return m_eventStream; }
        }

        public Scene Scene
        {
            get { return m_scene; }
        }

        public bool IsInitialized
        {
            get { return m_scene != null; }
        }

        public uint Time
        {
            get { return m_time; }
            protected set { m_time = value; }
        }

        public uint DeltaTime
        {
            get { return m_deltaTime; }
        }

        /// <summary>
        /// Start of the last Simulate step. Both values are 0 before any step, which gives 0.
        /// </summary>
        public uint TimeBeforeSimulate
        {
            get { return m_time - m_deltaTime; }
        }
    }
}
