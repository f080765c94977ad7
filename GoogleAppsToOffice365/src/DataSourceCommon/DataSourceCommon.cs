using System;
using System.Collections;
using System.Threading;

namespace DataSourceCommon
{
    /// <summary>
    /// Store the items of a mailbox are written to. Only Office365 creates the writer
    /// (Manager.IntializeWriter); MSG and PST name the other store types the reader side checks.
    /// </summary>
    public enum OUTPUT_MAILSTORE_TYPE
    {
        MSG,
        PST,
        Office365
    }

    /// <summary>
    /// Kind of item an entry-found event counts.
    /// </summary>
    public enum DOWNLOAD_TYPE
    {
        EMAILS,
        CALENDARS,
        CONTACTS,
        DOCUMENTS
    }

    /// <summary>
    /// Source (G Suite) account of one migration and where its items are written.
    /// </summary>
    public class ClsSourceCredentials
    {
        #region Properties

        public string STR_DESTPATH { get; set; }
        public string STR_USER_NAME { get; set; }
        public string STR_USER_PASSWORD { get; set; }
        public string ConsumerKey { get; set; }
        public string ConsumerSecretKey { get; set; }
        public string Domain { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Keeps the values this program reads. Port, SSL, peek mode, temp path and done event
        /// are taken in the callers' argument order but nothing here reads them.
        /// </summary>
        public ClsSourceCredentials(string p_strDestPath, string p_strUserName, string p_strPassword,
            int p_iPortNumber, bool p_blnIsSSL, bool p_blnIsPeekMode, string p_strTempPath,
            ManualResetEvent p_objDoneEvent, string p_strConsumerKey, string p_strConsumerSecretKey, string p_strDomain)
        {
            STR_DESTPATH = p_strDestPath;
            STR_USER_NAME = p_strUserName;
            STR_USER_PASSWORD = p_strPassword;
            ConsumerKey = p_strConsumerKey;
            ConsumerSecretKey = p_strConsumerSecretKey;
            Domain = p_strDomain;
        }

        #endregion
    }

    /// <summary>
    /// What to download for a migration: item kinds, output store, folder filter.
    /// </summary>
    public class ClsGMailDownLoadOptions
    {
        #region Properties

        public bool ISEMAIL { get; set; }
        public bool ISCONTACT { get; set; }
        public bool ISDOCUMENT { get; set; }
        public bool ISCALENDER { get; set; }
        public bool DELETE_AFTER_DOWNLOAD { get; set; }
        public OUTPUT_MAILSTORE_TYPE EMLFORMAT { get; set; }
        public string FILE_SIZE_LIMIT { get; set; }
        public bool ISIncludeFolders { get; set; }
        public ArrayList IncludeFolderList { get; set; }
        /// <summary>
        /// Set by the caller for OAuth (multi-user) runs; false from the constructor.
        /// </summary>
        public bool IsOauthCredential { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Keeps the values this program reads. Destination path, date range, headers-only flag,
        /// temp path and throttle options are taken in the callers' argument order but nothing
        /// here reads them (the date filters travel in FilterOptionsCommon).
        /// </summary>
        public ClsGMailDownLoadOptions(bool p_blnIsEmail, bool p_blnIsContact, bool p_blnIsDocument, bool p_blnIsCalendar,
            bool p_blnDeleteAfterDownload, OUTPUT_MAILSTORE_TYPE p_objEmlFormat, string p_strDestPath,
            DateTime p_objStartDate, DateTime p_objEndDate, bool p_blnDownloadOnlyHeaders, string p_strFileSizeLimit,
            string p_strTempPath, object p_objThrottleOptions, bool p_blnIsIncludeFolders, ArrayList p_objIncludeFolderList)
        {
            ISEMAIL = p_blnIsEmail;
            ISCONTACT = p_blnIsContact;
            ISDOCUMENT = p_blnIsDocument;
            ISCALENDER = p_blnIsCalendar;
            DELETE_AFTER_DOWNLOAD = p_blnDeleteAfterDownload;
            EMLFORMAT = p_objEmlFormat;
            FILE_SIZE_LIMIT = p_strFileSizeLimit;
            ISIncludeFolders = p_blnIsIncludeFolders;
            IncludeFolderList = p_objIncludeFolderList;
        }

        #endregion
    }

    /// <summary>
    /// Hands the credentials and download options of one migration to Manager.GetItems.
    /// </summary>
    public class ClsGetFileParam
    {
        public ClsSourceCredentials m_objSourceCredentials = null;
        public ClsGMailDownLoadOptions m_objGMailDownLoadOptions = null;
        public bool m_getOnlyFirstLevel = false;
    }
}
