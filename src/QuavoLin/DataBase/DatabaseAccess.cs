using System;
using System.Data;
using System.Text;
using Mono.Data.Sqlite;

namespace QuavoLin.DataBase
{
    /// <summary>
    /// One SQLite connection, opened by the constructor, and the statements DatabaseManager runs
    /// on it. Every method hands back the reader of its statement; the caller disposes it. Values
    /// go into the statements as parameters; table and column names come from the code.
    /// </summary>
    public class DatabaseAccess
    {
        private SqliteConnection _connection;

        public DatabaseAccess(string connectionString)
        {
            OpenDB(connectionString);
        }

        public void OpenDB(string connectionString)
        {
            _connection = new SqliteConnection(connectionString);
            _connection.Open();
        }

        public bool GetIsOpen()
        {
            return _connection != null && _connection.State == ConnectionState.Open;
        }

        public void CloseSqlConnection()
        {
            if (_connection != null)
            {
                _connection.Close();
                _connection.Dispose();
            }
            _connection = null;
        }

        public SqliteDataReader ExecuteQuery(string sqlQuery)
        {
            SqliteCommand command = _connection.CreateCommand();
            command.CommandText = sqlQuery;
            return command.ExecuteReader();
        }

        public SqliteDataReader ReadFullTable(string tableName)
        {
            return ExecuteQuery("SELECT * FROM " + tableName);
        }

        /// <summary>
        /// SELECT items FROM table WHERE col[0] operation[0] value[0] AND ...
        /// </summary>
        public SqliteDataReader SelectWhere(string tableName, string[] items, string[] col, string[] operation, string[] values)
        {
            SqliteCommand command = _connection.CreateCommand();
            StringBuilder sql = new StringBuilder("SELECT ");
            sql.Append(string.Join(", ", items));
            sql.Append(" FROM ").Append(tableName);
            AppendWhere(command, sql, col, operation, values);
            command.CommandText = sql.ToString();
            return command.ExecuteReader();
        }

        /// <summary>
        /// DELETE FROM table WHERE col[0] = value[0] OR ...
        /// </summary>
        public SqliteDataReader Delete(string tableName, string[] col, string[] colValues)
        {
            SqliteCommand command = _connection.CreateCommand();
            StringBuilder sql = new StringBuilder("DELETE FROM ").Append(tableName);
            for (int i = 0; i < col.Length; i++)
            {
                sql.Append(i == 0 ? " WHERE " : " OR ").Append(col[i]).Append(" = @p").Append(i);
                command.Parameters.AddWithValue("@p" + i, colValues[i]);
            }
            command.CommandText = sql.ToString();
            return command.ExecuteReader();
        }

        private static void AppendWhere(SqliteCommand command, StringBuilder sql, string[] col, string[] operation, string[] values)
        {
            for (int i = 0; i < col.Length; i++)
            {
                sql.Append(i == 0 ? " WHERE " : " AND ").Append(col[i]).Append(' ').Append(operation[i]).Append(" @p").Append(i);
                command.Parameters.AddWithValue("@p" + i, values[i]);
            }
        }
    }
}
