using System;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// One member of a distribution list.
    /// </summary>
    [Serializable]
    public class DistListEntry
    {
        public string Name;
        public string EmailID;
    }

    /// <summary>
    /// A distribution list (contact group): its name and members.
    /// </summary>
    [Serializable]
    public class DistListItem : GenericMessageItem
    {
        public string DLName;
        public List<DistListEntry> Members = new List<DistListEntry>();
    }
}
