// Stands in for Mono.Data.Sqlite.SqliteParameter (a name and a value, bound at execution).
namespace Mono.Data.Sqlite
{
    public class SqliteParameter
    {
        public SqliteParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }
    }
}
