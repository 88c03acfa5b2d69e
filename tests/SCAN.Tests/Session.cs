/*
 * Sets up the office database and three loopback listeners once per process in the static
 * constructor, then gives each test the same way to rebuild the terminal's disk and log in. Reset
 * must come before Start. It closes the app's SQLite handle and recreates the /FlashDisk tree with
 * the data CSVs, applying schema.sql to both terminal databases. It also empties the office
 * working tables and the captured printer and display lines. Exec, Query and Scalar each open a
 * new connection per call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Office;
using SCAN.lib;

namespace SCAN.Tests
{
    /// <summary>
    /// The terminal's folders and databases as start.sh lays them out, the office stand-ins on the
    /// ports of Settings.csv, and a logged-in operator.
    /// </summary>
    static class Session
    {
        /// <summary>
        /// These are absolute paths: the tests write under /FlashDisk at the root, and Reset
        /// deletes that tree recursively.
        /// </summary>
        public const string App = "/FlashDisk/BT_FILES/drv1/ZALMEREL3/";
        public const string Db = App + "HT_ZALMEREL.db";
        public const string Db0 = "/FlashDisk/BT_FILES/drv0/HT_ZALMEREL.DB";
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The office database lives beside the test binaries, not under /FlashDisk, so Reset
        /// empties its tables instead of deleting the file.
        /// </summary>
        public static readonly string OfficeDb = Path.Combine(Bin, "office.db");
        public static readonly string Pc = Bt.CommLib.Comm.PcDir;
        public static readonly LineListener Printer = new LineListener("PRINTER");
        public static readonly LineListener Display = new LineListener("DISPLAY");

        static Session()
        {
            // Deleting the file first means CreateDatabase never builds on a leftover file.
            File.Delete(OfficeDb);
            Office.Program.CreateDatabase(OfficeDb);
            new TdsServer(OfficeDb).Start(IPAddress.Loopback, 1433);
            Printer.Start(IPAddress.Loopback, 9100);
            Display.Start(IPAddress.Loopback, 9101);
        }

        public static string Today
        {
            get { return DateTime.Now.ToString("yyMMdd"); }
        }

        /// <summary>Lays out the terminal anew and empties the office's working tables.</summary>
        public static void Reset()
        {
            // a handle left open would keep the old file
            SqliteDb.closeDB();
            if (Directory.Exists("/FlashDisk")) Directory.Delete("/FlashDisk", true);
            Directory.CreateDirectory(App);
            Directory.CreateDirectory(Path.GetDirectoryName(Db0));
            foreach (string csv in Directory.GetFiles(Path.Combine(Bin, "data"), "*.csv"))
            {
                File.Copy(csv, App + Path.GetFileName(csv));
            }
            string schema = File.ReadAllText(Path.Combine(Bin, "data", "schema.sql"));
            // One schema builds both the drv1 and the drv0 databases.
            Exec(Db, schema);
            Exec(Db0, schema);
            // The comm and scan folders named by the library are cleared too.
            if (Directory.Exists(Pc)) Directory.Delete(Pc, true);
            if (Directory.Exists(Bt.ScanLib.Control.ScanDir)) Directory.Delete(Bt.ScanLib.Control.ScanDir, true);
            // Emptying sqlite_sequence restarts AUTOINCREMENT ids at 1. The tests count on this
            // for display_main id 1 and slip serials 1 and 2.
            Exec(OfficeDb, "DELETE FROM display_main; DELETE FROM display_matching; DELETE FROM slip_serial; DELETE FROM sqlite_sequence;"
                + " UPDATE display_control SET mode=0, ng_flg=0, ng_title='', ng_desc='';");
            lock (Printer.Lines) Printer.Lines.Clear();
            lock (Display.Lines) Display.Lines.Clear();
        }

        public static void Exec(string db, string sql)
        {
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + db))
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        public static List<object[]> Query(string db, string sql)
        {
            List<object[]> rows = new List<object[]>();
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + db))
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                conn.Open();
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        // int values are widened to long, so tests compare every integer column
                        // with long literals such as 1L.
                        rows.Add(row.Select(v => v is int ? (object)Convert.ToInt64(v) : v).ToArray());
                    }
                }
            }
            return rows;
        }

        public static object Scalar(string db, string sql)
        {
            List<object[]> rows = Query(db, sql);
            // Returns null when there is no row, otherwise the first column of the first row.
            return rows.Count == 0 ? null : rows[0][0];
        }

        /// <summary>Opens the login screen as Program does.</summary>
        public static Form_Login Start()
        {
            return Ui.Run(() =>
            {
                // a new login form per test: forget the earlier screens' scan handlers and users
                typeof(BtScanLib).GetField("OnScanEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(BtScanLib.getInstance(), null);
                Users.GetInstance().Clear();
                Form_Login login = new Form_Login();
                login.Show();
                return login;
            });
        }

        /// <summary>Resets, starts and logs in with badge 1001; gives the main menu.</summary>
        public static Form_Menu Login()
        {
            // Follows the same path as the badge test: scan 1001, type 1234 and click Log in. The
            // menu is then taken from its static field.
            Reset();
            Form_Login login = Start();
            Ui.Scan("1001");
            Ui.Run(() =>
            {
                Ui.Get<TextBox>(login, "txtPassword").Text = "1234";
                Ui.Get<Button>(login, "btnLogin").PerformClick();
            });
            return Form_Menu._Form_MenuInstance;
        }

        /// <summary>Clicks a button of a form on the UI thread.</summary>
        public static void Click(Form form, string button)
        {
            Ui.Run(() => Ui.Get<Button>(form, button).PerformClick());
        }

        /// <summary>Clicks a button that opens a modal dialog, and gives the dialog once shown.</summary>
        public static IAsyncResult ClickModal(Form form, string button)
        {
            return Ui.Begin(() => Ui.Get<Button>(form, button).PerformClick());
        }
    }
}
