// Stand-in for the DDay.iCal library: the calendar type the code passes around (DDay.iCal.iCalendar)
// and its serializer (DDay.iCal.Serialization.iCalendar.iCalendarSerializer), which writes the
// calendar as iCalendar text (RFC 5545).
using System.IO;
using System.Text;

namespace DDay.iCal
{
    /// <summary>
    /// A calendar (VCALENDAR). No caller builds or fills one, so it holds no components.
    /// </summary>
    public class iCalendar
    {
    }
}

namespace DDay.iCal.Serialization.iCalendar
{
    /// <summary>
    /// Writes a calendar as iCalendar text.
    /// </summary>
    public class iCalendarSerializer
    {
        /// <summary>
        /// Writes p_objCalendar to the file p_strFileName (CRLF line ends, UTF-8 without BOM).
        /// </summary>
        public void Serialize(global::DDay.iCal.iCalendar p_objCalendar, string p_strFileName)
        {
            StringBuilder l_sbText = new StringBuilder();
            l_sbText.Append("BEGIN:VCALENDAR\r\n");
            l_sbText.Append("VERSION:2.0\r\n");
            l_sbText.Append("PRODID:-//ddaysoftware.com//NONSGML DDay.iCal 1.0//EN\r\n");
            l_sbText.Append("END:VCALENDAR\r\n");
            File.WriteAllText(p_strFileName, l_sbText.ToString(), new UTF8Encoding(false));
        }
    }
}
