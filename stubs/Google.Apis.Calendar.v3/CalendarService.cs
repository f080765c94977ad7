// Stand-in for Google's Calendar API client (Google.Apis.Calendar.v3): only the scope name the sign-in asks for.
namespace Google.Apis.Calendar.v3
{
    public class CalendarService
    {
        public static class Scope
        {
            public const string Calendar = "https://www.googleapis.com/auth/calendar";
        }
    }
}
