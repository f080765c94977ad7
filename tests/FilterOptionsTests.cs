using System;
using System.Data;
using GAppsToOffice365.Classes.Common;
using GAppsToOffice365.View;
using Xunit;

namespace GAppsToOffice365.Tests
{
    /// <summary>
    /// J4: the filter screen checks the Office 365 targets against a copy of the sample tenant,
    /// with each user's own password or as the admin with impersonation.
    /// </summary>
    public class FilterOptionsTests : SampleTests
    {
        public FilterOptionsTests()
        {
            InputDetails.m_OfcAdminUserId = "admin@example.onmicrosoft.com";
        }

        /// <summary>
        /// Shows the filter screen for one G Suite user with the given Office 365 target, as the
        /// input screen hands it on; returns whether the row stays selected and the messages.
        /// </summary>
        static Tuple<bool, string[]> Authenticate(string p_strOfcId, string p_strOfcPassword)
        {
            DataTable l_objTable = InputUserControl.NewUsersTable();
            l_objTable.Rows.Add(true, "alice@example.com", p_strOfcId, p_strOfcPassword);
            using (FilterOptions l_objFilterOptions = new FilterOptions { m_InputDataTable = l_objTable })
            using (MessageBoxAnswerer l_objAnswerer = new MessageBoxAnswerer())
            {
                l_objFilterOptions.AuthenticateOfficeUser();
                Assert.Equal("alice@example.com", l_objFilterOptions.dgv_OfcCredentials.Rows[0].Cells[1].Value);
                return Tuple.Create((bool)l_objFilterOptions.dgv_OfcCredentials.Rows[0].Cells[0].Value, l_objAnswerer.Messages.ToArray());
            }
        }

        [Theory]
        [InlineData(false, "alice@example.onmicrosoft.com", "alice-o365-pass", true)]
        [InlineData(false, "alice@example.onmicrosoft.com", "bob-o365-pass", false)]
        [InlineData(true, "bob@example.onmicrosoft.com", null, true)]
        [InlineData(true, "carol@example.onmicrosoft.com", null, false)]
        public void TargetPassesOnlyWhenItsMailboxSignsIn(bool p_blImpersonation, string p_strOfcId, string p_strOfcPassword, bool p_blValid)
        {
            InputDetails.m_ISOffice365UserImpersonation = p_blImpersonation;
            InputDetails.m_OfcAdminPassword = "admin-o365-pass";
            Tuple<bool, string[]> l_objResult = Authenticate(p_strOfcId, p_strOfcPassword);
            Assert.Equal(p_blValid, l_objResult.Item1);
            Assert.Equal(new[] { p_blValid ? MessageClass.Ofc365_Login_Success : MessageClass.Ofc365_Valid_User_Pwd }, l_objResult.Item2);
        }

        [Fact]
        public void AdminWithAWrongPasswordCannotSignIn()
        {
            InputDetails.m_ISOffice365UserImpersonation = true;
            InputDetails.m_OfcAdminPassword = "wrong-pass";
            Tuple<bool, string[]> l_objResult = Authenticate("alice@example.onmicrosoft.com", null);
            Assert.Equal(new[] { "admin@example.onmicrosoft.com" + MessageClass.Login_Failed }, l_objResult.Item2);
        }
    }
}
