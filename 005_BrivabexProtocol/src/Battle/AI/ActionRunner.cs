/*
 * Runs one action as its own StateMachine, owned by the agent runner's Owner. Start must come
 * before Update. Once the machine ends or Stop is called, the machine is dropped and IsDone
 * becomes true.
 */
namespace Brivabex.Protocol.Battle.AI
{
    internal class ActionRunner
    {
        private StateMachine m_machine;

        public ActionRunner(Agent.Runner runner, StateMachine.State initialState)
        {
            m_machine = new StateMachine(runner.Owner, initialState);
        }

        public void Start()
        {
            m_machine.Start();
        }

        public void Update()
        {
            if (m_machine != null && !m_machine.IsEnd)
            {
                m_machine.Update();
                if (m_machine.IsEnd)
                {
                    m_machine = null;
                }
            }
        }

        public void Stop()
        {
            if (m_machine != null)
            {
                m_machine.Stop();
                m_machine = null;
            }
        }

        public bool IsDone => m_machine == null;
    }
}
