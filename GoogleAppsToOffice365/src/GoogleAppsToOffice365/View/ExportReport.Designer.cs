namespace GoogleAppsToOffice365.View
{
    partial class ExportReport
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.dataGrdVwExportReport = new System.Windows.Forms.DataGridView();
            this.col_GSuiteId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Office365Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Mails = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Calendars = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Contacts = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Percent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Action = new System.Windows.Forms.DataGridViewLinkColumn();
            this.col_Remarks = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnl_Buttons = new System.Windows.Forms.Panel();
            this.btn_SaveReport = new System.Windows.Forms.Button();
            this.BtnOk = new System.Windows.Forms.Button();
            this.BtnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrdVwExportReport)).BeginInit();
            this.pnl_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGrdVwExportReport
            // 
            this.dataGrdVwExportReport.AllowUserToAddRows = false;
            this.dataGrdVwExportReport.AllowUserToDeleteRows = false;
            this.dataGrdVwExportReport.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGrdVwExportReport.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGrdVwExportReport.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_GSuiteId,
            this.col_Office365Id,
            this.col_Mails,
            this.col_Calendars,
            this.col_Contacts,
            this.col_Time,
            this.col_Percent,
            this.col_Status,
            this.col_Action,
            this.col_Remarks});
            this.dataGrdVwExportReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrdVwExportReport.Location = new System.Drawing.Point(0, 0);
            this.dataGrdVwExportReport.Name = "dataGrdVwExportReport";
            this.dataGrdVwExportReport.ReadOnly = true;
            this.dataGrdVwExportReport.RowHeadersVisible = false;
            this.dataGrdVwExportReport.Size = new System.Drawing.Size(900, 475);
            this.dataGrdVwExportReport.TabIndex = 0;
            this.dataGrdVwExportReport.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrdVwExportReport_CellContentClick);
            // 
            // col_GSuiteId
            // 
            this.col_GSuiteId.FillWeight = 20F;
            this.col_GSuiteId.HeaderText = "G Suite Id";
            this.col_GSuiteId.Name = "col_GSuiteId";
            // 
            // col_Office365Id
            // 
            this.col_Office365Id.FillWeight = 20F;
            this.col_Office365Id.HeaderText = "Office 365 Id";
            this.col_Office365Id.Name = "col_Office365Id";
            // 
            // col_Mails
            // 
            this.col_Mails.FillWeight = 8F;
            this.col_Mails.HeaderText = "Mails";
            this.col_Mails.Name = "col_Mails";
            // 
            // col_Calendars
            // 
            this.col_Calendars.FillWeight = 8F;
            this.col_Calendars.HeaderText = "Calendars";
            this.col_Calendars.Name = "col_Calendars";
            // 
            // col_Contacts
            // 
            this.col_Contacts.FillWeight = 8F;
            this.col_Contacts.HeaderText = "Contacts";
            this.col_Contacts.Name = "col_Contacts";
            // 
            // col_Time
            // 
            this.col_Time.FillWeight = 9F;
            this.col_Time.HeaderText = "Time";
            this.col_Time.Name = "col_Time";
            // 
            // col_Percent
            // 
            this.col_Percent.FillWeight = 6F;
            this.col_Percent.HeaderText = "%";
            this.col_Percent.Name = "col_Percent";
            // 
            // col_Status
            // 
            this.col_Status.FillWeight = 11F;
            this.col_Status.HeaderText = "Status";
            this.col_Status.Name = "col_Status";
            // 
            // col_Action
            // 
            this.col_Action.FillWeight = 10F;
            this.col_Action.HeaderText = "Action";
            this.col_Action.Name = "col_Action";
            // 
            // col_Remarks
            // 
            this.col_Remarks.HeaderText = "Remarks";
            this.col_Remarks.Name = "col_Remarks";
            this.col_Remarks.Visible = false;
            // 
            // pnl_Buttons
            // 
            this.pnl_Buttons.Controls.Add(this.btn_SaveReport);
            this.pnl_Buttons.Controls.Add(this.BtnOk);
            this.pnl_Buttons.Controls.Add(this.BtnCancel);
            this.pnl_Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnl_Buttons.Location = new System.Drawing.Point(0, 475);
            this.pnl_Buttons.Name = "pnl_Buttons";
            this.pnl_Buttons.Size = new System.Drawing.Size(900, 40);
            this.pnl_Buttons.TabIndex = 1;
            // 
            // btn_SaveReport
            // 
            this.btn_SaveReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_SaveReport.Location = new System.Drawing.Point(680, 8);
            this.btn_SaveReport.Name = "btn_SaveReport";
            this.btn_SaveReport.Size = new System.Drawing.Size(100, 25);
            this.btn_SaveReport.TabIndex = 0;
            this.btn_SaveReport.Text = "Save Report";
            this.btn_SaveReport.Visible = false;
            this.btn_SaveReport.Click += new System.EventHandler(this.btn_SaveReport_Click);
            // 
            // BtnOk
            // 
            this.BtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnOk.Location = new System.Drawing.Point(790, 8);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(100, 25);
            this.BtnOk.TabIndex = 1;
            this.BtnOk.Text = "OK";
            this.BtnOk.Visible = false;
            this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);
            // 
            // BtnCancel
            // 
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnCancel.Location = new System.Drawing.Point(790, 8);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(100, 25);
            this.BtnCancel.TabIndex = 2;
            this.BtnCancel.Text = "Stop";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // ExportReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGrdVwExportReport);
            this.Controls.Add(this.pnl_Buttons);
            this.Name = "ExportReport";
            this.Size = new System.Drawing.Size(900, 515);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrdVwExportReport)).EndInit();
            this.pnl_Buttons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.DataGridView dataGrdVwExportReport;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_GSuiteId;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Office365Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Mails;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Calendars;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Contacts;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Percent;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Status;
        private System.Windows.Forms.DataGridViewLinkColumn col_Action;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Remarks;
        private System.Windows.Forms.Panel pnl_Buttons;
        internal System.Windows.Forms.Button btn_SaveReport;
        internal System.Windows.Forms.Button BtnOk;
        internal System.Windows.Forms.Button BtnCancel;
    }
}
