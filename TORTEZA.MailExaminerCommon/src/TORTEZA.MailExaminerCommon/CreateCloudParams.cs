namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Base of the parameters a reader is created with.
    /// </summary>
    public class CreateParam
    {
    }

    /// <summary>
    /// What a cloud reader is created with: the server, the account and its Google sign-in (for
    /// the calendar and contacts APIs), where downloaded items go and the file its state is saved
    /// to for a resume.
    /// </summary>
    public class CreateCloudParams : CreateParam
    {
        public string HostName;
        public int PortNumber;
        public string UserName;
        public string Password;
        public string ConsumerKey;
        public string ConsumerSecretKey;
        public bool UseImpersonation;
        public string m_strDestinationPath;
        public string m_strDeSerialiseFilePath;
        public bool m_IsDemoVersion;
        public Google.Apis.Auth.OAuth2.UserCredential m_objUserCredential;
    }
}
