using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2.ICloudReader;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace GAppsToOffice365.Tests
{
    /// <summary>
    /// J6's reader: the Gmail IMAP reader, made as ReaderManager makes it, on the Gmail stand-in
    /// (stubs/gmail/start.sh with its sample domain).
    /// </summary>
    public class CloudMailReaderTests
    {
        private static readonly string s_strBin = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        private static readonly List<string> s_lstSampleMails = SampleTests.SampleMails(@"INBOX>\\alice@example.com\INBOX|[Gmail]/Sent Mail>\\alice@example.com\SENT|Work>\\alice@example.com\Work", DateTime.MinValue, DateTime.MaxValue);

        private static ICloudReader CreateReader(string p_strPassword)
        {
            XmlDocument l_objXml = new XmlDocument();
            l_objXml.Load(s_strBin + "\\SYSReaderDLLPaths.xml");
            XmlElement l_objReader = (XmlElement)l_objXml.SelectSingleNode("//Reader[@Name='oauthWebMailReader']");
            CreateCloudParams l_objParams = new CreateCloudParams();
            l_objParams.HostName = "imap.gmail.com";
            l_objParams.PortNumber = 993;
            l_objParams.UseImpersonation = true;
            l_objParams.m_strDestinationPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            l_objParams.UserName = "alice@example.com";
            l_objParams.Password = p_strPassword;
            l_objParams.m_IsDemoVersion = true;
            return (ICloudReader)new TORTEZA.ReaderManager.ReaderManager().GetReader(s_strBin + "\\" + l_objReader.GetAttribute("Dll"),
                l_objReader.GetAttribute("ClassName"), new object[] { l_objParams, "{READER-FRAMEWORK-KEY}" });
        }

        private static DownloadParams GetDownloadParams()
        {
            DownloadParams l_objParams = new DownloadParams();
            l_objParams.m_objScanType = ScanType.PL_DATA_File;
            l_objParams.m_objMode = Mode.DownLoad;
            l_objParams.m_iNumOfThreadsInPool = 1;
            l_objParams.UserList = new ArrayList { "alice@example.com" };
            l_objParams.m_bMaintainFolderHiearchy = true;
            l_objParams.m_objGetParams = new GetParams { ObjectFilter = new FilterOption() };
            return l_objParams;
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
            l_objReader.eventMailboxCompletion += p_objCompletion => l_iCompletion = p_objCompletion.ErrorCode;

            Assert.True(l_objReader.Scan(GetDownloadParams()));

            Assert.Equal(2, l_objReader.GetLastErrorCode(out string l_strMessage));
            Assert.Equal(2, l_iCompletion);
            Assert.Superset(new HashSet<string> { @"\\alice@example.com\INBOX", @"\\alice@example.com\SENT", @"\\alice@example.com\Work" }, new HashSet<string>(l_lstFolders));
            Assert.Equal(s_lstSampleMails, l_lstMails.Select(m => m.m_strFolderPath + ": " + m.Subject + (m.UnRead ? " (unread)" : "")).OrderBy(s => s));
            foreach (Mail l_objMail in l_lstMails)
            {
                Assert.StartsWith("From: ", File.ReadAllText(l_objMail.m_strEMLFilePath));
                Assert.DoesNotContain("$ OK", File.ReadAllText(l_objMail.m_strEMLFilePath));
            }
        }

        [Fact]
        public void StopThenResumeFetchesNoMailTwice()
        {
            ICloudReader l_objReader = CreateReader("alice-gs-pass");
            List<string> l_lstSubjects = new List<string>();
            l_objReader.eGetMail += p_objMail => { l_lstSubjects.Add(((Mail)p_objMail).Subject); l_objReader.StopProcess(); };

            l_objReader.Scan(GetDownloadParams());
            Assert.Equal(5, l_objReader.GetLastErrorCode(out string l_strMessage));
            Assert.Single(l_lstSubjects);
            do
            {
                l_objReader.Serialize(Path.GetTempFileName());
                l_objReader.Reset();
                l_objReader.Resume();
            } while (l_objReader.GetLastErrorCode(out l_strMessage) == 5);

            Assert.Equal(2, l_objReader.GetLastErrorCode(out l_strMessage));
            Assert.Equal(s_lstSampleMails.Count, l_lstSubjects.Distinct().Count());
            Assert.Equal(l_lstSubjects.Distinct().Count(), l_lstSubjects.Count);
        }

        [Fact]
        public void WrongPasswordEndsWithTheSignInFailure()
        {
            ICloudReader l_objReader = CreateReader("wrong-pass");
            int l_iMails = 0;
            l_objReader.eGetMail += p_objMail => l_iMails++;

            Assert.False(l_objReader.Scan(GetDownloadParams()));

            Assert.Equal(4, l_objReader.GetLastErrorCode(out string l_strMessage));
            Assert.Equal(0, l_iMails);
        }
    }
}
