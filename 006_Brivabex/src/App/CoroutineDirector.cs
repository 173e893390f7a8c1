/*
 * A director that runs its work as Unity coroutines and hands pushed directors to the stack
 * through Tick. Every coroutine it starts goes through the Coroutine wrapper, which steps the
 * caller's enumerator and turns each yielded value into a wait. A live director is pushed and
 * waited on until destroyed. Components and game objects are waited on until destroyed. Requests
 * open a RequestDirector or are polled. Unity yield instructions pass straight through. Pushing
 * disables UI raycasts; the next Tick returns the pushed director once and enables them again. At
 * most one main coroutine calls End when it stops, after which Tick returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivabex.Users;
using UnityEngine;
using UnityEngine.SceneManagement;
using Brivabex.UI;

namespace Brivabex.App
{
    public class CoroutineDirector : GameDirector, CoroutineController.ICoroutineCreator
    {
        bool m_end = false;
        GameDirector m_pushDirector;
        /// <summary>
        /// Set once a main coroutine is started; any later CreateMainCoroutine call throws.
        /// </summary>
        bool m_mainCoroutine;

        /// <summary>
        /// Coroutines started here pass autoEnd false, so finishing them never ends the director.
        /// </summary>
        public virtual Coroutine CreateCoroutine(IEnumerator co) => this.StartCoroutine(Coroutine(co, false));

        protected Coroutine CreateMainCoroutine(IEnumerator co)
        {
            if (m_mainCoroutine)
            {
                throw new InvalidOperationException("Only one main coroutine allowed");
            }

            try
            {
                return this.StartCoroutine(Coroutine(co, true));
            }
            finally
            {
                // Set in finally, so the flag is raised even if StartCoroutine throws, and no
                // second main coroutine can follow.
                m_mainCoroutine = true;
            }
        }

        /// <summary>
        /// Steps the enumerator itself instead of giving it to Unity, so each yielded value can be
        /// translated. Any other yielded type throws NotSupportedException, which stops the
        /// coroutine; for a main coroutine the finally still calls End.
        /// </summary>
        IEnumerator Coroutine(IEnumerator co, bool autoEnd)
        {
            try
            {
                while (co.MoveNext())
                {
                    var yielded = co.Current;

                    if (yielded is null)
                    {
                        yield return null;
                        continue;
                    }

                    // Unity's bool check rejects destroyed objects, so a destroyed director is
                    // never pushed.
                    if (yielded is GameDirector director && director)
                    {
                        // Input is blocked and frames pass until this director is on top, because
                        // the PushDirector setter throws unless it is.
                        while (GameApp.Instance.DirectorStack.Top != this)
                        {
                            UIRoot.GetInstance().GraphicRaycaster.EnableRaycast = false;
                            yield return null;
                        }
                        this.PushDirector = director;
                        // Resumes only once the pushed director's game object has been destroyed.
                        yield return this.StartCoroutine(WaitForGameObject(director.gameObject));
                        continue;
                    }

                    if (yielded is Component com && com)
                    {
                        yield return this.StartCoroutine(WaitForGameObject(com.gameObject));
                        continue;
                    }
                    if (yielded is UnityEngine.GameObject go && go)
                    {
                        yield return this.StartCoroutine(WaitForGameObject(go));
                        continue;
                    }
                    if (yielded is IRequest request)
                    {
                        yield return this.StartCoroutine(WaitForRequest(request));
                        continue;
                    }
                    if (yielded is YieldInstruction yi)
                    {
                        yield return yi;
                        continue;
                    }
                    if (yielded is CustomYieldInstruction cyi)
                    {
                        yield return cyi;
                        continue;
                    }
                    throw new NotSupportedException(string.Format("Unsupported yield type '{0}'", yielded.GetType()));
                }

            }
            finally
            {
                if (autoEnd)
                {
                    this.End();
                }
            }
        }

        /// <summary>
        /// Checks once per frame; Unity's bool check turns false after destruction, so the wait
        /// ends on the first frame the object is found gone.
        /// </summary>
        IEnumerator WaitForGameObject(GameObject go)
        {
            while (go)
            {
                yield return null;
            }
        }

        /// <summary>
        /// A blocking request is shown by a RequestDirector pushed from this director and waited on
        /// until its object is destroyed; a non-blocking one is polled each frame until
        /// IsCompleted.
        /// </summary>
        IEnumerator WaitForRequest(IRequest request)
        {
            if (request.IsBlocking)
            {
                // 将输入Raycast阻塞，以切换内部状态
                if (GameApp.Instance.DirectorStack.Top != this)
                {
                    UIRoot.GetInstance().GraphicRaycaster.EnableRaycast = false;
                    yield return null;
                }

                var director = RequestDirector.Create(request);
                this.PushDirector = director;
                yield return this.StartCoroutine(WaitForGameObject(director.gameObject));
            }
            else
            {
                while (!request.IsCompleted)
                {
                    yield return null;
                }
            }
        }

        void Request(IRequest request, Action<IRequest> onResponse)
        {
            this.StartCoroutine(this.RequestCoroutine(request, onResponse));
        }

        /// <summary>
        /// onResponse runs only after the wait ends, so the request is complete or its director
        /// gone when the callback sees it.
        /// </summary>
        IEnumerator RequestCoroutine(IRequest request, Action<IRequest> onResponse)
        {
            yield return this.StartCoroutine(WaitForRequest(request));
            onResponse(request);
        }

        /// <summary>
        /// Returns null after End, the pending push director exactly once, or this director
        /// otherwise. Ending while a push is still pending throws.
        /// </summary>
        public override GameDirector Tick()
        {
            if (m_end)
            {
                if (m_pushDirector)
                {
                    throw new InvalidOperationException(string.Format("Cannot end director '{0}' while push director '{1}' is set", this, m_pushDirector));
                }
                return null;
            }

            if (!m_pushDirector)
                return this;

            try
            {
                return m_pushDirector;
            }
            finally
            {
                // Runs after the return value is taken, so the push is handed out only once, and
                // the raycasts blocked by the setter are enabled again.
                m_pushDirector = null;
                UIRoot.GetInstance().GraphicRaycaster.EnableRaycast = true;
            }
        }

        protected void End()
        {
            m_end = true;
        }

        protected GameDirector PushDirector
        {
            get
            {
                return m_pushDirector;
            }
            set
            {
                // Only the director on top of the stack may push. A second non-null push in the
                // same tick throws, but setting null clears a pending push. Either way raycasts
                // are disabled.
                if (this != GameApp.Instance.DirectorStack.Top)
                {
                    var error = String.Format("Cannot set push director to '{0}' while '{1}' is not on top of stack which is '{2}'",
                        value, this, GameApp.Instance.DirectorStack.Top);
                    throw new InvalidOperationException(error);
                }
                if (value && m_pushDirector)
                {
                    var error = String.Format("PushDirector has been set to '{0}'. You can't set it again to '{1}' in the current tick for '{2}'",
                        m_pushDirector, value, this);
                    throw new InvalidOperationException(error);
                }
                m_pushDirector = value;
                UIRoot.GetInstance().GraphicRaycaster.EnableRaycast = false;
            }
        }

        /// <summary>
        /// Explicit, so the creator interface stops coroutines through the inherited StopCoroutine
        /// and not through CoroutineController's version.
        /// </summary>
        void CoroutineController.ICoroutineCreator.StopCoroutine(Coroutine co)
        {
            base.StopCoroutine(co);
        }
    }
}
