namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// Base of the sign-in details a mailbox writer is given.
    /// </summary>
    public class GenericUserInfo
    {
    }

    /// <summary>
    /// A user name and its password.
    /// </summary>
    public class Credentials
    {
        public string UserName;
        public string Password;

        public Credentials(string p_strUserName, string p_strPassword)
        {
            UserName = p_strUserName;
            Password = p_strPassword;
        }
    }

    /// <summary>
    /// Sign-in to Exchange: the account that signs in and, with impersonation, the mailbox it acts for.
    /// </summary>
    public class ExchangeUserCredentials : GenericUserInfo
    {
        public Credentials UserAdmin;
        public string SamAccountName;
    }

    /// <summary>
    /// What a mailbox writer is created with.
    /// </summary>
    public class CreateMailboxWriterParams
    {
        public GenericUserInfo userInfo;
        public bool ISOffice365UserImpersonation;
        public string tempPath;
        public string SerializePath;
    }
}
