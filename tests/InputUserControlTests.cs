using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using GAppsToOffice365.Classes.Common;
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
        public void OneUserSignsInAndIsListedAndAWrongPasswordIsRefused()
        {
            GAppsToOffice365.CommonUtils.AppSingleton.Initialize();
            SynchronizationContext l_objContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                using (MessageBoxAnswerer l_objAnswerer = new MessageBoxAnswerer())
                using (Form l_objForm = new Form())
                {
                    InputUserControl l_objView = new InputUserControl();
                    l_objForm.Controls.Add(l_objView);
                    l_objForm.Show();

                    SignIn(l_objView, "bob@example.com", "");
                    Assert.Equal(MessageClass.Gapps_Password, l_objAnswerer.Messages[l_objAnswerer.Messages.Count - 1]);

                    SignIn(l_objView, "bob@example.com", "not-bob-gs-pass");
                    Assert.Equal("bob@example.com" + MessageClass.Login_Failed, l_objAnswerer.Messages[l_objAnswerer.Messages.Count - 1]);
                    Assert.Equal(0, l_objView.dgv_InputCredentials.Rows.Count);

                    SignIn(l_objView, "alice@example.com", "alice-gs-pass");
                    Assert.Equal(1, l_objView.dgv_InputCredentials.Rows.Count);
                    DataGridViewRow l_objRow = l_objView.dgv_InputCredentials.Rows[0];
                    Assert.Equal(new object[] { true, "alice@example.com", "alice-gs-pass" }, new object[] { l_objRow.Cells[0].Value, l_objRow.Cells[1].Value, l_objRow.Cells[2].Value });
                    Assert.Equal("alice@example.com", Assert.Single(l_objView.m_SingleUser)[0]);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(l_objContext);
            }
        }

        [Fact]
        public void DomainAdminLoadsACsvOfTheDomainsUsers()
        {
            GAppsToOffice365.CommonUtils.AppSingleton.Initialize();
            string l_strCsv = Path.GetTempFileName();
            try
            {
                using (MessageBoxAnswerer l_objAnswerer = new MessageBoxAnswerer())
                using (InputUserControl l_objView = new InputUserControl())
                {
                    Assert.True(l_objView.m_objPresenter.AuthenticateAdminUserForBackup("alice@example.com"));

                    File.WriteAllLines(l_strCsv, new string[] {
                        "UserName,Office365UserID,Password",
                        "alice@example.com,alice@example.onmicrosoft.com,alice-o365-pass",
                        "carol@example.com,carol@example.onmicrosoft.com,carol-o365-pass",
                        "bob@example.com,bob@example.onmicrosoft.com,bob-o365-pass" });
                    DataTable l_objTable = NewCSVTable();
                    l_objView.m_objPresenter.createDataTableForCSV(ref l_objTable, l_strCsv);
                    Assert.Equal(2, l_objTable.Rows.Count);
                    Assert.Equal(new object[] { true, "alice@example.com", "alice@example.onmicrosoft.com", "alice-o365-pass" }, l_objTable.Rows[0].ItemArray);
                    Assert.Equal(new object[] { true, "bob@example.com", "bob@example.onmicrosoft.com", "bob-o365-pass" }, l_objTable.Rows[1].ItemArray);
                    Assert.Equal(MessageClass.InvaliUserIds, l_objAnswerer.Messages[l_objAnswerer.Messages.Count - 1]);

                    File.WriteAllText(l_strCsv, "");
                    l_objTable = NewCSVTable();
                    l_objView.m_objPresenter.createDataTableForCSV(ref l_objTable, l_strCsv);
                    Assert.Equal(0, l_objTable.Rows.Count);
                    Assert.Equal(MessageClass.Empty_CSV, l_objAnswerer.Messages[l_objAnswerer.Messages.Count - 1]);
                }
            }
            finally
            {
                File.Delete(l_strCsv);
            }
        }

        /// <summary>
        /// The table the input screen loads a CSV into.
        /// </summary>
        static DataTable NewCSVTable()
        {
            DataTable l_objTable = new DataTable();
            l_objTable.Columns.Add("Select", typeof(bool));
            l_objTable.Columns.Add("GSuiteId");
            l_objTable.Columns.Add("Office365Id");
            l_objTable.Columns.Add("Password");
            return l_objTable;
        }
    }
}
