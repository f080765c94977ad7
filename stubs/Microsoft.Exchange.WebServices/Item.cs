// Stand-in for the EWS Managed API items (Microsoft.Exchange.WebServices.Data): Item and its
// kinds keep what the caller sets; Save writes them into the folder's directory in the local
// Office 365 tenant store as "<kind>-<id>.properties" (one "Name: value" line each, the body
// after a blank line), the MIME content as "<kind>-<id>.eml" (".ics" for an appointment) and
// file attachments into "<kind>-<id>.attachments/".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>
    /// Items keep whatever is set in a property bag keyed by property name, and Save or Update turn
    /// that bag into files instead of sending it to a server. Save picks the file name once from
    /// the item's kind and a new GUID, and Update later rewrites the same files from the current
    /// values.
    /// </summary>
    public enum SendInvitationsMode { SendToNone }

    public enum ConflictResolutionMode { AutoResolve }

    public class Item
    {
        internal const string ATTACHMENTS = ".attachments";
        private readonly ExchangeService m_objService;
        private readonly SortedDictionary<string, object> m_objProperties = new SortedDictionary<string, object>(StringComparer.Ordinal);
        private string m_strFile;

        public Item(ExchangeService p_objService)
        {
            m_objService = p_objService;
        }

        #region property bag
        protected T Get<T>([CallerMemberName] string p_strName = null)
        {
            object l_objValue;
            return m_objProperties.TryGetValue(p_strName, out l_objValue) ? (T)l_objValue : default(T);
        }

        protected void Set(object p_objValue, [CallerMemberName] string p_strName = null)
        {
            m_objProperties[p_strName] = p_objValue;
        }

        /// <summary>A collection or part property, made on first use.</summary>
        protected T Part<T>([CallerMemberName] string p_strName = null) where T : new()
        {
            object l_objValue;
            if (!m_objProperties.TryGetValue(p_strName, out l_objValue))
                m_objProperties[p_strName] = l_objValue = new T();
            return (T)l_objValue;
        }
        #endregion

        public string Subject { get { return Get<string>(); } set { Set(value); } }
        public MessageBody Body { get { return Get<MessageBody>(); } set { Set(value); } }
        public Importance Importance { get { return Get<Importance>(); } set { Set(value); } }
        public Sensitivity Sensitivity { get { return Get<Sensitivity>(); } set { Set(value); } }
        public bool IsReminderSet { get { return Get<bool>(); } set { Set(value); } }
        public DateTime ReminderDueBy { get { return Get<DateTime>(); } set { Set(value); } }
        public StringList Categories { get { return Part<StringList>(); } }
        public AttachmentCollection Attachments { get { return Part<AttachmentCollection>(); } }
        /// <summary>
        /// Unlike EWS, which builds the item from uploaded MIME content, the stub only copies these
        /// bytes to a file beside the properties and reads no property from them.
        /// </summary>
        public MimeContent MimeContent { get; set; }

        public void SetExtendedProperty(ExtendedPropertyDefinition p_objDefinition, object p_objValue)
        {
            m_objProperties["ExtendedProperty " + p_objDefinition] = p_objValue;
        }

        /// <summary>Stores the item in the folder, which must be in the mailbox the service acts on.</summary>
        public void Save(FolderId p_objParentFolderId)
        {
            if (m_strFile != null)
                throw new ServiceLocalException("This operation can't be performed because this item has already been saved.");
            m_strFile = Path.Combine(m_objService.FolderPath(p_objParentFolderId), GetType().Name.ToLowerInvariant() + "-" + Guid.NewGuid().ToString("N"));
            Write();
        }

        /// <summary>
        /// Unlike EWS, the conflict mode is not read: Update only checks the sign-in and mailbox
        /// again and then rewrites every file from the current values, merging nothing with what
        /// was stored.
        /// </summary>
        public void Update(ConflictResolutionMode p_enmMode)
        {
            if (m_strFile == null)
                throw new ServiceLocalException("This operation can't be performed because this item has not been saved.");
            m_objService.MailboxPath();
            Write();
        }

        private void Write()
        {
            StringBuilder l_objText = new StringBuilder();
            foreach (KeyValuePair<string, object> l_objProperty in m_objProperties)
            {
                if (l_objProperty.Value is MessageBody || l_objProperty.Value == null)
                    continue;
                if (l_objProperty.Value is AttachmentCollection)
                {
                    AttachmentCollection l_objAttachments = (AttachmentCollection)l_objProperty.Value;
                    if (l_objAttachments.Count == 0)
                        continue;
                    Directory.CreateDirectory(m_strFile + ATTACHMENTS);
                    foreach (KeyValuePair<string, byte[]> l_objAttachment in l_objAttachments)
                        File.WriteAllBytes(Path.Combine(m_strFile + ATTACHMENTS, string.Join("_", l_objAttachment.Key.Split(Path.GetInvalidFileNameChars()))), l_objAttachment.Value);
                    l_objText.Append("Attachments: ").Append(string.Join("; ", l_objAttachments.Keys)).Append('\n');
                }
                else if (l_objProperty.Value is IDictionary)
                {
                    foreach (DictionaryEntry l_objEntry in (IDictionary)l_objProperty.Value)
                        l_objText.Append(l_objProperty.Key).Append('.').Append(l_objEntry.Key).Append(": ").Append(Format(l_objEntry.Value)).Append('\n');
                }
                else if (!(l_objProperty.Value is IEnumerable) || l_objProperty.Value is string || ((IEnumerable)l_objProperty.Value).Cast<object>().Any())
                    l_objText.Append(l_objProperty.Key).Append(": ").Append(Format(l_objProperty.Value)).Append('\n');
            }
            if (Body != null)
                l_objText.Append("BodyType: ").Append(Body.BodyType).Append("\n\n").Append(Body.Text);
            File.WriteAllText(m_strFile + ".properties", l_objText.ToString(), new UTF8Encoding(false));
            if (MimeContent != null)
                File.WriteAllBytes(m_strFile + (this is Appointment ? ".ics" : ".eml"), MimeContent.Content);
        }

        private static string Format(object p_objValue)
        {
            if (p_objValue is DateTime)
                return ((DateTime)p_objValue).ToString("yyyy-MM-dd HH:mm:ss");
            if (p_objValue is IEnumerable && !(p_objValue is string))
                return string.Join("; ", ((IEnumerable)p_objValue).Cast<object>().Select(Format));
            return Convert.ToString(p_objValue, System.Globalization.CultureInfo.InvariantCulture).Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }

    public class EmailMessage : Item
    {
        public EmailMessage(ExchangeService p_objService) : base(p_objService) { }

        public EmailAddress Sender { get { return Get<EmailAddress>(); } set { Set(value); } }
        public EmailAddress From { get { return Get<EmailAddress>(); } set { Set(value); } }
        public EmailAddressCollection ToRecipients { get { return Part<EmailAddressCollection>(); } }
        public EmailAddressCollection CcRecipients { get { return Part<EmailAddressCollection>(); } }
        public EmailAddressCollection BccRecipients { get { return Part<EmailAddressCollection>(); } }
        public bool IsRead { get { return Get<bool>(); } set { Set(value); } }
        public Flag Flag { get { return Part<Flag>(); } }
    }

    public class MeetingMessage : EmailMessage
    {
        public MeetingMessage(ExchangeService p_objService) : base(p_objService) { }
    }

    public class Contact : Item
    {
        public Contact(ExchangeService p_objService) : base(p_objService) { }

        public string GivenName { get { return Get<string>(); } set { Set(value); } }
        public string MiddleName { get { return Get<string>(); } set { Set(value); } }
        public string Surname { get { return Get<string>(); } set { Set(value); } }
        public string NickName { get { return Get<string>(); } set { Set(value); } }
        public string FileAs { get { return Get<string>(); } set { Set(value); } }
        public string JobTitle { get { return Get<string>(); } set { Set(value); } }
        public string Department { get { return Get<string>(); } set { Set(value); } }
        public string Manager { get { return Get<string>(); } set { Set(value); } }
        public string AssistantName { get { return Get<string>(); } set { Set(value); } }
        public string OfficeLocation { get { return Get<string>(); } set { Set(value); } }
        public string Profession { get { return Get<string>(); } set { Set(value); } }
        public string SpouseName { get { return Get<string>(); } set { Set(value); } }
        public string BusinessHomePage { get { return Get<string>(); } set { Set(value); } }
        public DateTime? Birthday { get { return Get<DateTime?>(); } set { Set(value); } }
        public DateTime? WeddingAnniversary { get { return Get<DateTime?>(); } set { Set(value); } }
        public StringList Children { get { return Part<StringList>(); } }
        public SortedDictionary<PhysicalAddressKey, PhysicalAddressEntry> PhysicalAddresses { get { return Part<SortedDictionary<PhysicalAddressKey, PhysicalAddressEntry>>(); } }
        public SortedDictionary<PhoneNumberKey, string> PhoneNumbers { get { return Part<SortedDictionary<PhoneNumberKey, string>>(); } }
        public SortedDictionary<EmailAddressKey, EmailAddress> EmailAddresses { get { return Part<SortedDictionary<EmailAddressKey, EmailAddress>>(); } }
        public SortedDictionary<ImAddressKey, string> ImAddresses { get { return Part<SortedDictionary<ImAddressKey, string>>(); } }

        public void SetContactPicture(byte[] p_arrContent)
        {
            // Stored as a plain attachment named ContactPicture.jpg. EWS adds an attachment of
            // that name too but also marks it as the contact photo, and this stub has no such
            // flag.
            Attachments.AddFileAttachment("ContactPicture.jpg", p_arrContent);
        }
    }

    public class ContactGroup : Item
    {
        public ContactGroup(ExchangeService p_objService) : base(p_objService) { }

        public string DisplayName { get { return Get<string>(); } set { Set(value); } }
        public List<GroupMember> Members { get { return Part<List<GroupMember>>(); } }
    }

    public class GroupMember
    {
        private readonly EmailAddress m_objAddress;

        public GroupMember(EmailAddress p_objAddress)
        {
            m_objAddress = p_objAddress;
        }

        public override string ToString() { return Convert.ToString(m_objAddress); }
    }

    public class Appointment : Item
    {
        public Appointment(ExchangeService p_objService) : base(p_objService) { }

        public DateTime Start { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime End { get { return Get<DateTime>(); } set { Set(value); } }
        public TimeZoneInfo StartTimeZone { get { return Get<TimeZoneInfo>(); } set { Set(value); } }
        public TimeZoneInfo EndTimeZone { get { return Get<TimeZoneInfo>(); } set { Set(value); } }
        public bool IsAllDayEvent { get { return Get<bool>(); } set { Set(value); } }
        public string Location { get { return Get<string>(); } set { Set(value); } }
        public int ReminderMinutesBeforeStart { get { return Get<int>(); } set { Set(value); } }
        public LegacyFreeBusyStatus LegacyFreeBusyStatus { get { return Get<LegacyFreeBusyStatus>(); } set { Set(value); } }
        public bool IsResponseRequested { get { return Get<bool>(); } set { Set(value); } }
        public Recurrence Recurrence { get { return Get<Recurrence>(); } set { Set(value); } }
        public Flag Flag { get { return Part<Flag>(); } }
        public EmailAddressCollection RequiredAttendees { get { return Part<EmailAddressCollection>(); } }
        public EmailAddressCollection OptionalAttendees { get { return Part<EmailAddressCollection>(); } }

        public void Save(FolderId p_objParentFolderId, SendInvitationsMode p_enmMode)
        {
            Save(p_objParentFolderId);
        }
    }

    public class Task : Item
    {
        public Task(ExchangeService p_objService) : base(p_objService) { }

        public DateTime? StartDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public DateTime? DueDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public DateTime? CompleteDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public TaskStatus Status { get { return Get<TaskStatus>(); } set { Set(value); } }
        public int ReminderMinutesBeforeStart { get { return Get<int>(); } set { Set(value); } }
        public double PercentComplete { get { return Get<double>(); } set { Set(value); } }
        public int? ActualWork { get { return Get<int?>(); } set { Set(value); } }
        public int? TotalWork { get { return Get<int?>(); } set { Set(value); } }
        public string Mileage { get { return Get<string>(); } set { Set(value); } }
        public string BillingInformation { get { return Get<string>(); } set { Set(value); } }
        public StringList Companies { get { return Part<StringList>(); } }
        public Recurrence Recurrence { get { return Get<Recurrence>(); } set { Set(value); } }
    }
}
