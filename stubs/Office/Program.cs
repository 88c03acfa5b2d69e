// Stand-in for the office side of SCAN: the SQL Server (TDS over SQLite) at Settings.csv row 1,
// the label printer at row 2 and the display at row 3 (each row: label, ip, port, ...).
// Usage: Office.exe Settings.csv [office.db]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mono.Data.Sqlite;

namespace Office
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string[][] settings = File.ReadAllLines(args[0]).Select(l => l.Trim().Split(',')).ToArray();
            string db = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "office.db");
            CreateDatabase(db);

            new TdsServer(db).Start(IPAddress.Parse(settings[1][1]), int.Parse(settings[1][2]));
            new LineListener(settings[2][0]).Start(IPAddress.Parse(settings[2][1]), int.Parse(settings[2][2]));
            new LineListener(settings[3][0]).Start(IPAddress.Parse(settings[3][1]), int.Parse(settings[3][2]));
            Console.WriteLine("office stand-in ready: database {0}:{1}, {2} {3}:{4}, {5} {6}:{7}",
                settings[1][1], settings[1][2], settings[2][0], settings[2][1], settings[2][2], settings[3][0], settings[3][1], settings[3][2]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Accepts connections on ip:port, each served on a thread of its own.</summary>
        public static void Listen(IPAddress ip, int port, Action<TcpClient> serve)
        {
            TcpListener listener = new TcpListener(ip, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Makes the office tables (office.sql beside the program) when db is new.</summary>
        public static void CreateDatabase(string db)
        {
            if (File.Exists(db)) return;
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + db))
            {
                conn.Open();
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "office.sql")), conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
