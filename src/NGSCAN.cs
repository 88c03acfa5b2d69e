/*
 * Shows the kanban and quantity check results as OK or NG and asks a manager, chosen from
 * Form_Login's mngList, to enter a password. The caller passes both results and five data strings
 * to the constructor. Load fills the manager list and the result labels, and the OK button
 * compares the typed password with the chosen entry's second column. On a match, insertRecordKB
 * opens the SQLite file at dbFilePath through dbIdx, appends one Record_KB row and closes the file
 * again; only a successful insert closes the form. outputCSVFile separately writes each table of a
 * given database file to a Shift_JIS CSV file.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Net.Sockets;

namespace SCAN
{
    /// <summary>
    /// 判定NG時の管理者認証画面
    /// </summary>
    public class NGSCAN : System.Windows.Forms.Form
    {
        private MainMenu mainMenu1;
        private Label label1;
        private Label label2;
        private Label ResKAN;
        private Label ResQTY;
        private ComboBox comboBox1;
        private Label label3;
        private TextBox textBox1;
        private Button OKbtn;

        /// <summary>
        /// 検査・QTYの結果を格納
        /// </summary>
        private string K_OK = "OK";
        /// <summary>
        /// Both results start as "OK" and become "NG" in the constructor when their flag is false.
        /// Load then copies them over the designer's "NG" label text.
        /// </summary>
        private string Q_OK = "OK";

        /// <summary>
        /// 呼出Formから渡されるDATAを格納する
        /// </summary>
        private string rPDS = "";
        /// <summary>
        /// These are stored unchanged in Record_KB in the order rPDS, rSKAN, rSQTY, rCKAN, rCQTY,
        /// which is not the constructor's parameter order.
        /// </summary>
        private string rCKAN = "";
        private string rCQTY = "";
        private string rSKAN = "";
        private string rSQTY = "";

        /// <summary>
        /// okUserはログインUser以外に設定される場合がある。
        /// </summary>
        private string okUser = "";

        //db関連
        public string dbFilePath			= "\\FlashDisk\\BT_FILES\\drv0\\HT_ZALMEREL.DB";
        /// <summary>
        /// Handle from btSQLiteOpen, where 0 or less means no database is open. openDB and closeDB
        /// keep this rule, so a value above 0 blocks a second open.
        /// </summary>
        public int		dbIdx				= 0;
        // 登録数
        public int		recordCount = 0;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constrictor
        /// </summary>
        public NGSCAN(bool KOK,bool QOK,string PDS,string CKAN,string CQTY,string SKAN,string SQTY)
        {

            if (KOK == false) 
            {
                K_OK = "NG";
            }

            if (QOK == false) 
            {
                Q_OK = "NG";
            }

            rPDS =PDS;
            rCKAN=CKAN;
            rCQTY=CQTY;
            rSKAN=SKAN;
            rSQTY=SQTY;

            InitializeComponent();
        }
        #region 判定結果に対し、管理者認証を行う
        /// <summary>
        /// 判定結果に対し、管理者認証を行う
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NGSCAN_Load(object sender, EventArgs e)
        {

            //for QVGA Start
            // Only a screen 240 pixels wide is passed to VGAtoQVGA. Other widths keep the designer
            // layout.
            if (Screen.PrimaryScreen.Bounds.Width == 240)
                resolution.ScreenSize.VGAtoQVGA(this);
            // Each line inverts the form's current setting rather than setting a fixed value, so
            // the result depends on the designer defaults.
            this.MaximizeBox = !this.MaximizeBox;
            this.MinimizeBox = !this.MinimizeBox;
            this.ControlBox = !ControlBox;


            comboBox1.Items.Clear();
            // Items are added in mngList order, so a combo index is also the mngList index that
            // OKbtn_Click reads. Column 0 is shown with carriage returns removed.
            for (int a = 0; a < Form_Login._Form_LoginInstance.mngList.Count; a++)
            {
                comboBox1.Items.Add(Form_Login._Form_LoginInstance.mngList[a][0].Replace("\r",""));
            }

            ResKAN.Text = K_OK;
            ResQTY.Text = Q_OK;
        }
        #endregion

        /// <summary>
        /// OKbtn押下時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKbtn_Click(object sender, EventArgs e)
        {
            // Any exception is caught and ignored, for example when no manager is picked and
            // SelectedIndex is -1, so the list index throws. The form then stays open with no
            // message.
            try
            {
                // Column 1 holds the password. Carriage returns are removed so that a stored
                // "1234\r" matches a typed "1234".
                string mngPassword = Form_Login._Form_LoginInstance.mngList[comboBox1.SelectedIndex][1].Replace("\r","");
                // okUser is taken from the selected entry, so insertRecordKB stores the approving
                // manager next to the logged-in userName.
                okUser = Form_Login._Form_LoginInstance.mngList[comboBox1.SelectedIndex][0].Replace("\r","");

                if (mngPassword == textBox1.Text)
                {

                    // The record must be written before Close, because insertRecordKB reads
                    // ResKAN, ResQTY and okUser from this form. If it is not written, the form
                    // stays open.
                    if (insertRecordKB()) this.Close();
                }
                else
                {

                    // A wrong password shows PassErr without blocking and clears the box so the
                    // manager can try again.
                    PassErr frm = new PassErr();
                    frm.Show();
                    textBox1.Text = "";
                }
            }
            catch (Exception ){}
        }


        #region データベース関連
        #region  DBオープン
        /// <summary>
        /// DBオープン
        /// </summary>
        private int openDB()
        {
            // An already open handle returns -1 but leaves dbIdx unchanged, so insertRecordKB,
            // which checks dbIdx rather than this result, still goes on.
            if (dbIdx > 0) return -1;

            // btSQLiteOpen takes the path in a StringBuilder, and a positive result is the handle.
            dbIdx = Bt.FileLib.SQLite.btSQLiteOpen(new StringBuilder(dbFilePath));
            if (dbIdx > 0)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        #endregion
        #region DBクローズ
        /// <summary>
        /// DBクローズ
        /// </summary>
        private int closeDB()
        {
            int ret;
            if (dbIdx <= 0) return -1;

            ret = Bt.FileLib.SQLite.btSQLiteClose(dbIdx);
            // dbIdx is reset to 0 even when the close fails, so the next openDB always attempts a
            // fresh open.
            dbIdx = 0;

            if (ret == 0)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        #endregion

        #region SQL文字列のエスケープ
        /// <summary>
        /// SQL文字列リテラル用にエスケープする
        /// </summary>
        private static string sqlText(string value)
        {
            if (value == null) return "";
            // Doubles single quotes so the value stays inside its '...' literal; for example,
            // O'Neil becomes O''Neil. A null value becomes an empty string.
            return value.Replace("'", "''");
        }
        #endregion

        #region 判定記録の保存
        /// <summary>
        /// 判定記録の保存
        /// </summary>
        private bool insertRecordKB()
        {
            //DBファイル
            openDB();
            string tableName = "Record_KB";

            // Only a failed open stops here. Returning false keeps the form open for another try.
            if (dbIdx <= 0) return false;

            // Twelve values are given with no column list, so their order must match Record_KB's
            // columns: date as yyMMdd, time as HHmmss, user, device number, the five caller
            // values, both result texts and okUser. For example, 9:05:07 in the morning is stored
            // as 090507.
            StringBuilder sb = new StringBuilder("INSERT INTO "
                                                + tableName
                                                + " VALUES('"+DateTime.Now.ToString("yyMMdd")
                                                + "', '"+DateTime.Now.ToString("HHmmss") 
                                                + "', '"+sqlText(Form_Login._Form_LoginInstance.userName)
                                                + "', '"+sqlText(Form_Login._Form_LoginInstance.DevNO)
                                                + "', '"+sqlText(rPDS)
                                                + "', '"+sqlText(rSKAN)
                                                + "', '"+sqlText(rSQTY)
                                                + "', '"+sqlText(rCKAN)
                                                + "', '"+sqlText(rCQTY)
                                                + "', '"+sqlText(ResKAN.Text)
                                                + "', '"+sqlText(ResQTY.Text)
                                                + "', '"+sqlText(okUser)+"');");

            // A result of 0 counts as success. The handle is closed either way before the method
            // returns.
            int res = Bt.FileLib.SQLite.btSQLiteExecute(dbIdx, sb);

            //ファイルクローズ
            closeDB();
            return res == 0;
        }
        #endregion

        #region CSV出力
        /// <summary>
        /// Opens its own handle to dbFileName, separate from dbIdx. Returns 0 when the table list
        /// and each table's rows have been read to the end, and -1 otherwise.
        /// </summary>
        private int outputCSVFile(string dbFileName, string outputPath)
        {
            int ret = -1;
            int cmdIdx1 = 0;
            int cmdIdx2 = 0;
            int idx     = Bt.FileLib.SQLite.btSQLiteOpen(new StringBuilder(dbFileName));

            // Nothing has been allocated yet, so returning here needs no cleanup.
            if (idx <= 0) return ret;

            /// テーブルの内容を１つずつCSVで出力する

            IntPtr buffer	= Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(char)) * 8193);
            string csvDelim	= ",";

            // Every early return inside this try still runs the finally block, which deletes both
            // commands, frees buffer and closes idx.
            try
            {
                /// テーブル名の取得 ///
                //----------------------------------------------
                StringBuilder sb = new StringBuilder("SELECT name FROM sqlite_master WHERE type = 'table';");
                cmdIdx1 = Bt.FileLib.SQLite.btSQLiteCmdCreate(idx);
                if (cmdIdx1 <= 0) return ret;

                int res = Bt.FileLib.SQLite.btSQLiteCmdSetCommandText(cmdIdx1, sb);
                if (res < 0) return ret;

                res = Bt.FileLib.SQLite.btSQLiteCmdExecuteReader(cmdIdx1);
                if (res < 0) return ret;

                int sqlResult = 0;
                // 一行づつ取り出す.
                do
                {
                    // btSQLiteCmdRead gives 1 for a row. A negative result aborts the method, and
                    // any other value ends the loop.
                    sqlResult = Bt.FileLib.SQLite.btSQLiteCmdRead(cmdIdx1);
                    if (sqlResult < 0) return ret;
                    if (sqlResult == 1)
                    {
                        res = Bt.FileLib.SQLite.btSQLiteCmdGetValue(cmdIdx1, 0, buffer, 8192);
                        if (res != 0) return ret;
                        // The value is read from buffer as a UTF-16 string.
                        string tableName = Marshal.PtrToStringUni(buffer);
                        /// テーブル名から一行づつ取得する ///
                        sb = new StringBuilder("SELECT * FROM \"" + tableName.Replace("\"", "\"\"") + "\";");
                        // 前のテーブルのコマンドを解放する
                        if (cmdIdx2 > 0) Bt.FileLib.SQLite.btSQLiteCmdDelete(cmdIdx2);
                        // cmdIdx2 is kept across tables, and the previous command is deleted just
                        // before this, so only one row command is live at a time.
                        cmdIdx2 = Bt.FileLib.SQLite.btSQLiteCmdCreate(idx);
                        if (cmdIdx2 <= 0) return ret;

                        res = Bt.FileLib.SQLite.btSQLiteCmdSetCommandText(cmdIdx2, sb);
                        if (res < 0) return ret;

                        res = Bt.FileLib.SQLite.btSQLiteCmdExecuteReader(cmdIdx2);
                        if (res < 0) return ret;

                        StreamWriter sw = null;
                        try
                        {
                            // The file name is outputPath followed directly by the table name,
                            // with no separator added. For example, \out\ and Record_KB give
                            // \out\Record_KB.csv, and an existing file is overwritten.
                            sw = new StreamWriter(outputPath + tableName + ".csv", false, Encoding.GetEncoding("Shift_JIS"));
                            int rowResult;
                            // 一行づつ取り出す.
                            do
                            {
                                rowResult = Bt.FileLib.SQLite.btSQLiteCmdRead(cmdIdx2);
                                // Returning here closes sw through the inner finally before the
                                // outer finally frees the rest.
                                if (rowResult < 0) return ret;
                                if (rowResult == 1)
                                {
                                    StringBuilder line = new StringBuilder("");
                                    // The value count is read for each row, not once per table.
                                    int len = Bt.FileLib.SQLite.btSQLiteCmdGetValueCount(cmdIdx2);

                                    for (int i = 0; i < len; i++)
                                    {
                                        // After the first value, line always holds at least "".
                                        // Values a and b give "a","b"; a quote inside is doubled.
                                        if(line.ToString() != "") line.Append(csvDelim);
                                        Bt.FileLib.SQLite.btSQLiteCmdGetValue(cmdIdx2, i, buffer, 8192);
                                        line.Append("\"" + Marshal.PtrToStringUni(buffer).Replace("\"", "\"\"") + "\"");
                                    }
                                    sw.WriteLine(line);
                                }
                            } while (rowResult == 1);
                        }
                        finally
                        {
                            if (sw != null) sw.Close();
                        }
                    }
                } /// １テーブルのレコード取得完了 ///
                while (sqlResult == 1);

                /// 正常終了 ///
                ret = 0;
                /// END OF 正常終了 ///
            }
            finally
            {
                //----------------------------------------------
                if (cmdIdx1 > 0) Bt.FileLib.SQLite.btSQLiteCmdDelete(cmdIdx1);
                // Only the last table's command remains here, because earlier ones were deleted
                // inside the loop.
                if (cmdIdx2 > 0) Bt.FileLib.SQLite.btSQLiteCmdDelete(cmdIdx2);
                Marshal.FreeCoTaskMem(buffer);
                if (idx > 0) Bt.FileLib.SQLite.btSQLiteClose(idx);
            }
            /// END OF テーブルの内容を１つずつCSVで出力する ///
            return ret;
        }
        #endregion

        #endregion
      
        private void ResQTY_ParentChanged(object sender, System.EventArgs e)
        {
        
        }

        private void label3_ParentChanged(object sender, System.EventArgs e)
        {
        
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Designer components are released only on an explicit dispose, and then Form releases
            // its own resources.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ResKAN = new System.Windows.Forms.Label();
            this.ResQTY = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.OKbtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Meiryo UI", 22F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(40, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(223, 43);
            this.label1.Text = "KANBAN NO.";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Meiryo UI", 22F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(17, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(223, 43);
            this.label2.Text = "QTY";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ResKAN
            // 
            this.ResKAN.Font = new System.Drawing.Font("Meiryo UI", 22F, System.Drawing.FontStyle.Bold);
            this.ResKAN.Location = new System.Drawing.Point(237, 12);
            this.ResKAN.Name = "ResKAN";
            this.ResKAN.Size = new System.Drawing.Size(223, 43);
            this.ResKAN.Text = "NG";
            this.ResKAN.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ResQTY
            // 
            this.ResQTY.Font = new System.Drawing.Font("Meiryo UI", 22F, System.Drawing.FontStyle.Bold);
            this.ResQTY.Location = new System.Drawing.Point(237, 54);
            this.ResQTY.Name = "ResQTY";
            this.ResQTY.Size = new System.Drawing.Size(223, 43);
            this.ResQTY.Text = "NG";
            this.ResQTY.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ResQTY.ParentChanged += new System.EventHandler(this.ResQTY_ParentChanged);
            // 
            // comboBox1
            // 
            this.comboBox1.Font = new System.Drawing.Font("Meiryo UI", 16F, System.Drawing.FontStyle.Regular);
            this.comboBox1.Location = new System.Drawing.Point(3, 165);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(149, 34);
            this.comboBox1.TabIndex = 7;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Meiryo UI", 20F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(17, 106);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(435, 43);
            this.label3.Text = "Please Contact to Manager.";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label3.ParentChanged += new System.EventHandler(this.label3_ParentChanged);
            // 
            // textBox1
            // 
            this.textBox1.Font = new System.Drawing.Font("Meiryo UI", 18F, System.Drawing.FontStyle.Regular);
            this.textBox1.Location = new System.Drawing.Point(172, 165);
            this.textBox1.Name = "textBox1";
            this.textBox1.PasswordChar = '*';
            this.textBox1.Size = new System.Drawing.Size(159, 37);
            this.textBox1.TabIndex = 10;
            // 
            // OKbtn
            // 
            this.OKbtn.Font = new System.Drawing.Font("Meiryo UI", 20F, System.Drawing.FontStyle.Regular);
            this.OKbtn.Location = new System.Drawing.Point(357, 165);
            this.OKbtn.Name = "OKbtn";
            this.OKbtn.Size = new System.Drawing.Size(103, 37);
            this.OKbtn.TabIndex = 11;
            this.OKbtn.Text = "OK";
            this.OKbtn.Click += new System.EventHandler(this.OKbtn_Click);
            // 
            // NGSCAN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.LightGoldenrodYellow;
            this.ClientSize = new System.Drawing.Size(478, 455);
            this.Controls.Add(this.OKbtn);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.ResQTY);
            this.Controls.Add(this.ResKAN);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "NGSCAN";
            this.Text = "NG SCAN";
            this.Load += new System.EventHandler(this.NGSCAN_Load);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
