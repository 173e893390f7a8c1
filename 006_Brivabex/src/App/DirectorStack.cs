using System;
using System.Collections.Generic;

namespace Brivabex.App
{
    /// <summary>
    /// The running directors, the last pushed on top. Each Tick ticks only the top director: the
    /// same director stays, another director is pushed, null pops it.
    /// </summary>
    class DirectorStack : IDisposable
    {
        /// <summary>
        /// (pushed, lastTop)
        /// </summary>
        public event Action<GameDirector, GameDirector> OnPush;

        /// <summary>
        /// (popped, newTop); newTop is null when the stack has emptied.
        /// </summary>
        public event Action<GameDirector, GameDirector> OnPop;

        readonly List<GameDirector> m_directors = new List<GameDirector>();

        public DirectorStack(GameDirector root)
        {
            if (root == null)
                throw new ArgumentNullException("root");

            m_directors.Add(root);
        }

        public GameDirector Top
        {
            get { return m_directors.Count > 0 ? m_directors[m_directors.Count - 1] : null; }
        }

        /// <summary>
        /// Returns false once the stack is empty.
        /// </summary>
        public bool Tick()
        {
            var top = this.Top;
            if ((object)top == null)
                return false;

            // A director destroyed from outside ends like one that returned null.
            var next = top ? top.Tick() : null;
            if ((object)next == (object)top)
                return true;

            if (next != null)
            {
                m_directors.Add(next);
                if (this.OnPush != null)
                    this.OnPush(next, top);
            }
            else
            {
                m_directors.RemoveAt(m_directors.Count - 1);
                if (top)
                    top.Pop();
                if (this.OnPop != null)
                    this.OnPop(top, this.Top);
            }

            return m_directors.Count > 0;
        }

        /// <summary>
        /// Disposes the remaining directors from the top down.
        /// </summary>
        public void Dispose()
        {
            while (m_directors.Count > 0)
            {
                var director = m_directors[m_directors.Count - 1];
                m_directors.RemoveAt(m_directors.Count - 1);
                if (director)
                    director.Dispose();
            }
        }
    }
}
