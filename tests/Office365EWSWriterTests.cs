using System;
using System.IO;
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
        /// Resume at the end of a scan raises completion only once the items already handed to
        /// the writer's threads are written.
        /// </summary>
        [Fact]
        public void CompletionComesAfterTheItemsAlreadyHandedOn()
        {
            CreateMailboxWriterParams l_objParams = new CreateMailboxWriterParams { tempPath = Path.GetTempPath() };
            l_objParams.userInfo = new ExchangeUserCredentials { UserAdmin = new Credentials("alice@example.onmicrosoft.com", "alice-o365-pass") };
            IWriter l_objWriter = (IWriter)((IMailboxWriterFactory)Activator.CreateInstanceFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Office365EWSWriter.dll"),
                "Office365EWSWriter.Office365EWSFactory").Unwrap()).CreateInstance(l_objParams);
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
    }
}
