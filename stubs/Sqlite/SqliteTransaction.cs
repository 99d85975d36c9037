// Stands in for Mono.Data.Sqlite.SqliteTransaction over a Microsoft.Data.Sqlite transaction.
namespace Mono.Data.Sqlite
{
    using System;
    using Ms = Microsoft.Data.Sqlite;

    public class SqliteTransaction : IDisposable
    {
        internal readonly Ms.SqliteTransaction Inner;

        internal SqliteTransaction(Ms.SqliteTransaction inner)
        {
            Inner = inner;
        }

        public void Commit()
        {
            Inner.Commit();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }
}
