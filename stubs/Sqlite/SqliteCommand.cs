// Stands in for Mono.Data.Sqlite.SqliteCommand; runs the SQL as written on Microsoft.Data.Sqlite.
namespace Mono.Data.Sqlite
{
    using System;
    using Ms = Microsoft.Data.Sqlite;

    public class SqliteCommand : IDisposable
    {
        private readonly Ms.SqliteCommand _inner;

        /// <summary>
        /// Mono enlists a command in the connection's open transaction by itself; Microsoft.Data.Sqlite
        /// wants it set.
        /// </summary>
        internal SqliteCommand(SqliteConnection connection)
        {
            _inner = connection.Inner.CreateCommand();
            _inner.Transaction = connection.CurrentTransaction?.Inner;
            Parameters = new SqliteParameterCollection(_inner.Parameters);
        }

        public string CommandText
        {
            get => _inner.CommandText;
            set => _inner.CommandText = value;
        }

        public SqliteParameterCollection Parameters { get; }

        public int ExecuteNonQuery()
        {
            return _inner.ExecuteNonQuery();
        }

        public SqliteDataReader ExecuteReader()
        {
            return new SqliteDataReader(_inner.ExecuteReader());
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }
}
