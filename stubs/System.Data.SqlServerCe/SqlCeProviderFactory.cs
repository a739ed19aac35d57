// Stand-in for SQL Server Compact's ADO.NET provider (no SQL Server here): LINQ to SQL takes its
// connections from this factory, registered under System.Data.SqlServerCe.3.5, and the data
// lives in SQLite files through Mono.Data.Sqlite.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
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
            return new SqliteParameter();
        }
    }
}
