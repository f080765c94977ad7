using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader.Reader2
{
    /// <summary>
    /// Raised for each calendar entry a reader has read.
    /// </summary>
    public delegate void CalendarFound(AppointmentItem p_objAppointment);

    /// <summary>
    /// Raised for each contact a reader has read.
    /// </summary>
    public delegate void ContactFound(ContactItem p_objContact);

    /// <summary>
    /// Raised for each document a reader has read.
    /// </summary>
    public delegate void DocumentFound(DocumentItem p_objDocument);
}
