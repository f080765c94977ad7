namespace GoogleAppsToOffice365.Model
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Configuration;
    using System.IO;
    using System.Windows.Forms;
    using log4net;
    using GAppsToOffice365.Classes.Common;
    using TORTEZA.SysMessagingItems;
    using System.Diagnostics;
    using System.Text;
    using TORTEZA.Writer.SysWriterCommon;
    using System.Data;
    using System.Collections;
    using DataSourceCommon;
    using SysFramework.Tools;
    using System.Collections.Generic;
    using TORTEZA.Writer;
    using CreateParams = TORTEZA.Writer.CreateParams;
    using System.ComponentModel;
    using System.Reflection;
    using System.Linq;
    using GoogleAppsToOffice365.View;
    using DDay.iCal;
    using DDay.iCal.Serialization.iCalendar;

    /// <summary>
    /// One instance serves one user at a time: the counters, report writers, destination paths,
    /// reader and writer below all hold that user's state, which is why ExportRemainingAccounts
    /// builds a new Manager for each user it runs in parallel. Instances share the static logger,
    /// the static thread counter, the InputDetails values they read and the report form they are
    /// built on.
    /// </summary>
    public class Manager
    {
        /// <summary>
        /// Prefix of every log entry, which is written in the form "Manager-&gt;Method() :
        /// message".
        /// </summary>
        string CLASS_NAME = "Manager";
        /// <summary>
        /// Null until a start method creates it for the current user; UpdateStatus, StopReader,
        /// StopIfNetworkFail and ResumeReader all reach through it, so they act on the reader of
        /// the last start.
        /// </summary>
        internal GAppsToOffice365.Model.ReaderManager m_objReaderMAnager = null;
        /// <summary>
        /// Built in the constructor with this instance as its owner, and used for every folder
        /// write, item write, writer creation and writer release in this class.
        /// </summary>
        internal GAppsToOffice365.Model.WriterManager m_objWriterManager = null;
        /// <summary>
        /// Static, so every Manager writes to the same logger named "Manager"; errors and the
        /// pause-status traces in MigrateOauthUsers all go here at Error level.
        /// </summary>
        public static ILog m_objLogFile = LogManager.GetLogger("Manager");
        /// <summary>
        /// Used only by the one-argument StartMigration; the worker is created on the first call
        /// and reused on later calls.
        /// </summary>
        private BackgroundWorker m_objBgWorkerReaderCall = null;
        /// <summary>
        /// The report form: its grid receives the per-user counts and statuses, its buttons are
        /// switched at completion, and its pause, resume and stop events are bound in
        /// RegisterReaderEvents. Only the constructor that takes it sets it.
        /// </summary>
        private ExportReport m_objExportReport = null;
        /// <summary>
        /// Points at InputDetails.m_InputDataTable after getClsSourceCredentials runs; in
        /// single-user mode the source user name and password come from its row 0.
        /// </summary>
        private DataTable m_InputDetailsTable = null;
        /// <summary>
        /// Static, so the count is shared by every Manager; ThreadPoolCallback raises it with
        /// Interlocked so that users running in parallel do not lose increments.
        /// </summary>
        private static int m_intCurrentThreadCount = 0;
        /// <summary>
        /// Set by CreateWriterObject and reset to null at the start of each of its calls, so a
        /// failed creation leaves no writer from an earlier user here.
        /// </summary>
        private IWriter m_WriterObj = null;
        /// <summary>
        /// Started by the constructor and stopped by the two completion handlers; UpdateTime reads
        /// its Elapsed value into the grid.
        /// </summary>
        internal Stopwatch m_objStopWatch;
        /// <summary>
        /// Holds only the current user in the two-argument StartMigration and is handed to
        /// MigrateOauthUsers as the list of users the reader should migrate.
        /// </summary>
        internal ArrayList m_Users = null;
        /// <summary>
        /// Maps a writer name to a DLL file name relative to the executing assembly's folder;
        /// CreateWriterObject looks up only the "Office365" entry, and without that entry no writer
        /// is made.
        /// </summary>
        public Hashtable m_objWriterDLLList = new Hashtable();
        /// <summary>
        /// Manual-reset: once set it stays set, so every later WaitOne returns at once until
        /// MigrateOauthUsers resets it at the start of the next OAuth run.
        /// </summary>
        public ManualResetEvent m_CompletedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Writer of the skip report, opened by CreateCSVFile and written one line at a time by
        /// writeToFile.
        /// </summary>
        internal TextWriter m_objTextWriter = null;
        /// <summary>
        /// Writer of the export-count report, opened by CreateCSVForExportCount and written one row
        /// per folder by CreateExportCountCSV.
        /// </summary>
        internal TextWriter m_objExportTextWriter = null;
        /// <summary>
        /// This and the credential fields after it are filled only in the multi-user branch of
        /// getClsSourceCredentials.
        /// </summary>
        private string m_CSVfileapth = null;
        private string m_From = null;
        private string m_p12FileBytes = null;
        private string m_p12Key = null;
        private string m_projname = null;
        private string m_SerEmailID = null;
        private string m_To = null;
        /// <summary>
        /// Set by GetItems from the download options, or to "1" when the options give none.
        /// </summary>
        private string FILE_SIZE_LIMIT = null;
        /// <summary>
        /// Current user name, set by IntializeWriter; the Update methods in multi-user mode find
        /// the user's row by comparing each row's first cell with this value, so until it is set no
        /// row matches.
        /// </summary>
        public string m_UserName = null;
        /// <summary>
        /// Ends with a backslash; it is passed into the download options as their temp folder.
        /// </summary>
        internal string m_TempFolder = null;
        private string m_ProjName = null;
        public string p_strPathToSave = null;
        /// <summary>
        /// Folder whose counts are being gathered for the export-count CSV; the mail, contact and
        /// calendar write methods compare each item's folder path with it.
        /// </summary>
        public string m_FolderPath = null;
        /// <summary>
        /// Temp folder joined with the user name; its last path segment is taken as the user name
        /// in both CSV reports and in the count flushes.
        /// </summary>
        private string m_strDestinationFolderPathWithUser = null;
        /// <summary>
        /// Starts as the temp folder with a trailing backslash; IntializeWriter rebuilds it without
        /// that backslash and with the user name appended.
        /// </summary>
        internal string m_DestinationFolderPath = null;
        /// <summary>
        /// Options of the running user; GetItems, IntializeWriter and UpdateFailMailDetails read
        /// its IsOauthCredential flag through this field, so it must be set before any of them
        /// runs.
        /// </summary>
        internal ClsGMailDownLoadOptions m_objClassDownLoadOptions = null;
        /// <summary>
        /// Bundle of credentials and options built in createObjClsGMailDownLoadOptions and handed
        /// to ThreadPoolCallback or MigrateOauthUsers.
        /// </summary>
        internal ClsGetFileParam m_objFileParam = null;
        internal ClsGMailDownLoadOptions m_objDownLoadOptionHolder = null;
        /// <summary>
        /// Output store type placed in the download options; GetItems passes Office365 to
        /// IntializeWriter as well.
        /// </summary>
        internal OUTPUT_MAILSTORE_TYPE EMLFormat = OUTPUT_MAILSTORE_TYPE.Office365;

        /// <summary>
        /// Filter chosen for the run, taken from the start method's argument; it supplies the
        /// folder list, folder mapping, date filters and the mail, contact and calendar selections.
        /// </summary>
        internal GAppsToOffice365.Classes.Common.FilterOptionsCommon m_filterOptionsCommon;

        /// <summary>
        /// Cleared each time a writer is created, so it starts empty for every user.
        /// </summary>
        public Hashtable m_objAddedFolderList = new Hashtable();
        /// <summary>
        /// The default range from MinValue to MaxValue sets no date limit;
        /// createObjClsGMailDownLoadOptions narrows it only when a date filter is switched on.
        /// </summary>
        private DateTime m_DownloadStartDate = DateTime.MinValue;
        private DateTime m_DownloadEndDate = DateTime.MaxValue;
        private int m_MaxThreadCount = 2;
        /// <summary>
        /// Copy of the filter's folder list that is passed into the download options.
        /// </summary>
        public ArrayList m_IncludeFoldrList = null;
        /// <summary>
        /// Passed into the source credentials object built in getClsSourceCredentials.
        /// </summary>
        private ManualResetEvent m_doneEvent = new ManualResetEvent(false);
        internal ClsSourceCredentials m_objClsSourceCredentials = null;
        /// <summary>
        /// Users this instance has started, checked at the top of the two-argument StartMigration.
        /// </summary>
        private List<string> m_ExportedList = null;
        /// <summary>
        /// Users whose skip report this instance has already opened; writeToFile opens a new one
        /// when the user is missing here.
        /// </summary>
        private List<string> m_FailReportUsersList = null;
        /// <summary>
        /// Users whose export-count report this instance has already opened; CreateExportCountCSV
        /// opens a new one when the user is missing here.
        /// </summary>
        private List<string> m_ExportReportUsersList = null;
        private int m_iThreadCnt = 0;
        /// <summary>
        /// Set to 100 by the constructor, reset to 0 at each start and lowered by one for each
        /// failed item.
        /// </summary>
        private int m_demoCount = 0;
        /// <summary>
        /// Total items for the user, the divisor in CalculatePercentage; it is reset to 0 at each
        /// start.
        /// </summary>
        public int m_TotalItemCount = 0;
        /// <summary>
        /// Per-type counters shown in the grid; each OnEntryFound event adds one to the matching
        /// counter.
        /// </summary>
        private int m_DocCount = 0;
        private int m_ConCount = 0;
        private int m_calCount = 0;
        private int m_MailCount = 0;
        /// <summary>
        /// These three are per-folder counts: they are written to the export-count CSV and set back
        /// to zero whenever the folder of the item being written changes.
        /// </summary>
        internal int m_Total_Count = 0;
        internal int m_Success_Count = 0;
        internal int m_Fail_Count = 0;
        /// <summary>
        /// Copy of the report form's pause count, taken when a resume starts for this user.
        /// </summary>
        internal int m_PauseCount = 0;
        /// <summary>
        /// Items seen of every type; reset at each start and by MakeCounterNull.
        /// </summary>
        internal int m_TotalExportedItems = 0;

        /// <summary>
        /// Copied from InputDetails at construction and passed on to MigrateOauthUsers.
        /// </summary>
        internal bool m_isDemoVersion = false;
        /// <summary>
        /// Gate for completion: the download-success and all-users handlers and the completion
        /// check in UpdateStatus act only while it is true.
        /// </summary>
        public bool m_IsWrittingCompleted = false;
        /// <summary>
        /// Pause flag read by MigrateOauthUsers and GetItems; when it is true on entry to
        /// MigrateOauthUsers nothing is started.
        /// </summary>
        internal bool m_bPause = false;
        /// <summary>
        /// Shared by the mail, contact and appointment writes, so the first item of any of these
        /// types sets the starting folder for the count report.
        /// </summary>
        private bool m_IsFirstMail = true;
        /// <summary>
        /// The filter options object given to the two-argument StartMigration, kept here as an
        /// object.
        /// </summary>
        public object m_objThread = null;
        public string m_CurrentUser = null;
        /// <summary>
        /// One appointment object reused for every split .ics file in the WriteCalendarEntry
        /// overload; each piece sets its ICSPath and class type on it before it is written.
        /// </summary>
        private AppointmentItem f_objAppointment = null;

        //Defining Email Events ( to inform user count)
        internal event OnEntryFoundEventHandler OnEntryFound;
        /// <summary>
        /// Raised by DownloadComplete and handled by this class; the handler acts only after
        /// writing has completed.
        /// </summary>
        internal event OnUserDownloadingCompltion OnDownloadSuccess;
        public event OnLoginFailure OnLoginFail;
        /// <summary>
        /// Bound in RegisterReaderEvents to a handler that shows the login-failed alert for the
        /// given user.
        /// </summary>
        public event OnInvalidLogin OnLoginFailed;
        /// <summary>
        /// Bound in RegisterReaderEvents to a handler that shows the error text in an alert.
        /// </summary>
        public event NetworkFailure OnNetworkFail;
        public event Status OnStatus;
        public event OnEmailsEventCreated OnEmailsEvent;
        /// <summary>
        /// Bound to the same completion steps as OnDownloadSuccess; the thread count it carries is
        /// not used by the handler.
        /// </summary>
        public event dAllUsersCompleted OnAllUsersCompleted;
        public event OnFileNameChanged eventOnFileNameChanged;
        public event OnDriveFull eventOnDriveFull;

        /// <summary>
        /// Creates an instance with no report form, stopwatch or writer manager, and binds no
        /// events; only the other constructor sets these up.
        /// </summary>
        public Manager()
        {
        }

        /// <summary>
        /// Prepares an instance for the given report form: starts the stopwatch, sets the temp and
        /// destination folders under the application's startup folder, creates the writer manager
        /// and binds the events.
        /// </summary>
        public Manager(ExportReport p_objExportReport)
        {
            this.m_objExportReport = p_objExportReport;
            // The stopwatch starts at construction, so the elapsed time shown covers everything
            // from the creation of this Manager.
            m_objStopWatch = Stopwatch.StartNew();
            // Ends with a backslash; IntializeWriter later replaces it with the user's own folder.
            m_DestinationFolderPath = System.Windows.Forms.Application.StartupPath + "\\" + MessageClass.TORTEZATemp + "\\";
            m_TempFolder = System.Windows.Forms.Application.StartupPath + "\\" + MessageClass.Temp + "\\";
            // Read once here, so later changes to the demo flag in InputDetails do not reach this
            // instance.
            m_isDemoVersion = InputDetails.m_bISDemoVersion;
            // StartMigration sets this back to 0 before each user, so the 100 lasts only until a
            // start.
            m_demoCount = 100;
            // Outside any try: if the ProjectName key is missing the indexer returns null and
            // ToString throws out of the constructor. The value is the title of every alert shown
            // by this class.
            m_ProjName = ConfigurationSettings.AppSettings["ProjectName"].ToString();

            // The writer manager needs this instance, so it is created here, before
            // RegisterReaderEvents and before any start call can reach a write method.
            m_objWriterManager = new GAppsToOffice365.Model.WriterManager(this);
            // Must come after m_objExportReport is set, because registration subscribes to the
            // form's events.
            RegisterReaderEvents();
        }

        #region Events Binding

        /// <summary>
        /// Grid columns used by the Update methods: 0 user name, 2 mails, 3 calendars, 4 contacts,
        /// 5 elapsed time, 6 percent, 7 status, 8 action. In single-user mode row 0 is always
        /// updated.
        /// </summary>
        internal void UpdateMailCount(int p_MailCount)
        {
            string MethodName = "UpdateMailCount";
            try
            {
                // In single-user mode row 0 is written without comparing names.
                if (InputDetails.isSingleUser)
                {
                    m_objExportReport.dataGrdVwExportReport.Rows[0].Cells[2].Value = p_MailCount;
                }
                else
                {
                    // Every row whose first cell equals m_UserName is updated, so rows that repeat
                    // a name all show the same count.
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        // A row whose first cell is null throws here; the catch logs it and the
                        // rows after it are not updated.
                        if (Row.Cells[0].Value.Equals(m_UserName))
                        {
                            Row.Cells[2].Value = p_MailCount;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // The message and then the stack trace are logged, and the grid keeps its old
                // value.
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same row lookup as UpdateMailCount, writing column 3.
        /// </summary>
        internal void UpdateCalendarCount(int p_calCount)
        {
            string MethodName = "UpdateMailCount";
            try
            {
                if (InputDetails.isSingleUser)
                {
                    m_objExportReport.dataGrdVwExportReport.Rows[0].Cells[3].Value = p_calCount;
                }
                else
                {
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        if (Row.Cells[0].Value.Equals(m_UserName))
                        {
                            Row.Cells[3].Value = p_calCount;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same row lookup as UpdateMailCount, writing column 4.
        /// </summary>
        internal void UpdateContactCount(int p_ConCount)
        {
            string MethodName = "UpdateMailCount";
            try
            {
                if (InputDetails.isSingleUser)
                {
                    m_objExportReport.dataGrdVwExportReport.Rows[0].Cells[4].Value = p_ConCount;
                }
                else
                {
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        if (Row.Cells[0].Value.Equals(m_UserName))
                        {
                            // The shown value is stored back in the field only in multi-user mode;
                            // when this is called from the OnEntryFound handler the field already
                            // holds it.
                            m_ConCount = p_ConCount;
                            Row.Cells[4].Value = p_ConCount;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes column 6 of the user's row, with the same single-user and multi-user lookup as
        /// the count methods.
        /// </summary>
        internal void UpdatePercentage(int p_iPercentatge)
        {
            string MethodName = "UpdatePercentage";
            try
            {
                if (InputDetails.isSingleUser)
                {
                    // A value above 100 is capped only once writing has completed. Before that it
                    // is shown as it is.
                    if (p_iPercentatge > 100 && m_IsWrittingCompleted)
                        p_iPercentatge = 100;
                    // Example: 104 while writing is still running is shown as 104, and 104 after
                    // writing completes is shown as 100.
                    m_objExportReport.dataGrdVwExportReport.Rows[0].Cells[6].Value = p_iPercentatge;
                }
                else
                {
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        if (Row.Cells[0].Value.Equals(m_UserName))
                        {
                            if (p_iPercentatge > 100 && m_IsWrittingCompleted)
                                p_iPercentatge = 100;
                            Row.Cells[6].Value = p_iPercentatge;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Writes the stopwatch's elapsed time to column 5 of the user's row.
        /// </summary>
        internal void UpdateTime()
        {
            string MethodName = "UpdateTime";
            try
            {
                // Elapsed keeps its last value after Stop, so the completion handlers stop the
                // watch before calling this to show the final time.
                TimeSpan ts = m_objStopWatch.Elapsed;

                if (InputDetails.isSingleUser)
                {
                    // Example: 1 hour 5 minutes 3 seconds is shown as "01:05:03". The hours wrap
                    // past 23, because the total days are not shown.
                    m_objExportReport.dataGrdVwExportReport.Rows[0].Cells[5].Value = ts.ToString(@"hh\:mm\:ss");
                }
                else
                {
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        if (Row.Cells[0].Value.Equals(m_UserName))
                        {
                            Row.Cells[5].Value = ts.ToString(@"hh\:mm\:ss");
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Writes the Action column (8) of the user's row, or for "Stopped" of that row and every
        /// row below it.
        /// </summary>
        internal void UpdateAction(string p_Action)
        {
            string MethodName = "UpdateStatus";
            bool Completed = true;
            try
            {
                if (InputDetails.isSingleUser)
                {
                    // Single-user mode writes the action with no name check.
                    m_objExportReport.dataGrdVwExportReport.Rows[0].Cells[8].Value = p_Action;
                    if (p_Action != "Complete")
                    {
                        Completed = false;
                    }
                    else
                    {
                        Completed = true;
                    }
                }
                else
                {
                    // Index of the last row set to "Stopped"; it stays -1 until the current user's
                    // row has been passed, so rows above it keep their action. Example: with rows
                    // A, B, C and user B, a stop sets B and C and leaves A.
                    int index = -1;
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        // "Stopped" is applied to the current user's row and to every row below
                        // it. Each status other than that touches only the current user's row.
                        if (p_Action != "Stopped")
                        {
                            if (Row.Cells[0].Value.Equals(m_UserName))
                            {
                                Row.Cells[8].Value = p_Action;
                            }
                            if (Row.Cells[8].Value != "Completed")
                            {
                                Completed = false;
                            }
                        }
                        else
                        {
                            if (Row.Cells[0].Value.Equals(m_UserName))
                            {
                                Row.Cells[8].Value = p_Action;
                                index = Row.Index;
                            }
                            else if (index != -1 && Row.Index > index)
                            {
                                Row.Cells[8].Value = p_Action;
                                index = Row.Index;
                            }
                            if (Row.Cells[8].Value != "Completed")
                            {
                                Completed = false;
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Only the message is logged here, without the stack trace.
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Restarts migration for the users in InputDetails.m_UserList, at most two at once; it
        /// returns only after every user's StartMigration has returned.
        /// </summary>
        private void ExportRemainingAccounts()
        {
            string MethodName = "ExportRemainingAccounts";

            try
            {
                // Position of the entry being renamed in the folder list.
                int iCount;

                // The data source uses the tags SENT and DRAFT. The grid and the filter use "Sent
                // Mail" and "Drafts", so the names are rewritten before the reader starts. IndexOf
                // finds only the first match.
                if (m_filterOptionsCommon.isIncludeFolderList && m_filterOptionsCommon.IncludeFolderList != null)
                {
                    //Renaming Tag For Sent Mail,Drafts while passing to Data Source..
                    if (m_filterOptionsCommon.IncludeFolderList.Contains("Sent Mail"))
                    {
                        // The entry is changed in place in the shared filter list, so every
                        // Manager created below sees the data source name, and a second pass finds
                        // no "Sent Mail" left to rename.
                        iCount = m_filterOptionsCommon.IncludeFolderList.IndexOf("Sent Mail");
                        m_filterOptionsCommon.IncludeFolderList[iCount] = m_filterOptionsCommon.IncludeFolderList[iCount].Replace("Sent Mail", "SENT");
                    }
                    // Checked on its own, whether or not the "Sent Mail" rename above ran.
                    if (m_filterOptionsCommon.IncludeFolderList.Contains("Drafts"))
                    {
                        iCount = m_filterOptionsCommon.IncludeFolderList.IndexOf("Drafts");
                        m_filterOptionsCommon.IncludeFolderList[iCount] = m_filterOptionsCommon.IncludeFolderList[iCount].Replace("Drafts", "DRAFT");
                    }
                }
                // The mapping key is renamed and keeps its value. Example: "Sent Mail" -> "X"
                // becomes "SENT" -> "X".
                if (m_filterOptionsCommon.FolderMapping && m_filterOptionsCommon.FolderMappingDict != null)
                {
                    //Renaming Tag For Sent Mail,Drafts while passing to Data Source..
                    if (m_filterOptionsCommon.FolderMappingDict.Keys.Contains("Sent Mail"))
                    {
                        // Read before Remove, since the value is gone once the key is removed. Add
                        // throws ArgumentException when "SENT" is already a key; the outer catch
                        // then logs it and no user is exported.
                        string value = m_filterOptionsCommon.FolderMappingDict["Sent Mail"];
                        m_filterOptionsCommon.FolderMappingDict.Remove("Sent Mail");
                        m_filterOptionsCommon.FolderMappingDict.Add("SENT", value);
                    }
                    if (m_filterOptionsCommon.FolderMappingDict.Keys.Contains("Drafts"))
                    {
                        string value = m_filterOptionsCommon.FolderMappingDict["Drafts"];
                        m_filterOptionsCommon.FolderMappingDict.Remove("Drafts");
                        m_filterOptionsCommon.FolderMappingDict.Add("DRAFT", value);
                    }
                }

                // The list is copied, so the parallel loop below indexes a snapshot of
                // InputDetails.m_UserList.
                ArrayList objUsers = new ArrayList(InputDetails.m_UserList);
                // Fixed at two here.
                int iMaximumThread = 2;
                var options = new ParallelOptions
                {
                    MaxDegreeOfParallelism = iMaximumThread
                };
                // One job number per user, from 0 to Count-1; each job picks its user from the
                // copied list by that index.
                var range = Enumerable.Range(0, objUsers.Count);
                // Runs StartMigration for each user with at most two at a time, each on a Manager
                // of its own (as the filter screen's Start does), since a Manager's fields, counters,
                // reader and writer belong to one user.
                Parallel.ForEach(range, options, (jobNr, state) =>
                {
                    // Every job uses the same filter object and report form, so all parallel
                    // Managers write to one grid and each one subscribes to the same form events.
                    new Manager(m_objExportReport).StartMigration(m_filterOptionsCommon, objUsers[jobNr].ToString());
                });
            }
            catch (Exception Ex)
            {
                // An exception escaping a job, such as one from the Manager constructor, reaches
                // here as an AggregateException after Parallel.ForEach ends; only its message is
                // logged.
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Writes the Status column (7) of the user's row, or for "Stopped" of that row and every
        /// row below it, and then checks whether the whole run has completed.
        /// </summary>
        internal void UpdateStatus(string p_status)
        {
            string MethodName = "UpdateStatus";
            bool Completed = true;
            try
            {
                if (InputDetails.isSingleUser)
                {
                    m_objExportReport.dataGrdVwExportReport.Rows[0].Cells[7].Value = p_status;
                    // Any single-user status other than "Completed" keeps the completion event
                    // unset.
                    if (p_status != "Completed")
                    {
                        Completed = false;
                    }
                    else
                    {
                        // Single-user mode. Completing also sets the Action column to "Completed"
                        // and resets the reader's mail counter for the next run.
                        UpdateAction("Completed");
                        Completed = true;
                        m_objReaderMAnager.iMailsCount = 0;
                    }
                }
                else
                {
                    // Same downward walk for "Stopped" as in UpdateAction, applied to column 7.
                    int index = -1;
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        if (p_status != "Stopped")
                        {
                            if (Row.Cells[0].Value.Equals(m_UserName))
                            {
                                Row.Cells[7].Value = p_status;
                                // Only a "Completed" status on the current user's row also writes
                                // its Action column and resets the reader's mail count.
                                if (p_status.Equals("Completed"))
                                {
                                    UpdateAction("Completed");
                                    m_objReaderMAnager.iMailsCount = 0;
                                }
                            }
                            if (Row.Cells[7].Value != "Completed")
                            {
                                Completed = false;
                            }
                        }
                        else
                        {
                            if (Row.Cells[0].Value.Equals(m_UserName))
                            {
                                Row.Cells[7].Value = p_status;
                                index = Row.Index;
                            }
                            else if (index != -1 && Row.Index > index)
                            {
                                Row.Cells[7].Value = p_status;
                                index = Row.Index;
                            }
                            if (Row.Cells[7].Value != "Completed")
                            {
                                Completed = false;
                            }
                        }
                    }
                }

                // Completion needs two things: every row checked above must read "Completed", and
                // writing must be finished. Setting the event then releases whatever is blocked in
                // MigrateOauthUsers, ResumeReader or WaitTillNetworkAvailable.
                if (Completed && m_IsWrittingCompleted)
                {
                    m_CompletedEvent.Set();
                    // Both handlers touch form controls, so they are marshalled onto the UI thread
                    // through Invoke.
                    m_objExportReport.Invoke(new EnableBtnSaveReport(enableSaveReportBtn));
                    // Invoke blocks this thread until disableExportReport returns, which includes
                    // the time its success alert stays open.
                    m_objExportReport.Invoke(new DisableExportReport(disableExportReport));
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Delegate types used to marshal the two UI handlers through the form's Invoke.
        /// </summary>
        delegate void DisableExportReport();
        delegate void EnableBtnSaveReport();
        /// <summary>
        /// Runs on the UI thread through Invoke from UpdateStatus: re-enables the home button,
        /// shows the success alert and, after OK, removes the working folders under the startup
        /// folder.
        /// </summary>
        public void disableExportReport()
        {
            string MethodName = "disableExportReport";
            try
            {
                m_objExportReport.m_objMainForm.toolStripHomeBtn.Enabled = true;
                // Temporary folders are deleted only after the user confirms the success message
                // with OK.
                if (SysUtil.ShowAlert(null, m_ProjName, MessageClass.DownLoadingSuccessfull, Choice.OK, IconType.INFO) == DialogResult.OK)
                {
                    #region Deleting Temporary Folders

                    // One try covers all four deletions, so a failure on one folder skips every
                    // folder after it; the failure is logged.
                    try
                    {
                        #region Deleting SerializedObjects Foder


                        // Deleted recursively together with everything inside it.
                        if (Directory.Exists(Application.StartupPath + "\\SerializedObjects"))
                        {
                            Directory.Delete(Application.StartupPath + "\\SerializedObjects", true);
                        }

                        #endregion

                        #region Deleting Temp Folder

                        // The destination temp folder that holds each user's subfolder.
                        if (Directory.Exists(Application.StartupPath + "\\" + MessageClass.TORTEZATemp))
                        {
                            Directory.Delete(Application.StartupPath + "\\" + MessageClass.TORTEZATemp, true);
                        }

                         // The folder named by MessageClass.Temp under the startup folder.
                         if (Directory.Exists(Application.StartupPath + "\\" + MessageClass.Temp))
                        {
                            Directory.Delete(Application.StartupPath + "\\" + MessageClass.Temp, true);
                        }

                        if (Directory.Exists(Application.StartupPath + "\\" + MessageClass.CDTPLDAT))
                        {
                            Directory.Delete(Application.StartupPath + "\\" + MessageClass.CDTPLDAT, true);
                        }


                        #endregion
                    }
                    catch (Exception Ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
                    }

                    #endregion
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Binds this instance's handlers to its own events and to the report form's pause, resume
        /// and stop events.
        /// </summary>
        internal void RegisterReaderEvents()
        {
            try
            {
                // Each handler is removed before it is added, so calling this more than once never
                // attaches a handler twice.
                this.OnEntryFound -= new OnEntryFoundEventHandler(m_objIGmailDownloadDs_OnEntryFound);
                this.OnDownloadSuccess -= new OnUserDownloadingCompltion(m_objIGmailDownloadDs_OnDownloadSuccess);
                this.OnAllUsersCompleted -= new dAllUsersCompleted(m_objIGmailDownloadDs_OnAllUsersCompleted);
                this.OnNetworkFail -= new NetworkFailure(f_objIGmailDownloadDs_OnNetworkFail);
                this.OnLoginFailed -= new OnInvalidLogin(f_objIGmailDownloadDs_OnLoginFailed);
                // The form's pause and stop both call the parameterless StopReader, and its resume
                // passes an account name to ResumeReader. Every Manager built on the form
                // subscribes here, so each one hears these form events.
                this.m_objExportReport.eve_StopProcess -= new ExportReport.StopProcess(StopReader);
                this.m_objExportReport.eve_ResumeProcess -= new ExportReport.ResumeProcess(ResumeReader);
                this.m_objExportReport.eve_PauseProcess -= new ExportReport.PauseProcess(StopReader);
                this.m_objExportReport.eve_ResumeProcess += new ExportReport.ResumeProcess(ResumeReader);
                this.m_objExportReport.eve_PauseProcess += new ExportReport.PauseProcess(StopReader);
                this.m_objExportReport.eve_StopProcess += new ExportReport.StopProcess(StopReader);
                this.OnEntryFound += new OnEntryFoundEventHandler(m_objIGmailDownloadDs_OnEntryFound);
                this.OnDownloadSuccess += new OnUserDownloadingCompltion(m_objIGmailDownloadDs_OnDownloadSuccess);
                this.OnAllUsersCompleted += new dAllUsersCompleted(m_objIGmailDownloadDs_OnAllUsersCompleted);
                this.OnNetworkFail += new NetworkFailure(f_objIGmailDownloadDs_OnNetworkFail);
                this.OnLoginFailed += new OnInvalidLogin(f_objIGmailDownloadDs_OnLoginFailed);
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "getReaderObject() : " + Ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + "getReaderObject() : " + Ex.StackTrace);
            }
        }     

        #region Event Handles

        /// <summary>
        /// Handles OnDownloadSuccess: when writing has completed, it finishes the user's row;
        /// otherwise the row is left as it is.
        /// </summary>
        private void m_objIGmailDownloadDs_OnDownloadSuccess(object sender, OnUserCompletionEventArgs ee)
        {
            string MethodName = "m_objIGmailDownloadDs_OnDownloadSuccess";
            try
            {
                // Nothing in the grid changes unless writing has completed, so a download that
                // finishes early leaves the row as it was.
                if (m_IsWrittingCompleted)
                {
                    // Order matters: the percentage is set first, the watch is stopped before
                    // UpdateTime so the shown time is final, and UpdateStatus may set the
                    // completion event and switch the buttons.
                    UpdatePercentage(100);
                    m_objStopWatch.Stop();
                    UpdateStatus("Completed");
                    UpdateTime();
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Stores the user's item total, which CalculatePercentage uses as its divisor.
        /// </summary>
        private void m_objIGmailDownloadDs_eTotalItemCount(int TotalItemCount)
        {
            string MethodName = "m_objIGmailDownloadDs_eTotalItemCount";
            try
            {
                m_TotalItemCount = TotalItemCount;
            }
            catch (Exception ex)
            {

                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.StackTrace);
            }
        }


        private void m_objIGmailDownloadDs_eGetPercentage(int p_iPercentatge)
        {
            string MethodName = "m_objIGmailDownloadDs_eGetPercentage";
            try
            {

            }
            catch (Exception ex)
            {

                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows an alert whose text is the user name followed by the login-failed message.
        /// </summary>
        private void f_objIGmailDownloadDs_OnLoginFailed(string p_uerName)
        {
            string MethodName = "f_objIGmailDownloadDs_OnLoginFailed";
            try
            {
                SysUtil.ShowAlert(m_ProjName, p_uerName + MessageClass.Login_Failed, Choice.OK, IconType.INFO);
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows only the error text; the user name is not part of the alert.
        /// </summary>
        private void f_objIGmailDownloadDs_OnNetworkFail(string p_uerName, string p_ErrorMess)
        {
            string MethodName = "f_objIGmailDownloadDs_OnNetworkFail";
            try
            {
                SysUtil.ShowAlert(m_ProjName, p_ErrorMess, Choice.OK, IconType.INFO);
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Same completion steps as the download-success handler, in the same order and under the
        /// same writing-completed check.
        /// </summary>
        private void m_objIGmailDownloadDs_OnAllUsersCompleted(int p_intThreadCount)
        {
            string MethodName = "m_objIGmailDownloadDs_OnAllUsersCompleted";
            try
            {
                if (m_IsWrittingCompleted)
                {
                    UpdatePercentage(100);
                    m_objStopWatch.Stop();
                    UpdateStatus("Completed");
                    UpdateTime();
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.StackTrace);
            }
        }

       
        #region OnEntryFound

        /// <summary>
        /// Each raised event adds one to the matching counter; the count carried in the event
        /// arguments is not read here.
        /// </summary>
        private void m_objIGmailDownloadDs_OnEntryFound(object sender, OnEntryFoundEventArgs ee)
        {
            string MethodName = "m_objIGmailDownloadDs_OnEntryFound";
            try
            {
                switch (ee.DOWNLOAD_TYPE)
                {
                    case DOWNLOAD_TYPE.EMAILS:
                        // Mail only raises the mail count. Calendar and contact entries also raise
                        // m_Total_Count, the per-folder total written to the export-count CSV.
                        m_MailCount += 1;
                        UpdateMailCount(m_MailCount);
                        break;
                    case DOWNLOAD_TYPE.CALENDARS:
                        m_calCount += 1;
                        m_Total_Count++;
                        UpdateCalendarCount(m_calCount);
                        break;
                    case DOWNLOAD_TYPE.CONTACTS:
                        m_ConCount += 1;
                        m_Total_Count++;
                        UpdateContactCount(m_ConCount);
                        break;
                    case DOWNLOAD_TYPE.DOCUMENTS:
                        // Documents are counted here, but no grid column shows them.
                        m_DocCount += 1;
                        break;
                }

                // This counts every entry type, documents included, and is the numerator in
                // CalculatePercentage.
                m_TotalExportedItems += 1;
            }

            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.StackTrace);
            }
        }

        #endregion

        /// <summary>
        /// Raises OnDownloadSuccess on the caller's thread, so the completion handler and its grid
        /// writes run on that thread too.
        /// </summary>
        internal void DownloadComplete(OnUserCompletionEventArgs p_objDownLoadingCompletion)
        {
            string MethodName = "DownloadComplete";
            try
            {
                // With no subscriber nothing happens.
                if (this.OnDownloadSuccess != null)
                {
                    this.OnDownloadSuccess(this, p_objDownLoadingCompletion);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
            }

        }     

        #endregion

        #region Migration related methods
        /// <summary>
        /// Starts migration of one named user, as each parallel job in ExportRemainingAccounts
        /// does; the options step and the reader start run on the calling thread before this
        /// returns.
        /// </summary>
        public void StartMigration(object p_objThread, string p_CurrentUser)
        {
            string MethodName = "StartMigration";
            try
            {
                m_objThread = p_objThread;
                m_CurrentUser = p_CurrentUser;

                // When the connection check fails, this waits in WaitTillNetworkAvailable before
                // any state of the instance is touched.
                if (!Constants.InternetConnectionCheck())
                    WaitTillNetworkAvailable();

                // Decides whether this user is started. The first call creates the list, records
                // the user and goes on. A user not yet in the list is added and goes on. A user
                // already in the list returns only when the list has more than one entry. A list
                // that exists but is empty returns at once.
                if (m_ExportedList == null)
                {
                    m_ExportedList = new List<string>();
                    m_ExportedList.Add(p_CurrentUser);
                }
                else if (m_ExportedList.Count > 0)
                {
                    if (m_ExportedList.Contains(p_CurrentUser))
                    {
                        if (m_ExportedList.Count > 1)
                            return;
                    }
                    else
                    {
                        m_ExportedList.Add(p_CurrentUser);
                    }
                }

                else
                {
                    return;
                }

                // The per-user counters start again from zero for every user that gets past the
                // check above.
                m_demoCount = 0;
                m_TotalExportedItems = 0;
                m_TotalItemCount = 0;
                m_DocCount = 0;
                m_ConCount = 0;
                m_MailCount = 0;
                m_calCount = 0;
                m_Total_Count = 0;
                m_Success_Count = 0;
                m_Fail_Count = 0;

                // A null user leaves m_Users as it was.
                if (p_CurrentUser != null)
                {
                    m_Users = new ArrayList();
                    m_Users.Add(p_CurrentUser);
                }
                // The cast fails, and the outer catch logs it, unless the argument is a
                // FilterOptionsCommon.
                m_filterOptionsCommon = ((FilterOptionsCommon)p_objThread);
                try
                {
                    // Errors inside this loop are caught by the inner try, so the outer catch sees
                    // only failures before it, such as the cast.
                    foreach (DataGridViewRow Row in this.m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        if (Row.Cells[0].Value.Equals(p_CurrentUser))
                        {
                            // Only a grid row whose Action column is not "Completed" gets a
                            // reader, so users already finished are not migrated again.
                            if (Row.Cells[8].Value != "Completed")
                            {
                                // A reader is made for each matching row; if two rows share the
                                // name, the second replaces the first reader after the first run
                                // has returned.
                                m_objReaderMAnager = new GAppsToOffice365.Model.ReaderManager((FilterOptionsCommon)p_objThread, this);
                                // Credentials are built before the options, because the options
                                // step packs m_objClsSourceCredentials into the file parameters.
                                getClsSourceCredentials();
                                if (m_objReaderMAnager != null)
                                {
                                    // Runs on this thread, so a parallel slot in
                                    // ExportRemainingAccounts stays busy until this returns.
                                    createObjClsGMailDownLoadOptions();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
                    m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.StackTrace);
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Starts migration on a BackgroundWorker with the filter as the worker's argument, without
        /// the per-user checks of the two-argument overload.
        /// </summary>
        public void StartMigration(object p_objThread)
        {
            string MethodName = "StartMigration";
            try
            {
                // Counters are reset on the calling thread before the worker starts, so the new
                // run counts from zero.
                m_demoCount = 0;
                m_TotalExportedItems = 0;
                m_TotalItemCount = 0;
                m_DocCount = 0;
                m_ConCount = 0;
                m_MailCount = 0;
                m_calCount = 0;
                m_Total_Count = 0;
                m_Success_Count = 0;
                m_Fail_Count = 0;
                if (m_objBgWorkerReaderCall == null)
                {
                    m_objBgWorkerReaderCall = new BackgroundWorker();
                }
                if (m_objBgWorkerReaderCall != null)
                {
                    // Removing the handlers before adding them keeps one subscription each, even
                    // though the worker is reused across calls.
                    this.m_objBgWorkerReaderCall.DoWork -= new System.ComponentModel.DoWorkEventHandler(this.m_objBgWorkerReaderCall_DoWork);
                    this.m_objBgWorkerReaderCall.RunWorkerCompleted -= new System.ComponentModel.RunWorkerCompletedEventHandler(this.m_objBgWorkerReaderCall_RunWorkerCompleted);
                    this.m_objBgWorkerReaderCall.DoWork += new System.ComponentModel.DoWorkEventHandler(this.m_objBgWorkerReaderCall_DoWork);
                    this.m_objBgWorkerReaderCall.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.m_objBgWorkerReaderCall_RunWorkerCompleted);
                    // RunWorkerAsync throws if the same worker is still busy. The catch below logs
                    // that case.
                    m_objBgWorkerReaderCall.RunWorkerAsync(p_objThread);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.StackTrace);
            }
        }

        private void m_objBgWorkerReaderCall_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string MethodName = "m_objBgWorkerReaderCall_RunWorkerCompleted";
            try
            {
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Runs on the worker thread with the filter passed to RunWorkerAsync, and then follows the
        /// same steps as the two-argument StartMigration.
        /// </summary>
        private void m_objBgWorkerReaderCall_DoWork(object sender, DoWorkEventArgs e)
        {
            string MethodName = "m_objBgWorkerReaderCall_DoWork";
            // Outside the try: if the argument is not a FilterOptionsCommon, BackgroundWorker
            // catches the exception and passes it to RunWorkerCompleted as e.Error.
            m_filterOptionsCommon = (FilterOptionsCommon)e.Argument;
            try
            {
                m_objReaderMAnager = new GAppsToOffice365.Model.ReaderManager((FilterOptionsCommon)e.Argument, this);
                getClsSourceCredentials();
                if (m_objReaderMAnager != null)
                {
                    createObjClsGMailDownLoadOptions();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the source credentials for the run and, in multi-user mode, also stores the
        /// report address and the service account settings.
        /// </summary>
        private void getClsSourceCredentials()
        {
            try
            {
                // The configured value is passed through Decrypt for multi-user runs. The
                // single-user path uses row 0, columns 1 and 2, of the input table as credentials
                // instead.
                string P12KeyFilePath = ConfigurationSettings.AppSettings["P12KeyFileBytes"].ToString();

                {
                    m_InputDetailsTable = InputDetails.m_InputDataTable;
                    if (InputDetails.isSingleUser == true)
                    {
                        // Columns 1 and 2 of row 0 are passed as the user name and password; a
                        // table without a row 0 throws, the catch logs it, and
                        // m_objClsSourceCredentials keeps its earlier value.
                        m_objClsSourceCredentials = new ClsSourceCredentials(m_DestinationFolderPath, m_InputDetailsTable.Rows[0][1].ToString(),
                                    m_InputDetailsTable.Rows[0][2].ToString(), 0, true, true, m_DestinationFolderPath, m_doneEvent, String.Empty, String.Empty, String.Empty);
                    }
                    else
                    {
                        // No user name or password is given here; the options built afterwards in
                        // createObjClsGMailDownLoadOptions are marked as OAuth for this case.
                        m_objClsSourceCredentials = new ClsSourceCredentials(m_DestinationFolderPath, null, null, 0, true, true, m_DestinationFolderPath, m_doneEvent, String.Empty, String.Empty, String.Empty);
                        m_CSVfileapth = InputDetails.CSVFilePath;
                        m_From = m_filterOptionsCommon.EmailTo.ToString();
                        m_p12FileBytes = PrinoVex.Gadgets.Util.Decrypt(P12KeyFilePath, true);
                        // Read as plain text from the configuration file, unlike the key file
                        // value above.
                        m_p12Key = ConfigurationSettings.AppSettings["P12key"].ToString();
                        m_SerEmailID = ConfigurationSettings.AppSettings["ServiceEmailID"].ToString();
                        m_To = m_filterOptionsCommon.EmailTo.ToString();
                    }
                }

            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "getReaderObject() : " + Ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + "getReaderObject() : " + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the download options from the filter, then runs either the single-user path
        /// through ThreadPoolCallback or the OAuth path through MigrateOauthUsers.
        /// </summary>
        internal void createObjClsGMailDownLoadOptions()
        {
            string MethodName = "CallToWriter";
            try
            {
                // Copied into a new list, so later changes to the filter's list do not alter the
                // options built from this copy.
                if (m_filterOptionsCommon.IncludeFolderList != null)
                {
                    m_IncludeFoldrList = new ArrayList(m_filterOptionsCommon.IncludeFolderList);
                }

                // When both the email and the calendar date filters are on, the calendar range
                // overwrites the email range, since one start/end pair serves both.
                if (m_filterOptionsCommon.EmailDateFilter)
                {
                    m_DownloadStartDate = m_filterOptionsCommon.EmailFrom;
                    m_DownloadEndDate = m_filterOptionsCommon.EmailTo;
                }
                if (m_filterOptionsCommon.CalendarDateFilter)
                {
                    m_DownloadStartDate = m_filterOptionsCommon.CalFrom;
                    m_DownloadEndDate = m_filterOptionsCommon.CalTo;
                }

                if (InputDetails.isSingleUser)
                {
                    // Both branches build the options from the same arguments: the filter's
                    // selections, the output type, the destination and temp folders and the shared
                    // date range.
                    m_objDownLoadOptionHolder = new ClsGMailDownLoadOptions(m_filterOptionsCommon.MailSelected, m_filterOptionsCommon.ContactSelected,
                                                                               false, m_filterOptionsCommon.CalendarSelected, false, EMLFormat, m_DestinationFolderPath, m_DownloadStartDate,
                                                                               m_DownloadEndDate, false, "1", m_TempFolder, null, m_filterOptionsCommon.isIncludeFolderList, m_IncludeFoldrList);

                    m_objFileParam = new ClsGetFileParam();
                    m_objFileParam.m_objSourceCredentials = m_objClsSourceCredentials;
                    m_objFileParam.m_objGMailDownLoadOptions = m_objDownLoadOptionHolder;
                    // Single-user runs fetch only the first folder level and go straight through
                    // GetItems. Multi-user runs go through the OAuth reader instead.
                    m_objFileParam.m_getOnlyFirstLevel = true;
                    // IntializeWriter and GetItems read the OAuth flag through this field, so it
                    // is set before ThreadPoolCallback runs.
                    m_objClassDownLoadOptions = m_objDownLoadOptionHolder;
                    // Called directly, not queued, so GetItems runs on this thread.
                    ThreadPoolCallback(m_objFileParam);
                }
                else
                {
                    m_objDownLoadOptionHolder = new ClsGMailDownLoadOptions(m_filterOptionsCommon.MailSelected, m_filterOptionsCommon.ContactSelected,
                                                                               false, m_filterOptionsCommon.CalendarSelected, false, EMLFormat, m_DestinationFolderPath, m_DownloadStartDate,
                                                                               m_DownloadEndDate, false, "1", m_TempFolder, null, m_filterOptionsCommon.isIncludeFolderList, m_IncludeFoldrList);

                    m_objFileParam = new ClsGetFileParam();
                    // This flag sends GetItems and IntializeWriter down their OAuth branches.
                    m_objDownLoadOptionHolder.IsOauthCredential = true;
                    m_objFileParam.m_objSourceCredentials = m_objClsSourceCredentials;
                    m_objFileParam.m_objGMailDownLoadOptions = m_objDownLoadOptionHolder;
                    // The options field itself is set inside MigrateOauthUsers before the reader
                    // starts.
                    MigrateOauthUsers(m_objFileParam, m_Users, m_isDemoVersion);
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.StackTrace);
            }
        }

        /// <summary>
        /// Hands the users to the reader's OAuth path and, when a pause is active after that, holds
        /// this thread until completion is signalled.
        /// </summary>
        public void MigrateOauthUsers(ClsGetFileParam p_Fileparms, ArrayList p_UserToMigrte, bool p_bISDemoVersion)
        {
            ArrayList ArryThreads = new ArrayList();
            try
            {
                // The event is reset before reading starts, so a later WaitOne blocks until
                // UpdateStatus signals completion again.
                m_CompletedEvent.Reset();

                // Paused on entry: nothing is read and the method returns with the event already
                // reset.
                if (!m_bPause)
                {
                    ArryThreads.Clear();

                    ClsSourceCredentials objSourceCredentials = p_Fileparms.m_objSourceCredentials;
                    // Set before the reader starts, since IntializeWriter and
                    // UpdateFailMailDetails read IsOauthCredential from this field.
                    m_objClassDownLoadOptions = p_Fileparms.m_objGMailDownLoadOptions;

                    if (!Constants.InternetConnectionCheck())
                        WaitTillNetworkAvailable();


                    // Receives the user list built in the two-argument StartMigration.
                    m_objReaderMAnager.IntializOauthReader(p_UserToMigrte);
                    // Logged at Error level before and after the pause check, so the log shows the
                    // flag on both sides of any wait.
                    m_objLogFile.Error(CLASS_NAME + "->" + "MigrateOauthUsers() : " + "Pause-status" + m_bPause);
                    #region PauseCode
                    // On pause this thread waits until the completion event is set.
                    if (m_bPause)
                    {
                        m_CompletedEvent.WaitOne();
                    }
                    #endregion

                    m_objLogFile.Error(CLASS_NAME + "->" + "MigrateOauthUsers() : " + "Pause-status" + m_bPause);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "MigrateOauthUsers() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + "MigrateOauthUsers() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Entry point of the single-user path, shaped as a WaitCallback: it counts the call and
        /// then reads the user's items.
        /// </summary>
        public void ThreadPoolCallback(object p_FlieParams)
        {
            try
            {
                // An argument of any other type throws InvalidCastException, which is logged, and
                // the counter is not raised.
                ClsGetFileParam objFileParam = (ClsGetFileParam)p_FlieParams;
                Interlocked.Increment(ref m_intCurrentThreadCount);

                GetItems(objFileParam);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "ThreadPoolCallback() : " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the writer up for the credentials' user and, on the non-OAuth path, starts the
        /// reader and clears earlier calendar and contact output; it returns 0 on every path.
        /// </summary>
        public uint GetItems(ClsGetFileParam p_objFileParam)
        {
            ClsSourceCredentials objSourceCredentials = null;
            ClsGMailDownLoadOptions objClassDownLoadOptions = null;
            try
            {
                objSourceCredentials = p_objFileParam.m_objSourceCredentials;
                objClassDownLoadOptions = p_objFileParam.m_objGMailDownLoadOptions;
                //Should not change the ret file size limit..!

                if (string.IsNullOrEmpty(objClassDownLoadOptions.FILE_SIZE_LIMIT))
                {
                    FILE_SIZE_LIMIT = Convert.ToString(1);
                }
                else
                {
                    FILE_SIZE_LIMIT = objClassDownLoadOptions.FILE_SIZE_LIMIT;
                }

                // The writer is set up before the reader is started below.
                IntializeWriter(m_DestinationFolderPath, OUTPUT_MAILSTORE_TYPE.Office365, objSourceCredentials.STR_USER_NAME);
                // For OAuth credentials only the writer is set up here. Reading is driven by
                // MigrateOauthUsers.
                if (m_objClassDownLoadOptions.IsOauthCredential)
                {
                    
                }
                else
                {
                    if (!Constants.InternetConnectionCheck())
                        WaitTillNetworkAvailable();

                    // Starts the reader for the non-OAuth case; the connection was checked just
                    // before.
                    m_objReaderMAnager.IntializeReader();

                    // Calendar and contact output from an earlier batch for this user is deleted
                    // before reading, unless paused.
                    if (!m_bPause)
                    {
                        #region Removing Previous Batch Mails...

                        string g_sDestPath = objSourceCredentials.STR_DESTPATH;
                        // When the destination root is missing, neither subfolder is checked.
                        if (Directory.Exists(g_sDestPath))
                        {
                            // Example: destination "C:\T" and user "bob" give
                            // "C:\T\bob\Calendars", and then "C:\T\bob\Contacts".
                            g_sDestPath = objSourceCredentials.STR_DESTPATH + "\\" + objSourceCredentials.STR_USER_NAME + "\\Calendars";
                            if (Directory.Exists(g_sDestPath))
                            {
                                Directory.Delete(g_sDestPath, true);
                            }

                            g_sDestPath = objSourceCredentials.STR_DESTPATH + "\\" + objSourceCredentials.STR_USER_NAME + "\\Contacts";
                            if (Directory.Exists(g_sDestPath))
                            {
                                Directory.Delete(g_sDestPath, true);
                            }
                        }
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "GetItems() : " + ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Points the destination at the user's temp subfolder, creates the folders, and builds the
        /// Office 365 writer with either impersonation or the user's own credentials.
        /// </summary>
        public void IntializeWriter(string p_strDestPathWithUser, OUTPUT_MAILSTORE_TYPE p_OUTPUT_MAILSTORE_TYPE, string p_strUserName)
        {
            string strDestPathWithUser = string.Empty;
            try
            {
                // Set first, since the grid updates look up the user's row by this name.
                m_UserName = p_strUserName;
                // The user's folder is made in the temp folder itself (without a trailing
                // backslash, so joining with the user name gives exactly one separator), not in
                // an earlier user's folder.
                m_DestinationFolderPath = System.Windows.Forms.Application.StartupPath + "\\" + MessageClass.TORTEZATemp;
                // The user's folder is the temp folder joined with one backslash and the user
                // name, so user "bob" gives a path ending in "\bob".
                m_strDestinationFolderPathWithUser = m_DestinationFolderPath + "\\" + m_UserName;

                if (m_objClassDownLoadOptions.IsOauthCredential)
                    m_strDestinationFolderPathWithUser = m_DestinationFolderPath + "\\" + m_UserName;

                if (!Directory.Exists(m_strDestinationFolderPathWithUser))
                {
                    Directory.CreateDirectory(m_strDestinationFolderPathWithUser);
                }

                // Built from the executing assembly's folder, not the startup folder, and ends
                // with a backslash.
                string g_sTempPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + MessageClass.Temp + "\\";

                if (!Directory.Exists(g_sTempPath))
                    Directory.CreateDirectory(g_sTempPath);

                //Append Destination Folder Path With User Name
                m_DestinationFolderPath = m_DestinationFolderPath + "\\" + m_UserName;
                // From here on the destination path includes the user name.
                m_DestinationFolderPath = m_strDestinationFolderPathWithUser;
                try
                {
                    if (!m_objClassDownLoadOptions.IsOauthCredential)
                    {
                        if (!Directory.Exists(m_strDestinationFolderPathWithUser))
                            Directory.CreateDirectory(m_strDestinationFolderPathWithUser);
                    }

                    #region Create Office 365 Writer Option
                    if (p_OUTPUT_MAILSTORE_TYPE.Equals(OUTPUT_MAILSTORE_TYPE.Office365))
                    {
                        CreateMailboxWriterParams ml_Params = new CreateMailboxWriterParams();
                        ml_Params.userInfo = new GenericUserInfo();
                        // The same temp folder as above, without the trailing backslash.
                        ml_Params.tempPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + MessageClass.Temp;

                        DataRow row = null;
                        // Finds this user's row in the export table by its first column. When no
                        // row matches, row stays null, and the catch below logs the resulting
                        // exception.
                        foreach (DataRow r in InputDetails.ExportDataTable.Rows)
                        {
                            // Exact, case-sensitive comparison of the first column with the user
                            // name; the first matching row wins.
                            if (r[0].ToString() == p_strUserName)
                            {
                                row = r;
                                break;
                            }
                        }
                        // With impersonation, the admin credentials sign in and act for the row's
                        // Office365UserID. Without it, that user's own ID and password from the
                        // row are used.
                        if (InputDetails.m_ISOffice365UserImpersonation)
                        {
                            ExchangeUserCredentials cred = new ExchangeUserCredentials();
                            // The admin ID and password come from InputDetails, so every
                            // impersonated user is signed in with the same admin account.
                            cred.UserAdmin = new Credentials(InputDetails.m_OfcAdminUserId, InputDetails.m_OfcAdminPassword);
                            // The export table must have an Office365UserID column; it names the
                            // mailbox the admin acts for.
                            cred.SamAccountName = row["Office365UserID"].ToString();
                            ml_Params.userInfo = cred;
                            ml_Params.ISOffice365UserImpersonation = true;
                            // A fresh GUID file name is used for each writer, so parallel users
                            // never share a serialization file.
                            ml_Params.SerializePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                                + "\\" + Guid.NewGuid().ToString() + ".dat";

                        }
                        else
                        {
                            ExchangeUserCredentials cred = new ExchangeUserCredentials();
                            // This path also needs a Password column in the export table.
                            cred.UserAdmin = new Credentials(row["Office365UserID"].ToString(), row["Password"].ToString());
                            ml_Params.userInfo = cred;
                            ml_Params.ISOffice365UserImpersonation = false;
                            ml_Params.SerializePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
                                + "\\" + Guid.NewGuid().ToString() + ".dat";

                        }
                        if (CreateWriterObject(ml_Params))
                        {
                            return;
                        }
                    }
                    #endregion
                    // Changes only the local parameter.
                    p_strDestPathWithUser = strDestPathWithUser;
                }
                catch (Exception Ex)
                {
                    m_objLogFile.Error(CLASS_NAME + "->" + "IntializeWriter() : " + Ex.Message);
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "IntializeWriter() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Looks up the Office 365 writer DLL, asks WriterManager to load it with the given
        /// parameters, and keeps the result in m_WriterObj.
        /// </summary>
        private bool CreateWriterObject(CreateMailboxWriterParams f_objMailboxWriterParams)
        {
            string MethodName = "CreateWriterObject";
            bool bRetStatus = false;
            string strWriterName = string.Empty;
            string strWriterDllPath = string.Empty;

            m_WriterObj = null;
            m_objAddedFolderList.Clear();

            IWriter objIwriter = null;
            try
            {
                strWriterName = "Office365";
                // When no writer is registered under "Office365", no writer is created and
                // m_WriterObj stays null.
                if (!m_objWriterDLLList.Contains(strWriterName))
                {
                    return false;
                }

                strWriterDllPath = m_objWriterDLLList[strWriterName].ToString();
                // Example: a registered value "W.dll" becomes the executing assembly's folder
                // followed by "\W.dll".
                strWriterDllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + strWriterDllPath;
                // A result that is not an IWriter makes the cast throw; the catch logs it and
                // m_WriterObj stays null.
                objIwriter = (IWriter)m_objWriterManager.CreateWriterObject(f_objMailboxWriterParams, strWriterDllPath);
                m_WriterObj = objIwriter;
            }

            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
            // bRetStatus is never set to true, so this returns false on every path and the caller
            // never takes its early return.
            return bRetStatus;
        }

        /// <summary>
        /// Returns a path that does not exist yet by numbering the file name; any exception returns
        /// the path unchanged.
        /// </summary>
        private string getFileName(string p_FilePath)
        {
            int count = 1;
            string newFilePath = p_FilePath;
            try
            {
                string fileNameOnly = null;
                string extension = null;
                string fileSpace = null;
                fileNameOnly = Path.GetFileNameWithoutExtension(p_FilePath);
                extension = Path.GetExtension(p_FilePath);
                fileSpace = Path.GetDirectoryName(p_FilePath);

                if (File.Exists(newFilePath))
                {
                    string tempFileName = p_FilePath;
                    // Example: if "a.txt" exists, "a(1).txt" is tried, then "a(2).txt", until a
                    // free name is found.
                    while (File.Exists(tempFileName))
                    {
                        tempFileName = fileSpace + "\\" + fileNameOnly + "(" + count + ")" + extension;
                        count++;
                    }
                    newFilePath = tempFileName;
                }
            }
            catch (Exception)
            {

            }
            return newFilePath;
        }

        /// <summary>
        /// Writes one contact to Office 365 under a contact folder named after the last segment of
        /// p_destpath, flushing the previous folder's counts when the folder changes.
        /// </summary>
        public bool WriteConatctByoauth(ContactItem p_Conatct, OUTPUT_MAILSTORE_TYPE p_BckType, string p_destpath)
        {
            bool isWritten = false;
            try
            {
                string MethodName = "WriteConatctByoauth";
                bool bflag = false;

                try
                {
                    #region Writting Entry
                    {
                        ContactItem objContact = null;
                        Folder objSysFolderUid = null;
                        bool bflag1 = false;
                        // CreateParams here is the writer library's type, through the alias at the
                        // top of the file.
                        CreateParams objCreatParam = new CreateParams();

                        // The contact folder is named after the last segment of the destination
                        // path. Example: "...\\Bob" gives folder "\\\\Contact\\Bob".
                        string contactname = p_destpath.Substring(p_destpath.LastIndexOf("\\") + 1);

                        objSysFolderUid = new Folder();
                        objSysFolderUid.m_FolderType = FolderType.CONTACT;
                        objSysFolderUid.m_folderPath = "Contact";
                        objSysFolderUid.m_strFolderName = "Contact";

                        objSysFolderUid.m_folderPath = "\\\\Contact\\" + contactname;
                        objSysFolderUid.m_strFolderName = contactname;
                        objSysFolderUid.m_strMailboxName = m_UserName;

                        objContact = p_Conatct;
                        objCreatParam.DestinationFileNameWithoutExtension = p_destpath;
                        objCreatParam.objGenericMsgItem = objContact;
                        // The folder is next written through WriterManager directly, so the folder
                        // mapping applied by writeFolder in this class does not reach contact
                        // folders.
                        objCreatParam.objGenericMsgItem.m_objIPMClassType = IPMClassType.CONTACT;
                        //writer creating folder
                        bflag = m_objWriterManager.writeFolder(objSysFolderUid);
                        OnWriteEmailEntry p_objOnWriteEmailEntry = new OnWriteEmailEntry(objContact,
                             objCreatParam.DestinationFileNameWithoutExtension, OUTPUT_MAILSTORE_TYPE.Office365);
                        p_objOnWriteEmailEntry.CREATE_PARAMS_FOR_SINGLE_ITEM = objCreatParam;
                        p_objOnWriteEmailEntry.SYS_FOLDER = objSysFolderUid;
                        // The first item written sets the starting folder for the per-folder
                        // counts.
                        if (m_IsFirstMail)
                        {
                            m_FolderPath = objSysFolderUid.m_folderPath;
                            m_IsFirstMail = false;
                        }
                        // When the folder changes, the counts gathered for the previous folder go
                        // to the export-count CSV and start again at zero. The last folder's
                        // counts are written only when a later folder change follows.
                        if (!m_FolderPath.Equals(objSysFolderUid.m_folderPath))
                        {
                            // The user name is taken as the last segment of the user destination
                            // path.
                            string[] parts = m_strDestinationFolderPathWithUser.Split('\\');
                            string userName = parts[parts.Length - 1];
                            CreateExportCountCSV(userName, m_FolderPath, m_Total_Count, m_Success_Count, m_Fail_Count);
                            m_FolderPath = objSysFolderUid.m_folderPath;
                            m_Total_Count = 0;
                            m_Fail_Count = 0;
                            m_Success_Count = 0;
                        }
                        // The write comes after any flush, so the previous folder's row in the
                        // report never includes this item.
                        bflag1 = m_objWriterManager.WriteEntryAsOffice365(p_objOnWriteEmailEntry);
                    }
                    #endregion

                }
                catch (Exception Ex)
                {
                    m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
                }
            }
            catch (Exception)
            {
                throw;
            }


            return isWritten;
        }

        /// <summary>
        /// Applies the filter's folder mapping to the folder and then writes it through
        /// WriterManager; the folder object passed in is changed in place.
        /// </summary>
        internal bool writeFolder(Folder f_FolderObj)
        {
            string MethodName = "writeFolder";
            bool blFlag = false;

            //Apply Folder Mapping
            try
            {
                if (m_filterOptionsCommon.FolderMapping && m_filterOptionsCommon.FolderMappingDict != null)
                {
                    foreach (KeyValuePair<string, string> kvp in m_filterOptionsCommon.FolderMappingDict)
                    {
                        // Builds the folder path relative to the mailbox, with forward slashes.
                        // Example: m_folderPath "\\box\\Inbox\\Sub\\" with mailbox "box" gives
                        // "Inbox/Sub"; without the hierarchy the path holds no mailbox and is
                        // taken whole. A mapping key matches that path or the bare folder name,
                        // ignoring case.
                        string includeName = !f_FolderObj.m_folderPath.Contains(f_FolderObj.m_strMailboxName) ? f_FolderObj.m_folderPath.TrimStart('\\') : f_FolderObj.m_folderPath.Substring(f_FolderObj.m_folderPath.IndexOf(f_FolderObj.m_strMailboxName) + f_FolderObj.m_strMailboxName.Length + 1);
                        includeName = includeName.Replace("\\", "/");
                        includeName = includeName.TrimEnd('/');
                        // Keys are checked in dictionary order; after a match the folder name
                        // changes, so a later key equal to the new name maps it again.
                        if (kvp.Key.Equals(f_FolderObj.m_strFolderName, StringComparison.OrdinalIgnoreCase) || kvp.Key.Equals(includeName, StringComparison.OrdinalIgnoreCase))
                        {
                            // Replace rewrites every occurrence of the folder name in the path,
                            // including parent segments with the same text.
                            f_FolderObj.m_folderPath = f_FolderObj.m_folderPath.Replace(f_FolderObj.m_strFolderName, kvp.Value);
                            // Replacing the whole name with the value leaves the name equal to the
                            // value.
                            f_FolderObj.m_strFolderName = f_FolderObj.m_strFolderName.Replace(f_FolderObj.m_strFolderName, kvp.Value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : ApplyFolderMapping : " + ex.Message);
            }
            try
            {
                // The folder is written even when the mapping step failed and was logged.
                blFlag = m_objWriterManager.writeFolder(f_FolderObj);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
            }
            return blFlag;
        }

        internal bool WriteDocByOauth(DocumentItem p_objDocItem, string f_FilePath)
        {
            bool blflag = false;
            try
            {
                                
            }
            catch (Exception)
            {

            }
            return blflag;
        }

        internal void WriteContactEntry(OnWriteContactEntry p_objWriteContactEntry)
        {
            try
            {
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke: hides Cancel, shows Save Report and OK, re-enables
        /// the home button and moves the focus to OK.
        /// </summary>
        public void enableSaveReportBtn()
        {
            string MethodName = "enableSaveReportBtn";
            try
            {
                m_objExportReport.BtnCancel.Enabled = false;
                m_objExportReport.BtnCancel.Visible = false;
                m_objExportReport.btn_SaveReport.Visible = true;
                m_objExportReport.btn_SaveReport.Enabled = true;
                m_objExportReport.m_objMainForm.toolStripHomeBtn.Enabled = true;
                m_objExportReport.BtnOk.Enabled = true;
                m_objExportReport.BtnOk.Visible = true;
                m_objExportReport.BtnOk.BringToFront();
                m_objExportReport.BtnOk.Focus();
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Turns the exported and total counts into the value of the percentage column.
        /// </summary>
        private void CalculatePercentage()
        {
            string MethodName = "CalculatePercentage";
            try
            {
                // Example: 25 items exported out of 200 gives 12, because integer division rounds
                // down. A zero total throws DivideByZeroException, which is caught and logged, and
                // the percentage is left as it was.
                int iPerc = (100 * m_TotalExportedItems) / m_TotalItemCount;
                UpdatePercentage(iPerc);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Raises OnEntryFound for one mail of the current user; the rate argument is not passed
        /// on.
        /// </summary>
        public void MailFound(int iCount, string rate)
        {
            try
            {
                // With no subscriber nothing happens; RegisterReaderEvents binds this class's own
                // handler, which does the counting.
                if (this.OnEntryFound != null)
                {
                    OnEntryFoundEventArgs eventArguments = new OnEntryFoundEventArgs(iCount, DOWNLOAD_TYPE.EMAILS, m_UserName);
                    this.OnEntryFound(this, eventArguments);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "MailFound() : " + ex.Message);
            }
        }

        /// <summary>
        /// Same as MailFound, for one calendar entry.
        /// </summary>
        public void CalendarFound(int iCount, string rate)
        {
            try
            {
                if (this.OnEntryFound != null)
                {
                    OnEntryFoundEventArgs eventArguments = new OnEntryFoundEventArgs(iCount, DOWNLOAD_TYPE.CALENDARS, m_UserName);
                    this.OnEntryFound(this, eventArguments);
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "CalendarFound() : " + ex.Message);
            }
        }

        /// <summary>
        /// Same as MailFound, for one contact.
        /// </summary>
        public void ContactFound(int iCount, string rate)
        {
            try
            {
                if (this.OnEntryFound != null)
                {
                    OnEntryFoundEventArgs eventArguments = new OnEntryFoundEventArgs(iCount, DOWNLOAD_TYPE.CONTACTS, m_UserName);
                    this.OnEntryFound(this, eventArguments);
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "CalendarFound() : " + ex.Message);
            }
        }

        /// <summary>
        /// Writes one mail to the user's destination through WriterManager, flushing the previous
        /// folder's counts when the mail's folder differs from the last one.
        /// </summary>
        public void ConvertMailToOffice365(Mail f_objMail)
        {
            bool bRetStatus = false;
            try
            {
                CreateParams objCreatParam = new CreateParams();
                objCreatParam.objGenericMsgItem = f_objMail;

                OnWriteEmailEntry p_objOnWriteEmailEntry = new OnWriteEmailEntry(f_objMail,
                    m_strDestinationFolderPathWithUser, OUTPUT_MAILSTORE_TYPE.Office365);
                p_objOnWriteEmailEntry.CREATE_PARAMS_FOR_SINGLE_ITEM = objCreatParam;
                // Example: mails from "Inbox", "Inbox" and then "Sent" flush one row for Inbox
                // when the first Sent mail arrives.
                if (m_IsFirstMail)
                {
                    m_FolderPath = f_objMail.m_strFolderPath;
                    m_IsFirstMail = false;
                }
                if (!m_FolderPath.Equals(f_objMail.m_strFolderPath))
                {
                    string[] parts = m_strDestinationFolderPathWithUser.Split('\\');
                    string userName = parts[parts.Length - 1];
                    CreateExportCountCSV(userName, m_FolderPath, m_Total_Count, m_Success_Count, m_Fail_Count);
                    m_FolderPath = f_objMail.m_strFolderPath;
                    m_Total_Count = 0;
                    m_Fail_Count = 0;
                    m_Success_Count = 0;
                }
                bRetStatus = m_objWriterManager.WriteEntryAsOffice365(p_objOnWriteEmailEntry);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "ConvertMailToPST()() : " + ex.Message);
            }
        }

        /// <summary>
        /// Records one failed item: raises the folder's fail count and writes a skip-report line
        /// under the user name taken from the destination folder.
        /// </summary>
        public void UpdateFailMailDetails(ItemInfo p_objItemInfo)
        {
            string MethodName = "UpdateFailMailDetails";
            try
            {
                // A failure raises the folder's fail count and lowers the demo counter. The
                // skip-report line is written the same way for OAuth and non-OAuth runs.
                m_Fail_Count++;
                //Demo case
                m_demoCount--;

                if (!m_objClassDownLoadOptions.IsOauthCredential)
                {
                    string[] parts = m_strDestinationFolderPathWithUser.Split('\\');
                    string userName = parts[parts.Length - 1];
                    // The item's subject is written as the document name in the skip report.
                    writeToFile(userName, p_objItemInfo.Subject, "Writing failed", true);
                }
                else
                {
                    string[] parts = m_strDestinationFolderPathWithUser.Split('\\');
                    string userName = parts[parts.Length - 1];
                    writeToFile(userName, p_objItemInfo.Subject, "Writing failed", true);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// Adds one row for a folder to the user's export-count CSV, opening the file first when
        /// this user has none yet.
        /// </summary>
        public void CreateExportCountCSV(string UserName, string FolderName, int p_TotalCount, int p_SuccessCount, int p_FailCount)
        {
            string MethodName = "CreateExportCountCSV";
            try
            {
                // Each user gets one export-count file. It is created the first time that user is
                // reported.
                if (m_ExportReportUsersList == null || !m_ExportReportUsersList.Contains(UserName))
                {
                    CreateCSVForExportCount(UserName);
                }
                // Fields are written without quotes, so commas become underscores to keep the
                // columns aligned.
                if (FolderName.Contains(","))
                {
                    FolderName = FolderName.Replace(",", "_");
                }
                // Success is capped at the total. Example: total 3 and success 5 is written as
                // 3,3.
                if (p_TotalCount < p_SuccessCount)
                {
                    p_SuccessCount = p_TotalCount;
                }
                StringBuilder sb = null;
                sb = new StringBuilder();
                // Example: "bob", "Inbox", 3, 3 and 0 give the line "bob,Inbox,3,3,0," with a
                // trailing comma.
                sb.Append(UserName + ",");
                sb.Append(FolderName + ",");
                sb.Append(p_TotalCount + ",");
                sb.Append(p_SuccessCount + ",");
                sb.Append(p_FailCount + ",");
                // StreamWriter buffers, so rows reach the file when the writer is closed, as
                // CreateCSVForExportCount does before opening the next file and StopReader does on
                // stop.
                m_objExportTextWriter.WriteLine(sb);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
            }
        }

        //CSV report for Export Count
        private void CreateCSVForExportCount(string UserName)
        {
            string MethodName = "CreateCSVFile";
            try
            {
                string ReportPath = null;
                //Export_Report Folder
                ReportPath = Application.StartupPath + "\\Export_Report";
                if (!Directory.Exists(ReportPath)) Directory.CreateDirectory(ReportPath);
                // The name is user_D_M_YYYY_h_m_s_ExportCount.csv, with no zero padding. Two calls
                // in the same second give the same name.
                ReportPath = ReportPath + "\\" + UserName + "_" + DateTime.Now.Day.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Minute.ToString() + "_" + DateTime.Now.Second.ToString() + "_" + "ExportCount.csv";
                // The writer is replaced only when the file does not exist yet, and the earlier
                // user's writer is closed first, so its rows reach its file. When the name already
                // exists, the earlier writer stays in use.
                if (!System.IO.File.Exists(ReportPath))
                {
                    if (m_objExportTextWriter != null)
                        m_objExportTextWriter.Close();
                    // FileMode.Create would overwrite a file, but the File.Exists check above
                    // means the file is always new here.
                    m_objExportTextWriter = new StreamWriter(new FileStream(ReportPath, FileMode.Create), System.Text.Encoding.UTF8);
                    m_objExportTextWriter.WriteLine("UserName, FolderName,TotalCount,SuccessCount,FailCount");
                }
                if (m_ExportReportUsersList == null)
                {
                    m_ExportReportUsersList = new List<string>();
                }
                // The user is added even when an existing file was kept, so later rows for that
                // user do not try to open the file again.
                m_ExportReportUsersList.Add(UserName);
                if (InputDetails.m_CSVList == null)
                {
                    InputDetails.m_CSVList = new List<string>();
                }
                // Every report path is recorded in InputDetails.m_CSVList, which lists the
                // generated CSVs.
                InputDetails.m_CSVList.Add(ReportPath);
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Same scheme as CreateCSVForExportCount for the skip report, with the suffix
        /// SkipReport.csv and the writer m_objTextWriter.
        /// </summary>
        private void CreateCSVFile(string UserName)
        {
            string MethodName = "CreateCSVFile";
            try
            {
                string m_strReportPath = null;
                //Export_Report Folder
                m_strReportPath = Application.StartupPath + "\\Export_Report";
                if (!Directory.Exists(m_strReportPath)) Directory.CreateDirectory(m_strReportPath);

                m_strReportPath = m_strReportPath + "\\" + UserName + "_" + DateTime.Now.Day.ToString() + "_" + DateTime.Now.Month.ToString() + "_" + DateTime.Now.Year.ToString() + "_" + DateTime.Now.Hour.ToString() + "_" + DateTime.Now.Minute.ToString() + "_" + DateTime.Now.Second.ToString() + "_" + "SkipReport.csv";
                if (!System.IO.File.Exists(m_strReportPath))
                {
                    if (m_objTextWriter != null)
                        m_objTextWriter.Close();
                    m_objTextWriter = new StreamWriter(new FileStream(m_strReportPath, FileMode.Create), System.Text.Encoding.UTF8);
                    // Header for three columns; each line from writeToFile ends with a trailing
                    // comma after the reason.
                    m_objTextWriter.WriteLine("UserName,Document Name,Reason");
                }
                if (m_FailReportUsersList == null)
                {
                    m_FailReportUsersList = new List<string>();
                }
                m_FailReportUsersList.Add(UserName);
                if (InputDetails.m_CSVList == null)
                {
                    InputDetails.m_CSVList = new List<string>();
                }
                InputDetails.m_CSVList.Add(m_strReportPath);
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Appends one line to the user's skip report, opening the report on first use.
        /// </summary>
        internal void writeToFile(string UserName, string DocumentName, string reason, bool isMail)
        {
            try
            {
                // The skip report is created per user on first use. Commas in the name or the
                // reason become underscores, for the same reason as in the export-count CSV.
                if (m_FailReportUsersList == null || !m_FailReportUsersList.Contains(UserName))
                {
                    CreateCSVFile(UserName);
                }
                if (DocumentName.Contains(","))
                {
                    DocumentName = DocumentName.Replace(",", "_");
                }
                if (reason.Contains(","))
                {
                    reason = reason.Replace(",", "_");
                }
                StringBuilder sb = null;
                sb = new StringBuilder();
                sb.Append(UserName + ",");
                sb.Append(DocumentName + ",");
                sb.Append(reason + ",");
                // Example: "bob", "Lunch, Friday" and "Writing failed" give the line "bob,Lunch_
                // Friday,Writing failed,".
                m_objTextWriter.WriteLine(sb);
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "writeToFile() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Zeroes the mail, calendar and contact counters and the exported total; the per-folder
        /// counts and the grid are left as they are.
        /// </summary>
        internal void MakeCounterNull()
        {
            string MethodName = "MakeCounterNull";
            try
            {
                m_MailCount = 0;
                m_calCount = 0;
                m_ConCount = 0;
                m_TotalExportedItems = 0;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// Releases the writer stored for a user in WriterManager's per-user table.
        /// </summary>
        internal void DisposeWriter(string p_UserName)
        {
            string MethodName = "DisposeWriter";
            try
            {
                // Picks this user's writer, releases it, and stores null back, so a later lookup
                // for the user finds no live writer.
                if (m_objWriterManager.m_UserNWriterObj.ContainsKey(p_UserName))
                    m_objWriterManager.m_WriterObj = (TORTEZA.Writer.IMailboxWriter.ImailBoxWriter2)(m_objWriterManager.m_UserNWriterObj[p_UserName]);
                if (m_objWriterManager.m_WriterObj != null)
                {
                    ((IWriter)m_objWriterManager.m_WriterObj).Release();
                    m_objWriterManager.m_WriterObj = null;
                    // The key stays in the table with a null value.
                    m_objWriterManager.m_UserNWriterObj[p_UserName] = m_objWriterManager.m_WriterObj;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// Marks the user's row for resuming and stops its reader; any exception is swallowed
        /// without logging.
        /// </summary>
        internal void StopIfNetworkFail()
        {
            try
            {
                if (InputDetails.isSingleUser)
                {
                    //stops if page only have 1 user record
                    m_objExportReport.dataGrdVwExportReport.Rows[0].Cells[8].Value = "Resume";
                }
                else
                {
                    //stops if page have more than 1 users record
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        if (Row.Cells[0].Value.Equals(m_UserName))
                        {
                            Row.Cells[8].Value = "Resume";
                        }
                    }
                }
                m_objReaderMAnager.stop();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles the report form's pause and stop: stops exporting once the scan is over, stops
        /// the reader, and marks the user's row and the rows below it "Stopped".
        /// </summary>
        internal void StopReader()
        {
            string MethodName = "StopReader";
            try
            {
                // Exporting is stopped only once the scan has finished. Before that, only the
                // reader is stopped.
                if (m_objReaderMAnager.m_isScanCompleted)
                {
                    m_objWriterManager.StopExporting();
                }
                if (InputDetails.isSingleUser)
                {
                    m_objReaderMAnager.stop();
                }
                else
                {
                    // stop is called on this Manager's one reader once for each row not yet
                    // "Completed".
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        if (Row.Cells[8].Value != "Completed")
                        {
                            m_objReaderMAnager.stop();
                        }
                    }
                }
                // The status shows the stop until the resumed reader finds the mailbox again.
                UpdateStatus("Stopped");
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// With Stop clicked, stops the reader and closes both reports; otherwise it stops only
        /// when the account is this Manager's user.
        /// </summary>
        internal void StopReader(string p_CurrentAccount,bool p_IsStopClicked)
        {
            string MethodName = "StopReader";
            try
            {
                if (p_IsStopClicked)
                {
                    m_objReaderMAnager.stop();
                    if (m_objTextWriter != null)
                    {
                        // Stop closes both report writers, so later report lines for this Manager
                        // go to closed writers and are logged as errors.
                        m_objTextWriter.Close();
                    }
                    if (m_objExportTextWriter != null)
                    {
                        m_objExportTextWriter.Close();
                    }
                }
                else
                {
                    // An account other than m_UserName leaves this Manager running.
                    if (m_UserName == p_CurrentAccount)
                    {
                        if (m_objReaderMAnager.m_isScanCompleted)
                        {
                            m_objWriterManager.StopExporting();
                        }
                        m_objReaderMAnager.stop();

                        
                    }
                }
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Returns at once when the connection comes back within the time limit; otherwise it holds
        /// this thread until completion is signalled.
        /// </summary>
        public void WaitTillNetworkAvailable()
        {
            string MethodName = "WaitTillNetworkAvailable";
            try
            {
                Stopwatch ObjStopWatch = new Stopwatch();
                ObjStopWatch.Start();
                // Checks the connection in a tight loop for up to 180 seconds. After that, rows
                // still "In Progress" are set to "Resume" and the thread blocks until the
                // completion event is set.
                while (!Constants.InternetConnectionCheck() && ObjStopWatch.Elapsed < TimeSpan.FromSeconds(180))
                {

                }
                if (!Constants.InternetConnectionCheck())
                {
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        // Only the Action column changes; the Status column keeps "In Progress".
                        if (Row.Cells[7].Value == "In Progress")
                        {
                            Row.Cells[8].Value = "Resume";
                        }
                    }
                    m_CompletedEvent.WaitOne();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// Resumes this Manager's reader when the resume is for its user and that user's row is not
        /// completed, and then waits for completion.
        /// </summary>
        internal void ResumeReader(string p_CurrentAccount)
        {
            string MethodName = "ResumeReader";
            try
            {
                if (m_UserName == p_CurrentAccount)
                {
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                       // Rows of other users are skipped by this check as well.
                       if (Row.Cells[0].Value.Equals(p_CurrentAccount))
                        {
                            if (Row.Cells[8].Value != "Completed")
                            {
                                m_PauseCount = m_objExportReport.m_PauseCount;
                                // Resume runs on a pool thread while this caller blocks until
                                // UpdateStatus signals completion.
                                ThreadPool.QueueUserWorkItem(new WaitCallback(this.m_objReaderMAnager.ResumeReader));
                                m_CompletedEvent.WaitOne();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// Example: "a:b?.txt" becomes "a_b_.txt", since ':' and '?' are not allowed in Windows
        /// file names.
        /// </summary>
        private string removeInvalidChar(string fileName)
        {
            string result = null;
            try
            {
                char[] invalidChars = Path.GetInvalidFileNameChars();
                // Null or empty input returns null. Each character that
                // Path.GetInvalidFileNameChars lists becomes '_'.
                if (String.IsNullOrEmpty(fileName)) return null;
                foreach (char c in invalidChars)
                {
                    fileName = fileName.Replace(c, '_');
                }
                result = fileName;
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes one appointment under a calendar folder named after p_Summary, flushing the
        /// previous folder's counts when the folder changes.
        /// </summary>
        internal void WriteCalendartoOfc365(AppointmentItem f_objWriteCal,string p_Summary, string p_UserName)
        {
            string MethodName = "WriteCalendartoOfc365";
            bool bflag = false;

            try
            {
                #region Writting Entry
                {
                    AppointmentItem objAppointment = null;
                    Folder objSysFolderUid = null;
                    bool bflag1 = false;
                    CreateParams objCreatParam = new CreateParams();

                    // An entry whose summary is "Contacts" is skipped here.
                    if (p_Summary != "Contacts")
                    {
                        objSysFolderUid = new Folder();
                        objSysFolderUid.m_FolderType = FolderType.APPOINTMENT;
                        objSysFolderUid.m_folderPath = "Calendar";
                        objSysFolderUid.m_strFolderName = "Calendar";

                        // Example: summary "Work" gives folder path "\\Calendar\Work" and folder
                        // name "Work".
                        objSysFolderUid.m_folderPath = "\\\\Calendar" + "\\" + p_Summary;
                        objSysFolderUid.m_strFolderName = p_Summary;
                        objSysFolderUid.m_strMailboxName = p_UserName;

                        string p_destpath = m_DestinationFolderPath.TrimEnd('\\') + @"\" + "Calendar"+"\\"+ p_Summary;
                        
                       
                        objAppointment = f_objWriteCal;

                        // Built from the destination with any trailing backslash trimmed, followed
                        // by the user name and "Calendar".
                        objCreatParam.DestinationFileNameWithoutExtension = m_DestinationFolderPath.TrimEnd('\\') + "\\" + p_UserName + "\\" + "Calendar";
                        objCreatParam.objGenericMsgItem = objAppointment;
                        // The folder is next written through WriterManager directly, so the folder
                        // mapping applied by writeFolder in this class does not reach calendar
                        // folders.
                        objCreatParam.objGenericMsgItem.m_objIPMClassType = IPMClassType.CALENDAR;
                        //writer creating folder
                        bflag1 = m_objWriterManager.writeFolder(objSysFolderUid);

                        OnWriteEmailEntry p_objOnWriteEmailEntry = new OnWriteEmailEntry(objAppointment,
                             objCreatParam.DestinationFileNameWithoutExtension, OUTPUT_MAILSTORE_TYPE.Office365);
                        p_objOnWriteEmailEntry.CREATE_PARAMS_FOR_SINGLE_ITEM = objCreatParam;
                        p_objOnWriteEmailEntry.SYS_FOLDER = objSysFolderUid;
                        if (m_IsFirstMail)
                        {
                            m_FolderPath = objSysFolderUid.m_folderPath;
                            m_IsFirstMail = false;
                        }
                        if (!m_FolderPath.Equals(objSysFolderUid.m_folderPath))
                        {
                            string[] parts = m_strDestinationFolderPathWithUser.Split('\\');
                            string userName = parts[parts.Length - 1];
                            CreateExportCountCSV(userName, m_FolderPath, m_Total_Count, m_Success_Count, m_Fail_Count);
                            m_FolderPath = objSysFolderUid.m_folderPath;
                            m_Total_Count = 0;
                            m_Fail_Count = 0;
                            m_Success_Count = 0;
                        }

                        // The write comes after any flush, so the earlier folder's row does not
                        // include this item.
                        bflag1 = m_objWriterManager.WriteEntryAsOffice365(p_objOnWriteEmailEntry);
                    }

                    
                }
                #endregion
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Serializes a whole calendar to an .ics file with a free name, splits it into one file
        /// per event in a new folder, and writes each piece to Office 365 as an appointment.
        /// </summary>
        internal void WriteCalendartoOfc365(GAppsToOffice365.Classes.Common.WriteCalendarEntry f_objWriteCal, string p_UserName)
        {
            string MethodName = "WriteCalendartoOfc365";
            bool bflag = false;
            try
            {
                #region Writting Entry
                {                   
                    bool bflag1 = false;
                    string strFileName = string.Empty;
                    string strDestinationPath = string.Empty;
                    string strIcsFilePath = string.Empty;
                    string recpath = string.Empty;
                    iCalendar objCalendar = null;
                    objCalendar = f_objWriteCal.m_Cal_Events;
                    
                    string strCalendarFolderPath = string.Empty;

                    var occnce = 1;
                    Folder objSysFolderUid = null;
                    try
                    {
                        // A fresh appointment object for each call, shared by every piece of this
                        // calendar.
                        f_objAppointment = new AppointmentItem();
                        strFileName = f_objWriteCal.m_strFileName;
                        strDestinationPath = f_objWriteCal.m_strDestinationPath;

                        // The destination folder is created when missing, so the serializer has a
                        // place to write.
                        if (!Directory.Exists(strDestinationPath)) Directory.CreateDirectory(strDestinationPath);

                        var iCalSer = new iCalendarSerializer();

                        strIcsFilePath = strFileName;
                        recpath = strDestinationPath;

                        // A name under 230 characters gives "<dir>\\<name>.ics". A longer or empty
                        // name falls back to "cal_Big_path.ics", as does a combined length over
                        // 244.
                        if (!string.IsNullOrEmpty(strIcsFilePath) && strIcsFilePath.Length < 230)
                            strIcsFilePath = recpath + "\\" + strIcsFilePath + ".ics";
                        else
                        {
                            strIcsFilePath = recpath + "\\cal_Big_path.ics";
                        }
                        if (strIcsFilePath.Length > 244)
                        {
                            strIcsFilePath = recpath + "\\cal_Big_path.ics";
                        }

                        // An existing file gets numbered names. Example: "Work.ics" exists, so
                        // "Work(1).ics" is tried, then "Work(2).ics"; the fallback name is numbered
                        // the same way ("cal_Big_path(1).ics").
                        while (System.IO.File.Exists(strIcsFilePath))
                        {
                            // The number grows on each pass, so occnce - 1 is the number just used
                            // in this name.
                            var temp = strFileName + "(" + occnce++ + ")";
                            strIcsFilePath = temp;
                            recpath = strDestinationPath;
                            if (!string.IsNullOrEmpty(strIcsFilePath) && strIcsFilePath.Length < 230)
                            {
                                strIcsFilePath = recpath + "\\" + strIcsFilePath + ".ics";
                            }
                            else
                            {
                                strIcsFilePath = recpath + "\\cal_Big_path(" + (occnce - 1) + ").ics";
                            }
                            if (strIcsFilePath.Length > 244)
                            {
                                strIcsFilePath = recpath + "\\cal_Big_path(" + (occnce - 1) + ").ics";
                            }
                        }                       

                        try
                        {
                            // A failed serialization is not fatal. bflag records it and the
                            // splitting below still runs.
                            iCalSer.Serialize(objCalendar, strIcsFilePath);
                            bflag = true;
                        }
                        catch
                        {
                            bflag = false;
                        }

                        objSysFolderUid = new Folder();
                        objSysFolderUid.m_FolderType = FolderType.APPOINTMENT;
                        objSysFolderUid.m_folderPath = "Calendar";
                        objSysFolderUid.m_strFolderName = "Calendar";

                        // Example: file name "Work" gives folder path "\\Calendar\Work" and folder
                        // name "Work".
                        objSysFolderUid.m_folderPath = "\\\\Calendar" + "\\" + strFileName;
                        objSysFolderUid.m_strFolderName = strFileName;

                        // Example: destination "C:\T\cal" and name "Work" give "C:\T\cal\Work"; if
                        // that folder exists, "Work(1)" is tried next.
                        strCalendarFolderPath = strDestinationPath+"\\"+strFileName;

                        var folderoccnce = 1;
                        string folderpath = strCalendarFolderPath;
                        // Probes for a free folder name by adding "(n)", beside the first, and
                        // splits the calendar into the folder found.
                        while (Directory.Exists(folderpath))
                        {
                            var temp = strFileName + "(" + folderoccnce + ")";
                            folderpath = strDestinationPath + "\\" + temp;
                            folderoccnce++;
                        }
                        Directory.CreateDirectory(folderpath);
                        /////////To extract ics
                        var reslt = readICS(strIcsFilePath, folderpath);
                        // The folder is written once, after splitting and before any of its items.
                        bflag1 = m_objWriterManager.writeFolder(objSysFolderUid);
                        foreach (string files in reslt)
                        {
                            // Only pieces that exist on disk are written.
                            if (File.Exists(files))
                            {
                                f_objAppointment.ICSPath = files;
                                f_objAppointment.m_objIPMClassType = IPMClassType.CALENDAR;
                                CreateParams objCreatParam2 = new CreateParams();
                                // The destination name holds only the calendar's file name.
                                objCreatParam2.DestinationFileNameWithoutExtension = strFileName;
                                objCreatParam2.objGenericMsgItem = f_objAppointment;
                                OnWriteEmailEntry p_objOnWriteEmailEntry2 = new OnWriteEmailEntry(f_objAppointment,
                                    m_strDestinationFolderPathWithUser, OUTPUT_MAILSTORE_TYPE.Office365);
                                p_objOnWriteEmailEntry2.CREATE_PARAMS_FOR_SINGLE_ITEM = objCreatParam2;
                                p_objOnWriteEmailEntry2.SYS_FOLDER = objSysFolderUid;

                                // Each piece replaces the flag, so it reflects only the last
                                // write.
                                bflag = m_objWriterManager.WriteEntryAsOffice365(p_objOnWriteEmailEntry2);
                            }
                        }
                    }
                    catch (Exception Ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
                    }
                }

                #endregion
            }
            catch (Exception Ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + Ex.Message);
            }
        }

        /// <summary>
        /// Splits a serialized calendar into one .ics file per VEVENT in f_DestPath, named 1.ics,
        /// 2.ics and so on. Example: three events give three files. The first file keeps the
        /// original header lines. Each later file gets a new BEGIN:VCALENDAR/VERSION/PRODID header.
        /// </summary>
        private System.Collections.ArrayList readICS(string p_Path, string f_DestPath)
        {
            // Piece files are numbered from 1.
            int icsCOunt = 1;
            System.Collections.ArrayList reslt = new ArrayList();
            StreamReader reader = null;
            StreamWriter vcWriter = null;
            string temp = string.Empty;
            string temp2 = string.Empty;
            string ret = string.Empty;
            try
            {
                // Example: folder "C:\T\Work" gives "C:\T\Work\1.ics" as the first piece.
                ret = f_DestPath + "\\" + icsCOunt + ".ics";
                reader = new StreamReader(p_Path);
                vcWriter = new StreamWriter(ret);
                // ReadLine returns null at the end of the stream and appending null leaves the
                // string empty, so an empty source gives a first piece holding only the two END
                // lines.
                temp2 += reader.ReadLine();

                // The first block stops at END:VEVENT, at an empty line or at the end of the
                // stream. END:VEVENT and END:VCALENDAR are then appended, whichever way it
                // stopped.
                while (!string.IsNullOrEmpty(temp2) && !temp2.Equals("END:VEVENT"))
                {
                    try
                    {
                        temp = temp + temp2 + Environment.NewLine;
                        temp2 = reader.ReadLine();
                    }
                    catch (Exception)
                    {
                        break;
                    }
                }
                temp = temp + "END:VEVENT" + Environment.NewLine;
                temp = temp + "END:VCALENDAR" + Environment.NewLine;
                vcWriter.WriteLine(temp);
                vcWriter.Flush();
                vcWriter.Close();
                temp = string.Empty;
                reslt.Add(ret);
                icsCOunt++;
                // Each pass writes at most one more piece, until the stream ends.
                while (!reader.EndOfStream)
                {
                    try
                    {
                        temp = string.Empty;
                        ret = string.Empty;
                        ret = f_DestPath + "\\" + icsCOunt + ".ics";
                        temp2 = string.Empty;
                        temp = temp + "BEGIN:VCALENDAR" + Environment.NewLine;
                        temp = temp + "VERSION:2.0" + Environment.NewLine;
                        temp = temp + "PRODID:-//ddaysoftware.com//NONSGML DDay.iCal 1.0//EN)" + Environment.NewLine;
                        // Reads the line after the previous END:VEVENT, which starts the next
                        // piece.
                        temp2 += reader.ReadLine();
                        // The calendar's closing END:VCALENDAR line ends the split and makes no
                        // file. A later block stops at END:VEVENT or END:VCALENDAR.
                        if (temp2.Equals("END:VCALENDAR"))
                            break;
                        // If the stream ends inside a piece, ReadLine returns null, Equals throws,
                        // the catch logs it and no file is written for that piece.
                        while (!temp2.Equals("END:VEVENT")&& !temp2.Equals("END:VCALENDAR"))
                        {
                            temp = temp + temp2 + Environment.NewLine;
                            temp2 = reader.ReadLine();
                        }
                        temp = temp + "END:VEVENT" + Environment.NewLine;
                        temp = temp + "END:VCALENDAR" + Environment.NewLine;
                        // A new writer for each piece; the finally closes only the last one held.
                        vcWriter = new StreamWriter(ret);
                        vcWriter.WriteLine(temp);
                        vcWriter.Flush();
                        vcWriter.Close();
                        reslt.Add(ret);
                        icsCOunt++;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + "->" + "readICS() : " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "readICS() : " + ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so the source file is not left open.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                    reader = null;
                }
                if (vcWriter != null)
                {
                    vcWriter.Close();
                    vcWriter = null;
                }
            }
            return reslt;
        }

        /// <summary>
        /// Rebuilds the user list from unfinished rows and restarts them, but only when the form's
        /// pause count is exactly 2.
        /// </summary>
        internal void CallRemainingAccountsToExport()
        {
            string MethodName = "CallRemainingAccountsToExport";
            try
            {
                // Only a count of 2 restarts migration. The user list is rebuilt from the rows not
                // yet "Completed", and the count is reset.
                if (m_objExportReport.m_PauseCount == 2)
                {
                    m_objExportReport.m_PauseCount = 0;
                    // Replaces the shared InputDetails list, which ExportRemainingAccounts then
                    // copies.
                    InputDetails.m_UserList = new List<string>();
                    foreach (DataGridViewRow Row in m_objExportReport.dataGrdVwExportReport.Rows)
                    {
                        if (Row.Cells[8].Value != "Completed")
                        {
                            // The first cell's text becomes the user name passed to
                            // StartMigration.
                            InputDetails.m_UserList.Add(Row.Cells[0].Value.ToString());
                        }
                    }
                    // ExportRemainingAccounts runs on a pool thread, as the filter screen's export
                    // runs on a worker, since the migrations it waits for update the form through
                    // Invoke.
                    ThreadPool.QueueUserWorkItem(delegate { ExportRemainingAccounts(); });
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + MethodName + "() : " + ex.Message);
            }

        }

        public delegate void OnFileNameChanged(DataTable p_DataTableObj);

        public delegate void OnEmailsEventCreated(int iCount, string rate);

        public delegate void OnDriveFull(string p_strUserName);

        /// <summary>
        /// Signature of OnEntryFound; the arguments carry the count, the download type and the user
        /// name.
        /// </summary>
        internal delegate void OnEntryFoundEventHandler(object sender, OnEntryFoundEventArgs ee);

        /// <summary>
        /// Signature of OnDownloadSuccess, which DownloadComplete raises.
        /// </summary>
        internal delegate void OnUserDownloadingCompltion(object sender, OnUserCompletionEventArgs ee);

        public delegate void OnLoginFailure(string p_uerName, string p_ErrorMess);

        public delegate void OnInvalidLogin(string p_uerName);

        public delegate void NetworkFailure(string p_uerName, string p_ErrorMess);

        public delegate void Status(string p_StatusVal);

        /// <summary>
        /// Signature of OnAllUsersCompleted; its handler here ignores the thread count.
        /// </summary>
        public delegate void dAllUsersCompleted(int p_intThreadCount);
    
        #endregion
    }
}
