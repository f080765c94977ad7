using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A calendar entry. When ICSPath names an .ics file the writer takes the entry from that file;
    /// otherwise it builds it from these fields. BusyStatus -1 means not set.
    /// </summary>
    [Serializable]
    public class AppointmentItem : GenericMessageItem
    {
        #region Fields

        public string ICSPath;
        public DateTime Start;
        public DateTime End;
        public string StartTimeZone;
        public string EndTimeZone;
        public bool AllDayEvent;
        public int BusyStatus = -1;
        public bool ResponseRequested;
        public string Organizer;
        public string RequiredAttendees;
        public string OptionalAttendees;
        public ItemRecurrence RecurrenceObject;

        #endregion
    }
}
