namespace GAppsToOffice365.View
{
    partial class MainForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripHomeBtn = new System.Windows.Forms.ToolStripButton();
            this.Step_Panel = new System.Windows.Forms.Panel();
            this.Main_Panel = new System.Windows.Forms.Panel();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripHomeBtn});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(900, 25);
            this.toolStrip.TabIndex = 0;
            // 
            // toolStripHomeBtn
            // 
            this.toolStripHomeBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripHomeBtn.Enabled = false;
            this.toolStripHomeBtn.Name = "toolStripHomeBtn";
            this.toolStripHomeBtn.Size = new System.Drawing.Size(44, 22);
            this.toolStripHomeBtn.Text = "Home";
            this.toolStripHomeBtn.Click += new System.EventHandler(this.toolStripHomeBtn_Click);
            // 
            // Step_Panel
            // 
            this.Step_Panel.BackgroundImage = global::GSuiteToOffice365.Properties.Resources.step1;
            this.Step_Panel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Step_Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.Step_Panel.Location = new System.Drawing.Point(0, 25);
            this.Step_Panel.Name = "Step_Panel";
            this.Step_Panel.Size = new System.Drawing.Size(900, 60);
            this.Step_Panel.TabIndex = 1;
            // 
            // Main_Panel
            // 
            this.Main_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Main_Panel.Location = new System.Drawing.Point(0, 85);
            this.Main_Panel.Name = "Main_Panel";
            this.Main_Panel.Size = new System.Drawing.Size(900, 515);
            this.Main_Panel.TabIndex = 2;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.Main_Panel);
            this.Controls.Add(this.Step_Panel);
            this.Controls.Add(this.toolStrip);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "G Suite to Office 365 Migrator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        internal System.Windows.Forms.ToolStripButton toolStripHomeBtn;
        internal System.Windows.Forms.Panel Step_Panel;
        internal System.Windows.Forms.Panel Main_Panel;
    }
}
