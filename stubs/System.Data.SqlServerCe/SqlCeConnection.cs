// Stand-in for SQL Server Compact's SqlCeConnection: opens the SQLite file named by the
// connection string's Server folder joined with its initial catalog (Name.sdf). Connections to one
// file on one thread share one SQLite connection, whose transactions nest: SQLite locks the whole
// file for a writer where SQL Server locks rows, so work done through a second connection while a
// transaction is open joins that transaction instead of waiting for it.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        [ThreadStatic]
        private static Dictionary<string, SqliteConnection> shared;
        [ThreadStatic]
        private static Dictionary<string, int> users;

        internal SqliteConnection Inner { get; private set; }

        public override string ConnectionString { get; set; } = "";

        public override string Database
        {
            get { return Setting("initial catalog"); }
        }

        public override string DataSource
        {
            get { return Path.Combine(Setting("Server"), Database); }
        }

        public override string ServerVersion
        {
            get { return "3.5"; }
        }

        public override ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : Inner.State; }
        }

        public override void Open()
        {
            if (shared == null)
            {
                shared = new Dictionary<string, SqliteConnection>();
                users = new Dictionary<string, int>();
            }
            string file = Path.GetFullPath(DataSource);
            if (!shared.ContainsKey(file))
            {
                SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";FailIfMissing=True");
                connection.Open();
                shared[file] = connection;
                users[file] = 0;
            }
            users[file]++;
            Inner = shared[file];
        }

        public override void Close()
        {
            if (Inner == null)
                return;
            string file = Path.GetFullPath(DataSource);
            if (--users[file] == 0)
            {
                shared.Remove(file);
                Inner.Close();
            }
            Inner = null;
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SqlCeTransaction(this, Inner.BeginTransaction());
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand { Connection = this };
        }

        private string Setting(string key)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            object value;
            return builder.TryGetValue(key, out value) ? value.ToString() : "";
        }
    }
}
