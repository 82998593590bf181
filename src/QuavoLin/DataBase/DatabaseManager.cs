/*
 * A key-value store on a single SQLite table named game, in game.db under the persistent data
 * path. Each value is XXTEA-encrypted before it is written and decrypted when read; the
 * Serialize/Deserialize pairs add a JSON layer on top. Every read or write opens the connection
 * first if it is missing or closed, so OpenDB need not be called explicitly.
 */
using System;
using System.Data;
using System.Collections.Generic;
using UnityEngine;
using Mono.Data.Sqlite;
using QuavoLin.Utilities;

namespace QuavoLin.DataBase
{
    sealed internal class DatabaseManager
    {
        static readonly DatabaseManager _instance = new DatabaseManager();
        DatabaseAccess _db;

        public DatabaseManager()
        {
        }

        public static DatabaseManager Instance
        {
            get
            {
                return _instance;
            }
        }

        //打开数据库
        public void OpenDB()
        {
            String conString = String.Empty;

            // All branches point at the same file with pooling and SQLite version 3; only Android
            // uses the URI=file: form.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                conString = "Data Source=" + Application.persistentDataPath + "/game.db;Pooling=True;Version=3;";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                conString = "Data Source=" + Application.persistentDataPath + "/game.db;Pooling=True;Version=3;";
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                conString = "URI=file:" + Application.persistentDataPath + "/game.db;Pooling=True;Version=3;";
            }
            else
            {
                conString = "Data Source=" + Application.persistentDataPath + "/game.db;Pooling=True;Version=3;";
            }

            // The table has a primary key on key and untyped columns. The reader is disposed
            // immediately because no rows are needed.
            _db = new DatabaseAccess(conString);
            //create table if it doesn't exist yet  
            using (SqliteDataReader reader = _db.ExecuteQuery("CREATE TABLE IF NOT EXISTS game (key PRIMARY KEY, value)"))
            {
                // Drop it right away
                reader.Dispose();
            }
        }

        //清除数据库
        public void Clear()
        {
            // Make sure the db is open
            if (_db == null || !_db.GetIsOpen())
            {
                // Deletes every row but keeps the table.
                OpenDB();
            }

            // Delete all rows
            using (SqliteDataReader reader = _db.ExecuteQuery("DELETE FROM game"))
            {
                // Drop it right away
                reader.Dispose();
            }
        }

        //删除数据库
        public void Drop()
        {
            // Make sure the db is open
            if (_db == null || !_db.GetIsOpen())
            {
                // Drops the table and recreates it empty at once, so later calls still find it.
                OpenDB();
            }

            // Drop the table and remake it
            using (SqliteDataReader reader = _db.ExecuteQuery("DROP TABLE game"))
            {
                // Drop it right away
                reader.Dispose();
            }

            // Recreate the table
            using (SqliteDataReader reader = _db.ExecuteQuery("CREATE TABLE IF NOT EXISTS game (key PRIMARY KEY, value)"))
            {
                // Drop it right away
                reader.Dispose();
            }
        }

        //获取值，梯向列化
        public T GetValueByDeserialize<T>(string key) where T : class
        {
            string json = GetValue(key);
            return JsonParse.DeserializeObject<T>(json);
        }
        //获取值
        public string GetValue(String key)
        {
            // Make sure the db is open
            if (_db == null || !_db.GetIsOpen())
            {
                OpenDB();
            }

            String value = null;
            // key is the primary key, so at most one row matches. No match leaves value null.
            using (SqliteDataReader reader = _db.SelectWhere("game", new string[] { "value" }, new string[] { "key" }, new string[] { "=" }, new string[] { key }))
            {
                while (reader.Read())
                {
                    value = XXTEA.Decrypt(reader.GetString(reader.GetOrdinal("value")), "YOUR_DB_ENCRYPTION_KEY");
                }

                reader.Dispose();
            }
            return value;
        }

        //设置值，序列化
        public void SetValueBySerialize(string key, object value)
        {
            string json = JsonParse.SerializeObject(value);
            SetValue(key, json);
        }
        //设置值
        public void SetValue(String key, String value)
        {
            // Make sure the db is open
            if (_db == null || !_db.GetIsOpen())
            {
                OpenDB();
            }

            // REPLACE INTO inserts a new row or overwrites the one with the same key. Values are
            // built into the SQL text, so quotes are doubled: it's becomes 'it''s'.
            String sqlString = "REPLACE INTO game VALUES ('" + EscapeSql(key) + "', '" + EscapeSql(XXTEA.Encrypt(value, "YOUR_DB_ENCRYPTION_KEY")) + "')";
            using (SqliteDataReader reader = _db.ExecuteQuery(sqlString))
            {
                reader.Dispose();
            }
        }

        //转义SQL字符串
        private static String EscapeSql(String text)
        {
            // Null stays null; string concatenation then inserts an empty string in its place.
            return text == null ? null : text.Replace("'", "''");
        }

        //删除值
        public void RemoveValue(String key)
        {
            // Make sure the db is open
            if (_db == null || !_db.GetIsOpen())
            {
                OpenDB();
            }

            String[] whereKeys = new string[1] { "key" };
            String[] whereValues = new string[1] { key };

            using (SqliteDataReader reader = _db.Delete("game", whereKeys, whereValues))
            {
                reader.Dispose();
            }
        }

        //导入用户数据
        public void ImportValue(Dictionary<string, object> data)
        {
            // Each entry becomes its own row, with its value JSON-serialized on its own.
            foreach (var kv in data)
            {
                SetValueBySerialize(kv.Key.ToString(), kv.Value);
            }
        }

        //导出用户数据
        public Dictionary<string, object> ExportData()
        {
            // Make sure the db is open
            if (_db == null || !_db.GetIsOpen())
            {
                OpenDB();
            }

            Dictionary<string, object> data = new Dictionary<string, object>();
            using (SqliteDataReader reader = _db.ReadFullTable("game"))
            {
                while (reader.Read())
                {
                    // Values are returned as decrypted JSON text, not deserialized objects. Keys
                    // are unique through the primary key, so Add does not meet duplicates.
                    String userKey = reader.GetString(reader.GetOrdinal("key"));
                    String userData = XXTEA.Decrypt(reader.GetString(reader.GetOrdinal("value")), "YOUR_DB_ENCRYPTION_KEY");
                    data.Add(userKey, userData);
                }

                reader.Dispose();
            }
            return data;
        }

        //关闭数据库连接
        public void CloseDB()
        {
            // After closing, the next operation reopens the connection through the open check.
            if (_db != null)
            {
                _db.CloseSqlConnection();
            }
        }

    }
}
