namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A document found by a reader, identified like a mail by reader, mailbox and folder.
    /// </summary>
    public class DocumentItem
    {
        public MailID Doc_ID;
    }
}
