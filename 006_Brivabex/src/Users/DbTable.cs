/*
 * Provides a base for table wrappers bound to a Db. The base gives them three helpers: a yieldable
 * result slot for coroutines, single-quote escaping for SQL string literals, and debug logging
 * that is printed only when the Db enables it.
 */
using System;
using Brivabex.Protocol.Messages;
using Mono.Data.Sqlite;

namespace Brivabex.Users
{
    internal abstract class DbTable : CmObject
    {
        /// <summary>
        /// A coroutine can yield this until some producer assigns Value exactly once. Reading Value
        /// before assignment throws, and so does assigning it a second time.
        /// </summary>
        public sealed class WaitForResult<T> : UnityEngine.CustomYieldInstruction
        {
            public T Value
            {
                get
                {
                    if (!m_hasValue)
                    {
                        throw new InvalidOperationException("No value");
                    }
                    return m_value;
                }
                internal set
                {
                    if (m_hasValue)
                    {
                        throw new InvalidOperationException("Already has value");
                    }
                    m_value = value;
                    m_hasValue = true;
                }
            }

            public override bool keepWaiting
            {
                get
                {
                    // Unity keeps the waiting coroutine suspended until the setter flips
                    // m_hasValue.
                    return !m_hasValue;
                }
            }

            private bool m_hasValue;
            private T m_value;
        }

        public static string EscapeString(string value)
        {
            // Null and empty both map to an empty string. Otherwise each quote is doubled, so
            // O'Neil becomes O''Neil, for use inside a single-quoted SQL literal.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            return value.Replace("'", "''");
        }

        protected DbTable(Db db)
        {
            m_db = db;
        }

        protected Db Db
        {
            get
            {
                return m_db;
            }
        }

        protected void LogDebug(string format, params object[] args)
        {
            if (m_db.EnableDebug)
            {
                // Forwards to Log only when debug output is enabled on the owning Db.
                Log(format, args);
            }
        }

        private Db m_db;
    }
}
