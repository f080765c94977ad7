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
            ((System.ComponentModel.ISupportInitialize)(this.dgv_OfcCredentials)).BeginInit();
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
            this.dgv_OfcCredentials.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_OfcCredentials.Location = new System.Drawing.Point(0, 0);
            this.dgv_OfcCredentials.Name = "dgv_OfcCredentials";
            this.dgv_OfcCredentials.RowHeadersVisible = false;
            this.dgv_OfcCredentials.Size = new System.Drawing.Size(900, 515);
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
            // FilterOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgv_OfcCredentials);
            this.Name = "FilterOptions";
            this.Size = new System.Drawing.Size(900, 515);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_OfcCredentials)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.DataGridView dgv_OfcCredentials;
        private System.Windows.Forms.DataGridViewCheckBoxColumn col_Select;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_GSuiteId;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Office365Id;
        private System.Windows.Forms.DataGridViewTextBoxColumn col_Password;
    }
}
