// Stand-in for the Office 365 tenant that EWS, Independentsoft.Exchange and MSOnline talk to:
// a local folder store shared by the three stand-in libraries (linked into each of them).
// Root: the folder named by OFFICE365_STUB_STORE, else "office365" beside the program.
// accounts.txt holds one "address password" per line; each listed account has a mailbox folder
// (made on first use) whose sub folders are its mail folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace Office365Stub
{
    internal static class TenantStore
    {
        internal const string STORE_VARIABLE = "OFFICE365_STUB_STORE";

        internal static string Root
        {
            get
            {
                string l_strRoot = Environment.GetEnvironmentVariable(STORE_VARIABLE);
                return string.IsNullOrEmpty(l_strRoot) ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "office365") : l_strRoot;
            }
        }

        /// <summary>Every account of the tenant: address (lower case) to password.</summary>
        internal static Dictionary<string, string> Accounts()
        {
            Dictionary<string, string> l_objAccounts = new Dictionary<string, string>();
            string l_strFile = Path.Combine(Root, "accounts.txt");
            if (File.Exists(l_strFile))
            {
                foreach (string l_strLine in File.ReadAllLines(l_strFile))
                {
                    string[] l_arrParts = l_strLine.Trim().Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (l_arrParts.Length == 2 && !l_arrParts[0].StartsWith("#"))
                        l_objAccounts[l_arrParts[0].ToLowerInvariant()] = l_arrParts[1].Trim();
                }
            }
            return l_objAccounts;
        }

        internal static bool IsAccount(string p_strAddress)
        {
            return !string.IsNullOrEmpty(p_strAddress) && Accounts().ContainsKey(p_strAddress.ToLowerInvariant());
        }

        /// <summary>The credential names an account of the tenant and holds its password; false for null.</summary>
        internal static bool CheckPassword(NetworkCredential p_objCredential)
        {
            string l_strPassword;
            return p_objCredential != null && !string.IsNullOrEmpty(p_objCredential.UserName) && Accounts().TryGetValue(p_objCredential.UserName.ToLowerInvariant(), out l_strPassword) && l_strPassword == p_objCredential.Password;
        }

        /// <summary>The mailbox folder of an account (made when missing); null for an unknown address.</summary>
        internal static string MailboxPath(string p_strAddress)
        {
            if (!IsAccount(p_strAddress))
                return null;
            string l_strPath = Path.Combine(Root, p_strAddress.ToLowerInvariant());
            Directory.CreateDirectory(l_strPath);
            return l_strPath;
        }
    }
}
