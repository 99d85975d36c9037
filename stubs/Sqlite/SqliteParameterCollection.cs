// Stands in for Mono.Data.Sqlite.SqliteParameterCollection (AddWithValue, Clear) over Microsoft.Data.Sqlite's.
namespace Mono.Data.Sqlite
{
    using Ms = Microsoft.Data.Sqlite;

    public class SqliteParameterCollection
    {
        private readonly Ms.SqliteParameterCollection _inner;

        internal SqliteParameterCollection(Ms.SqliteParameterCollection inner)
        {
            _inner = inner;
        }

        /// <summary>The game names its parameters without a prefix; its SQL says "@name".</summary>
        public void AddWithValue(string parameterName, object value)
        {
            _inner.AddWithValue("@" + parameterName, value);
        }

        public void Clear()
        {
            _inner.Clear();
        }
    }
}
