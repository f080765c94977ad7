/*
 * Declares four public enumerations naming item kinds, export categories, mail server and protocol
 * pairs, and scan levels.
 */
namespace TORTEZA.MailExaminerCommon
{
    public enum ObjectItemType
    {
        Mail, Attachment
    }
    public enum exportType
    {
        Mail, Contact, Calender, Task, StikyNote, Journal, All, Document
    }
    public enum ServerType
    {
        GmailIMAP, GmailPOP3, YahooIMAP, YahooPOP3
    }
    public enum ScanType
    {
        QuickScan, AdvanceScan, DeepScan, PL_DATA_File, S_E_T_U_P
    }
}
