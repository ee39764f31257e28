// Stand-in for SQL Server Compact 3.5 (System.Data.SqlServerCe), the phone's database engine. LINQ
// to SQL finds it through DbProviderFactories (invariant System.Data.SqlServerCe.3.5) and reads
// through SqlCeDataReader; every call is handed on to SQLite (Mono.Data.Sqlite).
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Hands LINQ to SQL's provider calls to Mono.Data.Sqlite. The connection maps the data source
    /// path, the command rewrites its text before SQLite sees it, and each reader wraps a SQLite
    /// reader.
    /// </summary>
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        public override DbConnection CreateConnection()
        {
            return new SqlCeConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SqlCeCommand();
        }

        public override DbParameter CreateParameter()
        {
            // Unlike SQL Server Compact, whose factory gives a SqlCeParameter, this stub gives a
            // SQLite parameter.
            return new SqliteParameter();
        }
    }

    public sealed class SqlCeConnection : DbConnection
    {
        private readonly SqliteConnection inner = new SqliteConnection();
        private string connectionString;

        public SqlCeConnection()
        {
        }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner
        {
            get { return inner; }
        }

        /// <summary>
        /// "appdata:" is the install folder, the one this assembly was loaded from; "File Mode=Read Only"
        /// opens the file read-only.
        /// </summary>
        public override string ConnectionString
        {
            get { return connectionString; }
            // Only an "appdata:" prefix is mapped to a folder here. An "isostore:" path, which SQL
            // Server Compact on the phone resolves to isolated storage, reaches SQLite unchanged.
            set
            {
                connectionString = value;
                var source = new DbConnectionStringBuilder() { ConnectionString = value };
                var path = (string)source["Data Source"];
                if (path.StartsWith("appdata:", StringComparison.OrdinalIgnoreCase))
                {
                    var folder = Path.GetDirectoryName(new Uri(typeof(SqlCeConnection).Assembly.CodeBase).LocalPath);
                    path = Path.Combine(folder, path.Substring("appdata:".Length).TrimStart('/', '\\'));
                }

                object mode;
                var readOnly = source.TryGetValue("File Mode", out mode) && "Read Only".Equals(mode as string, StringComparison.OrdinalIgnoreCase);
                inner.ConnectionString = new DbConnectionStringBuilder() { { "Data Source", path }, { "FailIfMissing", "True" }, { "Read Only", readOnly } }.ConnectionString;
            }
        }

        public override string Database
        {
            get { return inner.Database; }
        }

        public override string DataSource
        {
            get { return inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return inner.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            inner.ChangeDatabase(databaseName);
        }

        public override void Close()
        {
            inner.Close();
        }

        public override void Open()
        {
            inner.Open();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand() { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private SqlCeConnection connection;

        /// <summary>
        /// SQL Server Compact's leading "SELECT TOP (n)" is SQLite's "LIMIT n".
        /// </summary>
        public override string CommandText
        {
            get { return inner.CommandText; }
            // Only a TOP at the very start of the text is rewritten, for example "SELECT TOP (1) x
            // FROM t" becomes "SELECT x FROM t LIMIT 1". A TOP inside a subquery reaches SQLite as
            // it is, though SQL Server Compact accepts it there.
            set { inner.CommandText = Regex.Replace(value, @"^SELECT TOP \((\d+)\) (.*)$", "SELECT $2 LIMIT $1", RegexOptions.Singleline); }
        }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return inner.CommandType; }
            set { inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return inner.UpdatedRowSource; }
            set { inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (SqlCeConnection)value;
                inner.Connection = connection == null ? null : connection.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return inner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override int ExecuteNonQuery()
        {
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return inner.ExecuteScalar();
        }

        public override void Prepare()
        {
            inner.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return new SqlCeDataReader(inner.ExecuteReader(behavior));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteDataReader inner;

        internal SqlCeDataReader(SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public override object this[int ordinal] { get { return inner[ordinal]; } }
        public override object this[string name] { get { return inner[name]; } }
        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }

        public override bool GetBoolean(int ordinal) { return inner.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return inner.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return inner.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return inner.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return inner.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return inner.GetDouble(ordinal); }
        public override Type GetFieldType(int ordinal) { return inner.GetFieldType(ordinal); }
        public override float GetFloat(int ordinal) { return inner.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return inner.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return inner.GetInt16(ordinal); }
        public override int GetInt32(int ordinal) { return inner.GetInt32(ordinal); }
        public override long GetInt64(int ordinal) { return inner.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override string GetString(int ordinal) { return inner.GetString(ordinal); }
        public override object GetValue(int ordinal) { return inner.GetValue(ordinal); }
        public override int GetValues(object[] values) { return inner.GetValues(values); }
        public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
        public override bool NextResult() { return inner.NextResult(); }
        public override bool Read() { return inner.Read(); }
        public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
        public override void Close() { inner.Close(); }
        public override System.Collections.IEnumerator GetEnumerator() { return inner.GetEnumerator(); }
    }
}
