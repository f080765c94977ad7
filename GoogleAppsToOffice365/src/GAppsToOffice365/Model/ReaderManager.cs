/*
 * Runs the source side of a migration. It finds the reader assembly through an XML list, builds a
 * cloud reader from the manager's credentials, item choices and filters, runs its scan, and passes
 * the items the reader reports on to the owning Manager for writing. This class and the Manager
 * call into each other, sharing the manager's pause flag, user name, writer and completed event.
 * After each scan or resume, the reader's last error code picks the next step: finish, pause, save
 * state and resume, or complete the user. Mails pass through a bounded Monitor queue, and one lock
 * covers contact writes, mailbox setup and writer disposal.
 */
namespace GAppsToOffice365.Model
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using TORTEZA.MailExaminerCommon;
    using TORTEZA.Reader;
    using TORTEZA.Reader.Reader2;
    using TORTEZA.Reader.Reader2.ICloudReader;
    using TORTEZA.ReaderManager;
    using TORTEZA.SysMessagingItems;
    using GAppsToOffice365.Classes.Common;
    using System.Xml;
    using System.Diagnostics;
    using System.Configuration;

    /// <summary>
    /// Holds the state of one run. The initialise, resume and stop methods and the reader callbacks
    /// below all read and write these fields, so a change to one field's meaning has to be checked
    /// against each of them.
    /// </summary>
    internal class ReaderManager
    {
        /// <summary>
        /// One static logger is shared by every instance. Progress lines as well as failures are
        /// written at Error level, so the log file shows them whatever level is configured.
        /// </summary>
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("ReaderManager");
        private string m_ProjName = null;
        private DataTable m_InputDetailsTable = null;
        private string m_DestinationFolderPath = null;
        private string m_TempFolder = null;
        /// <summary>
        /// Set only by the second constructor. The hierarchy flag is read from this field, while
        /// the date filters and the mail selection are read through
        /// m_manager.m_filterOptionsCommon.
        /// </summary>
        private FilterOptionsCommon m_filterOptionsCommon;
        /// <summary>
        /// Set to MSG by the second constructor. The mailbox handler declares a local of the same
        /// name and opens writers with that local instead.
        /// </summary>
        public DataSourceCommon.OUTPUT_MAILSTORE_TYPE EMLFormat;
        /// <summary>
        /// Set only by the second constructor. The initialise, resume and stop methods and most
        /// callbacks go through it, so the parameterless constructor leaves an instance that cannot
        /// run a scan.
        /// </summary>
        private GoogleAppsToOffice365.Model.Manager m_manager;
        /// <summary>
        /// Loads a reader from an assembly file and class name. Both create methods below ask it
        /// for the reader.
        /// </summary>
        public TORTEZA.ReaderManager.ReaderManager m_ReaderMangObj = new TORTEZA.ReaderManager.ReaderManager();
        /// <summary>
        /// The current reader. Each initialise call replaces it. Stop, resume and the event
        /// registration all act on whichever reader was created last.
        /// </summary>
        public ICloudReader m_Reader2Obj = null;
        /// <summary>
        /// Set true when a scan or resume ends with a code other than 5 and 1. Nothing here sets it
        /// back to false.
        /// </summary>
        internal bool m_isScanCompleted = false;
        /// <summary>
        /// Read by progressUpdate. The initialise methods read the manager's demo flag instead of
        /// this copy.
        /// </summary>
        private bool m_isDemoVersion = false;
        private bool m_isPST = false;
        /// <summary>
        /// Guards the final completion step of IntializeReader. Only m_Reader2Obj_MailboxCompletion
        /// sets it.
        /// </summary>
        private bool m_SingleUserCalConCompled = false;
        /// <summary>
        /// Set on code 5. A later code 2 checks it to decide whether the writer must be resumed
        /// again.
        /// </summary>
        private bool m_WasReaedStopped = false;
        /// <summary>
        /// Set by stop() and by a code 5 in IntializOauthReader. ResumeReader clears it. A code 5
        /// only turns into a pause while it is false.
        /// </summary>
        public bool m_bStopExplicitly = false;
        /// <summary>
        /// Set on every user completion call, including failed ones, and on code 2. progressUpdate
        /// needs it to be true before it reports anything.
        /// </summary>
        public bool m_bIsCompleteUser = false;
        /// <summary>
        /// Starts unsignalled. It is set after every scan, and nothing here resets it, so once set
        /// it stays set for this instance.
        /// </summary>
        public ManualResetEvent m_CompletedEvent = new ManualResetEvent(false);
        private int m_TotalItemCount = 0;
        private int m_TotalExportedItems = 0;
        internal int iMailsCount = 0;
        internal int m_CalCount = 0;
        internal int m_ConCount = 0;
        /// <summary>
        /// Shared by the document-found and document-download paths. Both add to it and report the
        /// new value as the document count.
        /// </summary>
        private int m_objiDocCount = 0;
        /// <summary>
        /// Reset at each initialise and at each user completion, so the contact count shown
        /// restarts for every mailbox.
        /// </summary>
        private int m_objiContactCount = 0;
        /// <summary>
        /// Counts the mails that reached the conversion step.
        /// </summary>
        private int m_demoCount = 0;
        /// <summary>
        /// Upper bound of the mail queue, read from the MaxQueueSize setting in the second
        /// constructor.
        /// </summary>
        private int m_MaxQueueSize = 0;
        /// <summary>
        /// Holds the last error code from Scan or Resume, or the completion code passed to
        /// OnUserComplete. Whichever wrote last decides what progressUpdate reports.
        /// </summary>
        public int m_iErrorCode = 0;
        /// <summary>
        /// Points at a new .dat file for each initialise. Serialize writes the reader state there
        /// on codes 1 and 3.
        /// </summary>
        private string m_StrSerializePath = null;
        /// <summary>
        /// The date filter ends arrive as strings. Both must be non-null for IntializOauthReader to
        /// pass a date filter; otherwise both filter dates are sent as null.
        /// </summary>
        public string m_From = null;
        public string m_To = null;
        private string m_UserName = null;
        /// <summary>
        /// Maps a reader name from the XML to an object array holding the DLL file name and the
        /// class name.
        /// </summary>
        public Hashtable m_objReaderDLLList = new Hashtable();
        /// <summary>
        /// Shared by contact writes, mailbox setup and MSG writer disposal, so none of these run at
        /// the same time on this instance.
        /// </summary>
        private Object lockobj = new Object();
        /// <summary>
        /// Maps a mailbox id to its mailbox name. The mailbox handler fills it, and the mail
        /// handler looks the sender's mailbox up in it.
        /// </summary>
        public Dictionary<string, string> m_UserIDList = new Dictionary<string, string>();
        /// <summary>
        /// Also serves as the monitor object for Enqueue and Dequeue, which both lock on it.
        /// </summary>
        public Queue<Mail> m_ObjMailQueue = new Queue<Mail>();
        private System.Timers.Timer m_objTimer;
        /// <summary>
        /// Maps a source user name to the first reader created for it on the IMAP path.
        /// </summary>
        Hashtable m_HTUserNameNReaderObj = new Hashtable();
        private TORTEZA.Reader.Reader2.ICloudReader.NetworkFailure m_objNetworkFail;
        public delegate void NetworkFailure(string p_uerName, string p_ErrorMess);
        public delegate void OnEntryFoundEventHandler(object sender, GAppsToOffice365.Classes.Common.OnEntryFoundEventArgs ee);

        public event OnEntryFoundEventHandler OnEntryFound;

        public delegate void Status(string p_StatusVal);

        public event Status OnStatus;

        public delegate void OnInvalidLogin(string p_uerName);

        public event OnInvalidLogin OnLoginFailed;

        public event NetworkFailure OnNetworkFail;

        /// <summary>
        /// Sets up paths and the input table only. It does not set the manager or load the reader
        /// list, and any failure is logged, leaving the later fields at their defaults.
        /// </summary>
        public ReaderManager()
        {
            try
            {
                // The demo flag is copied once at construction, so later changes to InputDetails
                // are not seen.
                this.m_isDemoVersion = global::GAppsToOffice365.Classes.Common.InputDetails.m_bISDemoVersion;
                // A missing ProjectName setting makes ToString throw. The catch then skips every
                // assignment after this one.
                this.m_ProjName = ConfigurationSettings.AppSettings["ProjectName"].ToString();
                // Built from the startup folder plus the temp folder name, ending with a
                // backslash.
                this.m_DestinationFolderPath = Application.StartupPath + "\\" + MessageClass.TORTEZATemp + "\\";
                this.m_TempFolder = Application.StartupPath + "\\TEMP\\";
                this.m_InputDetailsTable = InputDetails.m_InputDataTable;

            }
            catch (System.Exception e)
            {
                m_objLogFile.Error("ReaderManager->ReaderManager() : " + e.Message);
                m_objLogFile.Error("ReaderManager->ReaderManager() : " + e.StackTrace);
            }
        }
        /// <summary>
        /// The constructor the scan paths rely on. It keeps the filter options and the manager,
        /// reads the queue bound, and loads the reader list.
        /// </summary>
        public ReaderManager(FilterOptionsCommon filterOptionsCommon, GoogleAppsToOffice365.Model.Manager manager)
        {
            this.m_filterOptionsCommon = filterOptionsCommon;
            // MaxQueueSize is read before the try block, so a missing setting throws out of the
            // constructor. A value that does not parse leaves m_MaxQueueSize at 0.
            string strMaxQueueSize = ConfigurationSettings.AppSettings["MaxQueueSize"].ToString();
            int.TryParse(strMaxQueueSize, out this.m_MaxQueueSize);
            m_manager = manager;
            try
            {
                this.m_isDemoVersion = global::GAppsToOffice365.Classes.Common.InputDetails.m_bISDemoVersion;
                this.m_ProjName = ConfigurationSettings.AppSettings["ProjectName"].ToString();
                this.m_DestinationFolderPath = Application.StartupPath + "\\" + MessageClass.TORTEZATemp + "\\";
                this.m_InputDetailsTable = InputDetails.m_InputDataTable;
                // MSG is the default until something else assigns the public field.
                EMLFormat = DataSourceCommon.OUTPUT_MAILSTORE_TYPE.MSG;
                // The load result is only logged, and construction goes on either way. After a
                // failed load, both create methods find no entry and return null.
                if (!LoadTheReaderDLLFromXML())
                {
                    m_objLogFile.Error("ReaderManager->ReaderManager() : --->Unable To Load The DLL\n");                
                }
                else
                {
                    m_objLogFile.Error("ReaderManager->ReaderManager() : --->Success To Load The DLL\n");
                }

            }
            catch (System.Exception e)
            {
                m_objLogFile.Error("ReaderManager->ReaderManager() : " + e.Message);
                m_objLogFile.Error("ReaderManager->ReaderManager() : " + e.StackTrace);
            }
        }
        /// <summary>
        /// Reads SYSReaderDLLPaths.xml beside the assembly into m_objReaderDLLList. It returns
        /// false when the file is missing or the XML or an attribute fails. Entries added before a
        /// failure stay in the table.
        /// </summary>
        private Boolean LoadTheReaderDLLFromXML()
        {
            string xmlDll = string.Empty;
            XmlDocument xdoc = null;
            String strFile = string.Empty;


            Object[] objReaderDLL = null;

            try
            {
                strFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SYSReaderDLLPaths.xml";

                if (!File.Exists(strFile))
                {
                    m_objLogFile.Error("ReaderManager->LoadTheReaderDLLFromXML() : --->File Not Present");
                    return false;
                }

                xdoc = new XmlDocument();
                // Malformed XML makes Load throw, and the catch below reports the whole load as
                // failed.
                xdoc.Load(strFile);

                // Each Reader node must have Name, Dll and ClassName attributes. A missing one
                // throws, and the whole load reports failure.
                XmlNodeList xReadersNodeList = xdoc.SelectNodes("//Reader");
                string strReaderName, strReaderDLLName, ReaderClassName;

                // "//Reader" matches Reader elements at any depth of the document, in document
                // order, which is what makes the first duplicate win.
                foreach (XmlNode xfolderNode in xReadersNodeList)
                {
                    strReaderName = xfolderNode.Attributes["Name"].Value;
                    strReaderDLLName = xfolderNode.Attributes["Dll"].Value;
                    ReaderClassName = xfolderNode.Attributes["ClassName"].Value;

                    // Stored as { dll file name, class name }. The create methods below read them
                    // by index 0 and 1.
                    objReaderDLL = new Object[] { strReaderDLLName, ReaderClassName };
                    // When the XML lists a reader name twice, the first entry wins.
                    if (!this.m_objReaderDLLList.Contains(strReaderName))
                    {
                        m_objReaderDLLList.Add(strReaderName, objReaderDLL);

                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ReaderManager->LoadTheReaderDLLFromXML() : " + ex.Message);
                return false;
            }
            finally
            {
            }
            // Also true when the file holds no Reader nodes, which leaves the table empty.
            return true;

        }
        /// <summary>
        /// Reads the export format for each document kind from app settings. A missing key leaves
        /// that property null rather than throwing, since the indexer result is not dereferenced
        /// here.
        /// </summary>
        private DocumentFormat getDocFormat()
        {
            DocumentFormat objDocFormat = new DocumentFormat();
            objDocFormat.SpreadsheetFormat = ConfigurationSettings.AppSettings["SpreadsheetFormat"];
            objDocFormat.PDFFormat = ConfigurationSettings.AppSettings["PDFFormat"];
            objDocFormat.DocFormat = ConfigurationSettings.AppSettings["DocumentFormat"];
            objDocFormat.PresentationFormat = ConfigurationSettings.AppSettings["PresentationFormat"];
            objDocFormat.DrawingFormat = ConfigurationSettings.AppSettings["DrawingFormat"];
            objDocFormat.DefaultFormat = ConfigurationSettings.AppSettings["DefaultExportFormat"];
            return objDocFormat;
        }
        /// <summary>
        /// Does the same lookup as CreateReaderObject, but without the network wait and without a
        /// catch, so any failure from GetReader or the cast reaches the caller.
        /// </summary>
        private ICloudReader CreateReaderforCalConObject(object[] p_parms)
        {

            ICloudReader objGReader = null;
            string strMyDoc = string.Empty;
            string strAssemblyFile = string.Empty;

            Object[] objReaderDLL = null;
            // Both create methods only use the "oauthWebMailReader" entry. When it is absent they
            // return null.
            if (m_objReaderDLLList.ContainsKey("oauthWebMailReader"))
            {
                objReaderDLL = (Object[])m_objReaderDLLList["oauthWebMailReader"];
            }

            if (objReaderDLL != null)
            {
                // The DLL is looked up next to the running assembly.
                strAssemblyFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + objReaderDLL[0];
                // The cast throws InvalidCastException when the loaded class does not implement
                // ICloudReader.
                objGReader = (ICloudReader)m_ReaderMangObj.GetReader(strAssemblyFile, objReaderDLL[1].ToString(), p_parms);

            }
            return objGReader;

        }
        /// <summary>
        /// Returns the reader built from the "oauthWebMailReader" entry with p_parms. It returns
        /// null when the entry is absent or when creation throws; the exception is logged. Both
        /// initialise methods go on with the null result, and their later calls on it throw into
        /// their own catch blocks.
        /// </summary>
        private ICloudReader CreateReaderObject(object[] p_parms)
        {
            ICloudReader objGReader = null;
            string strReaderDLL = null;
            try
            {
                // Blocks until the connection is back before the reader is created.
                if (!Constants.InternetConnectionCheck())
                {
                    // Waits inside the manager until the connection check passes, so reader
                    // creation never starts offline.
                    m_manager.WaitTillNetworkAvailable();
                }
                string strMyDoc = string.Empty;
                string strAssemblyFile = string.Empty;

                Object[] objReaderDLL = null;
                if (m_objReaderDLLList.ContainsKey("oauthWebMailReader"))
                {
                    objReaderDLL = (Object[])m_objReaderDLLList["oauthWebMailReader"];
                }
                if (objReaderDLL != null)
                {
                    strAssemblyFile = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + objReaderDLL[0];
                    // p_parms is passed through unchanged, so its order (create parameters first,
                    // then the key string) must match what the reader class expects.
                    objGReader = (ICloudReader)m_ReaderMangObj.GetReader(strAssemblyFile, objReaderDLL[1].ToString(), p_parms);
                }

            }
            catch (Exception e)
            {
                // strReaderDLL is never assigned, so this log line has no reader name.
                m_objLogFile.Error("ReaderManager->" + strReaderDLL + "() : " + e.Message);
            }
            return objGReader;

        }

        /// <summary>
        /// Creates an OAuth reader for every user in p_UserList, then scans synchronously on the
        /// calling thread. The error code read after the scan decides whether the writer is
        /// resumed, the run is paused, the state is saved and resumed, or the user is completed.
        /// </summary>
        internal void IntializOauthReader(ArrayList p_UserList)
        {
            if (!Constants.InternetConnectionCheck())
            {
                m_manager.WaitTillNetworkAvailable();
            }
            string strMethodName = "IntializOauthReader";
            string strErrorMessage = string.Empty;
            CreateCloudParams objCreateCloudParam = new CreateCloudParams();
            object[] objAarry = new object[2];
            // The mail, document and contact counts start again for every initialisation. The
            // calendar and contact totals in m_CalCount and m_ConCount are not touched.
            iMailsCount = 0;
            m_objiDocCount = 0;
            m_objiContactCount = 0;
            try
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : In IntializOauthReader");
                CheckItemType objCheckItemType = new CheckItemType();

                DocumentFormat objDocFormat = new DocumentFormat();
                // getDocFormat returns a new object, so the instance created on the line above is
                // replaced.
                objDocFormat = getDocFormat();

                objCreateCloudParam.ConsumerKey = m_manager.m_objClsSourceCredentials.ConsumerKey;
                objCreateCloudParam.ConsumerSecretKey = m_manager.m_objClsSourceCredentials.ConsumerSecretKey;
                objCreateCloudParam.UserName = m_manager.m_objClsSourceCredentials.STR_USER_NAME;
                objCreateCloudParam.Password = m_manager.m_objClsSourceCredentials.STR_USER_PASSWORD;
                // Impersonation is off on this OAuth path and on in IntializeReader's IMAP path.
                objCreateCloudParam.UseImpersonation = false;

                // The temp folder sits beside the assembly and is created on first use. Downloaded
                // items are staged there as the reader's destination path.
                string myDocs = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + MessageClass.TORTEZATemp;
                if (!Directory.Exists(myDocs))
                {
                    Directory.CreateDirectory(myDocs);
                }
                objCreateCloudParam.m_strDestinationPath = myDocs;
                // The demo flag comes from the manager here, not from this instance's copy in
                // m_isDemoVersion.
                objCreateCloudParam.m_IsDemoVersion = m_manager.m_isDemoVersion;

                // Holds the serialize files. A fresh GUID name per run keeps runs from overwriting
                // each other's saved state.
                string myDocs1 = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + MessageClass.CDTPLDAT;
                if (!Directory.Exists(myDocs1))
                {
                    Directory.CreateDirectory(myDocs1);
                }
                // A new serialize file is created per initialisation. It is written only on codes
                // 1 or 3.
                m_StrSerializePath = myDocs1 + "\\" + Guid.NewGuid().ToString() + ".dat";
                objCreateCloudParam.m_strDeSerialiseFilePath = m_StrSerializePath;
                // The reader receives a two-item array: the create parameters first and the
                // framework key string second.
                objAarry[0] = objCreateCloudParam;
                objAarry[1] =    "{READER-FRAMEWORK-KEY}";

                  m_Reader2Obj = CreateReaderObject(objAarry);
                  // Only logged. A null reader still reaches RegisterReaderEvents and Scan, and
                  // both fail into their catch blocks.
                  if (m_Reader2Obj != null)
                      m_objLogFile.Error("ReaderManager->" + strMethodName + "() : reader obj not null");   
                // Handlers are attached before Scan, so the mailbox, folder and item callbacks
                // raised during the scan reach this instance.
                RegisterReaderEvents();

                TORTEZA.MailExaminerCommon.DownloadParams objDownloadParams = new TORTEZA.MailExaminerCommon.DownloadParams();
                objDownloadParams.m_objMode = TORTEZA.MailExaminerCommon.Mode.DownLoad;
                objDownloadParams.m_objScanType = TORTEZA.MailExaminerCommon.ScanType.PL_DATA_File;
                // Every user in the list is scanned by this one reader, and each mailbox callback
                // opens its own writer in multi-user runs.
                objDownloadParams.UserList = p_UserList;
                objDownloadParams.DocumentFormat = objDocFormat;
                objDownloadParams.Domain = m_manager.m_objClsSourceCredentials.Domain;
                // Deletion, folder inclusion and the folder list come from
                // m_objClassDownLoadOptions on this path, while IntializeReader reads the same
                // settings from m_objDownLoadOptionHolder.
                objDownloadParams.IsDeleteTheServerMails = m_manager.m_objClassDownLoadOptions.DELETE_AFTER_DOWNLOAD;
                objDownloadParams.IsIncludeFolders = m_manager.m_objClassDownLoadOptions.ISIncludeFolders;
                objDownloadParams.IncludeFoldrList = m_manager.m_objClassDownLoadOptions.IncludeFolderList;

                // Sends the hierarchy choice to the reader. The folder and mailbox handlers below
                // read the same flag to decide on renaming and the root folder.
                objDownloadParams.m_bMaintainFolderHiearchy = m_filterOptionsCommon.isMaintainFolderHierarchy;

                // When both filter strings are set, the time part of each is forced to midnight.
                // Each string is split on whitespace, its second token is replaced with
                // "00:00:00", and the tokens are joined again. Example: "D 10:30:00 PM" becomes "
                // D 00:00:00 PM", with a leading space from the first join. A string with fewer
                // than two tokens throws here, and the catch below ends the whole initialisation.
                if (this.m_From != null && this.m_To != null)
                {
                    string[] Frmdate = this.m_From.Split();
                    string[] Todate = this.m_To.Split();
                    Frmdate[1] = "00:00:00";
                    Todate[1] = "00:00:00";
                    // Both fields are cleared so the loops below can rebuild them. The rebuilt
                    // values stay on the instance, so a later call normalises the already
                    // normalised strings.
                    this.m_From = null;
                    this.m_To = null;
                    for (int iIndex = 0; iIndex < Frmdate.Length; iIndex++)
                    {
                        this.m_From = m_From + " " + Frmdate[iIndex];
                    }
                    for (int iIndex = 0; iIndex < Todate.Length; iIndex++)
                    {
                        this.m_To = m_To + " " + Todate[iIndex];
                    }

                    // When both ends are set, the rebuilt strings, each with its leading space,
                    // are what the reader receives as its string date filter.
                    objDownloadParams.FromFilterDate = m_From.ToString();
                    objDownloadParams.ToFilterDate = m_To.ToString();


                }
                else
                {
                    // Without both ends, no string date filter is sent. The DateTime filters set
                    // further down are independent of this.
                    objDownloadParams.FromFilterDate = null;
                    objDownloadParams.ToFilterDate = null;
                }

                // The service-account details come from app settings. A missing key makes ToString
                // throw, and the catch ends the initialisation before Scan.
                TORTEZA.MailExaminerCommon.POCParam objPocParam = new TORTEZA.MailExaminerCommon.POCParam();
                objPocParam.GoogleDeveloperAppName = ConfigurationSettings.AppSettings["ProjectName"].ToString();
                objPocParam.ServiceAccountEmail = ConfigurationSettings.AppSettings["ServiceEmailID"].ToString();
                // The stored value is decrypted before use.
                objPocParam.ServiceAccountEmail = PrinoVex.Gadgets.Util.Decrypt(objPocParam.ServiceAccountEmail, true);

                objPocParam.ServiceAccountP12Pass = ConfigurationSettings.AppSettings["P12key"].ToString();
                objPocParam.ServiceAccountP12Pass = PrinoVex.Gadgets.Util.Decrypt(objPocParam.ServiceAccountP12Pass, true);

                string SecretKeystr = ConfigurationSettings.AppSettings["P12KeyFileBytes"].ToString();
                // The key bytes are stored encrypted twice, so both passes are needed before the
                // hex conversion.
                string str = PrinoVex.Gadgets.Util.Decrypt(SecretKeystr, true);
                str = PrinoVex.Gadgets.Util.Decrypt(str, true);
                // The decrypted text is read as hex pairs, so its length must be even and it may
                // hold only hex digits.
                objPocParam.ServiceAccountP12Key = HexStringToByteArray(str);
                objDownloadParams.m_objGetParams = new GetParams();
                objDownloadParams.POCParamObject = objPocParam;
                // An empty FilterOption means no date filter. The flags below turn on only the
                // calendar and email ranges whose two ends are both set.
                objDownloadParams.m_objGetParams.ObjectFilter = new FilterOption();


                // A calendar or email date filter is applied only when both ends are set, neither
                // being DateTime.MinValue.
                if (m_manager.m_filterOptionsCommon.CalendarDateFilter)
                {
                    if (m_manager.m_filterOptionsCommon.CalFrom != DateTime.MinValue && m_manager.m_filterOptionsCommon.CalTo != DateTime.MinValue)
                    {
                        objDownloadParams.m_objGetParams.ObjectFilter.bIsCalFilter = true;
                        objDownloadParams.m_objGetParams.ObjectFilter.ObjDateCalFrom = m_manager.m_filterOptionsCommon.CalFrom;
                        objDownloadParams.m_objGetParams.ObjectFilter.ObjDateCalTo = m_manager.m_filterOptionsCommon.CalTo;
                    }
                }

                if (m_manager.m_filterOptionsCommon.EmailDateFilter)
                {
                    if (m_manager.m_filterOptionsCommon.EmailFrom != DateTime.MinValue && m_manager.m_filterOptionsCommon.EmailTo != DateTime.MinValue)
                    {
                        objDownloadParams.m_objGetParams.ObjectFilter.bIsEmailFilter = true;
                        objDownloadParams.m_objGetParams.ObjectFilter.ObjDateMailFrom = m_manager.m_filterOptionsCommon.EmailFrom;
                        objDownloadParams.m_objGetParams.ObjectFilter.ObjDateMailTo = m_manager.m_filterOptionsCommon.EmailTo;

                    }
                }
                // Demo runs cap mail at 100 items, and contacts and documents at 25 each.
                if (m_manager.m_isDemoVersion)
                {
                    ItemDownloadlimit itm = new ItemDownloadlimit();
                    itm.Maildemolimit = 100;
                    itm.Contactdemolimit = 25;
                    itm.Docdemolimit = 25;
                    objDownloadParams.demolimit = itm;
                }
                // Each item kind is scanned only when its option is on. The reader gets all four
                // flags, plus the bChkAll shortcut below.
                objCheckItemType.bCkhMail = m_manager.m_objClassDownLoadOptions.ISEMAIL;
                objCheckItemType.bCkhContact = m_manager.m_objClassDownLoadOptions.ISCONTACT;
                objCheckItemType.bChkDoc = m_manager.m_objClassDownLoadOptions.ISDOCUMENT;
                objCheckItemType.bCkhCalendar = m_manager.m_objClassDownLoadOptions.ISCALENDER;
                // bChkAll is set only when mail, contacts and documents are all selected. The
                // calendar choice does not affect it.
                if (m_manager.m_objClassDownLoadOptions.ISEMAIL &&
                    m_manager.m_objClassDownLoadOptions.ISCONTACT &&
                    m_manager.m_objClassDownLoadOptions.ISDOCUMENT)
                    objCheckItemType.bChkAll = true;
                objDownloadParams.m_ObjScanObjectList = objCheckItemType;

                // Raised before Scan, so listeners see the start even if Scan then fails.
                if (OnStatus != null)
                    OnStatus("Downloading Started...");

                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : \n\n");
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : ============= Exporting Started =============");
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : \n\n");
                // Each mailbox, folder and item callback handled below is raised by the reader
                // while this scan runs.
                m_Reader2Obj.Scan(objDownloadParams);
                // The code and message are read straight after Scan. The message is shown through
                // OnStatus only on codes 1 and 3.
                int iErrorCode = m_Reader2Obj.GetLastErrorCode(out strErrorMessage);
                this.m_iErrorCode = iErrorCode;

                // Codes 5 and 1 mean the scan did not run to its end. Every other code, including
                // 0, marks the scan complete and lets the writer resume exporting.
                if (m_iErrorCode != 5 && m_iErrorCode != 1)
                {
                    m_isScanCompleted = true;
                    // Writer export resumes only for codes other than 5 and 1, so a stopped or
                    // interrupted scan leaves the writer as it was.
                    m_manager.m_objWriterManager.ResumeExporting();
                    m_objLogFile.Error("ReaderManager->" + strMethodName + "() : \n\n");
                    m_objLogFile.Error("ReaderManager->" + strMethodName + "() : ============= Exporting Finished =============");
                    m_objLogFile.Error("ReaderManager->" + strMethodName + "() : \n\n");
                }

                // Set after every scan, whatever its result, so waiters are released even when the
                // scan stopped part way.
                m_CompletedEvent.Set();


                // Code 0 skips the rest, so a clean scan neither pauses, saves state, nor marks
                // the user complete here.
                if (iErrorCode != 0)
                {
                    m_iErrorCode = iErrorCode;
                    // Code 5 is a stop. If nobody called stop() first, it is turned into a pause,
                    // so the user is not reported as complete.
                    if (m_iErrorCode == 5)
                    {
                        m_WasReaedStopped = true;
                        if (!m_bStopExplicitly)
                        {
                            m_bStopExplicitly = true;
                            m_manager.m_bPause = true;
                            m_bIsCompleteUser = false;
                        }


                    }

                    // Codes 1 and 3 save the reader state to the serialize path before the manager
                    // resumes. Without that save, the resume has no state to continue from.
                    if (m_iErrorCode == 1 || m_iErrorCode == 3)
                    {
                        if (OnStatus != null) OnStatus(strErrorMessage);
                        m_Reader2Obj.Serialize(m_StrSerializePath);
                        // The manager resumes with its current user name. That name is the last
                        // mailbox the mailbox handler announced.
                        m_manager.ResumeReader(m_manager.m_UserName);

                    }

                    // Code 2 completes the user. The writer is only resumed again if an earlier
                    // stop paused it.
                    if (m_iErrorCode == 2)
                    {
                        if (m_WasReaedStopped)
                        {
                            m_manager.m_objWriterManager.ResumeExporting();
                        }

                        m_bIsCompleteUser = true;
                        // Clearing the pause lets progressUpdate report the user through its first
                        // and third branches as well.
                        m_manager.m_bPause = false;
                    }
                }

            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.StackTrace);
            }
        }
        /// <summary>
        /// Attaches this instance's handlers to the current reader. A null reader throws on the
        /// first line, and no handler is attached. The error is logged and not rethrown.
        /// </summary>
        private void RegisterReaderEvents()
        {

            string strMethodName = "RegisterReaderEvents";
            try
            {
                // Each handler is removed before it is added, so registering again on the same
                // reader keeps a single subscription.
                m_Reader2Obj.eGetMailbox -= new TORTEZA.Reader.MailboxFound(m_Reader2Obj_eGetMailbox); 
                // The mailbox handler sets up the user, the writer and the root folder before that
                // mailbox's folders and mails arrive.
                m_Reader2Obj.eGetMailbox += new TORTEZA.Reader.MailboxFound(m_Reader2Obj_eGetMailbox);

                m_Reader2Obj.eGetFolder -= new FolderFound(f_Reader2Obj_eGetFolder);
                m_Reader2Obj.eGetFolder += new FolderFound(f_Reader2Obj_eGetFolder);

                m_Reader2Obj.eGetMail -= new MailFound(f_Reader2Obj_eGetMail);
                // Each mail callback converts one item through the manager.
                m_Reader2Obj.eGetMail += new MailFound(f_Reader2Obj_eGetMail);

                m_Reader2Obj.eGetPercentage -= new TORTEZA.Reader.UpdatePercentage(m_Reader2Obj_eGetPercentage);
                m_Reader2Obj.eGetPercentage += new TORTEZA.Reader.UpdatePercentage(m_Reader2Obj_eGetPercentage);


                m_Reader2Obj.eventCalendarFound -= new CalendarFound(m_Reader2Obj_eventCalendarFound);
                m_Reader2Obj.eventCalendarFound += new CalendarFound(m_Reader2Obj_eventCalendarFound);

                m_Reader2Obj.eventContactFound -= new TORTEZA.Reader.Reader2.ContactFound(m_Reader2Obj_eventContactFound);
                m_Reader2Obj.eventContactFound += new TORTEZA.Reader.Reader2.ContactFound(m_Reader2Obj_eventContactFound);

                m_Reader2Obj.eventDocumentFound -= new DocumentFound(m_Reader2Obj_eventDocumentFound);
                m_Reader2Obj.eventDocumentFound += new DocumentFound(m_Reader2Obj_eventDocumentFound);

                m_Reader2Obj.eventDocumentFailure -= new DocumentFailure(m_Reader2Obj_eventDocumentFailure);
                m_Reader2Obj.eventDocumentFailure += new TORTEZA.Reader.Reader2.ICloudReader.DocumentFailure(m_Reader2Obj_eventDocumentFailure);

                m_Reader2Obj.eventMailboxCompletion -= new MailboxCompletion(m_Reader2Obj_eventMailboxCompletion);
                // A mailbox completion leads to OnUserComplete, which finishes or fails the user.
                m_Reader2Obj.eventMailboxCompletion += new TORTEZA.Reader.Reader2.ICloudReader.MailboxCompletion(m_Reader2Obj_eventMailboxCompletion);

                m_Reader2Obj.eveDocumentdownload -= new TORTEZA.Reader.Reader2.ICloudReader.Documentdownload(m_Reader2Obj_eveDocumentdownload);
                // Documents the reader saved to a temp file are moved into the destination tree.
                m_Reader2Obj.eveDocumentdownload += new TORTEZA.Reader.Reader2.ICloudReader.Documentdownload(m_Reader2Obj_eveDocumentdownload);

                m_Reader2Obj.eveCalendarEntry -= new TORTEZA.Reader.Reader2.ICloudReader.CalendarEntry(m_Reader2Obj_eveCalendarEntry);
                m_Reader2Obj.eveCalendarEntry += new TORTEZA.Reader.Reader2.ICloudReader.CalendarEntry(m_Reader2Obj_eveCalendarEntry);

                // This handler is only added, never removed first.
                m_Reader2Obj.eveContactEntry += new ContactEntry(m_Reader2Obj_eveContactEntry);

                m_Reader2Obj.eveNetworkFailure -= new TORTEZA.Reader.Reader2.ICloudReader.NetworkFailure(m_Reader2Obj_eveNetworkFailure);
                // Forwards the reader's network failures to this class's OnNetworkFail listeners.
                m_Reader2Obj.eveNetworkFailure += new TORTEZA.Reader.Reader2.ICloudReader.NetworkFailure(m_Reader2Obj_eveNetworkFailure);

                m_Reader2Obj.eFolderItemsCompletion -= new FolderItemsCompletion(m_objProcess_eFolderItemsCompletion);
                m_Reader2Obj.eFolderItemsCompletion += new FolderItemsCompletion(m_objProcess_eFolderItemsCompletion);
            }
            catch (System.Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }

        /// <summary>
        /// Receives the item count of each finished folder and adds it to the manager's running
        /// total.
        /// </summary>
        private void m_objProcess_eFolderItemsCompletion(ClsFolderCompletion p_ClsFolderCompletion)
        {
            string strMethodName = "m_objProcess_eFolderItemsCompletion";
            try
            {
                // Adds up the items of the folders completed since the manager last started the
                // total again (at each folder change), so an empty folder on the way adds nothing.
                m_manager.m_Total_Count += (int)p_ClsFolderCompletion.m_uiFolderItemsCnt;
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }

        /// <summary>
        /// Turns each pair of characters into one byte, the first character giving the high four
        /// bits. The output is half the input length. Only digits and letters up to F are covered
        /// by the table.
        /// </summary>
        internal byte[] HexStringToByteArray(string Hex)
        {
            // Two characters make one byte, so an odd-length string throws in the last loop step.
            // A character below '0' gives a negative index and throws as well. Example: "1F" gives
            // the single byte 0x1F.
            byte[] bytes = new byte[Hex.Length / 2];
            int[] hexValue = new int[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x00, 0x00,
                                           0x00, 0x00, 0x00, 0x00, 0x00, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F };

            for (int x = 0, i = 0; i < Hex.Length; i += 2, x += 1)
            {
                bytes[x] = (byte)(hexValue[Char.ToUpper(Hex[i + 0]) - '0'] << 4 |
                                      hexValue[Char.ToUpper(Hex[i + 1]) - '0']);
            }

            return bytes;
        }

        /// <summary>
        /// Records the user of the entry, so the count events raised next carry this name, then
        /// passes the entry on to be written.
        /// </summary>
        private void m_Reader2Obj_eveCalendarEntry(object p_objCalendar, string p_strCalendarName, string p_Username)
        {
            try
            {
                m_UserName = p_Username;
                saveCalendar(p_objCalendar, p_strCalendarName, p_Username);
            
            }
            catch (System.Exception e)
            {
                m_objLogFile.Error("ReaderManager->m_Reader2Obj_eveCalendarEntry() : " + e.Message);
            }
        }

        /// <summary>
        /// Writes one calendar item for p_Username through the manager. A value that is not an
        /// AppointmentItem fails the cast, and the failure is logged.
        /// </summary>
        private void saveCalendar(object p_objCalendar, string p_strCalendarName, string p_Username)
        {
            try
            {
                
                AppointmentItem objCalendar = (AppointmentItem)p_objCalendar;
                m_manager.WriteCalendartoOfc365(objCalendar, p_strCalendarName, p_Username);
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->saveCalendar() : " + e.Message);
            }
        }
        /// <summary>
        /// Passes a prepared calendar entry to the manager's calendar writer for p_UserName.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        private bool WriteCalenderEntry(WriteCalendarEntry f_objWriteCal, string p_UserName)
        {
            bool blnIsSuccess = false;
            try
            {
                m_manager.WriteCalendartoOfc365(f_objWriteCal, p_UserName);
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->WriteCalenderEntry() : " + e.Message);
                blnIsSuccess = false;
            }
            return blnIsSuccess;
        }
        private bool WriteCalenderEntry(TORTEZA.SysMessagingItems.AppointmentItem f_objWriteCal, string p_UserName)
        {
            bool blnIsSuccess = false;
            try
            {
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->WriteCalenderEntry() : " + e.Message);
                blnIsSuccess = false;
            }
            return blnIsSuccess;
        }

        private void m_objCalender_OnCalEvent(int iCount)
        {
            try
            {
                // A handler is added on every call before the event is raised.
                OnEntryFound += new OnEntryFoundEventHandler(ReaderManager_OnEntryFound);
                if (OnEntryFound != null)
                {
                    // The count is reported as CALENDARS, together with the last user name any
                    // callback recorded.
                    OnEntryFoundEventArgs args = new OnEntryFoundEventArgs(iCount, DataSourceCommon.DOWNLOAD_TYPE.CALENDARS, m_UserName);
                    OnEntryFound(this, args);
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->m_objCalender_OnCalEvent() : " + e.Message);
            }
        }

        private void ReaderManager_OnEntryFound(object sender, OnEntryFoundEventArgs ee)
        {
            try
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// Moves the downloaded temp file into the user's document tree under its original name.
        /// </summary>
        private void m_Reader2Obj_eveDocumentdownload(string p_tmpDocPath, string p_UserName, string p_OriFileName)
        {
            moveDocument(p_tmpDocPath, p_UserName, p_OriFileName);
        }

        /// <summary>
        /// Writes a document the reader found into the user's Documents folder and, on success,
        /// raises the next document count.
        /// </summary>
        private void m_Reader2Obj_eventDocumentFound(DocumentItem p_objDocItem)
        {
            string strMethodName = "m_Reader2Obj_eventDocumentFound";
            try
            {

                bool blnIsSuccess = false;
                // The mailbox id is split on ':' and its last segment is used as the user folder.
                // Example: "a:b:user1" gives "user1".
                string[] strIsleft = p_objDocItem.Doc_ID.m_objFolderID.m_objMailboxId.m_strMailboxID.Split(':');
                string strGmailid = strIsleft[strIsleft.Length - 1];
                m_UserName = strGmailid;
                string strDocDestiPath = m_manager.m_DestinationFolderPath + "\\" + strGmailid + "\\" + "Documents";
                if (!Directory.Exists(strDocDestiPath))
                {
                    Directory.CreateDirectory(strDocDestiPath);
                }
                // The manager reports success or failure, and only success moves the count on.
                blnIsSuccess = m_manager.WriteDocByOauth(p_objDocItem, strDocDestiPath);
                // Only successful writes are counted.
                if (blnIsSuccess)
                    DocumentEntryFound(m_objiDocCount = m_objiDocCount + 1, 10);
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }

        /// <summary>
        /// Passes the mailbox name and its completion code to OnUserComplete.
        /// </summary>
        private void m_Reader2Obj_eventMailboxCompletion(TORTEZA.MailExaminerCommon.ClsMailboxCompletion p_MailboxComplParams)
        {
            OnUserComplete(p_MailboxComplParams.UserName, p_MailboxComplParams.ErrorCode);
        }

        /// <summary>
        /// Ends one mailbox. Code 2 disposes the MSG writer and reports completion through
        /// progressUpdate. Any other code marks the user failed and raises OnNetworkFail. Errors
        /// are logged.
        /// </summary>
        private void OnUserComplete(string p_UserName, int p_ErrorCode)
        {
            string strMethodName = "OnUserComplete";
            TORTEZA.Writer.IWriter writer = null;
            try
            {
                string path = string.Empty;
                // Set before the code is checked, so a failed mailbox also counts as complete for
                // progressUpdate.
                m_bIsCompleteUser = true;
                // The contact count starts over at zero for the next mailbox.
                m_objiContactCount = 0;
                m_iErrorCode = p_ErrorCode;

                // Only code 2 means the mailbox finished. With any other code the user's row
                // shows the failure, and listeners hear of it as a network failure.
                if (m_iErrorCode == 2)
                {
                    // The per-user writer is disposed only for MSG output. The lock keeps this
                    // from overlapping contact writes and mailbox setup.
                    if (m_manager.m_objClassDownLoadOptions.EMLFORMAT.Equals(DataSourceCommon.OUTPUT_MAILSTORE_TYPE.MSG))
                    {
                        lock (lockobj)
                        {
                            m_manager.DisposeWriter(p_UserName);
                        }

                    }

                    // Reports completion with the manager's destination path, provided the
                    // completion rules in progressUpdate hold.
                    progressUpdate(p_UserName, m_manager.m_DestinationFolderPath);

                    m_objLogFile.Error("ReaderManager->" + strMethodName + "() : UserComplete" + p_UserName);
                }
                else
                {
                    m_manager.m_UserName = p_UserName;
                    m_manager.UpdateStatus("Failed");
                    if (this.OnNetworkFail != null)
                        OnNetworkFail(p_UserName, "Network Failure");
                }
            }
            catch (System.Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }

        /// <summary>
        /// Reports a finished user to the manager at most once per call. Example: demo run, user
        /// complete, paused, code 2: the first branch fails on the pause, and the second reports
        /// the user.
        /// </summary>
        public void progressUpdate(string p_UserName, string p_DestPath)
        {
            try
            {

                // All three branches report completion. Demo and normal runs require the user to
                // be complete and not paused. Code 2 reports completion even while paused.
                if (m_isDemoVersion && m_bIsCompleteUser && !m_manager.m_bPause)
                {
                    OnUserCompletionEventArgs e1 = new OnUserCompletionEventArgs(p_UserName, p_DestPath);
                    m_manager.DownloadComplete(e1);
                }
                else if (m_iErrorCode == 2 && m_bIsCompleteUser)
                {
                    OnUserCompletionEventArgs e1 = new OnUserCompletionEventArgs(p_UserName, p_DestPath);
                    m_manager.DownloadComplete(e1);
                }
                else if (m_bIsCompleteUser && !m_manager.m_bPause)
                {
                    OnUserCompletionEventArgs e1 = new OnUserCompletionEventArgs(p_UserName, p_DestPath);
                    m_manager.DownloadComplete(e1);
                }

            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->progressUpdate() : " + e.Message);
            }
            finally
            {
            }
        }

        private void m_Reader2Obj_eventDocumentFailure(string p_UserName, string p_DocName, string p_Reason)
        {
            try
            {

            }
            catch (System.Exception e)
            {
                m_objLogFile.Error("ReaderManager->m_Reader2Obj_eventDocumentFailure() : " + e.Message);
            }
        }

        /// <summary>
        /// Writes one contact for the current output format and destination under lockobj, then
        /// raises the next contact count when the write succeeds.
        /// </summary>
        private void m_Reader2Obj_eventContactFound(TORTEZA.SysMessagingItems.ContactItem p_objContact)
        {
            string strMethodName = "m_Reader2Obj_eventContactFound";
            bool blnIsSuccess = false;

            // Contact writes share lockobj with mailbox setup and writer disposal, so a writer is
            // never disposed in the middle of a contact write.
            lock (lockobj)
            {
                try
                {
                    // The manager's EMLFORMAT decides how the contact is written.
                    blnIsSuccess = m_manager.WriteConatctByoauth(p_objContact, m_manager.m_objClassDownLoadOptions.EMLFORMAT, m_manager.m_DestinationFolderPath);

                    if (blnIsSuccess)
                        ContactFound(m_objiContactCount = m_objiContactCount + 1);
                }
                catch (System.Exception e)
                {
                    m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
                }
            }
        }
        
        /// <summary>
        /// Raises OnEntryFound with the CONTACTS kind and m_UserName, which is the user of the last
        /// callback that set it.
        /// </summary>
        private void ContactFound(int iCount)
        {
            try
            {
                if (OnEntryFound != null)
                {
                    OnEntryFoundEventArgs args = new OnEntryFoundEventArgs(iCount, DataSourceCommon.DOWNLOAD_TYPE.CONTACTS, m_UserName);
                    OnEntryFound(this, args);
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->ContactFound() : " + e.Message);
            }
        }
        /// <summary>
        /// Handles a calendar item that the reader found directly, as opposed to the calendar
        /// entries m_Reader2Obj_eveCalendarEntry receives.
        /// </summary>
        private void m_Reader2Obj_eventCalendarFound(TORTEZA.SysMessagingItems.AppointmentItem p_objAppointment)
        {
            string strMethodName = "m_Reader2Obj_eventCalendarFound";

            try
            {
                // The calendar user is taken from the manager's current mailbox, not from the
                // item.
                m_UserName = m_manager.m_UserName;
                WriteCalenderEntry(p_objAppointment, m_UserName);

            }
            catch (System.Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }

        /// <summary>
        /// Converts one mail for Office 365. The mailbox name found for its mailbox id becomes the
        /// current user for count events.
        /// </summary>
        private void f_Reader2Obj_eGetMail(object p_MessageObj)
        {
            string strMethodName = "f_Reader2Obj_eGetMail";

            try
            {
                GenericMessageItem objMail = p_MessageObj as GenericMessageItem;
                // The direct cast throws for a value that is not a Mail. The catch then logs it,
                // and the mail is neither queued nor counted.
                Mail myMail = (Mail)p_MessageObj;

                // The mail is enqueued and then dequeued on the same callback thread, so the queue
                // holds at most one item here. The item converted below is always myMail; myObj is
                // only checked for null.
                EnqueueMailObj(myMail);
                Mail myObj = DequeueMailObj();
                // The id taken here must match the key the mailbox handler added to m_UserIDList
                // for the same mailbox.
                string strGmailid = myMail.m_objMailID.m_objFolderID.m_objMailboxId.m_strMailboxID;
                // m_UserIDList is filled in m_Reader2Obj_eGetMailbox, keyed by mailbox id. If the
                // id is missing, a KeyNotFoundException is caught below and this mail is not
                // converted or counted.
                m_UserName = m_UserIDList[strGmailid].ToString();
                if (myObj != null)
                {
                    // The manager converts and writes the mail to the Office 365 target.
                    m_manager.ConvertMailToOffice365(myMail);
                }
                // Counts every mail that reached this point, whether or not it was converted.
                m_demoCount++;

            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }
        /// <summary>
        /// Takes the oldest mail, waiting while the queue is empty. It returns null only when an
        /// exception is caught.
        /// </summary>
        private Mail DequeueMailObj()
        {
            string strMethodName = "DequeueMailObj";
            Mail myMailObj = null;

            try
            {
                // Bounded blocking queue. A consumer waits while the queue is empty. After taking
                // an item, it wakes the producers only when the queue has just dropped below
                // m_MaxQueueSize.
                lock (m_ObjMailQueue)
                {
                    while (m_ObjMailQueue.Count == 0)
                    {
                        Monitor.Wait(m_ObjMailQueue);
                    }
                    myMailObj = m_ObjMailQueue.Dequeue();

                    // Example: with a bound of 10, a dequeue that leaves 9 items wakes the
                    // producers that were waiting on a full queue.
                    if (m_ObjMailQueue.Count == (m_MaxQueueSize - 1))
                    {
                        Monitor.PulseAll(m_ObjMailQueue);
                    }

                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
            return myMailObj;
        }
        /// <summary>
        /// Adds a mail, waiting while the queue is at its bound. Exceptions are logged, and the
        /// mail is then not queued.
        /// </summary>
        private void EnqueueMailObj(Mail p_objMail)
        {
            string strMethodName = "EnqueueMailObj";

            try
            {
                // A producer waits while the queue holds m_MaxQueueSize items or more. It wakes
                // the consumers only on the move from empty to one item, because only then can a
                // consumer be waiting.
                lock (m_ObjMailQueue)
                {
                    // Example: with a bound of 10, the tenth mail is added, and the eleventh waits
                    // until a dequeue brings the count back to 9.
                    while (m_ObjMailQueue.Count >= m_MaxQueueSize)
                    {
                        Monitor.Wait(m_ObjMailQueue);
                    }

                    m_ObjMailQueue.Enqueue(p_objMail);

                    if (m_ObjMailQueue.Count == 1)
                    {
                        Monitor.PulseAll(m_ObjMailQueue);
                    }

                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }

        /// <summary>
        /// Writes each mail folder the reader finds, provided mail is selected. Folders of other
        /// types, and all folders when mail is not selected, are ignored.
        /// </summary>
        private void f_Reader2Obj_eGetFolder(object p_FolderObj)
        {

            string strMethodName = "f_Reader2Obj_eGetFolder";
            try
            {
                // A value that is not a Folder fails the cast, and the failure is logged.
                Folder rsObj = (Folder)p_FolderObj;
                if (rsObj.m_FolderType == FolderType.Mail)
                {
                    if (m_manager.m_filterOptionsCommon.MailSelected)
                    {
                        if (!m_manager.m_filterOptionsCommon.isMaintainFolderHierarchy)
                        {
                            // Without hierarchy, the source system labels are renamed to the
                            // destination's standard folder names. Replace changes every
                            // occurrence of the label in the path, not only the leaf.
                            switch (rsObj.m_strFolderName)
                            {
                                // The match is on the whole, case-sensitive folder name. Example:
                                // "INBOX" with path "INBOX" becomes "Inbox" with path "Inbox".
                                case "INBOX":
                                    rsObj.m_strFolderName = "Inbox";
                                    rsObj.m_folderPath = rsObj.m_folderPath.Replace("INBOX", "Inbox");

                                    m_objEmail_OnWriteFolder(p_FolderObj);

                                    break;
                                case "SENT":
                                    rsObj.m_strFolderName = "Sent Items";
                                    // Example: the path "SENT" becomes "Sent Items".
                                    rsObj.m_folderPath = rsObj.m_folderPath.Replace("SENT", "Sent Items");

                                    m_objEmail_OnWriteFolder(p_FolderObj);

                                    break;
                                case "DRAFT":
                                    rsObj.m_strFolderName = "Drafts";
                                    rsObj.m_folderPath = rsObj.m_folderPath.Replace("DRAFT", "Drafts");

                                    m_objEmail_OnWriteFolder(p_FolderObj);

                                    break;

                                case "TRASH":
                                    rsObj.m_strFolderName = "Deleted Items";
                                    rsObj.m_folderPath = rsObj.m_folderPath.Replace("TRASH", "Deleted Items");

                                    m_objEmail_OnWriteFolder(p_FolderObj);

                                    break;

                                // Any other name, including a user label, is written with its name
                                // and path unchanged.
                                default:
                                    m_objEmail_OnWriteFolder(p_FolderObj);
                                    break;
                            }
                        }
                        else
                        {
                            // With hierarchy kept, the reader's names are written as they are,
                            // under the mailbox root folder the mailbox handler added.
                            m_objEmail_OnWriteFolder(p_FolderObj);
                        }

                    }

                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }
        /// <summary>
        /// Returns the manager's result for a mail folder. It returns false for any other folder
        /// type, for a value that is not a Folder, and when writeFolder throws.
        /// </summary>
        private bool m_objEmail_OnWriteFolder(object p_FolderObj)
        {
            bool blnResult = false;
            Folder rsObj = null;
            try
            {
                rsObj = p_FolderObj as Folder;
                if (rsObj.m_FolderType == FolderType.Mail)
                    blnResult = m_manager.writeFolder(rsObj);
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->m_objEmail_OnWriteFolder() : " + e.Message);
            }

            return blnResult;
        }

        /// <summary>
        /// Holds a reader network-failure delegate for callers. It is separate from the
        /// OnNetworkFail event that the reader's failures are forwarded to.
        /// </summary>
        public TORTEZA.Reader.Reader2.ICloudReader.NetworkFailure m_NetworkFail
        {
            get { return m_objNetworkFail; }
            set { m_objNetworkFail = value; }
        }

        /// <summary>
        /// With no subscriber, the failure is dropped here without being logged.
        /// </summary>
        private void m_Reader2Obj_eveNetworkFailure(string p_uerName, string p_ErrorMess)
        {
            if (this.OnNetworkFail != null)
                OnNetworkFail(p_uerName, p_ErrorMess);

        }

        /// <summary>
        /// Writes one contact table for p_UserName into that user's Contacts folder and raises the
        /// next contact count.
        /// </summary>
        private void m_Reader2Obj_eveContactEntry(string p_strFileName, string p_UserName, DataTable p_objContactDataTable)
        {
            try
            {

                // Once PST output is seen, m_isPST stays true for the rest of this instance.
                if (m_manager.m_objClassDownLoadOptions.EMLFORMAT == DataSourceCommon.OUTPUT_MAILSTORE_TYPE.PST)
                    m_isPST = true;
                // The trailing backslash is trimmed so the path has a single separator before the
                // user name.
                string strDestinationFile = m_manager.m_DestinationFolderPath.TrimEnd(new char[] { '\\' }) + "\\" + p_UserName + "\\Contacts";
                m_UserName = p_UserName;
                // The PST flag goes with the entry, so once PST output has been seen, later
                // entries are all marked PST.
                OnWriteContactEntry objWriteContactEntry = new OnWriteContactEntry(p_strFileName, strDestinationFile, p_objContactDataTable, m_isPST);
                WriteContactEntry(objWriteContactEntry);
                 ContactFound(m_objiContactCount = m_objiContactCount + 1);
            }
            catch (System.Exception e)
            {
                m_objLogFile.Error("ReaderManager->m_Reader2Obj_eveContactEntry() : " + e.Message);
            }
        }
        /// <summary>
        /// Hands the entry to the manager's contact writer. A failure is logged and not passed back
        /// to the caller.
        /// </summary>
        private void WriteContactEntry(OnWriteContactEntry p_objWriteContactEntry)
        {
            try
            {
                m_manager.WriteContactEntry(p_objWriteContactEntry);
                DataTable dt = p_objWriteContactEntry.CONTACT_ENTRY_DATA;
            }
            catch (System.Exception e)
            {
                m_objLogFile.Error("ReaderManager->WriteContactEntry() : " + e.Message);
            }
        }
        /// <summary>
        /// Moves one downloaded document from its temp path into the Documents tree. The part of
        /// the temp path after the user name keeps its place under the destination.
        /// </summary>
        private void moveDocument(string p_tmpDocPath, string p_UserName, string p_OriFileName)
        {
            var dir = string.Empty;
            var destFile = string.Empty;
            var fileName = string.Empty;
            try
            {
                m_UserName = p_UserName;
                if (System.IO.File.Exists(p_tmpDocPath))
                {
                    dir = m_manager.m_DestinationFolderPath + "\\Documents";
                    destFile = p_tmpDocPath;
                    fileName = Path.GetFileName(destFile);
                    dir += destFile.Substring((destFile.IndexOf(p_UserName) + p_UserName.Length), destFile.Length - destFile.IndexOf(p_UserName) - p_UserName.Length);

                    // A temp file named otherwise than the original is moved under the original
                    // name, in the same folder.
                    if (fileName != p_OriFileName)
                    {
                        // Example: temp name "tmp1.pdf" with the original name "Report.pdf" gives
                        // "...\Docs\Report.pdf".
                        dir = Path.GetDirectoryName(dir) + "\\" + p_OriFileName;
                    }
                    // Paths of 255 characters or more are shortened. changeFilepath keeps the
                    // first 250 characters and adds the extension, so "pdf" gives 250 + 4 = 254
                    // characters.
                    if (dir.Length >= 255)
                        dir = this.changeFilepath(dir, Path.GetExtension(p_tmpDocPath).TrimStart('.'));

                    // An existing target is not overwritten; a numbered name is chosen instead.
                    if (System.IO.File.Exists(dir))
                    {
                        dir = getFileName(dir);
                    }
                    if (!Directory.Exists(Path.GetDirectoryName(dir)))
                    {
                        // Creates the whole missing folder chain of the target before the move.
                        Directory.CreateDirectory(Path.GetDirectoryName(dir));
                    }
                    // The temp file is moved, not copied, so it no longer exists after this line.
                    // The document count only rises when the move succeeds.
                    System.IO.File.Move(p_tmpDocPath, dir);
                    m_objiDocCount++;
                    // The rate argument 0 is not read by DocumentEntryFound.
                    DocumentEntryFound(m_objiDocCount, 0);
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->moveDocument() : " + e.Message);
            }
        }
        /// <summary>
        /// Raises OnEntryFound with the DOCUMENTS kind, the given count and the current user name.
        /// The rate argument is not used.
        /// </summary>
        private void DocumentEntryFound(int iCount, double rate)
        {
            string strMethodName = "DocumentEntryFound";
            try
            {
                if (OnEntryFound != null)
                {
                    OnEntryFoundEventArgs args = new OnEntryFoundEventArgs(iCount, DataSourceCommon.DOWNLOAD_TYPE.DOCUMENTS, m_UserName);
                    OnEntryFound(this, args);
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }
        /// <summary>
        /// Returns the first free name by adding "(k)" before the extension. Example: if "x.doc"
        /// and "x(1).doc" exist, the result is "x(2).doc". The input is returned unchanged when it
        /// does not exist.
        /// </summary>
        private string getFileName(string p_FilePath)
        {
            string strMethodName = "getFileName";
            int k = 1;

            // Starts as the input, so an input that does not exist is returned unchanged and no
            // number is added.
            string newFilePath = p_FilePath;

            try
            {
                string fileName = null;
                string fileExtension = null;
                string directoryName = null;

                fileName = Path.GetFileNameWithoutExtension(p_FilePath);
                fileExtension = Path.GetExtension(p_FilePath);
                directoryName = Path.GetDirectoryName(p_FilePath);

                if (File.Exists(newFilePath))
                {
                    string tempFileName = p_FilePath;
                    // Numbering starts at 1 and increases until a name is free, so already taken
                    // numbers are skipped.
                    while (File.Exists(tempFileName))
                    {
                        tempFileName = directoryName + "\\" + fileName + "(" + k + ")" + fileExtension;
                        k++;
                    }
                    newFilePath = tempFileName;
                }
            }
            catch (Exception e)
            {
                // After an error, the input path is returned as it was.
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
            return newFilePath;
        }
        /// <summary>
        /// Cuts the path to 250 characters and appends the extension. On a clash it adds "_i"
        /// instead. Example: if "p.pdf" exists, the result is "p_1.pdf", then "p_2.pdf". Paths
        /// shorter than 250 characters throw in Substring, and the input is returned unchanged.
        /// </summary>
        private string changeFilepath(string f_File_Desti_Path, string f_FileExtenstion)
        {
            string strMethodName = "changeFilepath";
            try
            {
                // The untouched input is what the caller gets back when any step below throws.
                string p_DestFilePath = f_File_Desti_Path;
                string tempFilePath = null;
                int i = 1;
                tempFilePath = f_File_Desti_Path.Substring(0, 250);
                int iExtenLength = f_FileExtenstion.Length;
                if (f_FileExtenstion != null)
                    tempFilePath = tempFilePath + "." + f_FileExtenstion;

                if (File.Exists(tempFilePath))
                {
                    // The numbered names are built in the folder of the cut path, from its name
                    // without the extension.
                    string dirName = Path.GetDirectoryName(tempFilePath);
                    string fileName = Path.GetFileNameWithoutExtension(tempFilePath);
                    string finalFileName = tempFilePath;
                    while (File.Exists(finalFileName))
                    {
                        finalFileName = dirName + "\\" + fileName + "_" + i + "." + f_FileExtenstion;
                        i++;
                    }
                    f_File_Desti_Path = finalFileName;
                }
                else
                {
                    f_File_Desti_Path = tempFilePath;
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
            return f_File_Desti_Path;

        }

        /// <summary>
        /// Starts work on one mailbox. It times it, marks the user In Progress with a Pause action,
        /// records the id-to-name mapping, opens its writer in multi-user runs, and writes a root
        /// folder when the hierarchy is kept.
        /// </summary>
        private void m_Reader2Obj_eGetMailbox(object p_obj)
        {
            string strMethodName = "m_Reader2Obj_eGetMailbox";
            try
            {
                // A new stopwatch is started for each mailbox found.
                m_manager.m_objStopWatch = new Stopwatch();
                m_manager.m_objStopWatch.Start();
                // The manager's current user switches to this mailbox. The calendar-found handler
                // and the resume after codes 1 and 3 read that name.
                m_manager.m_UserName = ((Mailbox)p_obj).m_strMailboxName;
                m_manager.UpdateStatus("In Progress");
                m_manager.UpdateAction("Pause");
                lock (lockobj)
                {
                    if (m_UserIDList != null)
                    {
                        // Dictionary.Add throws on a repeated mailbox id. The rest of this block,
                        // writer setup and root folder, is then skipped and the exception is
                        // logged.
                        m_UserIDList.Add(((Mailbox)p_obj).m_objMailboxID.m_strMailboxID, ((Mailbox)p_obj).m_strMailboxName);
                    }
                    Mailbox objMailbox = (Mailbox)p_obj;

                    DataSourceCommon.OUTPUT_MAILSTORE_TYPE EMLFormat;

                    // This local hides the EMLFormat field, so every writer this method opens uses
                    // Office365 whatever the field holds.
                    EMLFormat = DataSourceCommon.OUTPUT_MAILSTORE_TYPE.Office365;

                    // In multi-user runs, a writer is opened per mailbox. In single-user runs,
                    // this method never opens one.
                    if (!InputDetails.isSingleUser)
                    {
                        m_manager.IntializeWriter(m_manager.m_DestinationFolderPath, EMLFormat, objMailbox.m_strMailboxName);
                    }

                    // With hierarchy kept, a mail folder named after the mailbox is written first
                    // as the root.
                    if (m_filterOptionsCommon.isMaintainFolderHierarchy)
                    {
                        // The root folder takes the mailbox name as both its name and its path,
                        // and it is written before the mailbox's own folders arrive.
                        Folder objFolders = new Folder();
                        objFolders.m_FolderType = FolderType.Mail;
                        objFolders.m_folderPath = objMailbox.m_strMailboxName;
                        objFolders.m_strFolderName = objMailbox.m_strMailboxName;
                        objFolders.m_folderPath = objMailbox.m_strMailboxName;
                        m_objEmail_OnWriteFolder(objFolders);
                    }
                }
            }
            catch (System.Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }

        /// <summary>
        /// Sends the share of exported items to the manager as a whole percentage.
        /// </summary>
        private void CalculatePercentage()
        {
            string strMethodName = "CalculatePercentage";
            try
            {
                // Integer percentage. Example: 37 of 120 items gives 3700 / 120 = 30. A total of 0
                // throws DivideByZeroException, which is logged.
                int iPercentage = (100 * m_TotalExportedItems) / m_TotalItemCount;
                  m_manager.UpdatePercentage(iPercentage);
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.StackTrace);
            }
        }

        /// <summary>
        /// Creates an IMAP reader for the single credential user, scans on the calling thread, and
        /// handles the result codes like IntializOauthReader. It differs on code 5: it also waits
        /// for the manager's completed event when no stop was asked for, and it runs a last
        /// completion step after the scan.
        /// </summary>
        internal void IntializeReader()
        {
            if (!Constants.InternetConnectionCheck())
            {
                m_manager.WaitTillNetworkAvailable();
            }
            string strMethodName = "IntializeReader";
            string strErrorMessage = string.Empty;
            bool blnIsSuccess = false;
            string strReaderGuid = string.Empty;
            CreateParam objCreateParam = new CreateParam();
            CreateCloudParams objCreateCloudParam = new TORTEZA.MailExaminerCommon.CreateCloudParams();
            // The same temp folder as the OAuth path, beside the assembly, created when missing.
            string myDocs = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + MessageClass.TORTEZATemp;
            if (!Directory.Exists(myDocs))
            {
                Directory.CreateDirectory(myDocs);
            }

            TORTEZA.MailExaminerCommon.ThrottleOptions[] ThrottleOptionArr = null;

            // This path uses IMAP with impersonation and always scans a single user, the
            // credential user name.
            objCreateCloudParam.HostName = "imap.gmail.com";
            // 993 is the standard port for IMAP over TLS.
            objCreateCloudParam.PortNumber = 993;
            objCreateCloudParam.UseImpersonation = true;
            objCreateCloudParam.m_strDestinationPath = myDocs;
            objCreateCloudParam.UserName = m_manager.m_objClsSourceCredentials.STR_USER_NAME;
            objCreateCloudParam.Password = m_manager.m_objClsSourceCredentials.STR_USER_PASSWORD;
            objCreateCloudParam.m_IsDemoVersion = m_isDemoVersion;
            // Calendars and contacts are read with the user's Google sign-in.
            objCreateCloudParam.m_objUserCredential = InputDetails.m_SingleUserCredentials;

            CheckItemType Common_objScanObjectList = new CheckItemType();
            // bChkAll is always true here, and documents are always off on this path.
            Common_objScanObjectList.bChkAll = true;
            Common_objScanObjectList.bCkhMail = m_manager.m_objClassDownLoadOptions.ISEMAIL;
            Common_objScanObjectList.bCkhContact = m_manager.m_objClassDownLoadOptions.ISCONTACT;
            Common_objScanObjectList.bChkDoc = false;
            Common_objScanObjectList.bCkhCalendar = m_manager.m_objClassDownLoadOptions.ISCALENDER;

            // The user list holds only the credential user name, so this path scans one mailbox.
            ArrayList UserList = new ArrayList();
            UserList.Add(m_manager.m_objClsSourceCredentials.STR_USER_NAME);

            DownloadParams objDownloadParams = new DownloadParams();
            objDownloadParams.m_objScanType = TORTEZA.MailExaminerCommon.ScanType.PL_DATA_File;  // hard codede
            objDownloadParams.m_objMode = TORTEZA.MailExaminerCommon.Mode.DownLoad;
            // One thread in the pool, so reader callbacks on this path come in sequence.
            objDownloadParams.m_iNumOfThreadsInPool = 1;
            objDownloadParams.m_ObjScanObjectList = Common_objScanObjectList;
            objDownloadParams.DownloadOnlyHeaders = false;
            // Deletion, folder inclusion and the folder list come from m_objDownLoadOptionHolder,
            // while the item-kind flags above come from m_objClassDownLoadOptions.
            objDownloadParams.IsDeleteTheServerMails = m_manager.m_objDownLoadOptionHolder.DELETE_AFTER_DOWNLOAD;
            objDownloadParams.IsDownloadAll_MAIL = false;    // hard coded
            objDownloadParams.IsIncludeFolders = m_manager.m_objDownLoadOptionHolder.ISIncludeFolders;
            objDownloadParams.IncludeFoldrList = m_manager.m_objDownLoadOptionHolder.IncludeFolderList;
            objDownloadParams.UserList = UserList;
            objDownloadParams.m_bMaintainFolderHiearchy = m_filterOptionsCommon.isMaintainFolderHierarchy;
            // The service-account details are read and decrypted as on the OAuth path. Here this
            // runs outside the try block, so a missing key throws out of this method.
            TORTEZA.MailExaminerCommon.POCParam objPocParam = new TORTEZA.MailExaminerCommon.POCParam();
            objPocParam.GoogleDeveloperAppName = ConfigurationSettings.AppSettings["ProjectName"].ToString();
            objPocParam.ServiceAccountEmail = ConfigurationSettings.AppSettings["ServiceEmailID"].ToString();
            objPocParam.ServiceAccountEmail = PrinoVex.Gadgets.Util.Decrypt(objPocParam.ServiceAccountEmail, true);

            objPocParam.ServiceAccountP12Pass = ConfigurationSettings.AppSettings["P12key"].ToString();
            objPocParam.ServiceAccountP12Pass = PrinoVex.Gadgets.Util.Decrypt(objPocParam.ServiceAccountP12Pass, true);
            string SecretKeystr = ConfigurationSettings.AppSettings["P12KeyFileBytes"].ToString();
            string str=  PrinoVex.Gadgets.Util.Decrypt(SecretKeystr, true);
            str=  PrinoVex.Gadgets.Util.Decrypt(str, true);
            objPocParam.ServiceAccountP12Key = HexStringToByteArray(str);
            objDownloadParams.POCParamObject = objPocParam;

            if (m_manager.m_isDemoVersion)
            {
                ItemDownloadlimit itm = new ItemDownloadlimit();
                itm.Maildemolimit = 100;
                itm.Contactdemolimit = 25;
                itm.Docdemolimit = 25;
                objDownloadParams.demolimit = itm;
            }
            // The filters are built as on the OAuth path: a range is applied only when its flag is
            // on and both of its ends are set.
            objDownloadParams.m_objGetParams = new GetParams();
            objDownloadParams.POCParamObject = objPocParam;
            objDownloadParams.m_objGetParams.ObjectFilter = new FilterOption();

            if (m_manager.m_filterOptionsCommon.CalendarDateFilter)
            {
                if (m_manager.m_filterOptionsCommon.CalFrom != DateTime.MinValue && m_manager.m_filterOptionsCommon.CalTo != DateTime.MinValue)
                {
                    objDownloadParams.m_objGetParams.ObjectFilter.bIsCalFilter = true;
                    objDownloadParams.m_objGetParams.ObjectFilter.ObjDateCalFrom = m_manager.m_filterOptionsCommon.CalFrom;
                    objDownloadParams.m_objGetParams.ObjectFilter.ObjDateCalTo = m_manager.m_filterOptionsCommon.CalTo;
                }
            }

            if (m_manager.m_filterOptionsCommon.EmailDateFilter)
            {
                if (m_manager.m_filterOptionsCommon.EmailFrom != DateTime.MinValue && m_manager.m_filterOptionsCommon.EmailTo != DateTime.MinValue)
                {
                    objDownloadParams.m_objGetParams.ObjectFilter.bIsEmailFilter = true;
                    objDownloadParams.m_objGetParams.ObjectFilter.ObjDateMailFrom = m_manager.m_filterOptionsCommon.EmailFrom;
                    objDownloadParams.m_objGetParams.ObjectFilter.ObjDateMailTo = m_manager.m_filterOptionsCommon.EmailTo;

                }
            }
            // The array is null, so no throttle values reach the reader.
            objDownloadParams.ThrottleValueList = ThrottleOptionArr;

            string strBDFwrkGUID = "{READER-FRAMEWORK-KEY}";
            // The create parameters and the key string go in the same order as on the OAuth path.
            object[] parms ={ objCreateCloudParam,  strBDFwrkGUID };
            try
            {

                string myDocs1 = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\PrinoVex.GoogleReader.dll";
                string myDocs2 = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + MessageClass.CDTPLDAT;
                if (!Directory.Exists(myDocs2))
                {
                    Directory.CreateDirectory(myDocs2);
                }
                // The state file is prepared before the reader is created. Codes 1 and 3 serialise
                // into it.
                m_StrSerializePath = myDocs2 + "\\" + Guid.NewGuid().ToString() + ".dat";
                m_Reader2Obj = CreateReaderObject(parms);
                // Handlers are attached before the reader GUID is read and before Scan.
                RegisterReaderEvents();

                // A null reader makes this call throw, so the scan is skipped and the catch only
                // logs.
                strReaderGuid = m_Reader2Obj.GetReaderGuid().ToString();
                // Only the first reader created for a user name is kept in the table.
                if (!m_HTUserNameNReaderObj.Contains(m_manager.m_objClsSourceCredentials.STR_USER_NAME))
                    m_HTUserNameNReaderObj.Add(m_manager.m_objClsSourceCredentials.STR_USER_NAME, m_Reader2Obj);

                if (OnStatus != null)
                    OnStatus("Downloading Started...");

                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : \n\n");
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : ============= Exporting Started =============");
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : \n\n");
                blnIsSuccess = m_Reader2Obj.Scan(objDownloadParams);
              
                int iErrorCode = m_Reader2Obj.GetLastErrorCode(out strErrorMessage);
                this.m_iErrorCode = iErrorCode;
                if (m_iErrorCode != 5 && m_iErrorCode != 1)
                {
                    m_isScanCompleted = true;
                    m_manager.m_objWriterManager.ResumeExporting();
                    m_objLogFile.Error("ReaderManager->" + strMethodName + "() : \n\n");
                    m_objLogFile.Error("ReaderManager->" + strMethodName + "() : ============= Exporting Finished =============");
                    m_objLogFile.Error("ReaderManager->" + strMethodName + "() : \n\n");
                }

                // Set before the codes are handled, as on the OAuth path, so threads waiting on
                // this instance's event are released first.
                m_CompletedEvent.Set();
                if (iErrorCode != 0)
                {
                    m_iErrorCode = iErrorCode;
                    if (m_iErrorCode == 5)
                    {
                        m_WasReaedStopped = true;
                        if (!m_bStopExplicitly)
                        {
                            // m_bStopExplicitly is left false here, unlike the OAuth path, so a
                            // later code 5 on this instance pauses again.
                            m_manager.m_bPause = true;
                            m_bIsCompleteUser = false;
                            // This thread blocks until the manager sets its completed event. Only
                            // then does the stopped scan go on to the error handling below.
                            m_manager.m_CompletedEvent.WaitOne();
                        }
                    }

                    if (m_iErrorCode == 1 || m_iErrorCode == 3)
                    {
                        if (OnStatus != null) OnStatus(strErrorMessage);
                        m_Reader2Obj.Serialize(m_StrSerializePath);
                        // The manager resumes with its current user, which on this path is the
                        // single credential user set by the mailbox handler.
                        m_manager.ResumeReader(m_manager.m_UserName);
                    }

                    if (m_iErrorCode == 2)
                    {
                        if (m_WasReaedStopped)
                        {
                            m_manager.m_objWriterManager.ResumeExporting();
                        }
                        m_bIsCompleteUser = true;
                        m_CompletedEvent.Set();
                        m_manager.m_bPause = false;

                    }
                }

            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
            // m_SingleUserCalConCompled is only set by m_Reader2Obj_MailboxCompletion. The
            // completion step below runs only when that handler has run and the code is 2.
            if (m_iErrorCode == 2 && m_SingleUserCalConCompled)
            {
                m_SingleUserCalConCompled = true;
                OnUserComplete(m_UserName, m_iErrorCode);
                m_bIsCompleteUser = true;
            }
        }

        /// <summary>
        /// When the connection check passes, the reader resumes for the current user. Otherwise the
        /// action is shown as Resume so the user can restart it.
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            string strMethodName = "Timer_Elapsed";
            try
            {
                // When the connection is back, the reader resumes; otherwise the action is shown
                // as Resume for the user.
                if (Constants.InternetConnectionCheck())
                {
                    m_manager.ResumeReader(m_UserName);
                }
                else
                {
                    m_manager.UpdateAction("Resume");
                }


            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + ex.Message);
            }
        }
        /// <summary>
        /// Shows a Retry/OK connection warning with the project name as its title. Any exception
        /// from the alert or the stop is swallowed.
        /// </summary>
        private void m_NetworkFailure(string p_uerName, string p_ErrorMess)
        {
            try
            {
                // OK in the alert stops the run. Retry does nothing here.
                if (SysFramework.Tools.SysUtil.ShowAlert(null, m_ProjName,
                    MessageClass.InternetConnection, null, null, SysFramework.Tools.Choice.RetryOK, SysFramework.Tools.IconType.WARN) == DialogResult.OK)
                {
                    m_manager.StopIfNetworkFail();
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Passes the reader's progress to the manager. Example: 99 is reported as 98, and 40 is
        /// passed through unchanged.
        /// </summary>
        private void m_Reader2Obj_eGetPercentage(int p_iPercentatge)
        {
            string strMethodName = "m_Reader2Obj_eGetPercentage";
            try
            {
                // Reader progress is capped at 98, so 100 is only reached when the user completes.
                if (p_iPercentatge >= 98)
                {
                    p_iPercentatge = 98;
                }
                m_manager.UpdatePercentage(p_iPercentatge);
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }
        /// <summary>
        /// Records that the mailbox completed, which IntializeReader checks before its last
        /// completion step.
        /// </summary>
        private void m_Reader2Obj_MailboxCompletion(TORTEZA.MailExaminerCommon.ClsMailboxCompletion p_MailboxComplParams)
        {
            string strMethodName = "m_Reader2Obj_MailboxCompletion";
            try
            {
                m_SingleUserCalConCompled = true;
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }

        /// <summary>
        /// DateTime.Month is always 1 to 12, so the month part never comes back null here.
        /// </summary>
        private string getDateString(DateTime date)
        {
            string total = null;

            // Builds "day-month-year" with the month name from InputDetails. Example: day 5 of
            // month 3 gives "5-<March>-<year>".
            total = date.Day.ToString() + "-";
            total = total + getMonthValue(date.Month) + "-";
            total = total + date.Year;

            return total;
        }

        /// <summary>
        /// Returns null for numbers outside 1 to 12.
        /// </summary>
        private string getMonthValue(int number)
        {
            string total = null;
            try
            {
                // Each case reads the month name from InputDetails, so the text follows whatever
                // InputDetails holds.
                switch (number)
                {
                    case 1:
                        total = InputDetails.January;
                        break;
                    case 2:
                        total = InputDetails.February;
                        break;
                    case 3:
                        total = InputDetails.March;
                        break;
                    case 4:
                        total = InputDetails.April;
                        break;
                    case 5:
                        total = InputDetails.May;
                        break;
                    case 6:
                        total = InputDetails.June;
                        break;
                    case 7:
                        total = InputDetails.July;
                        break;
                    case 8:
                        total = InputDetails.August;
                        break;
                    case 9:
                        total = InputDetails.September;
                        break;
                    case 10:
                        total = InputDetails.October;
                        break;
                    case 11:
                        total = InputDetails.November;
                        break;
                    case 12:
                        total = InputDetails.December;
                        break;
                }
            }
            catch (Exception e)
            {

            }
            return total;
        }

        /// <summary>
        /// Stops the current reader and pauses the manager. A null reader throws at StopProcess,
        /// the pause flag is then not set, and the error is logged.
        /// </summary>
        internal void stop()
        {
            string strMethodName = "stop";
            try
            {
                if (!Constants.InternetConnectionCheck())
                {
                    m_manager.WaitTillNetworkAvailable();
                }
                // The stop is marked before the reader is stopped, so code 5 from the scan finds
                // m_bStopExplicitly already true and does not pause again.
                m_bStopExplicitly = true;
                m_Reader2Obj.StopProcess();
                // The pause is set only after StopProcess returns.
                m_manager.m_bPause = true;
            }
            catch (Exception e)
            {
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }
        }
       
        /// <summary>
        /// Resumes the current reader, or starts the migration over when there is no reader or
        /// nothing has been exported yet. Its signature fits a WaitCallback, and state is not read.
        /// </summary>
        internal void ResumeReader(object state)
        {
            string strMethodName = "ResumeReader";
            try
            {
                // Blocks until the network is back before the reader is touched.
                if (!Constants.InternetConnectionCheck())
                {
                    m_manager.WaitTillNetworkAvailable();
                }
                // Without a reader, or with nothing exported yet, the migration starts over
                // instead of resuming.
                if (m_Reader2Obj == null || m_manager.m_TotalExportedItems == 0)
                {

                    // Starts again from the beginning with the manager's thread and current user,
                    // so the saved state is not used on this branch.
                    m_manager.StartMigration(m_manager.m_objThread, m_manager.m_CurrentUser);
                }
                else
                {                    

                    string strErrorMessage = string.Empty;
                    m_bStopExplicitly = false;
                    m_manager.m_bPause = false;
                    // The reader is reset before Resume, and the flags are cleared first, so
                    // callbacks during the resume do not see a paused state.
                    m_Reader2Obj.Reset();
                    m_Reader2Obj.Resume();
                    // The result codes of the resume are handled like those of a scan: codes other
                    // than 5 and 1 finish the export.
                    int iErrorCode = m_Reader2Obj.GetLastErrorCode(out strErrorMessage);

                    this.m_iErrorCode = iErrorCode;

                    if (m_iErrorCode != 5 && m_iErrorCode != 1)
                    {
                        m_isScanCompleted = true;
                        // The check runs again here, so the writer is resumed only once the
                        // network is back.
                        if (!Constants.InternetConnectionCheck())
                        {
                            m_manager.WaitTillNetworkAvailable();
                        }
                        m_manager.m_objWriterManager.ResumeExporting();
                        m_objLogFile.Error("ReaderManager->" + strMethodName + "() : \n\n");
                        m_objLogFile.Error("ReaderManager->" + strMethodName + "() : ============= Exporting Finished =============");
                        m_objLogFile.Error("ReaderManager->" + strMethodName + "() : \n\n");
                    }
                    else
                    {
                        // When the resumed scan stopped (code 5 or 1), this waits for the
                        // manager's completed event before acting on codes 1 and 3.
                        m_manager.m_CompletedEvent.WaitOne();
                        if (m_iErrorCode == 1 || m_iErrorCode == 3)
                        {
                            if (OnStatus != null) OnStatus(strErrorMessage);
                            m_Reader2Obj.Serialize(m_StrSerializePath);
                            m_manager.ResumeReader(m_manager.m_UserName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in the resume is logged and not rethrown, so the caller is not told
                // that the resume failed.
                m_objLogFile.Error("ReaderManager->" + strMethodName + "() : " + e.Message);
            }

        }

    }
}
