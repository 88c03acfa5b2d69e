/*
 * Runs the data-sync screen of a handheld terminal, moving Schedule and TransactionLog data
 * between a local SQLite database and a PC over a USB cradle. On Load it reads a terminal
 * parameter, switches off the terminal's own scanning and subscribes btScanLib_OnScan to
 * BtScanLib, so scanned text can be parsed into Schedule rows that are inserted, updated or
 * deleted. "Import from PC" opens USB and starts a listener. "Export to PC" writes report CSVs
 * into the export directory and uploads every CSV found there. "Main Menu" unsubscribes the scan
 * handler, imports any CSVs waiting in the import directory into Schedule, then returns to the
 * menu form. Directory paths, the database file and the user name all come from
 * Form_Login._Form_LoginInstance, and each database operation opens the database itself through
 * SqliteDb.openDB.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using SCAN.lib;
using Bt.ScanLib;

namespace SCAN
{
    public partial class Form_DS : Form
    {
        /// <summary>
        /// Set in Form_DS_Load. setButtonUI calls Update through this field, so Load must assign it
        /// before setButtonUI first runs.
        /// </summary>
        public static Form_DS _FormInstance;
        /// <summary>
        /// Directory of the assembly's first module, with no trailing separator. btnDs1_Click
        /// appends "\\KPListen.txt" to it.
        /// </summary>
        private string AppPath;

        /// <summary>
        /// Filled in Form_DS_Load with the string read from the terminal parameter, followed by
        /// "_".
        /// </summary>
        private String outputPrefix = "";
        /// <summary>
        /// Shared BtScanLib instance. Its OnScan handler is added in Form_DS_Load and removed in
        /// btnDs3_Click before Disable is called.
        /// </summary>
        private BtScanLib btScanLib;
        LogWriter logger = LogWriter.getInstance();

        /// <summary>
        /// Only builds the controls; all other setup waits for the Load event.
        /// </summary>
        public Form_DS()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Wired to Load in the designer. The order is: rescale the layout, record the instance,
        /// compute AppPath, disable the terminal's built-in scanning, read the prefix, reset the
        /// buttons, then enable BtScanLib.
        /// </summary>
        private void Form_DS_Load(object sender, EventArgs e)
        {
            // The designer layout is 478 pixels wide. On a 240-pixel-wide screen, VGAtoQVGA
            // rescales the form to fit.
            if (Screen.PrimaryScreen.Bounds.Width == 240)
            {
                resolution.ScreenSize.VGAtoQVGA(this);
            }
            this.MaximizeBox = !this.MaximizeBox; //don't let the box disappear.
            this.MinimizeBox = !this.MinimizeBox;

            _FormInstance = this;
            // Cuts the module path at its last separator, e.g. "\\App\\SCAN.exe" gives "\\App".
            String fullyQualifedPath = this.GetType().Assembly.GetModules()[0].FullyQualifiedName;
            int lastChar = fullyQualifedPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            AppPath = fullyQualifedPath.Substring(0, lastChar);

            //公式运用和巴枪API冲突，禁止使用
            Bt.ScanLib.Control.btScanDisable();

            // Allocates room for 33 UTF-16 characters in COM task memory. PtrToStringUni then
            // reads up to the first null character.
            IntPtr outputPrefixPtr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(System.Runtime.InteropServices.Marshal.SizeOf(typeof(char)) * 33);
            try
            {
                Bt.SysLib.Terminal.btGetHandyParameter(2, outputPrefixPtr);
                outputPrefix = System.Runtime.InteropServices.Marshal.PtrToStringUni(outputPrefixPtr) + "_";
            }
            finally
            {
                // Runs in finally, so the buffer is freed even if the terminal call or the string
                // conversion throws.
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(outputPrefixPtr);
            }


            // Here sender is the form, not a Button, so all three buttons go back to Silver and
            // none is highlighted.
            setButtonUI(sender);

            // The handler is attached before Enable, so scans arriving right after enabling
            // already reach btScanLib_OnScan.
            btScanLib = BtScanLib.getInstance();
            btScanLib.OnScan += new lib.ScanEventHandler(btScanLib_OnScan);
            btScanLib.Debug = true;
            btScanLib.Enable();
        }
        /// <summary>
        /// Resets all buttons to Silver and turns the clicked one SteelBlue. Update repaints at
        /// once, because the click handlers then block the UI thread with Thread.Sleep polling and
        /// file transfers.
        /// </summary>
        private void setButtonUI(Object sender)
        {
            btnDs1.BackColor = Color.Silver;
            btnDs2.BackColor = Color.Silver;
            btnDs3.BackColor = Color.Silver;

            if (sender is Button)
            {
                Button btn = sender as Button;
                btn.BackColor = Color.SteelBlue;
            }
            _FormInstance.Update();
        }
        /// <summary>
        /// Opens USB and polls checkUsbStatus once a second, up to 10 times, treating status 1 as
        /// ready. If the countdown hits zero it shows a warning and returns without listening. The
        /// form stays frozen while it waits.
        /// </summary>
        private void btnDs1_Click(object sender, EventArgs e)
        {
            setButtonUI(sender);
            lib.BtCommLib.openUsb();
            int nCount = 10;
            while (lib.BtCommLib.checkUsbStatus() != 1 && nCount > 0)
            {
                nCount--;
                Thread.Sleep(1000);
            }
            if (nCount == 0)
            {
                MessageBox.Show("Please attach it on the cradle.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            // Starts the listener with the file path under AppPath, e.g. "\\App\\KPListen.txt".
            lib.BtCommLib.listen(AppPath + "\\KPListen.txt");
        }

        /// <summary>
        /// Writes the reports first, then lists every *.csv in the export directory. CSVs left
        /// there by earlier runs are uploaded as well. If no CSV exists, it returns before touching
        /// USB.
        /// </summary>
        private void btnDs2_Click(object sender, EventArgs e)
        {
            setButtonUI(sender);
            string buffer_dir = Form_Login._Form_LoginInstance.CSV_EXPORT_DIR;
            outputCSVFile(buffer_dir);
            outputTransactionLog(buffer_dir);


            List<FileInfo> files = Utils.listFile(buffer_dir, "*.csv");
            logger.Log(string.Format("Info: {0} file(s) found.", files.Count));
            if (files.Count == 0) return;

            lib.BtCommLib.openUsb();
            // Same ten-try, one-second wait for cradle status 1 as in btnDs1_Click.
            int nCount = 10;
            while (lib.BtCommLib.checkUsbStatus() != 1 && nCount > 0)
            {
                nCount--;
                Thread.Sleep(1000);
            }
            if (nCount == 0)
            {
                MessageBox.Show("Please attach it on the cradle.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }

            // Uploads happen only when connect returns 0. disconnect runs in finally whatever
            // connect returned.
            int ambHandle = BtCommLib.connect(10);
            try
            {
                if (ambHandle == 0)
                {
                    string remote_dir = Form_Login._Form_LoginInstance.CSV_REMOTE_DIR;
                    foreach (FileInfo file in files)
                    {
                        // The remote path is CSV_REMOTE_DIR joined directly to the file name, so
                        // that setting must end with its own separator. A file is deleted locally
                        // only when uploadFile returns true, so failed files stay for the next
                        // export.
                        bool result = BtCommLib.uploadFile(file.FullName, remote_dir + System.IO.Path.GetFileName(file.FullName), true, true);
                        if (result) Utils.removeFile(file.FullName);
                    }
                }
            }
            finally
            {
                BtCommLib.disconnect(10);
            }
        }

        /// <summary>
        /// Order matters here. Scanning is stopped first, then pending CSVs are imported, then the
        /// menu is shown and this form closed. Removing a newly created delegate works because
        /// delegate equality compares the target object and method.
        /// </summary>
        private void btnDs3_Click(object sender, EventArgs e)
        {
            btScanLib.OnScan -= new lib.ScanEventHandler(btScanLib_OnScan);
            btScanLib.Disable();
            setButtonUI(sender);

            importCSV2Db(Form_Login._Form_LoginInstance.CSV_IMPORT_DIR);
            Form_Menu._Form_MenuInstance.Show();
            this.Close();
        }

        /// <summary>
        /// Reads every CSV in buffer_dir and inserts one Schedule row per qualifying line through a
        /// single database handle. It returns early, touching nothing, when there are no files or
        /// openDB gives a handle of 0 or less.
        /// </summary>
        private void importCSV2Db(string buffer_dir)
        {
            logger.Log("create dir if not exists [" + buffer_dir + "]");
            Utils.mkdir(buffer_dir);

            List<FileInfo> files = Utils.listFile(buffer_dir, "*.csv");
            if (files.Count == 0) return;

            logger.Log(string.Format("Importing CSV {0} files", files.Count));
            int process_record = 0;
            int db = SqliteDb.openDB(Form_Login._Form_LoginInstance.DB_FILE);
            if (db <= 0) return;
            foreach (FileInfo file in files)
            {
                using (StreamReader reader = new StreamReader(file.FullName))
                {
                    String filename = System.IO.Path.GetFileNameWithoutExtension(file.FullName);
                    // These are declared inside the per-file using block, so each file's delivery
                    // date starts again as today's date in yyMMdd form, e.g. 5 March 2024 gives
                    // "240305".
                    String line, method, delivery_date = System.DateTime.Now.ToString("yyMMdd");
                    while ((line = reader.ReadLine()) != null)
                    {
                        logger.Log("read line: " + line);
                        List<string> columns = CsvParser.Parse(line);
                        // A line with fewer than 9 fields, a blank one included, is skipped.
                        if (columns.Count < 9) continue;

                        //如果收到Delivery date模式的CSV，且日期合法时，以此日期做为Delivery date
                        method = "DELIVERY DATE";
                        // A DELIVERY DATE line only changes the date used for the data lines after
                        // it in the same file.
                        if (columns[6].Contains(method))
                        {
                            logger.Log("delivery date found => " + columns[8]);
                            // Accepts day, then month, then a year of 1 to 4 digits, separated by
                            // "-" or "/", with anything after ignored. The match is not anchored,
                            // so the date may start anywhere in column 8. A non-matching value
                            // leaves the previous date in force.
                            string pattern = @"(\d{1,2})([-/](\d{1,2})([-/](\d{1,4}))).*";
                            Match m = Regex.Match(columns[8], pattern, RegexOptions.IgnoreCase);
                            if (m.Success)
                            {
                                List<string> tokens = Utils.regexPattern(columns[8], pattern);
                                logger.Log("check date pattern ok. tokens size=" + tokens.Count.ToString());
                                // Builds YYMMDD from the year's last two digits + month + day, each
                                // two digits, e.g. "05/03/2024" and "5/3/24" both give "240305".
                                delivery_date = string.Format("{0:00}{1:00}{2:00}", int.Parse(tokens[2]) % 100, int.Parse(tokens[1]), int.Parse(tokens[0]));
                                logger.Log("Set delivery date = " + delivery_date);
                            }
                        }
                        else
                        {
                            //1.必须是数字行
                            //2.必须数量一栏有数据
                            if (!Utils.isDigit(columns[1]) || !Utils.isDigit(columns[2])) continue;

                            // Adds every field from index 9 on as the quantity. Fields that fail
                            // int.Parse are ignored, e.g. "", "3", "x", "2" gives 5.
                            int sum = 0;
                            for (int i = 9; i < columns.Count; i++)
                            {
                                try
                                {
                                    sum += int.Parse(columns[i]);
                                }
                                catch (Exception)
                                {
                                }
                            }
                            // Lines whose quantity totals 0 are skipped. This includes lines with
                            // exactly 9 fields, which have no quantity columns.
                            if (sum == 0) continue;
                            // Each record carries the logged-in user name and the CSV file name
                            // without extension, e.g. "A.csv" gives "A".
                            Schedule schedule = new Schedule(Form_Login._Form_LoginInstance.userName, filename);
                            schedule.Shipping_date = delivery_date;
                            // Customer is column 5 with "CK" in front, while Cust_no holds the
                            // same trimmed column unchanged.
                            schedule.Customer = "CK" + columns[5].Trim();
                            schedule.Seq_no = columns[1].Trim();
                            schedule.Ctn_no = columns[2].Trim();
                            schedule.Zalmerel_no = columns[3].Trim();
                            schedule.Pridetix_no = columns[4].Trim();
                            schedule.Cust_no = columns[5].Trim();
                            schedule.Cust_code = columns[6].Trim();
                            schedule.Pallet_no = columns[7].Trim();
                            schedule.Back_no = columns[8].Trim();
                            schedule.Qty = sum;

                            StringBuilder sql = schedule.getInsertSql();
                            logger.Log(sql.ToString());
                            // Each line is sent as its own statement on the open handle.
                            // process_record counts statements handed to btSQLiteExecute.
                            Bt.FileLib.SQLite.btSQLiteExecute(db, sql);
                            process_record++;
                        }
                    }
                }
            }

            // Clears the import directory after all files are read, so the same CSVs are not
            // imported again on the next visit.
            Utils.removeDirectory(buffer_dir, false);
            logger.Log(string.Format("total import {0} records.", process_record));
            SqliteDb.closeDB();
        }
        /// <summary>
        /// Writes one CSV per workbook filename, in two passes: workbooks from
        /// getSuccessWorkbookSql, then those from getUnsuccessWorkbookSql. Only the first pass sets
        /// export=1. The file name is appended to buffer_dir directly, so that directory string
        /// must end with a separator, whereas outputTransactionLog inserts "\\" itself.
        /// </summary>
        private void outputCSVFile(string buffer_dir)
        {
            List<string[]> files = new List<string[]>();
            List<string[]> result = new List<string[]>();
            logger.Log("create dir if not exists [" + buffer_dir + "]");
            Utils.mkdir(buffer_dir);
            string sql = Schedule.getSuccessWorkbookSql();
            logger.Log(sql);
            SqliteDb.query(sql, ref files);
            logger.Log(string.Format("result: {0} workbooks", files.Count));

            // Keeps the century digits of the current year, e.g. 2024 gives "20". The SQL splices
            // these in front of the two-digit years stored in yyMMdd dates.
            string yyyy = DateTime.Now.ToString("yyyy").Substring(0, 2);//用于生成ＣＳＶ报表　的年份
            foreach (string[] file in files)
            {
                // Doubles single quotes so a filename such as "A'B" stays inside one SQL string
                // literal.
                sql = "UPDATE Schedule SET export=1 WHERE filename='" + file[0].Replace("'", "''") + "'";
                logger.Log(sql);
                SqliteDb.execute(sql);

                // Dates stored as yyMMdd are rebuilt as dd/MM/yyyy, e.g. "240305" gives
                // "05/03/2024". The working date, time and user come from the update_* columns
                // unless those are empty, then from create_*. A time "1430" gives "14:30". Status
                // 'OK' becomes 'WORKING' and 'Complete' becomes 'OK'. An empty status falls back
                // to status1, mapped as OK and Complete to WORKING, NG to NG, anything else
                // unchanged.
                sql = @"SELECT 
                        SUBSTR(shipping_date,-2,2) 
                        || '/' || SUBSTR(shipping_date, 3, 2)
                        || '/" + yyyy + @"' || SUBSTR(shipping_date,1,2) 'Shipping date'
                        , SUBSTR(CASE update_date WHEN '' THEN create_date ELSE update_date END,-2,2) 
                        || '/' || SUBSTR( CASE update_date WHEN '' THEN create_date ELSE update_date END, 3, 2)
                        || '/" + yyyy + @"' || SUBSTR(CASE update_date WHEN '' THEN create_date ELSE update_date END,1,2) 'Working date'
                        , SUBSTR(CASE update_time WHEN '' THEN create_time ELSE update_time END,1,2) 
						|| ':' || SUBSTR( CASE update_time WHEN '' THEN create_time ELSE update_time END, 3, 2) 'Working time'
                        , seq_no No
                        , zalmerel_no 'JALVOTRA No'
                        , pridetix_no 'PRIDETIX No'
                        , cust_no 'P/No'
                        , cust_code Customer
                        , qty Qty
                        , CASE update_by
                            WHEN ''
                                THEN create_by
                            ELSE update_by
                            END 'User ID'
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
                            END 'OK/NG'
                        FROM Schedule
                        WHERE filename='" + file[0].Replace("'", "''") + "'";
                List<string[]> rows = new List<string[]>();
                logger.Log(sql);
                SqliteDb.query(sql, ref rows);
                logger.Log(string.Format("result: {0} rows", rows.Count));
                // With no rows the workbook gets no file, and any file left from an earlier export
                // stays as it was.
                if (rows.Count > 0)
                {
                    logger.Log(string.Format("removing file {0}", buffer_dir + file[0] + ".csv"));
                    // The file is deleted before AppendText, so each export rewrites the
                    // workbook's CSV instead of adding to the old one.
                    Utils.removeFile(buffer_dir + file[0] + ".csv");
                    logger.Log(string.Format("append file {0}", buffer_dir + file[0] + ".csv"));
                    using (StreamWriter sw = System.IO.File.AppendText(buffer_dir + file[0] + ".csv"))
                    {
                        sw.WriteLine(Schedule.getCsvHeaderColumnName(","));

                        int i = 0;
                        foreach (string[] row in rows)
                        {
                            // Prepends a 1-based row counter, e.g. a 12-column query row becomes
                            // 13 fields starting with "1".
                            string[] cols = new string[row.Length + 1];
                            cols[0] = (++i).ToString();
                            Array.Copy(row, 0, cols, 1, row.Length);
                            bool first = true;
                            foreach (string col in cols)
                            {
                                // Each value is wrapped in double quotes, and quotes inside a
                                // value are doubled.
                                sw.Write(string.Format("{0}\"{1}\"", first ? "" : ",", col.Replace("\"", "\"\"")));
                                first = false;
                            }
                            sw.WriteLine("");
                        }
                    }
                }
            }

            // Second pass, using the same query and file layout as the first, for workbooks from
            // getUnsuccessWorkbookSql.
            sql = Schedule.getUnsuccessWorkbookSql();
            logger.Log(sql);
            files = new List<string[]>();
            SqliteDb.query(sql, ref files);
            logger.Log(string.Format("result: {0} workbooks", files.Count));
            foreach (string[] file in files)
            {
                sql = @"SELECT 
                        SUBSTR(shipping_date,-2,2) 
                        || '/' || SUBSTR(shipping_date, 3, 2)
                        || '/" + yyyy + @"' || SUBSTR(shipping_date,1,2) 'Shipping date'
                        , SUBSTR(CASE update_date WHEN '' THEN create_date ELSE update_date END,-2,2) 
                        || '/' || SUBSTR( CASE update_date WHEN '' THEN create_date ELSE update_date END, 3, 2)
                        || '/" + yyyy + @"' || SUBSTR(CASE update_date WHEN '' THEN create_date ELSE update_date END,1,2) 'Working date'
                        , SUBSTR(CASE update_time WHEN '' THEN create_time ELSE update_time END,1,2) 
						|| ':' || SUBSTR( CASE update_time WHEN '' THEN create_time ELSE update_time END, 3, 2) 'Working time'
                        , seq_no No
                        , zalmerel_no 'JALVOTRA No'
                        , pridetix_no 'PRIDETIX No'
                        , cust_no 'P/No'
                        , cust_code 'Customer'
                        , qty Qty
                        , CASE update_by
                            WHEN ''
                                THEN create_by
                            ELSE update_by
                            END 'User ID'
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
                            END 'OK/NG'
                        FROM Schedule
                        WHERE filename='" + file[0].Replace("'", "''") + "'";
                List<string[]> rows = new List<string[]>();
                logger.Log(sql);
                SqliteDb.query(sql, ref rows);
                logger.Log(string.Format("result: {0} rows", rows.Count));
                if (rows.Count > 0)
                {
                    logger.Log(string.Format("removing file {0}", buffer_dir + file[0] + ".csv"));
                    Utils.removeFile(buffer_dir + file[0] + ".csv");
                    logger.Log(string.Format("append file {0}", buffer_dir + file[0] + ".csv"));
                    using (StreamWriter sw = System.IO.File.AppendText(buffer_dir + file[0] + ".csv"))
                    {
                        sw.WriteLine(Schedule.getCsvHeaderColumnName(","));

                        int i = 0;
                        foreach (string[] row in rows)
                        {
                            string[] cols = new string[row.Length + 1];
                            cols[0] = (++i).ToString();
                            Array.Copy(row, 0, cols, 1, row.Length);
                            bool first = true;
                            foreach (string col in cols)
                            {
                                sw.Write(string.Format("{0}\"{1}\"", first ? "" : ",", col.Replace("\"", "\"\"")));
                                first = false;
                            }
                            sw.WriteLine("");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Exports TransactionLog rows with export=0, in id order, to one new timestamped CSV. It
        /// then marks every export=0 row as exported and deletes exported rows older than 30 days.
        /// The UPDATE and DELETE run even when no rows were selected.
        /// </summary>
        private void outputTransactionLog(string buffer_dir)
        {
            string yyyy = DateTime.Now.ToString("yyyy").Substring(0, 2);
            //導出TransactionLog
            logger.Log("create dir if not exists [" + buffer_dir + "]");
            Utils.mkdir(buffer_dir);

            // Dates are rebuilt as in outputCSVFile. Working time here has three parts, e.g.
            // create_time "143005" gives "14:30:05".
            string sql = @"
                    SELECT screen_no
                        , SUBSTR(shipping_date,-2,2) 
                        || '/' || SUBSTR(shipping_date, 3, 2)
                        || '/" + yyyy + @"' || SUBSTR(shipping_date,1,2) 'Shipping date'
                        , zalmerel_no
                        , pridetix_no
                        , customer
                        , cust_code
                        , SUBSTR(create_date,-2,2) 
                        || '/' || SUBSTR(create_date, 3, 2)
                        || '/" + yyyy + @"' || SUBSTR(create_date,1,2) 'Working date'
                        , SUBSTR(create_time,1,2) 
						|| ':' || SUBSTR(create_time, 3, 2)
						|| ':' || SUBSTR(create_time, 5, 2) 'Working time'
                        , create_by 'Operator ID'
                        , scan_result
                        , scan_step
                        , level
                        , status
                        , remark
                        , resolve
                    FROM TransactionLog
                    WHERE export=0
                    ORDER BY id";
            logger.Log(sql);
            List<string[]> rows = new List<string[]>();
            SqliteDb.query(sql, ref rows);
            logger.Log(string.Format("result: {0} rows", rows.Count));
            if (rows.Count > 0)
            {
                // Timestamped to the second, e.g. buffer_dir +
                // "\\transaction_log.240305143005.csv", so each export creates a fresh file.
                string ofile = buffer_dir + "\\transaction_log." + DateTime.Now.ToString("yyMMddHHmmss") + ".csv";
                logger.Log(string.Format("create transaction log file {0}", ofile));
                using (StreamWriter sw = System.IO.File.AppendText(ofile))
                {
                    sw.WriteLine(TransactionLog.getCsvHeaderColumnName(","));

                    int i = 0;
                    foreach (string[] row in rows)
                    {
                        string[] cols = new string[row.Length + 1];
                        cols[0] = (++i).ToString();
                        Array.Copy(row, 0, cols, 1, row.Length);
                        bool first = true;
                        foreach (string col in cols)
                        {
                            sw.Write(string.Format("{0}\"{1}\"", first ? "" : ",", col.Replace("\"", "\"\"")));
                            first = false;
                        }
                        sw.WriteLine("");
                    }
                }
            }

            sql = "UPDATE TransactionLog SET export=1 WHERE export=0";
            logger.Log(sql);
            SqliteDb.execute(sql);

            int keep_day = 30;
            // The cutoff is today minus 30 days in yyMMdd form, e.g. on 240305 it is "240204". It
            // is inserted without quotes, so SQL sees it as a number literal. Rows with export=0
            // are kept whatever their age.
            string dateCompare = DateTime.Now.AddDays(-1 * keep_day).ToString("yyMMdd");
            sql = "DELETE FROM TransactionLog WHERE export=1 AND create_date < " + dateCompare; //keep 30 days
            logger.Log(sql);
            SqliteDb.execute(sql);
        }

        /// <summary>
        /// Parses scanned text. Non-blank lines are read in order as file name, action (add, update
        /// or cancel), delivery date, then data rows. Each data row becomes a Schedule statement
        /// chosen by the action, and a dialog reports the count. An invalid action closes the
        /// database and returns before any row is applied.
        /// </summary>
        private void btScanLib_OnScan(string result)
        {
            String csvFile = "";
            String method = "";
            String delivery_date = "";
            int mode = 0;
            int process_record = 0;
            List<string> columns;

            int db = SqliteDb.openDB(Form_Login._Form_LoginInstance.DB_FILE);
            if (db <= 0) return;
            // Splitting on both '\r' and '\n' turns "a\r\nb" into "a", "", "b". The empty entries
            // are skipped below without advancing mode.
            string[] rows = result.Split(new char[] { '\r', '\n' });
            for (int r = 0; r < rows.Length; r++)
            {
                string line = rows[r];
                logger.Log("read line: " + line);
                if (line.Trim().Equals(String.Empty))
                {
                    logger.Log("found empty line... skip");
                    continue;
                }
                switch (mode)
                {
                    case 0:
                        // The trimmed first line becomes the filename stored on every Schedule
                        // built from this scan.
                        csvFile = line.Trim();
                        break;
                    case 1:
                        // Lowercased but not trimmed, so "Add" is accepted while "add " with a
                        // trailing space fails the check below.
                        method = line.ToLower();

                        if (!method.Equals("add") && !method.Equals("update") && !method.Equals("cancel"))
                        {
                            logger.Log("invalid mode [" + method + "]");
                            // An unknown action ends the whole scan before any data rows are
                            // written.
                            SqliteDb.closeDB();
                            return;
                        }
                        break;
                    // If the third line is not a date, delivery_date stays empty. The CSV import
                    // instead falls back to today.
                    case 2:
                        //将日期转换为YYMMDD格式,固定使用２１世纪年份
                        string pattern = @"(\d{1,2})([-/](\d{1,2})([-/](\d{1,4}))).*";
                        Match m = Regex.Match(line, pattern, RegexOptions.IgnoreCase);
                        if (m.Success)
                        {
                            List<string> tokens = Utils.regexPattern(line, pattern);
                            logger.Log("check date pattern ok. tokens size=" + tokens.Count.ToString());
                            delivery_date = string.Format("{0:00}{1:00}{2:00}", int.Parse(tokens[2]) % 100, int.Parse(tokens[1]), int.Parse(tokens[0]));
                            logger.Log("Set delivery date = " + delivery_date);
                        }
                        break;
                    default:
                        // Unlike importCSV2Db, only column 1 must be digits. There is also no
                        // DELIVERY DATE row handling here.
                        columns = CsvParser.Parse(line);

                        //1.必须是数字行
                        //2.必须数量一栏有数据
                        if (columns.Count < 9 || !Utils.isDigit(columns[1])) continue;

                        // Same quantity rule as importCSV2Db: fields from index 9 on are summed,
                        // unparsable ones are ignored, and a total of 0 skips the row.
                        int sum = 0;
                        for (int i = 9; i < columns.Count; i++)
                        {
                            try
                            {
                                sum += int.Parse(columns[i]);
                            }
                            catch (Exception)
                            {
                            }
                        }
                        if (sum == 0) continue;
                        Schedule schedule = new Schedule(Form_Login._Form_LoginInstance.userName, csvFile);
                        schedule.Shipping_date = delivery_date;
                        schedule.Customer = "CK" + columns[5].Trim();
                        schedule.Seq_no = columns[1].Trim();
                        schedule.Ctn_no = columns[2].Trim();
                        schedule.Zalmerel_no = columns[3].Trim();
                        schedule.Pridetix_no = columns[4].Trim();
                        schedule.Cust_no = columns[5].Trim();
                        schedule.Cust_code = columns[6].Trim();
                        schedule.Pallet_no = columns[7].Trim();
                        schedule.Back_no = columns[8].Trim();
                        schedule.Qty = sum;

                        StringBuilder sql;
                        // add, update and cancel map to Schedule's insert, update and delete SQL
                        // for the same field values.
                        switch (method)
                        {
                            case "add":
                                sql = schedule.getInsertSql();
                                break;
                            case "update":
                                sql = schedule.getUpdateSql();
                                break;
                            case "cancel":
                                sql = schedule.getDeleteSql();
                                break;
                            default:
                                //invalid sql.
                                logger.Log("invalid mode [" + method + "]");
                                return;
                        }
                        logger.Log(sql.ToString());
                        Bt.FileLib.SQLite.btSQLiteExecute(db, sql);
                        process_record++;
                        break;
                }
                // Advances only after a non-blank line that reaches the end of the switch. A
                // skipped data row's continue leaves mode unchanged, which is harmless because
                // every mode from 3 up takes the default branch.
                mode++;
            }

            // The modal dialog blocks until it is dismissed, and the database is closed only after
            // that.
            ErrorForm errorForm = new ErrorForm();
            errorForm.Display("Successfully", string.Format("total process {0} records.", process_record));
            errorForm.ShowDialog();
            logger.Log(string.Format("total execute {0} records.", process_record));
            SqliteDb.closeDB();
        }
    }
}
