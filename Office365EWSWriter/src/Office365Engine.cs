/*
 * Writes converted messaging items into an Office 365 mailbox over Exchange Web Services and keeps
 * a file-backed queue of items to replay later. Authenticate builds an ExchangeService for the
 * requested schema version, finds its URL by autodiscover and binds the mailbox root to prove the
 * connection works. The caller then passes that service into AddFolder, which creates or finds
 * target folders, and into addItem, which picks a Convert method by the item's runtime type and
 * saves the result into a folder id. SeriliazeFailedObject appends items to a binary file and
 * counts them in m_noOfSerItem; DeSerializeObjects later reads that many back and raises
 * eve_ExportDeserialisedObj for each, until StopExportProcess sets the stop flag. Errors are
 * logged to the shared static logger and reported as null or false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Logger;
using System.IO;
using TORTEZA.Writer;
using System.Windows.Forms;
using System.Threading;
using System.Linq.Expressions;
using Microsoft.Exchange.WebServices.Data;
using Microsoft.Exchange.WebServices.Autodiscover;
using System.Net.Security;//to check ssl version 
using System.Net;
using System.Security.Cryptography.X509Certificates;
using TORTEZA.SysMessagingItems;
using Microsoft.Exchange;

using Office365EWSWriter;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Folder = Microsoft.Exchange.WebServices.Data.Folder;

namespace Office365EWSWriter
{
    /// <summary>
    /// Holds no ExchangeService of its own: every EWS call uses the service the caller passes in,
    /// and the instance fields only track the serialize and deserialize queue and its stop and
    /// pause flags.
    /// </summary>
    public class Office365Engine
    {
        /// <summary>
        /// for loggic
        /// </summary>
       public static ExceptionLogger m_objLogFile=new ExceptionLogger("");
        
       private List<Item> m_ObjArrOfItems = new List<Item>();

        public Microsoft.Exchange.WebServices.Data.FolderId m_CurrentFolderID = null;
        /// <summary>
        /// it is used to hold export status , true means export is in paused state and false export is in progress on other state
        /// </summary>
        public bool m_IsPaused = false;

        /// <summary>
        /// Delegate event to be thrown in case of serialize and deserialize object
        /// </summary>
        /// <param name="p_objSerializeParams"></param>
        public delegate void ExportDeserialisedObj(SerializeParams p_objSerializeParams);
        /// <summary>
        /// Raised by DeSerializeObjects once per object read back from the queue file; with no
        /// subscriber the objects are still read, just not handed on, and the file is deleted
        /// afterwards all the same.
        /// </summary>
        public event ExportDeserialisedObj eve_ExportDeserialisedObj;

        
        /// <summary>
        /// Set to true after a successful write in SeriliazeFailedObject; nothing in this class
        /// clears it.
        /// </summary>
        private bool m_isItemSerialised=false;
        
		/// <summary>
		/// Set to true just before eve_ExportDeserialisedObj is raised, so it stays false when no
		/// object was handed to a subscriber.
		/// </summary>
		internal bool m_isItemDeSerialised = false;

		/// <summary>
		/// Number of objects appended to the queue file by SeriliazeFailedObject;
		/// DeSerializeObjects uses it as the count of objects to read, so it has to match what the
		/// file holds.
		/// </summary>
		internal int m_noOfSerItem = 0;

		/// <summary>
		/// DeSerializeObjects tests this before reading each object; StopExportProcess sets it and
		/// nothing here resets it, so once set, later deserialize calls read nothing before
		/// deleting their file.
		/// </summary>
		internal bool isExportStopped=false;

        /// <summary>
        /// Holds the most recently deserialized object; each read in DeSerializeObjects replaces it
        /// before the event is raised with it.
        /// </summary>
        internal SerializeParams m_objSerializeParams = new SerializeParams();

        /// <summary>
        /// method to authenticate O365 via EWS.
        /// </summary>
        internal ExchangeService Authenticate(string p_office365UserId, string p_office365UserPassword, ExchangeVersion p_serverVersion)
        {
            // Returns a working service only when the version is one of the six listed cases,
            // autodiscover finds a URL and the root folder can be bound; any exception on the way,
            // including a refused redirect, gives null. A version outside the switch also gives
            // null, while an empty user id or password returns a service object with no
            // credentials and no URL.
            ExchangeService aService = null;
            try
            {
                // ServicePointManager is process-wide, so this callback governs certificate checks
                // for every HTTPS request the process makes from now on, not only those of this
                // service.
                System.Net.ServicePointManager.ServerCertificateValidationCallback =
                    new System.Net.Security.RemoteCertificateValidationCallback(RemoteCertificateValidationCallback);
                #region switch case for exchange versions
                // Each case passes the same version through to the constructor; any other
                // ExchangeVersion leaves aService null, which skips the connection block below and
                // makes the method return null.
                switch (p_serverVersion)
                {
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2007_SP1:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2007_SP1);
                        break;
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010);
                        break;
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP1:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP1);
                        break;
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP2:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP2);
                        break;
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013);
                        break;
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013_SP1:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013_SP1);
                        break;
                }//end of switch case for exchange version
                #endregion switch case for exchange version


                //create exchange connection
                if (aService != null && !String.IsNullOrEmpty(p_office365UserId) && 
                    !String.IsNullOrEmpty(p_office365UserPassword))
                {
                    aService.TraceEnabled = false;
                    // With SCP lookup off, autodiscover does not query Active Directory for
                    // service connection points before trying its address-based endpoints.
                    aService.EnableScpLookup = false;
                    // Credentials are set before AutodiscoverUrl because the discovery requests
                    // authenticate with them.
                    aService.Credentials = new Microsoft.Exchange.WebServices.Data.WebCredentials(p_office365UserId,
                            p_office365UserPassword);
                    // Autodiscover derives the EWS URL from the login address; each redirect it
                    // meets is followed only if RedirectionUrlValidationCallback returns true,
                    // otherwise the call throws and one of the catches below returns null.
                    aService.AutodiscoverUrl(p_office365UserId, RedirectionUrlValidationCallback);

                    // aService cannot be null here; the Url check confirms that discovery produced
                    // an endpoint before the connection is tested.
                    if (aService != null && aService.Url != null)
                    {

                        HttpWebRequest httpWebRequest = WebRequest.Create(aService.Url) as
                             HttpWebRequest;
                        if (httpWebRequest != null)
                        {
                            httpWebRequest.KeepAlive = false;
                            httpWebRequest.SendChunked = true;
                            httpWebRequest.ReadWriteTimeout = Int32.MaxValue;
                            httpWebRequest.Timeout = Int32.MaxValue;
                            // aService.Timeout is set inside this check, so it only changes when
                            // WebRequest.Create yields an HttpWebRequest for the discovered URL;
                            // the value is in milliseconds, and Int32.MaxValue is about 24.8 days.
                            aService.Timeout = Int32.MaxValue;
                            aService.TraceEnabled = false;
                        }
                        //trying to get root folder for conforming the EWS has created or not
                        Folder.Bind(aService, WellKnownFolderName.MsgFolderRoot);
                    }
                }

            }
            catch (AutodiscoverLocalException e)
            {
                // The exception is not logged; a failed discovery and a failed root bind both
                // reach the caller only as a null service.
                return null;//return back if authentication got failed
            }
            catch (System.Exception unknow)
            {
                // Any other failure, including the root bind throwing for bad credentials, is also
                // swallowed and reported as null.
                return null;//return back if authentication got failed
            }
            return aService;
        }

        /// <summary>
        /// overload method for authenticate in case of impersonation
        /// </summary>
        internal ExchangeService Authenticate(string p_office365UserId, string p_office365UserPassword, ExchangeVersion p_serverVersion, string p_ImpersonatedUserID)
        {
            // Follows the same steps as the three-argument overload and adds impersonation: the
            // login account supplies the credentials while requests are made for
            // p_ImpersonatedUserID, read as an SMTP address.
            ExchangeService aService = null;
            try
            {
                System.Net.ServicePointManager.ServerCertificateValidationCallback =
                    new System.Net.Security.RemoteCertificateValidationCallback(RemoteCertificateValidationCallback);
                #region switch case for exchange versions
                switch (p_serverVersion)
                {
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2007_SP1:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2007_SP1);
                        break;
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010);
                        break;
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP1:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP1);
                        break;
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP2:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2010_SP2);
                        break;
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013);
                        break;
                    case Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013_SP1:
                        aService = new ExchangeService
                        (Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013_SP1);
                        break;
                }//end of switch case for exchange version
                #endregion switch case for exchange version


                //create exchange connection
                if (aService != null && !String.IsNullOrEmpty(p_office365UserId) &&
                    !String.IsNullOrEmpty(p_office365UserPassword))
                {
                    aService.TraceEnabled = false;
                    aService.EnableScpLookup = false;
                    aService.Credentials = new Microsoft.Exchange.WebServices.Data.WebCredentials(p_office365UserId,
                            p_office365UserPassword);
                    // Discovery runs twice: first for the login address, then, once impersonation
                    // is set, for the impersonated address, whose result replaces Url; both must
                    // succeed or the catch returns null.
                    aService.AutodiscoverUrl(p_office365UserId, RedirectionUrlValidationCallback);
                    // ConnectingIdType.SmtpAddress tells EWS to read p_ImpersonatedUserID as an
                    // email address rather than a principal name or SID.
                    ImpersonatedUserId userId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, p_ImpersonatedUserID);
                    aService.ImpersonatedUserId = userId;
                    // ImpersonatedUserId is set before this call, so every request made on
                    // aService after it, including the root bind below, carries the impersonation
                    // header.
                    aService.AutodiscoverUrl(p_ImpersonatedUserID, RedirectionUrlValidationCallback);
                    if(aService != null && aService.Url != null)
                    {
                        HttpWebRequest httpWebRequest = WebRequest.Create(aService.Url) as
                            HttpWebRequest;
                        if (httpWebRequest != null)
                        {
                            httpWebRequest.KeepAlive = false;
                            httpWebRequest.SendChunked = true;
                            httpWebRequest.ReadWriteTimeout = Int32.MaxValue;
                            httpWebRequest.Timeout = Int32.MaxValue;
                            // Same timeout as the other overload, in milliseconds and only when
                            // the request object is an HttpWebRequest.
                            aService.Timeout = Int32.MaxValue;
                            aService.TraceEnabled = false;
                        }
                        //trying to get root folder for conforming the EWS has created or not
                        Folder.Bind(aService, WellKnownFolderName.MsgFolderRoot);
                    }

                    
                    
                }

            }
            catch (AutodiscoverLocalException e)
            {
                // As in the other overload, the failure is not logged and only null reaches the
                // caller.
                return null;//return back if authentication got failed
            }
            catch (System.Exception unknow)
            {
                // A failed impersonated discovery or a root bind refused for the impersonated
                // mailbox ends here with null.
                return null;//return back if authentication got failed
            }
            return aService;
        }
        /// <summary>
        /// For adding the EWS Item to O365 mailbox
        /// </summary>
        internal bool addItem(FolderId f_tempFolderID, GenericMessageItem f_genMsgItem, ref ItemInfo f_itemInfo, ExchangeService p_ObjExchangeService)
        {
            //NOTE: To add o365 item need to pass ExchangeServce Object ,not to consume deafult one
            bool _isMiailItemSave = false;
            // Returns true only when the mail, contact, appointment, task or contact group branch
            // saved the item; journal, note and unrecognised types return false. f_itemInfo is
            // passed by ref: it gets its Type as soon as a branch is taken, even if the save later
            // fails, and its Subject and FolderPath once conversion yields an item.
            string step = "addItem";
            string strItemType = "";
            // One local per item kind; only the one for the matched branch is filled.
            EmailMessage aEmailMessage = null;
            Contact aConatct = null;
            Appointment aAppointment = null;
            Task aTask = null;
            ContactGroup aContactGroup = null;
            MeetingMessage aMeetingMessage = null;
            try
            {
                
                // With a null item, service or folder id nothing is converted and false is
                // returned with f_itemInfo untouched.
                if (f_genMsgItem != null && p_ObjExchangeService != null && f_tempFolderID != null)
                {
                    // The switch matches the exact runtime type name in upper case, for example
                    // TORTEZA.SysMessagingItems.Mail becomes TORTEZA.SYSMESSAGINGITEMS.MAIL; a
                    // derived type has a different name and falls to the default branch.
                    strItemType = f_genMsgItem.GetType().ToString().ToUpperInvariant();
                    switch (strItemType)
                    {
                        case ("TORTEZA.SYSMESSAGINGITEMS.MAIL"):

                            // The as cast cannot give null here because the runtime type name
                            // already matched Mail.
                            Mail aMail = f_genMsgItem as Mail;
                            p_ObjExchangeService.TraceEnabled = false;
                            // The converters create their item before their own try block and
                            // return it even after logging an error, so the null checks that
                            // follow normally pass; a conversion error shows up only in the log.
                            aEmailMessage = ConvertGenericEmailToEWSEmail(aMail, p_ObjExchangeService);
                            f_itemInfo.Type = ItemType.MAIL;
                            if (aEmailMessage != null)
                            {
                                f_itemInfo.Subject = aMail.Subject;
                                f_itemInfo.FolderPath = aMail.m_strFolderPath;
                                // SaveMail retries on its own; true means the server stored the
                                // item, or that the store already holds it as a meeting request.
                                _isMiailItemSave = SaveMail(aEmailMessage, f_tempFolderID);
                                if (_isMiailItemSave == true)//NOTE  for deleteing the files after adding Properly
                                {
                                    try
                                    {
                                        // The EML source is removed only after a successful save,
                                        // so a failed mail keeps its file; a failed delete is
                                        // logged and does not change the true result.
                                        File.Delete(aMail.m_strEMLFilePath);
                                    }
                                    catch (Exception ex)
                                    {
                                        m_objLogFile.LogError("Office365Engine", step + ":EMLPATH: ", ex);
                                    }
                                }
                            }
                            break;
                           
                        case ("TORTEZA.SYSMESSAGINGITEMS.CONTACTITEM"):

                            ContactItem aContactItem = f_genMsgItem as ContactItem;
                            // Unlike mail, a contact is saved directly with no retries; a Save
                            // that throws jumps to the outer catch and the method returns false.
                            aConatct = ConvertContactToEWSContact(aContactItem, p_ObjExchangeService);
                            f_itemInfo.Type = ItemType.CONTACT;
                            if (aConatct != null)
                            {
                                f_itemInfo.Subject = aContactItem.Subject;
                                f_itemInfo.FolderPath = aContactItem.FolderPath;
                                aConatct.Save(f_tempFolderID);
                                _isMiailItemSave = true;
                            }
                           
                            break;
                        case ("TORTEZA.SYSMESSAGINGITEMS.APPOINTMENTITEM"):

                            AppointmentItem aAppointmentItem = f_genMsgItem as AppointmentItem;
                            // Tracing is switched off on the caller's service object, so the
                            // setting stays for every later call that uses the same service.
                            p_ObjExchangeService.TraceFlags = TraceFlags.None;
                            p_ObjExchangeService.TraceEnabled = false;
                            aAppointment = ConvertCalendarTOEWSCalendar(aAppointmentItem, p_ObjExchangeService);
                            f_itemInfo.Type = ItemType.APPOINTMENT;
                            if (aAppointment != null)
                            {
                                f_itemInfo.Subject = aAppointmentItem.Subject;
                                f_itemInfo.FolderPath = aAppointmentItem.FolderPath;
                                // SendToNone stores the appointment without sending meeting
                                // requests to its attendees.
                                aAppointment.Save(f_tempFolderID, SendInvitationsMode.SendToNone);
                                _isMiailItemSave = true;
                                // The ICS file is deleted only after a confirmed save, so a failed
                                // save keeps it.
                                try
                                {
                                    if (!string.IsNullOrEmpty(aAppointmentItem.ICSPath))
                                        File.Delete(aAppointmentItem.ICSPath);
                                }
                                catch (Exception)
                                {
                                }
                            }
                           
                            break;
                        case ("TORTEZA.SYSMESSAGINGITEMS.TASKITEM"):
                            TaskItem aTaskItem = f_genMsgItem as TaskItem;
                            // The converter already copies DateCompleted into the task before this
                            // first save.
                            aTask = ConvertTaskToEWSTask(aTaskItem, p_ObjExchangeService);
                            f_itemInfo.Type = ItemType.TASK;
                            if (aTask != null)
                            {
                                f_itemInfo.Subject = aTaskItem.Subject;
                                f_itemInfo.FolderPath = aTaskItem.FolderPath;
                                aTask.Save(f_tempFolderID);
                                // The completion date is written again after the first save and
                                // sent as an update with auto-resolve, so a task with
                                // DateCompleted takes two server round trips.
                                if (aTaskItem.DateCompleted > DateTime.MinValue)
                                {
                                    aTask.CompleteDate = aTaskItem.DateCompleted;
                                    aTask.Update(ConflictResolutionMode.AutoResolve);
                                }
                                _isMiailItemSave = true;
                            }
                            break;
                        // Journal and note items are recognised but not written, so they return
                        // false like unknown types.
                        case ("TORTEZA.SYSMESSAGINGITEMS.JOURNALITEM"):
                            break;
                        case ("TORTEZA.SYSMESSAGINGITEMS.DISTLISTITEM"):
                            DistListItem aDistListItem = f_genMsgItem as DistListItem;
                            aContactGroup = ConvertDistListToEWSContactGroup(aDistListItem, p_ObjExchangeService);
                            f_itemInfo.Type = ItemType.CONTACTGRP;
                            if (aContactGroup != null)//dont use contactgroup.subject because folderpath+subject
                            {
                                f_itemInfo.Subject = f_itemInfo + aContactGroup.DisplayName;
                                f_itemInfo.FolderPath = aDistListItem.FolderPath;
                                // Saved with no retries; a failure goes to the outer catch and the
                                // result stays false.
                                aContactGroup.Save(f_tempFolderID);
                                _isMiailItemSave = true;

                            }
                            break;
                        case ("TORTEZA.SYSMESSAGINGITEMS.NOTEITEM"):
                            break;

                        // Any other type name is ignored and returns false.
                        default:
                            break;
                    }//end of switch case for EWSItem

                }//end of if fof checking f_tem is null or not
            }
            catch (System.Exception ex)
            {

                // The flag keeps the value it had when the exception was thrown; a task whose
                // completion update fails after its first save therefore reports false.
                m_objLogFile.LogError("Office365Engine", step, ex);

            }
            return _isMiailItemSave;
        }//end of method for addItem

        #region EWS method to save Mail
        /// <summary>
        ///this method is used to save the Mail Item in Office365
        /// </summary>
        /// if any thing is Not available false will be the response
        private bool SaveMail(EmailMessage p_objEWSMailItem, FolderId p_objFoderID)
        {
            // Tries Save up to three times and stops at the first success. After a server-busy
            // error, any other local error or any other exception it logs and sleeps 180000 ms,
            // three minutes, before looping, including after the third try; so three failures
            // block the thread about nine minutes and return false.
            string step = "SaveMail";
            bool _blnResponse = false;
            try
            {
                if (p_objEWSMailItem != null && p_objFoderID != null)
                {
					// i runs 1, 2, 3 and is written into the log for generic errors to show which
					// attempt failed.
					for (int i = 1; i <= 3; i++)
					{
						try
						{
								// Once _blnResponse is true, including through the meeting-request
								// case below, which does not break, the remaining iterations skip
								// Save and the loop ends without another server call.
								if (_blnResponse == false)
								{
									p_objEWSMailItem.Save(p_objFoderID);
									_blnResponse = true;
									break;
								}
						}
						catch (ServerBusyException eServerBusy)
						{
							m_objLogFile.LogError("Office365Engine", step, eServerBusy);
							// Waits three minutes after the server reports it is busy before the
							// next attempt; the calling thread is blocked for that time.
							System.Threading.Thread.Sleep(180000);
						}
						catch (ServiceLocalException ex)
						{
							// A ServiceLocalException whose message reports a stored
							// MeetingRequest against a local Message is counted as success, so the
							// item is neither retried nor reported as failed; the match depends on
							// that exact English message text.
							if (ex.Message.Contains("The type of the object in the store (MeetingRequest) does not match that of the local object (Message)"))
							{
								_blnResponse = true;
							}
							else
							{
								m_objLogFile.LogError("Office365Engine", step, ex);
								// Every other local error is retried after the same three-minute
								// wait.
								System.Threading.Thread.Sleep(180000);
							}
						}
						catch (Exception ex)
						{
							m_objLogFile.LogError("Office365Engine", step, ex + " : " + i);
							System.Threading.Thread.Sleep(180000);
						}
                    }
                }
            }
            catch (Exception Unknown)
            {
                // Reached only if something outside the retry loop throws; the result then stays
                // false.
                m_objLogFile.LogError("Office365Engine", step, Unknown);
            }
            finally
            {
                // Clearing the parameter only affects this method's copy of the reference; the
                // caller's message object is unchanged.
                p_objEWSMailItem = null;
            }
            return _blnResponse;
        }//end of method for SaveMail
 #endregion EWS method to save Mail

        #region Folder methods

        /// <summary>
        /// Method to get whole folder path in connection
        /// </summary>
        /// <returns>MBX\\folder\\subfolder\\subfolder2\\""</returns>
        internal Folder AddFolder(TORTEZA.SysMessagingItems.Folder p_objFolder, ExchangeService p_objExchangeService)
        {
            // Walks p_objFolder.m_folderPath one backslash-separated segment at a time from the
            // mailbox root, creating each segment under the one before, and returns the folder for
            // the last segment handled. For example Archive\Projects\Q1 gives three segments, each
            // new folder becoming the parent of the next. An empty path, a failed root bind or a
            // null p_objFolder returns null.
            string strMethodName = "AddFolder";
            string[] _FolderList;
            char[] _arrDelimiters = { '\\' };
            Folder _objFolder=null,objFolderParent;
            try
            {
                if (!String.IsNullOrEmpty(p_objFolder.m_folderPath))
                {
                    // RemoveEmptyEntries drops the empty pieces from doubled, leading or trailing
                    // separators, so \A\\B\ gives just A and B.
                    _FolderList = p_objFolder.m_folderPath.Split(_arrDelimiters, StringSplitOptions.RemoveEmptyEntries);
                    // Binding the root first means a failed connection throws here into the outer
                    // catch before any folder is created.
                    objFolderParent = Folder.Bind(p_objExchangeService, WellKnownFolderName.MsgFolderRoot);
                    if (_FolderList != null)
                    {
                        for (int intIndex = 0; intIndex < _FolderList.Length; intIndex++)
                        {
                            String strFolderName = _FolderList[intIndex];
                            try//NOTE folders are created as Message class so need to check for others
                            {
                                if (!String.IsNullOrEmpty(strFolderName))
                                {
                                    _objFolder = new Folder(p_objExchangeService);
                                    // The ToString text of m_FolderType, such as APPOINTMENT or
                                    // TASK, is mapped by GetFolderType to an IPF class; the same
                                    // class is given to every segment of the path, intermediate
                                    // ones included.
                                    if (!string.IsNullOrEmpty(p_objFolder.m_FolderType.ToString()))
                                    {
                                        _objFolder.FolderClass = GetFolderType(p_objFolder.m_FolderType.ToString());
                                    }

                                    _objFolder.DisplayName = strFolderName;
                                    // Save creates the folder under the current parent; if the
                                    // server rejects it, for example because the name is taken,
                                    // the catch below looks the existing folder up instead.
                                    _objFolder.Save(objFolderParent.Id);
                                    // The new folder becomes the parent for the next segment.
                                    objFolderParent = _objFolder;
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // ContainsSubstring also matches longer names, so the results are
                                // filtered again below by a case-insensitive exact comparison.
                                List<SearchFilter> searchCollection = new List<SearchFilter>();
                                searchCollection.Add(new SearchFilter.ContainsSubstring(FolderSchema.DisplayName, strFolderName));
                                SearchFilter.SearchFilterCollection searchFilter = new SearchFilter.SearchFilterCollection(LogicalOperator.Or, searchCollection.ToArray());

                                // FolderView(10) fetches at most ten matches. An exception from
                                // this search leaves the inner catch and is caught by the outer
                                // one, which ends the walk and returns _objFolder as it stands.
                                FindFoldersResults folders = p_objExchangeService.FindFolders(objFolderParent.Id, searchFilter, new FolderView(10));

                                if (folders != null)
                                {
                                    foreach (Folder item in folders)
                                    {
                                        try
                                        {
                                            // ToUpper makes Inbox and INBOX the same folder; the
                                            // match becomes both the result and the parent for the
                                            // next segment, and a result whose name cannot be read
                                            // is skipped silently.
                                            if (item.DisplayName.ToUpper() == _FolderList[intIndex].ToUpper())
                                            {
                                                _objFolder = item;
                                                objFolderParent = item;
                                                break;
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }//end of foreach loop for getting available subfolders
                                }
                            }
                            
                        }//end of For loop for finding rest of the folders
                    }
                }

            }
            catch (Exception par)
            {
                // Logs and ends the walk; the folders created so far stay in the mailbox.
                m_objLogFile.LogError("Office365Engine", strMethodName, par);
            }
            return _objFolder;
        }
		//end of method 

        /// <summary>
        /// overload method with desired parent folder
        /// </summary>
        internal Folder AddFolder(FolderId p_ParentFolderID, string p_FolderName, string p_FolderClass, ExchangeService p_objExchangeService)
        {
            // Creates one folder named p_FolderName directly under p_ParentFolderID, typed by
            // p_FolderClass, and when creation throws falls back to finding an existing child with
            // the same name, ignoring case. An empty name returns null without any server call.
            string strMethodName = "AddFolder";
            Folder _objFolder = null;
            try
            {
                if (!string.IsNullOrEmpty(p_FolderName))
                {
                    // APPOINTMENT, CONTACT, CONTACTGROUP and TASK pick the typed folder classes;
                    // anything else becomes a plain folder with class IPF.Note. The match is
                    // case-sensitive, so task in lower case also gets IPF.Note.
                    switch (p_FolderClass)
                    {
                        case "APPOINTMENT":
                            _objFolder = new CalendarFolder(p_objExchangeService);
                            break;
                        case "CONTACT":
                        case "CONTACTGROUP":
                            _objFolder = new ContactsFolder(p_objExchangeService);
                            break;
                        case "TASK":
                            _objFolder = new TasksFolder(p_objExchangeService);
                            break;
                        default:
                            _objFolder = new Folder(p_objExchangeService);
                            _objFolder.FolderClass = "IPF.Note";
                            break;
                    }

                    _objFolder.DisplayName = p_FolderName;
                    // A save that throws, for example because the name already exists under this
                    // parent, moves to the lookup in the catch.
                    _objFolder.Save(p_ParentFolderID);
                }
            }
            catch (Exception esx)
            {
                // The lookup runs inside the catch without its own try, so an exception from
                // FindFolders here is not caught and reaches the caller.
                List<SearchFilter> searchCollection = new List<SearchFilter>();
                searchCollection.Add(new SearchFilter.ContainsSubstring(FolderSchema.DisplayName, p_FolderName));
                SearchFilter.SearchFilterCollection searchFilter = new SearchFilter.SearchFilterCollection(LogicalOperator.Or, searchCollection.ToArray());

                FindFoldersResults folders = p_objExchangeService.FindFolders(p_ParentFolderID, searchFilter, new FolderView(10));

                if (folders != null)
                {
                    foreach (Folder item in folders)
                    {
                        try
                        {
                            // A folder with a matching name is returned even if its class differs
                            // from p_FolderClass.
                            if (item.DisplayName.ToUpper() == p_FolderName.ToUpper())
                            {
                                _objFolder = item;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            // The original creation error is logged only when comparing a result
                            // throws; a successful lookup or a miss is not logged.
                            m_objLogFile.LogError("Office365Engine", strMethodName, esx);
                        }
                    }//end of foreach loop for getting available subfolders
                }
            }
            // Null when the name was empty or neither creation nor lookup produced a folder.
            return _objFolder;
        }

        /// <summary>
        /// overload method with desired parent folder is null
        /// </summary>
        internal Folder AddFolder(string p_FolderName,  string p_FolderClass, ExchangeService p_objExchangeService)
        {
            // Same as the parent-id overload but always under the mailbox root, which it binds
            // itself, so the folder is created at the top level of the mailbox tree.
            string strMethodName = "AddFolder";
            Folder _objFolder = null;
            Folder objFolderRoot = null;
            try
            {
                // The root is bound before the name check, so a failed bind leaves objFolderRoot
                // null and the catch below returns null without searching it.
                objFolderRoot = Folder.Bind(p_objExchangeService, WellKnownFolderName.MsgFolderRoot);
                if (!string.IsNullOrEmpty(p_FolderName))
                {
                    // Same class choice as the other overload: typed folders for appointment,
                    // contact and task, IPF.Note for everything else.
                    switch (p_FolderClass)
                    {
                        case "APPOINTMENT":
                            _objFolder = new CalendarFolder(p_objExchangeService);
                            break;
                        case "CONTACT":
                        case "CONTACTGROUP":
                            _objFolder = new ContactsFolder(p_objExchangeService);
                            break;
                        case "TASK":
                            _objFolder = new TasksFolder(p_objExchangeService);
                            break;
                        default:
                            _objFolder = new Folder(p_objExchangeService);
                            _objFolder.FolderClass = "IPF.Note";
                            break;
                    }

                    _objFolder.DisplayName = p_FolderName;
                    _objFolder.Save(objFolderRoot.Id);
                }
            }
            catch (Exception esx)
            {
                if (null == objFolderRoot)
                    return _objFolder;
                List<SearchFilter> searchCollection = new List<SearchFilter>();
                searchCollection.Add(new SearchFilter.ContainsSubstring(FolderSchema.DisplayName, p_FolderName));
                SearchFilter.SearchFilterCollection searchFilter = new SearchFilter.SearchFilterCollection(LogicalOperator.Or, searchCollection.ToArray());

                // As in the parent-id overload, an exception from this search propagates to the
                // caller.
                FindFoldersResults folders = p_objExchangeService.FindFolders(objFolderRoot.Id, searchFilter, new FolderView(10));

                if (folders != null)
                {
                    foreach (Folder item in folders)
                    {
                        try
                        {
                            if (item.DisplayName.ToUpper() == p_FolderName.ToUpper())
                            {
                                _objFolder = item;
                                break;
                            }
                        }
                        catch (Exception)
                        {
                            // As in the parent-id overload, the creation error is logged only when
                            // comparing a result throws.
                            m_objLogFile.LogError("Office365Engine", strMethodName, esx);
                        }
                    }//end of foreach loop for getting available subfolders
                }
            }
            return _objFolder;
        }
        #endregion FOLDER METHODS
        
        #region To EWS conversion methods

        #region convert GenericEmail to EWS
        /// <summary>
        /// converting generic to ews
        /// </summary>
        /// <returns>EmailMessage</returns>
        internal EmailMessage ConvertGenericEmailToEWSEmail(Mail p_tempMail, ExchangeService p_objExchangeService)
        {
            // Builds an unsaved EmailMessage on the caller's service. When the mail's EML file
            // exists its whole content becomes the message's MIME content; otherwise headers,
            // recipients, body and attachments are copied field by field. In both cases
            // importance, sensitivity, read state, dates and flags are then set on top. A null
            // mail gives an empty message, and on error the message is returned as far as it was
            // filled.
            EmailMessage aEmailMessage = new EmailMessage(p_objExchangeService);//NOTE make sure dont use a service DLL 
            // Recipient lists are split on semicolons only; commas inside a recipient string stay
            // part of it.
            char[] trimChars = new char[] { ';' };
            string _strMessageBody = "";
            try
            {
                if (p_tempMail != null)
                {
                    // A missing or empty path makes File.Exists false, so such mails take the
                    // field-by-field branch.
                    if (File.Exists(p_tempMail.m_strEMLFilePath))
                    {
                        #region to set he MIM Properties
                        //for reserving all the Properties like Original SentTime etc for message
                        FileInfo aFileInfo = new FileInfo(p_tempMail.m_strEMLFilePath);
                        // The buffer is sized to the whole file, so the EML must fit in one byte
                        // array.
                        Byte[] bytes = new Byte[aFileInfo.Length];

                        //NOTE make sure svay the file as "UTF-8"
                        using (FileStream fileStreams = new FileStream(p_tempMail.m_strEMLFilePath, FileMode.Open))
                        {
                            fileStreams.Read(bytes, 0, bytes.Length);
                        }
                        // The label passed to MimeContent is UTF8 whatever the EML declares; the
                        // bytes themselves are passed on unchanged.
                        aEmailMessage.MimeContent = new MimeContent("UTF8", bytes); //for MIMEContent

                        #endregion to set the MIME Properties
                    }
                    else
                    {

                        #region to set the MAIL Properties
                        // Logged as an error even though the mail is still converted from its
                        // fields.
                        m_objLogFile.LogError("Office365Engine", "ConvertGenericEmailToEWSEmail", "EML Not Exist");
                        if (p_tempMail.SenderEmailAddress != null && p_tempMail.SenderEmailAddress!= "")
                        {
                            aEmailMessage.Sender = p_tempMail.SenderEmailAddress;
                            
                        }
                        if (!string.IsNullOrEmpty(p_tempMail.To))
                        {
                            if (p_tempMail.To.Contains(";"))
                            {
                                // For example To one;two; gives two recipients, the trailing empty
                                // entry being dropped; pieces are not trimmed, so one; two keeps
                                // the leading space of the second.
                                string[] TOArray = p_tempMail.To.Split(trimChars, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string _tempTO in TOArray)
                                {
                                    aEmailMessage.ToRecipients.Add(_tempTO);
                                }
                            }
                            else
                                aEmailMessage.ToRecipients.Add(p_tempMail.To);
                        }
                        if (!string.IsNullOrEmpty(p_tempMail.CC))
                        {
                            if (p_tempMail.CC.Contains(";"))
                            {
                                // Cc follows the same rule as To: semicolon-separated, empty
                                // pieces dropped, no trimming.
                                string[] CCarray = p_tempMail.CC.Split(trimChars, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string CCemailid in CCarray)
                                {
                                    aEmailMessage.CcRecipients.Add(CCemailid);
                                }
                            }
                            else
                                aEmailMessage.CcRecipients.Add(p_tempMail.CC);
                        }
                        if (!string.IsNullOrEmpty(p_tempMail.BCC))
                        {
                            if (p_tempMail.BCC.Contains(";"))
                            {
                                // Bcc follows the same rule as To and Cc.
                                string[] BCCarray = p_tempMail.BCC.Split(trimChars, StringSplitOptions.RemoveEmptyEntries);
                                foreach (string BCCemailid in BCCarray)
                                {
                                    aEmailMessage.BccRecipients.Add(BCCemailid);
                                }
                            }
                            else
                                aEmailMessage.BccRecipients.Add(p_tempMail.BCC);
                        }
                        if (!string.IsNullOrEmpty(p_tempMail.Subject))
                        {
                            aEmailMessage.Subject = p_tempMail.Subject;
                        }

                        if (!string.IsNullOrEmpty(p_tempMail.SenderName))  //sender display name
                        {
                            // From gets a new EmailAddress that carries only the sender's display
                            // name.
                            aEmailMessage.From = new EmailAddress();
                            aEmailMessage.From.Name = p_tempMail.SenderName;
                        }
                        if (!string.IsNullOrEmpty(p_tempMail.Categories))
                        {
                            #region Categories
                            // Categories may be separated by commas or semicolons and are trimmed;
                            // for example Red, Blue;; gives Red and Blue, with the blank pieces
                            // skipped.
                            char[] trimChar = new char[] { ',', ';' };
                            string[] _categories = p_tempMail.Categories.Split(trimChar, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string _tempString in _categories)
                            {
                                string aCategory = _tempString.Trim();
                                if (aCategory != "")
                                {
                                    aEmailMessage.Categories.Add(aCategory);
                                }
                            }
                            #endregion Categories
                        }

                        // Body sources are tried in this order: raw HTML bytes, HTML text, RTF,
                        // then plain text; only the first one present is used.
                        if (p_tempMail.ByteArrHtmlBody != null)
                        {
                            if (p_tempMail.ByteArrHtmlBody != null)
                            {
                                //NOTE structure for charset=utf-8>\\
                                Byte[] HTMLBodyInByte1 = p_tempMail.ByteArrHtmlBody;
                                // A positive InternetCodepage picks the decoder, for example 1252;
                                // zero or negative falls back to Encoding.Default, the system's
                                // default code page. An unknown code page throws into the method's
                                // catch and the message keeps no body.
                                if (p_tempMail.InternetCodepage > 0)
                                    _strMessageBody = System.Text.Encoding.GetEncoding(p_tempMail.InternetCodepage).GetString(HTMLBodyInByte1);
                                else
                                    _strMessageBody = System.Text.Encoding.Default.GetString(HTMLBodyInByte1);

                                // An HTML charset declaration overrides the code page. The bytes
                                // are decoded a second time using the name that follows
                                // "charset=".
                                if (_strMessageBody.Contains("charset="))
                                {
                                    // IndexOf is case-sensitive, so only the lower-case form
                                    // charset= triggers the second decoding; CHARSET= keeps the
                                    // first one.
                                    int Index = _strMessageBody.IndexOf("charset=");
                                    // tempBody runs from the start of charset= to the end of the
                                    // body, so the search for the name's end starts from a known
                                    // offset.
                                    String tempBody = _strMessageBody.Substring(Index, _strMessageBody.Length - Index);
                                    // 8 is the length of "charset=". Index moves past it, and len
                                    // is the distance to the first space, "/", ";" or ">" after it
                                    // (or to the end) minus those 8 characters. For example,
                                    // charset="utf-8" /> gives Index+8 and len 7, so the name read
                                    // is "utf-8".
                                    Index = Index + 8;
                                    int len = tempBody.IndexOfAny(new char[] { ' ', '\t', '\r', '\n', '/', ';', '>' }, 8);
                                    if (len < 0)
                                        len = tempBody.Length;
                                    len = len - 8;
                                    string charSetValue = _strMessageBody.Substring(Index, len);
                                    if (charSetValue.Contains(@"""")) //NOTE this steps eliminte (""") if the charset=""UTF-8""
                                    {
                                        // Removes the double quotes around the value, turning
                                        // "utf-8" into utf-8; single quotes are kept.
                                        charSetValue = charSetValue.Replace(@"""", "");
                                    }
                                    // An unrecognised charset name throws here; the catch is
                                    // reached before the body is assigned, so the message keeps no
                                    // body.
                                    _strMessageBody = System.Text.Encoding.GetEncoding(charSetValue).GetString(HTMLBodyInByte1);

                                }

                                aEmailMessage.Body = _strMessageBody;
                                // BodyType is set after Body because assigning a string replaces
                                // the whole MessageBody object, which would drop a type set
                                // earlier.
                                aEmailMessage.Body.BodyType = Microsoft.Exchange.WebServices.Data.BodyType.HTML;
                            }
                        }
                        else if (p_tempMail.HTMLBody != null)
                        {
                            if (p_tempMail.HTMLBody != null)
                            {
                                #region HTMLBody

                                if (p_tempMail.ByteArrHtmlBody != null)
                                {
                                    Byte[] HTMLBodyInByte1 = p_tempMail.ByteArrHtmlBody;
                                    if (p_tempMail.InternetCodepage > 0)
                                        _strMessageBody = System.Text.Encoding.GetEncoding(p_tempMail.InternetCodepage).GetString(HTMLBodyInByte1);
                                    else
                                        _strMessageBody = System.Text.Encoding.Default.GetString(HTMLBodyInByte1);


                                    aEmailMessage.Body = _strMessageBody;
                                }
                                else
                                {
                                    // Without raw bytes, the HTMLBody string is used as it is,
                                    // with no charset handling.
                                    aEmailMessage.Body = p_tempMail.HTMLBody;

                                }
                                aEmailMessage.Body.BodyType = Microsoft.Exchange.WebServices.Data.BodyType.HTML;


                            }//end of HTMLBoyd == NULL
                            #endregion HTMLBody

                        }//end of HTMLBody null else condition
                        else if (p_tempMail.RTFBody != null)
                        {
                            #region RTFBody
                            // RTF goes through a RichTextBox and its Text property is read back,
                            // so the body stores the readable text as plain text.
                            if (p_tempMail.RTFBody!=null && p_tempMail.RTFBody!="" && aEmailMessage.Body==null)
                            {
                                // The control is created only to parse RTF and is disposed right
                                // after; an RTF string it rejects throws into the method's catch
                                // before Dispose is reached.
                                RichTextBox objRichTextBox = new RichTextBox();
                                objRichTextBox.Rtf = p_tempMail.RTFBody;
                                // An RTF body with no visible text leaves the message body unset.
                                if (!String.IsNullOrEmpty(objRichTextBox.Text))
                                {
                                    aEmailMessage.Body = objRichTextBox.Text;
                                    aEmailMessage.Body.BodyType = Microsoft.Exchange.WebServices.Data.BodyType.Text;
                                }
                                objRichTextBox.Dispose();
                            }
							#endregion RTFBody
						}//end of HTMLBody = null or else
						else
						{
                            // An empty plain body leaves the message with no body at all.
                            if (p_tempMail.Body != null && p_tempMail.Body != "")
                                aEmailMessage.Body = p_tempMail.Body;
                            if (!string.IsNullOrEmpty(p_tempMail.Body))
                            {
                                if (aEmailMessage.Body.Text.Contains("\uFFFE"))// to replace special invalid charecters in mail body
                                {
                                    aEmailMessage.Body.Text = aEmailMessage.Body.Text.Replace("\uFFFE", "");
                                }
                            }
						}

                        #endregion to set the MAIL Properties
                        #region to check Attachments count and Add To the Item
                        #region New Code
                        //NOTE make sure the Attachments are added at last. if it added automatically it is creating new attachments when m_obhMail.save is called
                        if (p_tempMail.Attachments != null && p_tempMail.Attachments.Count > 0)
                        {
                            // Clearing first leaves the message carrying only the mail's own
                            // attachments, each added from its file name and bytes.
                            aEmailMessage.Attachments.Clear();
                            foreach (TORTEZA.SysMessagingItems.Attachment aAtt in p_tempMail.Attachments)
                            {
                                aEmailMessage.Attachments.AddFileAttachment(aAtt.FileName, aAtt.AsArray);
                            }
                        }
                        else
                        {
                            aEmailMessage.Attachments.Clear();
                        }
                        #endregion New Code

                        #endregion to check Attachment count and Add To the Item
                    }
                    #region to set additional Mail properties
                    // Importance is mapped only for 0, 1 and 2, as low, normal and high; any other
                    // value keeps the library's default.
                    if (p_tempMail.Importance >= 0 && p_tempMail.Importance < 3)
                    {
                        #region Importance
                        switch (p_tempMail.Importance)
                        {
                            case 2:
                                aEmailMessage.Importance = Microsoft.Exchange.WebServices.Data.Importance.High;
                                break;
                            case 1:
                                aEmailMessage.Importance = Microsoft.Exchange.WebServices.Data.Importance.Normal;
                                break;
                            case 0:
                                aEmailMessage.Importance = Microsoft.Exchange.WebServices.Data.Importance.Low;
                                break;
                            default:
                                aEmailMessage.Importance = Microsoft.Exchange.WebServices.Data.Importance.Normal;
                                break;
                        }//end of switch case
                        #endregion Importance
                    }
                    // Sensitivity 0 to 3 maps to Normal, Personal, Private and Confidential; other
                    // values leave it unset.
                    switch (p_tempMail.Sensitivity)
                    {
                        case 0:
                            aEmailMessage.Sensitivity = Microsoft.Exchange.WebServices.Data.Sensitivity.Normal;
                            break;
                        case 1:
                            aEmailMessage.Sensitivity = Microsoft.Exchange.WebServices.Data.Sensitivity.Personal;
                            break;
                        case 2:
                            aEmailMessage.Sensitivity = Microsoft.Exchange.WebServices.Data.Sensitivity.Private;
                            break;
                        case 3:
                            aEmailMessage.Sensitivity = Microsoft.Exchange.WebServices.Data.Sensitivity.Confidential;
                            break;
                    }
                    // IsRead is the inverse of UnRead and is written in both branches, including
                    // messages built from an EML file.
                    if (p_tempMail.UnRead)
                        aEmailMessage.IsRead = false;
                    else
                        aEmailMessage.IsRead = true;
                    //assigning original received time
                    if (p_tempMail.ReceivedDateTime > DateTime.MinValue)
                    {
                        // DateTime.MinValue means unset and is skipped. The received time goes
                        // into extended property 3590 as a UTC string in the yyyy-MM-ddTHH:mm:ssZ
                        // form; ToUniversalTime treats an unspecified kind as local, so 10:00
                        // local at UTC+2 is written as 08:00Z.
                        aEmailMessage.SetExtendedProperty(new ExtendedPropertyDefinition(3590, Microsoft.Exchange.WebServices.Data.MapiPropertyType.SystemTime),
                            p_tempMail.ReceivedDateTime.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"));
                    }
                    //https://docs.microsoft.com/en-us/exchange/client-developer/exchange-web-services/date-and-time-format-ews-in-exchange
                    //assigning original sent time
                    if (p_tempMail.SentOn > DateTime.MinValue)
                    {
                        // The sent time takes the same path into extended property 57: skipped at
                        // DateTime.MinValue, otherwise converted to UTC and formatted the same
                        // way.
                        aEmailMessage.SetExtendedProperty(new ExtendedPropertyDefinition(57, Microsoft.Exchange.WebServices.Data.MapiPropertyType.SystemTime),
                            p_tempMail.SentOn.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"));
                    }
                    //https://docs.microsoft.com/en-us/exchange/client-developer/exchange-web-services/date-and-time-format-ews-in-exchange
                    aEmailMessage.SetExtendedProperty(new ExtendedPropertyDefinition(3591, Microsoft.Exchange.WebServices.Data.MapiPropertyType.Integer),//3591-PR_MESSAGE_FLAGS
                            "1");
                    // Flag status 1 is Flagged and 2 Complete; other positive values set
                    // NotFlagged, while zero or negative leave the flag untouched.
                    if (p_tempMail.FlagStatus > 0)
                    {
                        switch (p_tempMail.FlagStatus)
                        {
                            case 1:
                                aEmailMessage.Flag.FlagStatus = ItemFlagStatus.Flagged;
                                break;
                            case 2:
                                aEmailMessage.Flag.FlagStatus = ItemFlagStatus.Complete;
                                break;
                            default:
                                aEmailMessage.Flag.FlagStatus = ItemFlagStatus.NotFlagged;
                                break;
                        }
                    }
                    // The due date is copied only when it is later than DateTime.MinValue.
                    if (p_tempMail.FlagDueBy > DateTime.MinValue)
                        aEmailMessage.Flag.DueDate = p_tempMail.FlagDueBy;
                    #endregion to set additional Mail properties
                }
            }
            catch (System.Exception ex)
            {
                // The catch covers the whole conversion, so one failing step, such as an unknown
                // charset, skips every step after it.
                m_objLogFile.LogError("Office365Engine", "ConvertGenericEmailToEWSEmail", ex);
            }
            return aEmailMessage;
        }//end of method to convert GenericEmail to EWS Email

        #endregion convert GenericEmail to EWS

        #region convert contact to EWS

        /// <summary>
        /// method definition to convert GenericContact to EWSContact
        /// </summary>
        internal Contact ConvertContactToEWSContact(ContactItem f_sysContactItem, ExchangeService p_objExchangeService)
        {
            // Builds an unsaved Contact on the caller's service from a generic contact item: body,
            // three postal addresses, names, dates, phone numbers, up to three email addresses and
            // a picture. Empty strings are skipped for most fields so the EWS defaults remain; on
            // error the contact is logged and returned as filled so far.
            string step = "ConvertContactToEWSContact";
            //NOTE make sure dont use a service DLL not invoke a method of service Dll
            Contact aContact = new Contact(p_objExchangeService);
            RichTextBox objRichTextBox = null;
            try
            {
                if (f_sysContactItem != null)
                {
                    #region mandetory fields
                    // The body source order is HTML, then RTF, then plain text. The RTF goes
                    // through a RichTextBox and is stored as its plain text.
                    if (f_sysContactItem.HTMLBody!=null)
                        aContact.Body = f_sysContactItem.HTMLBody;
                    else if(f_sysContactItem.RTFBody!=null)
                    {
                        // Only null is tested for HTML and RTF here, so an empty HTMLBody still
                        // wins over RTF and plain text, and an empty RTF string still reaches the
                        // RichTextBox.
                        objRichTextBox = new RichTextBox();
                        objRichTextBox.Rtf = f_sysContactItem.RTFBody;
                        aContact.Body = objRichTextBox.Text;
                        aContact.Body.BodyType = BodyType.Text;
                    }
                    else
                    {
                        if (f_sysContactItem.Body != null && f_sysContactItem.Body != "")
                        {
                            aContact.Body = f_sysContactItem.Body;
                        }
                    }
                    #endregion mandetory fields
                    #region Phisical Addresses fields
                    // All three address entries are attached whether or not their source fields
                    // hold values, so the contact carries business, home and other address slots.
                    PhysicalAddressEntry aPhAdEntry = new PhysicalAddressEntry();
                    aPhAdEntry.City = f_sysContactItem.BusinessAddressCity;
                    aPhAdEntry.State = f_sysContactItem.BusinessAddressState;
                    aPhAdEntry.Street = f_sysContactItem.BusinessAddressStreet;
                    aPhAdEntry.PostalCode = f_sysContactItem.BusinessAddressPostalCode;
                    aPhAdEntry.CountryOrRegion = f_sysContactItem.BusinessAddressCountry;
                    // The business home page is copied with no emptiness check.
                    aContact.BusinessHomePage = f_sysContactItem.BusinessHomePage;
                    aContact.PhysicalAddresses[PhysicalAddressKey.Business] = aPhAdEntry;

                    PhysicalAddressEntry aPhAdEntryHome = new PhysicalAddressEntry();
                    aPhAdEntryHome.City = f_sysContactItem.HomeAddressCity;
                    aPhAdEntryHome.State = f_sysContactItem.HomeAddressState;
                    aPhAdEntryHome.Street = f_sysContactItem.HomeAddressStreet;
                    aPhAdEntryHome.PostalCode = f_sysContactItem.HomeAddressPostalCode;
                    aPhAdEntryHome.CountryOrRegion = f_sysContactItem.HomeAddressCountry;
                    aContact.PhysicalAddresses[PhysicalAddressKey.Home] = aPhAdEntryHome;

                    PhysicalAddressEntry aPhAdEntryOther = new PhysicalAddressEntry();
                    aPhAdEntryOther.City = f_sysContactItem.OtherAddressCity;
                    aPhAdEntryOther.State = f_sysContactItem.OtherAddressState;
                    aPhAdEntryOther.Street = f_sysContactItem.OtherAddressStreet;
                    aPhAdEntryOther.PostalCode = f_sysContactItem.OtherAddressPostalCode;
                    aPhAdEntryOther.CountryOrRegion = f_sysContactItem.OtherAddressCountry;
                    aContact.PhysicalAddresses[PhysicalAddressKey.Other] = aPhAdEntryOther;
                    #endregion Physical ADdress fields

                    #region Index wise properties

                    // Importance 0, 1 and 2 map to low, normal and high; every other value becomes
                    // Normal.
                    switch (f_sysContactItem.Importance)
                    {
                        #region Importance
                        case 2:
                            aContact.Importance = Microsoft.Exchange.WebServices.Data.Importance.High;
                            break;
                        case 1:
                            aContact.Importance = Microsoft.Exchange.WebServices.Data.Importance.Normal;
                            break;
                        case 0:
                            aContact.Importance = Microsoft.Exchange.WebServices.Data.Importance.Low;
                            break;
                        default:
                            aContact.Importance = Microsoft.Exchange.WebServices.Data.Importance.Normal;
                            break;
                            #endregion Importance
                    }
                    #endregion Index wise properties

                    if (!string.IsNullOrEmpty(f_sysContactItem.IMAddress))
                    {
                        // Only the first IM slot is filled.
                        aContact.ImAddresses[ImAddressKey.ImAddress1] = f_sysContactItem.IMAddress;
                    }


                    if (!string.IsNullOrEmpty(f_sysContactItem.JobTitle))  //job title
                        aContact.JobTitle = f_sysContactItem.JobTitle;
                    if (!string.IsNullOrEmpty(f_sysContactItem.ManagerName))  //manager name
                        aContact.Manager = f_sysContactItem.ManagerName;
                    if (!string.IsNullOrEmpty(f_sysContactItem.Suffix))  //suffix
                    {
                        // Suffix is written as the MAPI string property with tag 0x3A05.
                        ExtendedPropertyDefinition propertyDefinitionReference = new ExtendedPropertyDefinition(0x3A05, MapiPropertyType.String);
                        aContact.SetExtendedProperty(propertyDefinitionReference, f_sysContactItem.Suffix);
                    }


                    if (!string.IsNullOrEmpty(f_sysContactItem.FirstName))  //first name
                    {
                        aContact.GivenName = f_sysContactItem.FirstName;
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.LastName))  //last name
                    {
                        aContact.Surname = f_sysContactItem.LastName;
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.MiddleName))  //middle name
                    {
                        aContact.MiddleName = f_sysContactItem.MiddleName;
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.NickName))  //nick name
                    {
                        aContact.NickName = f_sysContactItem.NickName;
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.FileAs))  //file as
                    {
                        aContact.FileAs = f_sysContactItem.FileAs;
                    }
                    //Company? no equivalent in EWS
                    if (!string.IsNullOrEmpty(f_sysContactItem.Department))  //Department
                    {
                        aContact.Department = f_sysContactItem.Department;
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.ManagerName))  //manager name
                    {
                        aContact.Manager = f_sysContactItem.ManagerName;
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Spouse))  //spouse
                    {
                        aContact.SpouseName = f_sysContactItem.Spouse;
                    }
                    // The whole Children string becomes one entry; it is not split.
                    if (!string.IsNullOrEmpty(f_sysContactItem.Children))
                    {
                        aContact.Children.Add(f_sysContactItem.Children);
                    }

                    if (!string.IsNullOrEmpty(f_sysContactItem.OfficeLocation))  //office location
                    {
                        aContact.OfficeLocation = f_sysContactItem.OfficeLocation;
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Hobby))  //hobby
                    {
                        // Hobby is written as the MAPI string property with tag 0x3A43.
                        ExtendedPropertyDefinition propertyDefinitionReference = new ExtendedPropertyDefinition(0x3A43, MapiPropertyType.String);
                        aContact.SetExtendedProperty(propertyDefinitionReference, f_sysContactItem.Hobby);
                    }

                    if (!string.IsNullOrEmpty(f_sysContactItem.Location))  //location
                    {
                        // Location goes into named property 33288 of the Appointment property set
                        // as a string.
                        ExtendedPropertyDefinition propertyDefinitionReference = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Appointment, 33288, MapiPropertyType.String);
                        aContact.SetExtendedProperty(propertyDefinitionReference, f_sysContactItem.Location);
                    }

                    if (!string.IsNullOrEmpty(f_sysContactItem.School))  //school
                    {
                        // School goes into named property 33001 of the Address property set as a
                        // string.
                        ExtendedPropertyDefinition propertyDefinitionReference = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.Address,
                            33001/*University*/, MapiPropertyType.String);
                        aContact.SetExtendedProperty(propertyDefinitionReference, f_sysContactItem.School);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.PersonalHomePage))  //personal home page
                    {
                        // Personal home page goes to the string property with tag 14928, the
                        // 0x3A50 in the inline comment.
                        ExtendedPropertyDefinition propertyDefinitionReference = new ExtendedPropertyDefinition(14928/*0x3A50*/, MapiPropertyType.String);
                        aContact.SetExtendedProperty(propertyDefinitionReference, f_sysContactItem.PersonalHomePage);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Title))  //title
                    {
                        // Title goes to the string property with tag 14917, the 0x3A45 in the
                        // inline comment.
                        ExtendedPropertyDefinition propertyDefinitionReference = new ExtendedPropertyDefinition(14917 /*0x3A45*/, MapiPropertyType.String);
                        aContact.SetExtendedProperty(propertyDefinitionReference, f_sysContactItem.Title);
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Profession))  //profession
                    {
                        aContact.Profession = f_sysContactItem.Profession;
                    }
                    // Birthday and anniversary treat both DateTime.MinValue and DateTime.MaxValue
                    // as unset.
                    if (f_sysContactItem.Birthday != DateTime.MaxValue && f_sysContactItem.Birthday != DateTime.MinValue)  //birthday
                    {
                        aContact.Birthday = f_sysContactItem.Birthday;
                    }
                    if (f_sysContactItem.Anniversary != DateTime.MaxValue && f_sysContactItem.Anniversary != DateTime.MinValue)  //Anniversary
                    {
                        aContact.WeddingAnniversary = f_sysContactItem.Anniversary;
                    }
                    // Each phone slot is filled only from a non-empty source string, stored
                    // without reformatting.
                    if (!string.IsNullOrEmpty(f_sysContactItem.AssistantTelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.AssistantPhone] = f_sysContactItem.AssistantTelephoneNumber;//NOTE it np need to conver as it is string type
                    if (!string.IsNullOrEmpty(f_sysContactItem.BusinessFaxNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.BusinessFax] = f_sysContactItem.BusinessFaxNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.BusinessTelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.BusinessPhone] = f_sysContactItem.BusinessTelephoneNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.Business2TelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.BusinessPhone2] = f_sysContactItem.Business2TelephoneNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.CallbackTelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.Callback] = f_sysContactItem.CallbackTelephoneNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.CarTelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.CarPhone] = f_sysContactItem.CarTelephoneNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.CarTelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.CarPhone] = f_sysContactItem.CarTelephoneNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.HomeFaxNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.HomeFax] = f_sysContactItem.HomeFaxNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.HomeTelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.HomePhone] = f_sysContactItem.HomeTelephoneNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.Home2TelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.HomePhone2] = f_sysContactItem.Home2TelephoneNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.ISDNNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.Isdn] = f_sysContactItem.ISDNNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.MobileTelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.MobilePhone] = (f_sysContactItem.MobileTelephoneNumber);
                    if (!string.IsNullOrEmpty(f_sysContactItem.OtherFaxNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.OtherFax] = f_sysContactItem.OtherFaxNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.OtherTelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.OtherTelephone] = f_sysContactItem.OtherTelephoneNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.PagerNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.Pager] = f_sysContactItem.PagerNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.PrimaryTelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.PrimaryPhone] = f_sysContactItem.PrimaryTelephoneNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.RadioTelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.RadioPhone] = f_sysContactItem.RadioTelephoneNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.TelexNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.Telex] = f_sysContactItem.TelexNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.TTYTDDTelephoneNumber))
                        aContact.PhoneNumbers[PhoneNumberKey.TtyTddPhone] = f_sysContactItem.TTYTDDTelephoneNumber;
                    if (!string.IsNullOrEmpty(f_sysContactItem.AssistantName))
                        aContact.AssistantName = f_sysContactItem.AssistantName;
                    /*Email.DisplayName1 should be set in accnce with f_sysContactItem.file_as(DisplayAs)Type technical details on EWS*/
                    EmailAddress address1 = new EmailAddress();
                    // An email slot is filled only when its address is non-empty; a display name
                    // without an address is dropped.
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email1Address))
                    {
                        address1.Address = f_sysContactItem.Email1Address;
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email1DisplayName))
                    {
                        address1.Name = f_sysContactItem.Email1DisplayName;
                    }
                    if (address1 != null && !string.IsNullOrEmpty(address1.Address))
                        aContact.EmailAddresses[EmailAddressKey.EmailAddress1] = address1;

                    EmailAddress address2 = new EmailAddress();
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email2Address))
                    {
                        address2.Address = f_sysContactItem.Email2Address;
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email2DisplayName))
                    {
                        address2.Name = f_sysContactItem.Email2DisplayName;
                    }
                    if (address2 != null && !string.IsNullOrEmpty(address2.Address))
                        aContact.EmailAddresses[EmailAddressKey.EmailAddress2] = address2;
                    EmailAddress address3 = new EmailAddress();
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email3Address))
                    {
                        address3.Address = f_sysContactItem.Email3Address;
                    }
                    if (!string.IsNullOrEmpty(f_sysContactItem.Email3DisplayName))
                    {
                        address3.Name = f_sysContactItem.Email3DisplayName;
                    }
                    if (address3 != null && !string.IsNullOrEmpty(address3.Address))
                        aContact.EmailAddresses[EmailAddressKey.EmailAddress3] = address3;

                    /*Categories not include inc and outgoing contact items*/
                    if (f_sysContactItem.Attachments != null && f_sysContactItem.Attachments.Count > 0)
                    {
                        // Every attachment is handed over as picture data through
                        // SetContactPicture, not as a file attachment.
                        foreach (TORTEZA.SysMessagingItems.Attachment aAttachment in f_sysContactItem.Attachments)
                        {
                            aContact.SetContactPicture(aAttachment.AsArray);//NOTE passing the Byte Type B'cause of that implementation
                      }
                    }
                }
            }
            catch (System.Exception ex)
            {

                m_objLogFile.LogError("Office365Engine", step, ex);

            }
            return aContact;
        }//end of method to Convert Contact to EWS Contact
        #endregion convert contact to EWS


        #region convert Dist list to EWS
        /// <summary>
        /// Method definition to convert GenericDistList to EWSContactGroup
        /// </summary>
        internal ContactGroup ConvertDistListToEWSContactGroup(DistListItem p_sysDistListItem, ExchangeService p_objExchangeService)
        {
            // Builds an unsaved ContactGroup from a distribution list: display name and subject
            // from DLName, body from HTML, RTF or plain text in that order, members that have both
            // a name and an email, and semicolon-separated categories.
            string step = "ConvertContactToEWSContact";
            //NOTE make sure dont use a service DLL not invoke a method of service Dll
            ContactGroup aContactGroup = new ContactGroup(p_objExchangeService);
            try
            {
                if (p_sysDistListItem != null)
                {
                    if (!string.IsNullOrEmpty(p_sysDistListItem.DLName))
                    {
                        aContactGroup.DisplayName = p_sysDistListItem.DLName;
                    }

                    // RTF goes through a RichTextBox and is stored as its plain text.
                    if(p_sysDistListItem.HTMLBody!=null && p_sysDistListItem.HTMLBody !="")
                    {
                        aContactGroup.Body = p_sysDistListItem.HTMLBody;
                        aContactGroup.Body.BodyType = BodyType.HTML;
                    }
                    else if (p_sysDistListItem.RTFBody!=null && p_sysDistListItem.RTFBody!="")
                    {
                        RichTextBox objRichTextBox = new RichTextBox();
                        objRichTextBox.Rtf = p_sysDistListItem.RTFBody;
                        aContactGroup.Body = objRichTextBox.Text;
                        aContactGroup.Body.BodyType = BodyType.Text;
                        objRichTextBox.Dispose();
                    }
                    else
                    {
                        if (p_sysDistListItem.Body != null && p_sysDistListItem.Body != "")
                        {
                            aContactGroup.Body = p_sysDistListItem.Body;
                            aContactGroup.Body.BodyType = BodyType.Text;
                        }
                    }
                    // Subject is filled from DLName, not from Subject; Subject only decides
                    // whether it is filled.
                    if (p_sysDistListItem.Subject != null && p_sysDistListItem.Subject != "")
                        aContactGroup.Subject = p_sysDistListItem.DLName;
                    if (p_sysDistListItem.Members != null)
                    {
                        foreach (TORTEZA.SysMessagingItems.DistListEntry _sysTempDListEntry in p_sysDistListItem.Members)
                        {
                            GroupMember aGroupMember = null;
                            // Entries missing either the name or the email are skipped without
                            // logging.
                            if (!string.IsNullOrEmpty(_sysTempDListEntry.Name) && !string.IsNullOrEmpty(_sysTempDListEntry.EmailID))
                            {
                                // The entry's Name becomes the display name and EmailID the
                                // address, in the constructor's order.
                                aGroupMember = new GroupMember(new EmailAddress(_sysTempDListEntry.Name, _sysTempDListEntry.EmailID));

                                aContactGroup.Members.Add(aGroupMember);
                            }
                        }
                    }

                    if (p_sysDistListItem.Categories != null)
                    {
                        // Split on semicolons only, so Team;Sales gives two categories while a
                        // comma-separated list stays one.
                        string[] categories = p_sysDistListItem.Categories.Split(';');
                        foreach (string category in categories)
                        {
                            if (!string.IsNullOrEmpty(category))
                            {
                                string aCategory = category.Trim();

                                aContactGroup.Categories.Add(aCategory);
                            }
                        }
                    }
                }//end of if p_sysDistListItem != null
            }
            catch (System.Exception ex)
            {

                m_objLogFile.LogError("Office365Engine", step, ex);

            }
            return aContactGroup;
        }
        #endregion convert Dist list to EWS


        #region convert Calendar to EWS
        /// <summary>
        /// Method definition to convert GenericCal to EWSAppointmentItem
        /// </summary>
        internal Appointment ConvertCalendarTOEWSCalendar(AppointmentItem p_sysAppointmentItem, ExchangeService p_objExchangeService)
        {
            // Builds an unsaved Appointment. With an ICS path, the file's bytes become the MIME
            // content and body, recurrence and attachments are not copied; without one, those
            // three come from the item's fields. Either way the shared fields after that, from the
            // all-day flag to the attendees, are set on top. An ICS path whose file is gone leaves
            // the appointment with neither MIME content nor body.
            string step = "ConvertCalendarTOEWSCalendar";
            Appointment aAppointment= new Appointment(p_objExchangeService);//NOTE make sure dont use a service DLL not invoke a method of service Dll
            try
            {
                
                // A null item fails on this first access; the catch logs it and an empty
                // appointment is returned.
                if (!string.IsNullOrEmpty(p_sysAppointmentItem.ICSPath))//NOTE covering the calendarfailed Scenario
                {
                    if(File.Exists(p_sysAppointmentItem.ICSPath))
                    {
                        #region to set he MIM Properties
                        //for reserving all the Properties like Original SentTime etc for message
                        FileInfo aFileInfo = new FileInfo(p_sysAppointmentItem.ICSPath);
                        Byte[] bytes = new Byte[aFileInfo.Length];

                        //NOTE make sure svay the file as "UTF-8"
                        using (FileStream fileStreams = new FileStream(p_sysAppointmentItem.ICSPath, FileMode.Open))
                        {
                            fileStreams.Read(bytes, 0, bytes.Length);
                        }
                        aAppointment.MimeContent = new MimeContent("UTF8", bytes); //for MIMEContent
                        // The ICS file is kept here; addItem deletes it after the save.
                        #endregion to set the MIM Properties
                    }
                    
                }
                else
                {
                    RichTextBox objRichTextBox = null;
                    if (p_sysAppointmentItem != null)
                    {
                        #region Body
                        // Body order is HTML, then RTF converted to plain text, then plain text,
                        // each used only when non-empty.
                        if (p_sysAppointmentItem.HTMLBody!=null && p_sysAppointmentItem.HTMLBody != "")
                        {
                            aAppointment.Body = p_sysAppointmentItem.HTMLBody;
                            aAppointment.Body.BodyType = BodyType.HTML;
                        }
                        else if (p_sysAppointmentItem.RTFBody!=null && p_sysAppointmentItem.RTFBody != "")
                        {
                            objRichTextBox = new RichTextBox();
                            objRichTextBox.Rtf = p_sysAppointmentItem.RTFBody;
                            aAppointment.Body = objRichTextBox.Text;
                            aAppointment.Body.BodyType = BodyType.Text;
                        }
                        else
                        {
                            if (p_sysAppointmentItem.Body != null && p_sysAppointmentItem.Body != "")
                            {
                                aAppointment.Body = p_sysAppointmentItem.Body;
                                aAppointment.Body.BodyType = BodyType.Text;
                            }
                        }
                        #endregion Body
                        #region recurrence
                        // Recurrence is copied only when IsRecurring is set and a pattern could be
                        // built; a null pattern leaves a single appointment.
                        if (p_sysAppointmentItem.IsRecurring)
                        {
                            Recurrence aAppoitmentRecurrence = setRecurrenceForAppointment(p_sysAppointmentItem);
                            if(aAppoitmentRecurrence != null)
                                aAppointment.Recurrence = aAppoitmentRecurrence;
                        }
                        #endregion Recurrence

                        #region attachments
                        if (p_sysAppointmentItem.Attachments != null && p_sysAppointmentItem.Attachments.Count> 0)
                        {
                            foreach (TORTEZA.SysMessagingItems.Attachment aAtt in p_sysAppointmentItem.Attachments)
                            {
                                // Attachments are added only on the field-by-field branch.
                                aAppointment.Attachments.AddFileAttachment(aAtt.FileName, aAtt.AsArray);
                            }
                        }
                        #endregion attachments
                    }
                }

                    if (p_sysAppointmentItem != null)
                    {
                        #region Set mandetory fields
                        // The all-day flag is set first because the Start and End handling below
                        // reads it back from aAppointment.
                        aAppointment.IsAllDayEvent = p_sysAppointmentItem.AllDayEvent;

                        if (p_sysAppointmentItem.Subject != null && p_sysAppointmentItem.Subject != "")
                        {
                            // Trailing NUL characters are trimmed; NULs elsewhere in the subject
                            // stay.
                            if (p_sysAppointmentItem.Subject.Contains("\0"))// to clear the '\0' from the end
                                aAppointment.Subject = p_sysAppointmentItem.Subject.TrimEnd(new char[] { '\0' });
                            else
                                aAppointment.Subject = p_sysAppointmentItem.Subject;
                        }
                        if (p_sysAppointmentItem.Location != null && p_sysAppointmentItem.Location != "")
                        {
                            aAppointment.Location = p_sysAppointmentItem.Location;
                        }
                        // ReminderDueBy is copied only when the reminder is on and the time is
                        // neither DateTime.MinValue nor DateTime.MaxValue.
                        aAppointment.IsReminderSet = p_sysAppointmentItem.ReminderSet;
                        if (p_sysAppointmentItem.ReminderSet)
                        {
                            aAppointment.ReminderMinutesBeforeStart = p_sysAppointmentItem.ReminderMinutesBeforeStart;
                            if (DateTime.MinValue != p_sysAppointmentItem.ReminderTime && DateTime.MaxValue != p_sysAppointmentItem.ReminderTime)
                                aAppointment.ReminderDueBy = p_sysAppointmentItem.ReminderTime;
                        }
                        // Start is copied only when it lies strictly between DateTime.MinValue and
                        // DateTime.MaxValue.
                        if (p_sysAppointmentItem.Start > DateTime.MinValue && p_sysAppointmentItem.Start < DateTime.MaxValue)
                        {
                            if (aAppointment.IsAllDayEvent)
                            {
                                // For all-day events the hour, minute and second are subtracted,
                                // so 09:30:15 becomes 00:00:00; the trimmed value is also written
                                // back into p_sysAppointmentItem.Start, which changes the caller's
                                // item.
                                TimeSpan timestore = new TimeSpan(p_sysAppointmentItem.Start.Hour, p_sysAppointmentItem.Start.Minute, p_sysAppointmentItem.Start.Second);
                                p_sysAppointmentItem.Start = p_sysAppointmentItem.Start.Subtract(timestore);
                                aAppointment.Start = p_sysAppointmentItem.Start;
                            }
                            else
                                aAppointment.Start = p_sysAppointmentItem.Start;
                        }

                        if (p_sysAppointmentItem.End > DateTime.MinValue && p_sysAppointmentItem.End < DateTime.MaxValue)
                        {
                            if (aAppointment.IsAllDayEvent)
                            {
                                // Date drops the time of day, so an all-day end at 23:59 moves to
                                // midnight at the start of that same day.
                                aAppointment.End = p_sysAppointmentItem.End.Date;
                            }
                            else
                                aAppointment.End = p_sysAppointmentItem.End;
                            //NOTE AllDayEvents should from 12:00AM to 12:00 PM that time doent matter minimum one day enouf

                        }
                        if (p_sysAppointmentItem.StartTimeZone != null)
                        {
                            // Any non-null source start zone is replaced by the local machine
                            // zone; the source zone's value is not used.
                            aAppointment.StartTimeZone = TimeZoneInfo.Local;
                        }
                        if (p_sysAppointmentItem.EndTimeZone != null)
                        {
                            // The end zone follows the same rule: the local zone whenever the
                            // source has one.
                            aAppointment.EndTimeZone = TimeZoneInfo.Local;
                        }
                        // BusyStatus 0 to 5 map to Free, Tentative, Busy, OOF, WorkingElsewhere
                        // and NoData; any other value of zero or more becomes Free, while negative
                        // values leave the library default.
                        if (p_sysAppointmentItem.BusyStatus > -1)
                        {
                            switch (p_sysAppointmentItem.BusyStatus)
                            {
                                case 0:
                                    aAppointment.LegacyFreeBusyStatus = Microsoft.Exchange.WebServices.Data.LegacyFreeBusyStatus.Free;
                                    break;
                                case 1:
                                    aAppointment.LegacyFreeBusyStatus = Microsoft.Exchange.WebServices.Data.LegacyFreeBusyStatus.Tentative;
                                    break;
                                case 2:
                                    aAppointment.LegacyFreeBusyStatus = Microsoft.Exchange.WebServices.Data.LegacyFreeBusyStatus.Busy;
                                    break;
                                case 3:
                                    aAppointment.LegacyFreeBusyStatus = Microsoft.Exchange.WebServices.Data.LegacyFreeBusyStatus.OOF;
                                    break;
                                case 4:
                                    aAppointment.LegacyFreeBusyStatus = Microsoft.Exchange.WebServices.Data.LegacyFreeBusyStatus.WorkingElsewhere;
                                    break;
                                case 5:
                                    aAppointment.LegacyFreeBusyStatus = Microsoft.Exchange.WebServices.Data.LegacyFreeBusyStatus.NoData;
                                    break;
                                default:
                                    aAppointment.LegacyFreeBusyStatus = Microsoft.Exchange.WebServices.Data.LegacyFreeBusyStatus.Free;
                                    break;
                            }
                        }
                        // Importance 0, 1 and 2 map to low, normal and high; other values keep the
                        // default.
                        if (p_sysAppointmentItem.Importance >= 0 && p_sysAppointmentItem.Importance < 3)
                        {
                            switch (p_sysAppointmentItem.Importance)
                            {
                                case 2:
                                    aAppointment.Importance = Microsoft.Exchange.WebServices.Data.Importance.High;
                                    break;
                                case 1:
                                    aAppointment.Importance = Microsoft.Exchange.WebServices.Data.Importance.Normal;
                                    break;
                                case 0:
                                    aAppointment.Importance = Microsoft.Exchange.WebServices.Data.Importance.Low;
                                    break;
                                default:
                                    aAppointment.Importance = Microsoft.Exchange.WebServices.Data.Importance.Normal;
                                    break;
                            }
                        }
                        #endregion Set mandetory fields
                    }
                    // Categories may be separated by semicolons or commas and are trimmed; blank
                    // pieces are skipped.
                    if (p_sysAppointmentItem.Categories != null)
                    {
                        #region Categories
                        char[] trimChar = new char[] { ';', ',' };
                        string[] _categories = p_sysAppointmentItem.Categories.Split(trimChar);
                        foreach (string _tempString in _categories)
                        {
                            string aString = _tempString.Trim();
                            if (!string.IsNullOrEmpty(aString))
                            {
                                aAppointment.Categories.Add(aString);
                            }
                        }
                        #endregion Categories
                    }

                    // Sensitivity 0 to 3 maps to Normal, Personal, Private and Confidential; other
                    // values leave it unset.
                    switch (p_sysAppointmentItem.Sensitivity)
                    {
                        case 0:
                            aAppointment.Sensitivity = Microsoft.Exchange.WebServices.Data.Sensitivity.Normal;
                            break;
                        case 1:
                            aAppointment.Sensitivity = Microsoft.Exchange.WebServices.Data.Sensitivity.Personal;
                            break;
                        case 2:
                            aAppointment.Sensitivity = Microsoft.Exchange.WebServices.Data.Sensitivity.Private;
                            break;
                        case 3:
                            aAppointment.Sensitivity = Microsoft.Exchange.WebServices.Data.Sensitivity.Confidential;
                            break;
                    }
                    // IsResponseRequested is only ever set to true here; a false source value
                    // leaves the default.
                    if (p_sysAppointmentItem.ResponseRequested)
                        aAppointment.IsResponseRequested = true;

                    // Flag status 1 is Flagged and 2 Complete; other positive values set
                    // NotFlagged, zero or negative leave it.
                    if (p_sysAppointmentItem.FlagStatus > 0)
                    {
                        switch (p_sysAppointmentItem.FlagStatus)
                        {
                            case 1:
                                aAppointment.Flag.FlagStatus = ItemFlagStatus.Flagged;
                                break;
                            case 2:
                                aAppointment.Flag.FlagStatus = ItemFlagStatus.Complete;
                                break;
                            default:
                                aAppointment.Flag.FlagStatus = ItemFlagStatus.NotFlagged;
                                break;
                        }
                    }
                    #region optional
                    if (!string.IsNullOrEmpty(p_sysAppointmentItem.Organizer))  //Organizer 
                    {
                        // The organizer string goes into the string property with tag 3098, the
                        // 0x0C1A in the inline comment.
                        ExtendedPropertyDefinition propertyDefinitionReference = new ExtendedPropertyDefinition(3098/*0x0C1A*/, MapiPropertyType.String);
                        aAppointment.SetExtendedProperty(propertyDefinitionReference, p_sysAppointmentItem.Organizer);
                    }
                    if (p_sysAppointmentItem.OptionalAttendees != null)
                    {
                        // Attendee lists are split on semicolons without trimming; each non-empty
                        // piece is added as an address string.
                        string[] optAttendees = p_sysAppointmentItem.OptionalAttendees.Split(';');
                        foreach (string optAttendName in optAttendees)
                        {
                            if (!string.IsNullOrEmpty(optAttendName))
                            {
                                aAppointment.OptionalAttendees.Add(optAttendName);
                            }
                        }
                    }
                    if (p_sysAppointmentItem.RequiredAttendees != null)
                    {
                        string[] reqAttendees = p_sysAppointmentItem.RequiredAttendees.Split(';');
                        foreach (string reqAttendName in reqAttendees)
                        {
                            if (!string.IsNullOrEmpty(reqAttendName))
                            {
                                aAppointment.RequiredAttendees.Add(reqAttendName);
                            }
                        }
                    }
                    #endregion optional
                
            }
            catch (System.Exception ex)
            {

                // One catch covers the whole conversion, so a failing step skips every later
                // field.
                m_objLogFile.LogError("Office365Engine", step, ex);

            }
            return aAppointment;
        }

        
		#endregion convert GenericCalendar to EWS


        #region convert Task to EWS
		/// <summary>
		/// Method definition to convert GenericTask to EWSTask
		/// </summary>
		internal Task ConvertTaskToEWSTask(TaskItem p_sysTaskItem, ExchangeService p_objExchangeService)
        {
            // Builds an unsaved Task with body, importance, status, reminder, subject, dates,
            // categories, work figures, companies, billing, recurrence and attachments. Numeric
            // fields are copied only when positive and dates only when later than
            // DateTime.MinValue, so zero values keep the EWS defaults. On error the task is logged
            // and returned as filled so far.
            string step = "ConvertTaskToEWSTask";
            Task aTask= new Task(p_objExchangeService);//NOTE make sure dont use a service DLL not invoke a method of service Dll
            try
            {
                if (p_sysTaskItem != null)
                {
                    // CommonStart is copied first; a StartDate later than DateTime.MinValue
                    // overrides it further down.
                    if (p_sysTaskItem.CommonStart != DateTime.MinValue)
                        aTask.StartDate = p_sysTaskItem.CommonStart;
                    if (p_sysTaskItem.HTMLBody != null && p_sysTaskItem.HTMLBody !="")
                    {
                        aTask.Body = p_sysTaskItem.HTMLBody;
                        aTask.Body.BodyType = BodyType.HTML;

                    }
                    else if (p_sysTaskItem.RTFBody!=null && p_sysTaskItem.RTFBody !="")
                    {
                        // RTF goes through a RichTextBox and is stored as its plain text.
                        RichTextBox objRichTextBox = new RichTextBox();
                        objRichTextBox.Rtf = p_sysTaskItem.RTFBody;
                        aTask.Body = objRichTextBox.Text;
                        aTask.Body.BodyType = BodyType.Text;
                        objRichTextBox.Dispose();

                    }
                    else
                    {
                        if (p_sysTaskItem.Body != null && p_sysTaskItem.Body != "")
                        {
                            aTask.Body = p_sysTaskItem.Body;
                            aTask.Body.BodyType = BodyType.Text;
                        }
                    }

                    // Only the importance switch depends on this test; the statements after it run
                    // regardless. From -1 up, 0, 1 and 2 map to Low, Normal and High and every
                    // other value, -1 included, to Normal; -2 or less keeps the default.
                    if (p_sysTaskItem.Importance > -2)

                    switch (p_sysTaskItem.Importance)
                        {
                            case 0:
                                aTask.Importance = Microsoft.Exchange.WebServices.Data.Importance.Low;
                                break;
                            case 1:
                                aTask.Importance = Microsoft.Exchange.WebServices.Data.Importance.Normal;
                                break;
                            case 2:
                                aTask.Importance = Microsoft.Exchange.WebServices.Data.Importance.High;
                                break;
                            default:
                                aTask.Importance = Microsoft.Exchange.WebServices.Data.Importance.Normal;
                                break;
                        }
                        // Status values not listed leave the library default.
                        switch (p_sysTaskItem.Status)
                        {
                            case TORTEZA.SysMessagingItems.Status.NOT_STARTED:
                                aTask.Status = Microsoft.Exchange.WebServices.Data.TaskStatus.NotStarted;
                                break;
                            case TORTEZA.SysMessagingItems.Status.IN_PROGRESS:
                                aTask.Status = Microsoft.Exchange.WebServices.Data.TaskStatus.InProgress;
                                break;
                            case TORTEZA.SysMessagingItems.Status.COMPLETED:
                                aTask.Status = Microsoft.Exchange.WebServices.Data.TaskStatus.Completed;
                                break;
                            case TORTEZA.SysMessagingItems.Status.WAITING_FOR_OTHER_PERSON:
                                aTask.Status = Microsoft.Exchange.WebServices.Data.TaskStatus.WaitingOnOthers;
                                break;
                            case TORTEZA.SysMessagingItems.Status.DEFERRED:
                                aTask.Status = Microsoft.Exchange.WebServices.Data.TaskStatus.Deferred;
                                break;

                        }
                        #region reminder set
                        if (p_sysTaskItem.ReminderSet)
                            aTask.IsReminderSet = true;
                        else
                            aTask.IsReminderSet = false;

                        // The reminder offset is copied only when above zero, so a zero offset
                        // keeps the default.
                        if (p_sysTaskItem.ReminderMinutesBeforeStart > 0)
                            aTask.ReminderMinutesBeforeStart = p_sysTaskItem.ReminderMinutesBeforeStart;
                        // Only DateTime.MinValue counts as unset here; DateTime.MaxValue would be
                        // copied.
                        if (p_sysTaskItem.ReminderTime != DateTime.MinValue)
                        {
                            aTask.ReminderDueBy = p_sysTaskItem.ReminderTime;
                        }
                        #endregion reminder set

                        if (p_sysTaskItem.Subject != null && p_sysTaskItem.Subject!="")
                        {
                            aTask.Subject = p_sysTaskItem.Subject;
                        }


                        if (p_sysTaskItem.DueDate > DateTime.MinValue)
                            aTask.DueDate = p_sysTaskItem.DueDate;
                        if (p_sysTaskItem.StartDate > DateTime.MinValue)
                            aTask.StartDate = p_sysTaskItem.StartDate;
                        if (p_sysTaskItem.DateCompleted > DateTime.MinValue)
                            aTask.CompleteDate = p_sysTaskItem.DateCompleted;


                        if (p_sysTaskItem.Categories != null)
                        {
                            #region Categories
                            char[] trimChar = new char[] { ',', ';' };
                            // Categories may be separated by commas or semicolons and are trimmed;
                            // blank pieces are skipped.
                            string[] _categories = p_sysTaskItem.Categories.Split(trimChar);
                            foreach (string _tempString in _categories)
                            {
                                string aCategory = _tempString.Trim();
                                if (aCategory != "")
                                {
                                    aTask.Categories.Add(aCategory);
                                }
                            }
                            #endregion Categories
                        }
                        // PercentComplete, ActualWork and TotalWork are copied only when above
                        // zero; a task at 0 percent keeps the default.
                        if (p_sysTaskItem.PercentComplete > 0)
                            aTask.PercentComplete = p_sysTaskItem.PercentComplete;
                        if (p_sysTaskItem.ActualWork > 0)
                            aTask.ActualWork = p_sysTaskItem.ActualWork;
                        if (p_sysTaskItem.TotalWork > 0)
                            aTask.TotalWork = p_sysTaskItem.TotalWork;
                        if (!string.IsNullOrEmpty(p_sysTaskItem.Mileage))
                            aTask.Mileage = p_sysTaskItem.Mileage;

                        if (!string.IsNullOrEmpty(p_sysTaskItem.Companies))
                        {
                            char[] trimChar = new char[] { ';' };
                            // Companies are separated by semicolons, empty pieces dropped, not
                            // trimmed.
                            string[] _persons = p_sysTaskItem.Companies.Split(trimChar, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string _tempString in _persons)
                            {
                                aTask.Companies.Add(_tempString);
                            }


                        }
                        if (!string.IsNullOrEmpty(p_sysTaskItem.BillingInformation))
                        {
                            aTask.BillingInformation = p_sysTaskItem.BillingInformation;
                        }
                        
                        // Recurrence needs both IsRecurring and a recurrence object; a pattern
                        // that fails to build is assigned as null.
                        if (p_sysTaskItem.IsRecurring)
                        {
                            if (p_sysTaskItem.ObjectRecurrence != null)
                            {
                                Recurrence aTaskRecurrence = setRecurrenceForTask(p_sysTaskItem);
                                aTask.Recurrence = aTaskRecurrence;
                            }
                        }
                       
                        if (p_sysTaskItem.Attachments != null && p_sysTaskItem.Attachments.Count>0)
                        {
                            foreach (TORTEZA.SysMessagingItems.Attachment aAtt in p_sysTaskItem.Attachments)
                            {
                                // Each attachment is added from its file name and bytes.
                                aTask.Attachments.AddFileAttachment(aAtt.FileName, aAtt.AsArray);

                            }
                        }
                    
                }
            }
            catch (System.Exception ex)
            {

                // One catch covers the whole conversion, so a failing step skips every later
                // field.
                m_objLogFile.LogError("Office365Engine", step, ex);

            }
            return aTask;
        }//end of method to COnvertTaskToEWSTask
        #endregion convert Task to EWS

        #endregion To EWS conversion methods

        #region recurrence methods
        /// <summary>
        /// to set Recurrence for calendaritems
        /// </summary>
        private Recurrence setRecurrenceForAppointment(AppointmentItem p_sysAppointmentItem)
        {
            // Turns the item's RecurrenceObject into an EWS pattern: daily with an interval,
            // monthly by day number or by week and weekday, weekly on a list of days, or yearly
            // likewise. The end of the series then comes from NoEndDate, EndAfter with a count, or
            // EndBy with dates. Returns null when there is no recurrence object, for REGENERATING
            // and other types, or when building throws, for example on a non-numeric DayOfMonth.
            string step = "setRecurrenceForAppointment";
            Recurrence aRecurrence = null;
            DayOfTheWeek[] aWeekDaysArray = null;
            try
            {
                if (p_sysAppointmentItem.RecurrenceObject!=null)
                {
                    switch (p_sysAppointmentItem.RecurrenceObject.RecurrencePattern)
                    {
                        case TORTEZA.SysMessagingItems.RecType.DAILY:
                            // An interval of 0 or less builds a DailyPattern without start or
                            // interval; the start and end dates are set just after in both cases.
                            if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.Interval > 0)
                                aRecurrence = new Recurrence.DailyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate,
                                    p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.Interval);
                            else
                                aRecurrence = new Recurrence.DailyPattern();
                            aRecurrence.StartDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate;
                            aRecurrence.EndDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate;
                            // The end is chosen in this order: NoEndDate means never ending;
                            // otherwise a start later than the end date gives a count-limited
                            // series when Occurrence is positive, for example 5 occurrences;
                            // otherwise EndAfter sets the count and EndBy keeps the dates. If none
                            // applies, the dates set above remain.
                            if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.NoEndDate
                                || p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate >
                                p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate)
                            {
                                if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.NoEndDate)
                                {
                                    aRecurrence.NeverEnds();
                                }
                                else
                                {
                                    if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.Occurrence > 0)
                                    {
                                        aRecurrence.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.EndAfter)
                            {
                                aRecurrence.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.Occurrence;
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.DailyRecurrence.EndBy)
                            {
                                aRecurrence.StartDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate;
                                aRecurrence.EndDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate;
                            }
                            break;
                        case TORTEZA.SysMessagingItems.RecType.MONTHLY:
                            if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.RecSubType == TORTEZA.SysMessagingItems.RecSubType.TypeDayOfMonth)
                            {
                                // int.Parse reads DayOfMonth as text, so 15 gives the 15th;
                                // non-numeric text throws and the method returns null.
                                aRecurrence = new Recurrence.MonthlyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate,
                                     p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Interval, int.Parse(p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.DayOfMonth));
                            }
                            else
                            {
                                // The relative form uses only the first day from getWeekDays, so
                                // 1;3 means Monday only; an empty Week_Day yields null and
                                // indexing it throws into the catch.
                                aWeekDaysArray = getWeekDays(p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Week_Day);
                                // Week is an integer mapped by getWeekIndex, where 0 to 4 mean
                                // first to last.
                                DayOfTheWeekIndex aWeekIndex = getWeekIndex(p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Week);
                                aRecurrence = new Recurrence.RelativeMonthlyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate,
                                    p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Interval, aWeekDaysArray[0], aWeekIndex);
                            }
                            // For monthly patterns EndAfter is checked before NoEndDate, unlike
                            // daily and weekly, so a set EndAfter wins even when NoEndDate is also
                            // set.
                            if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.EndAfter)
                            {
                                aRecurrence.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Occurrence;
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.NoEndDate
                                || p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate >
                                p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate)
                            {
                                if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.NoEndDate)
                                    aRecurrence.NeverEnds();
                                else
                                {
                                    if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Occurrence > 0)
                                    {
                                        aRecurrence.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.MonthlyRecurrence.EndBy)
                            {
                                aRecurrence.StartDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate;
                                aRecurrence.EndDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate;
                            }
                            break;
                            
                        case TORTEZA.SysMessagingItems.RecType.WEEKLY:
                            // Weekly patterns take every day in the list, for example 1;3;5 for
                            // Monday, Wednesday and Friday.
                            aWeekDaysArray = getWeekDays(p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.WeekDays);
                            aRecurrence = new Recurrence.WeeklyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate,
                                p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.Interval, aWeekDaysArray);
                            // Same end rules as daily: NoEndDate first, then start after end with
                            // a positive count, then EndAfter, then EndBy.
                            if (p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.NoEndDate
                                || p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate >
                                p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate)
                            {
                                if (p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.NoEndDate)
                                {
                                    aRecurrence.NeverEnds();
                                }
                                else
                                {
                                    if (p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.Occurrence > 0)
                                    {
                                        aRecurrence.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.EndAfter)
                            {
                                aRecurrence.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.Occurrence;
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.WeeklyRecurrence.EndBy)
                            {
                                aRecurrence.StartDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate;
                                aRecurrence.EndDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate;
                            }
                            break;
                        case TORTEZA.SysMessagingItems.RecType.YEARLY:
                            // The month is converted once and used by both yearly forms.
                            Month _tempMonth = setMonthForAppointment(p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.MonthOfYearEnum);
                            if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.RecSubType == TORTEZA.SysMessagingItems.RecSubType.TypeDayOfMonth)
                            {
                                // The absolute yearly form parses DayOfMonth with int.Parse, so
                                // non-numeric text makes the method return null.
                                aRecurrence = new Recurrence.YearlyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate, _tempMonth,
                                    int.Parse(p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.DayOfMonth));
                            }
                            else
                            {
                                // The name of WeekDaysEnum is fed to getWeekDays, which knows
                                // English day names with exact case and the digits 0 to 6; a name
                                // it does not know leaves the slot at the DayOfTheWeek default.
                                aWeekDaysArray = getWeekDays(p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.WeekDaysEnum.ToString());
                                // The numeric value of WeekEnum goes to getWeekIndex, where 0 to 4
                                // mean first to last.
                                DayOfTheWeekIndex aWeekIndex = getWeekIndex((int)p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.WeekEnum);
                                aRecurrence = new Recurrence.RelativeYearlyPattern(p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate, _tempMonth, aWeekDaysArray[0], aWeekIndex);
                            }
                            // Yearly series do not test whether start is after end; NoEndDate
                            // wins, then EndAfter with a positive count, then EndBy.
                            if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.NoEndDate)
                            {
                                if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.NoEndDate)
                                    aRecurrence.NeverEnds();
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.EndAfter)
                            {
                                if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.Occurrence > 0)
                                {
                                    aRecurrence.NumberOfOccurrences = p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.Occurrence;
                                }
                            }
                            else if (p_sysAppointmentItem.RecurrenceObject.YearlyRecurrence.EndBy)
                            {
                                aRecurrence.StartDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceStartDate;
                                aRecurrence.EndDate = p_sysAppointmentItem.RecurrenceObject.RecurrenceEndDate;
                            }
                            break;
                        case TORTEZA.SysMessagingItems.RecType.REGENERATING:
                            break;
                        default:
                            break;
                    }

                }
            }
            catch (System.Exception ex)
            {
                // The error is logged and null, or a pattern built before the failure, is
                // returned.
                m_objLogFile.LogError("Office365Engine", step, ex);
            }
            return aRecurrence;
        }//end of getting reccurence for calendar

        /// <summary>
        /// Method continue to Task method to set The recurrence
        /// </summary>
        private Recurrence setRecurrenceForTask(TaskItem p_sysTaskItem)
        {
            // Same mapping as for appointments, reading the task's ObjectRecurrence; the monthly
            // end check differs in that EndAfter is taken only with a positive Occurrence. Returns
            // null when there is no recurrence object, for other pattern types, or when building
            // throws.
            string step = "setRecurrenceForTask";
            Recurrence aRecurrence = null;
            DayOfTheWeek[] aWeekDaysArray = null;
            try
            {
                if (p_sysTaskItem.ObjectRecurrence != null)
                {
                    switch (p_sysTaskItem.ObjectRecurrence.RecurrencePattern)
                    {
                        case TORTEZA.SysMessagingItems.RecType.DAILY:
                            // An interval of 0 or less gives a DailyPattern without interval;
                            // start and end dates are set next either way.
                            if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.Interval > 0)
                                aRecurrence = new Recurrence.DailyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate,
                                    p_sysTaskItem.ObjectRecurrence.DailyRecurrence.Interval);
                            else
                                aRecurrence = new Recurrence.DailyPattern();
                            aRecurrence.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;
                            aRecurrence.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate;
                            // End order as for appointments: NoEndDate, then start after end with
                            // a positive count, then EndAfter, then EndBy.
                            if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.NoEndDate
                                || p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate >
                                p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate)
                            {
                                if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.NoEndDate)
                                {
                                    aRecurrence.NeverEnds();
                                }
                                else
                                {
                                    if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.Occurrence > 0)
                                    {
                                        aRecurrence.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.DailyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.EndAfter)
                            {
                                aRecurrence.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.DailyRecurrence.Occurrence;
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.DailyRecurrence.EndBy)
                            {
                                aRecurrence.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;
                                aRecurrence.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate;
                            }
                            break;
                        case TORTEZA.SysMessagingItems.RecType.MONTHLY:
                            if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.RecSubType == TORTEZA.SysMessagingItems.RecSubType.TypeDayOfMonth)
                            {
                                // DayOfMonth is parsed with int.Parse; non-numeric text throws and
                                // null is returned.
                                aRecurrence = new Recurrence.MonthlyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate,
                                 p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Interval, int.Parse(p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.DayOfMonth));
                            }
                            else
                            {
                                // Only the first weekday of the list is used for the relative
                                // monthly form.
                                aWeekDaysArray = getWeekDays(p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Week_Day);
                                DayOfTheWeekIndex aWeekIndex = getWeekIndex(p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Week);
                                aRecurrence = new Recurrence.RelativeMonthlyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate,
                                    p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Interval, aWeekDaysArray[0], aWeekIndex);
                            }
                            // Requiring a positive Occurrence means EndAfter with a zero count
                            // falls through to the NoEndDate and EndBy tests.
                            if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.EndAfter
                                && p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Occurrence > 0)
                            {
                                aRecurrence.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Occurrence;
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.NoEndDate
                                || p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate >
                                p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate)
                            {
                                if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.NoEndDate)
                                    aRecurrence.NeverEnds();
                                else
                                {
                                    if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Occurrence > 0)
                                    {
                                        aRecurrence.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.MonthlyRecurrence.EndBy)
                            {
                                aRecurrence.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;
                                aRecurrence.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate;
                            }
                            break;
                        case TORTEZA.SysMessagingItems.RecType.WEEKLY:
                            // Weekly patterns take every listed day.
                            aWeekDaysArray = getWeekDays(p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.WeekDays);
                            aRecurrence = new Recurrence.WeeklyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate,
                                p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.Interval, aWeekDaysArray);
                            if (p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.NoEndDate
                                || p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate >
                                p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate)
                            {
                                if (p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.NoEndDate)
                                {
                                    aRecurrence.NeverEnds();
                                }
                                else
                                {
                                    if (p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.Occurrence > 0)
                                    {
                                        aRecurrence.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.Occurrence;
                                    }
                                }
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.EndAfter)
                            {
                                aRecurrence.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.Occurrence;
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.WeeklyRecurrence.EndBy)
                            {
                                aRecurrence.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;
                                aRecurrence.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate;
                            }
                            break;
                        case TORTEZA.SysMessagingItems.RecType.YEARLY:
                            // The month is converted once and used by both yearly forms.
                            Month _tempMonth = setMonthForAppointment(p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.MonthOfYearEnum);
                            if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.RecSubType == TORTEZA.SysMessagingItems.RecSubType.TypeDayOfMonth)
                            {
                                aRecurrence = new Recurrence.YearlyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate, _tempMonth,
                                    int.Parse(p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.DayOfMonth));
                            }
                            else
                            {
                                aWeekDaysArray = getWeekDays(p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.WeekDaysEnum.ToString());
                                DayOfTheWeekIndex aWeekIndex = getWeekIndex((int)p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.WeekEnum);
                                aRecurrence = new Recurrence.RelativeYearlyPattern(p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate, _tempMonth, aWeekDaysArray[0], aWeekIndex);
                            }
                            // NoEndDate wins, then EndAfter with a positive count, then EndBy;
                            // start after end is not tested for yearly series.
                            if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.NoEndDate)
                            {
                                if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.NoEndDate)
                                    aRecurrence.NeverEnds();
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.EndAfter)
                            {
                                if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.Occurrence > 0)
                                {
                                    aRecurrence.NumberOfOccurrences = p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.Occurrence;
                                }
                            }
                            else if (p_sysTaskItem.ObjectRecurrence.YearlyRecurrence.EndBy)
                            {
                                aRecurrence.StartDate = p_sysTaskItem.ObjectRecurrence.RecurrenceStartDate;
                                aRecurrence.EndDate = p_sysTaskItem.ObjectRecurrence.RecurrenceEndDate;
                            }
                            break;
                        default:
                            break;
                    }

                }
            }
            catch (System.Exception ex)
            {

                // The error is logged and null, or a pattern built before the failure, is
                // returned.
                m_objLogFile.LogError("Office365Engine", step, ex);
            }
            return aRecurrence;
        }//end of method to set Recurrence for Task
        /// <summary>
        /// converting enum TORTEZA.SysMessagingItems.Months to enum Microsoft.Exchange.WebServices.Data.Month
        /// </summary>
        private static Month setMonthForAppointment(TORTEZA.SysMessagingItems.Months p_Months)
        {
            // Static, and used by both recurrence builders. Maps each of the twelve month names
            // one to one; an unmatched value returns new Month(), the enum's default.
            string step = "setMonthForAppointment";

            // The default value is what the method returns if no case matches.
            Month aReturnValue = new Month();
            try
            {
                switch (p_Months)
                {
                    case TORTEZA.SysMessagingItems.Months.APRIL:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.April;
                        break;
                    case TORTEZA.SysMessagingItems.Months.AUGUST:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.August;
                        break;
                    case TORTEZA.SysMessagingItems.Months.DECEMBER:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.December;
                        break;
                    case TORTEZA.SysMessagingItems.Months.FEBRUARY:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.February;
                        break;
                    case TORTEZA.SysMessagingItems.Months.JANUARY:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.January;
                        break;
                    case TORTEZA.SysMessagingItems.Months.JULY:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.July;
                        break;
                    case TORTEZA.SysMessagingItems.Months.JUNE:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.June;
                        break;
                    case TORTEZA.SysMessagingItems.Months.MARCH:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.March;
                        break;
                    case TORTEZA.SysMessagingItems.Months.MAY:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.May;
                        break;
                    case TORTEZA.SysMessagingItems.Months.NOVEMBER:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.November;
                        break;
                    case TORTEZA.SysMessagingItems.Months.OCTOBER:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.October;
                        break;
                    case TORTEZA.SysMessagingItems.Months.SEPTEMBER:
                        aReturnValue = Microsoft.Exchange.WebServices.Data.Month.September;
                        break;
                    default:
                        break;
                }

            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError("Office365Engine", step, ex);
            }
            return aReturnValue;
        }//end of method setMonthForAppointment

        /// <summary>
        /// converting int value to enum DayOfTheWeekIndex
        /// </summary>
        private DayOfTheWeekIndex getWeekIndex(int p_WeekIndex)
        {
            // 0 to 4 give First, Second, Third, Fourth and Last, so a fifth-week setting maps to
            // Last; any other number returns new DayOfTheWeekIndex(), the enum's default.
            string step = "getWeekIndex";
            DayOfTheWeekIndex aIndex = new DayOfTheWeekIndex();
            try
            {
                switch (p_WeekIndex)
                {
                    case 0: aIndex = DayOfTheWeekIndex.First;
                        break;
                    case 1: aIndex = DayOfTheWeekIndex.Second;
                        break;
                    case 2: aIndex = DayOfTheWeekIndex.Third;
                        break;
                    case 3: aIndex = DayOfTheWeekIndex.Fourth;
                        break;
                    case 4: aIndex = DayOfTheWeekIndex.Last;
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.LogError("Office365Engine", step, ex);
            }
            return aIndex;
        }

        /// <summary>
        /// converting strings like weekdays to enum type DayOfTheWeek[]
        /// </summary>
        private DayOfTheWeek[] getWeekDays(string p_WeekDays)
        {
            // Splits a semicolon list and maps each token, either a digit 0 to 6 with 0 as Sunday
            // or an English day name with exact case, to DayOfTheWeek. For example 1;3;5 gives
            // Monday, Wednesday and Friday. Null or empty input returns null.
            DayOfTheWeek[] aWeekDayArray = null;
            int intTimes = 0;
            try
            {
                if (string.IsNullOrEmpty(p_WeekDays))
                {
                    return aWeekDayArray;
                }

                #region day of week as a string
                string[] _WeekDaysNoArray;

                String[] separators = new String[] { ";" };
                // Empty pieces are dropped, but pieces are not trimmed, so a token such as space
                // plus 3 matches no case.
                _WeekDaysNoArray = p_WeekDays.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                intTimes = _WeekDaysNoArray.Length;
                // The array is sized to the token count, so a token that matches no case leaves
                // its slot at the DayOfTheWeek default rather than shortening the array.
                aWeekDayArray = new DayOfTheWeek[intTimes];

                for (int i = 0; i < intTimes; i++)
                {
                    switch (_WeekDaysNoArray[i])
                    {
                        case "1":
                        case "Monday":
                            aWeekDayArray[i] = DayOfTheWeek.Monday;
                            break;
                        case "2":
                        case "Tuesday":
                            aWeekDayArray[i] = DayOfTheWeek.Tuesday;
                            break;
                        case "3":
                        case "Wednesday":
                            aWeekDayArray[i] = DayOfTheWeek.Wednesday;
                            break;
                        case "4":
                        case "Thursday":
                            aWeekDayArray[i] = DayOfTheWeek.Thursday;
                            break;
                        case "5":
                        case "Friday":
                            aWeekDayArray[i] = DayOfTheWeek.Friday;
                            break;
                        case "6":
                        case "Saturday":
                            aWeekDayArray[i] = DayOfTheWeek.Saturday;
                            break;
                        case "0":
                        case "Sunday":
                            aWeekDayArray[i] = DayOfTheWeek.Sunday;
                            break;
                    }
                }
                #endregion day of week as a string
            }

            catch (Exception Unknown)
            {
                m_objLogFile.LogError("Office365Engine", "getWeekDays", Unknown);
            }
            return aWeekDayArray;
        }//end of method getWeekDays

        #endregion recurrence methods

        /// <summary>
        /// To get the folder class for a new folder in target Side-in O365 mode
        /// </summary>
        private string GetFolderType(string p_objFolderType)
        {
            // Maps a folder type name to an EWS folder class string: All, NOTE, OTHERS and any
            // unknown name give IPF.Note, CONTACT and CONTACTGROUP share IPF.Contact, and
            // APPOINTMENT, TASK, JOURNAL and STICKYNOTE get their own classes. Matching is
            // case-sensitive. Only an empty input returns the empty string, which AddFolder does
            // not pass since it checks the text first.
            string step = "GetFolderType";
            string strFolder = "";
            try
            {
                if (!string.IsNullOrEmpty(p_objFolderType))
                {
                    #region choosing folder type
                    switch (p_objFolderType)
                    {
                        case "All":
                        case "NOTE":
                        case "OTHERS":
                            strFolder = "IPF.Note";
                            break;
                        case "APPOINTMENT":
                            strFolder = "IPF.Appointment";
                            break;
                        case "CONTACT":
                        case "CONTACTGROUP":
                            strFolder = "IPF.Contact";
                            break;
                        case "TASK":
                            strFolder = "IPF.Task";
                            break;
                        case "JOURNAL":
                            strFolder = "IPF.Journal";
                            break;
                        case "STICKYNOTE":
                            strFolder = "IPF.StickyNote";
                            break;
                        default:
                            strFolder = "IPF.Note";//default is considred as Note
                            break;
                    }
                    #endregion choosing folder type
                }
            }
            catch (System.Exception exp)
            {
                m_objLogFile.LogError("Office365Engine", step, exp);

            }
            return strFolder;
        }

		#region O365 Methods
		/// <summary>
		/// Accepts a server certificate only when no SslPolicyErrors were raised, so any name,
		/// chain or availability error refuses the TLS connection; being installed on
		/// ServicePointManager, it applies to every HTTPS connection of the process.
		/// </summary>
		private bool RemoteCertificateValidationCallback(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
		}

		/// <summary>
		/// Lets autodiscover follow a redirect only to one exact, case-sensitive URL; every other
		/// redirect is refused, which makes AutodiscoverUrl throw and Authenticate return null.
		/// </summary>
		private bool RedirectionUrlValidationCallback(string redirectionUrl)
		{
			bool result = false;
			if (redirectionUrl == "https://autodiscover-s.outlook.com/autodiscover/autodiscover.xml")
			{
				result = true;
			}
			return result;
		}
		#endregion

		#region EXPORT PROGRESS METHODS----methods to manage export progress
		/// <summary>
		/// method to deSerialize the objPath path with objects .the caller of this method will be responsinble for deleting the files from expPath torealse space.however this method do the same in 
		/// the worst scenario its done with the proper regard so this method will do the same.
		/// </summary>
		/// <param name="SerializeobjPath">it is the obj path from where values will be read .</param>
		internal bool DeSerializeObjects(string SerializeobjPath)
		{
			// Replays the queue file: opens it, then reads m_noOfSerItem objects in the order they
			// were written, storing each in m_objSerializeParams and raising
			// eve_ExportDeserialisedObj with it. Returns true when the loop finishes or is
			// stopped, false when the file is missing or a read or a handler throws.
			string step = "DeSerializeObjects";
			BinaryFormatter objBinaryFormat = null;
			System.IO.Stream objStream = null;
			bool blResult = false;
			try
			{
				objBinaryFormat = new BinaryFormatter();
				// A missing file returns false before anything is opened or deleted.
				if (!System.IO.File.Exists(SerializeobjPath))
					return false;
				// If opening fails, the error is logged and objStream stays null; the first
				// Deserialize then throws and false is returned, unless m_noOfSerItem is zero, in
				// which case nothing is read and the result is true.
				objStream = System.IO.File.Open(SerializeobjPath, FileMode.Open);


			}
			catch (Exception Unknown)
			{
				m_objLogFile.LogError("Office365Engine", step, Unknown);

			}
			try
			{
				#region process descriptions
				/*aim of this loop is to iterate the ser file n number of times to recover the exedAndFailed objects after export failed or rest of the objects which needs to be exported before progran quiets.
				 * given thet the objects number is large in size,as objects are deserilzed one by one using stream the size it takes will be minimum (current size of object that needs to processed) ,its not like all will be loaded in one thread.in worst case
				 * the whole 5gb or morethan final ser + original file will be processed when program complete.that is expected action.
				 * to make the objects are equally processed 
				 */
				#endregion process descriptions
				for (int i = 0; i < m_noOfSerItem; i++)
				{
					// The stop flag is tested before each object, so a stop requested during a
					// handler takes effect once that handler returns; the objects not yet read are
					// not delivered.
					if (!isExportStopped)
					{
						// BinaryFormatter reads the objects back one at a time in the order
						// SeriliazeFailedObject appended them; reading past the last object
						// throws, so m_noOfSerItem must not exceed the number in the file.
						m_objSerializeParams = (SerializeParams)objBinaryFormat.Deserialize(objStream);
						if (eve_ExportDeserialisedObj != null)
						{
							m_isItemDeSerialised = true;
							// The handler runs synchronously on this thread; an exception from it
							// ends the loop through the catch and the method returns false.
							eve_ExportDeserialisedObj(m_objSerializeParams);
						}
					}
					else
						break; //break the loop without processing rest of SerialisedObjects form file
				}
				// True also when the loop was cut short by isExportStopped. m_noOfSerItem is not
				// reduced here, so a later call expects the same count again.
				blResult = true;
			}
			catch (Exception Unknown)
			{
				m_objLogFile.LogError("Office365Engine", step, Unknown);

			}
			finally
			{
				// An opened file is closed and deleted, also after a failed deserialize, so the
				// caller cannot replay the same file twice; a file that could not be opened stays.
				if (objStream != null)
				{
					objStream.Close();
					if (System.IO.File.Exists(SerializeobjPath))
					{
						System.IO.File.Delete(SerializeobjPath);
					}
				}
			}
			return blResult;

		}

		/// <summary>
		/// method to Serialize the objects.its to seperate the objects that has processed all actions but failed in savein conditonser OR objects since expot stopped
		/// </summary>
		/// <param name="SerializeobjPath">objPath where obj will be moved in.</param>
		/// <param name="p_ObjSerializeParam">The object to be ser in file</param>
		/// <returns>returns the status true on success else false</returns>
		internal bool SeriliazeFailedObject(string SerializeobjPath, SerializeParams p_ObjSerializeParam)
		{
			// Appends one SerializeParams to the queue file with BinaryFormatter, creating the
			// file on first use, and counts it in m_noOfSerItem so that DeSerializeObjects knows
			// how many objects to read. Returns true only when the write succeeded; the stream is
			// closed after every call.
			string step = "SeriliazeFailedObject";
			// The flag is raised before the path check, so even a call with an empty path marks
			// the export as paused.
			m_IsPaused = true;//NOTE IsPaused will be true only when we call this function
			BinaryFormatter objBinaryFormat;
			System.IO.Stream objStream = null;
			objBinaryFormat = new BinaryFormatter();
			bool blResult = false;
			try
			{
				if (string.IsNullOrEmpty(SerializeobjPath))
				{
					// An empty path is logged and false returned; nothing is written or counted.
					m_objLogFile.LogError("Office365Engine", step, "SerializeFilePath is null.");
					return false;
				}
				else
				{
					// Append positions the stream at the end, so successive calls build one file
					// of objects written back to back; for a new file OpenOrCreate starts at
					// offset zero.
					if (!System.IO.File.Exists(SerializeobjPath))
						objStream = System.IO.File.Open(SerializeobjPath, FileMode.OpenOrCreate);
					else
						objStream = System.IO.File.Open(SerializeobjPath, FileMode.Append);//to append the rest of objects append the file
				}
			}
			catch (System.Exception Unknown)
			{
				m_objLogFile.LogError("Office365Engine", step, Unknown);
			}
			try
			{
				// If the open above failed, objStream is null here and this call throws into the
				// catch below, so the item is not stored and false is returned.
				objBinaryFormat.Serialize(objStream, p_ObjSerializeParam);
				// Counted only after Serialize returns, so a failed write does not raise the count
				// the reader relies on. SerializeParams must be serializable for BinaryFormatter,
				// or this call throws and false is returned.
				m_noOfSerItem++;
				blResult = true;
				m_isItemSerialised = true;
			}
			catch (Exception Unknown)
			{
				m_objLogFile.LogError("Office365Engine", step, Unknown);
			}
			finally
			{
				// Closing after each object releases the file between calls, so DeSerializeObjects
				// can later open and delete it.
				if (objStream != null)
					objStream.Close();

			}
			return blResult;
		}

		/// <summary>
		/// method to stop the export process ,to manage export progress
		/// </summary>
		internal bool StopExportProcess()
		{
			// Only sets isExportStopped, which DeSerializeObjects checks before reading each
			// object; the returned value is false on every path.
			string step = "StopExportProcess";
			bool blResult = false;
			try
			{
				isExportStopped = true;
			}
			catch (Exception Unknown)
			{
				m_objLogFile.LogError("Office365Engine", step, Unknown);
			}
			return blResult;
		}
		#endregion 

    }//end of class Office365Engine

}//end of namespace Office365
