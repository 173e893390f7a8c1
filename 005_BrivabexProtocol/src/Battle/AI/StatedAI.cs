/*
 * Hosts an AI state machine on the server. StartAI, StopAI and RestartAI only record a request.
 * OnUpdate applies that request on the server: it stops any current machine and, for a start,
 * creates and starts a new one.
 */
namespace Brivabex.Protocol.Battle.AI
{
    public abstract class StatedAI : BattleComponent
    {
        public bool IsAIEnabled { get; private set; }

        private StateMachine m_machine;
        /// <summary>
        /// Pending request: null means none, true means start or restart, and false means stop.
        /// </summary>
        private bool? m_startMachine;

        internal abstract StateMachine CreateStateMachine();

        protected override void OnInitialize()
        {
            base.OnInitialize();
            IsUpdateEnabled = true;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (IsServer)
            {
                if (m_startMachine != null)
                {
                    m_machine?.Stop();
                    if (m_startMachine.Value)
                    {
                        m_machine = CreateStateMachine();
                        m_machine.Start();
                    }

                    m_startMachine = null;
                }

                // A machine whose state returned null stays ended until the next start request.
                if (m_machine != null && !m_machine.IsEnd)
                    m_machine.Update();
            }
        }

        internal void StartAI()
        {
            m_startMachine = true;
            IsAIEnabled = true;
        }

        internal void StopAI()
        {
            m_startMachine = false;
            IsAIEnabled = false;
        }

        internal void RestartAI()
        {
            // Restarts the machine without changing IsAIEnabled.
            m_startMachine = true;
        }
    }
}
