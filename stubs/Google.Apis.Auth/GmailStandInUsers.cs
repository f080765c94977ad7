// Stand-in helper for Google's sign-in and directory: the G Suite users are those of the Gmail
// stand-in's users file (dovecot passwd-file, "address:{PLAIN}password:..." a line), written by
// stubs/gmail/start.sh to $GMAIL_STANDIN_DIR/users (default /var/lib/gmail-standin/users).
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
            string l_strDir = Environment.GetEnvironmentVariable("GMAIL_STANDIN_DIR");
            string l_strFile = Path.Combine(string.IsNullOrEmpty(l_strDir) ? "/var/lib/gmail-standin" : l_strDir, "users");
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

        #endregion
    }
}
