/*
 * Runs one State at a time for a StatedAI owner. Each Update calls the state's OnUpdate. If that
 * returns a different state, the old state is left and the new one entered; if it returns null,
 * the machine ends.
 */
using System;

namespace Brivabex.Protocol.Battle.AI
{
    internal sealed class StateMachine
    {
        public bool IsEnd => m_state == null;

        private StatedAI m_owner;
        private State m_state;

        public StateMachine(StatedAI owner, State initialState)
        {
            m_owner = owner;
            m_state = initialState;
        }

        public void Start()
        {
            // Start must be called once before Update. It binds the initial state to this machine
            // so that the state's Owner resolves.
            m_state.Initialize(this);
            m_state.OnEnter();
        }

        public void Update()
        {
            if (m_state == null)
                throw new InvalidOperationException("Cannot update after machine ended");

            State next = m_state.OnUpdate();
            // Returning the same instance keeps the state, and neither OnLeave nor OnEnter runs
            // again.
            if (next != m_state)
            {
                m_state.OnLeave();

                if (next != null)
                {
                    next.Initialize(this);
                    next.OnEnter();
                }

                m_state = next;
            }
        }

        public void Stop()
        {
            if (m_state != null)
            {
                m_state.OnLeave();
                m_state = null;
            }
        }

        public abstract class State
        {
            public StateMachine Machine { get; private set; }

            public StatedAI Owner => Machine.m_owner;

            /// <summary>
            /// Owner reads through Machine, so it can only be used after Initialize.
            /// </summary>
            internal void Initialize(StateMachine machine)
            {
                Machine = machine;
            }

            protected internal virtual void OnEnter() { }

            protected internal virtual State OnUpdate() { return this; }

            protected internal virtual void OnLeave() { }
        }
    }
}
