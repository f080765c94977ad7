// Stand-in for Independentsoft.Exchange (EWS and autodiscover client): answers from the local
// Office 365 tenant store (Office365Stub.TenantStore) instead of Office 365; the addresses given
// to the constructors are never contacted.
using System.Collections.Generic;
using System.Net;
using Office365Stub;

namespace Independentsoft.Exchange
{
    public enum StandardFolder { MessageFolderRoot }

    public enum FolderQueryTraversal { Shallow }

    /// <summary>The mailbox a request acts for.</summary>
    public class Identity
    {
        internal readonly string m_strAddress;

        public Identity(string p_strAddress)
        {
            m_strAddress = p_strAddress;
        }
    }

    public class FindFolderResponse { }

    public class Service
    {
        private readonly NetworkCredential m_objCredential;

        public Service(string p_strUrl, NetworkCredential p_objCredential)
        {
            m_objCredential = p_objCredential;
        }

        public Identity ExchangeImpersonation { get; set; }

        /// <summary>Signs in with the credential and opens the folder of the impersonated mailbox, else the account's own.</summary>
        public FindFolderResponse FindFolder(StandardFolder p_enmFolder, FolderQueryTraversal p_enmTraversal)
        {
            if (!TenantStore.CheckPassword(m_objCredential))
                throw new WebException("The remote server returned an error: (401) Unauthorized.");
            string l_strMailbox = ExchangeImpersonation != null ? ExchangeImpersonation.m_strAddress : m_objCredential.UserName;
            if (TenantStore.MailboxPath(l_strMailbox) == null)
                throw new WebException("The SMTP address has no mailbox associated with it: " + l_strMailbox);
            return new FindFolderResponse();
        }
    }
}

namespace Independentsoft.Exchange.Autodiscover
{
    public enum UserSettingName { ExternalMailboxServer, InternalMailboxServer }

    public class UserSetting { }

    /// <summary>The settings answered for a user; a setting not asked for reads as null.</summary>
    public class UserSettingCollection
    {
        internal readonly Dictionary<UserSettingName, UserSetting> m_objSettings = new Dictionary<UserSettingName, UserSetting>();

        public UserSetting this[UserSettingName p_enmName]
        {
            get
            {
                UserSetting l_objSetting;
                return m_objSettings.TryGetValue(p_enmName, out l_objSetting) ? l_objSetting : null;
            }
        }
    }

    public class UserResponse
    {
        public UserSettingCollection UserSettings { get; } = new UserSettingCollection();
    }

    public class GetUserSettingsResponse
    {
        public IList<UserResponse> UserResponses { get; } = new List<UserResponse>();
    }

    public class AutodiscoverService
    {
        private readonly NetworkCredential m_objCredential;

        public AutodiscoverService(string p_strUrl, NetworkCredential p_objCredential)
        {
            m_objCredential = p_objCredential;
        }

        /// <summary>The mailbox server settings asked for a user of the tenant, once the credential signs in.</summary>
        public GetUserSettingsResponse GetUserSettings(string p_strAddress, IList<UserSettingName> p_objNames)
        {
            if (!TenantStore.CheckPassword(m_objCredential))
                throw new WebException("The remote server returned an error: (401) Unauthorized.");
            if (!TenantStore.IsAccount(p_strAddress))
                throw new WebException("Autodiscover: the user " + p_strAddress + " is not found.");
            UserResponse l_objUser = new UserResponse();
            foreach (UserSettingName l_enmName in p_objNames)
                l_objUser.UserSettings.m_objSettings[l_enmName] = new UserSetting();
            GetUserSettingsResponse l_objResponse = new GetUserSettingsResponse();
            l_objResponse.UserResponses.Add(l_objUser);
            return l_objResponse;
        }
    }
}
