using System;
using System.Windows.Forms;
using GAppsToOffice365.Classes.Common;
using GAppsToOffice365.Presenter;
using SysFramework.Tools;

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
        /// Opens on step 1 with the input screen, as Home shows it. No licence can be activated
        /// here, so the program runs as the demo version.
        /// </summary>
        public MainForm(string p_strKey, string p_strValue)
        {
            InitializeComponent();
            try
            {
                InputDetails.m_bISDemoVersion = true;
                new FilterOptionsPresenter(null).LoadInputUserControl(new InputUserControl(), this);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm->MainForm() : " + ex.Message);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Home: a new input screen.
        /// </summary>
        private void toolStripHomeBtn_Click(object sender, EventArgs e)
        {
            try
            {
                new FilterOptionsPresenter(null).LoadInputUserControl(new InputUserControl(), this);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm->toolStripHomeBtn_Click() : " + ex.Message);
            }
        }

        /// <summary>
        /// Closing the window asks first; it stays open unless the user confirms.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                e.Cancel = SysUtil.ShowAlert(null, System.Configuration.ConfigurationSettings.AppSettings["ProjectName"], MessageClass.ASK_EXIT, null, null, Choice.RetryOK, IconType.W) != DialogResult.OK;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MainForm->MainForm_FormClosing() : " + ex.Message);
            }
        }

        #endregion
    }
}
