using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.IMailboxWriter;
using TORTEZA.Writer.SysWriterCommon;
using Xunit;

namespace GAppsToOffice365.Tests
{
    /// <summary>
    /// J6's writer, loaded from the program's folder as WriterManager loads it, on a copy of the
    /// sample Office 365 tenant.
    /// </summary>
    public class Office365EWSWriterTests : SampleTests
    {
        /// <summary>
        /// Windows Forms starts on the test's thread, as it does on the program's window before its
        /// writer runs: the writer reads an RTF body through a RichTextBox on a thread of its own.
        /// </summary>
        public Office365EWSWriterTests()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(System.Windows.Forms.WindowsFormsSynchronizationContext).TypeHandle);
        }

        /// <summary>
        /// Resume at the end of a scan raises completion only once the items already handed to
        /// the writer's threads are written.
        /// </summary>
        [Fact]
        public void CompletionComesAfterTheItemsAlreadyHandedOn()
        {
            IWriter l_objWriter = CreateAliceWriter();
            Folder l_objFolder = new Folder { m_FolderType = FolderType.CONTACT, m_folderPath = "\\\\Contact\\alice@example.com" };
            Assert.True(l_objWriter.AddFolder(l_objFolder));
            int l_iWritten = 0, l_iWrittenAtCompletion = -1;
            l_objWriter.OnExportSuccess += p_objInfo => Interlocked.Increment(ref l_iWritten);
            ((ImailBoxWriter2)l_objWriter).OnExportCompleted += () => l_iWrittenAtCompletion = l_iWritten;

            l_objWriter.AddItem(l_objFolder, new CreateParams { objGenericMsgItem = new ContactItem { FileAs = "Bob" } });
            l_objWriter.AddItem(l_objFolder, new CreateParams { objGenericMsgItem = new ContactItem { FileAs = "Carol" } });
            Assert.True(((ImailBoxWriter2)l_objWriter).Resume());

            Assert.Equal(2, l_iWrittenAtCompletion);
        }

        static readonly string s_strWriterDll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Office365EWSWriter.dll");
        const string RTF = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 Call \b Bob\b0  back.}";

        static IWriter CreateWriter(GenericUserInfo p_objUserInfo)
        {
            return (IWriter)((IMailboxWriterFactory)Activator.CreateInstanceFrom(s_strWriterDll, "Office365EWSWriter.Office365EWSFactory").Unwrap())
                .CreateInstance(new CreateMailboxWriterParams { tempPath = Path.GetTempPath(), userInfo = p_objUserInfo });
        }

        static IWriter CreateAliceWriter()
        {
            return CreateWriter(new ExchangeUserCredentials { UserAdmin = new Credentials("alice@example.onmicrosoft.com", "alice-o365-pass") });
        }

        /// <summary>The .properties files of the items stored in alice's mailbox.</summary>
        string[] StoredItemFiles()
        {
            return Directory.GetFiles(Path.Combine(m_strStore, "alice@example.onmicrosoft.com"), "*.properties", SearchOption.AllDirectories)
                .Where(f => Path.GetFileName(f) != "folder.properties").ToArray();
        }

        /// <summary>
        /// User info of another kind than Office 365 credentials gives no writer, not one without
        /// its services.
        /// </summary>
        [Fact]
        public void OtherUserInfoGivesNoWriter()
        {
            Assert.Null(CreateWriter(new GenericUserInfo()));
        }

        /// <summary>
        /// An item lands with its contact picture, an HTML body whatever form its charset
        /// declaration takes, and an RTF-only body as its readable text.
        /// </summary>
        [Theory]
        [InlineData("picture", "Attachments: ContactPicture.jpg\n")]
        [InlineData("selfclosing", "BodyType: HTML\n\n<html><head><meta charset=\"utf-8\" /></head><body>Hi</body></html>")]
        [InlineData("nobracket", "BodyType: HTML\n\ncharset=utf-8 Hi")]
        [InlineData("rtfmail", "BodyType: Text\n\nCall Bob back.")]
        [InlineData("rtftask", "BodyType: Text\n\nCall Bob back.")]
        public void ItemsLandWithTheirPictureAndBody(string p_strItem, string p_strExpected)
        {
            IWriter l_objWriter = CreateAliceWriter();
            Folder l_objFolder = new Folder { m_FolderType = p_strItem == "picture" ? FolderType.CONTACT : FolderType.Mail, m_folderPath = "\\\\Items" };
            Assert.True(l_objWriter.AddFolder(l_objFolder));
            GenericMessageItem l_objItem = p_strItem == "picture" ? new ContactItem { FileAs = "Bob", Attachments = { new Attachment { FileName = "bob.jpg", AsArray = new byte[] { 1, 2 } } } }
                : p_strItem == "rtftask" ? new TaskItem { RTFBody = RTF }
                : p_strItem == "rtfmail" ? new Mail { RTFBody = RTF }
                : (GenericMessageItem)new Mail { ByteArrHtmlBody = System.Text.Encoding.UTF8.GetBytes(p_strItem == "nobracket" ? "charset=utf-8 Hi"
                    : "<html><head><meta charset=\"utf-8\" /></head><body>Hi</body></html>") };

            l_objWriter.AddItem(l_objFolder, new CreateParams { objGenericMsgItem = l_objItem });
            Assert.True(((ImailBoxWriter2)l_objWriter).Resume());

            Assert.Contains(p_strExpected, File.ReadAllText(StoredItemFiles().Single()));
        }

        /// <summary>
        /// An event's ICS file stays when its save fails (here: its folder went from the mailbox).
        /// </summary>
        [Fact]
        public void AnEventsIcsFileStaysWhenItsSaveFails()
        {
            IWriter l_objWriter = CreateAliceWriter();
            Folder l_objFolder = new Folder { m_FolderType = FolderType.APPOINTMENT, m_folderPath = "\\\\Calendar" };
            Assert.True(l_objWriter.AddFolder(l_objFolder));
            Directory.Delete(Path.Combine(m_strStore, "alice@example.onmicrosoft.com", "Calendar"), true);
            string l_strIcs = Path.Combine(m_strStore, "event.ics");
            File.WriteAllText(l_strIcs, "BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nSUMMARY:Kick-off\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");

            l_objWriter.AddItem(l_objFolder, new CreateParams { objGenericMsgItem = new AppointmentItem { ICSPath = l_strIcs, Subject = "Kick-off" } });
            ((ImailBoxWriter2)l_objWriter).Resume();

            Assert.True(File.Exists(l_strIcs));
        }

        /// <summary>
        /// Each Resume replays the items stored since the last one once: a mail whose folder was
        /// missing is written once when the second Resume replays it.
        /// </summary>
        [Fact]
        public void EachResumeReplaysAStoredMailOnce()
        {
            IWriter l_objWriter = CreateAliceWriter();
            ImailBoxWriter2 l_objWriter2 = (ImailBoxWriter2)l_objWriter;
            foreach (string l_strName in new[] { "Inbox", "Work" })
            {
                Folder l_objFolder = new Folder { m_FolderType = FolderType.Mail, m_folderPath = "\\\\" + l_strName };
                string l_strEml = Path.Combine(m_strStore, l_strName + ".eml");
                File.WriteAllText(l_strEml, "Subject: " + l_strName + "\r\n\r\nHello\r\n");
                l_objWriter.AddItem(l_objFolder, new CreateParams { objGenericMsgItem = new Mail { Subject = l_strName, m_strEMLFilePath = l_strEml } });
                while (File.Exists(l_strEml))   // stored, its folder being missing
                    Thread.Sleep(10);
                Assert.True(l_objWriter.AddFolder(l_objFolder));
                l_objWriter2.Resume();
            }
            l_objWriter2.Resume();

            Assert.Equal(2, StoredItemFiles().Length);
        }

        /// <summary>
        /// The engine answers a failed open of its stored items, or a failed bind of the mailbox
        /// root when it adds a folder, instead of throwing; the unopened file stays.
        /// </summary>
        [Fact]
        public void TheEngineAnswersAFailedOpenOrBind()
        {
            object l_objEngine = Activator.CreateInstanceFrom(s_strWriterDll, "Office365EWSWriter.Office365Engine").Unwrap();
            MethodInfo[] l_arrMethods = l_objEngine.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic);
            string l_strFile = Path.Combine(m_strStore, "items.dat");
            File.WriteAllText(l_strFile, "");
            using (new FileStream(l_strFile, FileMode.Open, FileAccess.Read, FileShare.None))
                l_arrMethods.Single(m => m.Name == "DeSerializeObjects").Invoke(l_objEngine, new object[] { l_strFile });
            Assert.True(File.Exists(l_strFile));

            // a service that never signed in, so binding its mailbox root fails
            MethodInfo l_objAddFolder = l_arrMethods.Single(m => m.Name == "AddFolder" && m.GetParameters()[0].ParameterType == typeof(string));
            Type l_objServiceType = l_objAddFolder.GetParameters()[2].ParameterType;
            object l_objService = Activator.CreateInstance(l_objServiceType, Enum.GetValues(l_objServiceType.GetConstructors()[0].GetParameters()[0].ParameterType).GetValue(0));
            Assert.Null(l_objAddFolder.Invoke(l_objEngine, new object[] { "Inbox", "NOTE", l_objService }));
        }
    }
}
