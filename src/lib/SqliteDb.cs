using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Bt.FileLib;

namespace SCAN.lib
{
    /// <summary>
    /// 端末の SQLite データベース。openDB していない時は Form_Login の DB_FILE を
    /// その呼出しの間だけ開く。
    /// </summary>
    static class SqliteDb
    {
        private static int dbIdx = 0;

        // 値の取得バッファ（文字数）
        private const int BUFFER_SIZE = 8192;

        public static int openDB(string path)
        {
            if (dbIdx <= 0)
            {
                dbIdx = SQLite.btSQLiteOpen(new StringBuilder(path));
            }
            return dbIdx;
        }

        public static void closeDB()
        {
            if (dbIdx > 0) SQLite.btSQLiteClose(dbIdx);
            dbIdx = 0;
        }

        public static int execute(string sql)
        {
            bool opened = openDefault();
            try
            {
                return SQLite.btSQLiteExecute(dbIdx, new StringBuilder(sql));
            }
            finally
            {
                if (opened) closeDB();
            }
        }

        /// <summary>
        /// Adds each row of the result to rows, its values as text in column order.
        /// </summary>
        public static void query(string sql, ref List<string[]> rows)
        {
            bool opened = openDefault();
            int cmdIdx = SQLite.btSQLiteCmdCreate(dbIdx);
            IntPtr buffer = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(char)) * (BUFFER_SIZE + 1));
            try
            {
                if (cmdIdx <= 0) return;
                if (SQLite.btSQLiteCmdSetCommandText(cmdIdx, new StringBuilder(sql)) < 0) return;
                if (SQLite.btSQLiteCmdExecuteReader(cmdIdx) < 0) return;
                while (SQLite.btSQLiteCmdRead(cmdIdx) == 1)
                {
                    string[] row = new string[SQLite.btSQLiteCmdGetValueCount(cmdIdx)];
                    for (int i = 0; i < row.Length; i++)
                    {
                        SQLite.btSQLiteCmdGetValue(cmdIdx, i, buffer, BUFFER_SIZE);
                        row[i] = Marshal.PtrToStringUni(buffer);
                    }
                    rows.Add(row);
                }
            }
            finally
            {
                if (cmdIdx > 0) SQLite.btSQLiteCmdDelete(cmdIdx);
                Marshal.FreeCoTaskMem(buffer);
                if (opened) closeDB();
            }
        }

        // 開いていなければ DB_FILE を開く。開いた時は true
        private static bool openDefault()
        {
            if (dbIdx > 0) return false;
            return openDB(Form_Login._Form_LoginInstance.DB_FILE) > 0;
        }
    }
}
