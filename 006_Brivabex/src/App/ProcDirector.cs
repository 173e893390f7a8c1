/*
 * Runs a director as a sequence: each Tick advances the Proc enumerator one step and returns the
 * director it yielded, or null once the sequence ends.
 */
using System.Collections.Generic;
using Dvm;

namespace Brivabex.App
{
    abstract class ProcDirector : GameDirector
    {
        IEnumerator<GameDirector> m_coroutine;

        protected abstract IEnumerable<GameDirector> Proc();

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_coroutine);
            base.OnDispose();
        }

        public override GameDirector Tick()
        {
            if (m_coroutine == null)
            {
                // Proc is started on the first Tick, not when the director is created.
                m_coroutine = Proc().GetEnumerator();
            }
            if (!m_coroutine.MoveNext())
            {
                m_coroutine.Dispose();
                return null;
            }
            return m_coroutine.Current;
        }
    }
}
