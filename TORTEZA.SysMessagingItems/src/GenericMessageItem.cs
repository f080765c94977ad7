using System;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// The kind of message an item carries; the writer manager picks the item's folder path by it.
    /// </summary>
    public enum IPMClassType
    {
        MAIL, CALENDAR, CONTACT
    }

    /// <summary>
    /// One file attached to an item: its name and its decoded bytes.
    /// </summary>
    [Serializable]
    public class Attachment
    {
        public string FileName;
        public byte[] AsArray;
    }

    /// <summary>
    /// Base of every item a reader hands on to a writer. Items are serializable because the writer
    /// stores the ones it failed to write and replays them on resume. Importance, Sensitivity and
    /// BusyStatus start at -1, which the writer reads as "not set" and leaves the target's value.
    /// </summary>
    [Serializable]
    public class GenericMessageItem
    {
        #region Fields

        public IPMClassType m_objIPMClassType;
        public string Subject;
        public string Body;
        public string HTMLBody;
        public string RTFBody;
        public string Categories;
        public string Location;
        public string FolderPath;
        public int Importance = -1;
        public int Sensitivity = -1;
        public int FlagStatus;
        public bool IsRecurring;
        public bool ReminderSet;
        public int ReminderMinutesBeforeStart;
        public DateTime ReminderTime;
        public List<Attachment> Attachments = new List<Attachment>();

        #endregion
    }
}
