/*
 * Tracks every coroutine it starts so they can be stopped one by one or all together on disposal.
 * CreateCoroutine asks the creator to run a wrapper enumerator. On its first step, the wrapper
 * starts the caller's enumerator as an inner coroutine, lists it, stores it in m_lastInner, and
 * then waits on it. When the creator runs that first step at once, as Unity's StartCoroutine does,
 * m_lastInner is already set when the wrapper handle comes back, so the wrapper can be mapped to
 * its inner. The wrapper's finally drops both records.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brivabex.App
{
    abstract class CoroutineController : CmObject, CoroutineController.ICoroutineCreator
    {
        public interface ICoroutineCreator
        {
            Coroutine CreateCoroutine(IEnumerator co);
            void StopCoroutine(Coroutine co);
        }

        ICoroutineCreator m_creator;
        List<Coroutine> m_coroutines = new List<Coroutine>();
        /// <summary>
        /// Maps each wrapper handle to the inner coroutine it waits on, so stopping a wrapper also
        /// stops its inner.
        /// </summary>
        Dictionary<Coroutine, Coroutine> m_inner = new Dictionary<Coroutine, Coroutine>();
        /// <summary>
        /// Written by the wrapper's first step and read right after the creator returns; if it is
        /// still null, no inner was started yet and no mapping is made.
        /// </summary>
        Coroutine m_lastInner;

        protected CoroutineController(ICoroutineCreator creator)
        {
            m_creator = creator;
        }

        protected override void DisposeManaged()
        {
            foreach (var c in this.m_coroutines)
            {
                m_creator.StopCoroutine(c);
            }

            base.DisposeManaged();
        }

        public Coroutine CreateCoroutine(IEnumerator co)
        {
            // Cleared first so an inner left over from an earlier call is never mapped to this
            // wrapper.
            m_lastInner = null;
            Coroutine wrapper = m_creator.CreateCoroutine(CreateCorouttine(co));
            if (m_lastInner != null)
                m_inner[wrapper] = m_lastInner;
            return wrapper;
        }

        IEnumerator CreateCorouttine(IEnumerator co)
        {
            Coroutine co0 = m_creator.CreateCoroutine(co);
            m_coroutines.Add(co0);
            m_lastInner = co0;
            try
            {
                yield return co0;
            }
            finally
            {
                // Removes the inner from the list and the single wrapper entry pointing at it; the
                // loop breaks right after Remove so the changed dictionary is not enumerated
                // further.
                m_coroutines.Remove(co0);
                foreach (var pair in m_inner)
                {
                    if (pair.Value == co0)
                    {
                        m_inner.Remove(pair.Key);
                        break;
                    }
                }
            }
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            // A wrapper handle is stopped together with its inner coroutine. Only handles still on
            // the list are stopped otherwise. Unknown or finished handles are ignored.
            Coroutine inner;
            if (m_inner.TryGetValue(coroutine, out inner))
            {
                m_inner.Remove(coroutine);
                m_creator.StopCoroutine(coroutine);
                coroutine = inner;
            }
            if (m_coroutines.Remove(coroutine))
                m_creator.StopCoroutine(coroutine);
        }
    }
}
