/*
 * Drives the migration options screen: it reads the category, date and folder options into
 * m_objFilterOptionsCommon, checks the Office 365 target of each ticked account row, and on Start
 * hands the ticked accounts to the export report screen. Its methods rely on static InputDetails
 * fields: the impersonation flag and admin credentials going in, the user list and export table
 * coming out. AuthenticateOfficeUser fills the grid through the presenter and then checks it.
 * btn_Start_Click commits pending grid edits, reads the options, checks the targets, builds the
 * export table, loads the report screen and only then starts exporting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GAppsToOffice365.Classes.Common;
using GAppsToOffice365.Presenter;
using GoogleAppsToOffice365.View;
using SysFramework.Tools;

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
        /// Each method catches its own exceptions and logs them here under its name; none is
        /// rethrown to the caller.
        /// </summary>
        static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("FilterOptions");

        /// <summary>
        /// Accounts from the input screen: select, G Suite id, Office 365 id, password.
        /// </summary>
        internal DataTable m_InputDataTable = null;

        /// <summary>
        /// Written only by ReadFilterOptions, and only after every check passes, so a failed read
        /// leaves the earlier values in place.
        /// </summary>
        internal FilterOptionsCommon m_objFilterOptionsCommon = new FilterOptionsCommon();

        internal FilterOptionsPresenter m_objFilterOptionsPresenter = null;

        /// <summary>
        /// Holds the Office 365 sign-ins (PowerShell, impersonation) and the project name; it needs
        /// no input screen.
        /// </summary>
        private InputUserControlPresenter m_objInputUserControlPresenter = null;

        #endregion

        #region Constructor

        public FilterOptions()
        {
            InitializeComponent();
            m_objFilterOptionsPresenter = new FilterOptionsPresenter(this);
            m_objInputUserControlPresenter = new InputUserControlPresenter(null);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Lists the selected accounts in dgv_OfcCredentials, signs the Office 365 admin in (with
        /// impersonation) and checks each account's Office 365 target.
        /// </summary>
        internal void AuthenticateOfficeUser()
        {
            try
            {
                m_objFilterOptionsPresenter.InsertRowsToDGV();
                // With impersonation on, the admin's PowerShell sign-in is tried first and a null
                // result counts as a failure; the targets are then not checked at all. Without
                // impersonation, && skips the PowerShell call.
                if (InputDetails.m_ISOffice365UserImpersonation && m_objInputUserControlPresenter.ExcutePowershellCommands(InputDetails.m_OfcAdminUserId, InputDetails.m_OfcAdminPassword) == null)
                {
                    SysUtil.ShowAlert(null, m_objInputUserControlPresenter.m_ProjName, InputDetails.m_OfcAdminUserId + MessageClass.Login_Failed, null, null, Choice.OK, IconType.W);
                    return;
                }
                // The success alert appears only when every ticked row passes; CheckOfficeTargets
                // shows its own warning otherwise.
                if (CheckOfficeTargets())
                {
                    SysUtil.ShowAlert(null, m_objInputUserControlPresenter.m_ProjName, MessageClass.Ofc365_Login_Success, null, null, Choice.OK, IconType.Info);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FilterOptions->AuthenticateOfficeUser() : " + ex.Message);
            }
        }

        /// <summary>
        /// Checks the Office 365 target of every selected row: as the admin with impersonation,
        /// else with the row's own password. A target that fails is unselected.
        /// </summary>
        /// <returns>true when every selected row's target signs in</returns>
        private bool CheckOfficeTargets()
        {
            // Starts true and stays true when no row is ticked, so an empty selection passes here;
            // btn_Start_Click catches that case separately.
            bool l_blAllValid = true;
            try
            {
                foreach (DataGridViewRow l_objRow in dgv_OfcCredentials.Rows)
                {
                    // Column 0 is the select checkbox; an empty cell converts to false, so rows
                    // that were never ticked are skipped.
                    if (!Convert.ToBoolean(l_objRow.Cells[0].Value))
                        continue;
                    // Columns 2 and 3 are the Office 365 id and password; Convert.ToString turns a
                    // null cell into "", which IsNullOrEmpty then catches.
                    string l_strOfcId = Convert.ToString(l_objRow.Cells[2].Value);
                    string l_strOfcPassword = Convert.ToString(l_objRow.Cells[3].Value);
                    // A missing id always stops the check. A missing password stops it only
                    // without impersonation, because the admin credentials are used otherwise. The
                    // method returns at once, so later rows are left unchecked and nothing is
                    // unticked.
                    if (string.IsNullOrEmpty(l_strOfcId) || (!InputDetails.m_ISOffice365UserImpersonation && string.IsNullOrEmpty(l_strOfcPassword)))
                    {
                        SysUtil.ShowAlert(null, m_objInputUserControlPresenter.m_ProjName, InputDetails.m_ISOffice365UserImpersonation ? MessageClass.Ofc_365_Credentials : MessageClass.OfcCredWithoutImpersonation, null, null, Choice.OK, IconType.W);
                        return false;
                    }
                    // With impersonation, the presenter check with the admin credentials and an
                    // Exchange2013 impersonation sign-in must both succeed, and the second is
                    // skipped when the first fails. Without impersonation, only the row's own id
                    // and password are used.
                    bool l_blValid = InputDetails.m_ISOffice365UserImpersonation
                        ? m_objFilterOptionsPresenter.ValidateOffice365EmailID(l_strOfcId, InputDetails.m_OfcAdminUserId, InputDetails.m_OfcAdminPassword)
                            && m_objInputUserControlPresenter.AuthenticateUserImpersonation(l_strOfcId, InputDetails.m_OfcAdminUserId, InputDetails.m_OfcAdminPassword, Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013) != null
                        : m_objFilterOptionsPresenter.ValidateOffice365EmailID(l_strOfcId, l_strOfcPassword);
                    if (!l_blValid)
                    {
                        // The failing row is unticked, so a second Start skips it. The loop goes
                        // on to collect every failing row before the single alert below.
                        l_objRow.Cells[0].Value = false;
                        l_blAllValid = false;
                    }
                }
                if (!l_blAllValid)
                {
                    SysUtil.ShowAlert(null, m_objInputUserControlPresenter.m_ProjName, MessageClass.Ofc365_Valid_User_Pwd, null, null, Choice.OK, IconType.W);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FilterOptions->CheckOfficeTargets() : " + ex.Message);
                // An exception counts as a failed check, so Start does not go ahead.
                l_blAllValid = false;
            }
            return l_blAllValid;
        }

        /// <summary>
        /// Reads the options into m_objFilterOptionsCommon; a missing or wrong value is shown
        /// to the user.
        /// </summary>
        /// <returns>true when the options are complete</returns>
        private bool ReadFilterOptions()
        {
            try
            {
                if (!chk_Mail.Checked && !chk_Contacts.Checked && !chk_Calendar.Checked)
                {
                    SysUtil.ShowAlert(null, m_objInputUserControlPresenter.m_ProjName, MessageClass.Atleast1Category, null, null, Choice.OK, IconType.W);
                    return false;
                }
                // Only the .Date parts are compared, so the time of day is ignored and a one-day
                // range with From equal to To is accepted.
                if (chk_EmailDateFilter.Checked && dtp_EmailFrom.Value.Date > dtp_EmailTo.Value.Date)
                {
                    SysUtil.ShowAlert(null, m_objInputUserControlPresenter.m_ProjName, MessageClass.Apply_Mail_Filter, null, null, Choice.OK, IconType.W);
                    return false;
                }
                if (chk_CalDateFilter.Checked && dtp_CalFrom.Value.Date > dtp_CalTo.Value.Date)
                {
                    SysUtil.ShowAlert(null, m_objInputUserControlPresenter.m_ProjName, MessageClass.Apply_Cal_Filter, null, null, Choice.OK, IconType.W);
                    return false;
                }
                List<string> l_lstIncludeFolders = null;
                if (chk_AdvSettings.Checked && chk_IncludeFolders.Checked)
                {
                    // Example: " Inbox, ,Sent " becomes ["Inbox", "Sent"]; blank pieces are
                    // dropped, so text made only of commas or spaces leaves the list empty and
                    // raises the alert.
                    l_lstIncludeFolders = txt_IncludeFolders.Text.Split(',').Select(p_strFolder => p_strFolder.Trim()).Where(p_strFolder => p_strFolder != "").ToList();
                    if (l_lstIncludeFolders.Count == 0)
                    {
                        SysUtil.ShowAlert(null, MessageClass.Advanced_Setting, MessageClass.Folder_Name, null, null, Choice.OK, IconType.W);
                        return false;
                    }
                }
                Dictionary<string, string> l_objFolderMapping = null;
                if (chk_AdvSettings.Checked && chk_FolderMapping.Checked)
                {
                    l_objFolderMapping = new Dictionary<string, string>();
                    foreach (DataGridViewRow l_objRow in dgv_FolderMapping.Rows)
                    {
                        // Convert.ToString turns a null cell into "", so Trim cannot throw on the
                        // grid's empty new-row, which the next check skips as a fully blank row.
                        string l_strOriginal = Convert.ToString(l_objRow.Cells[0].Value).Trim();
                        string l_strNew = Convert.ToString(l_objRow.Cells[1].Value).Trim();
                        if (l_strOriginal == "" && l_strNew == "")
                            continue;
                        if (l_strOriginal == "" || l_strNew == "")
                        {
                            SysUtil.ShowAlert(null, MessageClass.Advanced_Setting, l_strOriginal == "" ? MessageClass.Original_Folder_Name : MessageClass.New_Folder_Name, null, null, Choice.OK, IconType.W);
                            return false;
                        }
                        // The indexer is used rather than Add, so a repeated original folder keeps
                        // the last new name instead of throwing.
                        l_objFolderMapping[l_strOriginal] = l_strNew;
                    }
                    if (l_objFolderMapping.Count == 0)
                    {
                        SysUtil.ShowAlert(null, MessageClass.Advanced_Setting, MessageClass.Original_New_Folder_Name, null, null, Choice.OK, IconType.W);
                        return false;
                    }
                }

                m_objFilterOptionsCommon.MailSelected = chk_Mail.Checked;
                m_objFilterOptionsCommon.ContactSelected = chk_Contacts.Checked;
                m_objFilterOptionsCommon.CalendarSelected = chk_Calendar.Checked;
                m_objFilterOptionsCommon.EmailDateFilter = chk_EmailDateFilter.Checked;
                m_objFilterOptionsCommon.EmailFrom = dtp_EmailFrom.Value.Date;
                // The range is widened to the end of the To day: 5 March becomes 5 March
                // 23:59:59.9999999, which makes that whole day inclusive. The dates are stored
                // even when the filter box is off; EmailDateFilter says whether they apply.
                m_objFilterOptionsCommon.EmailTo = dtp_EmailTo.Value.Date.AddDays(1).AddTicks(-1);
                m_objFilterOptionsCommon.CalendarDateFilter = chk_CalDateFilter.Checked;
                m_objFilterOptionsCommon.CalFrom = dtp_CalFrom.Value.Date;
                m_objFilterOptionsCommon.CalTo = dtp_CalTo.Value.Date.AddDays(1).AddTicks(-1);
                m_objFilterOptionsCommon.ISAdvSettings = chk_AdvSettings.Checked;
                // The include-folder and mapping flags are true exactly when the matching value
                // was built above, that is, when advanced settings and that option's box are both
                // checked.
                m_objFilterOptionsCommon.isIncludeFolderList = l_lstIncludeFolders != null;
                m_objFilterOptionsCommon.IncludeFolderList = l_lstIncludeFolders;
                m_objFilterOptionsCommon.FolderMapping = l_objFolderMapping != null;
                m_objFilterOptionsCommon.FolderMappingDict = l_objFolderMapping;
                // The hierarchy is kept whenever advanced settings are off; the hierarchy box only
                // counts when they are on.
                m_objFilterOptionsCommon.isMaintainFolderHierarchy = !chk_AdvSettings.Checked || chk_KeepHierarchy.Checked;
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FilterOptions->ReadFilterOptions() : " + ex.Message);
                return false;
            }
        }

        internal bool InternetConnectionCheck()
        {
            return Constants.InternetConnectionCheck();
        }

        #endregion

        #region Events

        private void chk_AdvSettings_CheckedChanged(object sender, EventArgs e)
        {
            // The group starts disabled in the designer and follows this box from then on. Its
            // values are still ignored by ReadFilterOptions while the box is off.
            grp_AdvSettings.Enabled = chk_AdvSettings.Checked;
        }

        /// <summary>
        /// Start: the options and the checked accounts with their Office 365 targets go to the
        /// export report screen, and the migration begins.
        /// </summary>
        private void btn_Start_Click(object sender, EventArgs e)
        {
            try
            {
                // EndEdit commits a cell still being edited, so the last tick or typed text is in
                // the cell values read below.
                dgv_OfcCredentials.EndEdit();
                dgv_FolderMapping.EndEdit();
                // The options are read first, so invalid options stop Start before any Office 365
                // sign-in is tried; || skips the target check when reading fails.
                if (!ReadFilterOptions() || !CheckOfficeTargets())
                    return;
                DataTable l_objExportTable = new DataTable();
                l_objExportTable.Columns.Add("GSuiteUserID");
                l_objExportTable.Columns.Add("Office365UserID");
                l_objExportTable.Columns.Add("Password");
                List<string> l_lstUsers = new List<string>();
                foreach (DataGridViewRow l_objRow in dgv_OfcCredentials.Rows)
                {
                    if (Convert.ToBoolean(l_objRow.Cells[0].Value))
                    {
                        l_lstUsers.Add(Convert.ToString(l_objRow.Cells[1].Value));
                        // Rows keep the grid order and carry G Suite id, Office 365 id and
                        // password, the password even under impersonation.
                        l_objExportTable.Rows.Add(l_objRow.Cells[1].Value, l_objRow.Cells[2].Value, l_objRow.Cells[3].Value);
                    }
                }
                // This is reached only when no row is ticked, because a failing ticked row already
                // made CheckOfficeTargets return false above.
                if (l_lstUsers.Count == 0)
                {
                    SysUtil.ShowAlert(null, m_objInputUserControlPresenter.m_ProjName, MessageClass.Select_Account_to_export, null, null, Choice.OK, IconType.W);
                    return;
                }
                // Both values are stored in InputDetails before the report screen is loaded and
                // exporting starts.
                InputDetails.m_UserList = l_lstUsers;
                InputDetails.ExportDataTable = l_objExportTable;
                // A parent form of another type throws here, and the exception is logged below;
                // Start then does nothing more.
                MainForm l_objMainForm = (MainForm)this.ParentForm;
                ExportReport l_objExportReport = new ExportReport { m_objMainForm = l_objMainForm };
                // The report screen is loaded before StartExporting, which receives the same
                // ExportReport instance.
                m_objFilterOptionsPresenter.LoadExportReportScreen(l_objExportReport, l_objMainForm);
                m_objFilterOptionsPresenter.StartExporting(InputDetails.ExportDataTable, l_objExportReport);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FilterOptions->btn_Start_Click() : " + ex.Message);
            }
        }

        #endregion
    }
}
