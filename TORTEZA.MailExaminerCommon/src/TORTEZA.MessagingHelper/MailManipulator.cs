using System;
using System.IO;
using System.Linq;
using log4net;
using MimeKit;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    /// <summary>
    /// Raised for each attachment found in a mail.
    /// </summary>
    public delegate void AttachmentFound1(Attachment p_objAttachment);

    /// <summary>
    /// Options for the attachments taken from a mail.
    /// </summary>
    public class AttachFilterOptions
    {
    }

    /// <summary>
    /// Fills a Mail from its saved .eml file.
    /// </summary>
    public class MailManipulator
    {
        private const string CLASS_NAME = "MailManipulator";
        private static ILog m_objLogFile = LogManager.GetLogger(CLASS_NAME);

        #region Fields

        /// <summary>
        /// The mail being filled; set by the caller before MailHeaderPropertiesMapping.
        /// </summary>
        public Mail m_objMail;

        public event AttachmentFound1 eGetAttachment;

        #endregion

        #region Methods

        /// <summary>
        /// Reads the .eml file into m_objMail: subject, sender, recipients (addresses joined with
        /// ';'), sent and received dates, importance, bodies and attachments. Each attachment is
        /// added to the mail's Attachments and raised through eGetAttachment. A file that cannot be
        /// read leaves the mail as it was and is logged.
        /// </summary>
        public void MailHeaderPropertiesMapping(string p_strEMLFilePath, string p_strFolderName, string p_strDestinationPath, AttachFilterOptions p_objFilterOption)
        {
            try
            {
                MimeMessage objMessage = MimeMessage.Load(p_strEMLFilePath);
                m_objMail.Subject = objMessage.Subject;
                foreach (MailboxAddress objSender in objMessage.From.Mailboxes)
                {
                    m_objMail.SenderEmailAddress = objSender.Address;
                    m_objMail.SenderName = objSender.Name;
                    break;
                }
                m_objMail.To = string.Join(";", objMessage.To.Mailboxes.Select(a => a.Address));
                m_objMail.CC = string.Join(";", objMessage.Cc.Mailboxes.Select(a => a.Address));
                m_objMail.BCC = string.Join(";", objMessage.Bcc.Mailboxes.Select(a => a.Address));
                if (objMessage.Date != DateTimeOffset.MinValue)
                    m_objMail.SentOn = objMessage.Date.LocalDateTime;
                m_objMail.ReceivedDateTime = GetReceivedDate(objMessage);
                m_objMail.Importance = (int)objMessage.Importance;
                m_objMail.HTMLBody = objMessage.HtmlBody;
                m_objMail.Body = objMessage.TextBody;

                foreach (MimeEntity objEntity in objMessage.Attachments)
                {
                    Attachment objAttachment = new Attachment();
                    using (MemoryStream objStream = new MemoryStream())
                    {
                        if (objEntity is MessagePart)
                        {
                            objAttachment.FileName = (objEntity.ContentDisposition?.FileName ?? "message") + ".eml";
                            ((MessagePart)objEntity).Message.WriteTo(objStream);
                        }
                        else
                        {
                            objAttachment.FileName = ((MimePart)objEntity).FileName;
                            ((MimePart)objEntity).Content.DecodeTo(objStream);
                        }
                        objAttachment.AsArray = objStream.ToArray();
                    }
                    m_objMail.Attachments.Add(objAttachment);
                    if (eGetAttachment != null)
                        eGetAttachment(objAttachment);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "MailHeaderPropertiesMapping() : " + ex.Message);
            }
        }

        /// <summary>
        /// The date of the topmost Received header (the text after its last ';'), else the sent
        /// date, else DateTime.MinValue.
        /// </summary>
        private static DateTime GetReceivedDate(MimeMessage p_objMessage)
        {
            string strReceived = p_objMessage.Headers[HeaderId.Received];
            DateTimeOffset objDate;
            if (strReceived != null && strReceived.Contains(";")
                && MimeKit.Utils.DateUtils.TryParse(strReceived.Substring(strReceived.LastIndexOf(';') + 1).Trim(), out objDate))
                return objDate.LocalDateTime;
            if (p_objMessage.Date != DateTimeOffset.MinValue)
                return p_objMessage.Date.LocalDateTime;
            return DateTime.MinValue;
        }

        #endregion
    }
}
