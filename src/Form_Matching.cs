/*
 * Drives a handheld three-point check for one schedule row, one scan at a time. btScanLib_OnScan
 * moves through the steps in ScanStep: step 0 reads a parts tag, looks it up in the local SQLite
 * schedule and adds a display_main row on SQL Server; step 1 waits for a scan equal to that row's
 * id, loads the schedule and adds a display_matching row; step 2 counts parts tags against the
 * plan; step 3 checks customer labels and their slip serials; step 4 only beeps. Later steps rely
 * on Schedules, schedule, verify_id, current_matching_display_id and packing_size, which earlier
 * steps set. Confirm writes the counts back to the schedule and resets the form, Print asks a
 * label server over a socket for a new label, and refreshDisplay tells a display server to reload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using SCAN.lib;
using SCAN;

namespace SCAN
{
    public partial class Form_Matching : Form
    {
        /// <summary>
        /// Assigned in Form_Load so other code can reach the open form through the type. Nothing in
        /// this class clears it when the form closes.
        /// </summary>
        public static Form_Matching _FormInstance;

        /// <summary>
        /// Scanner singleton. Form_Load subscribes btScanLib_OnScan and enables it. btnMenu_Click
        /// and the Closed handler remove the subscription again, and step 4 disables scanning until
        /// form_Reset or a label count below plan enables it again.
        /// </summary>
        BtScanLib btScanLib;

        /// <summary>
        /// Static, so the static refreshDisplay can log its own failures too.
        /// </summary>
        private static LogWriter logger = LogWriter.getInstance();

        /// <summary>
        /// Selects how the next scan is read: 0 parts tag lookup, 1 verify id, 2 parts tag count, 3
        /// customer label, 4 finished. Step 1 and txtCustQtyAct_TextChanged set it directly, and it
        /// can go back to 0 when the check sheet is NG.
        /// </summary>
        private int ScanStep = 0;

        /// <summary>
        /// Rows returned by the step 0 schedule query. The column order of that SELECT fixes the
        /// indexes step 1 reads, from 0 for id to 14 for back_no. Only the first row is ever used,
        /// and form_Reset sets the list back to null.
        /// </summary>
        private List<string[]> Schedules = null;

        /// <summary>
        /// Built from Schedules[0] in step 1. Steps 2 and 3, txtCustQtyAct_TextChanged, Confirm and
        /// Print all read its fields, so none of them can run before step 1 has succeeded.
        /// </summary>
        private Schedule schedule = null;

        /// <summary>
        /// Number of pieces one customer label counts for. Zero means not yet loaded: step 3 then
        /// queries item_master by customer part number. A label without a serial sets it to 1,
        /// btnPrint_Click reloads it, and form_Reset clears it to 0.
        /// </summary>
        private int packing_size = 0;

        public int recordCount = 0;

        /// <summary>
        /// Id of the display_matching row added in step 1. Every later kanban or customer-label
        /// status update uses it in its WHERE clause. If that insert throws, the field keeps its
        /// previous value.
        /// </summary>
        private int current_matching_display_id = 0;

        /// <summary>
        /// Taken from column 4 of the first matching schedule row in step 0. It is used for the
        /// item_master lookup and is put back into the hidden text box on each accepted parts tag.
        /// </summary>
        private string zalmerel_no;
        /// <summary>
        /// First holds the part number from the step 0 tag. Each step 2 scan overwrites it with
        /// that tag's part number before the comparison with the schedule.
        /// </summary>
        private string pridetix_no;
        /// <summary>
        /// Back number taken from the step 0 tag. It joins the schedule query and the item_master
        /// lookup.
        /// </summary>
        private string back_no;

        /// <summary>
        /// Text form of the id that the display_main insert returns. Step 1 accepts only a scan
        /// exactly equal to this string, and "0" is read as no item_master row found.
        /// </summary>
        private string verify_id;

        /// <summary>
        /// The whole step 0 scan, kept only when a schedule row is found. It is written into
        /// qr_barcode1 of display_matching with any single quotes doubled.
        /// </summary>
        private string kanban_qr_data;

        /// <summary>
        /// Filled only by btnPrint_Click and sent on the printed label. It stays null until Print
        /// finds an item_master row.
        /// </summary>
        private string parts_name;

        /// <summary>
        /// Reused for SQL Server reads in step 3 and in Print. It is replaced by a new table before
        /// each query, so rows from an earlier query are never read again.
        /// </summary>
        private DataTable dataTable;

        public Form_Matching()
        {
            // Builds the controls and wires the Load, Closed, Click and TextChanged handlers.
            // btnConfirm and btnPrint start disabled.
            InitializeComponent();
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // When the primary screen is 240 pixels wide, the layout is handed to
            // resolution.ScreenSize.VGAtoQVGA. Other widths keep the designer's coordinates, which
            // are laid out for a 478-pixel-wide client area.
            if (Screen.PrimaryScreen.Bounds.Width == 240)
            {
                resolution.ScreenSize.VGAtoQVGA(this);
            }

            // The designer never sets these two properties, so they start at the Form default of
            // true. Flipping them here hides both boxes; a second Load on the same instance would
            // show them again.
            this.MaximizeBox = !this.MaximizeBox;
            this.MinimizeBox = !this.MinimizeBox;

            _FormInstance = this;

            // The scanner is subscribed on every Load, and each subscription is removed again by
            // name in btnMenu_Click or Form_Matching_Closed.
            btScanLib = BtScanLib.getInstance();
            btScanLib.OnScan += new ScanEventHandler(btScanLib_OnScan);
            btScanLib.Debug = true;
            btScanLib.Enable();

            // Makes the first scan after opening the form count as a parts tag.
            ScanStep = 0;
        }


        /// <summary>
        /// Entry point for every scan. Each scan is written to the transaction log first, then
        /// handled according to ScanStep. A rejected scan gives vibration and a buzzer, logs an
        /// ERROR row, shows a lock screen, raises the NG flag on display_control and refreshes the
        /// display. Apart from where noted, a rejected scan leaves ScanStep where it was so the
        /// operator can scan again.
        /// </summary>
        private void btScanLib_OnScan(string result)
        {
            // Scanner results can end in CR or LF. Step 1 compares the whole string with
            // verify_id, so a trailing line break would make a correct verify scan fail.
            result = result.Replace("\n", "").Replace("\r", "");

            logger.Log(string.Format("OnScan: result={0}, scanStep={1}", result, ScanStep));

            // logging
            TransactionLog log = new TransactionLog();
            // The runtime type name, "Form_Matching", tells this screen's rows apart from those of
            // other screens in the same log table.
            log.Screen_no = this.GetType().Name;
            // yyMMdd is the same format the schedule query matches shipping_date against.
            log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
            // The text boxes still hold whatever the last loaded schedule put there, so this row
            // shows the screen as it was before the scan was handled.
            log.Zalmerel_no = txtZalmerelPartNo.Text;
            log.Pridetix_no = txtPridetixNoPlan.Text;
            log.Customer = txtCustomerPartno.Text;
            log.Cust_code = lblCustCode.Text;
            log.Scan_result = result;
            log.Scan_step = ScanStep.ToString();
            log.Level = TransactionLog.LEVEL.INFO.ToString();
            log.Status = TransactionLog.STATUS.None.ToString();
            log.Remark = "";
            log.Resolve = "";

            // Runs before any check for every scan, whatever the step. A rejected scan therefore
            // leaves two rows: this INFO row and an ERROR row written later.
            SqliteDb.execute(log.getInsertSql().ToString());

            switch (ScanStep)
            {
                // Step 0: the scan must be a parts tag that matches an imported schedule row for
                // the shipping date currently chosen in the picker.
                case 0:

                    // The pattern is not anchored and needs three parts separated by whitespace.
                    // For the scan "AB12345-6 20 X1", the greedy {1,3} prefix takes "AB1", capture
                    // 1 is "2345-6", capture 3 is "20" and capture 5 is "X1". The code below reads
                    // index 0 as the part number, index 1 as the quantity and index 2 as the back
                    // number.
                    string regexPattern = "[a-zA-Z0-9]{1,3}([a-zA-Z0-9\\-]+)(\\s+(\\d+)(\\s+([a-zA-Z0-9\\-]+)))";

                    List<string> regexParse = Utils.regexPattern(result, regexPattern);

                    // Clears any message left from the previous scan before this one is judged.
                    lblPartsNotfound.Visible = false;
                    // The Count test comes first, so an empty result never reaches regexParse[1].
                    // A tag whose quantity is not all digits is rejected the same way as one that
                    // does not match at all.
                    if (regexParse.Count == 0 || !Utils.isDigit(regexParse[1]))
                    {
                        lblPartsNotfound.Visible = true;
                        lblPartsNotfound.Text = "Invalid parts tag!";

                        BtSysLib.vibrateOn(100, 1);
                        BtSysLib.buzzerOn(400, 1);

                        // Marks point 1 as NG on screen, in white on red.
                        lblStatus2.Text = "NG";
                        lblStatus2.BackColor = Color.Red;
                        lblStatus2.ForeColor = Color.White;

                        // logging
                        log = new TransactionLog();
                        log.Screen_no = this.GetType().Name;
                        log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                        log.Zalmerel_no = txtZalmerelPartNo.Text;
                        log.Pridetix_no = txtPridetixNoPlan.Text;
                        log.Customer = txtCustomerPartno.Text;
                        log.Cust_code = lblCustCode.Text;
                        log.Scan_result = result;
                        log.Scan_step = ScanStep.ToString();
                        log.Level = TransactionLog.LEVEL.ERROR.ToString();
                        log.Status = TransactionLog.STATUS.Error.ToString();
                        log.Remark = lblPartsNotfound.Text;
                        log.Resolve = "check QR code information and service part master list.";

                        SqliteDb.execute(log.getInsertSql().ToString());

                        // Shown with Show, not ShowDialog, so this handler carries on while the
                        // lock screen is open.
                        Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                        lockScreen.ShowDetail("Invalid parts tag!", "check QR code information and service part master list.");
                        lockScreen.Show();

                        try
                        {
                            // This UPDATE has no WHERE clause, so it sets the NG flag and texts on
                            // every display_control row.
                            string strsql = @"UPDATE display_control
                                    SET ng_flg=1, ng_title='Invalid parts tag!'
                                    , ng_desc='check QR code information and service part master list.'";

                            logger.Log(strsql);
                            // A SQL Server failure is only logged, and the operator still sees the
                            // local lock screen.
                            MsSql.getInstance().execute(strsql);
                        }
                        catch (Exception e)
                        {
                            logger.Log(e.Message + e.StackTrace);
                        }

                        // Tells the display server to reload so the NG state appears there.
                        // ScanStep stays 0.
                        refreshDisplay();
                    }
                    else
                    {
                        // Index 0 is the part number and index 2 the back number. Index 1, the
                        // quantity, is not used in step 0.
                        this.pridetix_no = regexParse[0];
                        this.back_no = regexParse[2];

                        // A new list is passed by ref each time so rows from an earlier lookup
                        // cannot stay in it.
                        Schedules = new List<string[]>();

                        // All three keys must match, so the shipping date has to be chosen in the
                        // picker before the tag is scanned. The order of the SELECT columns
                        // decides the Schedules indexes that step 1 reads.
                        string strsql = @"SELECT id 
                            , shipping_date
                            , customer
                            , cust_no
                            , zalmerel_no
                            , pridetix_no
                            , qty
                            , parts_read_qty
                            , label_read_qty
                            , status
                            , status1
                            , cust_code
                            , status2
                            , filename
                            , back_no
                            FROM schedule
                            WHERE pridetix_no = '" + pridetix_no + @"' 
                            AND back_no='" + back_no + @"'
                            AND shipping_date='" + dpShippingDate.Value.ToString("yyMMdd") + "'";

                        logger.Log(strsql);

                        SqliteDb.query(strsql, ref Schedules);

                        // No schedule for this part number, back number and date: reject, and stay
                        // on step 0.
                        if (Schedules.Count == 0)
                        {
                            BtSysLib.vibrateOn(100, 1);
                            BtSysLib.buzzerOn(400, 1);
                            BtSysLib.vibrateOn(100, 1);

                            // logging
                            log = new TransactionLog();
                            log.Screen_no = this.GetType().Name;
                            log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                            log.Zalmerel_no = txtZalmerelPartNo.Text;
                            log.Pridetix_no = txtPridetixNoPlan.Text;
                            log.Customer = txtCustomerPartno.Text;
                            log.Cust_code = lblCustCode.Text;
                            log.Scan_result = result;
                            log.Scan_step = ScanStep.ToString();
                            log.Level = TransactionLog.LEVEL.ERROR.ToString();
                            log.Status = TransactionLog.STATUS.Error.ToString();
                            log.Remark = "Parts not found!";
                            log.Resolve = "check customer order sheet & import data.";

                            SqliteDb.execute(log.getInsertSql().ToString());

                            Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                            lockScreen.ShowDetail("Parts not found!", "check customer order sheet & import data.");
                            lockScreen.Show();

                            try
                            {
                                strsql = @"UPDATE display_control
                                    SET ng_flg=1, ng_title='Parts not found!'
                                    , ng_desc='check customer order sheet & import data.'";

                                MsSql.getInstance().execute(strsql);
                            }
                            catch (Exception e)
                            {
                                logger.Log(e.Message + e.StackTrace);
                            }

                            refreshDisplay();

                            this.ScanStep = 0;
                        }
                        else
                        {
                            // The raw scan is kept only once a schedule is found, so a rejected
                            // tag cannot overwrite the value step 1 writes into display_matching.
                            this.kanban_qr_data = result;

                            // If several schedule rows match, only the first is used, here and
                            // again in step 1.
                            this.zalmerel_no = Schedules[0][4];

                            // insert display main
                            try
                            {
                                // Copies one item_master row, found by zalmerel part number and
                                // back number, into display_main with status 0. OUTPUT INSERTED.ID
                                // returns the new id. If the SELECT finds no row, nothing is
                                // inserted.
                                strsql = @"INSERT INTO display_main (zalmerel_part_code, zalmerel_part_number, pridetix_part_number, cust_code, cust_part_number, status) output INSERTED.ID
                                SELECT TOP 1 back_no, zalmerel_pn, pridetix_pn, cust_code, cust_pn, 0
                                FROM item_master
                                WHERE zalmerel_pn = '" + zalmerel_no + @"'
                                AND back_no = '" + back_no + "'";

                                logger.Log(strsql);
                                // The code treats a result of 0 as the sign that no row was
                                // inserted.
                                int ret = MsSql.getInstance().insert(strsql);
                                verify_id = string.Format("{0}", ret);
                                logger.Log("return id:" + verify_id);

                                // No item_master row: reject and return to step 0.
                                if (verify_id.Equals("0"))
                                {
                                    BtSysLib.vibrateOn(100, 1);
                                    BtSysLib.buzzerOn(400, 1);
                                    BtSysLib.vibrateOn(100, 1);

                                    // logging
                                    log = new TransactionLog();
                                    log.Screen_no = this.GetType().Name;
                                    log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                                    log.Zalmerel_no = txtZalmerelPartNo.Text;
                                    log.Pridetix_no = txtPridetixNoPlan.Text;
                                    log.Customer = txtCustomerPartno.Text;
                                    log.Cust_code = lblCustCode.Text;
                                    log.Scan_result = result;
                                    log.Scan_step = ScanStep.ToString();
                                    log.Level = TransactionLog.LEVEL.ERROR.ToString();
                                    log.Status = TransactionLog.STATUS.Error.ToString();
                                    log.Remark = "Item master not found!";
                                    log.Resolve = "check item master data.";

                                    SqliteDb.execute(log.getInsertSql().ToString());

                                    Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                                    lockScreen.ShowDetail("Item master not found!", "check item master data.");
                                    lockScreen.Show();

                                    try
                                    {
                                        strsql = @"UPDATE display_control
                                    SET ng_flg=1, ng_title='Item master not found!'
                                    , ng_desc='check item master data.'";

                                        MsSql.getInstance().execute(strsql);
                                    }
                                    catch (Exception e)
                                    {
                                        logger.Log(e.Message + e.StackTrace);
                                    }

                                    refreshDisplay();

                                    this.ScanStep = 0;
                                    // break leaves the switch, so refreshDisplay below and the
                                    // move to step 1 are skipped.
                                    break;
                                }
                                else
                                {
                                    // Puts the display into mode 1 and clears any earlier NG flag.
                                    // Like the NG updates, it has no WHERE clause.
                                    string strDisplaySql = @"UPDATE display_control
                                SET mode=1, ng_flg=0";
                                    logger.Log(strDisplaySql);

                                    MsSql.getInstance().execute(strDisplaySql);
                                }
                            }
                            catch (Exception e)
                            {
                                logger.Log(e.Message + e.StackTrace);
                                // After a database error the handler leaves without moving to step
                                // 1, so the operator has to scan the tag again. No lock screen is
                                // shown.
                                break;
                            }

                            refreshDisplay();

                            // From now on, only a scan equal to verify_id moves the check forward.
                            this.ScanStep = 1;
                        }
                    }



                    break;
                // Step 1: the operator scans the code for the new display_main id.
                case 1:
                    // An exact, case-sensitive match with the id string is required, for example
                    // "1234" for id 1234.
                    if (result.Equals(verify_id))
                    {
                        // Step 0 only moves to step 1 after finding at least one row, so this
                        // holds whenever Schedules comes from that step.
                        if (Schedules.Count > 0)
                        {

                            lblPartsNotfound.Visible = false;

                            schedule = new Schedule();
                            // id, qty, parts_read_qty and label_read_qty go through int.Parse, so
                            // these columns must hold integer text. Nothing in this method catches
                            // a FormatException.
                            schedule.Id = int.Parse(Schedules[0][0]);
                            schedule.Shipping_date = Schedules[0][1];
                            schedule.Customer = Schedules[0][2];
                            schedule.Cust_no = Schedules[0][3];
                            schedule.Zalmerel_no = Schedules[0][4];
                            schedule.Pridetix_no = Schedules[0][5];
                            schedule.Qty = int.Parse(Schedules[0][6]);
                            schedule.Parts_read_qty = int.Parse(Schedules[0][7]);
                            schedule.Label_read_qty = int.Parse(Schedules[0][8]);
                            schedule.Status = Schedules[0][9];
                            schedule.Status1 = Schedules[0][10];
                            schedule.Cust_code = Schedules[0][11];
                            schedule.Status2 = Schedules[0][12];
                            schedule.Filename = Schedules[0][13];
                            schedule.Back_no = Schedules[0][14];

                            // Only logs the date. The century is the first two digits of the
                            // current year, followed by the yy, MM and dd slices of the stored
                            // yyMMdd value.
                            logger.Log(string.Format("{0}/{1}/{2}", DateTime.Now.ToString("yyyy").Substring(0, 2) + schedule.Shipping_date.Substring(0, 2),
                                schedule.Shipping_date.Substring(2, 2),
                                schedule.Shipping_date.Substring(4, 2)));

                            txtZalmerelPartNo.Text = schedule.Zalmerel_no;
                            txtPridetixNoPlan.Text = schedule.Pridetix_no;
                            txtCustNoPlan.Text = schedule.Cust_no;
                            // Parts and labels are checked against the same planned quantity, so
                            // both plan boxes show schedule.Qty.
                            txtPridetixQtyPlan.Text = "" + schedule.Qty;
                            txtCustQtyPlan.Text = "" + schedule.Qty;
                            // A zero count is shown as an empty box. Every later use of these
                            // boxes treats empty as 0.
                            txtPridetixQtyAct.Text = schedule.Parts_read_qty == 0 ? "" : "" + schedule.Parts_read_qty;
                            // Setting this Text fires txtCustQtyAct_TextChanged right away
                            // whenever the text changes. A non-empty count can change ScanStep,
                            // the scanner state and a display_matching row before the switches
                            // below run, and that update goes to the id
                            // current_matching_display_id still holds, because the new row is
                            // added only further down.
                            txtCustQtyAct.Text = schedule.Label_read_qty == 0 ? "" : "" + schedule.Label_read_qty;
                            lblStatus1.Text = schedule.Status1;
                            lblStatus.Text = schedule.Status;
                            lblPartsNotfound.Visible = false;
                            txtCustomerPartno.Text = schedule.Customer;
                            lblCustCode.Text = schedule.Cust_code;
                            // Point 1 is shown as OK by default. The check sheet status below can
                            // turn it to NG.
                            lblStatus2.Text = "OK";
                            lblStatus2.BackColor = Color.Green;
                            lblStatus2.ForeColor = Color.White;

                            //check sheet
                            switch (schedule.Status2.ToLower())
                            {
                                case "ok":
                                    lblStatus2.BackColor = Color.Green;
                                    lblStatus2.ForeColor = Color.White;
                                    txtCustomerPartno.Text = schedule.Customer;
                                    lblCustCode.Text = schedule.Cust_code;
                                    ScanStep = 2;
                                    break;
                                case "ng":
                                    lblStatus2.Text = "NG";
                                    lblStatus2.BackColor = Color.Red;
                                    lblStatus2.ForeColor = Color.White;
                                    ScanStep = 0;
                                    break;
                            }

                            // PRIDETIX SCAN
                            switch (schedule.Status1.ToLower())
                            {
                                case "ok":
                                    lblStatus1.BackColor = Color.Green;
                                    lblStatus1.ForeColor = Color.White;
                                    txtPridetixNoAct.Text = txtPridetixNoPlan.Text;
                                    ScanStep = 2;
                                    break;
                                case "complete":
                                    lblStatus1.BackColor = Color.Green;
                                    lblStatus1.ForeColor = Color.White;
                                    txtPridetixNoAct.Text = txtPridetixNoPlan.Text;
                                    ScanStep = 3;
                                    break;
                                case "ng":
                                    lblStatus1.BackColor = Color.Red;
                                    lblStatus1.ForeColor = Color.White;
                                    ScanStep = 2;
                                    break;
                                default:
                                    ScanStep = 2;
                                    break;
                            }

                            // CUSTOMER SCAN
                            switch (schedule.Status.ToLower())
                            {
                                case "ok":
                                    lblStatus.BackColor = Color.Green;
                                    lblStatus.ForeColor = Color.White;
                                    txtCustNoAct.Text = txtCustNoPlan.Text;
                                    ScanStep = 3;
                                    break;
                                case "complete":
                                    lblStatus.BackColor = Color.Green;
                                    lblStatus.ForeColor = Color.White;
                                    txtCustNoAct.Text = txtCustNoPlan.Text;
                                    ScanStep = 4;
                                    btScanLib.Disable();
                                    break;
                                case "ng":
                                    lblStatus.BackColor = Color.Red;
                                    lblStatus.ForeColor = Color.White;
                                    ScanStep = 3;
                                    break;
                            }

                            // check sheet NG: the steps above must not go on
                            if (lblStatus2.Text.Equals("NG")) ScanStep = 0;

                            // Labels are next. Print is enabled, and serials for this customer
                            // part number and delivery date that have status 1 are set back to 0.
                            // Status 1 marks labels scanned in step 3 and not yet confirmed, so
                            // labels scanned in an unconfirmed session can be scanned again.
                            if (ScanStep == 3)
                            {
                                btnPrint.Enabled = true;

                                // reenqueue label no
                                try
                                {
                                    MsSql.getInstance().execute(@"UPDATE slip_serial SET status = 0 WHERE status=1 
                                        AND cust_no = '" + schedule.Cust_no + @"'
                                        AND delivery_date = '" + schedule.Shipping_date + @"'");
                                }
                                catch (Exception e)
                                {
                                    logger.Log(e.Message + e.StackTrace);
                                }
                            }
                        }

                        // This block runs even when the check sheet is NG, so a display_matching
                        // row is always added for the verified schedule.
                        try
                        {

                            // Switches the display to mode 2, the matching view, and clears the NG
                            // flag.
                            string strDisplaySql = @"UPDATE display_control
                                SET mode=2, ng_flg=0";
                            logger.Log(strDisplaySql);

                            MsSql.getInstance().execute(strDisplaySql);

                            // The package type, dimension and image come from item_master, found
                            // by zalmerel part number and back number. check_code and qr_barcode2
                            // are "CK" plus the customer part number. qr_barcode3 drops '-', '.'
                            // and '_', so "AB-12.3_4" becomes "AB1234". That is the same form step
                            // 3 compares against. The remaining quantities are plan minus counted;
                            // for Qty 100 with 40 parts read, kanban_remain_qty is 60.
                            string strsql = "INSERT INTO display_matching (" +
                                    @"
                                    job_name
                                    , check_code
                                    , zalmerel_part_no
                                    , pridetix_part_no
                                    , cust_part_no
                                    , cust_code
                                    , delivery_date
                                    , plan_qty
                                    , package_type
                                    , package_dimension
                                    , img_path
                                    , qr_barcode1
                                    , qr_barcode2
                                    , qr_barcode3
                                    , kanban_remain_qty
                                    , cust_label_remain_qty
                                    , kanban_status
                                    , check_sheet_status
                                    , cust_label_status
                                    , status
                                    )
                                    output INSERTED.ID
                                    SELECT 
                                    '" + schedule.Filename + @"'
                                    , 'CK" + schedule.Cust_no + @"'
                                    , '" + schedule.Zalmerel_no + @"'
                                    , '" + schedule.Pridetix_no + @"'
                                    , '" + schedule.Cust_no + @"'
                                    , '" + schedule.Cust_code + @"'
                                    , '" + schedule.Shipping_date + @"'
                                    , '" + schedule.Qty + @"'
                                    , package_type
                                    , package_dimension
                                    , img_path
                                    , '" + kanban_qr_data.Replace("'", "''") + @"'
                                    , 'CK" + schedule.Cust_no + @"'
                                    , '" + Regex.Replace(schedule.Cust_no, @"[\-\._]", "") + @"'
                                    , " + (schedule.Qty - schedule.Parts_read_qty) + @"
                                    , " + (schedule.Qty - (this.txtCustQtyAct.Text.Trim().Equals(string.Empty) ? 0 : int.Parse(this.txtCustQtyAct.Text))) + @"
                                    , '" + schedule.Status1 + @"'
                                    , '" + this.lblStatus2.Text + @"'
                                    , '" + schedule.Status + @"'
                                    , 0
                                    FROM item_master
                                    WHERE zalmerel_pn='" + schedule.Zalmerel_no + @"'
                                    AND back_no = '" + schedule.Back_no + @"'";
                            logger.Log(strsql);
                            // Every later display_matching update in this session targets the id
                            // returned here.
                            current_matching_display_id = MsSql.getInstance().insert(strsql);
                        }
                        catch (Exception e)
                        {
                            logger.Log(e.Message + e.StackTrace);
                        }

                        refreshDisplay();
                    }
                    else
                    {
                        // A wrong verify scan gives a beep and a modal message. ScanStep stays 1,
                        // so the operator can simply scan again.
                        BtSysLib.vibrateOn(100, 1);
                        BtSysLib.buzzerOn(400, 1);

                        System.Windows.Forms.MessageBox.Show("Invalid scan data, please try again later.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }

                    break;
                // Step 2: each parts tag must carry the schedule's part number, and the counts it
                // adds must stay within the plan.
                case 2:
                    // Same pattern as step 0, so indexes 0 and 1 again mean part number and
                    // quantity.
                    regexPattern = "[a-zA-Z0-9]{1,3}([a-zA-Z0-9\\-]+)(\\s+(\\d+)(\\s+([a-zA-Z0-9\\-]+)))";

                    regexParse = Utils.regexPattern(result, regexPattern);

                    // The scan does not fit the tag pattern at all. Point 2 turns NG, the step
                    // stays 2, and the next scan is read as a parts tag again.
                    if (regexParse.Count == 0)
                    {
                        lblPartsTagError.Visible = true;
                        lblPartsTagError.Text = "Parts tag not matched!";

                        BtSysLib.vibrateOn(100, 1);
                        BtSysLib.buzzerOn(400, 1);

                        lblStatus1.Text = "NG";
                        lblStatus1.BackColor = Color.Red;
                        lblStatus1.ForeColor = Color.White;

                        // logging
                        log = new TransactionLog();
                        log.Screen_no = this.GetType().Name;
                        log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                        log.Zalmerel_no = txtZalmerelPartNo.Text;
                        log.Pridetix_no = txtPridetixNoPlan.Text;
                        log.Customer = txtCustomerPartno.Text;
                        log.Cust_code = lblCustCode.Text;
                        log.Scan_result = result;
                        log.Scan_step = ScanStep.ToString();
                        log.Level = TransactionLog.LEVEL.ERROR.ToString();
                        log.Status = TransactionLog.STATUS.Error.ToString();
                        log.Remark = lblPartsTagError.Text;
                        log.Resolve = "check QR code information and service tag master list.";

                        SqliteDb.execute(log.getInsertSql().ToString());

                        Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                        lockScreen.ShowDetail("Parts tag not matched!", "check QR code information and service tag master list.");
                        lockScreen.Show();

                        try
                        {
                            // Sets the NG flag for the display, then writes the NG kanban status
                            // onto this session's display_matching row.
                            MsSql.getInstance().execute(@"UPDATE display_control
                                    SET ng_flg=1, ng_title='Parts tag not matched!'
                                    , ng_desc='check QR code information and service tag master list.'");

                            MsSql.getInstance().execute(@"UPDATE display_matching
                                    SET kanban_status ='" + lblStatus1.Text + @"'
                                    WHERE id=" + current_matching_display_id);
                        }
                        catch (Exception e)
                        {
                            logger.Log(e.Message + e.StackTrace);
                        }

                        refreshDisplay();
                    }
                    else
                    {
                        pridetix_no = regexParse[0];

                        // Exact, case-sensitive comparison of the part number on the tag with the
                        // one on the schedule.
                        if (!pridetix_no.Equals(schedule.Pridetix_no))
                        {
                            lblPartsTagError.Visible = true;
                            lblPartsTagError.Text = "Parts tag not matched!";

                            BtSysLib.vibrateOn(100, 1);
                            BtSysLib.buzzerOn(400, 1);

                            lblStatus1.Text = "NG";
                            lblStatus1.BackColor = Color.Red;
                            lblStatus1.ForeColor = Color.White;

                            // logging
                            log = new TransactionLog();
                            log.Screen_no = this.GetType().Name;
                            log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                            log.Zalmerel_no = txtZalmerelPartNo.Text;
                            log.Pridetix_no = txtPridetixNoPlan.Text;
                            log.Customer = txtCustomerPartno.Text;
                            log.Cust_code = lblCustCode.Text;
                            log.Scan_result = result;
                            log.Scan_step = ScanStep.ToString();
                            log.Level = TransactionLog.LEVEL.ERROR.ToString();
                            log.Status = TransactionLog.STATUS.Error.ToString();
                            log.Remark = lblPartsTagError.Text;
                            log.Resolve = "check QR code information and service tag master list.";

                            SqliteDb.execute(log.getInsertSql().ToString());

                            Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                            lockScreen.ShowDetail("Parts tag not matched!", "check QR code information and service tag master list.");
                            lockScreen.Show();

                            try
                            {
                                MsSql.getInstance().execute(@"UPDATE display_control
                                        SET ng_flg=1, ng_title='Parts tag not matched!'
                                        , ng_desc='check QR code information and service tag master list.'");

                                MsSql.getInstance().execute(@"UPDATE display_matching
                                        SET kanban_status ='" + lblStatus1.Text + @"'
                                        WHERE id=" + current_matching_display_id);
                            }
                            catch (Exception e)
                            {
                                logger.Log(e.Message + e.StackTrace);
                            }

                            refreshDisplay();
                        }
                        else
                        {
                            this.txtPridetixNoAct.Text = pridetix_no;
                            // Puts the zalmerel part number from step 0 back into the hidden box.
                            // The log rows and the next steps read it from there.
                            this.txtZalmerelPartNo.Text = zalmerel_no;

                            // Adds the quantity on this tag to the count so far, with an empty box
                            // counting as 0. If the box shows "30" and the tag carries 20,
                            // totalChecked is 50.
                            int totalChecked = (this.txtPridetixQtyAct.Text.Equals(string.Empty) ? 0 : int.Parse(this.txtPridetixQtyAct.Text)) + int.Parse(regexParse[1]);

                            // The plan is the upper limit. With plan 40 and total 50, the tag is
                            // rejected with "50 is exceed plan QTY!" and the box keeps 30, so the
                            // same box can be scanned again once the problem is cleared.
                            if (totalChecked > int.Parse(txtPridetixQtyPlan.Text))
                            {
                                lblPartsTagError.Visible = true;
                                lblPartsTagError.Text = string.Format("{0} is exceed plan QTY!", totalChecked);

                                BtSysLib.vibrateOn(100, 1);
                                BtSysLib.buzzerOn(400, 1);

                                lblStatus1.Text = "NG";
                                lblStatus1.BackColor = Color.Red;
                                lblStatus1.ForeColor = Color.White;

                                // logging
                                log = new TransactionLog();
                                log.Screen_no = this.GetType().Name;
                                log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                                log.Zalmerel_no = txtZalmerelPartNo.Text;
                                log.Pridetix_no = txtPridetixNoPlan.Text;
                                log.Customer = txtCustomerPartno.Text;
                                log.Cust_code = lblCustCode.Text;
                                log.Scan_result = result;
                                log.Scan_step = ScanStep.ToString();
                                log.Level = TransactionLog.LEVEL.ERROR.ToString();
                                log.Status = TransactionLog.STATUS.Error.ToString();
                                log.Remark = lblPartsTagError.Text;
                                log.Resolve = "check customer order sheet & import data.";

                                SqliteDb.execute(log.getInsertSql().ToString());

                                Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                                lockScreen.ShowDetail(lblPartsTagError.Text, "check customer order sheet & import data.");
                                lockScreen.Show();

                                try
                                {
                                    MsSql.getInstance().execute(@"UPDATE display_control
                                        SET ng_flg=1, ng_title='" + lblPartsTagError.Text + "'" + @"
                                        , ng_desc='check customer order sheet & import data.'");

                                    MsSql.getInstance().execute(@"UPDATE display_matching
                                        SET kanban_status ='" + lblStatus1.Text + @"'
                                        WHERE id=" + current_matching_display_id);
                                }
                                catch (Exception e)
                                {
                                    logger.Log(e.Message + e.StackTrace);
                                }

                                refreshDisplay();
                            }
                            else
                            {
                                lblPartsTagError.Visible = false;

                                // The new count is stored only after the tag has passed the plan
                                // check.
                                this.txtPridetixQtyAct.Text = totalChecked + "";

                                // Below plan, point 2 shows OK. At exactly plan, for example 50 of
                                // 50, it shows Complete, Print is enabled and the step moves to 3
                                // for customer labels.
                                if (int.Parse(txtPridetixQtyAct.Text) < int.Parse(txtPridetixQtyPlan.Text))
                                {
                                    lblStatus1.Text = "OK";
                                    lblStatus1.BackColor = Color.Green;
                                    lblStatus1.ForeColor = Color.White;
                                }
                                else
                                {
                                    lblStatus1.Text = "Complete";
                                    lblStatus1.BackColor = Color.Green;
                                    lblStatus1.ForeColor = Color.White;

                                    btnPrint.Enabled = true;

                                    ScanStep++;
                                }

                                try
                                {
                                    // The remaining quantity is schedule.Qty minus the new total.
                                    // The plan box was filled from the same schedule.Qty in step
                                    // 1.
                                    string strsql = @"UPDATE display_matching
                                    SET kanban_remain_qty=" + (schedule.Qty - totalChecked) + @"
                                    , kanban_status ='" + lblStatus1.Text + @"'
                                    WHERE id=" + current_matching_display_id;
                                    logger.Log(strsql);
                                    MsSql.getInstance().execute(strsql);
                                }
                                catch (Exception e)
                                {
                                    logger.Log(e.Message + e.StackTrace);
                                }

                                refreshDisplay();

                                // Confirm is enabled after any accepted tag, so a partial count
                                // can be saved.
                                btnConfirm.Enabled = true;
                            }
                        }
                    }

                    break;
                // Step 3: each customer label must carry the schedule's customer part number and,
                // if it has one, a slip serial that is known and free.
                case 3:

                    // Loaded once per session. If the query finds no row, or the value cannot be
                    // cast to int (that error is logged), packing_size stays 0 and the query runs
                    // again on the next label.
                    if (packing_size == 0)
                    {
                        dataTable = new DataTable();
                        try
                        {
                            string strsql = @"SELECT packing_size 
                                    FROM item_master
                                   WHERE cust_pn = '" + schedule.Cust_no + "'";

                            logger.Log(strsql);
                            MsSql.getInstance().query(strsql, ref dataTable);

                            if (dataTable.Rows.Count > 0)
                            {
                                packing_size = (int)dataTable.Rows[0][0];
                            }
                        }
                        catch (Exception e)
                        {
                            logger.Log(e.Message + e.StackTrace);
                        }
                    }

                    // Matches runs of letters, digits, '-', '.' and '_' that are followed by
                    // whitespace or the end of the text. The code below treats a result of two
                    // entries as a label without a serial and otherwise reads the serial at index
                    // 2.
                    regexPattern = @"([a-zA-Z0-9\-\._]+)(\s+|$)";

                    regexParse = Utils.regexPattern(result, regexPattern);

                    // The label does not fit the pattern: point 3 turns NG and the step stays 3.
                    if (regexParse.Count == 0)
                    {
                        BtSysLib.vibrateOn(100, 1);
                        BtSysLib.buzzerOn(400, 1);

                        lblStatus.Text = "NG";
                        lblStatus.BackColor = Color.Red;
                        lblStatus.ForeColor = Color.White;

                        // logging
                        log = new TransactionLog();
                        log.Screen_no = this.GetType().Name;
                        log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                        log.Zalmerel_no = txtZalmerelPartNo.Text;
                        log.Pridetix_no = txtPridetixNoPlan.Text;
                        log.Customer = txtCustomerPartno.Text;
                        log.Cust_code = lblCustCode.Text;
                        log.Scan_result = result;
                        log.Scan_step = ScanStep.ToString();
                        log.Level = TransactionLog.LEVEL.ERROR.ToString();
                        log.Status = TransactionLog.STATUS.Error.ToString();
                        log.Remark = "Customer parts number not matched!";
                        log.Resolve = "check customer order sheet & import data.";

                        SqliteDb.execute(log.getInsertSql().ToString());

                        Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                        lockScreen.ShowDetail("Customer parts number not matched!", "check customer order sheet & import data.");
                        lockScreen.Show();

                        try
                        {
                            MsSql.getInstance().execute(@"UPDATE display_control
                                        SET ng_flg=1, ng_title='Customer parts number not matched!'
                                        , ng_desc='check customer order sheet & import data.'");

                            MsSql.getInstance().execute(@"UPDATE display_matching
                                    SET cust_label_status ='" + lblStatus.Text + @"'
                                    WHERE id=" + current_matching_display_id);
                        }
                        catch (Exception e)
                        {
                            logger.Log(e.Message + e.StackTrace);
                        }

                        refreshDisplay();
                    }
                    else
                    {


                        // validate customer no
                        string str_cust_no = Regex.Replace(regexParse[0], @"[\-\._]", "");
                        // Both sides lose '-', '.' and '_' before the comparison, so "AB-12.3" on
                        // the label matches "AB123" on the schedule.
                        string str_schedule_cust_no = Regex.Replace(schedule.Cust_no, @"[\-\._]", "");

                    if (!str_cust_no.Equals(str_schedule_cust_no))
                        {
                            BtSysLib.vibrateOn(100, 1);
                            BtSysLib.buzzerOn(400, 1);

                            lblStatus.Text = "NG";
                            lblStatus.BackColor = Color.Red;
                            lblStatus.ForeColor = Color.White;

                            // logging
                            log = new TransactionLog();
                            log.Screen_no = this.GetType().Name;
                            log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                            log.Zalmerel_no = txtZalmerelPartNo.Text;
                            log.Pridetix_no = txtPridetixNoPlan.Text;
                            log.Customer = txtCustomerPartno.Text;
                            log.Cust_code = lblCustCode.Text;
                            log.Scan_result = result;
                            log.Scan_step = ScanStep.ToString();
                            log.Level = TransactionLog.LEVEL.ERROR.ToString();
                            log.Status = TransactionLog.STATUS.Error.ToString();
                            log.Remark = "Customer parts number not matched!";
                            log.Resolve = "check customer order sheet & import data.";

                            SqliteDb.execute(log.getInsertSql().ToString());

                            Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                            lockScreen.ShowDetail("Customer parts number not matched!", "check customer order sheet & import data.");
                            lockScreen.Show();
                            try
                            {
                                MsSql.getInstance().execute(@"UPDATE display_control
                                        SET ng_flg=1, ng_title='Customer parts number not matched!'
                                        , ng_desc='check customer order sheet & import data.'");

                                MsSql.getInstance().execute(@"UPDATE display_matching
                                    SET cust_label_status ='" + lblStatus.Text + @"'
                                    WHERE id=" + current_matching_display_id);
                            }
                            catch (Exception e)
                            {
                                logger.Log(e.Message + e.StackTrace);
                            }

                            refreshDisplay();
                        }
                        else
                        {
                            // show cust no
                            this.txtCustNoAct.Text = str_cust_no;

                            // serial = 1 size used one label
                            if (regexParse.Count == 2)
                            {
                                // A label without a serial counts as one piece. The value replaces
                                // any packing size loaded above, and since that is reloaded only
                                // while the field is 0, later labels in this session also count 1
                                // until Print or form_Reset changes it.
                                packing_size = 1;
                            }
                            else
                            {
                                // validate label serial no
                                dataTable = new DataTable();
                                try
                                {
                                    // A serial that is not numeric throws here. The catch below
                                    // only logs it and returns, so no NG is shown and the count
                                    // does not change.
                                    long serialNo = long.Parse(regexParse[2]);
                                    string strsql = @"SELECT status 
                                    FROM slip_serial
                                   WHERE serial_no = " + serialNo;

                                    logger.Log(strsql);
                                    MsSql.getInstance().query(strsql, ref dataTable);

                                    // An unknown serial is rejected. return leaves the handler
                                    // before the count and the status-1 update.
                                    if (dataTable.Rows.Count == 0)
                                    {
                                        BtSysLib.vibrateOn(100, 1);
                                        BtSysLib.buzzerOn(400, 1);

                                        lblStatus.Text = "NG";
                                        lblStatus.BackColor = Color.Red;
                                        lblStatus.ForeColor = Color.White;

                                        // logging
                                        log = new TransactionLog();
                                        log.Screen_no = this.GetType().Name;
                                        log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                                        log.Zalmerel_no = txtZalmerelPartNo.Text;
                                        log.Pridetix_no = txtPridetixNoPlan.Text;
                                        log.Customer = txtCustomerPartno.Text;
                                        log.Cust_code = lblCustCode.Text;
                                        log.Scan_result = result;
                                        log.Scan_step = ScanStep.ToString();
                                        log.Level = TransactionLog.LEVEL.ERROR.ToString();
                                        log.Status = TransactionLog.STATUS.Error.ToString();
                                        log.Remark = "Slip serial number not found!";
                                        log.Resolve = "check customer label slip code.";

                                        SqliteDb.execute(log.getInsertSql().ToString());

                                        Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                                        lockScreen.ShowDetail("Slip serial number not found!", "check customer label slip code.");
                                        lockScreen.Show();
                                        try
                                        {
                                            MsSql.getInstance().execute(@"UPDATE display_control
                                        SET ng_flg=1, ng_title='Slip serial number not found!'
                                        , ng_desc='check customer label slip code.'");

                                            MsSql.getInstance().execute(@"UPDATE display_matching
                                    SET cust_label_status ='" + lblStatus.Text + @"'
                                    WHERE id=" + current_matching_display_id);
                                        }
                                        catch (Exception e)
                                        {
                                            logger.Log(e.Message + e.StackTrace);
                                        }

                                        refreshDisplay();

                                        return;
                                    }

                                    // Only status 0 is accepted. In this class, 1 marks a label
                                    // already scanned but not yet confirmed, and 2 marks one saved
                                    // by Confirm. The column must come back as an int for this
                                    // cast to work.
                                    if ((int)dataTable.Rows[0][0] != 0)
                                    {
                                        BtSysLib.vibrateOn(100, 1);
                                        BtSysLib.buzzerOn(400, 1);

                                        lblStatus.Text = "NG";
                                        lblStatus.BackColor = Color.Red;
                                        lblStatus.ForeColor = Color.White;

                                        // logging
                                        log = new TransactionLog();
                                        log.Screen_no = this.GetType().Name;
                                        log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                                        log.Zalmerel_no = txtZalmerelPartNo.Text;
                                        log.Pridetix_no = txtPridetixNoPlan.Text;
                                        log.Customer = txtCustomerPartno.Text;
                                        log.Cust_code = lblCustCode.Text;
                                        log.Scan_result = result;
                                        log.Scan_step = ScanStep.ToString();
                                        log.Level = TransactionLog.LEVEL.ERROR.ToString();
                                        log.Status = TransactionLog.STATUS.Error.ToString();
                                        log.Remark = "Slip serial number has been used!";
                                        log.Resolve = "check customer label slip code.";

                                        SqliteDb.execute(log.getInsertSql().ToString());

                                        Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                                        lockScreen.ShowDetail("Slip serial number has been used!", "check customer label slip code.");
                                        lockScreen.Show();
                                        try
                                        {
                                            MsSql.getInstance().execute(@"UPDATE display_control
                                        SET ng_flg=1, ng_title='Slip serial number has been used!'
                                        , ng_desc='check customer label slip code.'");

                                            MsSql.getInstance().execute(@"UPDATE display_matching
                                    SET cust_label_status ='" + lblStatus.Text + @"'
                                    WHERE id=" + current_matching_display_id);
                                        }
                                        catch (Exception e)
                                        {
                                            logger.Log(e.Message + e.StackTrace);
                                        }

                                        refreshDisplay();

                                        return;
                                    }
                                }
                                catch (Exception e)
                                {
                                    logger.Log(e.Message + e.StackTrace);
                                    return;
                                }

                                // update tag status
                                try
                                {
                                    // Marks the serial as scanned so the same label is refused if
                                    // scanned again. Confirm turns 1 into 2, and step 1 turns
                                    // leftover 1s back into 0 for the same customer part number
                                    // and date.
                                    MsSql.getInstance().execute("UPDATE slip_serial SET status = 1 WHERE serial_no = " + long.Parse(regexParse[2]));
                                }
                                catch (Exception e)
                                {
                                    logger.Log(e.Message + e.StackTrace);
                                }
                            }

                            // Adds one label's packing size to the current label count, with an
                            // empty box counting as 0. From "20" with a packing size of 10 the
                            // total is 30.
                            int totalChecked = (this.txtCustQtyAct.Text.Equals(string.Empty) ? 0 : int.Parse(this.txtCustQtyAct.Text)) + packing_size;


                            // The serial was already set to status 1 above, so a label refused
                            // here stays marked until Confirm or a later step 1 for the same part
                            // and date.
                            if (totalChecked > int.Parse(txtCustQtyPlan.Text))
                            {
                                lblCustError.Visible = true;
                                lblCustError.Text = string.Format("{0} is exceed plan QTY!", totalChecked);

                                BtSysLib.vibrateOn(100, 1);
                                BtSysLib.buzzerOn(400, 1);

                                lblStatus.Text = "NG";
                                lblStatus.BackColor = Color.Red;
                                lblStatus.ForeColor = Color.White;

                                // logging
                                log = new TransactionLog();
                                log.Screen_no = this.GetType().Name;
                                log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                                log.Zalmerel_no = txtZalmerelPartNo.Text;
                                log.Pridetix_no = txtPridetixNoPlan.Text;
                                log.Customer = txtCustomerPartno.Text;
                                log.Cust_code = lblCustCode.Text;
                                log.Scan_result = result;
                                log.Scan_step = ScanStep.ToString();
                                log.Level = TransactionLog.LEVEL.ERROR.ToString();
                                log.Status = TransactionLog.STATUS.Error.ToString();
                                log.Remark = lblCustError.Text;
                                log.Resolve = "check customer order sheet & import data.";

                                SqliteDb.execute(log.getInsertSql().ToString());

                                Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                                lockScreen.ShowDetail(this.lblCustError.Text, "check customer order sheet & import data.");
                                lockScreen.Show();

                                try
                                {
                                    MsSql.getInstance().execute(@"UPDATE display_control
                                        SET ng_flg=1, ng_title='" + lblCustError.Text + "'" + @"
                                        , ng_desc='check customer order sheet & import data.'");

                                    MsSql.getInstance().execute(@"UPDATE display_matching
                                    SET cust_label_status ='" + lblStatus.Text + @"'
                                    WHERE id=" + current_matching_display_id);
                                }
                                catch (Exception e)
                                {
                                    logger.Log(e.Message + e.StackTrace);
                                }

                                refreshDisplay();
                            }
                            else
                            {
                                // Setting this Text fires txtCustQtyAct_TextChanged. That handler
                                // sets the OK or Complete status, ScanStep and the scanner state,
                                // and updates display_matching, so none of that happens in this
                                // method.
                                this.txtCustQtyAct.Text = "" + totalChecked;

                                btnConfirm.Enabled = true;

                                // A string comparison of the two boxes. Both hold plain integer
                                // text, so "50" equals "50" exactly when the counts match. A
                                // SUCCESS row is then added to the log.
                                if (this.txtCustQtyAct.Text.Equals(this.txtCustQtyPlan.Text))
                                {
                                    btnConfirm.BackColor = Color.SteelBlue;

                                    // logging
                                    log = new TransactionLog();
                                    log.Screen_no = this.GetType().Name;
                                    log.Shipping_date = dpShippingDate.Value.ToString("yyMMdd");
                                    log.Zalmerel_no = txtZalmerelPartNo.Text;
                                    log.Pridetix_no = txtPridetixNoPlan.Text;
                                    log.Customer = txtCustomerPartno.Text;
                                    log.Cust_code = lblCustCode.Text;
                                    log.Scan_result = result;
                                    log.Scan_step = ScanStep.ToString();
                                    log.Level = TransactionLog.LEVEL.INFO.ToString();
                                    log.Status = TransactionLog.STATUS.Success.ToString();
                                    log.Remark = "";
                                    log.Resolve = "";

                                    SqliteDb.execute(log.getInsertSql().ToString());
                                }
                            }
                        }
                    }

                    break;
                // Step 4 is reached with the scanner disabled, so this double beep sounds only if
                // a scan still comes through.
                case 4:
                    BtSysLib.buzzerOn(100, 1);
                    // Thread.Sleep blocks the UI thread for 200 ms so the two beeps are heard
                    // separately.
                    Thread.Sleep(200);
                    BtSysLib.buzzerOn(100, 1);
                    break;
            }
        }

        /// <summary>
        /// Runs on every change to the label count box, including changes made in code from step 1,
        /// step 3 and form_Reset. It decides the label status and, for steps 3 and 4, the next scan
        /// step from the count in the box.
        /// </summary>
        private void txtCustQtyAct_TextChanged(object sender, EventArgs e)
        {
            // only numeric
            string regexPattern = @"^(\d+)$";
            // Only digit-only text goes on. Empty text returns here, so the clearing done by
            // form_Reset never reaches schedule.Qty, even though schedule is already null by then.
            List<string> regexParse = Utils.regexPattern(txtCustQtyAct.Text, regexPattern);

            if (regexParse.Count == 0)
                return;

            lblCustError.Visible = false;

            // Below plan, more labels are expected: the status is OK, the step is 3, and the
            // scanner is enabled again in case an earlier step 4 disabled it.
            if (int.Parse(txtCustQtyAct.Text) < int.Parse(txtCustQtyPlan.Text))
            {
                lblStatus.Text = "OK";
                lblStatus.BackColor = Color.Green;
                lblStatus.ForeColor = Color.White;

                ScanStep = 3;

                btScanLib.Enable();
            }
            else
            {
                // Exactly at plan, the status is Complete, the step is 4, the operator hears a
                // double beep and the scanner is disabled. A count above plan changes neither the
                // status nor the step.
                if (txtCustQtyAct.Text.Equals(txtCustQtyPlan.Text))
                {
                    lblStatus.Text = "Complete";
                    lblStatus.BackColor = Color.Green;
                    lblStatus.ForeColor = Color.White;

                    ScanStep = 4;

                    BtSysLib.buzzerOn(100, 1);
                    Thread.Sleep(200);
                    BtSysLib.buzzerOn(100, 1);

                    btScanLib.Disable();
                }
            }

            // update display matching - cust label remain qty, cust label status
            try
            {
                // Remaining labels are plan minus the box: Qty 60 with 45 in the box leaves 15.
                MsSql.getInstance().execute(@"UPDATE display_matching
                                    SET cust_label_remain_qty=" + (schedule.Qty - int.Parse(txtCustQtyAct.Text)) + @"
                                    , cust_label_status ='" + lblStatus.Text + @"'
                                    WHERE id=" + current_matching_display_id);
            }
            catch (Exception ex)
            {
                logger.Log(ex.Message + ex.StackTrace);
            }
            refreshDisplay();
        }

        private void btnMenu_Click(object sender, EventArgs e)
        {
            // Delegates are equal when target and method match, so this new delegate removes the
            // one added in Form_Load. Removing it again in Form_Matching_Closed, which Close
            // raises, then changes nothing.
            btScanLib.OnScan -= new ScanEventHandler(btScanLib_OnScan);
            btScanLib.Disable();

            // Shows the menu form already held by Form_Menu before closing this one.
            Form_Menu._Form_MenuInstance.Show();
            this.Close();
        }


        /// <summary>
        /// Clears the schedule state and the boxes, ready for the next part after Confirm.
        /// lblStatus2, btnPrint, the two error labels and current_matching_display_id are left as
        /// they are.
        /// </summary>
        private void form_Reset()
        {
            ScanStep = 0;
            packing_size = 0;
            Schedules = null;
            // schedule is set to null before txtCustQtyAct is cleared. The empty text stops the
            // TextChanged handler before it reads schedule.Qty.
            schedule = null;

            txtCustomerPartno.Text = "";
            txtZalmerelPartNo.Text = "";
            txtPridetixNoPlan.Text = "";
            txtPridetixNoAct.Text = "";
            txtPridetixQtyPlan.Text = "";
            txtPridetixQtyAct.Text = "";
            txtCustNoPlan.Text = "";
            txtCustNoAct.Text = "";
            txtCustQtyPlan.Text = "";
            txtCustQtyAct.Text = "";
            lblPartsNotfound.Visible = false;
            lblStatus.Text = "";
            lblStatus.BackColor = Color.LightGray;
            lblStatus1.Text = "";
            lblStatus1.BackColor = Color.LightGray;
            lblCustCode.Text = "";

            this.btnConfirm.Enabled = false;
            this.btnConfirm.BackColor = Color.Silver;

            // Step 4 disables scanning, so it has to be enabled again for the next tag.
            btScanLib.Enable();
        }

        private void Form_Matching_Closed(object sender, EventArgs e)
        {
            // Removes the scan subscription and disposes the form. The scanner itself is disabled
            // only on the Main Menu path.
            btScanLib.OnScan -= new ScanEventHandler(btScanLib_OnScan);
            Dispose();
        }

        /// <summary>
        /// Saves the on-screen counts and the three point statuses into the local SQLite schedule
        /// row. Empty count boxes are saved as 0, the update date and time use yyMMdd and HHmmss,
        /// and the user name comes from the login form.
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            string strsql = @"
                    UPDATE schedule
                    SET parts_read_qty = {0}
                    , status1 = '{1}'
                    , label_read_qty = {2}
                    , status = '{3}'
                    , update_date = '{4}'
                    , update_time = '{5}'
                    , update_by = '{6}'
                    , status2 = '{7}'
                    WHERE id={8}
                    ";


            strsql = string.Format(strsql,
                txtPridetixQtyAct.Text.Equals(string.Empty) ? "0" : txtPridetixQtyAct.Text,
                lblStatus1.Text,
                txtCustQtyAct.Text.Equals(string.Empty) ? "0" : txtCustQtyAct.Text,
                lblStatus.Text,
                DateTime.Now.ToString("yyMMdd"),
                DateTime.Now.ToString("HHmmss"),
                Form_Login._Form_LoginInstance.userName,
                this.lblStatus2.Text,
                schedule.Id);

            logger.Log(strsql);

            // This SQLite write is not inside a try, so a failure here leaves the handler before
            // the slip serials are marked and the form is reset.
            SqliteDb.execute(strsql);

            // update label as used label
            strsql = "UPDATE slip_serial SET status=2 WHERE cust_no='" + schedule.Cust_no + "' AND delivery_date='" + schedule.Shipping_date + "' AND status=1";

            try
            {
                // Serials scanned for this customer part number and delivery date move from status
                // 1 to 2, so later sessions refuse them and step 1 no longer resets them.
                MsSql.getInstance().execute(strsql);
            }
            catch (Exception ex)
            {
                logger.Log(ex.Message + ex.StackTrace);

            }

            // The Success dialog is shown only when both the parts and the label points are
            // Complete, whatever their case. Any partial save gets the plain message instead.
            if (lblStatus.Text.ToLower().Equals("complete") && lblStatus1.Text.ToLower().Equals("complete"))
            {
                Form form = new Success();
                form.ShowDialog();
            }
            else
            {
                MessageBox.Show("Data saved.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }

            // Runs after either dialog has been closed, so the form is ready for the next parts
            // tag.
            form_Reset();
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Stays 0 if no serial is created.
            int label_serial = 0;

            if (this.schedule != null)
            {
                dataTable = new DataTable();
                try
                {
                    // Loads the packing size and part name for the customer part number. The
                    // packing size loaded here replaces the one step 3 adds for each label.
                    string strsql = @"SELECT packing_size, parts_name
                                    FROM item_master
                                   WHERE cust_pn = '" + schedule.Cust_no + "'";

                    logger.Log(strsql);
                    MsSql.getInstance().query(strsql, ref dataTable);

                    if (dataTable.Rows.Count > 0)
                    {
                        packing_size = (int)dataTable.Rows[0][0];
                        parts_name = (string)dataTable.Rows[0][1];
                    }
                    else
                    {
                        // Without an item_master row, nothing is printed: the lock screen is
                        // shown, the display NG flag is set, and the method returns.
                        logger.Log("Item master not found[" + schedule.Cust_no + "]");
                        Form_ErrorLockScreen lockScreen = new Form_ErrorLockScreen();
                        lockScreen.ShowDetail("Item master data not found[" + schedule.Cust_no + "]", "check item master data.");
                        lockScreen.Show();
                        try
                        {
                            MsSql.getInstance().execute(@"UPDATE display_control
                                        SET ng_flg=1, ng_title='Item master data not found[" + schedule.Cust_no + @"]'
                                        , ng_desc='check item master data.'");
                        }
                        catch (Exception ex)
                        {
                            logger.Log(ex.Message + ex.StackTrace);
                        }

                        refreshDisplay();

                        return;
                    }

                }
                catch (Exception ex)
                {
                    logger.Log(ex.Message + ex.StackTrace);
                    return;
                }

                // create unique label serial
                try
                {
                    // Creates a new slip_serial row for this customer part number and delivery
                    // date. OUTPUT INSERTED.serial_no returns its number, which goes on the label.
                    // Any failure here stops the print.
                    string strsql = @"INSERT INTO slip_serial (cust_no, delivery_date, create_user_id) output INSERTED.serial_no 
                        VALUES ('" + schedule.Cust_no + "', '" + schedule.Shipping_date + "', '" + Form_Login._Form_LoginInstance.userName + "')";
                    logger.Log(strsql);
                    label_serial = MsSql.getInstance().insert(strsql);
                }
                catch (Exception ex)
                {
                    logger.Log(ex.Message + ex.StackTrace);
                    return;
                }
            }

            // Print before step 1 has loaded a schedule sends nothing.
            if (this.schedule == null)
            {
                return;
            }

            // DeliveryDate turns the stored yyMMdd into dd/MM/20yy, with a fixed "20" century. The
            // log line in step 1 takes the century from the current year instead. Qty is one
            // label's packing size, not the planned quantity.
            ModelPrintLabel printData = new ModelPrintLabel
            {
                CustCode = this.schedule.Cust_code,
                PartsName = this.parts_name,
                CustPartNo = this.schedule.Cust_no,
                ZalmerelPartNo = this.schedule.Zalmerel_no,
                PridetixPartNo = this.schedule.Pridetix_no,
                BackNo = this.schedule.Back_no,
                ModelNo = "",
                DeliveryDate = this.schedule.Shipping_date.Substring(4) + "/" +
                    this.schedule.Shipping_date.Substring(2, 2) + "/20" +
                    this.schedule.Shipping_date.Substring(0, 2),
                Qty = packing_size +"",
                LabelSerial = label_serial +"",
                PortNo = Form_Login._Form_LoginInstance.Settings[2][2],
                ServerIP = Form_Login._Form_LoginInstance.Settings[2][1]
            };

            SocketUtil socketUtil = new SocketUtil();
            // Sends the label data to the print server at the address and port set above.
            socketUtil.Send(printData);
        }

        /// <summary>
        /// Sends an empty ModelDisplayMain to the display server found in row 3 of the login form's
        /// Settings. Every step calls it after changing display tables so the display reloads. It
        /// is static so any screen can call it without this form, and send failures are only
        /// logged.
        /// </summary>
        public static void refreshDisplay()
        {
            try
            {
                ModelDisplayMain displayMain = new ModelDisplayMain
                {
                    ZalmerelPartsCode = "",
                    ZalmerelPartsNo = "",
                    CustPartsNo = "",
                    Customer = "",
                    PortNo = Form_Login._Form_LoginInstance.Settings[3][2],
                    ServerIP = Form_Login._Form_LoginInstance.Settings[3][1]
                };

                SocketUtil socketUtil = new SocketUtil();
                socketUtil.Send(displayMain);
            }
            catch (Exception e)
            {
                logger.Log(e.Message + e.StackTrace);
            }
        }
    }
}
