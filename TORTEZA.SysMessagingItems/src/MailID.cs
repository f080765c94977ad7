using System;
using log4net;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies a mailbox: the reader that serves it and the mailbox's own id.
    /// </summary>
    [Serializable]
    public class MailboxID
    {
        public string m_strReaderID;
        public string m_strMailboxID;
    }

    /// <summary>
    /// Identifies a folder inside a mailbox.
    /// </summary>
    [Serializable]
    public class FolderID
    {
        public string m_strFolderID;
        public MailboxID m_objMailboxId;
    }

    /// <summary>
    /// Identifies one mail by reader, mailbox, folder and the mail's own id. GetUniqueID turns it
    /// into one string and GetMailIDObject turns that string back into the same id.
    /// </summary>
    [Serializable]
    public class MailID
    {
        private const string CLASS_NAME = "MailID";
        private const char SEPARATOR = '/';
        private static ILog m_objLogFile = LogManager.GetLogger(CLASS_NAME);

        #region Fields

        public FolderID m_objFolderID;
        private string m_strMailID;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the folder and mailbox ids from the given parts.
        /// </summary>
        public MailID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strMailID)
        {
            m_objFolderID = new FolderID();
            m_objFolderID.m_objMailboxId = new MailboxID();
            m_objFolderID.m_objMailboxId.m_strReaderID = p_strReaderID;
            m_objFolderID.m_objMailboxId.m_strMailboxID = p_strMailboxID;
            m_objFolderID.m_strFolderID = p_strFolderID;
            m_strMailID = p_strMailID;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Joins the four parts with '/', each part escaped first, so a part that holds '/' or ':'
        /// still splits back the same way. A null part is kept as an empty one.
        /// </summary>
        public string GetUniqueID()
        {
            string strUniqueID = null;
            try
            {
                strUniqueID = Uri.EscapeDataString(m_objFolderID.m_objMailboxId.m_strReaderID ?? "") + SEPARATOR
                    + Uri.EscapeDataString(m_objFolderID.m_objMailboxId.m_strMailboxID ?? "") + SEPARATOR
                    + Uri.EscapeDataString(m_objFolderID.m_strFolderID ?? "") + SEPARATOR
                    + Uri.EscapeDataString(m_strMailID ?? "");
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "GetUniqueID() : " + ex.Message);
            }
            return strUniqueID;
        }

        /// <summary>
        /// Rebuilds the id from a string made by GetUniqueID; any other string gives null.
        /// </summary>
        public static MailID GetMailIDObject(string p_strUniqueID)
        {
            MailID objMailID = null;
            try
            {
                string[] arrParts = p_strUniqueID.Split(SEPARATOR);
                if (arrParts.Length == 4)
                {
                    objMailID = new MailID(Uri.UnescapeDataString(arrParts[0]), Uri.UnescapeDataString(arrParts[1]),
                        Uri.UnescapeDataString(arrParts[2]), Uri.UnescapeDataString(arrParts[3]));
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "GetMailIDObject() : " + ex.Message);
            }
            return objMailID;
        }

        #endregion
    }
}
