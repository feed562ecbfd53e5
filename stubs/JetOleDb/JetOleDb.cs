// Stand-in for the Jet OLE DB provider (Provider=Microsoft.Jet.OLEDB.4.0), which Mono lacks: a factory
// registered for System.Data.OleDb by the exe config of non-Windows builds. It opens the Data Source file
// with Mono's SQLite provider; the non-Windows build makes that file from sroot/Data/TorvoVex.sql.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace JetOleDb
{
    public sealed class JetOleDbFactory : DbProviderFactory
    {
        public static readonly JetOleDbFactory Instance = new JetOleDbFactory();

        public override DbConnection CreateConnection()
        {
            return new JetConnection();
        }
    }

    public sealed class JetConnection : DbConnection
    {
        SqliteConnection connection = new SqliteConnection();
        string connectionString = "";

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value;
                DbConnectionStringBuilder b = new DbConnectionStringBuilder();
                b.ConnectionString = value;
                connection.ConnectionString = "Data Source=" + ((string)b["Data Source"]).Replace('\\', '/') + ";FailIfMissing=True";
            }
        }

        public override string Database { get { return connection.Database; } }
        public override string DataSource { get { return connection.DataSource; } }
        public override string ServerVersion { get { return connection.ServerVersion; } }
        public override ConnectionState State { get { return connection.State; } }
        public override void ChangeDatabase(string databaseName) { connection.ChangeDatabase(databaseName); }
        public override void Open() { connection.Open(); }
        public override void Close() { connection.Close(); }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return connection.BeginTransaction(isolationLevel); }
        protected override DbCommand CreateDbCommand() { return connection.CreateCommand(); }
    }
}
