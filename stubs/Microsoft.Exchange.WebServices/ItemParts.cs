// Stand-in for the EWS Managed API property types (Microsoft.Exchange.WebServices.Data) that the
// items of the local Office 365 tenant store hold: bodies, addresses, flags, attachments, MIME
// content, extended properties, recurrence patterns and their enumerations. Each one reads as
// text in the item's property file.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>
    /// These types only hold values and build the text that Item writes; nothing here is sent to or
    /// checked by a server.
    /// </summary>
    public enum BodyType { HTML, Text }
    public enum Importance { Low, Normal, High }
    public enum Sensitivity { Normal, Personal, Private, Confidential }
    public enum ItemFlagStatus { NotFlagged, Flagged, Complete }
    public enum LegacyFreeBusyStatus { Free, Tentative, Busy, OOF, WorkingElsewhere, NoData }
    public enum TaskStatus { NotStarted, InProgress, Completed, WaitingOnOthers, Deferred }
    public enum MapiPropertyType { Integer, String, SystemTime }
    public enum DefaultExtendedPropertySet { Appointment, Address }
    public enum PhysicalAddressKey { Business, Home, Other }
    public enum EmailAddressKey { EmailAddress1, EmailAddress2, EmailAddress3 }
    public enum ImAddressKey { ImAddress1 }
    public enum PhoneNumberKey { AssistantPhone, BusinessFax, BusinessPhone, BusinessPhone2, Callback, CarPhone, HomeFax, HomePhone, HomePhone2, Isdn, MobilePhone, OtherFax, OtherTelephone, Pager, PrimaryPhone, RadioPhone, Telex, TtyTddPhone }
    public enum Month { January = 1, February, March, April, May, June, July, August, September, October, November, December }
    public enum DayOfTheWeek { Sunday, Monday, Tuesday, Wednesday, Thursday, Friday, Saturday }
    public enum DayOfTheWeekIndex { First, Second, Third, Fourth, Last }

    public class MessageBody
    {
        public BodyType BodyType { get; set; }
        public string Text { get; set; }

        public static implicit operator MessageBody(string p_strText)
        {
            return new MessageBody { BodyType = BodyType.HTML, Text = p_strText };
        }
    }

    public class EmailAddress
    {
        public EmailAddress() { }

        public EmailAddress(string p_strName, string p_strAddress)
        {
            Name = p_strName;
            Address = p_strAddress;
        }

        public string Name { get; set; }
        public string Address { get; set; }

        public static implicit operator EmailAddress(string p_strAddress)
        {
            return new EmailAddress(null, p_strAddress);
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Name) ? Address : Name + " <" + Address + ">";
        }
    }

    public class EmailAddressCollection : List<EmailAddress> { }

    public class StringList : List<string> { }

    public class Flag
    {
        public ItemFlagStatus FlagStatus { get; set; }
        public DateTime DueDate { get; set; }

        public override string ToString()
        {
            return FlagStatus + (DueDate > DateTime.MinValue ? ", due " + DueDate.ToString("yyyy-MM-dd HH:mm:ss") : "");
        }
    }

    /// <summary>File attachments by name (the content goes to a file of that name).</summary>
    public class AttachmentCollection : Dictionary<string, byte[]>
    {
        /// <summary>
        /// Unlike EWS, which appends a new FileAttachment and returns it, this returns nothing, and
        /// a second attachment of the same name replaces the first.
        /// </summary>
        public void AddFileAttachment(string p_strName, byte[] p_arrContent)
        {
            this[p_strName] = p_arrContent;
        }
    }

    public class MimeContent
    {
        /// <summary>
        /// The character set is dropped, and the content can be read only inside the stub, unlike
        /// EWS, whose MimeContent exposes both CharacterSet and Content.
        /// </summary>
        public MimeContent(string p_strCharacterSet, byte[] p_arrContent)
        {
            Content = p_arrContent;
        }

        internal readonly byte[] Content;
    }

    public class ExtendedPropertyDefinition
    {
        private readonly string m_strName;

        public ExtendedPropertyDefinition(int p_intTag, MapiPropertyType p_enmType)
        {
            m_strName = "0x" + p_intTag.ToString("X4") + " " + p_enmType;
        }

        public ExtendedPropertyDefinition(DefaultExtendedPropertySet p_enmSet, int p_intId, MapiPropertyType p_enmType)
        {
            m_strName = p_enmSet + " 0x" + p_intId.ToString("X4") + " " + p_enmType;
        }

        public override string ToString() { return m_strName; }
    }

    public class PhysicalAddressEntry
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }
        public string CountryOrRegion { get; set; }

        public override string ToString()
        {
            return string.Join(", ", new[] { Street, City, State, PostalCode, CountryOrRegion }.Where(s => !string.IsNullOrEmpty(s)));
        }
    }

    /// <summary>A recurrence pattern; it ends after NumberOfOccurrences, at EndDate, or never.</summary>
    public abstract class Recurrence
    {
        private readonly string m_strPattern;
        private DateTime? m_dtEndDate;
        private int? m_intOccurrences;

        private Recurrence(string p_strPattern, DateTime p_dtStart)
        {
            m_strPattern = p_strPattern;
            StartDate = p_dtStart;
        }

        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get { return m_dtEndDate; } set { m_dtEndDate = value; m_intOccurrences = null; } }
        public int? NumberOfOccurrences { get { return m_intOccurrences; } set { m_intOccurrences = value; m_dtEndDate = null; } }

        public void NeverEnds()
        {
            m_dtEndDate = null;
            m_intOccurrences = null;
        }

        public override string ToString()
        {
            return m_strPattern + ", from " + StartDate.ToString("yyyy-MM-dd")
                + (m_intOccurrences != null ? ", " + m_intOccurrences + " times" : m_dtEndDate != null ? ", until " + m_dtEndDate.Value.ToString("yyyy-MM-dd") : ", no end");
        }

        public class DailyPattern : Recurrence
        {
            public DailyPattern() : this(DateTime.MinValue, 1) { }
            public DailyPattern(DateTime p_dtStart, int p_intInterval) : base("Daily every " + p_intInterval + " day(s)", p_dtStart) { }
        }

        public class WeeklyPattern : Recurrence
        {
            public WeeklyPattern(DateTime p_dtStart, int p_intInterval, params DayOfTheWeek[] p_arrDays)
                : base("Weekly every " + p_intInterval + " week(s) on " + string.Join(" ", p_arrDays ?? new DayOfTheWeek[0]), p_dtStart) { }
        }

        public class MonthlyPattern : Recurrence
        {
            public MonthlyPattern(DateTime p_dtStart, int p_intInterval, int p_intDayOfMonth)
                : base("Monthly every " + p_intInterval + " month(s) on day " + p_intDayOfMonth, p_dtStart) { }
        }

        public class RelativeMonthlyPattern : Recurrence
        {
            public RelativeMonthlyPattern(DateTime p_dtStart, int p_intInterval, DayOfTheWeek p_enmDay, DayOfTheWeekIndex p_enmIndex)
                : base("Monthly every " + p_intInterval + " month(s) on the " + p_enmIndex + " " + p_enmDay, p_dtStart) { }
        }

        public class YearlyPattern : Recurrence
        {
            public YearlyPattern(DateTime p_dtStart, Month p_enmMonth, int p_intDayOfMonth)
                : base("Yearly on " + p_enmMonth + " " + p_intDayOfMonth, p_dtStart) { }
        }

        public class RelativeYearlyPattern : Recurrence
        {
            public RelativeYearlyPattern(DateTime p_dtStart, Month p_enmMonth, DayOfTheWeek p_enmDay, DayOfTheWeekIndex p_enmIndex)
                : base("Yearly on the " + p_enmIndex + " " + p_enmDay + " of " + p_enmMonth, p_dtStart) { }
        }
    }
}
