namespace GAppsToOffice365.View
{
    partial class InputUserControl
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
            this.dgv_InputCredentials = new System.Windows.Forms.DataGridView();
            this.col_Select = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.col_GSuiteId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Password = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.col_Office365Id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.checkboxHeader = new System.Windows.Forms.CheckBox();
            this.pnl_Input = new System.Windows.Forms.Panel();
            this.rdb_SingleUser = new System.Windows.Forms.RadioButton();
            this.rdb_Domain = new System.Windows.Forms.RadioButton();
            this.lbl_GSuiteId = new System.Windows.Forms.Label();
            this.txt_GSuiteId = new System.Windows.Forms.TextBox();
            this.lbl_GSuitePassword = new System.Windows.Forms.Label();
            this.txt_GSuitePassword = new System.Windows.Forms.TextBox();
            this.btn_SignIn = new System.Windows.Forms.Button();
            this.btn_OpenCsv = new System.Windows.Forms.Button();
            this.chk_Impersonation = new System.Windows.Forms.CheckBox();
            this.lbl_OfcAdminId = new System.Windows.Forms.Label();
            this.txt_OfcAdminId = new System.Windows.Forms.TextBox();
            this.lbl_OfcAdminPassword = new System.Windows.Forms.Label();
            this.txt_OfcAdminPassword = new System.Windows.Forms.TextBox();
            this.btn_Next = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_InputCredentials)).BeginInit();
            this.pnl_Input.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_InputCredentials
            // 
            this.dgv_InputCredentials.AllowUserToAddRows = false;
            this.dgv_InputCredentials.AutoGenerateColumns = false;
            this.dgv_InputCredentials.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_InputCredentials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_InputCredentials.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_Select,
            this.col_GSuiteId,
            this.col_Password,
            this.col_Office365Id});
            this.dgv_InputCredentials.Controls.Add(this.checkboxHeader);
            this.dgv_InputCredentials.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_InputCredentials.Location = new System.Drawing.Point(0, 110);
            this.dgv_InputCredentials.Name = "dgv_InputCredentials";
            this.dgv_InputCredentials.RowHeadersVisible = false;
            this.dgv_InputCredentials.Size = new System.Drawing.Size(900, 405);
            this.dgv_InputCredentials.TabIndex = 1;
            this.dgv_InputCredentials.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgv_InputCredentials_CurrentCellDirtyStateChanged);
            // 
            // col_Select
            // 
            this.col_Select.DataPropertyName = "Select";
            this.col_Select.FillWeight = 10F;
            this.col_Select.HeaderText = "";
            this.col_Select.Name = "col_Select";
            // 
            // col_GSuiteId
            // 
            this.col_GSuiteId.DataPropertyName = "GSuiteId";
            this.col_GSuiteId.FillWeight = 45F;
            this.col_GSuiteId.HeaderText = "G Suite Id";
            this.col_GSuiteId.Name = "col_GSuiteId";
            // 
            // col_Password
            // 
            this.col_Password.DataPropertyName = "Password";
            this.col_Password.FillWeight = 45F;
            this.col_Password.HeaderText = "Password";
            this.col_Password.Name = "col_Password";
            // 
            // col_Office365Id
            // 
            this.col_Office365Id.DataPropertyName = "Office365Id";
            this.col_Office365Id.FillWeight = 45F;
            this.col_Office365Id.HeaderText = "Office 365 Id";
            this.col_Office365Id.Name = "col_Office365Id";
            this.col_Office365Id.Visible = false;
            // 
            // checkboxHeader
            // 
            this.checkboxHeader.Location = new System.Drawing.Point(6, 4);
            this.checkboxHeader.Name = "checkboxHeader";
            this.checkboxHeader.Size = new System.Drawing.Size(15, 14);
            this.checkboxHeader.TabIndex = 1;
            this.checkboxHeader.Click += new System.EventHandler(this.checkboxHeader_Click);
            // 
            // pnl_Input
            // 
            this.pnl_Input.Controls.Add(this.rdb_SingleUser);
            this.pnl_Input.Controls.Add(this.rdb_Domain);
            this.pnl_Input.Controls.Add(this.lbl_GSuiteId);
            this.pnl_Input.Controls.Add(this.txt_GSuiteId);
            this.pnl_Input.Controls.Add(this.lbl_GSuitePassword);
            this.pnl_Input.Controls.Add(this.txt_GSuitePassword);
            this.pnl_Input.Controls.Add(this.btn_SignIn);
            this.pnl_Input.Controls.Add(this.btn_OpenCsv);
            this.pnl_Input.Controls.Add(this.chk_Impersonation);
            this.pnl_Input.Controls.Add(this.lbl_OfcAdminId);
            this.pnl_Input.Controls.Add(this.txt_OfcAdminId);
            this.pnl_Input.Controls.Add(this.lbl_OfcAdminPassword);
            this.pnl_Input.Controls.Add(this.txt_OfcAdminPassword);
            this.pnl_Input.Controls.Add(this.btn_Next);
            this.pnl_Input.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_Input.Location = new System.Drawing.Point(0, 0);
            this.pnl_Input.Name = "pnl_Input";
            this.pnl_Input.Size = new System.Drawing.Size(900, 110);
            this.pnl_Input.TabIndex = 0;
            // 
            // rdb_SingleUser
            // 
            this.rdb_SingleUser.AutoSize = true;
            this.rdb_SingleUser.Checked = true;
            this.rdb_SingleUser.Location = new System.Drawing.Point(10, 10);
            this.rdb_SingleUser.Name = "rdb_SingleUser";
            this.rdb_SingleUser.Size = new System.Drawing.Size(70, 17);
            this.rdb_SingleUser.TabIndex = 0;
            this.rdb_SingleUser.TabStop = true;
            this.rdb_SingleUser.Text = "One user";
            this.rdb_SingleUser.CheckedChanged += new System.EventHandler(this.rdb_SingleUser_CheckedChanged);
            // 
            // rdb_Domain
            // 
            this.rdb_Domain.AutoSize = true;
            this.rdb_Domain.Location = new System.Drawing.Point(110, 10);
            this.rdb_Domain.Name = "rdb_Domain";
            this.rdb_Domain.Size = new System.Drawing.Size(220, 17);
            this.rdb_Domain.TabIndex = 1;
            this.rdb_Domain.Text = "Domain (admin and a CSV of users)";
            // 
            // lbl_GSuiteId
            // 
            this.lbl_GSuiteId.AutoSize = true;
            this.lbl_GSuiteId.Location = new System.Drawing.Point(10, 43);
            this.lbl_GSuiteId.Name = "lbl_GSuiteId";
            this.lbl_GSuiteId.Size = new System.Drawing.Size(60, 13);
            this.lbl_GSuiteId.TabIndex = 2;
            this.lbl_GSuiteId.Text = "G Suite Id:";
            // 
            // txt_GSuiteId
            // 
            this.txt_GSuiteId.Location = new System.Drawing.Point(110, 40);
            this.txt_GSuiteId.Name = "txt_GSuiteId";
            this.txt_GSuiteId.Size = new System.Drawing.Size(220, 20);
            this.txt_GSuiteId.TabIndex = 3;
            // 
            // lbl_GSuitePassword
            // 
            this.lbl_GSuitePassword.AutoSize = true;
            this.lbl_GSuitePassword.Location = new System.Drawing.Point(345, 43);
            this.lbl_GSuitePassword.Name = "lbl_GSuitePassword";
            this.lbl_GSuitePassword.Size = new System.Drawing.Size(56, 13);
            this.lbl_GSuitePassword.TabIndex = 4;
            this.lbl_GSuitePassword.Text = "Password:";
            // 
            // txt_GSuitePassword
            // 
            this.txt_GSuitePassword.Location = new System.Drawing.Point(410, 40);
            this.txt_GSuitePassword.Name = "txt_GSuitePassword";
            this.txt_GSuitePassword.PasswordChar = '*';
            this.txt_GSuitePassword.Size = new System.Drawing.Size(150, 20);
            this.txt_GSuitePassword.TabIndex = 5;
            // 
            // btn_SignIn
            // 
            this.btn_SignIn.Location = new System.Drawing.Point(575, 38);
            this.btn_SignIn.Name = "btn_SignIn";
            this.btn_SignIn.Size = new System.Drawing.Size(75, 23);
            this.btn_SignIn.TabIndex = 6;
            this.btn_SignIn.Text = "Sign In";
            this.btn_SignIn.Click += new System.EventHandler(this.btn_SignIn_Click);
            // 
            // btn_OpenCsv
            // 
            this.btn_OpenCsv.Enabled = false;
            this.btn_OpenCsv.Location = new System.Drawing.Point(660, 38);
            this.btn_OpenCsv.Name = "btn_OpenCsv";
            this.btn_OpenCsv.Size = new System.Drawing.Size(75, 23);
            this.btn_OpenCsv.TabIndex = 7;
            this.btn_OpenCsv.Text = "Open CSV";
            this.btn_OpenCsv.Visible = false;
            this.btn_OpenCsv.Click += new System.EventHandler(this.btn_OpenCsv_Click);
            // 
            // chk_Impersonation
            // 
            this.chk_Impersonation.AutoSize = true;
            this.chk_Impersonation.Location = new System.Drawing.Point(10, 77);
            this.chk_Impersonation.Name = "chk_Impersonation";
            this.chk_Impersonation.Size = new System.Drawing.Size(200, 17);
            this.chk_Impersonation.TabIndex = 8;
            this.chk_Impersonation.Text = "Office 365 admin (impersonation)";
            this.chk_Impersonation.CheckedChanged += new System.EventHandler(this.chk_Impersonation_CheckedChanged);
            // 
            // lbl_OfcAdminId
            // 
            this.lbl_OfcAdminId.AutoSize = true;
            this.lbl_OfcAdminId.Location = new System.Drawing.Point(220, 78);
            this.lbl_OfcAdminId.Name = "lbl_OfcAdminId";
            this.lbl_OfcAdminId.Size = new System.Drawing.Size(52, 13);
            this.lbl_OfcAdminId.TabIndex = 9;
            this.lbl_OfcAdminId.Text = "Admin Id:";
            // 
            // txt_OfcAdminId
            // 
            this.txt_OfcAdminId.Enabled = false;
            this.txt_OfcAdminId.Location = new System.Drawing.Point(280, 75);
            this.txt_OfcAdminId.Name = "txt_OfcAdminId";
            this.txt_OfcAdminId.Size = new System.Drawing.Size(220, 20);
            this.txt_OfcAdminId.TabIndex = 10;
            // 
            // lbl_OfcAdminPassword
            // 
            this.lbl_OfcAdminPassword.AutoSize = true;
            this.lbl_OfcAdminPassword.Location = new System.Drawing.Point(510, 78);
            this.lbl_OfcAdminPassword.Name = "lbl_OfcAdminPassword";
            this.lbl_OfcAdminPassword.Size = new System.Drawing.Size(56, 13);
            this.lbl_OfcAdminPassword.TabIndex = 11;
            this.lbl_OfcAdminPassword.Text = "Password:";
            // 
            // txt_OfcAdminPassword
            // 
            this.txt_OfcAdminPassword.Enabled = false;
            this.txt_OfcAdminPassword.Location = new System.Drawing.Point(575, 75);
            this.txt_OfcAdminPassword.Name = "txt_OfcAdminPassword";
            this.txt_OfcAdminPassword.PasswordChar = '*';
            this.txt_OfcAdminPassword.Size = new System.Drawing.Size(150, 20);
            this.txt_OfcAdminPassword.TabIndex = 12;
            // 
            // btn_Next
            // 
            this.btn_Next.Location = new System.Drawing.Point(810, 73);
            this.btn_Next.Name = "btn_Next";
            this.btn_Next.Size = new System.Drawing.Size(75, 23);
            this.btn_Next.TabIndex = 13;
            this.btn_Next.Text = "Next";
            this.btn_Next.Click += new System.EventHandler(this.btn_Next_Click);
            // 
            // InputUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgv_InputCredentials);
            this.Controls.Add(this.pnl_Input);
            this.Name = "InputUserControl";
            this.Size = new System.Drawing.Size(900, 515);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_InputCredentials)).EndInit();
            this.pnl_Input.ResumeLayout(false);
            this.pnl_Input.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.DataGridView dgv_InputCredentials;
        private System.Windows.Forms.DataGridViewCheckBoxColumn col_Select;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_GSuiteId;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Password;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Office365Id;
        internal System.Windows.Forms.CheckBox checkboxHeader;
        private System.Windows.Forms.Panel pnl_Input;
        private System.Windows.Forms.RadioButton rdb_SingleUser;
        internal System.Windows.Forms.RadioButton rdb_Domain;
        private System.Windows.Forms.Label lbl_GSuiteId;
        internal System.Windows.Forms.TextBox txt_GSuiteId;
        private System.Windows.Forms.Label lbl_GSuitePassword;
        internal System.Windows.Forms.TextBox txt_GSuitePassword;
        internal System.Windows.Forms.Button btn_SignIn;
        private System.Windows.Forms.Button btn_OpenCsv;
        private System.Windows.Forms.CheckBox chk_Impersonation;
        private System.Windows.Forms.Label lbl_OfcAdminId;
        private System.Windows.Forms.TextBox txt_OfcAdminId;
        private System.Windows.Forms.Label lbl_OfcAdminPassword;
        private System.Windows.Forms.TextBox txt_OfcAdminPassword;
        internal System.Windows.Forms.Button btn_Next;
    }
}
