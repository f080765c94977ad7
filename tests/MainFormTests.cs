/*
 * Checks the main window as the program starts it: a new one shows only the input screen in its
 * panel and runs as the demo version, and closing a shown one asks the exit question once before
 * the window is disposed.
 */
using GAppsToOffice365.Classes.Common;
using GAppsToOffice365.View;
using Xunit;

namespace GAppsToOffice365.Tests
{
    /// <summary>
    /// J1: the program's start, as Program.Main makes it.
    /// </summary>
    public class MainFormTests
    {
        [Fact]
        public void StartOpensTheInputScreenAsTheDemoVersion()
        {
            GAppsToOffice365.CommonUtils.AppSingleton.Initialize();
            using (MainForm l_objMainForm = new MainForm("KEY", "VALUE"))
            {
                Assert.NotNull(ClassObjects.ResourceStrManager);
                Assert.IsType<InputUserControl>(Assert.Single(l_objMainForm.Main_Panel.Controls));
                Assert.True(InputDetails.m_bISDemoVersion);
            }
        }

        /// <summary>
        /// J8: closing the window asks first, and closes once the user confirms.
        /// </summary>
        [Fact]
        public void ClosingTheWindowAsksFirst()
        {
            GAppsToOffice365.CommonUtils.AppSingleton.Initialize();
            // The answerer starts before the form, so it is already watching when Close shows the
            // exit question.
            using (MessageBoxAnswerer l_objAnswerer = new MessageBoxAnswerer())
            using (MainForm l_objMainForm = new MainForm("KEY", "VALUE"))
            {
                l_objMainForm.Show();
                // The answerer's thread presses OK on the exit question, and the window then
                // closes.
                l_objMainForm.Close();
                Assert.Equal(new[] { MessageClass.ASK_EXIT }, l_objAnswerer.Messages);
                Assert.True(l_objMainForm.IsDisposed);
            }
        }
    }
}
