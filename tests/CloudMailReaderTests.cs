/*
 * Tests the Gmail IMAP reader that ReaderManager loads from the DLL and class named by the
 * oauthWebMailReader entry of SYSReaderDLLPaths.xml beside the test assembly. CreateReader gives
 * each test its own reader and download folder, GetDownloadParams gives the scan options for alice
 * alone, and SignIn gives a Google credential the reader can use for calendars and contacts. Each
 * test hooks the reader's events and calls Scan, and after a stop also Resume. It then checks
 * GetLastErrorCode and what the events raised. TheDemoVersionRaisesNoMoreContactsThanItsLimit
 * repoints the process-wide GMAIL_STANDIN_DIR variable and puts it back afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Util.Store;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2.ICloudReader;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace GAppsToOffice365.Tests
{
    /// <summary>
    /// J6's and J10's reader: the Gmail IMAP reader, made as ReaderManager makes it, on the Gmail
    /// stand-in (stubs/gmail/start.sh with its sample domain) and the Google API stand-ins.
    /// </summary>
    public class CloudMailReaderTests
    {
        private static readonly string s_strBin = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Pairs each Gmail folder with the path the tests expect for it, with no date bound; it is
        /// compared as a sequence against ordered strings, so it must hold the same "path: subject"
        /// lines in the same order.
        /// </summary>
        private static readonly List<string> s_lstSampleMails = SampleTests.SampleMails(@"INBOX>\\alice@example.com\INBOX|[Gmail]/Sent Mail>\\alice@example.com\SENT|Work>\\alice@example.com\Work", DateTime.MinValue, DateTime.MaxValue);

        /// <summary>
        /// A null p_objCredential leaves the reader with no Google sign-in, which
        /// ARefusedSignInEndsWithTheSignInFailure relies on for its calendar case.
        /// </summary>
        private static ICloudReader CreateReader(string p_strPassword, UserCredential p_objCredential = null)
        {
            XmlDocument l_objXml = new XmlDocument();
            l_objXml.Load(s_strBin + "\\SYSReaderDLLPaths.xml");
            XmlElement l_objReader = (XmlElement)l_objXml.SelectSingleNode("//Reader[@Name='oauthWebMailReader']");
            CreateCloudParams l_objParams = new CreateCloudParams();
            l_objParams.HostName = "imap.gmail.com";
            l_objParams.PortNumber = 993;
            l_objParams.UseImpersonation = true;
            // A fresh random temp folder for every reader, so the files of one test never meet
            // those of another.
            l_objParams.m_strDestinationPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            l_objParams.UserName = "alice@example.com";
            l_objParams.Password = p_strPassword;
            // Demo mode is what makes the demolimit values in GetDownloadParams apply.
            l_objParams.m_IsDemoVersion = true;
            l_objParams.m_objUserCredential = p_objCredential;
            return (ICloudReader)new TORTEZA.ReaderManager.ReaderManager().GetReader(s_strBin + "\\" + l_objReader.GetAttribute("Dll"),
                l_objReader.GetAttribute("ClassName"), new object[] { l_objParams, "{READER-FRAMEWORK-KEY}" });
        }

        private static DownloadParams GetDownloadParams()
        {
            DownloadParams l_objParams = new DownloadParams();
            l_objParams.m_objScanType = ScanType.PL_DATA_File;
            l_objParams.m_objMode = Mode.DownLoad;
            l_objParams.m_iNumOfThreadsInPool = 1;
            l_objParams.m_ObjScanObjectList = new CheckItemType { bCkhMail = true };
            // Contactdemolimit 25 is the bound checked by
            // TheDemoVersionRaisesNoMoreContactsThanItsLimit, which writes 30 contacts and expects
            // 25 to be raised.
            l_objParams.demolimit = new ItemDownloadlimit { Maildemolimit = 100, Contactdemolimit = 25, Docdemolimit = 25 };
            l_objParams.UserList = new ArrayList { "alice@example.com" };
            l_objParams.m_bMaintainFolderHiearchy = true;
            l_objParams.m_objGetParams = new GetParams { ObjectFilter = new FilterOption() };
            return l_objParams;
        }

        /// <summary>
        /// alice's Google sign-in, as the input screen makes it.
        /// </summary>
        private static UserCredential SignIn()
        {
            // No client secrets and no scopes; the token goes to a fresh temp FileDataStore, whose
            // second argument makes the path be used as given. Result blocks until sign-in ends.
            UserCredential l_objCredential = GoogleWebAuthorizationBroker.AuthorizeAsync(new ClientSecrets(), new string[0], "alice@example.com", CancellationToken.None,
                new FileDataStore(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), true)).Result;
            // The refresh must succeed, so the reader gets a credential that already holds a
            // token.
            Assert.True(l_objCredential.RefreshTokenAsync(CancellationToken.None).Result);
            return l_objCredential;
        }

        [Fact]
        public void ScanRaisesTheFoldersAndMailsThenCompletes()
        {
            ICloudReader l_objReader = CreateReader("alice-gs-pass");
            List<string> l_lstFolders = new List<string>();
            List<Mail> l_lstMails = new List<Mail>();
            int l_iCompletion = -1;
            l_objReader.eGetFolder += p_objFolder => l_lstFolders.Add(((Folder)p_objFolder).m_folderPath);
            l_objReader.eGetMail += p_objMail => l_lstMails.Add((Mail)p_objMail);
            // -1 marks the completion event as not yet raised.
            l_objReader.eventMailboxCompletion += p_objCompletion => l_iCompletion = p_objCompletion.ErrorCode;

            Assert.True(l_objReader.Scan(GetDownloadParams()));

            Assert.Equal(2, l_objReader.GetLastErrorCode(out string l_strMessage));
            Assert.Equal(2, l_iCompletion);
            // Superset holds when every reported folder is one of these three, so a folder missing
            // from the events still passes but an extra one fails.
            Assert.Superset(new HashSet<string> { @"\\alice@example.com\INBOX", @"\\alice@example.com\SENT", @"\\alice@example.com\Work" }, new HashSet<string>(l_lstFolders));
            // The default string comparer orders the lines, and s_lstSampleMails must match that
            // order exactly.
            Assert.Equal(s_lstSampleMails, l_lstMails.Select(m => m.m_strFolderPath + ": " + m.Subject + (m.UnRead ? " (unread)" : "")).OrderBy(s => s));
            foreach (Mail l_objMail in l_lstMails)
            {
                // Each mail is saved as an EML file that starts with its From header, and no "$
                // OK" protocol line may end up in it.
                Assert.StartsWith("From: ", File.ReadAllText(l_objMail.m_strEMLFilePath));
                Assert.DoesNotContain("$ OK", File.ReadAllText(l_objMail.m_strEMLFilePath));
            }
        }

        /// <summary>
        /// A stop after each mail, event and contact, then Resume until the scan completes: each
        /// is raised once.
        /// </summary>
        [Fact]
        public void StopThenResumeRaisesNoItemTwice()
        {
            ICloudReader l_objReader = CreateReader("alice-gs-pass", SignIn());
            List<string> l_lstItems = new List<string>();
            // Every handler stops the scan right after recording its item, so each Scan or Resume
            // round should raise exactly one item.
            l_objReader.eGetMail += p_objMail => { l_lstItems.Add(((Mail)p_objMail).Subject); l_objReader.StopProcess(); };
            l_objReader.eveCalendarEntry += (p_objEvent, p_strCalendar, p_strUser) => { l_lstItems.Add(p_strCalendar + ": " + ((AppointmentItem)p_objEvent).Subject); l_objReader.StopProcess(); };
            l_objReader.eventContactFound += p_objContact => { l_lstItems.Add(p_objContact.FileAs); l_objReader.StopProcess(); };
            DownloadParams l_objParams = GetDownloadParams();
            l_objParams.m_ObjScanObjectList.bCkhCalendar = l_objParams.m_ObjScanObjectList.bCkhContact = true;

            l_objReader.Scan(l_objParams);
            // After the first Scan, the code is 5 and one item has been raised.
            Assert.Equal(5, l_objReader.GetLastErrorCode(out string l_strMessage));
            Assert.Single(l_lstItems);
            do
            {
                // Serialize, Reset and Resume are repeated for as long as the code stays 5, that
                // is, until a round ends without a stop.
                l_objReader.Serialize(Path.GetTempFileName());
                l_objReader.Reset();
                l_objReader.Resume();
            } while (l_objReader.GetLastErrorCode(out l_strMessage) == 5);

            Assert.Equal(2, l_objReader.GetLastErrorCode(out l_strMessage));
            Assert.Equal(s_lstSampleMails.Count + 4 + 3, l_lstItems.Distinct().Count());
            // Equal counts mean no text was recorded twice; items are told apart by subject or
            // FileAs, so two items with the same text would also fail here.
            Assert.Equal(l_lstItems.Distinct().Count(), l_lstItems.Count);
        }

        /// <summary>
        /// The demo version takes no more of a user's contacts than its contact limit.
        /// </summary>
        [Fact]
        public void TheDemoVersionRaisesNoMoreContactsThanItsLimit()
        {
            string l_strState = Environment.GetEnvironmentVariable("GMAIL_STANDIN_DIR");
            string l_strOwnState = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.Copy(Path.Combine(l_strState ?? "/var/lib/gmail-standin", "users"), Path.Combine(l_strOwnState, "users"));
            // Thirty vCards, c1 to c30, five more than the demo contact limit.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(l_strOwnState, "google", "alice@example.com")).FullName, "contacts.vcf"),
                string.Concat(Enumerable.Range(1, 30).Select(i => "BEGIN:VCARD\nVERSION:3.0\nUID:c" + i + "\nFN:Contact " + i + "\nEND:VCARD\n")));
            // The finally block restores the saved value; a null value removes the variable again.
            Environment.SetEnvironmentVariable("GMAIL_STANDIN_DIR", l_strOwnState);
            try
            {
                ICloudReader l_objReader = CreateReader("alice-gs-pass", SignIn());
                int l_iContacts = 0;
                l_objReader.eventContactFound += p_objContact => l_iContacts++;
                DownloadParams l_objParams = GetDownloadParams();
                // Contacts only, so the count below comes from contacts alone.
                l_objParams.m_ObjScanObjectList = new CheckItemType { bCkhContact = true };

                Assert.True(l_objReader.Scan(l_objParams));
                Assert.Equal(25, l_iContacts);
            }
            finally
            {
                Environment.SetEnvironmentVariable("GMAIL_STANDIN_DIR", l_strState);
            }
        }

        /// <summary>
        /// A wrong password, or calendars asked for without a Google sign-in: the scan ends with
        /// the sign-in failure and raises nothing.
        /// </summary>
        [Theory]
        [InlineData("wrong-pass", false)]
        [InlineData("alice-gs-pass", true)]
        public void ARefusedSignInEndsWithTheSignInFailure(string p_strPassword, bool p_blCalendars)
        {
            // No Google credential is passed in either case.
            ICloudReader l_objReader = CreateReader(p_strPassword);
            int l_iItems = 0;
            l_objReader.eGetMail += p_objMail => l_iItems++;
            l_objReader.eveCalendarEntry += (p_objEvent, p_strCalendar, p_strUser) => l_iItems++;
            DownloadParams l_objParams = GetDownloadParams();
            // The wrong password asks for mail only; the right password asks for calendars only,
            // which needs the Google sign-in this reader lacks.
            l_objParams.m_ObjScanObjectList = new CheckItemType { bCkhMail = !p_blCalendars, bCkhCalendar = p_blCalendars };

            Assert.False(l_objReader.Scan(l_objParams));

            // Both cases must end with code 4, and neither handler may have been called.
            Assert.Equal(4, l_objReader.GetLastErrorCode(out string l_strMessage));
            Assert.Equal(0, l_iItems);
        }
    }
}
