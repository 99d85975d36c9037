// Stands in for Mono.Data.Sqlite.SqliteParameterCollection (AddWithValue, Clear).
namespace Mono.Data.Sqlite
{
    using System.Collections;
    using System.Collections.Generic;

    public class SqliteParameterCollection : IEnumerable
    {
        private readonly List<SqliteParameter> _items = new List<SqliteParameter>();

        public int Count
        {
            get { return _items.Count; }
        }

        public SqliteParameter AddWithValue(string parameterName, object value)
        {
            var parameter = new SqliteParameter(parameterName, value);
            _items.Add(parameter);
            return parameter;
        }

        public void Clear()
        {
            _items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
