namespace TORTEZA.MailExaminerCommon
{
}
