/*
 * Confirmation dialog for a match. Pressing OK writes two updates through the shared SQL helper,
 * refreshes the matching screen through its static method and closes itself. Each statement and
 * any failure are written through the shared log writer. Loading the form applies the same
 * 240-pixel screen scaling and maximize/minimize toggling as Photo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace SCAN
{
    /// <summary>
    /// Description of the program notify(success).
    /// </summary>
    public class Success : System.Windows.Forms.Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button3;
       
        private System.ComponentModel.IContainer components = null;

        private static SCAN.lib.LogWriter logger = SCAN.lib.LogWriter.getInstance();

        public Success()
        {
            //
            // The windows Form designer is required with this support.
            // Do not remove the call.
            //
            InitializeComponent();
        }

        private void button3_Click(object sender, System.EventArgs e)
        {
            // Matched
            try
            {
                // Sets every row of display_control, since there is no WHERE clause, to mode 1 and
                // ng_flg 0.
                string query = "UPDATE display_control\r\n" +
                                "SET mode=1, ng_flg=0";

                logger.Log(query);

                // This runs before the clearing update below, so if it throws, the second
                // statement is never sent.
                SCAN.lib.MsSql.getInstance().execute(query);

                // Clear display_main (Workaround)
                query = "UPDATE display_main SET zalmerel_part_number='', pridetix_part_number='', zalmerel_part_code='', cust_part_number='', cust_code='' \r\n" +
                    "WHERE id IN (SELECT TOP 1 id FROM display_main ORDER BY id DESC)";

                logger.Log(query);
                SCAN.lib.MsSql.getInstance().execute(query);
            }
            catch (Exception ex)
            {
                // On any failure the handler returns here, so the matching screen is not refreshed
                // and the dialog stays open for another press of OK.
                logger.Log(ex.Message + ex.StackTrace);
                return;
            }

            SCAN.Form_Matching.refreshDisplay();

            // ダイアログを閉じる
            this.Close();
        }

        private void Success_Load(object sender, System.EventArgs e)
        {
            if (Screen.PrimaryScreen.Bounds.Width == 240)
            {
                resolution.ScreenSize.VGAtoQVGA(this);
            }

            // The designer sets both flags to false, so these toggles turn them back to true on
            // each load.
            this.MaximizeBox = !this.MaximizeBox;
            this.MinimizeBox = !this.MinimizeBox;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.label2 = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Meiryo UI", 28F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(28, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(421, 55);
            this.label2.Text = "Matched";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // button3
            // 
            this.button3.BackColor = System.Drawing.Color.PaleGreen;
            this.button3.Font = new System.Drawing.Font("Meiryo UI", 36F, System.Drawing.FontStyle.Regular);
            this.button3.Location = new System.Drawing.Point(125, 120);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(226, 66);
            this.button3.TabIndex = 18;
            this.button3.Text = "OK";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // Success
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(478, 215);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.label2);
            this.Location = new System.Drawing.Point(0, 120);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Success";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Success_Load);
            this.ResumeLayout(false);

        }
    }
}
