using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

namespace Brivabex.Users
{
    /// <summary>
    /// The local SQLite store on the User object (chat rooms and chat messages). The file lives in
    /// the persistent data folder and its schema is brought up to date by DbMigrator on open.
    /// Commands run at once; the returned command is also a yield instruction for callers that
    /// wait on it in a coroutine.
    /// </summary>
    internal class Db : CmBehaviour
    {
        const string FileName = "Local.db";

        [SerializeField]
        bool m_enableDebug;

        SqliteConnection m_connection;

        public bool EnableDebug { get { return m_enableDebug; } }

        void Awake()
        {
            var path = Path.Combine(Application.persistentDataPath, FileName);
            m_connection = new SqliteConnection("Data Source=" + path);
            m_connection.Open();
            new DbMigrator(m_connection).Migrate();
        }

        protected override void OnDispose()
        {
            if (m_connection != null)
            {
                m_connection.Dispose();
                m_connection = null;
            }
            base.OnDispose();
        }

        /// <summary>
        /// Runs sql with args bound in order to the parameters @0, @1, ...
        /// </summary>
        public T Execute<T>(string sql, params object[] args) where T : Command, new()
        {
            var command = new T();
            using (var sqliteCommand = new SqliteCommand(sql, m_connection))
            {
                for (int i = 0; i < args.Length; i++)
                {
                    sqliteCommand.Parameters.AddWithValue("@" + i, args[i]);
                }
                if (m_enableDebug)
                {
                    Log("Execute {0}", sql);
                }
                command.Run(sqliteCommand);
            }
            return command;
        }

        public abstract class Command : CustomYieldInstruction
        {
            bool m_completed;

            public override bool keepWaiting
            {
                get { return !m_completed; }
            }

            internal void Run(SqliteCommand command)
            {
                OnRun(command);
                m_completed = true;
            }

            protected abstract void OnRun(SqliteCommand command);
        }

        public class ExecuteNonQuery : Command
        {
            public int RowsAffected { get; private set; }

            protected override void OnRun(SqliteCommand command)
            {
                RowsAffected = command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads every row into Table; its columns are named after the result columns.
        /// </summary>
        public class ExecuteReader : Command
        {
            public DataTable Table { get; private set; }

            protected override void OnRun(SqliteCommand command)
            {
                var table = new DataTable();
                using (var reader = command.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        table.Columns.Add(reader.GetName(i), typeof(object));
                    }
                    var values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                }
                Table = table;
            }
        }
    }
}
