namespace GAppsToOffice365.View
{
    partial class FilterOptions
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
            this.dgv_OfcCredentials = new System.Windows.Forms.DataGridView();
            this.col_Select = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.col_GSuiteId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Office365Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Password = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pnl_Options = new System.Windows.Forms.Panel();
            this.chk_Mail = new System.Windows.Forms.CheckBox();
            this.chk_Contacts = new System.Windows.Forms.CheckBox();
            this.chk_Calendar = new System.Windows.Forms.CheckBox();
            this.chk_EmailDateFilter = new System.Windows.Forms.CheckBox();
            this.dtp_EmailFrom = new System.Windows.Forms.DateTimePicker();
            this.dtp_EmailTo = new System.Windows.Forms.DateTimePicker();
            this.chk_CalDateFilter = new System.Windows.Forms.CheckBox();
            this.dtp_CalFrom = new System.Windows.Forms.DateTimePicker();
            this.dtp_CalTo = new System.Windows.Forms.DateTimePicker();
            this.chk_AdvSettings = new System.Windows.Forms.CheckBox();
            this.grp_AdvSettings = new System.Windows.Forms.GroupBox();
            this.chk_IncludeFolders = new System.Windows.Forms.CheckBox();
            this.txt_IncludeFolders = new System.Windows.Forms.TextBox();
            this.chk_KeepHierarchy = new System.Windows.Forms.CheckBox();
            this.chk_FolderMapping = new System.Windows.Forms.CheckBox();
            this.dgv_FolderMapping = new System.Windows.Forms.DataGridView();
            this.col_OriginalFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_NewFolder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btn_Start = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_OfcCredentials)).BeginInit();
            this.pnl_Options.SuspendLayout();
            this.grp_AdvSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_FolderMapping)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv_OfcCredentials
            // 
            this.dgv_OfcCredentials.AllowUserToAddRows = false;
            this.dgv_OfcCredentials.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_OfcCredentials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_OfcCredentials.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_Select,
            this.col_GSuiteId,
            this.col_Office365Id,
            this.col_Password});
            this.dgv_OfcCredentials.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgv_OfcCredentials.Location = new System.Drawing.Point(0, 0);
            this.dgv_OfcCredentials.Name = "dgv_OfcCredentials";
            this.dgv_OfcCredentials.RowHeadersVisible = false;
            this.dgv_OfcCredentials.Size = new System.Drawing.Size(900, 220);
            this.dgv_OfcCredentials.TabIndex = 0;
            // 
            // col_Select
            // 
            this.col_Select.FillWeight = 10F;
            this.col_Select.HeaderText = "";
            this.col_Select.Name = "col_Select";
            // 
            // col_GSuiteId
            // 
            this.col_GSuiteId.FillWeight = 30F;
            this.col_GSuiteId.HeaderText = "G Suite Id";
            this.col_GSuiteId.Name = "col_GSuiteId";
            this.col_GSuiteId.ReadOnly = true;
            // 
            // col_Office365Id
            // 
            this.col_Office365Id.FillWeight = 30F;
            this.col_Office365Id.HeaderText = "Office 365 Id";
            this.col_Office365Id.Name = "col_Office365Id";
            // 
            // col_Password
            // 
            this.col_Password.FillWeight = 30F;
            this.col_Password.HeaderText = "Password";
            this.col_Password.Name = "col_Password";
            // 
            // pnl_Options
            // 
            this.pnl_Options.Controls.Add(this.chk_Mail);
            this.pnl_Options.Controls.Add(this.chk_Contacts);
            this.pnl_Options.Controls.Add(this.chk_Calendar);
            this.pnl_Options.Controls.Add(this.chk_EmailDateFilter);
            this.pnl_Options.Controls.Add(this.dtp_EmailFrom);
            this.pnl_Options.Controls.Add(this.dtp_EmailTo);
            this.pnl_Options.Controls.Add(this.chk_CalDateFilter);
            this.pnl_Options.Controls.Add(this.dtp_CalFrom);
            this.pnl_Options.Controls.Add(this.dtp_CalTo);
            this.pnl_Options.Controls.Add(this.chk_AdvSettings);
            this.pnl_Options.Controls.Add(this.grp_AdvSettings);
            this.pnl_Options.Controls.Add(this.btn_Start);
            this.pnl_Options.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Options.Location = new System.Drawing.Point(0, 220);
            this.pnl_Options.Name = "pnl_Options";
            this.pnl_Options.Size = new System.Drawing.Size(900, 295);
            this.pnl_Options.TabIndex = 1;
            // 
            // chk_Mail
            // 
            this.chk_Mail.Checked = true;
            this.chk_Mail.Location = new System.Drawing.Point(12, 8);
            this.chk_Mail.Name = "chk_Mail";
            this.chk_Mail.Size = new System.Drawing.Size(100, 22);
            this.chk_Mail.TabIndex = 0;
            this.chk_Mail.Text = "Mails";
            // 
            // chk_Contacts
            // 
            this.chk_Contacts.Location = new System.Drawing.Point(120, 8);
            this.chk_Contacts.Name = "chk_Contacts";
            this.chk_Contacts.Size = new System.Drawing.Size(100, 22);
            this.chk_Contacts.TabIndex = 1;
            this.chk_Contacts.Text = "Contacts";
            // 
            // chk_Calendar
            // 
            this.chk_Calendar.Location = new System.Drawing.Point(228, 8);
            this.chk_Calendar.Name = "chk_Calendar";
            this.chk_Calendar.Size = new System.Drawing.Size(100, 22);
            this.chk_Calendar.TabIndex = 2;
            this.chk_Calendar.Text = "Calendars";
            // 
            // chk_EmailDateFilter
            // 
            this.chk_EmailDateFilter.Location = new System.Drawing.Point(12, 38);
            this.chk_EmailDateFilter.Name = "chk_EmailDateFilter";
            this.chk_EmailDateFilter.Size = new System.Drawing.Size(150, 22);
            this.chk_EmailDateFilter.TabIndex = 3;
            this.chk_EmailDateFilter.Text = "Mail date filter";
            // 
            // dtp_EmailFrom
            // 
            this.dtp_EmailFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_EmailFrom.Location = new System.Drawing.Point(170, 38);
            this.dtp_EmailFrom.Name = "dtp_EmailFrom";
            this.dtp_EmailFrom.Size = new System.Drawing.Size(110, 20);
            this.dtp_EmailFrom.TabIndex = 4;
            // 
            // dtp_EmailTo
            // 
            this.dtp_EmailTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_EmailTo.Location = new System.Drawing.Point(290, 38);
            this.dtp_EmailTo.Name = "dtp_EmailTo";
            this.dtp_EmailTo.Size = new System.Drawing.Size(110, 20);
            this.dtp_EmailTo.TabIndex = 5;
            // 
            // chk_CalDateFilter
            // 
            this.chk_CalDateFilter.Location = new System.Drawing.Point(12, 68);
            this.chk_CalDateFilter.Name = "chk_CalDateFilter";
            this.chk_CalDateFilter.Size = new System.Drawing.Size(150, 22);
            this.chk_CalDateFilter.TabIndex = 6;
            this.chk_CalDateFilter.Text = "Calendar date filter";
            // 
            // dtp_CalFrom
            // 
            this.dtp_CalFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_CalFrom.Location = new System.Drawing.Point(170, 68);
            this.dtp_CalFrom.Name = "dtp_CalFrom";
            this.dtp_CalFrom.Size = new System.Drawing.Size(110, 20);
            this.dtp_CalFrom.TabIndex = 7;
            // 
            // dtp_CalTo
            // 
            this.dtp_CalTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtp_CalTo.Location = new System.Drawing.Point(290, 68);
            this.dtp_CalTo.Name = "dtp_CalTo";
            this.dtp_CalTo.Size = new System.Drawing.Size(110, 20);
            this.dtp_CalTo.TabIndex = 8;
            // 
            // chk_AdvSettings
            // 
            this.chk_AdvSettings.Location = new System.Drawing.Point(12, 98);
            this.chk_AdvSettings.Name = "chk_AdvSettings";
            this.chk_AdvSettings.Size = new System.Drawing.Size(150, 22);
            this.chk_AdvSettings.TabIndex = 9;
            this.chk_AdvSettings.Text = "Advanced Settings";
            this.chk_AdvSettings.CheckedChanged += new System.EventHandler(this.chk_AdvSettings_CheckedChanged);
            // 
            // grp_AdvSettings
            // 
            this.grp_AdvSettings.Controls.Add(this.chk_IncludeFolders);
            this.grp_AdvSettings.Controls.Add(this.txt_IncludeFolders);
            this.grp_AdvSettings.Controls.Add(this.chk_KeepHierarchy);
            this.grp_AdvSettings.Controls.Add(this.chk_FolderMapping);
            this.grp_AdvSettings.Controls.Add(this.dgv_FolderMapping);
            this.grp_AdvSettings.Enabled = false;
            this.grp_AdvSettings.Location = new System.Drawing.Point(12, 122);
            this.grp_AdvSettings.Name = "grp_AdvSettings";
            this.grp_AdvSettings.Size = new System.Drawing.Size(876, 130);
            this.grp_AdvSettings.TabIndex = 10;
            this.grp_AdvSettings.TabStop = false;
            // 
            // chk_IncludeFolders
            // 
            this.chk_IncludeFolders.Location = new System.Drawing.Point(10, 20);
            this.chk_IncludeFolders.Name = "chk_IncludeFolders";
            this.chk_IncludeFolders.Size = new System.Drawing.Size(300, 22);
            this.chk_IncludeFolders.TabIndex = 0;
            this.chk_IncludeFolders.Text = "Only these folders (comma separated):";
            // 
            // txt_IncludeFolders
            // 
            this.txt_IncludeFolders.Location = new System.Drawing.Point(10, 46);
            this.txt_IncludeFolders.Name = "txt_IncludeFolders";
            this.txt_IncludeFolders.Size = new System.Drawing.Size(400, 20);
            this.txt_IncludeFolders.TabIndex = 1;
            // 
            // chk_KeepHierarchy
            // 
            this.chk_KeepHierarchy.Checked = true;
            this.chk_KeepHierarchy.Location = new System.Drawing.Point(10, 80);
            this.chk_KeepHierarchy.Name = "chk_KeepHierarchy";
            this.chk_KeepHierarchy.Size = new System.Drawing.Size(300, 22);
            this.chk_KeepHierarchy.TabIndex = 2;
            this.chk_KeepHierarchy.Text = "Keep the folder hierarchy";
            // 
            // chk_FolderMapping
            // 
            this.chk_FolderMapping.Location = new System.Drawing.Point(440, 20);
            this.chk_FolderMapping.Name = "chk_FolderMapping";
            this.chk_FolderMapping.Size = new System.Drawing.Size(200, 22);
            this.chk_FolderMapping.TabIndex = 3;
            this.chk_FolderMapping.Text = "Folder mapping";
            // 
            // dgv_FolderMapping
            // 
            this.dgv_FolderMapping.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_FolderMapping.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_FolderMapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_OriginalFolder,
            this.col_NewFolder});
            this.dgv_FolderMapping.Location = new System.Drawing.Point(440, 44);
            this.dgv_FolderMapping.Name = "dgv_FolderMapping";
            this.dgv_FolderMapping.RowHeadersVisible = false;
            this.dgv_FolderMapping.Size = new System.Drawing.Size(426, 80);
            this.dgv_FolderMapping.TabIndex = 4;
            // 
            // col_OriginalFolder
            // 
            this.col_OriginalFolder.HeaderText = "Original folder";
            this.col_OriginalFolder.Name = "col_OriginalFolder";
            // 
            // col_NewFolder
            // 
            this.col_NewFolder.HeaderText = "New folder";
            this.col_NewFolder.Name = "col_NewFolder";
            // 
            // btn_Start
            // 
            this.btn_Start.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Start.Location = new System.Drawing.Point(788, 262);
            this.btn_Start.Name = "btn_Start";
            this.btn_Start.Size = new System.Drawing.Size(100, 25);
            this.btn_Start.TabIndex = 11;
            this.btn_Start.Text = "Start";
            this.btn_Start.Click += new System.EventHandler(this.btn_Start_Click);
            // 
            // FilterOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnl_Options);
            this.Controls.Add(this.dgv_OfcCredentials);
            this.Name = "FilterOptions";
            this.Size = new System.Drawing.Size(900, 515);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_OfcCredentials)).EndInit();
            this.pnl_Options.ResumeLayout(false);
            this.grp_AdvSettings.ResumeLayout(false);
            this.grp_AdvSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_FolderMapping)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.DataGridView dgv_OfcCredentials;
        private System.Windows.Forms.DataGridViewCheckBoxColumn col_Select;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_GSuiteId;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Office365Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Password;
        private System.Windows.Forms.Panel pnl_Options;
        internal System.Windows.Forms.CheckBox chk_Mail;
        internal System.Windows.Forms.CheckBox chk_Contacts;
        internal System.Windows.Forms.CheckBox chk_Calendar;
        internal System.Windows.Forms.CheckBox chk_EmailDateFilter;
        internal System.Windows.Forms.DateTimePicker dtp_EmailFrom;
        internal System.Windows.Forms.DateTimePicker dtp_EmailTo;
        internal System.Windows.Forms.CheckBox chk_CalDateFilter;
        internal System.Windows.Forms.DateTimePicker dtp_CalFrom;
        internal System.Windows.Forms.DateTimePicker dtp_CalTo;
        internal System.Windows.Forms.CheckBox chk_AdvSettings;
        private System.Windows.Forms.GroupBox grp_AdvSettings;
        internal System.Windows.Forms.CheckBox chk_IncludeFolders;
        internal System.Windows.Forms.TextBox txt_IncludeFolders;
        internal System.Windows.Forms.CheckBox chk_KeepHierarchy;
        internal System.Windows.Forms.CheckBox chk_FolderMapping;
        internal System.Windows.Forms.DataGridView dgv_FolderMapping;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_OriginalFolder;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_NewFolder;
        internal System.Windows.Forms.Button btn_Start;
    }
}
