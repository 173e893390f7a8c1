// Mono.Data.Sqlite: a wrapper handing on to the NuGet package Microsoft.Data.Sqlite. The client (006) names
// SqliteConnection, SqliteCommand(sql, connection, transaction), ExecuteNonQuery/ExecuteScalar/ExecuteReader,
// BeginTransaction and Commit; each class here wraps its Microsoft.Data.Sqlite counterpart and hands every call on.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Ms = Microsoft.Data.Sqlite;

namespace Mono.Data.Sqlite
{
    public sealed class SqliteConnection : DbConnection
    {
        readonly Ms.SqliteConnection m_inner;
        string m_connectionString;

        public SqliteConnection() : this(string.Empty) { }

        public SqliteConnection(string connectionString)
        {
            m_inner = new Ms.SqliteConnection();
            ConnectionString = connectionString;
        }

        internal Ms.SqliteConnection Inner => m_inner;

        /// <summary>
        /// Takes the Mono form ("URI=file:path", "Data Source=path;Version=3") and hands on the keys that
        /// Microsoft.Data.Sqlite knows.
        /// </summary>
        public override string ConnectionString
        {
            get => m_connectionString;
            set
            {
                m_connectionString = value ?? string.Empty;
                m_inner.ConnectionString = Translate(m_connectionString);
            }
        }

        static string Translate(string connectionString)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var target = new Ms.SqliteConnectionStringBuilder();
            foreach (string key in source.Keys)
            {
                var value = Convert.ToString(source[key]);
                switch (key.ToLowerInvariant())
                {
                    // A connection string may carry both keys. Whichever of uri and data source
                    // comes later in the string sets DataSource here. In Mono, Data Source wins
                    // and Uri is read only when Data Source is empty.
                    case "uri":
                        target.DataSource = value.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? value.Substring(5) : value;
                        break;
                    case "data source":
                    case "datasource":
                        target.DataSource = value;
                        break;
                    case "password":
                        target.Password = value;
                        break;
                    case "read only":
                        if (bool.TryParse(value, out var readOnly) && readOnly)
                            target.Mode = Ms.SqliteOpenMode.ReadOnly;
                        break;
                    case "foreign keys":
                        target.ForeignKeys = bool.TryParse(value, out var fk) && fk;
                        break;
                    case "default timeout":
                        if (int.TryParse(value, out var timeout))
                            target.DefaultTimeout = timeout;
                        break;
                    // Mono-only keys (Version, Pooling, Journal Mode, ...) have no counterpart and are left out.
                }
            }
            return target.ConnectionString;
        }

        public override string Database => m_inner.Database;
        public override string DataSource => m_inner.DataSource;
        public override string ServerVersion => m_inner.ServerVersion;
        public override ConnectionState State => m_inner.State;
        public override void ChangeDatabase(string databaseName) => m_inner.ChangeDatabase(databaseName);
        public override void Open() => m_inner.Open();
        public override void Close() => m_inner.Close();

        public new SqliteTransaction BeginTransaction() => new SqliteTransaction(this, m_inner.BeginTransaction());
        public new SqliteTransaction BeginTransaction(IsolationLevel isolationLevel) => new SqliteTransaction(this, m_inner.BeginTransaction(isolationLevel));
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => BeginTransaction(isolationLevel);

        public new SqliteCommand CreateCommand() => new SqliteCommand(null, this);
        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqliteTransaction : DbTransaction
    {
        readonly SqliteConnection m_connection;
        readonly Ms.SqliteTransaction m_inner;

        internal SqliteTransaction(SqliteConnection connection, Ms.SqliteTransaction inner)
        {
            m_connection = connection;
            m_inner = inner;
        }

        internal Ms.SqliteTransaction Inner => m_inner;

        public new SqliteConnection Connection => m_connection;
        protected override DbConnection DbConnection => m_connection;
        public override IsolationLevel IsolationLevel => m_inner.IsolationLevel;
        public override void Commit() => m_inner.Commit();
        public override void Rollback() => m_inner.Rollback();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// A parameter is a Microsoft.Data.Sqlite parameter, so the wrapped command's collection takes it as it is.
    /// </summary>
    public sealed class SqliteParameter : Ms.SqliteParameter
    {
        public SqliteParameter() { }
        public SqliteParameter(string name, object value) : base(name, value) { }
        public SqliteParameter(string name, DbType type) { ParameterName = name; DbType = type; }
        public SqliteParameter(DbType type) { DbType = type; }
        public SqliteParameter(DbType type, object value) { DbType = type; Value = value; }
    }

    public sealed class SqliteCommand : DbCommand
    {
        readonly Ms.SqliteCommand m_inner = new Ms.SqliteCommand();
        SqliteConnection m_connection;
        SqliteTransaction m_transaction;

        public SqliteCommand() { }
        public SqliteCommand(string commandText) { CommandText = commandText; }
        public SqliteCommand(string commandText, SqliteConnection connection) : this(commandText) { Connection = connection; }
        public SqliteCommand(string commandText, SqliteConnection connection, SqliteTransaction transaction) : this(commandText, connection) { Transaction = transaction; }
        public SqliteCommand(SqliteConnection connection) : this(null, connection) { }

        public override string CommandText
        {
            get => m_inner.CommandText;
            set => m_inner.CommandText = value ?? string.Empty;
        }

        public override int CommandTimeout { get => m_inner.CommandTimeout; set => m_inner.CommandTimeout = value; }
        public override CommandType CommandType { get => m_inner.CommandType; set => m_inner.CommandType = value; }
        public override bool DesignTimeVisible { get => m_inner.DesignTimeVisible; set => m_inner.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => m_inner.UpdatedRowSource; set => m_inner.UpdatedRowSource = value; }

        public new SqliteConnection Connection
        {
            get => m_connection;
            set { m_connection = value; m_inner.Connection = value?.Inner; }
        }

        protected override DbConnection DbConnection
        {
            get => m_connection;
            set => Connection = (SqliteConnection)value;
        }

        public new SqliteTransaction Transaction
        {
            get => m_transaction;
            set { m_transaction = value; m_inner.Transaction = value?.Inner; }
        }

        protected override DbTransaction DbTransaction
        {
            get => m_transaction;
            set => Transaction = (SqliteTransaction)value;
        }

        public new Ms.SqliteParameterCollection Parameters => m_inner.Parameters;
        protected override DbParameterCollection DbParameterCollection => m_inner.Parameters;
        protected override DbParameter CreateDbParameter() => new SqliteParameter();
        public new SqliteParameter CreateParameter() => new SqliteParameter();

        public override void Cancel() => m_inner.Cancel();
        public override void Prepare() => m_inner.Prepare();
        public override int ExecuteNonQuery() => m_inner.ExecuteNonQuery();

        /// <summary>
        /// Gives null (not DBNull) when no row comes back, as the client's callers expect.
        /// </summary>
        public override object ExecuteScalar() => m_inner.ExecuteScalar();

        public new SqliteDataReader ExecuteReader() => new SqliteDataReader(m_inner.ExecuteReader());
        public new SqliteDataReader ExecuteReader(CommandBehavior behavior) => new SqliteDataReader(m_inner.ExecuteReader(behavior));
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqliteDataReader : DbDataReader
    {
        readonly Ms.SqliteDataReader m_inner;

        internal SqliteDataReader(Ms.SqliteDataReader inner) { m_inner = inner; }

        public override object this[int ordinal] => m_inner[ordinal];
        public override object this[string name] => m_inner[name];
        public override int Depth => m_inner.Depth;
        public override int FieldCount => m_inner.FieldCount;
        public override bool HasRows => m_inner.HasRows;
        public override bool IsClosed => m_inner.IsClosed;
        public override int RecordsAffected => m_inner.RecordsAffected;
        public override bool Read() => m_inner.Read();
        public override bool NextResult() => m_inner.NextResult();
        public override void Close() => m_inner.Close();
        public override DataTable GetSchemaTable() => m_inner.GetSchemaTable();
        public override IEnumerator GetEnumerator() => m_inner.GetEnumerator();

        public override string GetName(int ordinal) => m_inner.GetName(ordinal);
        public override int GetOrdinal(string name) => m_inner.GetOrdinal(name);
        public override string GetDataTypeName(int ordinal) => m_inner.GetDataTypeName(ordinal);
        public override Type GetFieldType(int ordinal) => m_inner.GetFieldType(ordinal);
        public override bool IsDBNull(int ordinal) => m_inner.IsDBNull(ordinal);
        public override object GetValue(int ordinal) => m_inner.GetValue(ordinal);
        public override int GetValues(object[] values) => m_inner.GetValues(values);
        public override bool GetBoolean(int ordinal) => m_inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => m_inner.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => m_inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => m_inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => m_inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override DateTime GetDateTime(int ordinal) => m_inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => m_inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => m_inner.GetDouble(ordinal);
        public override float GetFloat(int ordinal) => m_inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => m_inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => m_inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => m_inner.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => m_inner.GetInt64(ordinal);
        public override string GetString(int ordinal) => m_inner.GetString(ordinal);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
