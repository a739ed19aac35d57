// Stand-in for SQL Server Compact's SqlCeConnection: opens the SQLite file named by the
// connection string's Server folder joined with its initial catalog (Name.sdf).
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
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
            Inner = new SqliteConnection("Data Source=" + DataSource + ";FailIfMissing=True");
            Inner.Open();
        }

        public override void Close()
        {
            if (Inner != null)
                Inner.Close();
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
