/*
 * Shows one day's schedule for one customer in a grid. On load, the customer combo is filled with
 * the distinct cust_code values from the schedule table, the grid's column styles are set up, and
 * the first query runs. After that, any change of date or customer runs the query again.
 * queryRecord turns the picker text into a yyMMdd key, reads the rows through SqliteDb, rewrites
 * the stored status values into display labels, numbers the rows and binds them. The status
 * column's paint handler reads the same items list by row index, so that list and the grid's
 * DataSource must stay in step. The file also holds the grid row type and a TransactionLog record
 * that builds its own INSERT statement and CSV header.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SCAN.lib;

namespace SCAN
{
    public partial class Form_Schedule : Form
    {
        public string AppPath = "";

        /// <summary>
        /// Set to the running form in Form_Load, so other code can reach the open schedule screen
        /// through this static field.
        /// </summary>
        public static Form_Schedule _FormInstance;

        public int recordCount = 0;
        /// <summary>
        /// Rows currently bound to the grid. tbcStatus_OnPaint indexes this list by grid row
        /// number, so it is replaced in queryRecord before the new list is bound.
        /// </summary>
        private List<ScheduleDisplay> items;

        private lib.LogWriter logger = lib.LogWriter.getInstance();

        public Form_Schedule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Depends on Form_Menu._Form_MenuInstance having been created earlier. The menu is shown
        /// before this form closes.
        /// </summary>
        private void btnMenu_Click(object sender, EventArgs e)
        {
            Form_Menu._Form_MenuInstance.Show();
            this.Close();
        }

        /// <summary>
        /// The table style applies only when its MappingName equals the name of the bound list's
        /// type. For a List&lt;ScheduleDisplay&gt; that name is "List`1". Each column MappingName
        /// must match a ScheduleDisplay property name. Zalmerel_no has no column, so it is never
        /// shown.
        /// </summary>
        private void InitialDataGrid()
        {
            dataGrid.ColumnHeadersVisible = true;
            dataGrid.RowHeadersVisible = false;

            DataGridTableStyle tableStyle = new DataGridTableStyle();
            tableStyle.MappingName = new List<ScheduleDisplay>().GetType().Name;

            DataGridTextBoxColumn colNo = new DataGridTextBoxColumn();
            colNo.Width = 38;
            colNo.MappingName = "No";
            colNo.HeaderText = "No.";
            tableStyle.GridColumnStyles.Add(colNo);

            DataGridTextBoxColumn colCustNo = new DataGridTextBoxColumn();
            colCustNo.Width = 135;
            colCustNo.MappingName = "Cust_no";
            colCustNo.HeaderText = "P/NO";
            tableStyle.GridColumnStyles.Add(colCustNo);

            DataGridTextBoxColumn colPridetixNo = new DataGridTextBoxColumn();
            colPridetixNo.Width = 135;
            colPridetixNo.MappingName = "Pridetix_no";
            colPridetixNo.HeaderText = "PRIDETIX NO";
            tableStyle.GridColumnStyles.Add(colPridetixNo);

            DataGridTextBoxColumn colQty = new DataGridTextBoxColumn();
            colQty.Width = 50;
            colQty.MappingName = "Qty";
            colQty.HeaderText = "Qty";
            tableStyle.GridColumnStyles.Add(colQty);

            // The status column uses a custom column style whose OnPaint event lets this form draw
            // each cell itself.
            DataGridTextBoxColumnStyle colStatus = new DataGridTextBoxColumnStyle
            {
                Width = 110,
                MappingName = "Status",
                HeaderText = "  STATUS",
            };
            colStatus.OnPaint += tbcStatus_OnPaint;
            tableStyle.GridColumnStyles.Add(colStatus);

            dataGrid.TableStyles.Clear();
            dataGrid.TableStyles.Add(tableStyle);
        }

        /// <summary>
        /// Paints a status cell by reading items[RowNum]. The background is chosen
        /// case-insensitively: "ok" is lime green, "ng" is red, "working" is blue, and anything
        /// else is dark gray. The text is white. The passed-in brushes are replaced by new ones,
        /// and those are disposed at the end along with the font.
        /// </summary>
        private void tbcStatus_OnPaint(Graphics g, Rectangle Bounds, CurrencyManager Source, int RowNum, Brush BackBrush, Brush ForeBrush, bool AlignToRight)
        {
            string strStatus = this.items[RowNum].Status;
            ForeBrush = new SolidBrush(Color.White);
            if (strStatus.ToLower().Equals("ok"))
            {
                BackBrush = new SolidBrush(Color.LimeGreen);
            }
            else if (strStatus.ToLower().Equals("ng"))
            {
                BackBrush = new SolidBrush(Color.Red);
            }
            else if (strStatus.ToLower().Equals("working"))
            {
                BackBrush = new SolidBrush(Color.Blue);
            }
            else
            {
                BackBrush = new SolidBrush(Color.DarkGray);
            }
            g.FillRectangle(BackBrush, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
            Font font = new Font(FontFamily.GenericSansSerif, 12.25F, FontStyle.Regular);
            SizeF size = g.MeasureString(strStatus, font);
            // Horizontal centring uses the measured text width. The vertical offset uses the
            // font's em size, so "OK" in a 110-wide cell starts at X + (110 - width) / 2.
            g.DrawString(strStatus, font, ForeBrush, Bounds.X + ((Bounds.Width - size.Width) / 2), Bounds.Y + ((Bounds.Height - font.Size) / 2));
            font.Dispose();
            ForeBrush.Dispose();
            BackBrush.Dispose();
        }

        /// <summary>
        /// Order matters here. Customers are loaded before the first query so SelectedItem is set,
        /// and the grid style is installed before rows are bound. Schedule.schedules is reset to an
        /// empty list. The handler is then called directly to fill the grid for today.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            // A 240-pixel-wide primary screen is treated as QVGA, and the VGA-sized layout from
            // the designer is scaled down.
            if (Screen.PrimaryScreen.Bounds.Width == 240)
            {
                resolution.ScreenSize.VGAtoQVGA(this);
            }

            // The designer sets both boxes to false, so these toggles turn them on when the form
            // loads.
            this.MaximizeBox = !this.MaximizeBox;
            this.MinimizeBox = !this.MinimizeBox;
            _FormInstance = this;

            datePicker.Value = DateTime.Now;
            queryCustomerList();
            Schedule.schedules = new List<Schedule>();
            InitialDataGrid();
            datePicker_ValueChanged(sender, e);
        }

        /// <summary>
        /// Reuses the date handler, so either filter change runs the same query with both current
        /// values.
        /// </summary>
        private void ddlCustomer_SelectedIndexChanged(object sender, EventArgs e)
        {
            datePicker_ValueChanged(sender, e);
        }

        /// <summary>
        /// The customer name is read only when the combo has items. Otherwise an empty code is
        /// passed. Any exception, including a failed cast or a bad quantity in queryRecord, is
        /// written to the log with its stack trace and is not shown to the user.
        /// </summary>
        private void datePicker_ValueChanged(object sender, EventArgs e)
        {
            string strCustName = "";
            try
            {
                if (ddlCustomer.Items != null && ddlCustomer.Items.Count > 0)
                    strCustName = ((Customer)ddlCustomer.SelectedItem).Name;
                queryRecord(datePicker.Text, strCustName);
            }
            catch (Exception ex)
            {
                logger.Log(ex.StackTrace.ToString() + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Marks every key pressed in the picker as handled, so the control does not act on typed
        /// keys.
        /// </summary>
        private void datePicker_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Reads the distinct cust_code values from the schedule table and wraps the first column
        /// of each row in a Customer. The combo shows and returns the Name property.
        /// </summary>
        private void queryCustomerList()
        {
            string query = @"SELECT 
                    DISTINCT cust_code
                    FROM " + Schedule.table_name;
            List<string[]> result = new List<string[]>();
            SqliteDb.query(query, ref result);

            this.logger.Log(query);

            // With no rows the combo keeps no items, and later queries run with an empty customer
            // code.
            if (result.Count == 0) return;

            List<Customer> lstCust = new List<Customer>();
            foreach (string[] row in result)
            {
                lstCust.Add(new Customer(row[0]));
            }
            // The BindingSource only carries the list. The combo is bound to the list itself.
            BindingSource _bindingSource = new BindingSource();
            _bindingSource.DataSource = lstCust;
            this.ddlCustomer.DataSource = _bindingSource.DataSource;
            this.ddlCustomer.DisplayMember = "Name";
            this.ddlCustomer.ValueMember = "Name";
        }

        /// <summary>
        /// Returns without touching the grid if the date text fails validation. A stale list then
        /// stays on screen.
        /// </summary>
        private void queryRecord(string date, string cust_code)
        {
            if (!DateTimeUtils.validate(date)) return;
            string[] dates = date.Split(new char[] { '/' });
            // The date text is in dd/MM/yyyy form, so "05/04/2021" splits into day, month and year
            // and becomes "21" + "04" + "05" = "210405".
            string search_date = dates[2].Substring(2) + dates[1] + dates[0];
            // Single quotes are doubled for the SQL literal, so O'Neil becomes O''Neil. A null
            // code becomes an empty string.
            string safe_cust_code = (cust_code ?? "").Replace("'", "''");

            this.items = new List<ScheduleDisplay>();

            // Status translation: 'OK' becomes WORKING and 'Complete' becomes OK. An empty status
            // falls back to status1, where OK or Complete becomes WORKING, NG stays NG, and
            // anything else passes through raw. Other status values are shown unchanged. The loop
            // below reads the selected columns by position 0–4.
            string query = @"SELECT 
                    cust_no
                    , zalmerel_no
                    , pridetix_no
                    , qty 
                    , CASE status
                        WHEN 'OK'
                            THEN 'WORKING'
                        WHEN 'Complete'
                            THEN 'OK'
						WHEN ''
							THEN CASE status1
								WHEN 'OK'
									THEN 'WORKING'
								WHEN 'Complete'
									THEN 'WORKING'
								WHEN 'NG'
									THEN 'NG'
								ELSE status1
								END
                        ELSE status
                        END status
                    FROM " + Schedule.table_name + @" WHERE shipping_date='" + search_date + @"'
                        AND cust_code='" + safe_cust_code + @"'";
            List<string[]> result = new List<string[]>();
            SqliteDb.query(query, ref result);

            this.logger.Log(query);

            // Row numbers start at 1 and follow the order of the query result.
            int c = 0;
            foreach (string[] row in result)
            {
                // int.Parse throws on a non-numeric qty. The exception is caught in
                // datePicker_ValueChanged, and the rows added before it are never bound.
                this.items.Add(new ScheduleDisplay()
                {
                    No = (++c).ToString(),
                    Cust_no = row[0],
                    Zalmerel_no = row[1],
                    Pridetix_no = row[2],
                    Qty = int.Parse(row[3]),
                    Status = row[4]
                });
            }

            // Binding a List<ScheduleDisplay> matches the "List`1" table style, so the custom
            // columns and status painting apply.
            this.dataGrid.DataSource = items;
        }
    }

    /// <summary>
    /// One grid row. The property names are the MappingNames used in InitialDataGrid.
    /// </summary>
    class ScheduleDisplay
    {
        public string No { get; set; }
        public string Cust_no { get; set; }
        public string Zalmerel_no { get; set; }
        public string Pridetix_no { get; set; }
        public int Qty { get; set; }
        public string Status { get; set; }

        /// <summary>
        /// Builds numbered rows from in-memory Schedule objects, numbered from 1. Status is copied
        /// as stored, with none of the relabelling done in queryRecord's SQL.
        /// </summary>
        public static List<ScheduleDisplay> LoadCollectionData(List<Schedule> schedules)
        {
            List<ScheduleDisplay> collection = new List<ScheduleDisplay>();

            int c = 0;
            foreach (Schedule item in schedules)
            {
                collection.Add(new ScheduleDisplay()
                {
                    No = (++c).ToString(),
                    Cust_no = item.Cust_no,
                    Zalmerel_no = item.Zalmerel_no,
                    Pridetix_no = item.Pridetix_no,
                    Qty = item.Qty,
                    Status = item.Status
                });
            }

            return collection;
        }
    }

    /// <summary>
    /// One scan event record. The static TransactionLogs list is shared by all callers.
    /// </summary>
    public class TransactionLog
    {
        public static List<TransactionLog> TransactionLogs { get; set; }

        public int Id { get; set; }
        public string Screen_no { get; set; }
        public string Shipping_date { get; set; }
        public string Zalmerel_no { get; set; }
        public string Pridetix_no { get; set; }
        public string Customer { get; set; }
        public string Cust_code { get; set; }
        public string Scan_result { get; set; }
        public string Scan_step { get; set; }
        public string Level { get; set; }
        public string Status { get; set; }
        public string Remark { get; set; }
        public string Resolve { get; set; }
        public string Create_date { get; set; }
        public string Create_time { get; set; }
        public string Create_by { get; set; }
        public int Export { get; set; }

        /// <summary>
        /// Stamps local date as yyMMdd and local time as HHmmss when the object is constructed. The
        /// operator comes from the login form, which must already exist or construction throws.
        /// </summary>
        public TransactionLog()
        {
            Create_date = DateTime.Now.ToString("yyMMdd");
            Create_time = DateTime.Now.ToString("HHmmss");
            Create_by = Form_Login._Form_LoginInstance.userName;
        }

        /// <summary>
        /// Returns the shared static list itself, not a copy. It is null until some code assigns
        /// it.
        /// </summary>
        public static List<TransactionLog> LoadCollectionData()
        {
            return TransactionLogs;
        }

        /// <summary>
        /// Values are written inside double quotes in the INSERT, so embedded quotes are doubled:
        /// 5" becomes 5"". Null stays null and concatenates as empty text.
        /// </summary>
        private static string escapeValue(string value)
        {
            return value == null ? null : value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// The column list and the VALUES list must stay in the same order, 15 entries each. id and
        /// export are left out, so the table supplies them. A StringBuilder is returned so callers
        /// can append further statements.
        /// </summary>
        public StringBuilder getInsertSql()
        {
            string sql = "INSERT INTO " + table_name + "("
                + Column.screen_no + ","
                + Column.shipping_date + ","
                + Column.zalmerel_no + ","
                + Column.pridetix_no + ","
                + Column.customer + ","
                + Column.cust_code + ","
                + Column.scan_result + ","
                + Column.scan_step + ","
                + Column.level + ","
                + Column.status + ","
                + Column.remark + ","
                + Column.resolve + ","
                + Column.create_date + ","
                + Column.create_time + ","
                + Column.create_by
                + " ) VALUES(\""
                + escapeValue(Screen_no) + "\",\""
                + escapeValue(Shipping_date) + "\",\""
                + escapeValue(Zalmerel_no) + "\",\""
                + escapeValue(Pridetix_no) + "\",\""
                + escapeValue(this.Customer) + "\",\""
                + escapeValue(Cust_code) + "\",\""
                + escapeValue(Scan_result) + "\",\""
                + escapeValue(Scan_step) + "\",\""
                + escapeValue(Level) + "\",\""
                + escapeValue(Status) + "\",\""
                + escapeValue(Remark) + "\",\""
                + escapeValue(Resolve) + "\",\""
                + escapeValue(Create_date) + "\",\""
                + escapeValue(Create_time) + "\",\""
                + escapeValue(Create_by) + "\");";
            return new StringBuilder(sql);
        }

        /// <summary>
        /// Builds 16 header fields joined by the given delimiter, starting with "#". Labels
        /// containing spaces or slashes are wrapped in double quotes.
        /// </summary>
        public static string getCsvHeaderColumnName(string delimiter)
        {
            return "#" + delimiter
                + "Screen_no" + delimiter
                + "\"Shipping date\"" + delimiter
                + "\"JALVOTRA P/N\"" + delimiter
                + "\"PRIDETIX P/N\"" + delimiter
                + "\"Customer P/N\"" + delimiter
                + "Customer" + delimiter
                + "\"Working date\"" + delimiter
                + "\"Working time\"" + delimiter
                + "\"Operator ID\"" + delimiter
                + "\"Customer P/N scan\"" + delimiter
                + "Process" + delimiter
                + "Level" + delimiter
                + "Status" + delimiter
                + "\"Defect information\"" + delimiter
                + "\"How to fix\"";
        }

        public static string table_name = "TransactionLog";

        /// <summary>
        /// Column names used by getInsertSql. id and export are defined here but not used in that
        /// statement.
        /// </summary>
        public static class Column
        {
            public static string id = "id";
            public static string screen_no = "screen_no";
            public static string shipping_date = "shipping_date";
            public static string zalmerel_no = "zalmerel_no";
            public static string pridetix_no = "pridetix_no";
            public static string customer = "customer";
            public static string cust_code = "cust_code";
            public static string scan_result = "scan_result";
            public static string scan_step = "scan_step";
            public static string level = "level";
            public static string status = "status";
            public static string remark = "remark";
            public static string resolve = "resolve";
            public static string create_date = "create_date";
            public static string create_time = "create_time";
            public static string create_by = "create_by";
            public static string export = "export";
        }

        public enum LEVEL
        {
            INFO = 0,
            DEBUG = 1,
            WARN = 2,
            ERROR = 3,
        }

        public enum STATUS
        {
            None = 0,
            Success = 1,
            Error = 2,
        }
    }
}
