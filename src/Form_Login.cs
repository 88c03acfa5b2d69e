/*
 * Runs the login screen of a handheld scanner app. On load it reads the user, manager and settings
 * CSV files, hands the device number from the settings to btSetHandyParameter, and deletes
 * Schedule and UnidentifySerialNo rows from the SQLite store. A scan is looked up as a user ID and
 * fills the read-only name box, and a matching password then stops scanning and opens the menu
 * form. The scanned ID is kept in a hidden label between the scan event and the login click, and
 * the form publishes itself through a static field that SetUserInfo reads.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.SqlClient;

using SCAN.lib;
using System.Reflection;

namespace SCAN
{
    public class Form_Login : Form
    {
        /// <summary>
        /// Set to this form in Form_Login_Load before SetUserInfo runs, because SetUserInfo writes
        /// DevNO through this field rather than through this.
        /// </summary>
        public static Form_Login _Form_LoginInstance;
        LogWriter logger = LogWriter.getInstance();
        BtScanLib btScanLib;

        /// <summary>
        /// Replaced in Form_Login_Load by the folder of the running module. The file paths below
        /// are literal and do not use it.
        /// </summary>
        public string AppPath = "\\FlashDisk\\BT_FILES\\drv1\\ZALMEREL3";
        public string userName = "";
        /// <summary>
        /// Default device number, overwritten by the first cell of Settings.csv when SetUserInfo
        /// reads that file.
        /// </summary>
        public string DevNO = "HT01";
        public string DB_FILE = "\\FlashDisk\\BT_FILES\\drv1\\ZALMEREL3\\HT_ZALMEREL.db";
        public string SETTINGS_FILE = "\\FlashDisk\\BT_FILES\\drv1\\ZALMEREL3\\Settings.csv";
        public string USER_INFO_FILE = "\\FlashDisk\\BT_FILES\\drv1\\ZALMEREL3\\UserInfo.csv";
        public string MNG_INFO_FILE = "\\FlashDisk\\BT_FILES\\drv1\\ZALMEREL3\\MngInfo.csv";
        public string LOG_DIR = "\\FlashDisk\\BT_FILES\\drv1\\ZALMEREL3\\log\\";
        public string CSV_IMPORT_DIR = "\\FlashDisk\\BT_FILES\\drv1\\ZALMEREL3\\in\\";
        public string CSV_EXPORT_DIR = "\\FlashDisk\\BT_FILES\\drv1\\ZALMEREL3\\out\\";
        public string CSV_REMOTE_DIR = "";
        /// <summary>
        /// Keyed by the second CSV column (the user ID), which is also the value a scan must match.
        /// </summary>
        public Dictionary<string, Users.User> userList;
        /// <summary>
        /// Holds the second column of each MngInfo.csv row, in the same order as mngList, so an
        /// index in one matches the same row in the other.
        /// </summary>
        public List<string> mngPwdList;
        public List<List<String>> mngList;
        public List<List<String>> Settings;

        public Form_Login()
        {
            InitializeComponent();
			LogWriter.Disable = false;
            // Scanning is enabled here, before Load fills userList. The scan handler depends on
            // userList already being set.
            btScanLib = BtScanLib.getInstance();
            btScanLib.OnScan += new ScanEventHandler(btScanLib_OnScan);
            btScanLib.Debug = false;
            btScanLib.Enable();
        }

        private void btScanLib_OnScan(string result)
        {
            Users.User u;
            // The whole scanned string is the lookup key, so a scan matches only if it equals a
            // user ID exactly.
            if (!userList.TryGetValue(result, out u))
            {
                BtSysLib.vibrateOn(100, 1);
                BtSysLib.buzzerOn(400, 1);
                lblError.Visible = true;
            }
            else
            {
                // The ID goes into the hidden lblUid, which btnLogin_Click later reads to find the
                // password to compare.
                lblUid.Text = result;
                txtUsername.Text = u.Name;
                lblError.Visible = false;
            }
        }

        private void txtPassword_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the Return key submits. Its enum name differs between runtimes (Mono gives
            // "Enter"), so the key code itself is compared.
            if (e.KeyCode == Keys.Return)
                btnLogin_Click(sender, e);
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            try
            {
                // The password is taken from the user whose ID was scanned last. If nothing valid
                // was scanned, lblUid still holds its designer text, the indexer throws, and the
                // catch below ends the click.
                string pass = userList[lblUid.Text].Password;
                if (pass == txtPassword.Text)
                {
                    // userName stores the user ID, not the display name shown in txtUsername.
                    userName = lblUid.Text;
                    lblError.Visible = false;

                    // Removing a new delegate works because delegates compare equal by target and
                    // method. Unhooking the handler keeps later scans from reaching this hidden
                    // form.
                    btScanLib.OnScan -= new ScanEventHandler(btScanLib_OnScan);
                    btScanLib.Disable();

                    Form frm = new Form_Menu();
                    frm.Show();
                    // The form is hidden rather than closed, so this instance and its public
                    // fields stay reachable through _Form_LoginInstance.
                    this.Hide();
                }
                else
                {
                    MessageBox.Show("Please check the alphabet/numeric key!", "Error",
                                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                                    MessageBoxDefaultButton.Button1);
                    lblError.Visible = true;
                }
            }
            catch (Exception)
            {

            }
        }

        private void Form_Login_Load(object sender, EventArgs e)
        {
            // 解像度を取得して以下の箇所で随時変更
            if (Screen.PrimaryScreen.Bounds.Width == 240)
            {
                // QVGA
                resolution.ScreenSize.VGAtoQVGA(this);
            }

            // The designer does not set these, so both flip from their default of true to false.
            this.MaximizeBox = !this.MaximizeBox;
            this.MinimizeBox = !this.MinimizeBox;
            _Form_LoginInstance = this;

            // AppPath becomes everything before the last separator of the module path, for example
            // "\Dir\App.exe" gives "\Dir".
            string filename = this.GetType().Assembly.GetModules()[0].FullyQualifiedName;
            int idx = filename.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            AppPath = filename.Substring(0, idx);
            SetUserInfo();
            removeExpireData();
        }

        public void SetUserInfo()
        {
            userList = Users.GetInstance();
            List<string> fileds = null;

            using (CsvReader csv = new CsvReader(USER_INFO_FILE))
            {
                while ((fileds = csv.ReadRow()) != null)
                {
                    Users.User u = new Users.User
                    {
                        Name = fileds[0],
                        Uid = fileds[1],
                        Password = fileds[2],
                        Dept = fileds[3],
                        Role = fileds[4]
                    };
                    // Add throws on a repeated user ID, and a row with fewer than five fields
                    // throws on indexing. Either one ends Form_Login_Load.
                    userList.Add(fileds[1], u);
                }
            }

            mngList = new List<List<String>>();
            mngPwdList = new List<string>();

            fileds = null;
            using (CsvReader csv = new CsvReader(MNG_INFO_FILE))
            {
                while ((fileds = csv.ReadRow()) != null)
                {
                    // Reads index 1, so each manager row needs at least two fields.
                    mngPwdList.Add(fileds[1]);
                    mngList.Add(fileds);
                }
            }

            Settings = new List<List<String>>();
            fileds = null;
            using (CsvReader csv = new CsvReader(SETTINGS_FILE))
            {
                while ((fileds = csv.ReadRow()) != null)
                {
                    Settings.Add(fileds);
                }

                try
                {
                    // DevNoの取得
                    _Form_LoginInstance.DevNO = Settings[0][0].Replace("\r", "");
                    // Room for 33 UTF-16 characters, which is 66 bytes.
                    IntPtr ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(char)) * 33);
                    try
                    {
                        // UTF-16 bytes plus a terminating zero character, so the native side sees
                        // a null-terminated wide string.
                        byte[] data = Encoding.Unicode.GetBytes(_Form_LoginInstance.DevNO + '\0');
                        Marshal.Copy(data, 0, ptr, data.Length);
                        Bt.SysLib.Terminal.btSetHandyParameter(2, ptr);
                    }
                    finally
                    {
                        // Runs even if the native call throws, so the buffer is always released.
                        Marshal.FreeCoTaskMem(ptr);
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.ToString(), "Alert");
                }
            }
        }

        private void removeExpireData()
        {
            logger.Log(Schedule.getRemoveExpireSql());
            logger.Log(Schedule.getRemoveOldSuccessSql());

            /* スケジュールの削除 */
            List<String[]> scheduleList = new List<String[]>();
            // Both queries append to the same list. The loop below treats column 0 of every
            // returned row as a Schedule filename.
            SqliteDb.query(Schedule.getRemoveExpireSql(), ref scheduleList);
            SqliteDb.query(Schedule.getRemoveOldSuccessSql(), ref scheduleList);

            foreach (String[] schedule in scheduleList)
            {
                String filename = schedule[0];
                String removeExpireSql = String.Format("DELETE FROM Schedule WHERE filename='{0}'",
                                                filename == null ? filename : filename.Replace("'", "''"));
                logger.Log(schedule);
                // Each statement is logged before it runs, so the log shows what was attempted
                // even if execution fails.
                logger.Log(removeExpireSql);
                SqliteDb.execute(removeExpireSql);
            }

            /* 不明なシリアルの削除 */
            logger.Log(UnidentifySerialNo.getRemoveExpireSql());
            SqliteDb.execute(UnidentifySerialNo.getRemoveExpireSql());
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Converted Component Designer generated code
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnLogin = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.lblUid = new System.Windows.Forms.Label();
            this.lblError = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtPassword
            // 
            this.txtPassword.Font = new System.Drawing.Font("Meiryo UI", 28F, System.Drawing.FontStyle.Regular);
            this.txtPassword.Location = new System.Drawing.Point(70, 336);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(338, 54);
            this.txtPassword.TabIndex = 3;
            this.txtPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyDown);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Meiryo UI", 28F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(70, 146);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(264, 55);
            this.label2.Text = "User Name";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Meiryo UI", 28F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(70, 278);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(264, 55);
            this.label3.Text = "Password";
            // 
            // btnLogin
            // 
            this.btnLogin.Font = new System.Drawing.Font("Meiryo UI", 26F, System.Drawing.FontStyle.Regular);
            this.btnLogin.Location = new System.Drawing.Point(70, 462);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(338, 50);
            this.btnLogin.TabIndex = 7;
            this.btnLogin.Text = "Log in";
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.MidnightBlue;
            this.label1.Font = new System.Drawing.Font("Meiryo UI", 28F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(478, 51);
            this.label1.Text = "User Login ";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblUid
            // 
            this.lblUid.Location = new System.Drawing.Point(365, 119);
            this.lblUid.Name = "lblUid";
            this.lblUid.Size = new System.Drawing.Size(86, 20);
            this.lblUid.Text = "lblUid";
            this.lblUid.Visible = false;
            // 
            // lblError
            // 
            this.lblError.Font = new System.Drawing.Font("Meiryo UI", 20F, System.Drawing.FontStyle.Bold);
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(70, 393);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(338, 41);
            this.lblError.Text = "Input Error";
            this.lblError.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblError.Visible = false;
            // 
            // txtUsername
            // 
            this.txtUsername.BackColor = System.Drawing.SystemColors.Info;
            this.txtUsername.Font = new System.Drawing.Font("Meiryo UI", 20F, System.Drawing.FontStyle.Regular);
            this.txtUsername.Location = new System.Drawing.Point(70, 204);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.ReadOnly = true;
            this.txtUsername.Size = new System.Drawing.Size(338, 40);
            this.txtUsername.TabIndex = 24;
            this.txtUsername.WordWrap = false;
            // 
            // Form_Login
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(478, 615);
            this.ControlBox = false;
            this.Controls.Add(this.txtUsername);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.lblUid);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPassword);
            this.Name = "Form_Login";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form_Login_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TextBox txtPassword;
        private Label label2;
        private Label label3;
        private Button btnLogin;
        private Label label1;
        /// <summary>
        /// Never shown on screen. It only carries the last scanned user ID from the scan handler to
        /// the login click.
        /// </summary>
        private Label lblUid;
        private Label lblError;
        private TextBox txtUsername;

        #endregion
    }
}
