using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using GAppsToOffice365.Classes.Common;
using GAppsToOffice365.Presenter;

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
        internal Processing m_objProcessing = new Processing();

        internal InputUserControlPresenter m_objPresenter = null;

        /// <summary>
        /// Sign-in workers of one user and of the domain admin; the presenter's timer cancels the
        /// busy one.
        /// </summary>
        internal BackgroundWorker m_objSourceBgWorker = null;

        internal BackgroundWorker m_objDomainBgWorker = null;

        /// <summary>
        /// Users of the loaded CSV: select, G Suite id, Office 365 id, password.
        /// </summary>
        internal DataTable m_CSVDataTable = null;

        #endregion

        #region Constructor

        public InputUserControl()
        {
            InitializeComponent();
            m_objPresenter = new InputUserControlPresenter(this);
            m_objSourceBgWorker = GetWorker(null);
            m_objDomainBgWorker = GetWorker(null);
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
                m_objProcessing.Close();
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

        /// <summary>
        /// The presenter's timer disposes a worker it cancels and drops it: a new one is made then.
        /// </summary>
        private BackgroundWorker GetWorker(BackgroundWorker p_objWorker)
        {
            if (p_objWorker == null)
            {
                p_objWorker = new BackgroundWorker();
                p_objWorker.WorkerSupportsCancellation = true;
                p_objWorker.DoWork += m_objBgWorker_DoWork;
                p_objWorker.RunWorkerCompleted += m_objBgWorker_RunWorkerCompleted;
            }
            return p_objWorker;
        }

        /// <summary>
        /// The table of users the input screen hands on: select, G Suite id, Office 365 id, password.
        /// </summary>
        internal static DataTable NewUsersTable()
        {
            DataTable l_objTable = new DataTable();
            l_objTable.Columns.Add("Select", typeof(bool));
            l_objTable.Columns.Add("GSuiteId");
            l_objTable.Columns.Add("Office365Id");
            l_objTable.Columns.Add("Password");
            return l_objTable;
        }

        #endregion

        #region Events

        private void rdb_SingleUser_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_SingleUser.Clear();
                m_CSVDataTable = null;
                dgv_InputCredentials.DataSource = null;
                dgv_InputCredentials.Rows.Clear();
                checkboxHeader.Checked = false;
                txt_GSuitePassword.Enabled = rdb_SingleUser.Checked;
                btn_OpenCsv.Visible = !rdb_SingleUser.Checked;
                btn_OpenCsv.Enabled = false;
                col_Office365Id.Visible = !rdb_SingleUser.Checked;
                col_Password.HeaderText = rdb_SingleUser.Checked ? "Password" : "Office 365 Password";
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("InputUserControl->rdb_SingleUser_CheckedChanged() : " + ex.Message);
            }
        }

        private void chk_Impersonation_CheckedChanged(object sender, EventArgs e)
        {
            txt_OfcAdminId.Enabled = chk_Impersonation.Checked;
            txt_OfcAdminPassword.Enabled = chk_Impersonation.Checked;
        }

        /// <summary>
        /// One user: checks the fields and signs the user in on the source worker. Domain: checks
        /// the admin address and signs the admin in on the domain worker.
        /// </summary>
        private void btn_SignIn_Click(object sender, EventArgs e)
        {
            try
            {
                string l_strUserId = txt_GSuiteId.Text.Trim();
                if (rdb_SingleUser.Checked)
                {
                    if (string.IsNullOrEmpty(l_strUserId))
                    {
                        SysFramework.Tools.SysUtil.ShowAlert("", m_objPresenter.m_ProjName, MessageClass.Gapps_Id_Pwd, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info);
                        return;
                    }
                    if (string.IsNullOrEmpty(txt_GSuitePassword.Text))
                    {
                        SysFramework.Tools.SysUtil.ShowAlert("", m_objPresenter.m_ProjName, MessageClass.Gapps_Password, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info);
                        return;
                    }
                    m_objSourceBgWorker = GetWorker(m_objSourceBgWorker);
                    BeginInvoke(new Action<object>(m_objSourceBgWorker.RunWorkerAsync), new object[] { new string[] { l_strUserId, txt_GSuitePassword.Text } });
                }
                else
                {
                    if (string.IsNullOrEmpty(l_strUserId))
                    {
                        SysFramework.Tools.SysUtil.ShowAlert("", m_objPresenter.m_ProjName, MessageClass.Gapps_Admin_Id, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info);
                        return;
                    }
                    if (!m_objPresenter.IsValidEmail(l_strUserId))
                    {
                        SysFramework.Tools.SysUtil.ShowAlert("", m_objPresenter.m_ProjName, MessageClass.ValidAdminId, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info);
                        return;
                    }
                    btn_OpenCsv.Enabled = false;
                    m_objDomainBgWorker = GetWorker(m_objDomainBgWorker);
                    BeginInvoke(new Action<object>(m_objDomainBgWorker.RunWorkerAsync), l_strUserId);
                }
                // The worker starts once the processing window is up, so that an alert the sign-in
                // shows comes above it and can be answered.
                m_objProcessing.ShowDialog();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("InputUserControl->btn_SignIn_Click() : " + ex.Message);
            }
        }

        /// <summary>
        /// One user (address and password): Google sign-in, then the password check over IMAP.
        /// Domain (the admin's address): the admin's sign-in.
        /// </summary>
        private void m_objBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string[] l_strCredentials = e.Argument as string[];
                e.Result = l_strCredentials == null ? m_objPresenter.AuthenticateAdminUserForBackup((string)e.Argument)
                    : m_objPresenter.Authenticate(l_strCredentials[0], l_strCredentials[1]) && m_objPresenter.AuthenticateUsingIMAP(l_strCredentials[0], l_strCredentials[1]);
                e.Cancel = ((BackgroundWorker)sender).CancellationPending;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("InputUserControl->m_objBgWorker_DoWork() : " + ex.Message);
                e.Result = false;
            }
        }

        /// <summary>
        /// A signed-in user is listed; a signed-in admin may open the CSV of users.
        /// </summary>
        private void m_objBgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Cancelled by the presenter's timer, which has closed the processing window.
                if (e.Cancelled)
                {
                    return;
                }
                Close();
                if (!(bool)e.Result)
                {
                    SysFramework.Tools.SysUtil.ShowAlert("", m_objPresenter.m_ProjName, txt_GSuiteId.Text.Trim() + MessageClass.Login_Failed, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info);
                }
                else if (rdb_SingleUser.Checked)
                {
                    m_SingleUser.Clear();
                    m_SingleUser.Add(new string[] { txt_GSuiteId.Text.Trim(), txt_GSuitePassword.Text });
                    dgv_InputCredentials.Rows.Clear();
                    m_objPresenter.FillDataGridView(m_SingleUser);
                }
                else
                {
                    btn_OpenCsv.Enabled = true;
                    SysFramework.Tools.SysUtil.ShowAlert("", m_objPresenter.m_ProjName, MessageClass.Select_Csv, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("InputUserControl->m_objBgWorker_RunWorkerCompleted() : " + ex.Message);
            }
        }

        /// <summary>
        /// The signed-in admin's CSV of users (G Suite id, Office 365 id, Office 365 password a line)
        /// fills the grid.
        /// </summary>
        private void btn_OpenCsv_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog l_objDialog = new OpenFileDialog())
                {
                    l_objDialog.Title = MessageClass.OpenCSV;
                    l_objDialog.Filter = "CSV files (*.csv)|*.csv";
                    if (l_objDialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    m_CSVDataTable = NewUsersTable();
                    m_objPresenter.createDataTableForCSV(ref m_CSVDataTable, l_objDialog.FileName);
                    InputDetails.CSVFilePath = l_objDialog.FileName;
                    dgv_InputCredentials.DataSource = m_CSVDataTable;
                    checkboxHeader.Checked = m_CSVDataTable.Rows.Count > 0;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("InputUserControl->btn_OpenCsv_Click() : " + ex.Message);
            }
        }

        /// <summary>
        /// Checks or unchecks every row.
        /// </summary>
        private void checkboxHeader_Click(object sender, EventArgs e)
        {
            try
            {
                dgv_InputCredentials.EndEdit();
                foreach (DataGridViewRow l_objRow in dgv_InputCredentials.Rows)
                {
                    l_objRow.Cells[col_Select.Index].Value = checkboxHeader.Checked;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("InputUserControl->checkboxHeader_Click() : " + ex.Message);
            }
        }

        /// <summary>
        /// A click on a row's check box counts at once.
        /// </summary>
        private void dgv_InputCredentials_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dgv_InputCredentials.IsCurrentCellDirty)
            {
                dgv_InputCredentials.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Hands the checked users and the Office 365 target on to the filter screen.
        /// </summary>
        private void btn_Next_Click(object sender, EventArgs e)
        {
            try
            {
                dgv_InputCredentials.EndEdit();
                // A CSV row, or the one user with no Office 365 target yet and the G Suite password
                DataTable l_objInputTable = NewUsersTable();
                List<string> l_lstUsers = new List<string>();
                foreach (DataGridViewRow l_objRow in dgv_InputCredentials.Rows)
                {
                    if (Convert.ToBoolean(l_objRow.Cells[col_Select.Index].Value))
                    {
                        DataRowView l_objBoundRow = l_objRow.DataBoundItem as DataRowView;
                        l_objInputTable.Rows.Add(l_objBoundRow != null ? l_objBoundRow.Row.ItemArray : new object[] { true, l_objRow.Cells[col_GSuiteId.Index].Value, "", l_objRow.Cells[col_Password.Index].Value });
                        l_lstUsers.Add(l_objRow.Cells[col_GSuiteId.Index].Value.ToString());
                    }
                }
                if (l_lstUsers.Count == 0)
                {
                    SysFramework.Tools.SysUtil.ShowAlert("", m_objPresenter.m_ProjName, MessageClass.Select_One_User, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info);
                    return;
                }
                InputDetails.isSingleUser = rdb_SingleUser.Checked;
                // Manager reads the one user's G Suite id and password from columns 1 and 2.
                InputDetails.m_InputDataTable = l_objInputTable.DefaultView.ToTable(false, "Select", "GSuiteId", "Password");
                InputDetails.m_UserList = l_lstUsers;
                InputDetails.m_ISOffice365UserImpersonation = chk_Impersonation.Checked;
                InputDetails.m_OfcAdminUserId = chk_Impersonation.Checked ? txt_OfcAdminId.Text.Trim() : null;
                InputDetails.m_OfcAdminPassword = chk_Impersonation.Checked ? txt_OfcAdminPassword.Text : null;
                // The filter screen lists each user with an Office 365 id and password: from the
                // CSV, or typed there for one user.
                m_objPresenter.LoadFilterOptionScreen(new FilterOptions { m_InputDataTable = l_objInputTable }, (MainForm)FindForm());
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("InputUserControl->btn_Next_Click() : " + ex.Message);
            }
        }

        #endregion
    }
}
