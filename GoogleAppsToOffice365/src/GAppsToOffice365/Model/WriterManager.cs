/*
 * Builds and drives the writer that puts exported items into Office 365. The constructor reads
 * writer name/DLL pairs from SYSDLLPaths.xml into manager.m_objWriterDLLList. CreateWriterObject
 * then loads a DLL, finds the class Office365EWSFactory, calls its CreateInstance and keeps the
 * result in m_WriterObj with its success, failure and completion events hooked. The event handlers
 * update counts, the grid and the reports on the shared Manager. writeFolder records each cleaned
 * folder path in manager.m_objAddedFolderList, and WriteEntryAsOffice365 writes an item only when
 * its folder path is already in that list, so a folder must be written before its items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using GAppsToOffice365.Classes.Common;
using GoogleAppsToOffice365.Model;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using CreateParams = TORTEZA.Writer.CreateParams;
using TORTEZA.Writer.SysWriterCommon;
using log4net;
namespace GAppsToOffice365.Model
{
    /// <summary>
    /// One instance serves one Manager, and all progress, counts and reports go through that
    /// Manager's members.
    /// </summary>
    class WriterManager
    {
        /// <summary>
        /// The shared Manager, which holds the DLL list, the added-folder list, the counters, the
        /// report writers and the UI update methods this class uses.
        /// </summary>
        private Manager manager;
        /// <summary>
        /// Held by WriteEntryAsOffice365 while it looks up the folder, switches m_WriterObj to the
        /// mailbox's writer and calls AddItem, so two items cannot swap the shared writer between
        /// those steps.
        /// </summary>
        private object lockobj = new object();
        // Held while a success or a failure is counted and reported: the writer raises them from
        // several pool threads at once, and the counts, the grid and the reports take one at a time.
        private static object m_objItemResultLock = new object();
        /// <summary>
        /// One static logger shared by every instance.
        /// </summary>
        public static log4net.ILog m_objLogFile = LogManager.GetLogger("WriterManager");

        //Office365
        internal TORTEZA.Writer.IMailboxWriter.ImailBoxWriter2 m_WriterObj = null;

        //data for perusermode
        public Hashtable m_UserNWriterObj = new Hashtable();

        /// <summary>
        /// Taken from manager.m_TempFolder in the constructor, whatever the DLL list load returned.
        /// </summary>
        string m_TempPath = null;

        private List<Tuple<string, string>> m_objFailItemList = new List<Tuple<string, string>>();
        #region constFunction
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WriterManager(Manager manager)
        {
            // Any failure while building is only logged, so the object still exists and callers
            // must not assume the DLL list was filled.
            string strMethodName = "WriterManager";
            this.manager = manager;

            try
            {
                if (!LoadTheWriterDLLFromXML())
                {
                    m_objLogFile.Error("WriterManager->" + strMethodName + "--->Unable To Load The DLL\n");
                }
                m_TempPath = manager.m_TempFolder;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->" + strMethodName + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// Reads SYSDLLPaths.xml next to the executing assembly and adds one Name-to-Dll pair per
        /// Writer element to manager.m_objWriterDLLList. A name already in the list keeps its first
        /// DLL; for example, A=x.dll followed by A=y.dll leaves A mapped to x.dll.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool LoadTheWriterDLLFromXML()
        {
            string strXMLTAG = string.Empty;
            XmlDocument xmlDoc = null;
            string strXmlDocPath = string.Empty;
            try
            {
                strXmlDocPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\SYSDLLPaths.xml";
                // A missing file returns false before anything is added.
                if (!File.Exists(strXmlDocPath))
                {
                    m_objLogFile.Error("WriterManager->LoadTheWriterDLLFromXML() : --->File Not Present");
                    return false;
                }
                xmlDoc = new XmlDocument();
                xmlDoc.Load(strXmlDocPath);
                // "//Writer" matches Writer elements at any depth in the document.
                XmlNodeList selectNodes = xmlDoc.SelectNodes("//Writer");

                foreach (XmlNode childNode in selectNodes)
                {
                    string strName = string.Empty;
                    string strDll = string.Empty;
                    // An element without a Name or Dll attribute throws here, which returns false,
                    // but the pairs added before it stay in the list.
                    strName = childNode.Attributes["Name"].Value;
                    strDll = childNode.Attributes["Dll"].Value;
                    if (!manager.m_objWriterDLLList.Contains(strName))
                    {
                        manager.m_objWriterDLLList.Add(strName, strDll);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->LoadTheWriterDLLFromXML() : " + ex.Message);
                return false;
            }
            finally
            {

            }
            // True even when the file holds no Writer elements at all.
            return true;
        }
        #endregion

        #region Register Writer Interface Events

        /// <summary>
        /// Each handler is removed before it is added, so repeated calls leave exactly one
        /// subscription per event rather than stacking duplicates. With m_WriterObj null, the first
        /// event access throws, and the exception is only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void RegisterWriterEvents()
        {
            //Attach Writer Events            
            string strMethodName = "RegisterWriterEvents";
            try
            {
                ((TORTEZA.Writer.IWriter)m_WriterObj).OnExportSuccess -= new TORTEZA.Writer.ExportSuccess(ExportItemSuccess);
                ((TORTEZA.Writer.IWriter)m_WriterObj).OnExportSuccess += new TORTEZA.Writer.ExportSuccess(ExportItemSuccess);

                ((TORTEZA.Writer.IWriter)m_WriterObj).OnExportFailure -= new ExportFailure(ExportItemFailure);
                ((TORTEZA.Writer.IWriter)m_WriterObj).OnExportFailure += new ExportFailure(ExportItemFailure);

                // Completion comes from the mailbox-writer interface, while success and failure
                // come from the base IWriter interface.
                m_WriterObj.OnExportCompleted -= new TORTEZA.Writer.IMailboxWriter.ExportCompleted(m_WriterObj_eve_ExportCompleted);
                m_WriterObj.OnExportCompleted += new TORTEZA.Writer.IMailboxWriter.ExportCompleted(m_WriterObj_eve_ExportCompleted);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->" + strMethodName + "() : " + ex.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void m_WriterObj_eve_ExportCompleted()
        {
            string strMethodName = "m_WriterObj_eve_ExportCompleted";
            try
            {
                // The CSV is written, the report writers closed and the time shown before the
                // status below shows the completion message, so the reports and the grid are final.
                manager.CreateExportCountCSV(manager.m_UserName, manager.m_FolderPath, manager.m_Total_Count, manager.m_Success_Count, manager.m_Fail_Count);
                // Either report writer may never have been opened, so each is closed only if
                // present.
                if (manager.m_objTextWriter != null)
                {
                    manager.m_objTextWriter.Close();
                }

                if (manager.m_objExportTextWriter != null)
                {
                    manager.m_objExportTextWriter.Close();
                }
                manager.m_IsWrittingCompleted = true;
                manager.UpdatePercentage(100);
                manager.m_objStopWatch.Stop();
                manager.UpdateTime();
                manager.UpdateStatus("Completed");
                // The completion event is set last, so a thread waiting on it sees closed report
                // files and final counts. If an earlier step throws, the remaining steps,
                // including this signal, are skipped and the exception is only logged.
                manager.m_CompletedEvent.Set();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->" + strMethodName + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// Changes the action label to "Resume" and stops the reader; the writer object itself is
        /// not called here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PauseExporting()
        {
            string strMethodName = "PauseExporting";
            try
            {
                manager.UpdateAction("Resume");
                manager.StopReader();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->" + strMethodName + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// Only MAIL failures are reported. A failed appointment or contact is ignored and is not
        /// counted anywhere.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportItemFailure(TORTEZA.Writer.ItemInfo p_objItemInfo)
        {
            string strMethodName = "ExportItemFailure";
            try
            {
                if (p_objItemInfo.Type == ItemType.MAIL)
                {
                    // Takes the same lock as ExportItemSuccess, so a failure report never
                    // interleaves with a success update raised on another thread.
                    lock (m_objItemResultLock)
                        manager.UpdateFailMailDetails(p_objItemInfo);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->" + strMethodName + "() : " + ex.Message);
            }
        }

        /// <summary>
        /// Each successful MAIL, APPOINTMENT or CONTACT raises m_Success_Count and its own counter
        /// on the reader manager, then passes the new per-type count to the matching Found method.
        /// For example, a third contact moves m_ConCount from 2 to 3 and calls ContactFound(3,
        /// null). Other item types are not counted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportItemSuccess(TORTEZA.Writer.ItemInfo p_objItemInfo)
        {
            string strMethodName = "ExportItemSuccess";
            try
            {
                // The whole check, increment and report run under one lock, so each report carries
                // the count this success produced.
                lock (m_objItemResultLock)
                {
                    if (p_objItemInfo.Type == ItemType.MAIL)
                    {
                        manager.m_Success_Count++;

                        manager.m_objReaderMAnager.iMailsCount++;
                        manager.MailFound(manager.m_objReaderMAnager.iMailsCount, null);
                    }
                    else if (p_objItemInfo.Type == ItemType.APPOINTMENT)
                    {
                        manager.m_Success_Count++;

                        manager.m_objReaderMAnager.m_CalCount++;
                        manager.CalendarFound(manager.m_objReaderMAnager.m_CalCount, null);
                    }
                    else if (p_objItemInfo.Type == ItemType.CONTACT)
                    {
                        manager.m_Success_Count++;

                        manager.m_objReaderMAnager.m_ConCount++;
                        manager.ContactFound(manager.m_objReaderMAnager.m_ConCount, null);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->" + strMethodName + "() : " + ex.Message);
            }

        }
        #endregion

        #region Load WriterDll
        /// <summary>
        /// Wraps the writer parameters in a one-element array for the factory's CreateInstance,
        /// waits for a network connection if none is found, then loads the factory from the given
        /// DLL path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal object CreateWriterObject(TORTEZA.Writer.SysWriterCommon.CreateMailboxWriterParams p_MailBoxWriterParams, string p_strDllFullPathToLoad)
        {
            object[] objParamsArray = null;
            object objWriter = null;
            try
            {
                objParamsArray = new object[1];
                objParamsArray[0] = p_MailBoxWriterParams;

                //Check for internet connectivity
                if (!Constants.InternetConnectionCheck())
                {
                    //Wait till the network is available
                    manager.WaitTillNetworkAvailable();
                }

                //get the writer object from the dll
                objWriter = LoadDllFromPathUsingReflection(p_strDllFullPathToLoad, "Office365EWSFactory", objParamsArray);

                // A result of the wrong type throws here, leaving m_WriterObj as it was and the
                // events unhooked. The raw object is still returned below.
                m_WriterObj = (TORTEZA.Writer.IMailboxWriter.ImailBoxWriter2)objWriter;

                // A null result, from a missing file, no matching factory class or a failed call,
                // is only logged.
                if (m_WriterObj != null)
                {
                    RegisterWriterEvents();
                }
                else
                {
                    m_objLogFile.Error("WriterManager->CreateWriterObject() : Writer Object null");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->CreateWriterObject() : " + ex.Message);
            }
            return objWriter;
        }

        /// <summary>
        /// Returns null for a missing file or when no type qualifies. A type qualifies when its
        /// name is exactly p_strFactoryClassName, it is a class, a base somewhere up its chain is
        /// named IWriterFactory or IMailboxWriterFactory, and its direct base is abstract.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object LoadDllFromPathUsingReflection(string p_strDLLFullPathToLoad,
        string p_strFactoryClassName, object[] p_objParams)
        {
            Assembly objLoadedDLL = null;
            string strErrorMessage = string.Empty;
            object objloadeddll = null;
            try
            {
                if (!System.IO.File.Exists(p_strDLLFullPathToLoad))
                {
                    return null;
                }
                objLoadedDLL = Assembly.LoadFrom(p_strDLLFullPathToLoad);
                // GetTypes throws ReflectionTypeLoadException when any type fails to load. That is
                // logged, and the result is null.
                Type[] objTypes = objLoadedDLL.GetTypes();
                foreach (Type objType in objTypes)
                {
                    if (objType.Name.Equals(p_strFactoryClassName))
                    {
                        if (objType.IsInterface == false && objType.IsClass)
                        {
                            if (checkBaseType(objType))
                            {
                                if (null != objType.BaseType)
                                {
                                    if (objType.BaseType.IsAbstract)
                                    {
                                        // The first qualifying type wins. process creates it with
                                        // its parameterless constructor and returns what its
                                        // CreateInstance call gives back.
                                        objloadeddll = process(objType, "CreateInstance", p_objParams);
                                        return objloadeddll;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (ReflectionTypeLoadException ex)
            {
                m_objLogFile.Error("WriterManager->LoadDllFromPathUsingReflection() : " + ex.Message);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->LoadDllFromPathUsingReflection() : " + ex.Message);
            }
            return objloadeddll;
        }

        /// <summary>
        /// Walks up the BaseType chain one level per recursive call and compares only simple names,
        /// so the namespace is ignored. These names are matched as base classes, not as implemented
        /// interfaces. For example, Factory : Mid : IMailboxWriterFactory checks Mid (no match) and
        /// then recurses on Mid, whose base matches. The walk returns false once it reaches a base
        /// named object, in any case, or a type with no base.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool checkBaseType(Type p_type)
        {
            try
            {
                if (p_type != null)
                {
                    if (p_type.BaseType != null)
                    {
                        if (p_type.BaseType.Name.ToLower().CompareTo("object") != 0)
                        {
                            if (p_type.BaseType.Name.CompareTo("IWriterFactory") == 0 ||
                                p_type.BaseType.Name.CompareTo("IMailboxWriterFactory") == 0)
                                return true;
                            return checkBaseType(p_type.BaseType);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->checkBaseType() : " + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Picks the overload of p_MethodName whose parameter types fit the runtime types of the
        /// arguments, builds the type with its public parameterless constructor and invokes the
        /// method on that new instance. A missing method or constructor, or a null argument
        /// (GetMethod rejects a null entry in the type array), is caught and logged, and null is
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private object process(Type p_Type, string p_MethodName, object[] p_ParameterForMethod)
        {
            Type[] tParam = null;
            MethodInfo methodinfo = null;
            ConstructorInfo objCon = null;
            Type curType = p_Type;
            object returnedparam = null;
            object ConstructedObj = null;
            int i = 0;

            try
            {
                // For a zero-based array, GetUpperBound(0) + 1 is its length: one argument gives
                // upper bound 0 and a type array of size 1.
                tParam = new Type[p_ParameterForMethod.GetUpperBound(0) + 1];
                foreach (object obj in p_ParameterForMethod)
                {
                    try
                    {
                        if (obj != null)
                            tParam[i] = obj.GetType();
                        i++;
                    }
                    catch (Exception ex)
                    {

                    }
                }
                methodinfo = curType.GetMethod(p_MethodName, tParam);
                objCon = curType.GetConstructor(Type.EmptyTypes);
                ConstructedObj = objCon.Invoke(null);
                returnedparam = methodinfo.Invoke(ConstructedObj, p_ParameterForMethod);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->process() : " + ex.Message);
            }
            finally
            {
                methodinfo = null;
                objCon = null;
                ConstructedObj = null;
                curType = null;
                tParam = null;
            }

            return returnedparam;
        }

        #endregion


        #region writeFolder

        /// <summary>
        /// Works on a clone, so the caller's Folder keeps its original path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool writeFolder(Folder p_objSysMessagingFolder)
        {
            bool objisFolWrite = false;

            Folder objFolderClone = new Folder();
            objFolderClone.Clone(p_objSysMessagingFolder);

            try
            {
                // The path is cleaned before the check, as it is stored cleaned.
                if (objFolderClone.m_folderPath.Contains("/")) objFolderClone.m_folderPath = objFolderClone.m_folderPath.Replace("/", "\\");
                // Quotes are removed here because RemoveInvalidCharsFromFileName leaves double
                // quotes in place. A forward slash, which that method would turn into '_', was
                // already made a backslash above. For example, "Inbox/Work" becomes "Inbox\Work".
                objFolderClone.m_folderPath = objFolderClone.m_folderPath.Replace("\"", "");
                objFolderClone.m_folderPath = RemoveInvalidCharsFromFileName(objFolderClone.m_folderPath);
                //maintain folder mapping to avoid duplicate folders
                if (!(manager.m_objAddedFolderList.Contains(objFolderClone.m_folderPath)))
                {
                    // Returns true whenever the path was new, whatever AddFolder reported. The
                    // path is recorded either way, so a repeat call returns false and does not try
                    // again. Only an exception from AddFolder skips the record and leaves the path
                    // open for a later call.
                    objisFolWrite = ((TORTEZA.Writer.IWriter)m_WriterObj).AddFolder(objFolderClone);

                    manager.m_objAddedFolderList.Add(objFolderClone.m_folderPath, objFolderClone);
                    objisFolWrite = true;
                }
                else
                {
                    //Already Present
                    objisFolWrite = false;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->writeFolder() : " + ex.Message);

                objisFolWrite = false;
            }

            return objisFolWrite;
        }

        /// <summary>
        /// Replaces each character from GetInvalidFileNameChars with '_', except backslash and
        /// double quote, so folder separators survive; for example, "Inbox\Sub*" becomes
        /// "Inbox\Sub_". A null input throws inside the loop and is returned as null after logging.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string RemoveInvalidCharsFromFileName(string filename)
        {
            string sanitisedNameAllowedSlash = filename;
            try
            {
                foreach (char c in System.IO.Path.GetInvalidFileNameChars())
                {
                    if (c.Equals('\\') || c.Equals('"'))
                    { }
                    else
                        sanitisedNameAllowedSlash = sanitisedNameAllowedSlash.Replace(c, '_');
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->RemoveInvalidCharsFromFileName() : " + ex.Message);
            }
            return sanitisedNameAllowedSlash;
        }
        #endregion

        #region WriteEntryAsOffice365

        /// <summary>
        /// Works out the item's folder path, then adds the item under the stored Folder for that
        /// path. Returns AddItem's result, and false when the create parameters are null, the path
        /// was never written by writeFolder, no writer is set, or the path contains "All Mail".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal bool WriteEntryAsOffice365(GAppsToOffice365.Classes.Common.OnWriteEmailEntry ee)
        {
            bool objRes = false;
            Folder objFolder = null;
            try
            {
                string strFolderPath = string.Empty;
                //Check for internet connectivity
                if (!Constants.InternetConnectionCheck())
                {
                    //Wait till the network is available
                    manager.WaitTillNetworkAvailable();
                }
                switch (ee.GENERIC_MESSAGE_FOR_SINGLE_ITEM.m_objIPMClassType)
                {
                    // Calendar and contact paths are used as they stand. Other item classes leave
                    // the path empty.
                    case IPMClassType.CALENDAR:
                        strFolderPath = ee.SYS_FOLDER.m_folderPath;
                        break;
                    case IPMClassType.CONTACT:
                        strFolderPath = ee.SYS_FOLDER.m_folderPath;
                        break;
                    case IPMClassType.MAIL:
                        if (manager.m_isDemoVersion)
                        {
                            GenericMessageItem gmsg = ee.CREATE_PARAMS_FOR_SINGLE_ITEM.objGenericMsgItem;
                            ee.CREATE_PARAMS_FOR_SINGLE_ITEM.objGenericMsgItem = gmsg;
                        }
                        // Mail paths get the same cleaning as writeFolder so that they match the
                        // keys stored there.
                        strFolderPath = ((Mail)(ee.GENERIC_MESSAGE_FOR_SINGLE_ITEM)).m_strFolderPath;
                        if (strFolderPath.Contains("/")) strFolderPath = strFolderPath.Replace("/", "\\");
                        strFolderPath = strFolderPath.Replace("\"", "");
                        strFolderPath = RemoveInvalidCharsFromFileName(strFolderPath);
                        break;
                }


                if (ee.CREATE_PARAMS_FOR_SINGLE_ITEM != null)
                {
                    lock (lockobj)
                    {
                        if (manager.m_objAddedFolderList.ContainsKey(strFolderPath))
                        {
                            // This is the stored Folder object, so setting its path and trimming
                            // it below change the shared entry, which is one reason the lock is
                            // held.
                            objFolder = (Folder)manager.m_objAddedFolderList[strFolderPath];
                            //PerUser Email to define destpath
                            objFolder.m_folderPath = strFolderPath;
                            // The switch is not undone afterwards, so a later item whose mailbox
                            // has no entry goes to whichever writer was set last.
                            if (m_UserNWriterObj.ContainsKey(objFolder.m_strMailboxName))
                                m_WriterObj = (TORTEZA.Writer.IMailboxWriter.ImailBoxWriter2)m_UserNWriterObj[objFolder.m_strMailboxName];

                            if (m_WriterObj != null)
                            {
                                if (objFolder.m_folderPath.EndsWith("\\"))
                                {
                                    // TrimEnd removes every trailing backslash; for example,
                                    // "Inbox\\" becomes "Inbox".
                                    objFolder.m_folderPath = objFolder.m_folderPath.TrimEnd('\\');
                                }

                                // The check is case-sensitive and matches anywhere in the path, so
                                // an item under "[Gmail]\All Mail" is skipped and false is
                                // returned.
                                if (!objFolder.m_folderPath.Contains("All Mail"))
                                {
                                    //Check for internet connectivity
                                    if (!Constants.InternetConnectionCheck())
                                    {
                                        //Wait till the network is available
                                        manager.WaitTillNetworkAvailable();
                                    }
                                    CreateParams objCreateParam = ee.CREATE_PARAMS_FOR_SINGLE_ITEM;
                                    objRes = ((TORTEZA.Writer.IWriter)m_WriterObj).AddItem(objFolder, objCreateParam);
                                }
                            }
                            else
                            {
                                m_objLogFile.Error("WriterManager->WriteEntryAsOffice365() : Office365 writer obj null,mailboxname" + objFolder.m_strMailboxName);
                            }
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->WriteEntryAsOffice365() : " + ex.Message);
            }

            return objRes;

        }

        /// <summary>
        /// Unlike RemoveInvalidCharsFromFileName, this also replaces backslashes, so "a\b" becomes
        /// "a_b". A null or empty name returns null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string removeInvalidChar(string fileName)
        {
            try
            {
                char[] invalids = System.IO.Path.GetInvalidFileNameChars();

                if (String.IsNullOrEmpty(fileName)) return null;
                foreach (char c in invalids)
                {
                    fileName = fileName.Replace(c, '_');
                }

                return fileName;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Splits the calendar file at p_Path into 1.ics, 2.ics and so on in f_DestPath, one event
        /// per file, and returns their paths in order. For a file holding two events, it writes
        /// 1.ics with the source's own header and event 1, and 2.ics with a fixed header and event
        /// 2, then stops at END:VCALENDAR.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ArrayList readICS(string p_Path, string f_DestPath)
        {

            int filenumber = 1;
            ArrayList objFilePaths = new ArrayList();

            StreamReader icsFile = null;
            StreamWriter icsWrite = null;
            string output = string.Empty;
            string temp = string.Empty;
            string temppath = string.Empty;
            try
            {
                temppath = f_DestPath + "\\" + filenumber + ".ics";
                icsFile = new StreamReader(p_Path);
                icsWrite = new StreamWriter(temppath);
                temp += icsFile.ReadLine();
                // The first chunk runs from the very start of the source, so it keeps the original
                // calendar header lines. It ends at END:VEVENT, at an empty line, or at end of
                // file. An empty source still produces 1.ics holding only the two closing lines.
                while (!string.IsNullOrEmpty(temp) && !temp.Equals("END:VEVENT"))
                {
                    try
                    {
                        output = output + temp + Environment.NewLine;
                        temp = icsFile.ReadLine();
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error("WriterManager->readICS() : " + ex.Message);
                        break;
                    }
                }
                // The END:VEVENT line stops the loop without being copied, so it is written back
                // here along with the calendar close.
                output = output + "END:VEVENT" + Environment.NewLine;
                output = output + "END:VCALENDAR" + Environment.NewLine;
                icsWrite.WriteLine(output);
                icsWrite.Flush();
                icsWrite.Close();
                output = string.Empty;

                objFilePaths.Add(temppath);
                filenumber++;

                // Each later chunk starts with the line after the previous END:VEVENT and ends
                // when the stream runs out, even without a closing calendar line.
                while (!icsFile.EndOfStream)
                {
                    try
                    {
                        output = string.Empty;
                        temppath = string.Empty;
                        temppath = f_DestPath + "\\" + filenumber + ".ics";
                        temp = string.Empty;

                        // Later files get a fixed calendar header instead of the source's header
                        // lines.
                        output = output + "BEGIN:VCALENDAR" + Environment.NewLine;
                        output = output + "VERSION:2.0" + Environment.NewLine;
                        output = output + "PRODID:-//ddaysoftware.com//NONSGML DDay.iCal 1.0//EN)" + Environment.NewLine;
                        temp += icsFile.ReadLine();
                        // The calendar's closing END:VCALENDAR line ends the split and makes no
                        // file. A null from ReadLine at end of file throws below; that is caught per
                        // chunk, before the chunk's file is made.
                        if (temp.Equals("END:VCALENDAR"))
                            break;
                        while (!temp.Equals("END:VEVENT") && !temp.Equals("END:VCALENDAR"))
                        {
                            output = output + temp + Environment.NewLine;
                            temp = icsFile.ReadLine();
                        }

                        output = output + "END:VEVENT" + Environment.NewLine;
                        output = output + "END:VCALENDAR" + Environment.NewLine;

                        icsWrite = new StreamWriter(temppath);
                        icsWrite.WriteLine(output);
                        icsWrite.Flush();
                        icsWrite.Close();

                        objFilePaths.Add(temppath);
                        filenumber++;
                    }
                    catch (Exception ex)
                    {
                        // A failed chunk is logged and the loop moves on to the next read, so the
                        // numbering continues without a gap in the returned list.
                        m_objLogFile.Error("WriterManager->readICS() : " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->readICS() : " + ex.Message);
            }
            finally
            {
                if (icsFile != null)
                {
                    icsFile.Close();
                    icsFile.Dispose();
                    icsFile = null;
                }
                if (icsWrite != null)
                {
                    icsWrite.Close();
                    icsWrite = null;
                }
            }

            return objFilePaths;
        }


        #endregion



        #region Resume
        /// <summary>
        /// Resumes whichever writer m_WriterObj holds at the moment, which may be the last per-user
        /// writer chosen. The result is discarded and failures are only logged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void ResumeExporting()
        {
            string strMethodName = "ResumeExporting";
            try
            {
                bool blnRes = false;
                blnRes = m_WriterObj.Resume();

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->" + strMethodName + "() : " + ex.Message);
            }

        }
        #endregion

        #region Stop
        /// <summary>
        /// Stops the current writer and marks the run complete, as the completion handler does, but
        /// without writing the count CSV, closing the reports or setting m_CompletedEvent. If
        /// StopMailboxWriter throws, none of the completion steps run.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void StopExporting()
        {
            string strMethodName = "StopExporting";
            try
            {
                m_WriterObj.StopMailboxWriter();
                manager.m_IsWrittingCompleted = true;
                manager.UpdatePercentage(100);
                manager.m_objStopWatch.Stop();
                manager.UpdateStatus("Completed");
                manager.UpdateTime();

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("WriterManager->" + strMethodName + "() : " + ex.Message);
            }
        }
        #endregion

    }
}
