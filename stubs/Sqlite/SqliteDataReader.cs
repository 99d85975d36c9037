// Stands in for Mono.Data.Sqlite.SqliteDataReader over a Microsoft.Data.Sqlite reader.
namespace Mono.Data.Sqlite
{
    using System;
    using Ms = Microsoft.Data.Sqlite;

    public class SqliteDataReader : IDisposable
    {
        private readonly Ms.SqliteDataReader _inner;

        internal SqliteDataReader(Ms.SqliteDataReader inner)
        {
            _inner = inner;
        }

        public bool Read()
        {
            return _inner.Read();
        }

        public string GetString(int i)
        {
            return _inner.GetString(i);
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }
}
