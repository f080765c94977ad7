using TORTEZA.SysMessagingItems;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Sent when a folder is done: the folder and how many items were taken from it.
    /// </summary>
    public class ClsFolderCompletion
    {
        public FolderID m_objFolderID;
        public uint m_uiFolderItemsCnt;
    }

    /// <summary>
    /// Sent when a mailbox is done: the user and the reader's error code (2 means complete).
    /// </summary>
    public class ClsMailboxCompletion
    {
        public string UserName;
        public int ErrorCode;
    }
}
