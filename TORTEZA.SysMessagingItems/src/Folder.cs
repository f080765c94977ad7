using System;
using log4net;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// What a folder holds. The writer reads the name (ToString) to choose the target folder's
    /// class: APPOINTMENT and CONTACT give calendar and contact folders, anything else a mail folder.
    /// </summary>
    public enum FolderType
    {
        Mail, CONTACT, APPOINTMENT
    }

    /// <summary>
    /// A folder of a mailbox: its type, its name and its path from the mailbox root.
    /// </summary>
    [Serializable]
    public class Folder
    {
        private const string CLASS_NAME = "Folder";
        private static ILog m_objLogFile = LogManager.GetLogger(CLASS_NAME);

        #region Fields

        public FolderType m_FolderType;
        public string m_strFolderName;
        public string m_folderPath;
        public string m_strMailboxName;

        #endregion

        #region Methods

        /// <summary>
        /// Copies every field of the given folder into this one, so this folder can be changed
        /// without changing the source.
        /// </summary>
        public void Clone(Folder p_objFolder)
        {
            try
            {
                m_FolderType = p_objFolder.m_FolderType;
                m_strFolderName = p_objFolder.m_strFolderName;
                m_folderPath = p_objFolder.m_folderPath;
                m_strMailboxName = p_objFolder.m_strMailboxName;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "Clone() : " + ex.Message);
            }
        }

        #endregion
    }
}
