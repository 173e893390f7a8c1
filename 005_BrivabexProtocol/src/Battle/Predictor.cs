/*
 * Keeps two snapshot timelines for one component: an authoritative one filled from server states
 * and events, and a predictive one. The predictive timeline starts from a state interpolated out
 * of the authoritative timeline, then grows from local commands, events and per-tick prediction,
 * each stored at the end of the tick (time + deltaTime). Every state change goes through the
 * IComponent callbacks. GetPredictiveState prefers the predictive timeline while it holds points,
 * HasPredictionError compares the two, and LateUpdate drops the prediction on convergence and
 * trims old authoritative points. Turning prediction off through TogglePredictive also clears the
 * predictive timeline.
 */
using System;
using System.Runtime.CompilerServices;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 时间线概念分为“权威时间线”和“预测时间线”。前者是几乎每帧客户端对服务器同步状态的副本，
    /// 使用插值算法对每个独立属性的时间线进行采样，这里要特别说明的是，这里的采样根本没有预测因素，
    /// 因此“权威时间线”根本不关心正在过去时或未来时，只要给定一个时间，通过插值算法就能得出当前的
    /// 属性值，因此它和客户端模拟的时钟也没有任何关系。并且值得强调的一点是，他只具有历史（过去）值。
    /// 
    /// 后者“预测时间线”则是为了某些可以预测以达到协调效果的属性而服务的，它除了具备快照的历史值外，
    /// 它的最后一个点还有“未来输入”数据可以用于模拟最新的一个数据值。
    /// 
    /// 这两个时间线都是实体的所有属性典型的集合形式。
    /// 你也可以认为是若干个个时间点通过若干个属性的快照连续起来组成了连续的数据快照。
    /// 
    /// 以下是“权威时间线”和“预测时间线”的例子，其中S表示权威值，C和P表示预测值。
    /// “权威时间线”的最后一个点通由模拟器架构确保，它既是最新的时间点也是最新的属性值。
    /// “预测时间线”则不尽相同，它的最后一个点代表的是时间最新但是属性未必最新。中间的部分则完全表现“权威值”的快照信息。
    /// 
    /// |------|S|----------------|S|-------------|S|-----P--|P|/--|P|
    /// |-HP---|--|--|---|--|--|--|--|--|--|--|--|--|---|-----------|
    /// |-MP---|--|--|--|--|--|--|--|--|--|--|--|--|--|--|--|--|----|
    /// |-x----|---|---|--|---|---|---|--|--|--|--|---|---|---|---|--|
    /// </summary>
    internal class Predictor
    {
        /// <summary>
        /// Callbacks the owning component supplies. Each state-changing method receives the current
        /// snapshot and returns either a new snapshot object to store or null to store nothing. If
        /// it returns the same instance it was given, the calling Predictor method throws
        /// InvalidOperationException.
        /// </summary>
        public interface IComponent
        {
            Timepoint.ISnapshotArgs CloneState(ComponentSnapshot.IArgs state);

            Timepoint.ISnapshotArgs ApplyEvent(Timepoint.ISnapshotArgs state, Event.IArgs args);

            Timepoint.ISnapshotArgs ReceiveCommand(Timepoint.ISnapshotArgs state, Command.IArgs command);

            Timepoint.ISnapshotArgs Predict(Timepoint.ISnapshotArgs state, uint time, uint deltaTime);

            void LogDebug(string msg, params object[] args);

            void LogWarning(string msg, params object[] args);
        }

        Timeline m_authoritativeTimeline = new Timeline();
        Timeline m_predictiveTimeline = new Timeline();
        /// <summary>
        /// Prediction is on by default. TogglePredictive adds a false modifier per modifierId and
        /// removes it again, and the computed value gates commands and predictive events.
        /// </summary>
        ChangableBooleanProperty m_isPredictive = new ChangableBooleanProperty { BaseValue = true };
        IComponent m_component;

        public Predictor(IComponent component)
        {
            m_component = component ?? throw new ArgumentNullException(nameof(component));
        }

        public void SetAuthoritativeState(uint time, ComponentSnapshot.IArgs state)
        {
            // The incoming component snapshot is converted through CloneState before it is stored
            // at time.
            var newState = m_component.CloneState(state);
            m_authoritativeTimeline.AddPoint((int)time, newState);
            // 快照数据和事件数据需要和时间进行对应，以便插值算法的应用。
        }

        public void ApplyAuthoritativeEvent(uint time, Event.IArgs @event)
        {
            // 权威值上的预测没有意义，因此收到什么就用什么上一个时间点的状态“预言”当前的状态并覆盖当前状态，
            // 如果是预测时间线的话，客户端可能出现把服务器权威值事件滞后导致的结果覆盖到客户端时间序列的前面，
            // 导致出现事件逆流的现象。

            var authoritativeState = m_authoritativeTimeline.Last.State;
            var newState = m_component.ApplyEvent(authoritativeState, @event);

            if (newState != null)
            {
                // A result that is the very object taken from the last point is rejected, so a new
                // point always gets a distinct snapshot object.
                if (authoritativeState == newState)
                    throw new InvalidOperationException();

                m_authoritativeTimeline.AddPoint((int)time, newState);
            }
        }

        /// <summary>
        /// Only acts while prediction is enabled. The result is stored at the end of the tick; for
        /// example, time 100 and deltaTime 33 put the point at 133.
        /// </summary>
        public void ReceivePredictiveCommand(uint time, uint deltaTime, Command.IArgs command)
        {
            if (m_isPredictive.CalculateValue())
            {
                var state = EnsurePredictiveState(time, deltaTime);

                var newState = m_component.ReceiveCommand(state, command);
                if (newState != null)
                {
                    if (state == newState)                    
                        throw new InvalidOperationException();

                    m_predictiveTimeline.AddPoint((int)(time + deltaTime), newState);
                }
            }
        }

        /// <summary>
        /// Picks the snapshot that a tick's command, event or prediction builds on. With an empty
        /// predictive timeline it seeds one from the authoritative state at time. When the last
        /// predictive point already sits at time + deltaTime, it reuses that point. Otherwise it
        /// interpolates the predictive timeline at time. Example: time 100 and deltaTime 33 on an
        /// empty timeline give a seed at 100 and a result at 133; a second call in that tick finds
        /// Last.Time 133 and builds on it.
        /// </summary>
        Timepoint.ISnapshotArgs EnsurePredictiveState(uint time, uint deltaTime)
        {
            Timepoint.ISnapshotArgs state;

            if (m_predictiveTimeline.IsEmpty)
            {
                // 插入命令之前，如果当前预测时间线为空，那么我们首先要根据权威时间线插值出
                // 一个“Present”快照，这个现时间点的快照在当前这个时刻本应是不可变的，
                // 但在这里被强制重写入预测时间线，客户端的意图是马上要预测这条时间线的走向了，
                // 于是它不得不使用插值出的这个快照作为预测时间线的起点。
                state = m_authoritativeTimeline.InterpolatePoint((int)time);
                m_predictiveTimeline.RemoveAllPoints();
                // The timeline stores a clone, while the interpolated object itself is returned
                // for the component call.
                m_predictiveTimeline.AddPoint((int)time, state.Clone());
            }
            else if (m_predictiveTimeline.Last.Time == time + deltaTime)
            {
                // 如果预测时间线的末尾正好匹配到当前模拟时间的话，那么这里直接拿出快照进行修改即可，为了效率考虑
                // 也不能反复克隆新的快照对象出来。
                state = m_predictiveTimeline.Last.State;
            }
            else
            {
                // 预期之外的情况，如果预测时间线末尾不匹配则不符合预期，这里从预测时间线插值出当前时间点的快照。
                state = m_predictiveTimeline.InterpolatePoint((int)time);
            }
            return state;
        }

        /// <summary>
        /// Same flow as ReceivePredictiveCommand, but the change comes from ApplyEvent.
        /// </summary>
        public void ApplyPredictiveEvent(uint time, uint deltaTime, Event.IArgs @event)
        {
            if (m_isPredictive.CalculateValue())
            {
                var state = EnsurePredictiveState(time, deltaTime);

                var newState = m_component.ApplyEvent(state, @event);
                if (newState != null)
                {
                    if (state == newState)
                        throw new InvalidOperationException();
                    m_predictiveTimeline.AddPoint((int)(time + deltaTime), newState);
                }
            }
        }

        /// <summary>
        /// Does nothing while not predicting, so it never starts a prediction by itself.
        /// </summary>
        public void RewindPredictiveState(uint time)
        {
            // 将预测时间线所有的时间段删除，只保留权威时间线最新点，也就是现在时的快照点作为Future的起点。
            if (!m_predictiveTimeline.IsEmpty)
            {
                m_predictiveTimeline.RemoveAllPoints();
                m_predictiveTimeline.AddPoint((int)time, m_authoritativeTimeline.Last.State);
            }
        }

        /// <summary>
        /// Falls back to the authoritative timeline when no prediction is running, so callers get a
        /// state either way.
        /// </summary>
        public Timepoint.ISnapshotArgs GetPredictiveState(uint time)
        {
            Timepoint.ISnapshotArgs state;
            if (!m_predictiveTimeline.IsEmpty)
                state = m_predictiveTimeline.InterpolatePoint((int)time);
            else
                state = m_authoritativeTimeline.InterpolatePoint((int)time);
            return state;
        }

        /// <summary>
        /// Returns false while not predicting. Otherwise it returns true when the latest
        /// authoritative snapshot is not approximately equal (IsApproximate) to the predictive
        /// state interpolated at the acknowledged command time.
        /// </summary>
        public bool HasPredictionError(uint acknowledgedCommandTime)
        {
            // 校验权威时间线的最新点与预测时间线在已确认命令时间点插值出的点是否一致。
            if (m_predictiveTimeline.IsEmpty)
                return false;

            var authoritativeState = m_authoritativeTimeline.Last.State;
            var predictiveState = m_predictiveTimeline.InterpolatePoint((int)acknowledgedCommandTime);

            return authoritativeState.IsApproximate(predictiveState) == false;
        }

        /// <summary>
        /// Per-tick prediction only runs once a command or event has seeded the predictive
        /// timeline, and each result is stored at time + deltaTime.
        /// </summary>
        public void Update(uint time, uint deltaTime)
        {
            if (!m_predictiveTimeline.IsEmpty)
            {
                var state = EnsurePredictiveState(time, deltaTime);
                var newState = m_component.Predict(state, time, deltaTime);
                if (newState != null)
                {
                    if (state == newState)
                        throw new InvalidOperationException();
                    m_predictiveTimeline.AddPoint((int)(time + deltaTime), newState);
                }
            }
        }

        public void LateUpdate(uint time, uint deltaTime, bool convergence)
        {
            if (!m_predictiveTimeline.IsEmpty && convergence)
            {
                // 预测时间线和权威时间线收敛时，执行协调过程。
                m_predictiveTimeline.RemoveAllPoints();
            }

            // Authoritative points are trimmed only when no prediction is running, whether the
            // timeline was already empty or was just cleared by convergence above.
            if (m_predictiveTimeline.IsEmpty)
            {
                m_authoritativeTimeline.RemovePointsBefore((int)time);
                // 为了避免多余的快照点浪费内存，于是把 time 之前的无用快照都移除掉。
            }
        }

        public void ClearPrediction()
        {
            m_predictiveTimeline.RemoveAllPoints();
        }


        /// <summary>
        /// true removes this modifierId's false modifier and false adds it. The combined value is
        /// returned; when it is false the predictive timeline is cleared, so GetPredictiveState
        /// falls back to authoritative data.
        /// </summary>
        public bool TogglePredictive(InstanceId modifierId, bool value)
        {
            if (value)
                m_isPredictive.RemoveModifier(modifierId);
            else
                m_isPredictive.AddModifier(modifierId, value);

            var predictive = m_isPredictive.CalculateValue();

            if (!predictive)
                m_predictiveTimeline.RemoveAllPoints();

            return predictive;
        }
    }
}
