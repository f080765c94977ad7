using TORTEZA.MailExaminerCommon;

namespace TORTEZA.Reader
{
    /// <summary>
    /// Raised for each mailbox a reader opens; the object is a SysMessagingItems.Mailbox.
    /// </summary>
    public delegate void MailboxFound(object p_objMailbox);

    /// <summary>
    /// Raised for each folder a reader finds; the object is a SysMessagingItems.Folder.
    /// </summary>
    public delegate void FolderFound(object p_objFolder);

    /// <summary>
    /// Raised for each mail a reader has read; the object is a SysMessagingItems.Mail.
    /// </summary>
    public delegate void MailFound(object p_objMail);

    /// <summary>
    /// Raised with a reader's progress in percent.
    /// </summary>
    public delegate void UpdatePercentage(int p_iPercentage);

    /// <summary>
    /// Raised when a folder is done.
    /// </summary>
    public delegate void FolderItemsCompletion(ClsFolderCompletion p_objFolderCompletion);
}
