/*
 * Caches a value from the getter and calls the getter again on first use or whenever the checker
 * rejects the cached value.
 */
using System;

namespace Brivabex.Protocol.Battle
{
    public class CachedProperty<T>
    {
        private T m_value;
        private bool m_hasValue = false;

        private Func<T, bool> m_checker;
        private Func<T> m_getter;

        public CachedProperty(Func<T, bool> checker, Func<T> getter)
        {
            m_checker = checker;
            m_getter = getter;
        }

        public T GetValue()
        {
            // The checker receives the cached value; if it returns false, the getter runs again.
            if (!m_hasValue || !m_checker(m_value))
            {
                m_value = m_getter();
                m_hasValue = true;
            }
            return m_value;
        }
    }
}
