// Stands in for Mono.Data.Sqlite.SqliteTransaction over a Microsoft.Data.Sqlite transaction.
namespace Mono.Data.Sqlite
{
    using System;
    using Ms = Microsoft.Data.Sqlite;

    public class SqliteTransaction : IDisposable
    {
        private readonly SqliteConnection _connection;
        internal readonly Ms.SqliteTransaction Inner;

        internal SqliteTransaction(SqliteConnection connection, Ms.SqliteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
            Finish();
        }

        public void Dispose()
        {
            Inner.Dispose();
            Finish();
        }

        private void Finish()
        {
            if (_connection.CurrentTransaction == this)
            {
                _connection.CurrentTransaction = null;
            }
        }
    }
}
