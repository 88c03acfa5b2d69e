/*
 * xUnit tests that drive the data-sync form through the same clicks a user would make and then
 * check the files and database it leaves behind. Each test but the last reaches the form through
 * Open, which logs in via Session. The PC side is the cradle stub's folder (Session.Pc), and scans
 * go through Ui.Scan. Results are read back with Session.Query and Session.Scalar against
 * Session.Db. The last test runs the two workbook SQL statements straight against seeded rows,
 * without any form.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SCAN.Tests
{
    /// <summary>Data sync: the cradle link, the import into the schedule, the export, scanned order sheets.</summary>
    public class DataSyncTests
    {
        /// <summary>
        /// Logs in, presses the menu's third button and picks the data-sync form from its static
        /// instance field, so that field must already be set once the click returns.
        /// </summary>
        private static Form_DS Open()
        {
            Form_Menu menu = Session.Login();
            Session.Click(menu, "btnMenu3");
            return Form_DS._FormInstance;
        }

        [Fact]
        public void Import_from_PC_copies_the_PCs_files_into_in_or_asks_for_the_cradle()
        {
            Form_DS ds = Open();
            // In the cradle stub, a file in the PC's send folder is what the terminal receives, so
            // btnDs1 is expected to copy it unchanged into the app's in folder.
            Directory.CreateDirectory(Path.Combine(Session.Pc, "send"));
            File.WriteAllText(Path.Combine(Session.Pc, "send", "order1.csv"), "a,b\n");

            Session.Click(ds, "btnDs1");
            Assert.Equal("a,b\n", File.ReadAllText(Session.App + "in/order1.csv"));

            // With the PC folder gone, the cradle stub reports the terminal as off the cradle. The
            // click then blocks on an error box, so it is started modally and ended only after the
            // box is closed.
            Directory.Delete(Session.Pc, true);
            IAsyncResult click = Session.ClickModal(ds, "btnDs1");
            Form box = Ui.WaitForm(f => f.Text == "Error"); // "Please attach it on the cradle."
            Ui.Run(() => box.Close());
            Ui.End(click);
        }

        [Fact]
        public void Main_menu_imports_the_order_sheets_in_in_into_the_schedule()
        {
            Form_DS ds = Open();
            Directory.CreateDirectory(Session.App + "in");
            // The delivery date sits in the ninth column of the first line, and a blank line and a
            // header come before the data. Only the first data row is expected to be imported; the
            // second has a quantity of 0.
            File.WriteAllLines(Session.App + "in/order1.csv", new[]
            {
                ",,,,,,DELIVERY DATE,,5/3/24",
                "",
                "#,No,CTN,ZALMEREL,PRIDETIX,CUST,CODE,PALLET,BACK,Q1",
                "x,1,2,ZM-1001,12345-678,CUST-1,C001,P1,B01,4,,6",
                "x,3,4,ZM-1002,23456-789,CUST-2,C001,P1,B02,0,",
            });

            Session.Click(ds, "btnDs3");

            var rows = Session.Query(Session.Db, "SELECT shipping_date, customer, seq_no, ctn_no, zalmerel_no, pridetix_no, cust_no, cust_code, pallet_no, back_no, qty, filename, create_by FROM Schedule");
            Assert.Single(rows);
            // Worked values: 5/3/24 becomes 240305 (day 5, month 3, year 24), the customer gets a
            // CK prefix, qty is 4 + 6 = 10 with the empty cell skipped, and filename drops the
            // .csv. The imported file is also expected to be removed and the form closed back to
            // the menu.
            Assert.Equal(new object[] { "240305", "CKCUST-1", "1", "2", "ZM-1001", "12345-678", "CUST-1", "C001", "P1", "B01", 10L, "order1", "1001" }, rows[0]);
            Assert.Empty(Directory.GetFiles(Session.App + "in"));
            Assert.True(Ui.Run(() => Form_Menu._Form_MenuInstance.Visible && ds.IsDisposed));
        }

        [Fact]
        public void Export_to_PC_writes_and_uploads_workbooks_and_the_transaction_log()
        {
            Form_DS ds = Open();
            Directory.CreateDirectory(Session.Pc);
            // 'done' has only Complete rows, while 'mixed' has one incomplete row. The log row is
            // dated Session.Today.
            Session.Exec(Session.Db, "INSERT INTO Schedule (filename, shipping_date, seq_no, qty, create_date, create_time, create_by, status) VALUES"
                + " ('done', '240305', '1', 10, '240301', '101500', '1001', 'Complete'),"
                + " ('mixed', '240306', '1', 5, '240301', '101500', '1001', 'Complete'),"
                + " ('mixed', '240306', '2', 5, '240301', '101500', '1001', '');"
                + " INSERT INTO TransactionLog (screen_no, shipping_date, create_date, create_time, create_by, level) VALUES ('Form_Matching', '240305', '" + Session.Today + "', '101500', '1001', 'INFO');");

            Session.Click(ds, "btnDs2");

            string[] done = File.ReadAllLines(Path.Combine(Session.Pc, "done.csv"));
            Assert.Equal(Schedule.getCsvHeaderColumnName(","), done[0]);
            // Traced: shipping_date 240305 becomes 05/03/2024, create_date 240301 becomes
            // 01/03/2024, 101500 becomes 10:15, and status Complete is written as OK.
            Assert.Equal("\"1\",\"05/03/2024\",\"01/03/2024\",\"10:15\",\"1\",\"\",\"\",\"\",\"\",\"10\",\"1001\",\"OK\"", done[1]);
            Assert.Equal(3, File.ReadAllLines(Path.Combine(Session.Pc, "mixed.csv")).Length);
            string log = Directory.GetFiles(Session.Pc, "transaction_log.*.csv").Single();
            Assert.Equal(TransactionLog.getCsvHeaderColumnName(","), File.ReadAllLines(log)[0]);
            Assert.Empty(Directory.GetFiles(Session.App + "out"));
            Assert.Equal(new object[] { 1L, 0L, 0L }, Session.Query(Session.Db, "SELECT export FROM Schedule ORDER BY id").Select(r => r[0]));
            Assert.Equal(1L, Session.Scalar(Session.Db, "SELECT export FROM TransactionLog"));
        }

        /// <summary>Scans an order sheet and gives the lines of the dialog it shows, closed.</summary>
        private static string[] ScanSheet(string sheet)
        {
            // Waits for the ErrorForm the scan brings up, reads its title and message on the UI
            // thread, then presses OK.
            Ui.Scan(sheet);
            ErrorForm dialog = (ErrorForm)Ui.WaitForm(f => f is ErrorForm);
            string[] shown = Ui.Run(() => new[] { dialog.Text, Ui.Get<Label>(dialog, "lblMessage").Text });
            Ui.Run(() => Ui.Get<Button>(dialog, "btnOK").PerformClick());
            Ui.Run(() => { }); // the scan handler goes on once the dialog's loop ends
            return shown;
        }

        [Fact]
        public void Scanned_order_sheet_adds_updates_and_cancels_schedule_rows()
        {
            Open();
            const string row = "x,1,2,ZM-1001,12345-678,CUST-1,C001,P1,B01,";

            // Sheet layout: workbook name, action, date, then rows. The trailing line with "No" in
            // the sequence column is not counted, so the total is 1.
            Assert.Equal(new[] { "Successfully", "total process 1 records." }, ScanSheet("sheet1\r\nadd\r\n05/03/2024\r\n" + row + "10\r\nx,No,,,,,,,,1\r\n"));
            Assert.Equal(new object[] { "240305", 10L, "sheet1" }, Session.Query(Session.Db, "SELECT shipping_date, qty, filename FROM Schedule").Single());

            // The action and date are accepted in other forms ("UPDATE", 5/3/24, bare \n). The
            // quantities 3 and 4 sum to 7, and the existing row is changed in place even though
            // its ZALMEREL value differs.
            ScanSheet("sheet1\nUPDATE\n5/3/24\n" + row.Replace("ZM-1001", "ZM-1009") + "3,4");
            Assert.Equal(new object[] { 7L, "ZM-1009" }, Session.Query(Session.Db, "SELECT qty, zalmerel_no FROM Schedule").Single());

            // an unknown action changes nothing and shows no dialog
            Ui.Scan("sheet1\nremove\n05/03/2024\n" + row + "1");
            Assert.Equal(7L, Session.Scalar(Session.Db, "SELECT qty FROM Schedule"));
            Assert.False(Ui.Run(() => Application.OpenForms.OfType<ErrorForm>().Any(f => f.Visible)));

            ScanSheet("sheet1\ncancel\n05/03/2024\n" + row + "1");
            // Scalar gives null because cancel leaves no row at all.
            Assert.Null(Session.Scalar(Session.Db, "SELECT qty FROM Schedule"));
        }

        [Fact]
        public void Workbook_folding_lists_finished_and_in_progress_workbooks()
        {
            // Session.Reset is used here instead of Open, because the statements are run directly
            // and no form is needed.
            Session.Reset();
            Session.Exec(Session.Db, "INSERT INTO Schedule (filename, status, status1, export, create_date) VALUES"
                + " ('finished', 'Complete', 'Complete', 0, '240301'), ('finished', 'Complete', '', 0, '240302'),"
                + " ('sent', 'Complete', '', 1, '240301'),"
                + " ('allng', '', 'NG', 0, '240301'), ('allng', '', 'NG', 0, '240301'),"
                + " ('mixed', 'Complete', '', 0, '240301'), ('mixed', '', 'OK', 0, '240303'),"
                + " ('ngmixed', '', 'NG', 0, '240301'), ('ngmixed', 'OK', '', 0, '240301');");

            var success = Session.Query(Session.Db, Schedule.getSuccessWorkbookSql());
            // 'finished' is the only workbook expected here: both its rows have status Complete
            // even though status1 differs. The second column is its latest create_date, 240302.
            // 'sent' is already exported and 'allng' has no Complete row, so neither appears in
            // either list.
            Assert.Equal("finished", (string)success.Single()[0]);
            Assert.Equal(240302L, Convert.ToInt64(success.Single()[1]));
            Assert.Equal(new[] { "mixed", "ngmixed" }, Session.Query(Session.Db, Schedule.getUnsuccessWorkbookSql()).Select(r => (string)r[0]).OrderBy(s => s));
        }
    }
}
