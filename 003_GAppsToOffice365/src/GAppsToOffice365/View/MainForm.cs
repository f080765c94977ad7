using System;
using System.Windows.Forms;
using GAppsToOffice365.Classes.Common;
using GoogleAppsToOffice365.View;

namespace GAppsToOffice365.View
{
    /// <summary>
    /// Main window: the Home button, the step image and the current screen in Main_Panel.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Variables

        static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("MainForm");

        #endregion

        #region Constructor

        /// <summary>
        /// Opens on step 1 with the input screen. No licence can be activated here, so the program
        /// runs as the demo version.
        /// </summary>
        public MainForm(string p_strKey, string p_strValue)
        {
            InitializeComponent();
            try
            {
                InputDetails.m_bISDemoVersion = true;

                InputUserControl l_objInputUserControl = new InputUserControl();
                l_objInputUserControl.Dock = DockStyle.Fill;
                Main_Panel.Controls.Add(l_objInputUserControl);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm->MainForm() : " + ex.Message);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Home: a new input screen, through the presenter of the screen shown.
        /// </summary>
        private void toolStripHomeBtn_Click(object sender, EventArgs e)
        {
            try
            {
                Control l_objScreen = Main_Panel.Controls.Count > 0 ? Main_Panel.Controls[0] : null;
                if (l_objScreen is FilterOptions)
                    ((FilterOptions)l_objScreen).m_objFilterOptionsPresenter.LoadInputUserControl(new InputUserControl(), this);
                else if (l_objScreen is ExportReport)
                    ((ExportReport)l_objScreen).m_objExportReportPresenter.LoadInputUserControl(new InputUserControl(), this);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm->toolStripHomeBtn_Click() : " + ex.Message);
            }
        }

        #endregion
    }
}
