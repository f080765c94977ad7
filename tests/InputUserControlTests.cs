using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GAppsToOffice365.Classes.Common;
using GAppsToOffice365.Presenter;
using GAppsToOffice365.View;
using Xunit;

namespace GAppsToOffice365.Tests
{
    /// <summary>
    /// J2 and J3 on the input screen, against the Gmail stand-in's sample domain.
    /// </summary>
    public class InputUserControlTests
    {
        /// <summary>
        /// Runs p_objTest on the main window's input screen, under the UI's synchronization context
        /// (a sign-in worker completes on the UI thread, as in the program), answering every message.
        /// Mono's WindowsFormsSynchronizationContext posts through one control, made on the thread
        /// that first used it; it is made anew on this test's thread, the program's one UI thread.
        /// </summary>
        static void OnInputScreen(Action<InputUserControl, MessageBoxAnswerer> p_objTest)
        {
            GAppsToOffice365.CommonUtils.AppSingleton.Initialize();
            Control l_objInvokeControl = new Control();
            l_objInvokeControl.CreateControl();
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, l_objInvokeControl);
            SynchronizationContext l_objContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                using (MessageBoxAnswerer l_objAnswerer = new MessageBoxAnswerer())
                using (MainForm l_objMainForm = new MainForm("KEY", "VALUE"))
                {
                    l_objMainForm.Show();
                    p_objTest((InputUserControl)l_objMainForm.Main_Panel.Controls[0], l_objAnswerer);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(l_objContext);
            }
        }

        /// <summary>
        /// Clicks Sign In; the processing window is closed after 60 s at the latest, so a sign-in
        /// that never ends fails the test instead of hanging it.
        /// </summary>
        static void SignIn(InputUserControl p_objView, string p_strUser, string p_strPassword)
        {
            p_objView.txt_GSuiteId.Text = p_strUser;
            p_objView.txt_GSuitePassword.Text = p_strPassword;
            using (new System.Threading.Timer(_ => p_objView.m_objProcessing.BeginInvoke(new Action(p_objView.Close)), null, 60000, Timeout.Infinite))
            {
                p_objView.btn_SignIn.PerformClick();
            }
        }

        [Fact]
        public void OneUserSignsInAndGoesOnToTheFilterScreenAndAWrongPasswordIsRefused()
        {
            OnInputScreen((l_objView, l_objAnswerer) =>
            {
                SignIn(l_objView, "bob@example.com", "");
                Assert.Equal(MessageClass.Gapps_Password, l_objAnswerer.Messages.Last());

                SignIn(l_objView, "bob@example.com", "not-bob-gs-pass");
                Assert.Equal("bob@example.com" + MessageClass.Login_Failed, l_objAnswerer.Messages.Last());
                Assert.Equal(0, l_objView.dgv_InputCredentials.Rows.Count);

                SignIn(l_objView, "alice@example.com", "alice-gs-pass");
                DataGridViewRow l_objRow = Assert.Single(l_objView.dgv_InputCredentials.Rows.Cast<DataGridViewRow>());
                Assert.Equal(new object[] { true, "alice@example.com", "alice-gs-pass" }, new[] { l_objRow.Cells[0].Value, l_objRow.Cells[1].Value, l_objRow.Cells[2].Value });

                // Next: the migration gets her G Suite password; the filter screen asks for her target
                Control l_objPanel = l_objView.Parent;
                l_objView.btn_Next.PerformClick();
                Assert.Equal(new object[] { true, "alice@example.com", "alice-gs-pass" }, InputDetails.m_InputDataTable.Rows[0].ItemArray);
                l_objRow = ((FilterOptions)Assert.Single(l_objPanel.Controls)).dgv_OfcCredentials.Rows[0];
                Assert.Equal(new object[] { true, "alice@example.com", null, null }, l_objRow.Cells.Cast<DataGridViewCell>().Select(c => c.Value));
            });
        }

        /// <summary>
        /// A sign-in with no token stored yet waits for the browser's consent under a timer; a
        /// second one, after the first failed (an address the domain lacks), stops the first timer.
        /// </summary>
        [Fact]
        public void ASecondSignInThroughTheBrowserStopsTheFirstOnesTimer()
        {
            FieldInfo l_objTimerField = typeof(InputUserControlPresenter).GetField("m_objTimer", BindingFlags.NonPublic | BindingFlags.Instance);
            OnInputScreen((l_objView, l_objAnswerer) =>
            {
                System.Timers.Timer[] l_arrTimers = new[] { "carol", "dave" }.Select(l_strName =>
                {
                    string l_strTokens = Path.Combine(Application.StartupPath, MessageClass.GoogleApiAuth, l_strName);
                    if (Directory.Exists(l_strTokens))
                        Directory.Delete(l_strTokens, true);
                    SignIn(l_objView, l_strName + "@example.com", "pass");
                    Assert.Equal(new[] { MessageClass.RedirectBrowser, l_strName + "@example.com" + MessageClass.Login_Failed }, l_objAnswerer.Messages.Skip(l_objAnswerer.Messages.Count - 2));
                    return (System.Timers.Timer)l_objTimerField.GetValue(l_objView.m_objPresenter);
                }).ToArray();
                bool l_blFirstEnabled = l_arrTimers[0].Enabled;
                Array.ForEach(l_arrTimers, t => t.Dispose());
                Assert.NotSame(l_arrTimers[0], l_arrTimers[1]);
                Assert.False(l_blFirstEnabled);
            });
        }

        [Fact]
        public void DomainAdminSignsInAndLoadsACsvOfTheDomainsUsers()
        {
            string l_strCsv = Path.GetTempFileName();
            try
            {
                OnInputScreen((l_objView, l_objAnswerer) =>
                {
                    l_objView.rdb_Domain.Checked = true;
                    SignIn(l_objView, "alice@example.com", "");
                    Assert.Equal(MessageClass.Select_Csv, l_objAnswerer.Messages.Last());

                    File.WriteAllLines(l_strCsv, new string[] {
                        "UserName,Office365UserID,Password",
                        "alice@example.com,alice@example.onmicrosoft.com,alice-o365-pass",
                        "carol@example.com,carol@example.onmicrosoft.com,carol-o365-pass",
                        "bob@example.com,bob@example.onmicrosoft.com,bob-o365-pass" });
                    DataTable l_objTable = InputUserControl.NewUsersTable();
                    l_objView.m_objPresenter.createDataTableForCSV(ref l_objTable, l_strCsv);
                    Assert.Equal(2, l_objTable.Rows.Count);
                    Assert.Equal(new object[] { true, "alice@example.com", "alice@example.onmicrosoft.com", "alice-o365-pass" }, l_objTable.Rows[0].ItemArray);
                    Assert.Equal(new object[] { true, "bob@example.com", "bob@example.onmicrosoft.com", "bob-o365-pass" }, l_objTable.Rows[1].ItemArray);
                    Assert.Equal(MessageClass.InvaliUserIds, l_objAnswerer.Messages.Last());

                    File.WriteAllText(l_strCsv, "");
                    l_objTable = InputUserControl.NewUsersTable();
                    l_objView.m_objPresenter.createDataTableForCSV(ref l_objTable, l_strCsv);
                    Assert.Equal(0, l_objTable.Rows.Count);
                    Assert.Equal(MessageClass.Empty_CSV, l_objAnswerer.Messages.Last());
                });
            }
            finally
            {
                File.Delete(l_strCsv);
            }
        }
    }
}
