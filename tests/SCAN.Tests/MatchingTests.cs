/*
 * Walks the matching screen through its scan steps: a parts tag, the id the office database gave
 * back for display_main, parts tags up to the plan quantity, customer labels, then confirm. Checks
 * read the screen's controls, the terminal's Schedule and TransactionLog tables, the office
 * display tables, and the lines the printer and display listeners caught. Each error opens
 * Form_ErrorLockScreen, which AssertLocked checks and unlocks so that the next scan can run.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SCAN.Tests
{
    /// <summary>Order sheet matching with the office database, the label printer and the display.</summary>
    public class MatchingTests
    {
        /// <summary>
        /// The tag splits into part 12345-678, quantity 10 and back number B01. These match the
        /// first seeded row and fill its whole plan of 10 in one scan.
        /// </summary>
        private const string Tag = "ABC12345-678 10 B01";

        /// <summary>Logs in, puts one order sheet row for today and opens the matching screen.</summary>
        private static Form_Matching Open()
        {
            Form_Menu menu = Session.Login();
            // The second row, part 77777-777, is the one that ends in the item master error.
            Session.Exec(Session.Db, "INSERT INTO Schedule (shipping_date, customer, zalmerel_no, pridetix_no, cust_no, cust_code, back_no, qty, filename) VALUES"
                + " ('" + Session.Today + "', 'CKCUST-1', 'ZM-1001', '12345-678', 'CUST-1', 'C001', 'B01', 10, 'sheet1'),"
                + " ('" + Session.Today + "', 'CKCUST-9', 'ZM-9999', '77777-777', 'CUST-9', 'C009', 'B07', 5, 'sheet1');");
            Session.Click(menu, "btnMenu1");
            return Form_Matching._FormInstance;
        }

        /// <summary>Scans the parts tag and the verify id: the screen then waits for parts tags (step 2).</summary>
        private static Form_Matching OpenAtStep2()
        {
            Form_Matching matching = Open();
            Ui.Scan(Tag);
            // The verify id is read back from the office database rather than written as a
            // literal.
            Ui.Scan(Session.Scalar(Session.OfficeDb, "SELECT MAX(id) FROM display_main").ToString());
            Assert.Equal(2, Ui.Run(() => Ui.Get<int>(matching, "ScanStep")));
            return matching;
        }

        private static string Text(Form form, string control)
        {
            return Ui.Run(() => Ui.Get<Control>(form, control).Text);
        }

        /// <summary>The lock screen shown with title; it stays until a manager's password.</summary>
        private static void AssertLocked(string title)
        {
            Form_ErrorLockScreen lockScreen = (Form_ErrorLockScreen)Ui.WaitForm(f => f is Form_ErrorLockScreen);
            Assert.Equal(title, Text(lockScreen, "lblTitle"));
            // 1234 is the operator's own password, not a manager's, so the lock stays up and shows
            // its error; 9999 then unlocks it.
            Ui.Run(() =>
            {
                Ui.Get<TextBox>(lockScreen, "txtPassword").Text = "1234";
                Ui.Get<Button>(lockScreen, "btnUnlock").PerformClick();
            });
            Assert.True(Ui.Run(() => lockScreen.Visible && Ui.Get<Label>(lockScreen, "lblError").Visible));
            Ui.Run(() =>
            {
                Ui.Get<TextBox>(lockScreen, "txtPassword").Text = "9999";
                Ui.Get<Button>(lockScreen, "btnUnlock").PerformClick();
            });
            Assert.False(Ui.Run(() => lockScreen.Visible));
        }

        [Fact]
        public void Matching_a_sheet_row_through_to_confirm_and_print()
        {
            Form_Matching matching = Open();

            Ui.Scan(Tag);
            // The first tag writes one display_main row from the sheet row's back number, part
            // numbers and customer fields. It also sets display_control to mode 1 with no NG flag.
            var main = Session.Query(Session.OfficeDb, "SELECT id, zalmerel_part_code, zalmerel_part_number, pridetix_part_number, cust_code, cust_part_number FROM display_main").Single();
            Assert.Equal(new object[] { 1L, "B01", "ZM-1001", "12345-678", "C001", "CUST-1" }, main);
            Assert.Equal(new object[] { 1L, 0L }, Session.Query(Session.OfficeDb, "SELECT mode, ng_flg FROM display_control").Single());

            // '1' is the display_main id just written. Scanning it shows the plan of 10, posts
            // display_matching with the sheet's filename and customer, and moves the office
            // display to mode 2.
            Ui.Scan("1");
            Assert.Equal("10", Text(matching, "txtPridetixQtyPlan"));
            Assert.Equal(new object[] { "sheet1", "CKCUST-1", 10L, 2L },
                Session.Query(Session.OfficeDb, "SELECT job_name, check_code, kanban_remain_qty, (SELECT mode FROM display_control) FROM display_matching").Single());

            // The same tag scanned again counts 10 parts, equal to the plan, so the parts status
            // becomes Complete and printing is enabled.
            Ui.Scan(Tag);
            Assert.Equal("Complete", Text(matching, "lblStatus1"));
            Assert.True(Ui.Run(() => Ui.Get<Button>(matching, "btnPrint").Enabled));

            Session.Click(matching, "btnPrint");
            // Today is in yyMMdd form; the label date is rebuilt from its pieces as dd/MM/20yy.
            string date = Session.Today.Substring(4) + "/" + Session.Today.Substring(2, 2) + "/20" + Session.Today.Substring(0, 2);
            // The test waits for the printed line, reading under the listener's lock, instead of
            // asserting right after the click.
            Ui.Wait(() => { lock (Session.Printer.Lines) return Session.Printer.Lines.Count == 1; }, "label not printed");
            Assert.Equal("C001|BRACKET|CUST-1|12345-678|B01||" + date + "|10|1|CUST1", Session.Printer.Lines[0]);

            Ui.Scan("CUST-1 10 1");
            Assert.Equal("Complete", Text(matching, "lblStatus"));
            Assert.Equal("10", Text(matching, "txtCustQtyAct"));

            IAsyncResult confirm = Session.ClickModal(matching, "btnConfirm");
            Form success = Ui.WaitForm(f => f is Success);
            Assert.Equal("Matched", Text(success, "label2"));
            Ui.Run(() => Ui.Get<Button>(success, "button3").PerformClick());
            Ui.End(confirm);

            // Confirm saves both read quantities and both statuses, status2 OK and the operator's
            // badge into the sheet row. It then clears the office display: the slip serial becomes
            // status 2, display_main is emptied, the mode returns to 1 and ScanStep returns to 0.
            Assert.Equal(new object[] { 10L, "Complete", 10L, "Complete", "OK", "1001" },
                Session.Query(Session.Db, "SELECT parts_read_qty, status1, label_read_qty, status, status2, update_by FROM Schedule WHERE id=1").Single());
            Assert.Equal(2L, Session.Scalar(Session.OfficeDb, "SELECT status FROM slip_serial"));
            Assert.Equal("", Session.Scalar(Session.OfficeDb, "SELECT zalmerel_part_number FROM display_main"));
            Assert.Equal(1L, Session.Scalar(Session.OfficeDb, "SELECT mode FROM display_control"));
            Assert.Equal(0, Ui.Run(() => Ui.Get<int>(matching, "ScanStep")));
            // each scan is logged on the terminal, and the display is refreshed
            Assert.Equal(4L, Session.Scalar(Session.Db, "SELECT COUNT(*) FROM TransactionLog WHERE level='INFO' AND status='None'"));
            lock (Session.Display.Lines) Assert.Contains("|||", Session.Display.Lines);
        }

        [Fact]
        public void Parts_tag_errors_lock_the_terminal_and_are_logged()
        {
            Form_Matching matching = Open();

            // '!!' does not fit the tag pattern. The lock's title is also written to
            // display_control as ng_title, with ng_flg set to 1.
            Ui.Scan("!!");
            AssertLocked("Invalid parts tag!");
            Assert.Equal(new object[] { 1L, "Invalid parts tag!" }, Session.Query(Session.OfficeDb, "SELECT ng_flg, ng_title FROM display_control").Single());

            Ui.Scan("ABC99999-999 1 B09");
            AssertLocked("Parts not found!");

            Ui.Scan("ABC77777-777 5 B07");
            AssertLocked("Item master not found!");
            Assert.Equal("Item master not found!", Session.Scalar(Session.OfficeDb, "SELECT ng_title FROM display_control"));

            // Each error is logged once, in scan order, with its title as the remark.
            Assert.Equal(new[] { "Invalid parts tag!", "Parts not found!", "Item master not found!" },
                Session.Query(Session.Db, "SELECT remark FROM TransactionLog WHERE level='ERROR' AND status='Error' ORDER BY id").Select(r => (string)r[0]));
            Assert.Equal(0, Ui.Run(() => Ui.Get<int>(matching, "ScanStep")));

            // step 1 takes only the id given back for display_main
            Ui.Scan(Tag);
            // 999 is not the returned id. The plain Error box opens instead of the lock screen,
            // and the step stays at 1 so that the right id can still be scanned.
            Ui.Scan("999");
            Form box = Ui.WaitForm(f => f.Text == "Error"); // "Invalid scan data, please try again later."
            Ui.Run(() => box.Close());
            Assert.Equal(1, Ui.Run(() => Ui.Get<int>(matching, "ScanStep")));
        }

        [Fact]
        public void An_NG_check_sheet_stops_the_matching()
        {
            Form_Matching matching = Open();
            // With status2 NG on the sheet row, the id scan shows NG and passes check_sheet_status
            // NG to the office. It also drops back to step 0 before any parts are counted.
            Session.Exec(Session.Db, "UPDATE Schedule SET status2='NG' WHERE id=1");

            Ui.Scan(Tag);
            Ui.Scan("1");
            Assert.Equal("NG", Text(matching, "lblStatus2"));
            Assert.Equal(0, Ui.Run(() => Ui.Get<int>(matching, "ScanStep")));
            Assert.Equal("NG", Session.Scalar(Session.OfficeDb, "SELECT check_sheet_status FROM display_matching"));
        }

        [Fact]
        public void Parts_tags_add_up_to_the_plan_and_past_it_are_NG()
        {
            Form_Matching matching = OpenAtStep2();

            // From step 2 with nothing counted yet, a tag of 4 against a plan of 10 leaves the
            // parts status OK.
            Ui.Scan("ABC12345-678 4 B01");
            Assert.Equal("OK", Text(matching, "lblStatus1"));
            Assert.Equal("4", Text(matching, "txtPridetixQtyAct"));

            // 4 + 7 = 11 exceeds the plan of 10. The lock title names that total, the status turns
            // NG, and the count stays at 4, so the rejected tag is not added.
            Ui.Scan("ABC12345-678 7 B01");
            AssertLocked("11 is exceed plan QTY!");
            Assert.Equal("NG", Text(matching, "lblStatus1"));
            Assert.Equal("4", Text(matching, "txtPridetixQtyAct"));

            Ui.Scan("ABC55555-555 1 B01");
            AssertLocked("Parts tag not matched!");
        }

        [Fact]
        public void Customer_labels_check_the_slip_serial_and_the_quantity()
        {
            Form_Matching matching = OpenAtStep2();
            Ui.Scan(Tag);
            // Reset restarted the sequence, so these slip serials get ids 1 and 2: id 1 has status
            // 2 and id 2 has status 0.
            Session.Exec(Session.OfficeDb, "INSERT INTO slip_serial (cust_no, delivery_date, status) VALUES ('CUST-1', '" + Session.Today + "', 2), ('CUST-1', '" + Session.Today + "', 0);");

            // a serial that is not a number is not counted
            Ui.Scan("CUST-1 10 AB");
            Assert.Equal("", Text(matching, "txtCustQtyAct"));
            // Serial 5 has no row. Serial 1 has status 2 and counts as used. Serial 2 gets past
            // both serial checks, so the wrong customer part CUST-2 is what fails.
            Ui.Scan("CUST-1 10 5");
            AssertLocked("Slip serial number not found!");
            Ui.Scan("CUST-1 10 1");
            AssertLocked("Slip serial number has been used!");
            Ui.Scan("CUST-2 10 2");
            AssertLocked("Customer parts number not matched!");
            Assert.Equal("NG", Text(matching, "lblStatus"));

            // typing the customer quantity sets the status the same way
            Ui.Run(() => Ui.Get<TextBox>(matching, "txtCustQtyAct").Text = "10");
            // A typed 10 equals the plan and gives Complete; a typed 5, below the plan, gives OK.
            Assert.Equal("Complete", Text(matching, "lblStatus"));
            Ui.Run(() => Ui.Get<TextBox>(matching, "txtCustQtyAct").Text = "5");
            Assert.Equal("OK", Text(matching, "lblStatus"));

            // Confirming with only part of the labels read saves with an Information box instead
            // of the Success screen, and the row's status is set to OK.
            IAsyncResult confirm = Session.ClickModal(matching, "btnConfirm");
            Form box = Ui.WaitForm(f => f.Text == "Information"); // "Data saved."
            Ui.Run(() => box.Close());
            Ui.End(confirm);
            Assert.Equal(new object[] { 10L, 5L, "OK" }, Session.Query(Session.Db, "SELECT parts_read_qty, label_read_qty, status FROM Schedule WHERE id=1").Single());
        }
    }
}
