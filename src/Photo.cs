/*
 * Dialog that shows an image loaded from the form's resource file above three fixed text labels
 * and an OK button, and clicking OK closes the form. On load it calls the shared screen-size
 * helper when the primary screen is 240 pixels wide, then flips its maximize and minimize flags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SCAN
{
	/// <summary>
	/// Description of Photo.
	/// </summary>
	public class Photo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private Button Photo_close;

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

		#region Code Created by the Windows Form Designer
		/// <summary>
		/// Required variables for the designer
		/// Required to do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Photo));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Photo_close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(13, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(451, 345);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Meiryo UI", 28F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(13, 372);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(157, 55);
            this.label2.Text = "Item A";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Meiryo UI", 28F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(13, 422);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(433, 55);
            this.label1.Text = "Packing Type : Carton";
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Meiryo UI", 28F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(64, 475);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(314, 55);
            this.label3.Text = "UOM Type : kg";
            // 
            // Photo_close
            // 
            this.Photo_close.BackColor = System.Drawing.Color.PaleGreen;
            this.Photo_close.Font = new System.Drawing.Font("Meiryo UI", 36F, System.Drawing.FontStyle.Regular);
            this.Photo_close.Location = new System.Drawing.Point(124, 533);
            this.Photo_close.Name = "Photo_close";
            this.Photo_close.Size = new System.Drawing.Size(226, 66);
            this.Photo_close.TabIndex = 17;
            this.Photo_close.Text = "OK";
            this.Photo_close.Click += new System.EventHandler(this.Photo_close_Click);
            // 
            // Photo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(478, 615);
            this.Controls.Add(this.Photo_close);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Name = "Photo";
            this.Load += new System.EventHandler(this.Photo_Load);
            this.ResumeLayout(false);
		}
		#endregion

        private System.ComponentModel.IContainer components = null;
 
        public Photo()
        {
            InitializeComponent();
        }

		private void button3_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

        /// <summary>
        /// ロード処理
        /// </summary>
        private void Photo_Load(object sender, System.EventArgs e)
        {
            // Only an exact width of 240 triggers the helper; any other width keeps the designer
            // layout, which is sized for a 478-pixel-wide client area.
            if (Screen.PrimaryScreen.Bounds.Width == 240)
            {
                resolution.ScreenSize.VGAtoQVGA(this);
            }

            // These lines toggle rather than assign: the designer never sets these flags, so they
            // start true and end false after load.
            this.MaximizeBox = !this.MaximizeBox;
            this.MinimizeBox = !this.MinimizeBox;

            string exe = this.GetType().Assembly.GetModules()[0].FullyQualifiedName; //get the full location of the exe file inclusive of the file name
            
            int i = exe.LastIndexOf("\\"); //get the position of the last backslash in the string
          
        }

        //OK ボタン クリック
        private void Photo_close_Click(object sender, EventArgs e)
        {
            base.Close();
        }
	}
}
