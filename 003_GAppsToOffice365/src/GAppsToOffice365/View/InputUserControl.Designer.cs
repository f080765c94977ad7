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
            this.checkboxHeader = new System.Windows.Forms.CheckBox();
            this.m_objSourceBgWorker = new System.ComponentModel.BackgroundWorker();
            this.m_objDomainBgWorker = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_InputCredentials)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv_InputCredentials
            // 
            this.dgv_InputCredentials.AllowUserToAddRows = false;
            this.dgv_InputCredentials.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_InputCredentials.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_InputCredentials.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.col_Select,
            this.col_GSuiteId,
            this.col_Password});
            this.dgv_InputCredentials.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_InputCredentials.Location = new System.Drawing.Point(0, 0);
            this.dgv_InputCredentials.Name = "dgv_InputCredentials";
            this.dgv_InputCredentials.RowHeadersVisible = false;
            this.dgv_InputCredentials.Size = new System.Drawing.Size(900, 515);
            this.dgv_InputCredentials.TabIndex = 0;
            // 
            // col_Select
            // 
            this.col_Select.FillWeight = 10F;
            this.col_Select.HeaderText = "";
            this.col_Select.Name = "col_Select";
            // 
            // col_GSuiteId
            // 
            this.col_GSuiteId.FillWeight = 45F;
            this.col_GSuiteId.HeaderText = "G Suite Id";
            this.col_GSuiteId.Name = "col_GSuiteId";
            // 
            // col_Password
            // 
            this.col_Password.FillWeight = 45F;
            this.col_Password.HeaderText = "Password";
            this.col_Password.Name = "col_Password";
            // 
            // checkboxHeader
            // 
            this.checkboxHeader.Location = new System.Drawing.Point(6, 4);
            this.checkboxHeader.Name = "checkboxHeader";
            this.checkboxHeader.Size = new System.Drawing.Size(15, 14);
            this.checkboxHeader.TabIndex = 1;
            // 
            // m_objSourceBgWorker
            // 
            this.m_objSourceBgWorker.WorkerSupportsCancellation = true;
            // 
            // m_objDomainBgWorker
            // 
            this.m_objDomainBgWorker.WorkerSupportsCancellation = true;
            // 
            // InputUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkboxHeader);
            this.Controls.Add(this.dgv_InputCredentials);
            this.Name = "InputUserControl";
            this.Size = new System.Drawing.Size(900, 515);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_InputCredentials)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.DataGridView dgv_InputCredentials;
        private System.Windows.Forms.DataGridViewCheckBoxColumn col_Select;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_GSuiteId;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Password;
        internal System.Windows.Forms.CheckBox checkboxHeader;
        internal System.ComponentModel.BackgroundWorker m_objSourceBgWorker;
        internal System.ComponentModel.BackgroundWorker m_objDomainBgWorker;
    }
}
