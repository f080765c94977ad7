namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A mailbox found by a reader: its id and the name shown for it (the user's address).
    /// </summary>
    public class Mailbox
    {
        public MailboxID m_objMailboxID;
        public string m_strMailboxName;
    }
}
