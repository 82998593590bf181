// Stands in for Mono.Data.Sqlite (the SQLite ADO.NET provider shipped with the engine), handing
// the work on to Microsoft.Data.Sqlite: the connection takes Mono's connection string ("Data
// Source=" or "URI=file:", "Version=3", "Pooling="), commands hand back Mono's reader type.
using System;
using System.Data.Common;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString)
            : base(Translate(connectionString))
        {
        }

        public new SqliteCommand CreateCommand()
        {
            return new SqliteCommand(null, this);
        }

        private static string Translate(string connectionString)
        {
            var given = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var result = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder();
            foreach (string key in given.Keys)
            {
                string value = Convert.ToString(given[key]);
                switch (key.ToLowerInvariant())
                {
                    case "uri":
                        result.DataSource = value.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? value.Substring(5) : value;
                        break;
                    case "version":
                        // SQLite 3 is the only version there is.
                        break;
                    default:
                        result[key] = value;
                        break;
                }
            }
            return result.ConnectionString;
        }
    }

    public class SqliteCommand : Microsoft.Data.Sqlite.SqliteCommand
    {
        public SqliteCommand(string commandText, SqliteConnection connection)
            : base(commandText, connection)
        {
        }

        public new SqliteDataReader ExecuteReader()
        {
            return new SqliteDataReader(base.ExecuteReader());
        }
    }

    /// <summary>
    /// Wraps Microsoft's reader with only Read, GetOrdinal, GetString and Dispose. Mono's
    /// SqliteDataReader is a DbDataReader with the full set of typed getters.
    /// </summary>
    public class SqliteDataReader : IDisposable
    {
        private readonly Microsoft.Data.Sqlite.SqliteDataReader _reader;

        internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader reader)
        {
            _reader = reader;
        }

        public bool Read()
        {
            return _reader.Read();
        }

        public int GetOrdinal(string name)
        {
            return _reader.GetOrdinal(name);
        }

        public string GetString(int ordinal)
        {
            return _reader.GetString(ordinal);
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
