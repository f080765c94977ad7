using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GAppsToOffice365.Tests
{
    /// <summary>
    /// Tests on the stand-ins' samples: each test has its own copy of the sample Office 365 tenant
    /// (stubs/office365/sample); alice's G Suite mails are those stubs/gmail/start.sh loaded.
    /// </summary>
    public abstract class SampleTests : IDisposable
    {
        protected readonly string m_strStore = Path.Combine(Path.GetTempPath(), "o365-" + Guid.NewGuid().ToString("N"));
        static readonly string s_strSample = FindUp(Path.Combine("stubs", "gmail", "sample", "alice@example.com"));

        protected SampleTests()
        {
            GAppsToOffice365.CommonUtils.AppSingleton.Initialize();
            Directory.CreateDirectory(m_strStore);
            File.Copy(Path.Combine(FindUp(Path.Combine("stubs", "office365", "sample")), "accounts.txt"), Path.Combine(m_strStore, "accounts.txt"));
            Environment.SetEnvironmentVariable("OFFICE365_STUB_STORE", m_strStore);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("OFFICE365_STUB_STORE", null);
            Directory.Delete(m_strStore, true);
        }

        static string FindUp(string p_strPath)
        {
            string l_strDir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(l_strDir, p_strPath)))
                l_strDir = Path.GetDirectoryName(l_strDir.TrimEnd(Path.DirectorySeparatorChar));
            return Path.Combine(l_strDir, p_strPath);
        }

        /// <summary>
        /// The sample mails of alice dated within the range, each under the folder p_strFolders
        /// gives for its G Suite folder ("INBOX>/Inbox|Work>/Projects"; a folder not named there
        /// is not migrated), with its read state.
        /// </summary>
        internal static List<string> SampleMails(string p_strFolders, DateTime p_dtFrom, DateTime p_dtTo)
        {
            Dictionary<string, string> l_objFolders = p_strFolders.Split('|').ToDictionary(f => f.Split('>')[0], f => f.Split('>')[1]);
            return Directory.GetFiles(s_strSample, "*.eml", SearchOption.AllDirectories).Select(f => new
            {
                Folder = Path.GetDirectoryName(f).Substring(s_strSample.Length + 1).Replace(Path.DirectorySeparatorChar, '/'),
                Lines = File.ReadAllLines(f),
                Unread = !f.EndsWith(".seen.eml")
            }).Where(m => l_objFolders.ContainsKey(m.Folder)).Select(m => new
            {
                Text = l_objFolders[m.Folder] + ": " + m.Lines.First(l => l.StartsWith("Subject: ")).Substring(9) + (m.Unread ? " (unread)" : ""),
                Date = DateTimeOffset.Parse(m.Lines.First(l => l.StartsWith("Date: ")).Substring(6), CultureInfo.InvariantCulture).UtcDateTime
            }).Where(m => m.Date >= p_dtFrom && m.Date <= p_dtTo).Select(m => m.Text).OrderBy(s => s).ToList();
        }
    }
}
