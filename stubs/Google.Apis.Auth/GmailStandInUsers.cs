// Stand-in helper for Google's sign-in, directory, calendar and contacts: the G Suite users are
// those of the Gmail stand-in's users file (dovecot passwd-file, "address:{PLAIN}password:..." a
// line), written by stubs/gmail/start.sh to $GMAIL_STANDIN_DIR/users (default
// /var/lib/gmail-standin/users); a user's calendars and contacts are what start.sh keeps in
// $GMAIL_STANDIN_DIR/google/<address>/; the access tokens the sign-in issued are files named by
// the token in $GMAIL_STANDIN_DIR/tokens/, each holding the address of its user.
using System;
using System.IO;

namespace Google.Apis.StandIn
{
    internal static class GmailStandInUsers
    {
        #region Methods

        /// <summary>
        /// The address as the users file spells it, found regardless of case; null when the file
        /// or the address is missing.
        /// </summary>
        internal static string Find(string p_strAddress)
        {
            string l_strFile = Path.Combine(StateFolder(), "users");
            if (string.IsNullOrEmpty(p_strAddress) || !File.Exists(l_strFile))
                return null;
            foreach (string l_strLine in File.ReadAllLines(l_strFile))
            {
                string l_strUser = l_strLine.Split(':')[0].Trim();
                if (l_strUser.Equals(p_strAddress.Trim(), StringComparison.OrdinalIgnoreCase))
                    return l_strUser;
            }
            return null;
        }

        /// <summary>
        /// Keeps an access token issued to the user.
        /// </summary>
        internal static void IssueToken(string p_strAddress, string p_strAccessToken)
        {
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(StateFolder(), "tokens")).FullName, p_strAccessToken), p_strAddress);
        }

        /// <summary>
        /// The user an access token was issued to; null for a token the sign-in never issued.
        /// </summary>
        internal static string UserOfToken(string p_strAccessToken)
        {
            if (string.IsNullOrEmpty(p_strAccessToken) || p_strAccessToken.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return null;
            string l_strFile = Path.Combine(StateFolder(), "tokens", p_strAccessToken);
            return File.Exists(l_strFile) ? File.ReadAllText(l_strFile) : null;
        }

        /// <summary>
        /// The folder of a user's calendars (calendars/NAME.ics) and contacts (contacts.vcf).
        /// </summary>
        internal static string DataFolder(string p_strAddress)
        {
            return Path.Combine(StateFolder(), "google", p_strAddress);
        }

        private static string StateFolder()
        {
            string l_strDir = Environment.GetEnvironmentVariable("GMAIL_STANDIN_DIR");
            return string.IsNullOrEmpty(l_strDir) ? "/var/lib/gmail-standin" : l_strDir;
        }

        #endregion
    }
}
