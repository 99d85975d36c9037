// Stands in for Mono.Data.Sqlite.SqliteConnection, handing the work to Microsoft.Data.Sqlite.
namespace Mono.Data.Sqlite
{
    using System;
    using Ms = Microsoft.Data.Sqlite;

    public class SqliteConnection : IDisposable
    {
        internal readonly Ms.SqliteConnection Inner;
        internal SqliteTransaction CurrentTransaction;

        /// <summary>
        /// Mono's "URI = file:PATH" becomes "Data Source=PATH". Pooling is off so a closed
        /// connection lets go of its file.
        /// </summary>
        public SqliteConnection(string connectionString)
        {
            var path = connectionString.Substring(connectionString.IndexOf("file:", StringComparison.Ordinal) + "file:".Length);
            Inner = new Ms.SqliteConnection(new Ms.SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
        }

        public void Open()
        {
            Inner.Open();
        }

        public SqliteCommand CreateCommand()
        {
            return new SqliteCommand(this);
        }

        public SqliteTransaction BeginTransaction()
        {
            CurrentTransaction = new SqliteTransaction(Inner.BeginTransaction());
            return CurrentTransaction;
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }
}
