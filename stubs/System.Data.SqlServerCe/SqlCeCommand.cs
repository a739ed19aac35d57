// Stand-in for SQL Server Compact's SqlCeCommand: runs the SQL on SQLite, rewriting only what
// SQLite can't take of what LINQ to SQL sends (the dbo. prefix, TOP (n), @@IDENTITY and its
// CONVERT to a 64-bit key, @ROWCOUNT).
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return inner.Parameters; }
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        /// <summary>
        /// Prepare does nothing in this stub, whereas SQL Server Compact's SqlCeCommand prepares a
        /// compiled version of the command on the data source.
        /// </summary>
        public override void Prepare()
        {
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override int ExecuteNonQuery()
        {
            return Ready().ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return Ready().ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return new SqlCeDataReader(Ready().ExecuteReader(behavior));
        }

        private SqliteCommand Ready()
        {
            inner.Connection = ((SqlCeConnection)DbConnection).Inner;
            // A transaction already committed or rolled back is ignored, as SQL Server's provider does.
            SqlCeTransaction transaction = (SqlCeTransaction)DbTransaction;
            inner.Transaction = transaction != null && transaction.Inner.Connection != null ? transaction.Inner : null;
            inner.CommandText = Rewrite(CommandText);
            return inner;
        }

        internal static string Rewrite(string sql)
        {
            sql = Regex.Replace(sql, @"(\[dbo\]|\bdbo)\.", "", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"CONVERT\(\w+,\s*@@IDENTITY\)", "@@IDENTITY");
            sql = sql.Replace("@@IDENTITY", "last_insert_rowid()").Replace("@ROWCOUNT", "changes()");
            Match top = Regex.Match(sql, @"^(\s*SELECT\s+)TOP\s*\(([^)]+)\)", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = top.Groups[1].Value + sql.Substring(top.Length) + " LIMIT " + top.Groups[2].Value;
            return sql;
        }
    }
}
