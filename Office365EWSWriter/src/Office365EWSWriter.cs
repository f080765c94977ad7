namespace Office365EWSWriter
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using TORTEZA.SysMessagingItems;
    using TORTEZA.Writer;
    using TORTEZA.Writer.IMailboxWriter;
    using Microsoft.Exchange.WebServices.Data;
    using Logger;

    /// <summary>
    /// Complete implementation of the IMailBoxWriter
    /// </summary>
    //// Class Drived from the IWriter Interface
    public class Office365EWSWriter : ImailBoxWriter2, IMailboxWriter, IWriter
    {
        /// <summary>
        /// Exception file
        /// </summary>
        public static ExceptionLogger m_objLogFile;

        #region ***************************Private Variables***********************************

        /// <summary>
        /// List folder to Folder ID mapping
        /// </summary>
        private Dictionary<string, FolderId> m_objFolderColl;

        /// <summary>
        /// _objResetEvent for Asynchronous exports
        /// </summary>
        private AutoResetEvent m_objResetEvent;

        /// <summary>
        /// _intThreadCount initilization of the thread count
        /// </summary>
        private int m_intThreadCount;

        /// <summary>
        /// intFlag Thread invokation flag
        /// </summary>
        private int m_intFlag;

        /// <summary>
        /// _arrParams thread params initilization to 2
        /// </summary>
        public ThreadParams[] m_objArrParams;
        //// ExchangeService Object for the mailbox writer

        /// <summary>
        /// The instance of the Exchange Service 
        /// </summary>
        public ExchangeService m_objExhangeService;

        /// <summary>
        /// _office365Engine office365 engine
        /// </summary>
        public Office365Engine m_objOffice365Engine;

        /// <summary>
        /// m_writerGUID WriterId
        /// </summary>
        internal Guid m_writerGUID;

        /// <summary>
        /// The path of the file holding the serialized objects
        /// </summary>
        private string SerializeobjPath;

        /// <summary>
        /// The queue to  be serialized
        /// </summary>
        private Queue m_objQueue;

        /// <summary>
        /// The Flag to check weather the writer is paused or not
        /// </summary>
        private bool m_IsPaused;

        /// <summary>
        /// The Flag to check if Any item is serialized
        /// </summary>
        private bool m_isItemSerialised;

        /// <summary>
        /// The serialized Items count
        /// </summary>
        private int m_noOfSerItem;

        /// <summary>
        /// The exported deserialized items count
        /// </summary>
        private int m_noOfExpoertedSerItem;

        /// <summary>
        /// The list to hold the Skipped Emails
        /// </summary>
        private List<string[]> m_SkippedMailList;

        /// <summary>
        /// The Maximum count of the threads that can be Run
        /// </summary>
        private int m_MaxThreadCount;
        #endregion **********************************Private Variables**************************************

        #region *************************Events raised by office365 writer *************************

        /// <summary>
        /// Event hanlder to be called when raised by the writer
        /// </summary>
        public event UserAuthentication eve_UserAuthentication;

        /// <summary>
        /// Event hanlder to be called when raised by the writer
        /// </summary>
        public event ExportCompleted OnExportCompleted;

        #endregion *************************Events raised by office365 writer*************************

        #region ******************************** Constructor ***************************************

        /// <summary>
        /// Static Constructor for initilizing the Static class members
        /// </summary>
        static Office365EWSWriter()
        {
            // Shared by every writer instance in the process; an empty string is passed through to
            // the logger unchanged.
            m_objLogFile = new ExceptionLogger(string.Empty);
        }

        /// <summary>
        /// initializes a new instance of the Office365 Ews writer class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Office365EWSWriter()
        {
            this.m_objFolderColl = new Dictionary<string, FolderId>();
            this.m_intThreadCount = 0;
            this.m_intFlag = 0;
            // Exactly two slots; AddItem toggles between them and CreateInstance must fill both
            // before any item is added.
            this.m_objArrParams = new ThreadParams[2];
            this.SerializeobjPath = null;
            this.m_objQueue = new Queue();
            this.m_IsPaused = false;
            this.m_isItemSerialised = false;
            this.m_noOfSerItem = 0;
            this.m_noOfExpoertedSerItem = 0;
            this.m_SkippedMailList = new List<string[]>();
            // Default used when the MaxThreadCount setting is missing or not a number; the
            // configured value is clamped below.
            this.m_MaxThreadCount = 3;

            string strFunctionName = "Office365EWSWriter";
            try
            {
                // Failed items are stored next to the executing assembly, so that folder must be
                // writable.
                string exeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\SerializedObjects";
                if (!Directory.Exists(exeDir))
                {
                    //// Directory Doesn't exits.Create New Directory.
                    Directory.CreateDirectory(exeDir);
                }

                // A new GUID per writer gives each instance its own failure file, so concurrent
                // writers never append to the same one.
                SerializeobjPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\SerializedObjects\" + Guid.NewGuid().ToString() + ".dat";
                if (!File.Exists(SerializeobjPath))
                {
                    // The file is created empty right away so later serialization and Resume
                    // always find an existing path.
                    File.Create(SerializeobjPath).Close();
                }
            }
            catch (Exception exception)
            {
                // If the folder or file cannot be created, construction still goes on and
                // SerializeobjPath may be null or point at a missing file.
                m_objLogFile.LogError("Office365EWSWriter", strFunctionName, exception);
            }

            this.m_writerGUID = Guid.NewGuid();

            this.m_objOffice365Engine = new Office365Engine();
            this.m_objResetEvent = new AutoResetEvent(false);

            try
            {
                // A missing key makes ToString throw on null, which lands in the catch and falls
                // back to 3.
                m_MaxThreadCount = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["MaxThreadCount"].ToString());
                // Values of 1 or less are raised to 2, since with two thread slots a limit of 1
                // would block the first call in AddItem.
                if (m_MaxThreadCount <= 1)
                    m_MaxThreadCount = 2;

                // Upper limit of 5; for example a configured 8 becomes 5, while 4 stays 4.
                if (m_MaxThreadCount > 5)
                    m_MaxThreadCount = 5;
            }
            catch (Exception retexp)
            {
                m_MaxThreadCount = 3;
            }
        }
        #endregion ***************Constructor*********************

        #region *******************public methods********************

        /// <summary>
        /// Stop the Mailbox Writer
        /// </summary>
        /// <returns>true if the process is stopped successfully</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool StopMailboxWriter()
        {
            bool retVal = false;
            try
            {
                // Any exception from the engine is swallowed, so the result is false whether
                // stopping failed or threw.
                retVal = m_objOffice365Engine.StopExportProcess();
            }
            catch (Exception exp) { }

            return retVal;
        }

        /// <summary>
        /// Gets the mails that have been skipped
        /// </summary>
        /// <returns>Returns the mail skipped List collection</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetSkippedMailList()
        {
            return m_SkippedMailList;
        }

        /// <summary>
        /// This method will resume the export 
        /// </summary>
        /// <returns>Boolean specifying the result of resume</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Resume()
        {
            // The log label reads "Serialize" even though this path deserializes.
            string strfunctionname = "Serialize";
            try
            {
                // Resume reports what DeSerialize returns: false when the stored items could not
                // be replayed.
                return DeSerialize(SerializeobjPath);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSWriter", strfunctionname, ex);
                return false;
            }
        }


        /// <summary>
        /// This method will serializes the Objects of the not exported items
        /// </summary>
        /// <param name="SerializeobjPath">The path where the objects are serialzed</param>
        /// <returns>Result of serialzation</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Serialize(string SerializeobjPath)
        {
            string strfunctionname = "Serialize";
            bool res = false;

            try
            {
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSWriter", strfunctionname, ex);
            }
            return res;
        }

        /// <summary>
        /// This method will Desearalizes the object and adds to the queue 
        /// </summary>
        /// <param name="SerializeobjPath">The path of the file which is to be deserialized</param>
        /// <returns>bool : value specifying the result of the deserialize method</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DeSerialize(string SerializeobjPath)
        {
            string strfunctionname = "DeSerialize";
            bool res = false;

            try
            {
                // The items already handed to the threads are written or stored first. Only
                // replays when a worker has stored at least one failed item; with none,
                // completion is raised at once.
                while (Thread.VolatileRead(ref m_intThreadCount) > 0)
                    Thread.Sleep(50);
                if (m_isItemSerialised)
                {
                    // The handler is taken off before it is added, so a later Resume still
                    // exports each stored item once.
                    m_objOffice365Engine.eve_ExportDeserialisedObj -= new Office365Engine.ExportDeserialisedObj(ExportSerializdsItem);
                    m_objOffice365Engine.eve_ExportDeserialisedObj += new Office365Engine.ExportDeserialisedObj(ExportSerializdsItem);
                    // The expected count is copied before replay starts; ThreadPoolCallBack raises
                    // completion when the exported count reaches it.
                    m_noOfSerItem = m_objOffice365Engine.m_noOfSerItem;
                    res = m_objOffice365Engine.DeSerializeObjects(SerializeobjPath);
                }
                else
                {
                    RaiseExportCompleted();
                    res = true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("Office365EWSWriter", strfunctionname, ex);
            }
            return res;
        }

        /// <summary>
        /// This method will export the deserialized item
        /// </summary>
        /// <param name="p_objSerializeParams">The Desearalized object </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportSerializdsItem(SerializeParams p_objSerializeParams)
        {
            try
            {
                // Once the engine reports a stop, replayed items are dropped silently instead of
                // being written back.
                if (!m_objOffice365Engine.isExportStopped)
                {
                        GenericMessageItem msgItem = p_objSerializeParams.GenericMessageItem;
                        TORTEZA.SysMessagingItems.Folder folderrObj = p_objSerializeParams.SysFolderObj;

                        try
                        {
                            //Gets the export file and write to temp folder
                            using (FileStream fs = new FileStream(((Mail)msgItem).m_strEMLFilePath, FileMode.Create, FileAccess.Write))
                            {
                                // The saved bytes are written back to the item's own EML path
                                // because the worker deleted that file after storing the failure.
                                fs.Write(p_objSerializeParams.TempEmlBytes, 0, p_objSerializeParams.TempEmlBytes.Length);
                            }
                        }
                        catch (Exception ex)
                        {
                            throw;
                        }

                        TORTEZA.Writer.CreateParams objParams = new TORTEZA.Writer.CreateParams();
                        objParams.objGenericMsgItem = msgItem;
                        // Replayed items take the same throttled thread path as new items, so a
                        // second failure is stored again.
                        AddItem(folderrObj, objParams);
                }
            }
            catch (Exception exp)
            {
                throw;
            }
        }

        /// <summary>
        /// This method will create the new folder with the folder Name
        /// folders are not added to the folder. They are kept in Hash table and while writing it will create folders.
        /// </summary>
        /// <param name="p_objFolder">Folder object</param>
        /// <returns>Bool indicating whether the folder has been created or not.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddFolder(TORTEZA.SysMessagingItems.Folder p_objFolder)
        {
            string strFunctionName = "AddFolder";
            bool blFolderCreated = false;
            Microsoft.Exchange.WebServices.Data.Folder objEWSFloder = null;
            char[] chars = { '\\' };
            string[] folderTree = null;
            try
            {
                if (string.IsNullOrEmpty(p_objFolder.m_folderPath))
                    return blFolderCreated;

                // Empty entries are removed, so "\\Inbox\\Sub" and "Inbox\\Sub" give the same
                // tree.
                folderTree = p_objFolder.m_folderPath.Split(chars, StringSplitOptions.RemoveEmptyEntries);
                // Keys start with a backslash and each level adds another, so "Inbox\\Sub" is
                // stored as "\\\\Inbox" then "\\\\Inbox\\Sub"; GetFolderID needs the path in this
                // same form.
                string tempFolderName = "\\";
                FolderId ParentFolderID = null;

                foreach (string parentFoldername in folderTree)
                {
                    tempFolderName = tempFolderName + "\\" + parentFoldername;
                    if (m_objFolderColl.ContainsKey(tempFolderName))
                    {
                        ParentFolderID = m_objFolderColl[tempFolderName];
                    }
                    else
                    {
                        // With no parent yet, the top segment is created through the engine's root
                        // overload using the folder type.
                        if (null == ParentFolderID)
                            objEWSFloder = m_objOffice365Engine.AddFolder(parentFoldername, p_objFolder.m_FolderType.ToString(), m_objArrParams[0].f_objExchangeService);
                        else
                            objEWSFloder = m_objOffice365Engine.AddFolder(ParentFolderID, parentFoldername, p_objFolder.m_FolderType.ToString(), m_objArrParams[0].f_objExchangeService);
                        // A null return from the engine throws here, is logged, and leaves the
                        // deeper levels uncreated.
                        ParentFolderID = objEWSFloder.Id;
                        // Each level is cached as soon as it is made, so later paths that share a
                        // prefix reuse it instead of creating it again.
                        m_objFolderColl.Add(tempFolderName, objEWSFloder.Id);
                    }
                }

               // True only when this call created at least one level; a path whose every level is
               // already cached returns false.
               if(null != objEWSFloder )
                    blFolderCreated = true;
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError("Office365EWSWriter", strFunctionName, exception);
            }

            return blFolderCreated;
        }

        /// <summary>
        /// Adds an item to a Folder that has already been created
        /// </summary>
        /// <param name="p_objFolder">The folder to Add Outlook Item to.</param>
        /// <param name="p_objParams">Email Params</param>
        ///<returns>Bool specifying the result of the addition</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddItem(TORTEZA.SysMessagingItems.Folder p_objFolder, TORTEZA.Writer.CreateParams p_objParams)
        {
            string strfunctionname = "AddItem";
            bool blretVal = true;

            try
            {
                if (null != p_objFolder && null != p_objParams)
                {
                    // The counter goes up before the wait, so it counts both running and waiting
                    // items; a worker's Set in its finally releases one waiter.
                    if (Interlocked.Increment(ref m_intThreadCount) >= m_MaxThreadCount)
                    {
                        this.m_objResetEvent.Reset();
                        // Checked again after Reset, since a worker may have finished in between
                        // and would otherwise leave this call waiting for another Set.
                        if(m_intThreadCount >= m_MaxThreadCount)
                            this.m_objResetEvent.WaitOne();
                    }

                    // Each item is queued in parameters of its own, with the service of the slot
                    // in turn, so a later item can't overwrite one whose thread has not read it.
                    lock (this)
                    {
                        ThreadParams objThreadParams = new ThreadParams();
                        objThreadParams.f_objExchangeService = this.m_objArrParams[this.m_intFlag].f_objExchangeService;
                        objThreadParams.f_Folder = p_objFolder;
                        objThreadParams.f_objCreateParams = p_objParams;
                        ThreadPool.QueueUserWorkItem(new WaitCallback(this.ThreadPoolCallBack), objThreadParams);
                        this.m_intFlag = 1 - this.m_intFlag;
                    }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError("Office365EWSWriter", strfunctionname, exception);
                blretVal = false;
            }

            return blretVal;
        }

        /// <summary>
        /// ThreadPoolCallBack thread call callback
        /// </summary>
        /// <param name="p_objThreadParams">ThreadParams object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ThreadPoolCallBack(object p_objThreadParams)
        {
            string strfunctionname = "ThreadPoolCallBack";
            ThreadParams objThreadParams = (ThreadParams)p_objThreadParams;

            bool blresult = false;
            try
            {
                FolderId FolderID = this.GetFolderID(objThreadParams.f_Folder.m_folderPath);
                if (m_objOffice365Engine.m_CurrentFolderID == null)
                    m_objOffice365Engine.m_CurrentFolderID = FolderID;

                ItemInfo objItemInfo = new ItemInfo();
                objItemInfo.ReaderID = this.m_writerGUID.ToString();
                TORTEZA.SysMessagingItems.GenericMessageItem objGenericItem = objThreadParams.f_objCreateParams.objGenericMsgItem;
                // A failure is reported with the item's subject, also when its folder is missing.
                objItemInfo.Subject = objGenericItem.Subject;
                if (FolderID != null)
                {
                    // Each slot holds its own ExchangeService, so the two alternating threads send
                    // requests on separate connections.
                    blresult = this.m_objOffice365Engine.addItem(FolderID, objGenericItem, ref objItemInfo, objThreadParams.f_objExchangeService);
                }
                if (blresult == true)
                {
                    RaiseOnExportSuccess(objItemInfo);
                    // Each replayed item, written or not, counts once; the one counted last
                    // raises completion.
                    if (m_objOffice365Engine.m_isItemDeSerialised && Interlocked.Increment(ref m_noOfExpoertedSerItem) == m_noOfSerItem)
                    {
                        RaiseExportCompleted();
                    }
                }
                else
                {
                    if (m_objOffice365Engine.m_isItemDeSerialised)
                    {
                        RaiseOnExportFailure(objItemInfo);
                    }

                    // Any failure, including a folder path missing from the cache, stores the item
                    // so Resume can retry it.
                    SerializeParams serializeParams = new SerializeParams();
                    serializeParams.SysFolderObj = objThreadParams.f_Folder;
                    serializeParams.GenericMessageItem = objGenericItem;
                    // The EML is read into memory before being deleted just below, so the stored
                    // copy is the only one left.
                    serializeParams.TempEmlBytes = File.ReadAllBytes(((Mail)objGenericItem).m_strEMLFilePath);
                    // Stays true once any save succeeded, so a later failed save doesn't hide the
                    // stored items from Resume.
                    m_isItemSerialised |= m_objOffice365Engine.SeriliazeFailedObject(SerializeobjPath, serializeParams);
                    if (File.Exists(((Mail)objGenericItem).m_strEMLFilePath))
                    {
                        File.Delete(((Mail)objGenericItem).m_strEMLFilePath);
                    }

                    // The engine is marked paused after any failed item.
                    m_objOffice365Engine.m_IsPaused = true;
                    if (m_objOffice365Engine.m_isItemDeSerialised && Interlocked.Increment(ref m_noOfExpoertedSerItem) == m_noOfSerItem)
                    {
                        RaiseExportCompleted();
                    }
                }
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError("Office365EWSWriter", strfunctionname, exception);
            }
            finally
            {
                // Always runs, so every throttled AddItem caller is released even when the item
                // throws.
                Interlocked.Decrement(ref m_intThreadCount);
                this.m_objResetEvent.Set();
                objThreadParams.IsProcessing = false;
                // A full collection after every item keeps memory down when large EML payloads are
                // held, at the cost of a pause per item.
                GC.Collect();
            }
        }   //// ThreadPoolCallBack

        /// <summary>
        /// Gets the folder ID
        /// </summary>
        /// <param name="p_folderPath">folder path local variable</param>
        /// <returns>FolderID return value</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal FolderId GetFolderID(string p_folderPath)
        {
            string strfunctionname = "GetFolderID";
            FolderId objFolderID = null;
            try
            {
                // Exact key match only, so the path must be in the backslash-prefixed form that
                // AddFolder builds.
                if (this.m_objFolderColl.ContainsKey(p_folderPath))
                    objFolderID = this.m_objFolderColl[p_folderPath];
            }
            catch (Exception exception)
            {
                m_objLogFile.LogError("Office365EWSWriter", strfunctionname, exception);
            }
            return objFolderID;
        }
        #endregion ********************Public Methods******************

        #region ***************protected methods*******************

        /// <summary>
        /// Gets GetWriterID
        /// </summary>
        /// <returns>Get the Writer ID</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid GetWriterID()
        {
            return this.m_writerGUID;
        }

        /// <summary>
        /// Event hanlder to be called when raised by the writer
        /// </summary>
        public event ExportDriveFull OnExportDriveFull;

        /// <summary>
        /// Event handler to be called when export has failed
        /// </summary>
        public event ExportFailure OnExportFailure;

        /// <summary>
        /// Event handler to be called when  export has been successful
        /// </summary>
        public event ExportSuccess OnExportSuccess;

        /// <summary>
        /// RaiseOnExportFailure
        /// </summary>
        /// <param name="p_Info">ItemInfo object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseOnExportFailure(TORTEZA.Writer.ItemInfo p_Info)
        {
            if (this.OnExportFailure != null)
                this.OnExportFailure(p_Info);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseExportCompleted()
        {
            if (this.OnExportCompleted != null)
                this.OnExportCompleted();
        }


        /// <summary>
        /// RaiseOnExportSuccess
        /// </summary>
        /// <param name="p_Info">ItemInfo object</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseOnExportSuccess(TORTEZA.Writer.ItemInfo p_Info)
        {
            if (this.OnExportSuccess != null)
                this.OnExportSuccess(p_Info);
        }
        #endregion **********************Protected Class Methods*******************

        #region ***********************Export Item call back functions**********************

        /// <summary>
        /// Event raised when the export file name changes
        /// </summary>
        public event ExportFileNameChanged onExportFileNameChanged;
        #endregion ***********************Export Item call back functions**********************

        /// <summary>
        /// Release Resources held by EWS
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Release()
        {
            // Only the folder cache is cleared; the Exchange services and the failure file stay as
            // they are.
            if (this.m_objFolderColl != null)
                this.m_objFolderColl.Clear();
        }
    }   
}
