/*
 * Drives the login form, main menu and schedule screen end to end against SQLite files that the
 * Session helpers lay out afresh. Each test begins from Session.Reset, or from Session.Login,
 * which resets too, so rows seeded by one test never reach another. Screens are reached through
 * their static instance fields. Controls and private handlers are named by strings, so renaming
 * either breaks these tests at run time rather than at build.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SCAN.lib;
using Xunit;

namespace SCAN.Tests
{
    /// <summary>Start, login, main menu and schedule.</summary>
    public class LoginTests
    {
        [Fact]
        public void Start_loads_users_and_settings_and_removes_expired_rows()
        {
            Session.Reset();
            // The row ages probe the clean-up on start. A plain row 40 days old is removed while
            // today's row stays. At 12 days a Complete row is already gone while an OK row is
            // kept, so finished rows expire sooner.
            string old = DateTime.Now.AddDays(-40).ToString("yyMMdd");
            string oldDone = DateTime.Now.AddDays(-12).ToString("yyMMdd");
            Session.Exec(Session.Db, "INSERT INTO Schedule (filename, create_date) VALUES ('expired', '" + old + "'), ('recent', '" + Session.Today + "');"
                + " INSERT INTO Schedule (filename, create_date, status) VALUES ('done', '" + oldDone + "', 'Complete'), ('working', '" + oldDone + "', 'OK');"
                + " INSERT INTO UnidentifySerialNo (serial_no, create_date) VALUES ('1', '" + old + "'), ('2', '" + Session.Today + "');");

            Form_Login login = Session.Start();

            Assert.Equal("Tanaka", login.userList["1001"].Name);
            // Manager passwords are compared in order, 9999 then 8888, not as a set.
            Assert.Equal(new[] { "9999", "8888" }, login.mngPwdList);
            Assert.Equal("HT01", login.DevNO);
            // Ordering by id shows that the two surviving rows keep their insert order.
            Assert.Equal(new[] { "recent", "working" }, Session.Query(Session.Db, "SELECT filename FROM Schedule ORDER BY id").Select(r => (string)r[0]));
            // Unidentified serials expire the same way: only the 40-day-old one is removed.
            Assert.Equal(new[] { "2" }, Session.Query(Session.Db, "SELECT serial_no FROM UnidentifySerialNo").Select(r => (string)r[0]));
            // The log file name uses a four-digit year, unlike the yyMMdd dates stored in the
            // tables.
            Assert.True(System.IO.File.Exists(Session.App + "log/" + DateTime.Now.ToString("yyyyMMdd") + ".log"));
        }

        [Fact]
        public void Badge_and_password_open_main_menu()
        {
            Session.Reset();
            Form_Login login = Session.Start();

            // Log in before any badge does nothing
            Session.Click(login, "btnLogin");
            Assert.True(Ui.Run(() => login.Visible));

            // 0000 matches no user, so the error label shows; the known badge scanned next fills
            // the name and hides the label again.
            Ui.Scan("0000");
            Assert.True(Ui.Run(() => Ui.Get<Label>(login, "lblError").Visible));

            Ui.Scan("1001");
            Assert.Equal("Tanaka", Ui.Run(() => Ui.Get<TextBox>(login, "txtUsername").Text));
            Assert.False(Ui.Run(() => Ui.Get<Label>(login, "lblError").Visible));

            Ui.Run(() => Ui.Get<TextBox>(login, "txtPassword").Text = "bad");
            // A wrong password opens a modal Error box. The click is therefore begun with
            // ClickModal, the box is found by its caption and closed, and only then is the click
            // finished with Ui.End.
            IAsyncResult click = Session.ClickModal(login, "btnLogin");
            Form box = Ui.WaitForm(f => f.Text == "Error");
            Ui.Run(() => box.Close());
            Ui.End(click);
            Assert.True(Ui.Run(() => Ui.Get<Label>(login, "lblError").Visible));

            Ui.Run(() =>
            {
                TextBox password = Ui.Get<TextBox>(login, "txtPassword");
                password.Text = "1234";
                // Enter in the password box logs in just as the button does; the private
                // txtPassword_KeyDown handler is called directly with Keys.Return.
                Ui.Call(login, "txtPassword_KeyDown", password, new KeyEventArgs(Keys.Return));
            });
            Form_Menu menu = Form_Menu._Form_MenuInstance;
            Assert.True(Ui.Run(() => menu.Visible && !login.Visible));
            // The menu shows the badge number, not the user's name.
            Assert.Equal("1001", Ui.Run(() => Ui.Get<Label>(menu, "lbUser").Text));
            Assert.Equal("HT01", Ui.Run(() => Ui.Get<Label>(menu, "lbDevNo").Text));
        }

        [Fact]
        public void Main_menu_opens_each_screen_and_comes_back_and_closes_the_program()
        {
            Form_Menu menu = Session.Login();

            // Each screen hides the menu while it is open, and leaving it disposes the screen
            // rather than hiding it.
            Session.Click(menu, "btnMenu2");
            Form_Schedule schedule = Form_Schedule._FormInstance;
            Assert.True(Ui.Run(() => schedule.Visible && !menu.Visible));
            Session.Click(schedule, "btnMenu");
            Assert.True(Ui.Run(() => menu.Visible && schedule.IsDisposed));

            Session.Click(menu, "btnMenu1");
            Form_Matching matching = Form_Matching._FormInstance;
            Assert.True(Ui.Run(() => matching.Visible && !menu.Visible));
            Session.Click(matching, "btnMenu");
            Assert.True(Ui.Run(() => menu.Visible && matching.IsDisposed));

            Session.Click(menu, "btnMenu3");
            Form_DS ds = Form_DS._FormInstance;
            Assert.True(Ui.Run(() => ds.Visible && !menu.Visible));
            // The DS screen goes back through btnDs3, not through a btnMenu button.
            Session.Click(ds, "btnDs3");
            Assert.True(Ui.Run(() => menu.Visible && ds.IsDisposed));

            // App Close disposes the login form, which ends Application.Run in Program
            Form_Login login = Form_Login._Form_LoginInstance;
            // The login form is captured before the click so that its disposal can be checked
            // afterwards.
            Session.Click(menu, "btnMenu4");
            Assert.True(Ui.Run(() => login.IsDisposed));
        }

        [Fact]
        public void Schedule_lists_the_days_rows_of_the_customer_with_painted_status()
        {
            Form_Menu menu = Session.Login();
            // Tomorrow's row and the C002 row test the date and customer filters: neither may
            // appear in the grid.
            string other = DateTime.Now.AddDays(1).ToString("yyMMdd");
            Session.Exec(Session.Db, "INSERT INTO Schedule (shipping_date, cust_code, cust_no, pridetix_no, qty, status, status1) VALUES"
                + " ('" + Session.Today + "', 'C001', 'CUST-1', '11111-111', 10, 'Complete', 'Complete'),"
                + " ('" + Session.Today + "', 'C001', 'CUST-2', '22222-222', 5, '', 'NG'),"
                + " ('" + Session.Today + "', 'C001', 'CUST-3', '33333-333', 7, 'OK', 'Complete'),"
                + " ('" + Session.Today + "', 'C001', 'CUST-4', '44444-444', 3, '', ''),"
                + " ('" + other + "', 'C001', 'CUST-5', '55555-555', 1, '', ''),"
                + " ('" + Session.Today + "', 'C002', 'CUST-6', '66666-666', 2, '', '');");

            Session.Click(menu, "btnMenu2");
            Form_Schedule schedule = Form_Schedule._FormInstance;
            // Picking C001 in the customer box is what fills the grid; no button is clicked.
            Ui.Run(() => Ui.Get<ComboBox>(schedule, "ddlCustomer").SelectedIndex = Ui.Get<ComboBox>(schedule, "ddlCustomer").FindStringExact("C001"));

            DataGrid grid = Ui.Run(() => Ui.Get<DataGrid>(schedule, "dataGrid"));
            var rows = Ui.Run(() => ((System.Collections.Generic.List<ScheduleDisplay>)grid.DataSource).ToList());
            // No is the row's 1-based position as text, not its database id.
            Assert.Equal(new[] { "1", "2", "3", "4" }, rows.Select(r => r.No));
            Assert.Equal(new[] { "CUST-1", "CUST-2", "CUST-3", "CUST-4" }, rows.Select(r => r.Cust_no));
            Assert.Equal(new[] { "11111-111", "22222-222", "33333-333", "44444-444" }, rows.Select(r => r.Pridetix_no));
            Assert.Equal(new[] { 10, 5, 7, 3 }, rows.Select(r => r.Qty));
            // The two status columns combine into one value. Complete with Complete gives OK, an
            // NG status1 gives NG, OK with status1 Complete gives WORKING, and both empty give an
            // empty status.
            Assert.Equal(new[] { "OK", "NG", "WORKING", "" }, rows.Select(r => r.Status));

            // the STATUS column paints each cell through its OnPaint event
            Color[] painted = Ui.Run(() =>
            {
                // Column 4 of the first table style is STATUS. Its Paint overload is not public,
                // so it is found by reflection using its exact parameter types.
                DataGridColumnStyle status = grid.TableStyles[0].GridColumnStyles[4];
                MethodInfo paint = typeof(DataGridColumnStyle).GetMethod("Paint", BindingFlags.NonPublic | BindingFlags.Instance, null,
                    new[] { typeof(Graphics), typeof(Rectangle), typeof(CurrencyManager), typeof(int), typeof(Brush), typeof(Brush), typeof(bool) }, null);
                return Enumerable.Range(0, 4).Select(i =>
                {
                    using (Bitmap bitmap = new Bitmap(20, 20))
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        // Each of the four rows is painted into its own 20 by 20 bitmap with no
                        // CurrencyManager, and the pixel at (1,1) is read as that cell's colour.
                        paint.Invoke(status, new object[] { g, new Rectangle(0, 0, 20, 20), null, i, Brushes.White, Brushes.Black, false });
                        return bitmap.GetPixel(1, 1);
                    }
                }).ToArray();
            });
            // Colours follow row order: OK is LimeGreen, NG is Red, WORKING is Blue and an empty
            // status is DarkGray. ToArgb makes the comparison by value, not by colour name.
            Assert.Equal(new[] { Color.LimeGreen.ToArgb(), Color.Red.ToArgb(), Color.Blue.ToArgb(), Color.DarkGray.ToArgb() }, painted.Select(c => c.ToArgb()));
        }
    }
}
