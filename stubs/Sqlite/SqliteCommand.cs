// Stands in for Mono.Data.Sqlite.SqliteCommand; runs the SQL as written on Microsoft.Data.Sqlite.
namespace Mono.Data.Sqlite
{
    using System;
    using Ms = Microsoft.Data.Sqlite;

    public class SqliteCommand : IDisposable
    {
        private readonly SqliteConnection _connection;
        private readonly Ms.SqliteCommand _inner;

        internal SqliteCommand(SqliteConnection connection)
        {
            _connection = connection;
            _inner = connection.Inner.CreateCommand();
            Parameters = new SqliteParameterCollection();
        }

        public string CommandText { get; set; }

        public SqliteParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            Prepare();
            return _inner.ExecuteNonQuery();
        }

        public SqliteDataReader ExecuteReader()
        {
            Prepare();
            return new SqliteDataReader(_inner.ExecuteReader());
        }

        /// <summary>
        /// Mono enlists a command in the connection's open transaction by itself; Microsoft.Data.Sqlite
        /// wants it set. Parameters added without a prefix bind to "@name".
        /// </summary>
        private void Prepare()
        {
            _inner.CommandText = CommandText;
            _inner.Transaction = _connection.CurrentTransaction == null ? null : _connection.CurrentTransaction.Inner;
            _inner.Parameters.Clear();
            foreach (SqliteParameter parameter in Parameters)
            {
                string name = parameter.ParameterName;
                if (name.Length > 0 && name[0] != '@' && name[0] != '$' && name[0] != ':')
                {
                    name = "@" + name;
                }
                _inner.Parameters.AddWithValue(name, parameter.Value ?? DBNull.Value);
            }
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }
}
