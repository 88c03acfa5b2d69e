namespace SCAN
{
    partial class Form_Matching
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
            this.label2 = new System.Windows.Forms.Label();
            this.btnMenu = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCustomerPartno = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtPridetixNoPlan = new System.Windows.Forms.TextBox();
            this.txtPridetixNoAct = new System.Windows.Forms.TextBox();
            this.txtPridetixQtyAct = new System.Windows.Forms.TextBox();
            this.txtPridetixQtyPlan = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCustQtyPlan = new System.Windows.Forms.TextBox();
            this.txtCustQtyAct = new System.Windows.Forms.TextBox();
            this.txtCustNoAct = new System.Windows.Forms.TextBox();
            this.txtCustNoPlan = new System.Windows.Forms.TextBox();
            this.lblStatus1 = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.dpShippingDate = new System.Windows.Forms.DateTimePicker();
            this.lblPartsNotfound = new System.Windows.Forms.Label();
            this.lblPartsTagError = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lblCustCode = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.btnPrint = new System.Windows.Forms.Button();
            this.lblCustError = new System.Windows.Forms.Label();
            this.lblStatus2 = new System.Windows.Forms.Label();
            this.txtZalmerelPartNo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.MidnightBlue;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 26F, System.Drawing.FontStyle.Bold);
            this.label1.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(478, 51);
            this.label1.Text = "3 points check process";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(7, 119);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(237, 35);
            this.label2.Text = "Shipping date";
            // 
            // btnMenu
            // 
            this.btnMenu.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
            this.btnMenu.Location = new System.Drawing.Point(7, 555);
            this.btnMenu.Name = "btnMenu";
            this.btnMenu.Size = new System.Drawing.Size(222, 51);
            this.btnMenu.TabIndex = 4;
            this.btnMenu.Text = "Main Menu";
            this.btnMenu.Click += new System.EventHandler(this.btnMenu_Click);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(7, 159);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(237, 34);
            this.label3.Text = "Customer part number :";
            // 
            // txtCustomerPartno
            // 
            this.txtCustomerPartno.BackColor = System.Drawing.SystemColors.Info;
            this.txtCustomerPartno.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtCustomerPartno.Location = new System.Drawing.Point(254, 161);
            this.txtCustomerPartno.Name = "txtCustomerPartno";
            this.txtCustomerPartno.ReadOnly = true;
            this.txtCustomerPartno.Size = new System.Drawing.Size(212, 32);
            this.txtCustomerPartno.TabIndex = 2;
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label7.Location = new System.Drawing.Point(7, 238);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(237, 32);
            this.label7.Text = "PRIDETIX part no : Order";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold);
            this.label8.Location = new System.Drawing.Point(7, 276);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(247, 32);
            this.label8.Text = "PRIDETIX part no : packing";
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold);
            this.label9.Location = new System.Drawing.Point(7, 314);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(237, 32);
            this.label9.Text = "Volume : Q'ty / order";
            // 
            // txtPridetixNoPlan
            // 
            this.txtPridetixNoPlan.BackColor = System.Drawing.Color.SkyBlue;
            this.txtPridetixNoPlan.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtPridetixNoPlan.Location = new System.Drawing.Point(254, 238);
            this.txtPridetixNoPlan.Name = "txtPridetixNoPlan";
            this.txtPridetixNoPlan.ReadOnly = true;
            this.txtPridetixNoPlan.Size = new System.Drawing.Size(212, 32);
            this.txtPridetixNoPlan.TabIndex = 3;
            // 
            // txtPridetixNoAct
            // 
            this.txtPridetixNoAct.BackColor = System.Drawing.SystemColors.Info;
            this.txtPridetixNoAct.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtPridetixNoAct.Location = new System.Drawing.Point(254, 276);
            this.txtPridetixNoAct.Name = "txtPridetixNoAct";
            this.txtPridetixNoAct.ReadOnly = true;
            this.txtPridetixNoAct.Size = new System.Drawing.Size(212, 32);
            this.txtPridetixNoAct.TabIndex = 4;
            // 
            // txtPridetixQtyAct
            // 
            this.txtPridetixQtyAct.BackColor = System.Drawing.SystemColors.Info;
            this.txtPridetixQtyAct.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtPridetixQtyAct.Location = new System.Drawing.Point(254, 314);
            this.txtPridetixQtyAct.Name = "txtPridetixQtyAct";
            this.txtPridetixQtyAct.ReadOnly = true;
            this.txtPridetixQtyAct.Size = new System.Drawing.Size(102, 32);
            this.txtPridetixQtyAct.TabIndex = 5;
            // 
            // txtPridetixQtyPlan
            // 
            this.txtPridetixQtyPlan.BackColor = System.Drawing.Color.SkyBlue;
            this.txtPridetixQtyPlan.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtPridetixQtyPlan.Location = new System.Drawing.Point(362, 314);
            this.txtPridetixQtyPlan.Name = "txtPridetixQtyPlan";
            this.txtPridetixQtyPlan.ReadOnly = true;
            this.txtPridetixQtyPlan.Size = new System.Drawing.Size(104, 32);
            this.txtPridetixQtyPlan.TabIndex = 6;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(7, 474);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(237, 32);
            this.label4.Text = "Volume : Q'ty / order";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold);
            this.label5.Location = new System.Drawing.Point(7, 436);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(237, 32);
            this.label5.Text = "Label number : packing";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(7, 398);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(237, 32);
            this.label6.Text = "Label number : order";
            // 
            // txtCustQtyPlan
            // 
            this.txtCustQtyPlan.BackColor = System.Drawing.Color.SkyBlue;
            this.txtCustQtyPlan.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtCustQtyPlan.Location = new System.Drawing.Point(362, 474);
            this.txtCustQtyPlan.Name = "txtCustQtyPlan";
            this.txtCustQtyPlan.ReadOnly = true;
            this.txtCustQtyPlan.Size = new System.Drawing.Size(104, 32);
            this.txtCustQtyPlan.TabIndex = 10;
            // 
            // txtCustQtyAct
            // 
            this.txtCustQtyAct.BackColor = System.Drawing.SystemColors.Info;
            this.txtCustQtyAct.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtCustQtyAct.Location = new System.Drawing.Point(254, 474);
            this.txtCustQtyAct.Name = "txtCustQtyAct";
            this.txtCustQtyAct.ReadOnly = true;
            this.txtCustQtyAct.Size = new System.Drawing.Size(102, 32);
            this.txtCustQtyAct.TabIndex = 9;
            this.txtCustQtyAct.TextChanged += new System.EventHandler(this.txtCustQtyAct_TextChanged);
            // 
            // txtCustNoAct
            // 
            this.txtCustNoAct.BackColor = System.Drawing.SystemColors.Info;
            this.txtCustNoAct.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtCustNoAct.Location = new System.Drawing.Point(254, 436);
            this.txtCustNoAct.Name = "txtCustNoAct";
            this.txtCustNoAct.ReadOnly = true;
            this.txtCustNoAct.Size = new System.Drawing.Size(212, 32);
            this.txtCustNoAct.TabIndex = 8;
            // 
            // txtCustNoPlan
            // 
            this.txtCustNoPlan.BackColor = System.Drawing.Color.SkyBlue;
            this.txtCustNoPlan.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtCustNoPlan.Location = new System.Drawing.Point(254, 398);
            this.txtCustNoPlan.Name = "txtCustNoPlan";
            this.txtCustNoPlan.ReadOnly = true;
            this.txtCustNoPlan.Size = new System.Drawing.Size(212, 32);
            this.txtCustNoPlan.TabIndex = 7;
            // 
            // lblStatus1
            // 
            this.lblStatus1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblStatus1.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular);
            this.lblStatus1.Location = new System.Drawing.Point(341, 353);
            this.lblStatus1.Name = "lblStatus1";
            this.lblStatus1.Size = new System.Drawing.Size(125, 37);
            this.lblStatus1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblStatus
            // 
            this.lblStatus.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular);
            this.lblStatus.Location = new System.Drawing.Point(341, 512);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(125, 37);
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Enabled = false;
            this.btnConfirm.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
            this.btnConfirm.Location = new System.Drawing.Point(244, 555);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(222, 51);
            this.btnConfirm.TabIndex = 38;
            this.btnConfirm.Text = "Confirm";
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // dpShippingDate
            // 
            this.dpShippingDate.CustomFormat = "dd/MM/yyyy";
            this.dpShippingDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold);
            this.dpShippingDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dpShippingDate.Location = new System.Drawing.Point(254, 119);
            this.dpShippingDate.Name = "dpShippingDate";
            this.dpShippingDate.Size = new System.Drawing.Size(212, 35);
            this.dpShippingDate.TabIndex = 39;
            // 
            // lblPartsNotfound
            // 
            this.lblPartsNotfound.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblPartsNotfound.ForeColor = System.Drawing.Color.Red;
            this.lblPartsNotfound.Location = new System.Drawing.Point(110, 203);
            this.lblPartsNotfound.Name = "lblPartsNotfound";
            this.lblPartsNotfound.Size = new System.Drawing.Size(228, 20);
            this.lblPartsNotfound.Text = "Parts number not found!";
            this.lblPartsNotfound.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblPartsNotfound.Visible = false;
            // 
            // lblPartsTagError
            // 
            this.lblPartsTagError.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblPartsTagError.ForeColor = System.Drawing.Color.Red;
            this.lblPartsTagError.Location = new System.Drawing.Point(109, 359);
            this.lblPartsTagError.Name = "lblPartsTagError";
            this.lblPartsTagError.Size = new System.Drawing.Size(228, 20);
            this.lblPartsTagError.Text = "20 is exceed plan qty!";
            this.lblPartsTagError.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblPartsTagError.Visible = false;
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold);
            this.label10.Location = new System.Drawing.Point(7, 81);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(237, 30);
            this.label10.Text = "Customer Name";
            // 
            // lblCustCode
            // 
            this.lblCustCode.BackColor = System.Drawing.SystemColors.Info;
            this.lblCustCode.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold);
            this.lblCustCode.Location = new System.Drawing.Point(254, 81);
            this.lblCustCode.Name = "lblCustCode";
            this.lblCustCode.Size = new System.Drawing.Size(212, 30);
            this.lblCustCode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.Yellow;
            this.label11.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.label11.Location = new System.Drawing.Point(7, 61);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(100, 20);
            this.label11.Text = "POINT-1";
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.Yellow;
            this.label12.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.label12.Location = new System.Drawing.Point(7, 218);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(100, 20);
            this.label12.Text = "POINT-2";
            // 
            // label13
            // 
            this.label13.BackColor = System.Drawing.Color.Yellow;
            this.label13.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.label13.Location = new System.Drawing.Point(7, 374);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(100, 20);
            this.label13.Text = "POINT-3";
            // 
            // btnPrint
            // 
            this.btnPrint.Enabled = false;
            this.btnPrint.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold);
            this.btnPrint.Location = new System.Drawing.Point(207, 511);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(127, 37);
            this.btnPrint.TabIndex = 51;
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // lblCustError
            // 
            this.lblCustError.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblCustError.ForeColor = System.Drawing.Color.Red;
            this.lblCustError.Location = new System.Drawing.Point(3, 516);
            this.lblCustError.Name = "lblCustError";
            this.lblCustError.Size = new System.Drawing.Size(201, 20);
            this.lblCustError.Text = "20 is exceed plan qty!";
            this.lblCustError.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblCustError.Visible = false;
            // 
            // lblStatus2
            // 
            this.lblStatus2.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblStatus2.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Regular);
            this.lblStatus2.Location = new System.Drawing.Point(341, 196);
            this.lblStatus2.Name = "lblStatus2";
            this.lblStatus2.Size = new System.Drawing.Size(125, 37);
            this.lblStatus2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtZalmerelPartNo
            // 
            this.txtZalmerelPartNo.BackColor = System.Drawing.Color.SkyBlue;
            this.txtZalmerelPartNo.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Regular);
            this.txtZalmerelPartNo.Location = new System.Drawing.Point(7, 339);
            this.txtZalmerelPartNo.Name = "txtZalmerelPartNo";
            this.txtZalmerelPartNo.ReadOnly = true;
            this.txtZalmerelPartNo.Size = new System.Drawing.Size(212, 32);
            this.txtZalmerelPartNo.TabIndex = 70;
            this.txtZalmerelPartNo.Text = "txtZalmerelPartNo<hidden>";
            this.txtZalmerelPartNo.Visible = false;
            // 
            // Form_Matching
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Lavender;
            this.ClientSize = new System.Drawing.Size(478, 615);
            this.ControlBox = false;
            this.Controls.Add(this.lblStatus2);
            this.Controls.Add(this.lblCustError);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.lblCustCode);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.lblPartsTagError);
            this.Controls.Add(this.lblPartsNotfound);
            this.Controls.Add(this.dpShippingDate);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblStatus1);
            this.Controls.Add(this.txtCustQtyPlan);
            this.Controls.Add(this.txtCustQtyAct);
            this.Controls.Add(this.txtCustNoAct);
            this.Controls.Add(this.txtCustNoPlan);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtPridetixQtyPlan);
            this.Controls.Add(this.txtPridetixQtyAct);
            this.Controls.Add(this.txtPridetixNoAct);
            this.Controls.Add(this.txtPridetixNoPlan);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.txtCustomerPartno);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnMenu);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtZalmerelPartNo);
            this.KeyPreview = true;
            this.Name = "Form_Matching";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.Form_Load);
            this.Closed += new System.EventHandler(this.Form_Matching_Closed);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnMenu;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtCustomerPartno;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtPridetixNoPlan;
        private System.Windows.Forms.TextBox txtPridetixNoAct;
        private System.Windows.Forms.TextBox txtPridetixQtyAct;
        private System.Windows.Forms.TextBox txtPridetixQtyPlan;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtCustQtyPlan;
        private System.Windows.Forms.TextBox txtCustQtyAct;
        private System.Windows.Forms.TextBox txtCustNoAct;
        private System.Windows.Forms.TextBox txtCustNoPlan;
        private System.Windows.Forms.Label lblStatus1;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnConfirm;
        private System.Windows.Forms.DateTimePicker dpShippingDate;
        private System.Windows.Forms.Label lblPartsNotfound;
        private System.Windows.Forms.Label lblPartsTagError;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lblCustCode;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Label lblCustError;
        private System.Windows.Forms.Label lblStatus2;
        private System.Windows.Forms.TextBox txtZalmerelPartNo;
    }
}
