using System;
using System.Windows.Forms;
using GAppsToOffice365.Classes.Common;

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
    }
}
