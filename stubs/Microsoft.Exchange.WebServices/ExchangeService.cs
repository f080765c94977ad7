// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices): the service object, its
// credentials, autodiscover and exceptions, working on the local Office 365 tenant store
// (Office365Stub.TenantStore) instead of Office 365. No address is ever contacted.
using System;
using System.IO;
using System.Net;
using Office365Stub;

namespace Microsoft.Exchange.WebServices.Autodiscover
{
    /// <summary>Autodiscover found no endpoint for the address (unknown account, wrong password, refused redirection).</summary>
    public class AutodiscoverLocalException : Microsoft.Exchange.WebServices.Data.ServiceLocalException
    {
        public AutodiscoverLocalException(string p_strMessage) : base(p_strMessage) { }
    }
}

namespace Microsoft.Exchange.WebServices.Data
{
    using Microsoft.Exchange.WebServices.Autodiscover;

    public enum ExchangeVersion { Exchange2007_SP1, Exchange2010, Exchange2010_SP1, Exchange2010_SP2, Exchange2013, Exchange2013_SP1 }

    public enum ConnectingIdType { SmtpAddress }

    public enum TraceFlags { None }

    /// <summary>A fault found on the client side, before any request.</summary>
    public class ServiceLocalException : Exception
    {
        public ServiceLocalException(string p_strMessage) : base(p_strMessage) { }
    }

    /// <summary>An error answered by the server (here: by the tenant store).</summary>
    public class ServiceResponseException : Exception
    {
        public ServiceResponseException(string p_strMessage) : base(p_strMessage) { }
    }

    /// <summary>The server asks the client to wait (never raised by the store).</summary>
    public class ServerBusyException : ServiceResponseException
    {
        public ServerBusyException(string p_strMessage) : base(p_strMessage) { }
    }

    /// <summary>A user name and password (here: a NetworkCredential, as the tenant store checks it).</summary>
    public class WebCredentials : NetworkCredential
    {
        public WebCredentials(string p_strUser, string p_strPassword) : base(p_strUser, p_strPassword) { }
    }

    public class ImpersonatedUserId
    {
        public ImpersonatedUserId(ConnectingIdType p_enmIdType, string p_strId)
        {
            m_strId = p_strId;
        }

        internal readonly string m_strId;
    }

    public class ExchangeService
    {
        /// <summary>Where Office 365 sends autodiscover clients; offered to the caller's redirection check.</summary>
        private const string AUTODISCOVER_REDIRECT = "https://autodiscover-s.outlook.com/autodiscover/autodiscover.xml";

        public ExchangeService(ExchangeVersion p_enmVersion) { }

        public bool TraceEnabled { get; set; }
        public TraceFlags TraceFlags { get; set; }
        public bool EnableScpLookup { get; set; }
        public int Timeout { get; set; }
        public Uri Url { get; set; }
        public WebCredentials Credentials { get; set; }
        public ImpersonatedUserId ImpersonatedUserId { get; set; }

        /// <summary>
        /// Signs in with Credentials and finds the endpoint for p_strAddress: the account must be
        /// in the store with that password, the address must have a mailbox, and the caller must
        /// accept the Office 365 redirection; then Url is set (an address never contacted).
        /// </summary>
        public void AutodiscoverUrl(string p_strAddress, Func<string, bool> p_fnRedirectionUrlValidation)
        {
            if (!TenantStore.CheckPassword(Credentials))
                throw new AutodiscoverLocalException("The Autodiscover service couldn't be located: sign-in failed.");
            if (!TenantStore.IsAccount(p_strAddress))
                throw new AutodiscoverLocalException("The Autodiscover service couldn't be located for " + p_strAddress + ".");
            if (p_fnRedirectionUrlValidation == null || !p_fnRedirectionUrlValidation(AUTODISCOVER_REDIRECT))
                throw new AutodiscoverLocalException("Autodiscover blocked a potentially insecure redirection to " + AUTODISCOVER_REDIRECT + ".");
            Url = new Uri("https://outlook.office365.com/EWS/Exchange.asmx");
        }

        public FindFoldersResults FindFolders(FolderId p_objParentFolderId, SearchFilter p_objSearchFilter, FolderView p_objView)
        {
            FindFoldersResults l_objResults = new FindFoldersResults();
            foreach (string l_strPath in Directory.GetDirectories(FolderPath(p_objParentFolderId)))
            {
                Folder l_objFolder = Folder.Load(this, l_strPath);
                if (l_objFolder != null && l_objResults.Count < p_objView.m_intPageSize && (p_objSearchFilter == null || p_objSearchFilter.Matches(l_objFolder)))
                    l_objResults.Add(l_objFolder);
            }
            return l_objResults;
        }

        /// <summary>The mailbox folder this service acts on: the impersonated one, else the signed-in account's.</summary>
        internal string MailboxPath()
        {
            if (Url == null)
                throw new ServiceLocalException("The Url property on the ExchangeService object must be set.");
            if (!TenantStore.CheckPassword(Credentials))
                throw new ServiceResponseException("The request failed. The remote server returned an error: (401) Unauthorized.");
            string l_strTarget = ImpersonatedUserId != null ? ImpersonatedUserId.m_strId : Credentials.UserName;
            string l_strPath = TenantStore.MailboxPath(l_strTarget);
            if (l_strPath == null)
                throw new ServiceResponseException("The SMTP address has no mailbox associated with it: " + l_strTarget);
            return l_strPath;
        }

        /// <summary>The folder of an id, which must exist in the mailbox this service acts on.</summary>
        internal string FolderPath(FolderId p_objFolderId)
        {
            string l_strMailbox = MailboxPath();
            if (p_objFolderId == null || !Directory.Exists(p_objFolderId.m_strPath)
                || !(p_objFolderId.m_strPath + Path.DirectorySeparatorChar).StartsWith(l_strMailbox + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                throw new ServiceResponseException("The specified folder could not be found in the store.");
            return p_objFolderId.m_strPath;
        }
    }
}
