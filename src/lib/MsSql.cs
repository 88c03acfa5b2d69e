using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace SCAN.lib
{
    /// <summary>
    /// 事務所の SQL Server。接続先は Settings.csv の 2 行目
    /// (ラベル, IP, ポート, データベース, ユーザー, パスワード)。
    /// </summary>
    class MsSql
    {
        private static MsSql msSql = null;

        public static MsSql getInstance()
        {
            if (msSql == null)
            {
                msSql = new MsSql();
            }
            return msSql;
        }

        private MsSql()
        {
        }

        private SqlConnection connect()
        {
            List<string> server = Form_Login._Form_LoginInstance.Settings[1];
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
            {
                DataSource = server[1] + "," + server[2],
                InitialCatalog = server[3],
                UserID = server[4],
                Password = server[5],
                Encrypt = false
            };
            SqlConnection conn = new SqlConnection(builder.ConnectionString);
            conn.Open();
            return conn;
        }

        public int execute(string sql)
        {
            using (SqlConnection conn = connect())
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs an insert whose "output INSERTED.x" gives the new key; 0 when nothing was inserted.
        /// </summary>
        public int insert(string sql)
        {
            using (SqlConnection conn = connect())
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                object id = cmd.ExecuteScalar();
                return id == null || id is DBNull ? 0 : Convert.ToInt32(id);
            }
        }

        public void query(string sql, ref DataTable table)
        {
            using (SqlConnection conn = connect())
            using (SqlDataAdapter adapter = new SqlDataAdapter(sql, conn))
            {
                adapter.Fill(table);
            }
        }
    }
}
