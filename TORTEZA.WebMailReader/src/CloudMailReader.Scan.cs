#region using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Services;
using Google.Contacts;
using Google.GData.Client;
using Google.GData.Extensions;
using Logger;
using TORTEZA.MailExaminerCommon;
using TORTEZA.MessagingHelper;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.Reader.Reader2.ICloudReader;
using TORTEZA.SysMessagingItems;

#endregion

namespace TORTEZA.WebMailReader
{
    #region Helper types

    /// <summary>
    /// How a reader's work ended; GetLastErrorCode hands the value to ReaderManager, which reads 2 as
    /// the user done, 5 as stopped and 1 or 3 as to be resumed. Names spelt two ways share one value.
    /// </summary>
    public enum ErrorCode_Messages
    {
        Other = 0,
        NetworkNotAvaliable = 1,
        NetworkNorAvaliable = NetworkNotAvaliable,
        DownloadCompleted = 2,
        Demo_Download_Completed = DownloadCompleted,
        NetworkFaulty = 3,
        AuthenticationFailed = 4,
        StopProcessing = 5,
        DownloadingStopExplicitly = StopProcessing,
        NoMailFound = 6
    }

    /// <summary>
    /// The read state of a mail on the server, kept as the value of a folder's UID list.
    /// </summary>
    public enum Flags
    {
        Read, Unread
    }

    /// <summary>
    /// One IMAP command and how its reply is read: into DownloadingString, or appended to fileName.
    /// result and isMailProper stay true unless the reply shows a failure.
    /// </summary>
    public class ReceiveResponseParams
    {
        public string command;
        public SslStream ssl;
        public bool bAppendDataTofile;
        public string fileName;
        public bool result = true;
        public bool isMailProper = true;
        public bool isForceFullyCloseConnection;
        public bool RetryDownloading;
        public bool chkforOK_MSG;
        public string DownloadingString;
    }

    /// <summary>
    /// A mail delivered from a folder.
    /// </summary>
    [Serializable]
    public class MailEntry
    {
        public string Mail_Uid;
    }

    /// <summary>
    /// The state of one folder of a mailbox: its IMAP name (quoted for SELECT), the folder raised for
    /// it, the mails delivered (by unique id), the last delivered UID ("COMPLETED" when done) and the
    /// UIDs given up on. It is what Serialize keeps for a resume.
    /// </summary>
    [Serializable]
    public class FolderContainEntry
    {
        public string DownloadFolderName;
        public Folder foder;
        public string LastDownloadedUID;
        public Dictionary<string, MailEntry> MailList;
        public List<string> SkippedUids;
    }

    /// <summary>
    /// What iterateMailIDList downloads: one folder's UIDs with their read state.
    /// </summary>
    public class ThreadData
    {
        public FolderID folderId;
        public string folderName;
        public string folderPath;
        public string destinationPath;
        public DownloadParams downLoadParams;
        public Dictionary<string, string> mailIDDictionary;
        public bool ResumeDownload;
    }

    /// <summary>
    /// A mail that was fetched but could not be delivered.
    /// </summary>
    public class ImproperMailInfo
    {
        public string EMLPath;
        public string Subject;
        public string UID;
        public string FolderName;
        public FolderID FolderId;
        public string FolderPath;
        public bool Unread;
    }

    /// <summary>
    /// A download limit for a time slot.
    /// </summary>
    public class ThrottleEntry
    {
        public DateTime StartTime;
        public DateTime EndTime;
        public int ThrottleValue;
    }

    #endregion

    public partial class CloudMailReader : ICloudReader
    {
        #region Constants

        private const string CLASS_NAME = "CloudMailReader";
        private const int RETRY_DOWNLOADING_COUNT = 3;
        private const int DETECT_BAD_DATA_ATTEMPT_COUNT = 10;
        private const int RECEIVE_tIMEOUT = 120000;

        #endregion

        #region Fields

        private ExceptionLogger m_objLogFile = new ExceptionLogger(CLASS_NAME);
        private readonly object lockThis = new object();
        private Guid m_ReaderGuid = Guid.NewGuid();
        private string m_hostName;
        private int PortNumber;
        private string m_sUserName;
        private string m_sPassword;
        private string m_DestinationPath;
        private string m_strDeSerialiseFilePath;
        private bool m_IsDemo;
        private int m_DemoMailCount;
        private int m_iUserIndex;
        private DownloadParams m_downLoadParams;
        private ErrorCode_Messages LastErrorCode = ErrorCode_Messages.Other;
        private volatile bool m_bStopProcess;
        private bool m_bPauseProcess;
        private bool m_bInternetConnection = true;
        private bool isUse_Max_Value;
        private int m_NumberOf_Zero_Bytes_occur;
        private int m_iLimitReach_MailCount;
        private int m_intThreadCounter;
        private ManualResetEvent m_ManualResetEvent = new ManualResetEvent(false);
        private ManualResetEvent m_StopingEvent;
        private TcpClient m_tcpClient;
        private SslStream sslGlobalStream;
        private RemoteCertificateValidationCallback m_objCertValidationCallback;
        private Mailbox m_objMailbox;
        private Dictionary<string, FolderContainEntry> m_folderList = new Dictionary<string, FolderContainEntry>();
        private Dictionary<string, ImproperMailInfo> m_InvalidMailList = new Dictionary<string, ImproperMailInfo>();
        private List<ThrottleEntry> m_ThrottleValueList;
        private UserCredential m_objUserCredential;

        #endregion

        #region Events

        public event MailFound eGetMail;
        public event NetworkFailure eveNetworkFailure;
        public event FolderItemsCompletion eFolderItemsCompletion;
        public event UpdatePercentage eGetPercentage;
        public event MailboxFound eGetMailbox;
        public event FolderFound eGetFolder;
        public event CalendarFound eventCalendarFound;
        public event ContactFound eventContactFound;
        public event DocumentFound eventDocumentFound;
        public event DocumentFailure eventDocumentFailure;
        public event MailboxCompletion eventMailboxCompletion;
        public event Documentdownload eveDocumentdownload;
        public event CalendarEntry eveCalendarEntry;
        public event ContactEntry eveContactEntry;

        #endregion

        #region Constructor

        /// <summary>
        /// Takes the server, the account, the folder the .eml files go to, the demo flag and the file
        /// a resume reads its state from. The key is the reader framework's, checked by nothing here.
        /// </summary>
        public CloudMailReader(CreateCloudParams p_objCreateCloudParams, string p_strKey)
        {
            try
            {
                m_hostName = p_objCreateCloudParams.HostName;
                PortNumber = p_objCreateCloudParams.PortNumber;
                m_sUserName = p_objCreateCloudParams.UserName;
                m_sPassword = p_objCreateCloudParams.Password;
                m_DestinationPath = p_objCreateCloudParams.m_strDestinationPath;
                m_strDeSerialiseFilePath = p_objCreateCloudParams.m_strDeSerialiseFilePath;
                m_IsDemo = p_objCreateCloudParams.m_IsDemoVersion;
                m_objUserCredential = p_objCreateCloudParams.m_objUserCredential;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "CloudMailReader", ex);
            }
        }

        #endregion

        #region ICloudReader

        public Guid GetReaderGuid()
        {
            return m_ReaderGuid;
        }

        /// <summary>
        /// Reads each user's mailbox of the list. The host asks for PL_DATA_File, but processFolderItems
        /// reads the server only under S_E_T_U_P, so the scan runs as that: each folder's UIDs are
        /// listed and its mails downloaded and raised, the folder then marked COMPLETED; the user's
        /// calendars and contacts follow, as the scan's item kinds ask.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Scan(DownloadParams p_objDownloadParams)
        {
            try
            {
                m_downLoadParams = p_objDownloadParams;
                m_downLoadParams.m_objScanType = ScanType.S_E_T_U_P;
                m_iUserIndex = 0;
                ScanUsers();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Scan", ex);
            }
            return LastErrorCode == ErrorCode_Messages.DownloadCompleted;
        }

        public int GetLastErrorCode(out string p_strErrorMessage)
        {
            p_strErrorMessage = LastErrorCode.ToString();
            return (int)LastErrorCode;
        }

        /// <summary>
        /// Asks the scan to stop; it stops before the next mail.
        /// </summary>
        public void StopProcess()
        {
            m_bStopProcess = true;
        }

        /// <summary>
        /// Saves what is done (each folder's state, the user reached, the mails delivered) to the file
        /// that Resume reads.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Serialize(string p_strSerializePath)
        {
            try
            {
                using (FileStream l_objStream = File.Create(p_strSerializePath))
                    new BinaryFormatter().Serialize(l_objStream, new object[] { m_folderList, m_iUserIndex, m_DemoMailCount });
                m_strDeSerialiseFilePath = p_strSerializePath;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Serialize", ex);
            }
        }

        /// <summary>
        /// Clears the stop request and the last error, ready for a Resume.
        /// </summary>
        public void Reset()
        {
            m_bStopProcess = false;
            LastErrorCode = ErrorCode_Messages.Other;
        }

        /// <summary>
        /// Goes on with the last scan from the saved state: folders done are skipped and mails
        /// delivered are not fetched again.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Resume()
        {
            try
            {
                if (File.Exists(m_strDeSerialiseFilePath))
                {
                    object[] l_arrState;
                    using (FileStream l_objStream = File.OpenRead(m_strDeSerialiseFilePath))
                        l_arrState = (object[])new BinaryFormatter().Deserialize(l_objStream);
                    m_folderList = (Dictionary<string, FolderContainEntry>)l_arrState[0];
                    m_iUserIndex = (int)l_arrState[1];
                    m_DemoMailCount = (int)l_arrState[2];
                }
                ScanUsers();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "Resume", ex);
            }
        }

        #endregion

        #region Scan helpers

        /// <summary>
        /// Scans the users from m_iUserIndex on; a stop or a lost connection leaves the index at the
        /// user to resume.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScanUsers()
        {
            for (; m_iUserIndex < m_downLoadParams.UserList.Count; m_iUserIndex++)
            {
                ScanMailbox(m_downLoadParams.UserList[m_iUserIndex].ToString());
                if (LastErrorCode == ErrorCode_Messages.StopProcessing || LastErrorCode == ErrorCode_Messages.NetworkNotAvaliable
                    || LastErrorCode == ErrorCode_Messages.NetworkFaulty)
                    return;
            }
        }

        /// <summary>
        /// Signs in as the user, raises the mailbox and, when mails are asked for, its folders
        /// (IncludeFoldrList applied), then downloads each folder not yet completed, reads the
        /// calendars and contacts when asked for and raises the mailbox's completion.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ScanMailbox(string p_strUserName)
        {
            SslStream l_objSsl = null;
            List<string> l_lstFolders = new List<string>();
            List<string> l_lstFolderIDs = new List<string>();
            try
            {
                LastErrorCode = ErrorCode_Messages.Other;
                m_sUserName = p_strUserName;
                m_objMailbox = new Mailbox();
                m_objMailbox.m_objMailboxID = new MailboxID();
                m_objMailbox.m_objMailboxID.m_strReaderID = m_ReaderGuid.ToString();
                m_objMailbox.m_objMailboxID.m_strMailboxID = p_strUserName;
                m_objMailbox.m_strMailboxName = p_strUserName;

                CreateTCPForEmails(ref m_tcpClient);
                l_objSsl = new SslStream(m_tcpClient.GetStream());
                l_objSsl.ReadTimeout = RECEIVE_tIMEOUT;
                if (!AuthenticateAndLogin(ref l_objSsl))
                    throw new InvalidOperationException("sign-in failed");
                if (eGetMailbox != null)
                    eGetMailbox(m_objMailbox);

                if (m_downLoadParams.m_ObjScanObjectList.bCkhMail)
                    GetAllFolders(l_objSsl, ref l_lstFolders);
                foreach (string l_strName in l_lstFolders)
                {
                    string l_strDisplay = FromModifiedUTF7String(l_strName) ?? l_strName;
                    // Gmail's sent, draft and trash folders are the labels the host names by their tags.
                    l_strDisplay = l_strDisplay.Replace("[Gmail]/Sent Mail", "SENT").Replace("[Gmail]/Drafts", "DRAFT").Replace("[Gmail]/Trash", "TRASH");
                    string l_strLeaf = l_strDisplay.Substring(l_strDisplay.LastIndexOf('/') + 1);
                    if (m_downLoadParams.IsIncludeFolders && m_downLoadParams.IncludeFoldrList != null
                        && !m_downLoadParams.IncludeFoldrList.Contains(l_strDisplay) && !m_downLoadParams.IncludeFoldrList.Contains(l_strLeaf))
                        continue;

                    string l_strFolderID = p_strUserName + "/" + l_strName;
                    if (!m_folderList.ContainsKey(l_strFolderID))
                    {
                        FolderContainEntry l_objEntry = new FolderContainEntry();
                        l_objEntry.DownloadFolderName = "\"" + l_strName + "\"";
                        l_objEntry.MailList = new Dictionary<string, MailEntry>();
                        l_objEntry.SkippedUids = new List<string>();
                        l_objEntry.foder = new Folder();
                        l_objEntry.foder.m_FolderType = FolderType.Mail;
                        l_objEntry.foder.m_strFolderName = l_strLeaf;
                        l_objEntry.foder.m_strMailboxName = p_strUserName;
                        // The writer keys a folder by "\\" and its segments; with the hierarchy kept
                        // it lies under the mailbox's own folder.
                        l_objEntry.foder.m_folderPath = "\\\\" + (m_downLoadParams.m_bMaintainFolderHiearchy ? p_strUserName + "\\" : "")
                            + l_strDisplay.Replace('/', '\\');
                        m_folderList.Add(l_strFolderID, l_objEntry);
                    }
                    l_lstFolderIDs.Add(l_strFolderID);
                    // The folder kept is the one raised, so a rename by the host reaches its mails.
                    if (eGetFolder != null)
                        eGetFolder(m_folderList[l_strFolderID].foder);
                }
                logout(l_objSsl, 1);

                CloudGetParams l_objGetParams = GetCloudGetParams();
                foreach (string l_strFolderID in l_lstFolderIDs)
                {
                    if (m_bStopProcess)
                    {
                        LastErrorCode = ErrorCode_Messages.StopProcessing;
                        return;
                    }
                    if (m_IsDemo && m_DemoMailCount >= 100)
                        break;
                    if (m_folderList[l_strFolderID].LastDownloadedUID == "COMPLETED")
                        continue;
                    FolderID l_objFolderID = new FolderID();
                    l_objFolderID.m_strFolderID = l_strFolderID;
                    l_objFolderID.m_objMailboxId = m_objMailbox.m_objMailboxID;
                    processFolderItems(l_objGetParams, l_objFolderID);
                    if (LastErrorCode != ErrorCode_Messages.DownloadCompleted)
                        return;
                }
                if (m_downLoadParams.m_ObjScanObjectList.bCkhCalendar && !ScanCalendars(p_strUserName))
                    return;
                if (m_downLoadParams.m_ObjScanObjectList.bCkhContact && !ScanContacts(p_strUserName))
                    return;
                // A stop while the folders were listed leaves none to download: the mailbox is not done.
                LastErrorCode = m_bStopProcess ? ErrorCode_Messages.StopProcessing : ErrorCode_Messages.DownloadCompleted;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ScanMailbox", ex);
                // Failing before the folders are listed is a failed sign-in unless the network is gone.
                if (LastErrorCode == ErrorCode_Messages.Other || LastErrorCode == ErrorCode_Messages.AuthenticationFailed)
                    LastErrorCode = InternetConnectionCheck() ? ErrorCode_Messages.AuthenticationFailed : ErrorCode_Messages.NetworkNotAvaliable;
            }
            finally
            {
                if (l_objSsl != null)
                    l_objSsl.Close();
                CloseTCPForEmail(ref m_tcpClient);
                if ((LastErrorCode == ErrorCode_Messages.DownloadCompleted || LastErrorCode == ErrorCode_Messages.AuthenticationFailed)
                    && eventMailboxCompletion != null)
                {
                    ClsMailboxCompletion l_objCompletion = new ClsMailboxCompletion();
                    l_objCompletion.UserName = p_strUserName;
                    l_objCompletion.ErrorCode = (int)LastErrorCode;
                    eventMailboxCompletion(l_objCompletion);
                }
            }
        }

        /// <summary>
        /// Raises each event of the user's Google calendars (eveCalendarEntry, with the calendar's
        /// name), within the calendar date filter when it is on. A calendar read to its end is
        /// marked COMPLETED and the events raised are kept, so a resume raises none twice. False
        /// when stopped (StopProcessing) or when the calendars can't be read (the sign-in refused,
        /// or the network lost).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ScanCalendars(string p_strUserName)
        {
            try
            {
                CalendarService l_objService = new CalendarService(new BaseClientService.Initializer
                {
                    HttpClientInitializer = m_objUserCredential,
                    ApplicationName = m_downLoadParams.POCParamObject != null ? m_downLoadParams.POCParamObject.GoogleDeveloperAppName : null
                });
                FilterOption l_objFilter = m_downLoadParams.m_objGetParams != null ? m_downLoadParams.m_objGetParams.ObjectFilter : null;
                foreach (CalendarListEntry l_objCalendar in l_objService.CalendarList.List().Execute().Items)
                {
                    FolderContainEntry l_objEntry = GetItemsEntry("calendar:" + p_strUserName + "/" + l_objCalendar.Id, l_objCalendar.Summary);
                    if (l_objEntry.LastDownloadedUID == "COMPLETED")
                        continue;
                    EventsResource.ListRequest l_objRequest = l_objService.Events.List(l_objCalendar.Id);
                    // Both days of the filter are included.
                    if (l_objFilter != null && l_objFilter.bIsCalFilter)
                    {
                        l_objRequest.TimeMin = l_objFilter.ObjDateCalFrom.Date;
                        l_objRequest.TimeMax = l_objFilter.ObjDateCalTo.Date.AddDays(1);
                    }
                    foreach (Event l_objEvent in l_objRequest.Execute().Items)
                    {
                        if (m_bStopProcess)
                        {
                            LastErrorCode = ErrorCode_Messages.StopProcessing;
                            return false;
                        }
                        if (l_objEntry.MailList.ContainsKey(l_objEvent.Id))
                            continue;
                        if (eveCalendarEntry != null)
                            eveCalendarEntry(ToAppointmentItem(l_objEvent), l_objCalendar.Summary, p_strUserName);
                        l_objEntry.MailList.Add(l_objEvent.Id, new MailEntry { Mail_Uid = l_objEvent.Id });
                    }
                    l_objEntry.LastDownloadedUID = "COMPLETED";
                }
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ScanCalendars", ex);
                LastErrorCode = InternetConnectionCheck() ? ErrorCode_Messages.AuthenticationFailed : ErrorCode_Messages.NetworkNotAvaliable;
                return false;
            }
        }

        /// <summary>
        /// Raises each of the user's Google contacts (eventContactFound), in the demo version no
        /// more than its contact limit. Contacts raised are kept and the list is marked COMPLETED
        /// when read to its end, so a resume raises none twice. False as for ScanCalendars.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ScanContacts(string p_strUserName)
        {
            try
            {
                FolderContainEntry l_objEntry = GetItemsEntry("contacts:" + p_strUserName, "Contacts");
                if (l_objEntry.LastDownloadedUID == "COMPLETED")
                    return true;
                ContactsRequest l_objRequest = new ContactsRequest(new RequestSettings(
                    m_downLoadParams.POCParamObject != null ? m_downLoadParams.POCParamObject.GoogleDeveloperAppName : null,
                    new OAuth2Parameters { AccessToken = m_objUserCredential.Token.AccessToken }));
                foreach (Contact l_objContact in l_objRequest.GetContacts().Entries)
                {
                    if (m_bStopProcess)
                    {
                        LastErrorCode = ErrorCode_Messages.StopProcessing;
                        return false;
                    }
                    if (m_IsDemo && l_objEntry.MailList.Count >= m_downLoadParams.demolimit.Contactdemolimit)
                        break;
                    if (l_objEntry.MailList.ContainsKey(l_objContact.Id))
                        continue;
                    if (eventContactFound != null)
                        eventContactFound(ToContactItem(l_objContact));
                    l_objEntry.MailList.Add(l_objContact.Id, new MailEntry { Mail_Uid = l_objContact.Id });
                }
                l_objEntry.LastDownloadedUID = "COMPLETED";
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ScanContacts", ex);
                LastErrorCode = InternetConnectionCheck() ? ErrorCode_Messages.AuthenticationFailed : ErrorCode_Messages.NetworkNotAvaliable;
                return false;
            }
        }

        /// <summary>
        /// The kept state of a user's calendar or contacts, made on first use.
        /// </summary>
        private FolderContainEntry GetItemsEntry(string p_strKey, string p_strName)
        {
            if (!m_folderList.ContainsKey(p_strKey))
                m_folderList.Add(p_strKey, new FolderContainEntry { DownloadFolderName = p_strName, MailList = new Dictionary<string, MailEntry>() });
            return m_folderList[p_strKey];
        }

        /// <summary>
        /// A Google calendar event as the item model holds it; attendees separated by ';'.
        /// </summary>
        private AppointmentItem ToAppointmentItem(Event p_objEvent)
        {
            AppointmentItem l_objItem = new AppointmentItem();
            l_objItem.Subject = p_objEvent.Summary;
            l_objItem.Body = p_objEvent.Description;
            l_objItem.Location = p_objEvent.Location;
            l_objItem.AllDayEvent = p_objEvent.Start.Date != null;
            l_objItem.Start = p_objEvent.Start.DateTime ?? DateTime.ParseExact(p_objEvent.Start.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            l_objItem.End = p_objEvent.End.DateTime ?? DateTime.ParseExact(p_objEvent.End.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            l_objItem.Organizer = p_objEvent.Organizer != null ? p_objEvent.Organizer.Email : null;
            if (p_objEvent.Attendees != null)
            {
                l_objItem.RequiredAttendees = string.Join(";", p_objEvent.Attendees.Where(a => a.Optional != true).Select(a => a.Email));
                l_objItem.OptionalAttendees = string.Join(";", p_objEvent.Attendees.Where(a => a.Optional == true).Select(a => a.Email));
            }
            return l_objItem;
        }

        /// <summary>
        /// A Google contact as the item model holds it: names, the first three e-mail addresses,
        /// phone numbers and addresses by their kind, job title and department.
        /// </summary>
        private ContactItem ToContactItem(Contact p_objContact)
        {
            ContactItem l_objItem = new ContactItem();
            l_objItem.Subject = p_objContact.Name.FullName;
            l_objItem.FileAs = p_objContact.Name.FullName;
            l_objItem.FirstName = p_objContact.Name.GivenName;
            l_objItem.MiddleName = p_objContact.Name.AdditionalName;
            l_objItem.LastName = p_objContact.Name.FamilyName;
            l_objItem.Title = p_objContact.Name.NamePrefix;
            l_objItem.Suffix = p_objContact.Name.NameSuffix;
            string[] l_arrEmails = p_objContact.Emails.Select(m => m.Address).Concat(new string[3]).ToArray();
            l_objItem.Email1Address = l_arrEmails[0];
            l_objItem.Email2Address = l_arrEmails[1];
            l_objItem.Email3Address = l_arrEmails[2];
            foreach (PhoneNumber l_objPhone in p_objContact.Phonenumbers)
            {
                if (l_objPhone.Rel == ContactsRelationships.IsMobile)
                    l_objItem.MobileTelephoneNumber = l_objPhone.Value;
                else if (l_objPhone.Rel == ContactsRelationships.IsWork)
                    l_objItem.BusinessTelephoneNumber = l_objPhone.Value;
                else if (l_objPhone.Rel == ContactsRelationships.IsHome)
                    l_objItem.HomeTelephoneNumber = l_objPhone.Value;
                else if (l_objPhone.Rel == ContactsRelationships.IsWorkFax)
                    l_objItem.BusinessFaxNumber = l_objPhone.Value;
                else if (l_objPhone.Rel == ContactsRelationships.IsHomeFax)
                    l_objItem.HomeFaxNumber = l_objPhone.Value;
                else
                    l_objItem.OtherTelephoneNumber = l_objPhone.Value;
            }
            foreach (Organization l_objOrganization in p_objContact.Organizations.Take(1))
            {
                l_objItem.JobTitle = l_objOrganization.Title;
                l_objItem.Department = l_objOrganization.Department;
            }
            foreach (StructuredPostalAddress l_objAddress in p_objContact.PostalAddresses)
            {
                if (l_objAddress.Rel == ContactsRelationships.IsWork)
                {
                    l_objItem.BusinessAddressStreet = l_objAddress.Street;
                    l_objItem.BusinessAddressCity = l_objAddress.City;
                    l_objItem.BusinessAddressState = l_objAddress.Region;
                    l_objItem.BusinessAddressPostalCode = l_objAddress.Postcode;
                    l_objItem.BusinessAddressCountry = l_objAddress.Country;
                }
                else if (l_objAddress.Rel == ContactsRelationships.IsHome)
                {
                    l_objItem.HomeAddressStreet = l_objAddress.Street;
                    l_objItem.HomeAddressCity = l_objAddress.City;
                    l_objItem.HomeAddressState = l_objAddress.Region;
                    l_objItem.HomeAddressPostalCode = l_objAddress.Postcode;
                    l_objItem.HomeAddressCountry = l_objAddress.Country;
                }
                else
                {
                    l_objItem.OtherAddressStreet = l_objAddress.Street;
                    l_objItem.OtherAddressCity = l_objAddress.City;
                    l_objItem.OtherAddressState = l_objAddress.Region;
                    l_objItem.OtherAddressPostalCode = l_objAddress.Postcode;
                    l_objItem.OtherAddressCountry = l_objAddress.Country;
                }
            }
            return l_objItem;
        }

        /// <summary>
        /// The download settings of the scan for each folder; the date filter comes from the mail
        /// filter when it is on, as IMAP dates.
        /// </summary>
        private CloudGetParams GetCloudGetParams()
        {
            CloudGetParams l_objParams = new CloudGetParams();
            try
            {
                l_objParams.ObjectFilter = m_downLoadParams.m_objGetParams != null ? m_downLoadParams.m_objGetParams.ObjectFilter : null;
                l_objParams.FromFilterDate = m_downLoadParams.FromFilterDate;
                l_objParams.ToFilterDate = m_downLoadParams.ToFilterDate;
                if (l_objParams.ObjectFilter != null && l_objParams.ObjectFilter.bIsEmailFilter)
                {
                    l_objParams.FromFilterDate = l_objParams.ObjectFilter.ObjDateMailFrom.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
                    l_objParams.ToFilterDate = l_objParams.ObjectFilter.ObjDateMailTo.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
                }
                l_objParams.DownloadOnlyHeaders = m_downLoadParams.DownloadOnlyHeaders;
                l_objParams.IsDeleteTheServerMails = m_downLoadParams.IsDeleteTheServerMails;
                l_objParams.IsUseTimeSloatThrottleList = m_downLoadParams.IsUseTimeSloatThrottleList;
                l_objParams.ThrottleValueList = m_downLoadParams.ThrottleValueList;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "GetCloudGetParams", ex);
            }
            return l_objParams;
        }

        /// <summary>
        /// Selects the folder on the signed-in session, lists its UIDs with their read state (those up
        /// to the last delivered UID left out) and downloads them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DownloadFolderMails(string p_strFolderName, SslStream p_objSsl, FolderID p_objFolderID, bool p_bHasLastUid,
            string p_strLastUid, string p_strFolderPath)
        {
            ReceiveResponseParams l_objParams = null;
            Dictionary<string, string> l_dictUids = new Dictionary<string, string>();
            ThreadData l_objThreadData = null;
            long l_lLastUid = 0;
            try
            {
                l_objParams = new ReceiveResponseParams();
                l_objParams.command = "$ SELECT " + p_strFolderName + "\r\n";
                l_objParams.ssl = p_objSsl;
                receiveResponse(l_objParams);
                if (!l_objParams.result)
                    return;
                l_objParams = new ReceiveResponseParams();
                l_objParams.command = "$ UID FETCH 1:* (FLAGS)\r\n";
                l_objParams.ssl = p_objSsl;
                string l_strReply = receiveResponse(l_objParams);
                if (!l_objParams.result || l_strReply == null)
                    return;
                if (p_bHasLastUid)
                    long.TryParse(p_strLastUid, out l_lLastUid);
                foreach (Match l_objMatch in Regex.Matches(l_strReply, @"^\* \d+ FETCH \((.*)\)\r?$", RegexOptions.Multiline))
                {
                    Match l_objUid = Regex.Match(l_objMatch.Groups[1].Value, @"UID (\d+)");
                    if (l_objUid.Success && long.Parse(l_objUid.Groups[1].Value) > l_lLastUid)
                        l_dictUids[l_objUid.Groups[1].Value] = (l_objMatch.Groups[1].Value.Contains("\\Seen") ? Flags.Read : Flags.Unread).ToString();
                }

                l_objThreadData = new ThreadData();
                l_objThreadData.folderId = p_objFolderID;
                l_objThreadData.folderName = p_strFolderName;
                l_objThreadData.folderPath = p_strFolderPath;
                l_objThreadData.destinationPath = m_DestinationPath;
                l_objThreadData.downLoadParams = m_downLoadParams;
                l_objThreadData.mailIDDictionary = l_dictUids;
                l_objThreadData.ResumeDownload = p_bHasLastUid;
                startIteration(l_objThreadData);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "DownloadFolderMails", ex);
            }
        }

        /// <summary>
        /// Asks the server whether the mail's date lies within the filter's dates, both days included.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ApplyDateFilterBeforeDownloading(SslStream p_objSsl, string p_strUid)
        {
            bool l_bInRange = false;
            try
            {
                DateTime l_dtFrom = DateTime.Parse(m_downLoadParams.FromFilterDate, CultureInfo.InvariantCulture);
                DateTime l_dtTo = DateTime.Parse(m_downLoadParams.ToFilterDate, CultureInfo.InvariantCulture);
                ReceiveResponseParams l_objParams = new ReceiveResponseParams();
                l_objParams.command = "$ UID SEARCH UID " + p_strUid + " SINCE " + l_dtFrom.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture)
                    + " BEFORE " + l_dtTo.Date.AddDays(1).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + "\r\n";
                l_objParams.ssl = p_objSsl;
                string l_strReply = receiveResponse(l_objParams);
                l_bInRange = l_strReply != null && l_strReply.Contains("* SEARCH " + p_strUid + "\r\n");
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ApplyDateFilterBeforeDownloading", ex);
            }
            return l_bInRange;
        }

        /// <summary>
        /// Reads a downloaded mail again from its .eml file by its id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Mail ProcessMAIL(GetParams p_objGetParams, MailID p_objMailId)
        {
            Mail l_objMail = null;
            bool l_bSuccess = false;
            try
            {
                string l_strUidWithFlag = Uri.UnescapeDataString(p_objMailId.GetUniqueID().Split('/')[3]);
                string l_strUid = l_strUidWithFlag.Substring(0, l_strUidWithFlag.LastIndexOf('-'));
                string l_strEMLPath = Path.Combine(m_DestinationPath, p_objMailId.m_objFolderID.m_objMailboxId.m_strReaderID
                    + p_objMailId.m_objFolderID.m_strFolderID + l_strUid) + ".eml";
                if (!File.Exists(l_strEMLPath))
                    return null;
                MailManipulator l_objMailManipulator = new MailManipulator();
                l_objMailManipulator.m_objMail = new Mail();
                l_objMailManipulator.m_objMail.UnRead = l_strUidWithFlag.EndsWith("-0");
                l_objMail = ProcessMail(l_strEMLPath, m_folderList[p_objMailId.m_objFolderID.m_strFolderID].foder.m_folderPath, p_objMailId,
                    true, null, m_downLoadParams.DownloadOnlyHeaders, l_objMailManipulator, out l_bSuccess);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "ProcessMAIL", ex);
            }
            return l_bSuccess ? l_objMail : null;
        }

        /// <summary>
        /// Keeps a mail that failed on the invalid list.
        /// </summary>
        private void AddUidInvalidList(string p_strFolderName, FolderID p_objFolderId, string p_strEMLPath, MailID p_objMailId, string p_strUid)
        {
            try
            {
                ImproperMailInfo l_objInfo = new ImproperMailInfo();
                l_objInfo.EMLPath = p_strEMLPath;
                l_objInfo.UID = p_strUid;
                l_objInfo.FolderName = p_strFolderName;
                l_objInfo.FolderId = p_objFolderId;
                string l_strKey = p_objMailId != null ? p_objMailId.GetUniqueID() : p_objFolderId.m_strFolderID + "/" + p_strUid;
                lock (m_InvalidMailList)
                {
                    if (!m_InvalidMailList.ContainsKey(l_strKey))
                        m_InvalidMailList.Add(l_strKey, l_objInfo);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AddUidInvalidList", ex);
            }
        }

        private void m_objMailManipulator_eGetAttachment(Attachment p_objAttachment)
        {
            m_objLogFile.LogInformation(CLASS_NAME + " attachment found : " + p_objAttachment.FileName);
        }

        #endregion

        #region Connection helpers

        /// <summary>
        /// Whether the network is there: a look-up of www.google.com.
        /// </summary>
        private bool InternetConnectionCheck()
        {
            try
            {
                Dns.GetHostEntry("www.google.com");
                m_bInternetConnection = true;
            }
            catch (Exception)
            {
                m_bInternetConnection = false;
            }
            return m_bInternetConnection;
        }

        private bool ValidateServerCertificate(object p_objSender, X509Certificate p_objCertificate, X509Chain p_objChain, SslPolicyErrors p_objErrors)
        {
            return p_objErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// The TLS handshake, the greeting and LOGIN on the reader's own connection; true when signed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AuthenticateAndLogin(ref SslStream p_SslStream)
        {
            bool l_bLoggedIn = false;
            ReceiveResponseParams l_objParams = null;
            try
            {
                if (!AuthenticateASClient(ref p_SslStream, 1) && !AuthenticateASClient(ref p_SslStream, 2))
                {
                    m_objLogFile.LogError(CLASS_NAME, "AuthenticateAndLogin", "AuthenticateASClient failed");
                    return false;
                }
                l_objParams = new ReceiveResponseParams();
                l_objParams.command = "";
                l_objParams.ssl = p_SslStream;
                receiveResponse(l_objParams);
                l_objParams = new ReceiveResponseParams();
                l_objParams.command = "$ LOGIN " + m_sUserName + " \"" + EscapeQuotedString(m_sPassword) + "\"\r\n";
                l_objParams.ssl = p_SslStream;
                l_bLoggedIn = chkForSuccessfulResponse(receiveResponse(l_objParams));
                if (!l_bLoggedIn)
                {
                    // A stop cuts the sign-in short: that is no failed sign-in.
                    LastErrorCode = m_bStopProcess ? ErrorCode_Messages.StopProcessing : ErrorCode_Messages.AuthenticationFailed;
                    m_objLogFile.LogError(CLASS_NAME, "AuthenticateAndLogin", "Login Failed");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "AuthenticateAndLogin", ex);
            }
            return l_bLoggedIn;
        }

        /// <summary>
        /// Whether a reply ends in the tagged OK.
        /// </summary>
        private bool chkForSuccessfulResponse(string p_strResponse)
        {
            return p_strResponse != null && p_strResponse.Contains("$ OK");
        }

        /// <summary>
        /// Records why a folder's download lost its connection: a stop, no network (to resume once it
        /// is back) or a broken connection (to resume at once). Its one caller asks for no reconnect.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void checkForConnection(ref TcpClient p_tcpClient, ref SslStream p_SslStream, bool p_bReconnect)
        {
            try
            {
                if (m_bStopProcess)
                    LastErrorCode = ErrorCode_Messages.StopProcessing;
                else
                {
                    checkInternet();
                    if (InternetConnectionCheck())
                        LastErrorCode = ErrorCode_Messages.NetworkFaulty;
                    else
                    {
                        if (eveNetworkFailure != null)
                            eveNetworkFailure(m_sUserName, LastErrorCode.ToString());
                        LastErrorCode = ErrorCode_Messages.NetworkNotAvaliable;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "checkForConnection", ex);
            }
        }

        /// <summary>
        /// Opens a mail's connection again and signs in, in at most RETRY_DOWNLOADING_COUNT attempts.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool retryTCPConnectionEmail(ref TcpClient p_tcpClient, ref SslStream p_SslStream)
        {
            for (int l_nAttempt = 0; l_nAttempt < RETRY_DOWNLOADING_COUNT && !m_bStopProcess; l_nAttempt++)
            {
                try
                {
                    if (p_SslStream != null)
                        p_SslStream.Close();
                    CreateTCPForEmails(ref p_tcpClient);
                    if (p_tcpClient != null && p_tcpClient.Connected)
                    {
                        p_SslStream = new SslStream(p_tcpClient.GetStream());
                        p_SslStream.ReadTimeout = RECEIVE_tIMEOUT;
                        AuthenticateAndLoginforEmail(ref p_tcpClient, ref p_SslStream);
                        if (p_tcpClient.Connected && p_SslStream.CanRead)
                            return true;
                    }
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "retryTCPConnectionEmail", ex);
                }
            }
            return false;
        }

        /// <summary>
        /// Fetches a mail again into its .eml file on a connection opened again; null when that fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ReceiveResponseParams retryDownloading(string p_strUid, string p_strFolderName, string p_strEMLPath,
            ref TcpClient p_tcpClient, ref SslStream p_SslStream)
        {
            ReceiveResponseParams l_objParams = null;
            try
            {
                if ((p_tcpClient == null || !p_tcpClient.Connected) && !retryTCPConnectionEmail(ref p_tcpClient, ref p_SslStream))
                    return null;
                l_objParams = new ReceiveResponseParams();
                l_objParams.command = "$ SELECT " + p_strFolderName + "\r\n";
                l_objParams.ssl = p_SslStream;
                receiveResponseForEmail(ref p_tcpClient, l_objParams);
                if (!l_objParams.result)
                    return null;
                if (File.Exists(p_strEMLPath))
                    File.Delete(p_strEMLPath);
                l_objParams = new ReceiveResponseParams();
                l_objParams.command = "$ UID FETCH " + p_strUid + " body[]\r\n";
                l_objParams.ssl = p_SslStream;
                l_objParams.bAppendDataTofile = true;
                l_objParams.fileName = p_strEMLPath;
                receiveResponseForEmail(ref p_tcpClient, l_objParams);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, "retryDownloading", ex);
                l_objParams = null;
            }
            return l_objParams;
        }

        /// <summary>
        /// Sends LOGOUT, in at most the given number of attempts; the reply is not waited for.
        /// </summary>
        private void logout(SslStream p_SslStream, int p_nAttemptCnt)
        {
            byte[] l_arrBytes = Encoding.ASCII.GetBytes("$ LOGOUT\r\n");
            for (int l_nAttempt = 0; l_nAttempt < p_nAttemptCnt && p_SslStream != null; l_nAttempt++)
            {
                try
                {
                    lock (lockThis)
                    {
                        p_SslStream.Write(l_arrBytes, 0, l_arrBytes.Length);
                        p_SslStream.Flush();
                    }
                    return;
                }
                catch (Exception ex)
                {
                    m_objLogFile.LogError(CLASS_NAME, "logout", ex);
                }
            }
        }

        /// <summary>
        /// Reads a reply on a mail's connection as GetDownloadedString does on the reader's own. A
        /// fetched mail is written without the FETCH line around it: only its literal, of the size
        /// the server gives in braces, goes to the .eml file. Bytes are kept as they are (Latin-1).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GetDownloadedStringEmail(ref TcpClient p_tcpClient, ReceiveResponseParams param, out bool ReadMore)
        {
            string strProcedureName = "GetDownloadedStringEmail";
            Encoding l_objEncoding = Encoding.GetEncoding(28591);
            byte[] buffer = new byte[1024000];
            int readsize = -1;
            string replyString = null;
            StringBuilder strData = new StringBuilder();
            ReadMore = false;
            try
            {
                while (param.ssl.CanRead)
                {
                    if (m_bStopProcess)
                    {
                        LastErrorCode = ErrorCode_Messages.StopProcessing;
                        param.result = false;
                        break;
                    }
                    if (!InternetConnectionCheck())
                    {
                        if (eveNetworkFailure != null)
                            eveNetworkFailure("", LastErrorCode.ToString());
                        param.result = false;
                        break;
                    }
                    lock (lockThis)
                    {
                        readsize = param.ssl.Read(buffer, 0, buffer.Length);
                    }
                    if (readsize > 0)
                        strData.Append(l_objEncoding.GetString(buffer, 0, readsize));
                    if (!param.chkforOK_MSG)
                        break;
                    if (readsize > 0)
                    {
                        replyString = l_objEncoding.GetString(buffer, 0, readsize);
                        if (replyString.Contains("$ OK"))
                            break;
                        if (replyString.Contains("$ BAD ") || replyString.ToLower().Contains("$ no"))
                        {
                            m_objLogFile.LogError(CLASS_NAME, "replyString ::  ", replyString);
                            param.result = false;
                            break;
                        }
                        if (replyString.Contains("BYE [OVERQUOTA]"))
                        {
                            param.isMailProper = false;
                            break;
                        }
                        if (replyString.Contains("* BYE System Error") || replyString.Contains("NO System Error (Failure)"))
                        {
                            param.isForceFullyCloseConnection = true;
                            param.isMailProper = false;
                            break;
                        }
                    }
                    else if (p_tcpClient.Connected && readsize == 0)
                    {
                        if (++m_NumberOf_Zero_Bytes_occur >= DETECT_BAD_DATA_ATTEMPT_COUNT)
                        {
                            m_NumberOf_Zero_Bytes_occur = 0;
                            param.isMailProper = false;
                            break;
                        }
                    }
                    else
                        break;
                }
                if (param.bAppendDataTofile && param.isMailProper && param.result)
                {
                    string l_strData = strData.ToString();
                    Match l_objLiteral = Regex.Match(l_strData, @"\{(\d+)\}\r\n");
                    if (l_objLiteral.Success && l_objLiteral.Index + l_objLiteral.Length + int.Parse(l_objLiteral.Groups[1].Value) <= l_strData.Length)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(param.fileName));
                        using (StreamWriter l_objWriter = new StreamWriter(param.fileName, true, l_objEncoding))
                            l_objWriter.Write(l_strData.Substring(l_objLiteral.Index + l_objLiteral.Length, int.Parse(l_objLiteral.Groups[1].Value)));
                    }
                    else
                        param.isMailProper = false;
                }
                else
                    param.DownloadingString = strData.ToString();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError(CLASS_NAME, strProcedureName, ex);
                param.result = false;
                param.RetryDownloading = true;
            }
        }

        #endregion

        #region Throttling

        /// <summary>
        /// Whether this download runs under a throttle, from the time slot that covers now.
        /// </summary>
        private void CalcualteThrottling()
        {
            isUse_Max_Value = GetThrottleValue() > 0;
        }

        /// <summary>
        /// Mails allowed per second for a count over a span of seconds; no span, no throttle (0).
        /// </summary>
        private int CalculateThrottleValue(int p_nMailCount, int p_nSeconds)
        {
            return p_nSeconds > 0 ? p_nMailCount / p_nSeconds : 0;
        }

        #endregion
    }
}
