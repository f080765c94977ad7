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
    }
}
