// Stand-in for the terminal's Bt.FileLib.SQLite: hands on to SQLite through Mono.Data.Sqlite,
// turning the terminal's backslash paths into this machine's. Handles are positive ints;
// functions give 0 (or a count) on success and -1 on failure.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using Mono.Data.Sqlite;

namespace Bt.FileLib
{
    public static class SQLite
    {
        private static readonly Dictionary<int, SqliteConnection> databases = new Dictionary<int, SqliteConnection>();
        private static readonly Dictionary<int, SqliteCommand> commands = new Dictionary<int, SqliteCommand>();
        private static readonly Dictionary<int, SqliteDataReader> readers = new Dictionary<int, SqliteDataReader>();
        private static int lastHandle = 0;

        public static int btSQLiteOpen(StringBuilder path)
        {
            lock (databases)
            {
                try
                {
                    SqliteConnection conn = new SqliteConnection("Data Source=" + path.ToString().Replace('\\', '/'));
                    conn.Open();
                    databases[++lastHandle] = conn;
                    return lastHandle;
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("btSQLiteOpen: " + e.Message);
                    return -1;
                }
            }
        }

        public static int btSQLiteClose(int db)
        {
            lock (databases)
            {
                SqliteConnection conn;
                if (!databases.TryGetValue(db, out conn)) return -1;
                databases.Remove(db);
                conn.Dispose();
                return 0;
            }
        }

        public static int btSQLiteExecute(int db, StringBuilder sql)
        {
            lock (databases)
            {
                SqliteConnection conn;
                if (!databases.TryGetValue(db, out conn)) return -1;
                try
                {
                    using (SqliteCommand cmd = new SqliteCommand(sql.ToString(), conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    return 0;
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("btSQLiteExecute: " + e.Message);
                    return -1;
                }
            }
        }

        public static int btSQLiteCmdCreate(int db)
        {
            lock (databases)
            {
                SqliteConnection conn;
                if (!databases.TryGetValue(db, out conn)) return -1;
                commands[++lastHandle] = conn.CreateCommand();
                return lastHandle;
            }
        }

        public static int btSQLiteCmdSetCommandText(int cmd, StringBuilder sql)
        {
            lock (databases)
            {
                if (!commands.ContainsKey(cmd)) return -1;
                commands[cmd].CommandText = sql.ToString();
                return 0;
            }
        }

        public static int btSQLiteCmdExecuteReader(int cmd)
        {
            lock (databases)
            {
                if (!commands.ContainsKey(cmd)) return -1;
                try
                {
                    closeReader(cmd);
                    readers[cmd] = commands[cmd].ExecuteReader();
                    return 0;
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("btSQLiteCmdExecuteReader: " + e.Message);
                    return -1;
                }
            }
        }

        /// <summary>1 when a row was read, 0 at the end.</summary>
        public static int btSQLiteCmdRead(int cmd)
        {
            lock (databases)
            {
                SqliteDataReader reader;
                if (!readers.TryGetValue(cmd, out reader)) return -1;
                return reader.Read() ? 1 : 0;
            }
        }

        public static int btSQLiteCmdGetValueCount(int cmd)
        {
            lock (databases)
            {
                SqliteDataReader reader;
                if (!readers.TryGetValue(cmd, out reader)) return -1;
                return reader.FieldCount;
            }
        }

        /// <summary>
        /// Writes the value of column index of the current row as text into buffer (UTF-16,
        /// null-terminated, at most size characters with the terminator). NULL gives "".
        /// </summary>
        public static int btSQLiteCmdGetValue(int cmd, int index, IntPtr buffer, int size)
        {
            lock (databases)
            {
                SqliteDataReader reader;
                if (!readers.TryGetValue(cmd, out reader) || index < 0 || index >= reader.FieldCount) return -1;
                object value = reader.GetValue(index);
                string text = value is DBNull ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
                if (text.Length > size - 1) text = text.Substring(0, size - 1);
                char[] chars = (text + '\0').ToCharArray();
                Marshal.Copy(chars, 0, buffer, chars.Length);
                return 0;
            }
        }

        public static int btSQLiteCmdDelete(int cmd)
        {
            lock (databases)
            {
                if (!commands.ContainsKey(cmd)) return -1;
                closeReader(cmd);
                commands[cmd].Dispose();
                commands.Remove(cmd);
                return 0;
            }
        }

        private static void closeReader(int cmd)
        {
            SqliteDataReader reader;
            if (readers.TryGetValue(cmd, out reader)) reader.Dispose();
            readers.Remove(cmd);
        }
    }
}
