// Stand-in for Google's Calendar API client (Google.Apis.Calendar.v3): no Google host is reached.
// It answers only for an access token the sign-in stand-in issued (see GmailStandInUsers): the
// signed-in user's calendars are the iCalendar files $GMAIL_STANDIN_DIR/google/<address>/calendars/
// <name>.ics that stubs/gmail/start.sh keeps, one calendar a file (its name the file's), its
// events the file's VEVENTs, read here from the text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Http;
using Google.Apis.Services;
using Google.Apis.StandIn;

namespace Google.Apis.Calendar.v3
{
    /// <summary>
    /// The calendars of the user whose credential the service is made with.
    /// </summary>
    public class CalendarService
    {
        public static class Scope
        {
            public const string Calendar = "https://www.googleapis.com/auth/calendar";
        }

        private readonly string m_strUser;

        /// <summary>
        /// Sets the credential on an HTTP client, as the client library does, and keeps the user
        /// its bearer token was issued to.
        /// </summary>
        public CalendarService(BaseClientService.Initializer p_objInitializer)
        {
            CreateHttpClientArgs l_objArgs = new CreateHttpClientArgs { ApplicationName = p_objInitializer.ApplicationName };
            if (p_objInitializer.HttpClientInitializer != null)
                l_objArgs.Initializers.Add(p_objInitializer.HttpClientInitializer);
            using (ConfigurableHttpClient l_objClient = new HttpClientFactory().CreateHttpClient(l_objArgs))
            {
                if (l_objClient.DefaultRequestHeaders.Authorization != null)
                    m_strUser = GmailStandInUsers.UserOfToken(l_objClient.DefaultRequestHeaders.Authorization.Parameter);
            }
            CalendarList = new CalendarListResource(this);
            Events = new EventsResource(this);
        }

        public CalendarListResource CalendarList { get; private set; }

        public EventsResource Events { get; private set; }

        /// <summary>
        /// The folder of the signed-in user's calendars; refuses a token the sign-in didn't issue.
        /// </summary>
        internal string CalendarsFolder()
        {
            if (m_strUser == null)
                throw new GoogleApiException("calendar", "Invalid Credentials [401]");
            return Path.Combine(GmailStandInUsers.DataFolder(m_strUser), "calendars");
        }
    }

    /// <summary>
    /// The user's list of calendars.
    /// </summary>
    public class CalendarListResource
    {
        private readonly CalendarService m_objService;

        internal CalendarListResource(CalendarService p_objService)
        {
            m_objService = p_objService;
        }

        public ListRequest List()
        {
            return new ListRequest(m_objService);
        }

        public class ListRequest
        {
            private readonly CalendarService m_objService;

            internal ListRequest(CalendarService p_objService)
            {
                m_objService = p_objService;
            }

            /// <summary>
            /// One entry a calendar file, by name; none when the user has no calendars.
            /// </summary>
            public CalendarList Execute()
            {
                string l_strFolder = m_objService.CalendarsFolder();
                CalendarList l_objList = new CalendarList { Items = new List<CalendarListEntry>() };
                if (Directory.Exists(l_strFolder))
                    foreach (string l_strFile in Directory.GetFiles(l_strFolder, "*.ics").OrderBy(f => f, StringComparer.Ordinal))
                        l_objList.Items.Add(new CalendarListEntry { Id = Path.GetFileNameWithoutExtension(l_strFile), Summary = Path.GetFileNameWithoutExtension(l_strFile) });
                return l_objList;
            }
        }
    }

    /// <summary>
    /// The events of a calendar.
    /// </summary>
    public class EventsResource
    {
        private readonly CalendarService m_objService;

        internal EventsResource(CalendarService p_objService)
        {
            m_objService = p_objService;
        }

        public ListRequest List(string p_strCalendarId)
        {
            return new ListRequest(m_objService, p_strCalendarId);
        }

        public class ListRequest
        {
            private readonly CalendarService m_objService;
            private readonly string m_strCalendarId;

            internal ListRequest(CalendarService p_objService, string p_strCalendarId)
            {
                m_objService = p_objService;
                m_strCalendarId = p_strCalendarId;
            }

            /// <summary>Only events that end after this time.</summary>
            public DateTime? TimeMin { get; set; }

            /// <summary>Only events that start before this time.</summary>
            public DateTime? TimeMax { get; set; }

            /// <summary>
            /// The calendar's events within TimeMin and TimeMax, in the file's order.
            /// </summary>
            public Events Execute()
            {
                string l_strFile = Path.Combine(m_objService.CalendarsFolder(), m_strCalendarId + ".ics");
                if (m_strCalendarId.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(l_strFile))
                    throw new GoogleApiException("calendar", "Not Found [404]");
                return new Events
                {
                    Items = ICalendarText.ReadEvents(File.ReadAllText(l_strFile))
                        .Where(e => (TimeMin == null || Time(e.End) > TimeMin) && (TimeMax == null || Time(e.Start) < TimeMax)).ToList()
                };
            }

            private static DateTime Time(EventDateTime p_objTime)
            {
                return p_objTime.DateTime ?? DateTime.ParseExact(p_objTime.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>
    /// Reads the events of iCalendar text (RFC 5545): folded lines, escaped text, dates, UTC and
    /// floating date-times, the organizer and the attendees.
    /// </summary>
    internal static class ICalendarText
    {
        internal static IEnumerable<Event> ReadEvents(string p_strText)
        {
            Event l_objEvent = null;
            foreach (string l_strLine in p_strText.Replace("\r\n", "\n").Replace("\n ", "").Replace("\n\t", "").Split('\n'))
            {
                int l_iColon = ValueStart(l_strLine);
                if (l_iColon < 0)
                    continue;
                string[] l_arrName = l_strLine.Substring(0, l_iColon).Split(';');
                Dictionary<string, string> l_objParams = l_arrName.Skip(1).Select(p => p.Split(new[] { '=' }, 2))
                    .ToDictionary(p => p[0].ToUpperInvariant(), p => p.Length > 1 ? p[1].Trim('"') : "");
                string l_strValue = l_strLine.Substring(l_iColon + 1);
                if (l_objEvent == null)
                {
                    if (l_strLine == "BEGIN:VEVENT")
                        l_objEvent = new Event { Attendees = new List<EventAttendee>() };
                    continue;
                }
                switch (l_arrName[0].ToUpperInvariant())
                {
                    case "END":
                        if (l_strValue == "VEVENT")
                        {
                            yield return l_objEvent;
                            l_objEvent = null;
                        }
                        break;
                    case "UID":
                        l_objEvent.Id = l_strValue;
                        break;
                    case "SUMMARY":
                        l_objEvent.Summary = Unescape(l_strValue);
                        break;
                    case "DESCRIPTION":
                        l_objEvent.Description = Unescape(l_strValue);
                        break;
                    case "LOCATION":
                        l_objEvent.Location = Unescape(l_strValue);
                        break;
                    case "DTSTART":
                        l_objEvent.Start = Time(l_objParams, l_strValue);
                        break;
                    case "DTEND":
                        l_objEvent.End = Time(l_objParams, l_strValue);
                        break;
                    case "ORGANIZER":
                        l_objEvent.Organizer = new Event.OrganizerData { Email = Address(l_strValue) };
                        break;
                    case "ATTENDEE":
                        l_objEvent.Attendees.Add(new EventAttendee
                        {
                            Email = Address(l_strValue),
                            Optional = l_objParams.ContainsKey("ROLE") && l_objParams["ROLE"] == "OPT-PARTICIPANT" ? true : (bool?)null
                        });
                        break;
                }
            }
        }

        /// <summary>
        /// Where a content line's value starts: after the first colon outside a quoted parameter.
        /// </summary>
        private static int ValueStart(string p_strLine)
        {
            bool l_blQuoted = false;
            for (int l_iIndex = 0; l_iIndex < p_strLine.Length; l_iIndex++)
            {
                if (p_strLine[l_iIndex] == '"')
                    l_blQuoted = !l_blQuoted;
                else if (p_strLine[l_iIndex] == ':' && !l_blQuoted)
                    return l_iIndex;
            }
            return -1;
        }

        /// <summary>
        /// A date (VALUE=DATE) as Google gives it ("yyyy-MM-dd"), or a date-time: UTC ("Z") in
        /// local time, floating as it is.
        /// </summary>
        private static EventDateTime Time(Dictionary<string, string> p_objParams, string p_strValue)
        {
            if (p_strValue.Length == 8 || (p_objParams.ContainsKey("VALUE") && p_objParams["VALUE"] == "DATE"))
                return new EventDateTime { Date = DateTime.ParseExact(p_strValue, "yyyyMMdd", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) };
            DateTime l_dtTime = DateTime.ParseExact(p_strValue.TrimEnd('Z'), "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
            return new EventDateTime { DateTime = p_strValue.EndsWith("Z") ? DateTime.SpecifyKind(l_dtTime, DateTimeKind.Utc).ToLocalTime() : l_dtTime };
        }

        private static string Address(string p_strValue)
        {
            return p_strValue.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ? p_strValue.Substring(7) : p_strValue;
        }

        private static string Unescape(string p_strValue)
        {
            StringBuilder l_objText = new StringBuilder();
            for (int l_iIndex = 0; l_iIndex < p_strValue.Length; l_iIndex++)
            {
                if (p_strValue[l_iIndex] == '\\' && l_iIndex + 1 < p_strValue.Length)
                {
                    char l_chEscaped = p_strValue[++l_iIndex];
                    l_objText.Append(l_chEscaped == 'n' || l_chEscaped == 'N' ? '\n' : l_chEscaped);
                }
                else
                    l_objText.Append(p_strValue[l_iIndex]);
            }
            return l_objText.ToString();
        }
    }
}

namespace Google.Apis.Calendar.v3.Data
{
    public class CalendarList
    {
        public IList<CalendarListEntry> Items { get; set; }
    }

    public class CalendarListEntry
    {
        public string Id { get; set; }
        public string Summary { get; set; }
    }

    public class Events
    {
        public IList<Event> Items { get; set; }
    }

    public class Event
    {
        public string Id { get; set; }
        public string Summary { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public EventDateTime Start { get; set; }
        public EventDateTime End { get; set; }
        public OrganizerData Organizer { get; set; }
        public IList<EventAttendee> Attendees { get; set; }

        public class OrganizerData
        {
            public string Email { get; set; }
        }
    }

    /// <summary>
    /// An all-day event's Date ("yyyy-MM-dd"), or a timed event's DateTime.
    /// </summary>
    public class EventDateTime
    {
        public string Date { get; set; }
        public DateTime? DateTime { get; set; }
    }

    public class EventAttendee
    {
        public string Email { get; set; }
        public bool? Optional { get; set; }
    }
}
