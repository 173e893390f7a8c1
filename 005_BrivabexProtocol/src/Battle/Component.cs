/*
 * Base for the parts that make up an entity: each component keeps its owning entity, an ID built
 * from the entity ID, a state object that snapshots wrap and restore, and optionally a Predictor
 * on a client simulator. Events pass through ApplyEvent, which notifies the simulator hook, then
 * the subclass, then the predictor. Commands pass through ReceiveCommand, which calls the subclass
 * and then the predictor. Entity.Initialize reads the update flags to build its update queues.
 */
using System;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 实体组件。
    /// </summary>
    public abstract class Component : SimulatorObject
    {
        #region 字段

        /// <summary>
        /// 指示是否启用每帧更新。
        /// </summary>
        private bool m_isUpdateEnabled = false;

        /// <summary>
        /// 指示是否启用每帧延迟更新 。
        /// </summary>
        private bool m_isLateUpdateEnabled = false;

        /// <summary>
        /// 所属实体。
        /// </summary>
        private Entity m_entity;

        /// <summary>
        /// 组件ID。
        /// </summary>
        private InstanceId m_id;

        /// <summary>
        /// 组件当前状态。
        /// </summary>
        private ComponentSnapshot.IArgs m_state;

        /// <summary>
        /// 用于预测的数据收集器。
        /// </summary>
        private Predictor m_predictor;

        #endregion

        #region 属性

        /// <summary>
        /// 获取此组件所属实体。
        /// </summary>
        public Entity Entity
        {
            get { return m_entity; }
        }

        /// <summary>
        /// 获取此组件所属场景。
        /// </summary>
        public Scene Scene
        {
            // Throws NullReferenceException if read before Initialize has assigned the entity.
            get { return m_entity.Scene; }
        }

        /// <summary>
        /// 获取组件ID。
        /// </summary>
        public InstanceId Id
        {
            get { return m_id; }
        }

        /// <summary>
        /// 获取或设置当前状态。
        /// </summary>
        protected ComponentSnapshot.IArgs State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        /// <summary>
        /// 预测数据收集器。
        /// </summary>
        internal Predictor Predictor
        {
            get { return m_predictor; }
        }

        /// <summary>
        /// 获取或设置一个值，指示是否启用Update回调。
        /// </summary>
        internal bool IsUpdateEnabled
        {
            get { return m_isUpdateEnabled; }
            set { m_isUpdateEnabled = value; }
        }

        /// <summary>
        /// 获取或设置一个值，指示是否启用延迟Update回调。
        /// </summary>
        internal bool IsLateUpdateEnabled
        {
            get { return m_isLateUpdateEnabled; }
            set { m_isLateUpdateEnabled = value; }
        }

        #endregion

        internal void Initialize(Entity entity, SimulatorObject.ISettings settings, uint id)
        {
            m_entity = entity;
            // The simulator builds the ID from the entity ID and the per-entity counter value that
            // Entity.AddComponent passes in.
            m_id = entity.Simulator.CreateComponentId(entity.Id, id);
            // Entity and ID are set before the base initialization runs, so anything that
            // initialization triggers can already read them.
            Initialize(entity.Simulator, settings);
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
        }

        protected override void OnUpdate()
        {
        }

        protected override void OnLateUpdate()
        {
        }

        protected override void OnDestroy()
        {
            // Checked first because RemovePredictor throws when there is no predictor.
            if (m_predictor != null)
                RemovePredictor();
        }

        /// <summary>
        /// 应用事件。
        /// </summary>
        /// <param name="args">事件参数。</param>
        public void ApplyEvent(Event.IArgs args)
        {
            // Stamps the event with this component as sender and the simulator's current time.
            ApplyEvent(new ComponentEvent(this, Simulator.Time, args));
        }

        /// <summary>
        /// 应用事件。
        /// </summary>
        /// <param name="e">事件。</param>
        public virtual void ApplyEvent(ComponentEvent e)
        {
            // Events are refused until the component has started, and the message includes the
            // current state to help diagnosis.
            if (!IsStarted)
                throw new InvalidOperationException(string.Format("Cannot apply event to '{0}' when not started ({1}).", this, m_state));

            // The order matters: the simulator hook sees the event before OnEventApplied changes
            // state. The predictor is told last and gets the event's own time rather than the
            // current time.
            Simulator.OnEventApplied?.Invoke(e);
            OnEventApplied(e.Args);

            if (m_predictor != null)
                m_predictor.ApplyAuthoritativeEvent(e.Time, e.Args);
        }

        /// <summary>
        /// 事件响应回调。
        /// </summary>
        protected virtual void OnEventApplied(Event.IArgs args)
        {
        }

        /// <summary>
        /// 响应命令。
        /// </summary>
        public virtual void ReceiveCommand(Command.IArgs args)
        {
            // After the subclass handles the command, the predictor records it against the time
            // before this simulation step and the step length.
            OnCommandReceived(args);

            if (m_predictor != null)
                m_predictor.ReceivePredictiveCommand(Simulator.TimeBeforeSimulate, Simulator.DeltaTime, args);
        }

        /// <summary>
        /// 命令接受回调。
        /// </summary>
        protected virtual void OnCommandReceived(Command.IArgs args)
        {
        }

        /// <summary>
        /// 创建快照。
        /// </summary>
        public ComponentSnapshot CreateSnapshot()
        {
            // Entity.CreateSnapshot leaves out any result whose Args is null.
            return new ComponentSnapshot(m_id, m_state);
        }

        /// <summary>
        /// 恢复状态。
        /// </summary>
        internal virtual void RecoverSnapshot(uint time, ComponentSnapshot snapshot)
        {
            // State is replaced wholesale by the snapshot's args, and any predictor is re-based on
            // them as authoritative at the given time.
            m_state = snapshot.Args;

            if (m_predictor != null)
                m_predictor.SetAuthoritativeState(time, snapshot.Args);
        }

        /// <summary>
        /// 添加预测。
        /// </summary>
        internal void AddPredictor()
        {
            // Prediction exists only on the client; with any other simulator type this throws
            // InvalidOperationException.
            var simulator = m_entity.Simulator as ClientSimulator;
            if (simulator != null)
            {
                m_predictor = new Predictor(this as Predictor.IComponent);
                // The predictor starts from the current state, treated as authoritative at the
                // last processed sync frame time.
                m_predictor.SetAuthoritativeState(simulator.MaxProcessedSyncFrameTime, m_state);

                simulator.AddPredictor(m_predictor);
            }
            else
                throw new InvalidOperationException();
        }

        /// <summary>
        /// 移除预测。
        /// </summary>
        internal void RemovePredictor()
        {
            // A predictor exists only after AddPredictor succeeded, so the simulator is a
            // ClientSimulator when the cast below runs; calling this with no predictor throws.
            if (m_predictor != null)
            {
                ((ClientSimulator)m_entity.Simulator).RemovePredictor(m_predictor);
                m_predictor = null;
            }
            else
                throw new InvalidOperationException();
        }

        public override string ToString()
        {
            return string.Format("{0}-{1}", GetType().Name, m_id);
        }
    }
}
