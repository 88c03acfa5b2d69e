using System;
using System.IO;

namespace SCAN.lib
{
    /// <summary>
    /// ログ出力。Form_Login の LOG_DIR に日付ごとのファイルで書き込む。
    /// </summary>
    class LogWriter
    {
        // ログ出力を止める
        public static bool Disable = false;

        private static LogWriter logWriter = null;

        public static LogWriter getInstance()
        {
            if (logWriter == null)
            {
                logWriter = new LogWriter();
            }
            return logWriter;
        }

        private LogWriter()
        {
        }

        public void Log(string message)
        {
            // Before the login form exists there is no log folder, so nothing is written.
            if (Disable || Form_Login._Form_LoginInstance == null) return;
            try
            {
                string dir = Form_Login._Form_LoginInstance.LOG_DIR;
                Utils.mkdir(dir);
                lock (this)
                {
                    using (StreamWriter sw = File.AppendText(dir + DateTime.Now.ToString("yyyyMMdd") + ".log"))
                    {
                        sw.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + message);
                    }
                }
            }
            catch (Exception)
            {
                // ログの失敗で処理を止めない
            }
        }

        // 1行分の値をカンマ区切りで出力
        public void Log(string[] row)
        {
            Log(string.Join(",", row));
        }
    }
}
