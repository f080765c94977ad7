using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GAppsToOffice365.Classes.Common;

namespace GAppsToOffice365.View
{
    /// <summary>
    /// Input screen (step 1): the G Suite accounts to migrate, in dgv_InputCredentials.
    /// </summary>
    public partial class InputUserControl : UserControl
    {
        #region Variables

        static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("InputUserControl");

        /// <summary>
        /// Signed-in single users, { address, password } each.
        /// </summary>
        internal List<string[]> m_SingleUser = new List<string[]>();

        /// <summary>
        /// Processing window shown while a background worker signs in.
        /// </summary>
        internal Processing m_objProcessing = null;

        #endregion

        #region Constructor

        public InputUserControl()
        {
            InitializeComponent();
            m_objProcessing = new Processing();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Closes the processing window.
        /// </summary>
        public void Close()
        {
            try
            {
                if (m_objProcessing != null && !m_objProcessing.IsDisposed)
                {
                    m_objProcessing.Close();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("InputUserControl->Close() : " + ex.Message);
            }
        }

        internal bool InternetConnectionCheck()
        {
            return Constants.InternetConnectionCheck();
        }

        #endregion
    }
}
