/*
 * Shows a topmost "Incorrect password." message whose OK button closes it. NGSCAN opens it without
 * blocking after a wrong manager password.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SCAN
{
	/// <summary>
	/// Summary description for PassErr.
	/// </summary>
	public class PassErr : System.Windows.Forms.Form
	{
		#region Private members
		/// <summary>
		/// Private members of the class
		/// </summary>
		private System.Windows.Forms.MainMenu	mainMenu1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
			
		#endregion

		/// <summary>
		/// Constrictor
		/// </summary>
		public PassErr()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region ボタン押下時の処理
        private void button1_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
		#endregion

		#region 解像度合わせ
        /// <summary>
        /// On a 240-pixel-wide screen the layout is scaled by VGAtoQVGA before the boxes are
        /// toggled.
        /// </summary>
        private void PassErr_Load(object sender, System.EventArgs e)
        {
            //for QVGA Start
            if (Screen.PrimaryScreen.Bounds.Width == 240)
                resolution.ScreenSize.VGAtoQVGA(this);
            // InitializeComponent sets both boxes to false, so these inversions turn them on,
            // while ControlBox stays false.
            this.MaximizeBox = !this.MaximizeBox;
            this.MinimizeBox = !this.MinimizeBox;
        }

		#endregion
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit dispose releases the designer container before the base Form
			// cleanup.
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
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Meiryo UI", 28F, System.Drawing.FontStyle.Regular);
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(39, 59);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(394, 67);
            this.label1.Text = "Incorrect password.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Meiryo UI", 28F, System.Drawing.FontStyle.Regular);
            this.button1.ForeColor = System.Drawing.Color.Black;
            this.button1.Location = new System.Drawing.Point(161, 131);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(154, 51);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // PassErr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(478, 215);
            this.ControlBox = false;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Location = new System.Drawing.Point(0, 120);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PassErr";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.PassErr_Load);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
