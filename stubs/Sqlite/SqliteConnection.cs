// Stands in for Mono.Data.Sqlite.SqliteConnection, handing the work to Microsoft.Data.Sqlite.
namespace Mono.Data.Sqlite
{
    using System;
    using Ms = Microsoft.Data.Sqlite;

    public class SqliteConnection : IDisposable
    {
        internal readonly Ms.SqliteConnection Inner;
        internal SqliteTransaction CurrentTransaction;

        public SqliteConnection(string connectionString)
        {
            Inner = new Ms.SqliteConnection(Translate(connectionString));
        }

        /// <summary>
        /// Mono's "URI = file:PATH" (other keys ignored; "Data Source" kept) becomes "Data Source=PATH".
        /// Pooling is off so a closed connection lets go of its file.
        /// </summary>
        private static string Translate(string connectionString)
        {
            var builder = new Ms.SqliteConnectionStringBuilder { Pooling = false };
            foreach (string part in connectionString.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }
                string key = part.Substring(0, eq).Trim();
                string value = part.Substring(eq + 1).Trim();
                if (key.Equals("URI", StringComparison.OrdinalIgnoreCase))
                {
                    if (value.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                    {
                        value = value.Substring("file://".Length);
                    }
                    else if (value.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                    {
                        value = value.Substring("file:".Length);
                    }
                    builder.DataSource = value;
                }
                else if (key.Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    builder.DataSource = value;
                }
            }
            return builder.ConnectionString;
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
            CurrentTransaction = new SqliteTransaction(this, Inner.BeginTransaction());
            return CurrentTransaction;
        }

        public void Dispose()
        {
            Inner.Dispose();
        }
    }
}
