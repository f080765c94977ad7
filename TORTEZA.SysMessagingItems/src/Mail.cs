using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A mail read from the source: its id, the saved .eml file and the header values taken from it.
    /// The writer sends the .eml itself when the file exists and falls back to these values when it
    /// does not. To, CC and BCC hold addresses separated by ';'.
    /// </summary>
    [Serializable]
    public class Mail : GenericMessageItem
    {
        #region Fields

        public MailID m_objMailID;
        public string m_strEMLFilePath;
        public string m_strFolderPath;
        public bool UnRead;
        public string SenderEmailAddress;
        public string SenderName;
        public string To;
        public string CC;
        public string BCC;
        public byte[] ByteArrHtmlBody;
        public int InternetCodepage;
        public DateTime ReceivedDateTime;
        public DateTime SentOn;
        public DateTime FlagDueBy;

        #endregion
    }
}
