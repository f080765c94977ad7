// Stand-in for Google's Drive API client (Google.Apis.Drive.v2): only the scope name the sign-in asks for.
namespace Google.Apis.Drive.v2
{
    public class DriveService
    {
        public static class Scope
        {
            public const string Drive = "https://www.googleapis.com/auth/drive";
        }
    }
}
