using System.Collections;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// What a scan does with the items it finds.
    /// </summary>
    public enum Mode
    {
        DownLoad
    }

    /// <summary>
    /// Which kinds of item a scan takes.
    /// </summary>
    public class CheckItemType
    {
        public bool bCkhMail;
        public bool bCkhContact;
        public bool bCkhCalendar;
        public bool bChkDoc;
        public bool bChkAll;
    }

    /// <summary>
    /// The file formats documents are exported in, by kind of document.
    /// </summary>
    public class DocumentFormat
    {
        public string DocFormat;
        public string SpreadsheetFormat;
        public string PresentationFormat;
        public string DrawingFormat;
        public string PDFFormat;
        public string DefaultFormat;
    }

    /// <summary>
    /// How many items of each kind a demo run may take.
    /// </summary>
    public class ItemDownloadlimit
    {
        public int Maildemolimit;
        public int Contactdemolimit;
        public int Docdemolimit;
    }

    /// <summary>
    /// The service account a domain run reads its users with.
    /// </summary>
    public class POCParam
    {
        public string GoogleDeveloperAppName;
        public string ServiceAccountEmail;
        public string ServiceAccountP12Pass;
        public byte[] ServiceAccountP12Key;
    }

    /// <summary>
    /// One download limit for a time of day.
    /// </summary>
    public class ThrottleOptions
    {
    }

    /// <summary>
    /// What a reader's scan is asked to do: the kind of scan, its mode, the item kinds, the
    /// threads and the filters for getting items.
    /// </summary>
    public class ScanParams
    {
        public ScanType m_objScanType;
        public Mode m_objMode;
        public CheckItemType m_ObjScanObjectList;
        public int m_iNumOfThreadsInPool;
        public GetParams m_objGetParams;
    }

    /// <summary>
    /// A scan that downloads: the users, folders, dates and limits it downloads by.
    /// FromFilterDate and ToFilterDate filter only when both are set.
    /// </summary>
    public class DownloadParams : ScanParams
    {
        public ArrayList UserList;
        public string Domain;
        public POCParam POCParamObject;
        public DocumentFormat DocumentFormat;
        public ItemDownloadlimit demolimit;
        public bool m_bMaintainFolderHiearchy;
        public bool IsIncludeFolders;
        public ArrayList IncludeFoldrList;
        public bool IsDownloadAll_MAIL;
        public bool DownloadOnlyHeaders;
        public bool IsDeleteTheServerMails;
        public string FromFilterDate;
        public string ToFilterDate;
        public bool IsUseTimeSloatThrottleList;
        public ThrottleOptions[] ThrottleValueList;
    }
}
