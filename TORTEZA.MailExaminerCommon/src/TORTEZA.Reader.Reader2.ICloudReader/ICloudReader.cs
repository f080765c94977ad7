using System;
using System.Data;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.Reader.Reader2.ICloudReader
{
    /// <summary>
    /// Raised when a document could not be read, with the reason.
    /// </summary>
    public delegate void DocumentFailure(string p_strUserName, string p_strDocName, string p_strReason);

    /// <summary>
    /// Raised when a mailbox is done.
    /// </summary>
    public delegate void MailboxCompletion(ClsMailboxCompletion p_objMailboxCompletion);

    /// <summary>
    /// Raised when a document has been downloaded to a temporary path, with its original name.
    /// </summary>
    public delegate void Documentdownload(string p_strTempDocPath, string p_strUserName, string p_strOriginalFileName);

    /// <summary>
    /// Raised for each calendar a reader has read, with the calendar's name.
    /// </summary>
    public delegate void CalendarEntry(object p_objCalendar, string p_strCalendarName, string p_strUserName);

    /// <summary>
    /// Raised for each contact list a reader has read, as a table.
    /// </summary>
    public delegate void ContactEntry(string p_strFileName, string p_strUserName, DataTable p_objContactDataTable);

    /// <summary>
    /// Raised when the network is lost, with the error.
    /// </summary>
    public delegate void NetworkFailure(string p_strUserName, string p_strErrorMessage);

    /// <summary>
    /// A reader of a cloud mailbox, created by ReaderManager.GetReader. Scan reads the mailboxes
    /// and raises an event for each mailbox, folder and item it finds; GetLastErrorCode tells how
    /// the scan ended (2 complete, 5 stopped, 1 or 3 to be resumed); Serialize saves the reader's
    /// state to a file and Reset and Resume go on from where it stopped.
    /// </summary>
    public interface ICloudReader
    {
        #region Events

        event MailboxFound eGetMailbox;
        event FolderFound eGetFolder;
        event MailFound eGetMail;
        event UpdatePercentage eGetPercentage;
        event FolderItemsCompletion eFolderItemsCompletion;
        event CalendarFound eventCalendarFound;
        event ContactFound eventContactFound;
        event DocumentFound eventDocumentFound;
        event DocumentFailure eventDocumentFailure;
        event MailboxCompletion eventMailboxCompletion;
        event Documentdownload eveDocumentdownload;
        event CalendarEntry eveCalendarEntry;
        event ContactEntry eveContactEntry;
        event NetworkFailure eveNetworkFailure;

        #endregion

        #region Methods

        Guid GetReaderGuid();
        bool Scan(DownloadParams p_objDownloadParams);
        int GetLastErrorCode(out string p_strErrorMessage);
        void StopProcess();
        void Serialize(string p_strSerializePath);
        void Reset();
        void Resume();

        #endregion
    }
}
