/*
 * Checks Office 365 credentials, swaps the views hosted in the main form, copies checked input
 * rows into the credentials grid, and runs the migration on a background worker. Credential checks
 * first call Exchange autodiscover and then try a shallow EWS folder lookup; only a successful
 * lookup returns true. StartExporting saves the report view and data table in fields, and the
 * DoWork handler reads those fields rather than the worker argument. DoWork renames two Gmail
 * folder labels inside the shared filter options, then migrates users two at a time with one
 * Manager per user. Apart from the constructor, each method catches its exceptions instead of
 * rethrowing them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Independentsoft.Exchange;
using Independentsoft.Exchange.Autodiscover;

using GoogleAppsToOffice365;
using GAppsToOffice365.Classes.Common;
using GAppsToOffice365.View;
using SysFramework.Tools;

namespace GAppsToOffice365.Presenter
{
    public class FilterOptionsPresenter
    {
        #region Variables
        /// <summary>
        /// Static, so every presenter instance writes to the same named logger.
        /// </summary>
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("FilterOptionsPresenter");
        private string m_ProjName = null;
        private FilterOptions filterOptions = null;
        DataSourceCommon.ClsSourceCredentials m_objClsSourceCredentials = null;
        GoogleAppsToOffice365.View.ExportReport m_objExportReport = null;
        DataTable m_ExportDataTable = null;
        /// <summary>
        /// Each parallel job in DoWork overwrites this, so after a run it holds whichever job's
        /// manager was assigned last.
        /// </summary>
        private GoogleAppsToOffice365.Model.Manager m_objManager = null;
        #endregion

        #region Constructor
        public FilterOptionsPresenter(FilterOptions filterOptions)
        {
            this.filterOptions = filterOptions;
            // If the ProjectName key is absent, the indexer returns null and ToString throws, so
            // construction fails.
            m_ProjName = System.Configuration.ConfigurationSettings.AppSettings["ProjectName"].ToString();
        }
        #endregion

        #region Methods

        /// <summary>
        /// method to validate the office 365 mail id ,office365 admin credentials and admin mail id
        /// </summary>
        /// <param name="p_samAccountName"></param>
        /// <param name="p_AdminEmailID"></param>
        /// <param name="p_AdminCredentials"></param>
        /// <returns>returns bool value</returns>
        public bool ValidateOffice365EmailID(string p_samAccountName, string p_AdminEmailID, string p_AdminCredentials)
        {
            Service f_objService = null;
            // The mailbox-server settings asked of autodiscover; the response is checked only for
            // ExternalMailboxServer before the EWS probe.
            IList<UserSettingName> list = new List<UserSettingName>();
            list.Add(UserSettingName.ExternalMailboxServer);
            list.Add(UserSettingName.InternalMailboxServer);

            FindFolderResponse folderResponse = null;
            String UPN = p_AdminEmailID;
            String strPassword = p_AdminCredentials;
            String f_strUser365EmailID = p_samAccountName;
            GetUserSettingsResponse response = null;

            NetworkCredential cred = new NetworkCredential(UPN, strPassword);
            // Autodiscover authenticates with the admin credentials, and the lookup below is for
            // the admin UPN, not for the mailbox being validated.
            AutodiscoverService service = new AutodiscoverService("https://autodiscover-s.outlook.com/Autodiscover/Autodiscover.xml", cred);
            bool boolval = false;
            try
            {
                // If the internet connection is not avaiable ask user to proceed through UI
                if (!this.filterOptions.InternetConnectionCheck())
                {
                    // The alert offers only OK, so OK returns false; any other dialog result falls
                    // through and attempts the autodiscover call without a connection.
                    if (SysUtil.ShowAlert(null, "", MessageClass.InternetConnection, null, null, Choice.OK, IconType.W) == DialogResult.OK)
                    {
                        // Loading view(Input Screen) Again
                        return false;
                    }
                }
                // Only the first user response is read; an empty response list leaves the result
                // false.
                response = service.GetUserSettings(UPN, list);
                if (response.UserResponses.Count > 0)
                {
                    UserResponse ur = response.UserResponses[0];
                    UserSetting serversetting = ur.UserSettings[UserSettingName.InternalMailboxServer];
                    UserSetting InteralserverExternal = ur.UserSettings[UserSettingName.ExternalMailboxServer];
                 
                    // A missing external mailbox server setting skips the probe, leaving the
                    // result false.
                    if (InteralserverExternal != null)
                    {                       
                        f_objService = new Service("https://outlook.office365.com/EWS/Exchange.asmx", cred);
                        // Impersonating the target mailbox means the probe succeeds only if that
                        // mailbox exists and the admin account may impersonate it.
                        f_objService.ExchangeImpersonation = new Identity(f_strUser365EmailID);
                        try
                        {
                            // The folder list itself is not used; reaching the next line without
                            // an exception is what marks the credentials valid.
                            folderResponse = f_objService.FindFolder(StandardFolder.MessageFolderRoot, FolderQueryTraversal.Shallow);
                            boolval = true;
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.Error("FilterOptionsPresenter->ValidateOffice365EmailID() : " + ex.Message);
                            m_objLogFile.Error("FilterOptionsPresenter->ValidateOffice365EmailID() : " + ex.StackTrace);
                            // A failed probe is logged and yields false, keeping it apart from
                            // autodiscover failures, which the outer catch logs.
                            boolval = false;
                        }                
                    }
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FilterOptionsPresenter->ValidateOffice365EmailID() : " + ex.Message);
                m_objLogFile.Error("FilterOptionsPresenter->ValidateOffice365EmailID() : " + ex.StackTrace);
            }
            finally 
            {
                // Clears the references; the method result depends only on boolval.
                f_objService = null;
                response = null;
                cred = null;
             }
            return boolval;
        }

        /// <summary>
        /// validate the iputs given by the users
        /// </summary>
        /// <param name="p_UserEmailID"></param>
        /// <param name="p_UserCredentials"></param>
        /// <returns>returns bool value</returns>
        internal bool ValidateOffice365EmailID(string p_UserEmailID, string p_UserCredentials)
        {
            // Same two-step check as the three-argument overload, but with the user's own
            // credentials and no impersonation, so it tests whether the user can open their own
            // mailbox.
            Service f_objService = null;
            NetworkCredential cred = null;
            bool boolval = false;

            GetUserSettingsResponse response = null;
            try
            {
                // If the internet connection is not avaiable ask user to proceed through UI
                if (!this.filterOptions.InternetConnectionCheck())
                {
                    if (SysUtil.ShowAlert(null, "", MessageClass.InternetConnection, null, null, Choice.OK, IconType.W) == DialogResult.OK)
                    {
                        // Loading view(Input Screen) Again
                        return false;

                    }
                }

                IList<UserSettingName> list = new List<UserSettingName>();
                list.Add(UserSettingName.ExternalMailboxServer);
                String UPN = p_UserEmailID;
                FindFolderResponse folderResponse = null;
                String strPassword = p_UserCredentials;
                // The user's address serves as both the login name and the autodiscover lookup
                // address.
                cred = new NetworkCredential(UPN, strPassword);

                AutodiscoverService service = new AutodiscoverService("https://autodiscover-s.outlook.com/Autodiscover/Autodiscover.xml", cred);      
                try
                {
                    // Failures here are logged by this inner catch, so the outer catch only sees
                    // exceptions from the connection check or alert.
                    response = service.GetUserSettings(UPN, list);
                    if (response.UserResponses.Count > 0)
                    {
                        UserResponse ur = response.UserResponses[0];
                        UserSetting serversetting = ur.UserSettings[UserSettingName.InternalMailboxServer];
                        UserSetting InteralserverExternal = ur.UserSettings[UserSettingName.ExternalMailboxServer];
                        if (InteralserverExternal != null)
                        {                           
                            f_objService = new Service("https://outlook.office365.com/EWS/Exchange.asmx", cred);
                            try
                            {
                                folderResponse = f_objService.FindFolder(StandardFolder.MessageFolderRoot, FolderQueryTraversal.Shallow);
                                boolval = true;
                            }
                            catch (Exception ex)
                            {
                                // A failed folder lookup returns false without writing to the log.
                                boolval = false;                               
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error("FilterOptionsPresenter->ValidateOffice365EmailID() : " + ex.Message);
                    m_objLogFile.Error("FilterOptionsPresenter->ValidateOffice365EmailID() : " + ex.StackTrace);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FilterOptionsPresenter->ValidateOffice365EmailID() : " + ex.Message);
                m_objLogFile.Error("FilterOptionsPresenter->ValidateOffice365EmailID() : " + ex.StackTrace);
            }
            finally
            {
                f_objService = null;
                response = null;
                cred = null;
            }
            return boolval;
        }

        /// <summary>
        /// loading export screen after migration
        /// </summary>
        /// <param name="p_objExportReport"></param>
        /// <param name="p_objMainForm"></param>
        internal void LoadExportReportScreen(GoogleAppsToOffice365.View.ExportReport p_objExportReport, View.MainForm p_objMainForm)
        {
            // Swaps the main panel to the export report view and shows the step-3 image.
            string f_strFunName = "LoadExportReportScreen";
            try
            {
                // The home button stays disabled while the export view is shown.
                p_objMainForm.toolStripHomeBtn.Enabled = false;               
                p_objMainForm.Step_Panel.BackgroundImage = GSuiteToOffice365.Properties.Resources.step3;
                if (!(p_objMainForm.Main_Panel.Controls.Count < 0))
                {
                    // Removes whichever view the panel currently hosts, so only the export report
                    // remains in it.
                    p_objMainForm.Main_Panel.Controls.Clear();
                }
                p_objExportReport.Dock = DockStyle.Fill;
                // Docking is set before adding, so the report fills the panel as soon as it is
                // hosted.
                p_objMainForm.Main_Panel.Controls.Add(p_objExportReport);
                p_objMainForm.Main_Panel.Dock = DockStyle.Fill;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FilterOptionsPresenter->" + f_strFunName + "() : " + ex.Message);
                m_objLogFile.Error("FilterOptionsPresenter->" + f_strFunName + "() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// loaded input screen through navigation clicks.
        /// </summary>
        /// <param name="f_objInputUserControl"></param>
        /// <param name="p_objMainForm"></param>
        internal void LoadInputUserControl(InputUserControl f_objInputUserControl, View.MainForm p_objMainForm)
        {
            try
            {                
                // Disables the home button, clears the panel and shows the input control with the
                // step-1 image, following the same pattern as LoadExportReportScreen.
                p_objMainForm.toolStripHomeBtn.Enabled = false;                
                if (!(p_objMainForm.Main_Panel.Controls.Count < 0))
                {
                    p_objMainForm.Main_Panel.Controls.Clear();
                }
                f_objInputUserControl.Dock = DockStyle.Fill;
                p_objMainForm.Step_Panel.BackgroundImage = GSuiteToOffice365.Properties.Resources.step1;
                f_objInputUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
                p_objMainForm.Main_Panel.Controls.Add(f_objInputUserControl);
                p_objMainForm.Main_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FilterOptionsPresenter->LoadInputUserControl() : " + ex.Message);
                m_objLogFile.Error("FilterOptionsPresenter->LoadInputUserControl() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// inserting rows to DGV
        /// </summary>
        internal void InsertRowsToDGV()
        {
            try
            {
                // Only rows whose first column is true are copied; the number of grid cells filled
                // depends on which of columns 2 and 3 hold text.
                foreach (DataRow row in filterOptions.m_InputDataTable.Rows)
                {
                    // Column 0 must hold a bool; a DBNull or other value throws here, the catch
                    // logs it, and the remaining rows are skipped.
                    bool chkSelectValue = (bool)row[0];
                    if (chkSelectValue == true)
                    {
                        if (!(string.IsNullOrEmpty(row[2].ToString())) && !(string.IsNullOrEmpty(row[3].ToString())))
                        {
                            int index = 0;
                            // Both branches add the same four cells; impersonation mode decides
                            // only which InputDetails flag is raised.
                            if (!InputDetails.m_ISOffice365UserImpersonation)
                            {
                                index = filterOptions.dgv_OfcCredentials.Rows.Add(row[0], row[1], row[2], row[3]);
                                InputDetails.m_isOfcUserPwdAdded = true;
                            }
                            else
                            {
                                index = filterOptions.dgv_OfcCredentials.Rows.Add(row[0], row[1], row[2], row[3]);
                                InputDetails.m_isOfcUserAdded = true;
                            }

                        }
                        else if (!(string.IsNullOrEmpty(row[2].ToString())))
                        {
                            // Example: a checked row with text in column 2 and an empty column 3
                            // adds three cells and sets m_isOfcUserAdded.
                            int index = filterOptions.dgv_OfcCredentials.Rows.Add(row[0], row[1], row[2]);
                            InputDetails.m_isOfcUserAdded = true;
                        }
                        else
                        {
                            // Rows with an empty column 2 are still added with their first two
                            // cells, but no flag is set.
                            int index = filterOptions.dgv_OfcCredentials.Rows.Add(row[0], row[1]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FilterOptionsPresenter->InsertRowsToDGV() : " + ex.Message);
                m_objLogFile.Error("FilterOptionsPresenter->InsertRowsToDGV() : " + ex.StackTrace);
            }
        }
        #endregion

        #region Export Background Worker
        /// <summary>
        /// Staring exporting in background worker mode
        /// </summary>
        /// <param name="p_ExportDataTable"></param>
        /// <param name="p_objExportReport"></param>
        internal void StartExporting(DataTable p_ExportDataTable, GoogleAppsToOffice365.View.ExportReport p_objExportReport)
        {
            try
            {
                // Stored in fields because DoWork and each Manager read them from the presenter
                // instead of from the worker argument.
                m_objExportReport = p_objExportReport;
                m_ExportDataTable = p_ExportDataTable;
                // Passed to RunWorkerAsync, but DoWork does not read e.Argument.
                Object[] l_objarrParameters = { m_ExportDataTable, p_objExportReport };

                BackgroundWorker l_objWorker = new BackgroundWorker();
               
                // On a newly created worker the removals find nothing, so each handler is attached
                // exactly once.
                l_objWorker.DoWork -= new DoWorkEventHandler(f_BgWorker_DoWork);
                l_objWorker.DoWork += new DoWorkEventHandler(f_BgWorker_DoWork);
                l_objWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(f_BgWorker_RunWorkerCompleted);
                l_objWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(f_BgWorker_RunWorkerCompleted);
                // Returns immediately; the migration runs on a thread-pool thread, and this catch
                // sees only errors raised while starting the worker.
                l_objWorker.RunWorkerAsync(l_objarrParameters);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FilterOptionsPresenter->StartExporting() : " + ex.Message);
                m_objLogFile.Error("FilterOptionsPresenter->StartExporting() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// BgWorker Run Worker Completed
        /// </summary>
        /// <param name="p_Sender"></param>
        /// <param name="e"></param>
        private void f_BgWorker_RunWorkerCompleted(object p_Sender, RunWorkerCompletedEventArgs e)
        {
            // Runs once DoWork ends; its body does nothing, and DoWork catches its own exceptions,
            // so e.Error is always null.
            string f_strFunName = "f_BgWorker_RunWorkerCompleted";
            try
            {
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FilterOptionsPresenter->" + f_strFunName + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// background worker for starting the functionality.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void f_BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string f_strFunName = "f_BgWorker_DoWork";
            try
            {
                // Renaming the selected folder names to the source label names
                // Sent Mail = SENT, Drafts = DRAFT
                InputDetails.m_CSVList = null;
                if (filterOptions.m_objFilterOptionsCommon.isIncludeFolderList && filterOptions.m_objFilterOptionsCommon.IncludeFolderList != null)
                {
                    if (filterOptions.m_objFilterOptionsCommon.IncludeFolderList.Contains("Sent Mail"))
                    {
                        // IndexOf finds only the first "Sent Mail" entry, and Replace on that
                        // exact string yields "SENT"; any later duplicate keeps its name.
                        var i = filterOptions.m_objFilterOptionsCommon.IncludeFolderList.IndexOf("Sent Mail");
                        filterOptions.m_objFilterOptionsCommon.IncludeFolderList[i] = filterOptions.m_objFilterOptionsCommon.IncludeFolderList[i].Replace("Sent Mail", "SENT");
                    }
                    if (filterOptions.m_objFilterOptionsCommon.IncludeFolderList.Contains("Drafts"))
                    {
                        var i = filterOptions.m_objFilterOptionsCommon.IncludeFolderList.IndexOf("Drafts");
                        filterOptions.m_objFilterOptionsCommon.IncludeFolderList[i] = filterOptions.m_objFilterOptionsCommon.IncludeFolderList[i].Replace("Drafts", "DRAFT");
                    }
                }
                if (filterOptions.m_objFilterOptionsCommon.FolderMapping && filterOptions.m_objFilterOptionsCommon.FolderMappingDict != null)
                {
                    if (filterOptions.m_objFilterOptionsCommon.FolderMappingDict.Keys.Contains("Sent Mail"))
                    {
                        // The mapped value moves to the new key; if "SENT" is already a key, Add
                        // throws, the catch logs it, and no users are migrated.
                        var value = filterOptions.m_objFilterOptionsCommon.FolderMappingDict["Sent Mail"];
                        filterOptions.m_objFilterOptionsCommon.FolderMappingDict.Remove("Sent Mail");
                        filterOptions.m_objFilterOptionsCommon.FolderMappingDict.Add("SENT", value);
                    }
                    // These edits change the shared filter options in place, so a later run finds
                    // the labels already renamed and skips them.
                    if (filterOptions.m_objFilterOptionsCommon.FolderMappingDict.Keys.Contains("Drafts"))
                    {
                        var value = filterOptions.m_objFilterOptionsCommon.FolderMappingDict["Drafts"];
                        filterOptions.m_objFilterOptionsCommon.FolderMappingDict.Remove("Drafts");
                        filterOptions.m_objFilterOptionsCommon.FolderMappingDict.Add("DRAFT", value);
                    }
                }

                // Copies the user list so the parallel loop indexes a fixed snapshot even if
                // InputDetails.m_UserList is replaced.
                var objUsers = new ArrayList(InputDetails.m_UserList);

                // Iterates over indices so each job reads its user by position; at most two users
                // migrate at once, and the loop blocks this worker thread until all jobs finish.
                Parallel.ForEach(Enumerable.Range(0, objUsers.Count), new ParallelOptions { MaxDegreeOfParallelism = 2 }, delegate (int jobNr, ParallelLoopState state)
                {
                    // Each job gets its own Manager, but all jobs share the same report view and
                    // filter options.
                    var f_objManager = new GoogleAppsToOffice365.Model.Manager(m_objExportReport);
                    m_objManager = f_objManager;
                    InputDetails.m_objManager = f_objManager;     // adding this for Interrupting migration process
                    // The user entry is passed as its ToString form; an exception in any job is
                    // rethrown after the loop as an AggregateException.
                    f_objManager.StartMigration(filterOptions.m_objFilterOptionsCommon, objUsers[jobNr].ToString());

                });
            }
            catch (Exception ex)
            {
                // Only the message is logged here, so an AggregateException from the loop records
                // its summary text, not each job's error.
                m_objLogFile.Error("FilterOptionsPresenter->" + f_strFunName + "() : " + ex.Message);
            }
        }
        #endregion
    }
}
