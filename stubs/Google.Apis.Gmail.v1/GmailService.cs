// Stand-in for Google's Gmail API client (Google.Apis.Gmail.v1): only the scope name the sign-in asks for.
namespace Google.Apis.Gmail.v1
{
    public class GmailService
    {
        public static class Scope
        {
            public const string MailGoogleCom = "https://mail.google.com/";
        }
    }
}
