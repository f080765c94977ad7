using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Date ranges that calendar entries and mails must fall in; each applies only when its flag
    /// is set.
    /// </summary>
    public class FilterOption
    {
        public bool bIsEmailFilter;
        public DateTime ObjDateMailFrom;
        public DateTime ObjDateMailTo;
        public bool bIsCalFilter;
        public DateTime ObjDateCalFrom;
        public DateTime ObjDateCalTo;
    }

    /// <summary>
    /// How items are got from a folder.
    /// </summary>
    public class GetParams
    {
        public FilterOption ObjectFilter;
    }

    /// <summary>
    /// Getting items from a cloud server: the download settings that apply to the folder being got.
    /// </summary>
    public class CloudGetParams : GetParams
    {
        public string FromFilterDate;
        public string ToFilterDate;
        public bool DownloadOnlyHeaders;
        public bool IsDeleteTheServerMails;
        public bool IsUseTimeSloatThrottleList;
        public ThrottleOptions[] ThrottleValueList;
    }
}
