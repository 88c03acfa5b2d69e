/*
 * Opens the smaller dialogs straight from their constructors and checks their texts and buttons.
 * For the approval dialog it also checks the row written to the drv0 database. Only that test logs
 * in, because the row records the operator's badge and the device.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SCAN.Tests
{
    /// <summary>The manager approval (NGSCAN), wrong password (PassErr) and Photo screens.</summary>
    public class ScreensTests
    {
        [Fact]
        public void NGSCAN_records_the_managers_approval()
        {
            Session.Login();
            NGSCAN ng = Ui.Run(() =>
            {
                // The two flags show as OK and NG. The strings are stored in Record_KB in the
                // order PDS1, SK1, 4, CK1, 3, not in argument order.
                NGSCAN form = new NGSCAN(true, false, "PDS1", "CK1", "3", "SK1", "4");
                form.Show();
                return form;
            });
            Assert.Equal("OK", Ui.Run(() => Ui.Get<Label>(ng, "ResKAN").Text));
            Assert.Equal("NG", Ui.Run(() => Ui.Get<Label>(ng, "ResQTY").Text));
            ComboBox managers = Ui.Run(() => Ui.Get<ComboBox>(ng, "comboBox1"));
            Assert.Equal(new[] { "Suzuki", "Takahashi" }, Ui.Run(() => managers.Items.Cast<string>().ToArray()));

            // OK with no manager chosen does nothing
            Session.Click(ng, "OKbtn");
            Assert.True(Ui.Run(() => ng.Visible));

            Ui.Run(() =>
            {
                // A wrong password for the second manager opens PassErr, empties the password box
                // and writes no row.
                managers.SelectedIndex = 1;
                Ui.Get<TextBox>(ng, "textBox1").Text = "9999";
                Ui.Get<Button>(ng, "OKbtn").PerformClick();
            });
            PassErr err = (PassErr)Ui.WaitForm(f => f is PassErr);
            Assert.Equal("", Ui.Run(() => Ui.Get<TextBox>(ng, "textBox1").Text));
            Assert.Equal(0L, Session.Scalar(Session.Db0, "SELECT COUNT(*) FROM Record_KB"));
            Ui.Run(() => err.Close());

            Ui.Run(() =>
            {
                // 8888 is accepted: one row is written and the dialog disposes itself.
                Ui.Get<TextBox>(ng, "textBox1").Text = "8888";
                Ui.Get<Button>(ng, "OKbtn").PerformClick();
            });
            object[] record = Session.Query(Session.Db0, "SELECT * FROM Record_KB").Single();
            // Skip(2) passes over the date in column 0 and the unasserted column 1.
            Assert.Equal(new object[] { "1001", "HT01", "PDS1", "SK1", "4", "CK1", "3", "OK", "NG", "Takahashi" }, record.Skip(2));
            Assert.Equal(Session.Today, record[0]);
            Assert.True(Ui.Run(() => ng.IsDisposed));
        }

        [Fact]
        public void PassErr_tells_the_password_is_wrong_and_closes_on_OK()
        {
            PassErr err = Ui.Run(() =>
            {
                PassErr form = new PassErr();
                form.Show();
                return form;
            });
            Assert.Equal("Incorrect password.", Ui.Run(() => Ui.Get<Label>(err, "label1").Text));
            Session.Click(err, "button1");
            Assert.True(Ui.Run(() => err.IsDisposed));
        }

        [Fact]
        public void Photo_shows_its_picture_and_closes_on_OK()
        {
            Photo photo = Ui.Run(() =>
            {
                Photo form = new Photo();
                form.Show();
                return form;
            });
            // The test supplies no image, so the picture must come from the form itself.
            Assert.NotNull(Ui.Run(() => Ui.Get<PictureBox>(photo, "pictureBox1").Image));
            Assert.Equal("Packing Type : Carton", Ui.Run(() => Ui.Get<Label>(photo, "label1").Text));
            Session.Click(photo, "Photo_close");
            Assert.True(Ui.Run(() => photo.IsDisposed));
        }
    }
}
