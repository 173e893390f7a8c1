/*
 * Lifecycle base for the scene and simulation objects: Created, Initialized, Started, Destroyed.
 * Each transition checks the current state, throws InvalidOperationException on a wrong one and
 * then calls the subclass hook. Initialize stores the simulator and settings, so the logging, flag
 * and stream members, which forward to that simulator, need it to have run first. Update and
 * LateUpdate run their hooks only while Started.
 */
using System;

namespace Brivabex.Protocol.Battle
{
    public abstract partial class SimulatorObject : Event.ISender
    {
        /// <summary>
        /// 创建参数。
        /// </summary>
        public interface ISettings
        {
        }

        /// <summary>
        /// Declaration order matters: IsInitialized uses &gt;=, so Started and Destroyed objects
        /// also count as initialized.
        /// </summary>
        private enum State
        {
            Created, Initialized, Started,
            Destroyed
        }

        State m_state = State.Created;
        Simulator m_simulator;
        ISettings m_settings;

        protected abstract void OnInitialize();
        protected abstract void OnStart();
        protected abstract void OnUpdate();
        protected abstract void OnLateUpdate();
        protected abstract void OnDestroy();

        protected internal void Initialize(Simulator simulator, ISettings settings)
        {
            if (m_state != State.Created)
                throw new InvalidOperationException("Already initialized");
            // State is set before the hook, so OnInitialize already sees IsInitialized.
            m_state = State.Initialized;
            m_simulator = simulator;
            m_settings = settings;
            OnInitialize();
        }

        internal virtual void Start()
        {
            if (m_state == State.Initialized)
            {
                // Started is set before OnStart, so code in OnStart passes IsStarted checks, as
                // Scene.OnStart needs for ApplyEvent.
                m_state = State.Started;
                OnStart();
            }
            else
                throw new InvalidOperationException(string.Format("Cannot update object in state '{0}",m_state));
        }

        internal virtual void Update()
        {
            if (m_state == State.Started)
                OnUpdate();
            else
                throw new InvalidOperationException(string.Format("Cannot update object in state '{0}", m_state));
        }

        internal virtual void LateUpdate()
        {
            if (m_state == State.Started)
                OnLateUpdate();
            else
                throw new InvalidOperationException(string.Format("Cannot late update object in state '{0}", m_state));
        }

        internal virtual void Destroy()
        {
            // An object may be destroyed without ever starting; a second Destroy throws.
            if (m_state == State.Started || m_state == State.Initialized)
            {
                m_state = State.Destroyed;
                OnDestroy();
            }
            else
                throw new InvalidOperationException(string.Format("Cannot destroy object in state '{0}", m_state));
        }

        public void LogDebug(string msg, params object[] args)
        {
            m_simulator.LogDebug(this, msg, args);
        }

        public void LogInfo(string msg, params object[] args)
        {
            m_simulator.LogInfo(this, msg, args);
        }

        public void LogWarning(string msg, params object[] args)
        {
            m_simulator.LogWarning(this, msg, args);
        }

        public void LogError(string msg, params object[] args)
        {
            m_simulator.LogError(this, msg, args);
        }

        public bool IsInitialized
        {
            get { return m_state >= State.Initialized; }
        }

        public bool IsStarted
        {
            get { return m_state == State.Started; }
        }

        public bool IsDestroyed
        {
            get { return m_state == State.Destroyed; }
        }

        public Simulator Simulator
        {
            get { return m_simulator; }
        }

        public bool IsServer
        {
            get { return m_simulator.IsServer; }
        }

        public bool IsClient
        {
            get { return m_simulator.IsClient; }
        }

        /// <summary>
        /// Throws on non-server simulators; see Simulator.Random.
        /// </summary>
        public Random Random { get { return this.Simulator.Random; } }

        public EventStream EventStream
        {
            get { return m_simulator.EventStream; }
        }

        public ISettings Settings
        {
            get { return m_settings; }
        }

        public object Context { get; set; }
    }
}
