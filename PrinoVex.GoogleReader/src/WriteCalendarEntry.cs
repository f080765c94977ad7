/*
 * Groups a DDay.iCal calendar with a file name, a destination path and a flag into one object. The
 * constructor only copies each argument into its matching field.
 */
using DDay.iCal;
using System.Windows.Forms;
using PrinoVex;

namespace PrinoVex.GoogleReader
{
    class WriteCalendarEntry
    {
        internal string m_strFileName;
        internal string m_strDestinationPath;
        /// <summary>
        /// Stores the caller's calendar reference rather than a copy.
        /// </summary>
        internal DDay.iCal.iCalendar m_objCalenderEntry;
        internal bool m_IsPst;
        internal WriteCalendarEntry(string p_strFileName, string p_strDestinationPath, DDay.iCal.iCalendar p_objcalenderEntry, bool p_IsPst)
        {
            this.m_strFileName = p_strFileName;
            this.m_strDestinationPath = p_strDestinationPath;
            this.m_objCalenderEntry = p_objcalenderEntry;
            this.m_IsPst = p_IsPst;
        }
    }
}
