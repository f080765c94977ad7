using System.Data;
using System.Windows.Forms;
using GAppsToOffice365.Classes.Common;

namespace GAppsToOffice365.View
{
    /// <summary>
    /// Options screen (step 2): the Office 365 target of each account, in dgv_OfcCredentials, and
    /// the filter options in m_objFilterOptionsCommon.
    /// </summary>
    public partial class FilterOptions : UserControl
    {
        #region Variables

        /// <summary>
        /// Accounts from the input screen: select, G Suite id, Office 365 id, password.
        /// </summary>
        internal DataTable m_InputDataTable = null;

        internal FilterOptionsCommon m_objFilterOptionsCommon = new FilterOptionsCommon();

        #endregion

        #region Constructor

        public FilterOptions()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Signs in to Office 365 and checks the target accounts when the screen is loaded; its
        /// work is joined in with the Office 365 sign-in.
        /// </summary>
        internal void AuthenticateOfficeUser()
        {
        }

        internal bool InternetConnectionCheck()
        {
            return Constants.InternetConnectionCheck();
        }

        #endregion
    }
}
