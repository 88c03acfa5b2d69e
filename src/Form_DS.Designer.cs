namespace SCAN
{
    partial class Form_DS
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.btnDs1 = new System.Windows.Forms.Button();
            this.btnDs3 = new System.Windows.Forms.Button();
            this.btnDs2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.MidnightBlue;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 28F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(478, 51);
            this.label1.Text = "Data Sync";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnDs1
            // 
            this.btnDs1.BackColor = System.Drawing.Color.Silver;
            this.btnDs1.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold);
            this.btnDs1.Location = new System.Drawing.Point(70, 113);
            this.btnDs1.Name = "btnDs1";
            this.btnDs1.Size = new System.Drawing.Size(338, 70);
            this.btnDs1.TabIndex = 1;
            this.btnDs1.Text = "Import from PC";
            this.btnDs1.Click += new System.EventHandler(this.btnDs1_Click);
            // 
            // btnDs3
            // 
            this.btnDs3.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold);
            this.btnDs3.Location = new System.Drawing.Point(70, 321);
            this.btnDs3.Name = "btnDs3";
            this.btnDs3.Size = new System.Drawing.Size(338, 70);
            this.btnDs3.TabIndex = 3;
            this.btnDs3.Text = "Main Menu";
            this.btnDs3.Click += new System.EventHandler(this.btnDs3_Click);
            // 
            // btnDs2
            // 
            this.btnDs2.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold);
            this.btnDs2.Location = new System.Drawing.Point(70, 217);
            this.btnDs2.Name = "btnDs2";
            this.btnDs2.Size = new System.Drawing.Size(338, 70);
            this.btnDs2.TabIndex = 2;
            this.btnDs2.Text = "Export to PC";
            this.btnDs2.Click += new System.EventHandler(this.btnDs2_Click);
            // 
            // Form_DS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(478, 615);
            this.ControlBox = false;
            this.Controls.Add(this.btnDs2);
            this.Controls.Add(this.btnDs3);
            this.Controls.Add(this.btnDs1);
            this.Controls.Add(this.label1);
            this.Name = "Form_DS";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form_DS_Load);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnDs1;
        private System.Windows.Forms.Button btnDs3;
        private System.Windows.Forms.Button btnDs2;
    }
}
