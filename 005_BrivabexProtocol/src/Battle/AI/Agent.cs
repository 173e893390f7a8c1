/*
 * Defines an agent that picks the best IAction for an Observation, and Runner, a character state
 * that loops through environment step, action choice and action execution. Runner asks for a new
 * action whenever the evaluation interval runs out or the current action finishes. It replaces the
 * running ActionRunner only when the choice differs or the old action is done.
 */
using Dvm;

namespace Brivabex.Protocol.Battle.AI
{
    internal abstract class Agent : DisposableObject
    {
        public abstract IAction GetBestAction(Observation observation, bool forceNewAction);

        public class Runner : CharacterState
        {
            private Env m_env;
            private Agent m_agent;

            private Observation m_observation;
            private IAction m_action;
            private ActionRunner m_actionRunner;
            /// <summary>
            /// Simulator time of the next evaluation; a value of 0 forces an evaluation on the next
            /// update.
            /// </summary>
            private uint m_nextTime;

            public Runner(Env env, Agent agent)
            {
                m_env = env;
                m_agent = agent;
            }

            protected internal override void OnEnter()
            {
                base.OnEnter();

                m_action = IdleAction.Default;
                m_actionRunner = m_action.CreateRunner(this);
                m_actionRunner.Start();
            }

            protected internal override StateMachine.State OnUpdate()
            {
                // Re-evaluates when no action is running or the interval has passed. Example:
                // after an evaluation at 5000 with an interval of 1000, the next evaluation
                // happens at 6000.
                if (m_actionRunner == null || Owner.Simulator.Time >= m_nextTime)
                {
                    var observation = m_env.Step(m_action);

                    var action = m_agent.GetBestAction(observation, forceNewAction: m_actionRunner == null);
                    // A finished action is always replaced, even when the new choice matches it.
                    if (m_actionRunner == null || !IsSameAction(m_action, action))
                    {
                        if (DataConfig.AI.EnableDebug)
                            Owner.LogDebug("{2} ({3}ms): Change action {0} -> {1}", m_action, action, Character, Owner.Simulator.Time);

                        // The old runner is stopped before the new one starts, so the old state's
                        // OnLeave runs first.
                        m_actionRunner?.Stop();

                        m_action = action;
                        m_actionRunner = action.CreateRunner(this);
                        m_actionRunner.Start();
                    }

                    m_observation = observation;
                    m_nextTime = Owner.Simulator.Time + DataConfig.AI.AgentEvaluationDuration;
                }

                if (m_actionRunner != null)
                {
                    m_actionRunner.Update();

                    if (m_actionRunner.IsDone)
                    {
                        m_actionRunner = null;
                        m_nextTime = 0u;
                    }
                }

                // Returning null ends the owning state machine once the game is over.
                return Owner.GameManager.ProcessController.IsGameOver ? null : (StateMachine.State)this;
            }

            private static bool IsSameAction(IAction action1, IAction action2)
            {
                if (action1 == null && action2 != null)
                    return false;

                if (action1 != null && action2 == null)
                    return false;

                // Reference equality covers the case where both are null and the case of the same
                // boxed instance. Any other comparison is left to the action's own IsSameAction.
                if (action1 == action2)
                    return true;

                return action1.IsSameAction(action2);
            }
        }
    }
}
