/*
 * Backs the input screen: it checks the G Suite and Office 365 credentials and loads the users to
 * migrate into the view's grid or a table. Authenticate (one user) and
 * AuthenticateAdminUserForBackup (domain admin) run a browser OAuth consent with tokens cached
 * under the application folder, and place the credential in InputDetails. Both share m_objTimer
 * and m_objConsentCancel: if no answer comes within 180 seconds, Timer_Elapsed cancels the consent
 * and the view's running background worker. The Office 365 side builds an EWS ExchangeService,
 * optionally impersonating a user, or runs MSOnline PowerShell commands. createDataTableForCSV
 * accepts a row only if IsValidEmail passes and validateDomainUser finds the user through
 * m_DirService, so the admin sign-in must have succeeded first.
 */
using GSuiteToOffice365;
using GAppsToOffice365.Classes.Common;
using GAppsToOffice365.View;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Net;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3;
using Google.Apis.Drive.v2;
using Google.Apis.Gmail.v1;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using Microsoft.Exchange.WebServices.Autodiscover;
using Microsoft.Exchange.WebServices.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Timers;

namespace GAppsToOffice365.Presenter
{
    /// <summary>
    /// Works directly on the view's public members (workers, processing form, grid, header
    /// checkbox), so renaming or changing those members in InputUserControl affects this class.
    /// </summary>
    internal class InputUserControlPresenter
    {
        #region Global Declarations

        //Logger file
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("InputUserControlPresenter");

        /// <summary>
        /// Prefix for every log line, which takes the form "Class-&gt;Method() : message".
        /// </summary>
        private string CLASS_NAME = "InputUserControlPresenter";
        /// <summary>
        /// Set once by the constructor; Timer_Elapsed, FillDataGridView and AddNewReCord act on it.
        /// </summary>
        private InputUserControl m_objInputUserControl = null;

        /// <summary>
        /// Folder given to FileDataStore; each sign-in overwrites it with the folder for the
        /// account being signed in.
        /// </summary>
        string m_TokenResponsePath = null;

        /// <summary>
        /// Credential from the last Authenticate call, also copied into
        /// InputDetails.m_SingleUserCredentials.
        /// </summary>
        UserCredential m_userCredentials = null;

        /// <summary>
        /// Title used on alerts, read from the ProjectName app setting.
        /// </summary>
        internal string m_ProjName = null;

        /// <summary>
        /// Directory API client created by AuthenticateAdminUserForBackup; while it is null,
        /// validateDomainUser returns false without making a request.
        /// </summary>
        DirectoryService m_DirService = null;

        /// <summary>
        /// Holds the admin ID passed to AuthenticateAdminUserForBackup.
        /// </summary>
        string m_AdminId = null;

        /// <summary>
        /// Consent timeout shared by both Google sign-ins; a new prompt disposes the old timer and
        /// creates another, and a successful token refresh disables it.
        /// </summary>
        private System.Timers.Timer m_objTimer;

        // Set by DomainMapper when the domain can't be converted; IsValidEmail then rejects it.
        private bool m_blnValidEmail = false;

        // The browser consent of the sign-in in progress; cancelled when m_objTimer elapses.
        private CancellationTokenSource m_objConsentCancel = null;


        #region Delegate
        /// <summary>
        /// Matches AddNewReCord, so FillDataGridView can marshal a row onto the grid's UI thread
        /// through Invoke.
        /// </summary>
        public delegate void AddToDGV(string UserName, string Password);

        /// <summary>
        /// Matches the view's Close method, which Timer_Elapsed marshals onto the processing form's
        /// thread.
        /// </summary>
        public delegate void CloseProcessing();
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// The ProjectName key must exist in the app settings: a missing key gives null, the
        /// ToString call throws, and the presenter is not created.
        /// </summary>
        public InputUserControlPresenter(InputUserControl p_ObjView)
        {
            string METHOD_NAME = "InputUserControlPresenter";

            m_ProjName = System.Configuration.ConfigurationSettings.AppSettings["ProjectName"].ToString();

            m_objInputUserControl = p_ObjView;
        }

        #endregion

        #region USed In G"_Apps

        /// <summary>
        /// Returns true only when a credential is obtained and its token refresh succeeds. With no
        /// internet it returns false without prompting. A timeout cancel, a refusal or any other
        /// failure is logged and also gives false.
        /// </summary>
        internal bool Authenticate(string p_GAppsUserID, string p_Password)
        {
            string METHOD_NAME = "Authenticate";
            ExchangeService exchangeService = null;
            string strUserCanonicalEmailAddress = p_GAppsUserID;
            bool isAuthenticationSuccess = false;

            
                // The whole Google sign-in is skipped when the connection check fails.
                if (Constants.InternetConnectionCheck())
                {
                    try
                    {
                        // Requests Gmail, Calendar, the contacts feed and Drive in a single
                        // consent, so one token covers all of the user's data.
                        IEnumerable<string> scopes = new[] {
                        GmailService.Scope.MailGoogleCom,
                        "https://mail.google.com/",
                        CalendarService.Scope.Calendar,
                        "https://www.google.com/m8/feeds",
                DriveService.Scope.Drive
                };

                        ClientSecrets clientSecrets = new ClientSecrets();

                        clientSecrets.ClientId = Constants.ClientID;
                        clientSecrets.ClientSecret = Constants.ClientSecret;

                        m_TokenResponsePath = Application.StartupPath + "\\" + MessageClass.GoogleApiAuth + "\\" + strUserCanonicalEmailAddress.Substring(0, strUserCanonicalEmailAddress.LastIndexOf('@'));

                        // FileDataStore names the cached file
                        // "Google.Apis.Auth.OAuth2.Responses.TokenResponse-" plus the user key. If
                        // that file exists, no browser prompt is expected, so no timeout is
                        // started.
                        if(!File.Exists(m_TokenResponsePath+ "\\Google.Apis.Auth.OAuth2.Responses.TokenResponse-" + strUserCanonicalEmailAddress))
                        {
                            // The timeout is started only after the user has acknowledged the
                            // alert about the browser opening.
                            if(SysFramework.Tools.SysUtil.ShowAlert("PrinoVex G Suite to Office 365 Migrator",MessageClass.RedirectBrowser,SysFramework.Tools.Choice.OK,SysFramework.Tools.IconType.Info)==DialogResult.OK)
                            {
                                // The timer of an earlier sign-in is stopped before a new one starts.
                                if (m_objTimer != null)
                                    m_objTimer.Dispose();
                                // Elapsed is raised on a thread-pool thread because no
                                // SynchronizingObject is set, which is why Timer_Elapsed marshals
                                // UI work with Invoke.
                                m_objTimer = new System.Timers.Timer();
                                // SET INTERVAL TO 180 SECS
                                m_objTimer.Interval = 180000;
                    // Hook up the Elapsed event for the timer. 
                    m_objTimer.Elapsed += Timer_Elapsed; 
                                // Starts counting 180000 ms, which is three minutes, from now.
                                m_objTimer.Enabled = true;
                            }
                        }


                        // A fresh source for each sign-in, so Timer_Elapsed cancels only the
                        // consent now in progress.
                        m_objConsentCancel = new CancellationTokenSource();
                        // Passing true makes FileDataStore use m_TokenResponsePath as a full path
                        // rather than a folder under the user's application data.
                        FileDataStore storageObj = new FileDataStore(m_TokenResponsePath, true);

                        // Blocks on the async call with .Result, so this method must not run on a
                        // thread whose synchronization context the continuation needs. If the user
                        // never answers in the browser, this call waits until the timer cancels it
                        // and closes the processing view.
                        m_userCredentials = GoogleWebAuthorizationBroker.AuthorizeAsync(clientSecrets, scopes,
                            strUserCanonicalEmailAddress, m_objConsentCancel.Token, storageObj).Result; 

                        

                        //Not Used
                        IDataStore objDataStore = m_userCredentials.Flow.DataStore;

                        if (null != m_userCredentials)
                        {
                            // A forced refresh must succeed against Google before the sign-in
                            // counts; a cached token that has been revoked fails here and the
                            // method returns false. On success the consent timeout is stopped.
                            if (m_userCredentials.RefreshTokenAsync(CancellationToken.None).Result)
                            {
                                isAuthenticationSuccess = true;

                                if (m_objTimer != null)
                                {
                                    m_objTimer.Enabled = false;
                                }
                            }
                        }
                        // Stored even when the refresh failed, so callers must rely on the
                        // returned flag, not on this field being non-null.
                        InputDetails.m_SingleUserCredentials = m_userCredentials;
                        return isAuthenticationSuccess;
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.Message);
                        m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.StackTrace);
                    }
                }

            return isAuthenticationSuccess;
        }

        /// <summary>
        /// Runs when the consent timeout fires. The source worker is checked first, then the domain
        /// worker, and at most one branch runs. The chosen worker is cancelled, the consent token
        /// is cancelled, and the worker is disposed and cleared from the view. The processing form
        /// is closed and the timer stopped. The "please allow Google" alert is then shown whether
        /// or not either worker was busy.
        /// </summary>
        private void Timer_Elapsed(System.Object sender, ElapsedEventArgs e)
        {
            string METHOD_NAME = "Timer_Elapsed";
            try
            {
                

                // The source worker is the one tied to the single-user sign-in in the view.
                if (m_objInputUserControl.m_objSourceBgWorker.IsBusy)
                {
                    m_objInputUserControl.m_objSourceBgWorker.CancelAsync();
                    // Cancelling the token makes the blocked AuthorizeAsync(...).Result throw, so
                    // the waiting sign-in method ends in its catch and returns false.
                    m_objConsentCancel.Cancel();
                    m_objInputUserControl.m_objSourceBgWorker.Dispose();
                    // From here on, the view's worker field is null until the view assigns a new
                    // one.
                    m_objInputUserControl.m_objSourceBgWorker = null;
                    // Elapsed runs off the UI thread, so this is normally true and the close is
                    // marshalled with Invoke.
                    if (m_objInputUserControl.m_objProcessing.InvokeRequired)
                    {
                        m_objInputUserControl.m_objProcessing.Invoke(new CloseProcessing(m_objInputUserControl.Close));
                    }

                    m_objTimer.Enabled = false;

                }
                else if( m_objInputUserControl.m_objDomainBgWorker.IsBusy)
                {
                    m_objInputUserControl.m_objDomainBgWorker.CancelAsync();
                    m_objConsentCancel.Cancel();
                    m_objInputUserControl.m_objDomainBgWorker.Dispose();
                    // Same cleanup as above, for the worker that runs the admin sign-in.
                    m_objInputUserControl.m_objDomainBgWorker = null;
                    if (m_objInputUserControl.m_objProcessing.InvokeRequired)
                    {
                        m_objInputUserControl.m_objProcessing.Invoke(new CloseProcessing(m_objInputUserControl.Close));
                    }

                    m_objTimer.Enabled = false;
                }

                // The alert blocks this thread-pool thread until it is dismissed; both results end
                // the handler.
                if (SysFramework.Tools.SysUtil.ShowAlert(null, m_ProjName, MessageClass.PleaseAllowGoogle, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info) == DialogResult.OK)
                {
                    return ;
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.Message);
            }
        }


        #endregion

        #region Used in Office365

        /// <summary>
        /// Authenticates MS user using available user credentials when impersonation is available (Impersonation access must be enabled).
        /// </summary>
        /// <param name="p_impersonatedUser">Email address of impersonated user.</param>
        /// <returns>Exchange service created while executing this method - authenticated with user credentials; when authentication fails returns null.</returns>
        internal Microsoft.Exchange.WebServices.Data.ExchangeService AuthenticateUserImpersonation(string p_impersonatedUser,
            string p_AdminID, string p_AdminPassword, ExchangeVersion p_serverVersion)
        {
            // Only the six versions in the switch produce a service; any other version returns
            // null. With an empty admin ID or password, the service is returned without
            // credentials, URL or impersonation. Autodiscover failures return null;
            // AutodiscoverLocalException is not logged.
            string METHOD_NAME = "AuthenticateUserImpersonation";
            ExchangeService exchangeService = null;
            try
            {
                // ServicePointManager is process-wide, so this callback governs every later HTTPS
                // connection made through it, not only EWS.
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(RemoteCertificateValidationCallback);
                switch (p_serverVersion)
                {
                    case ExchangeVersion.Exchange2007_SP1:
                        exchangeService = new ExchangeService(ExchangeVersion.Exchange2007_SP1);
                        break;
                    case ExchangeVersion.Exchange2010:
                        exchangeService = new ExchangeService(ExchangeVersion.Exchange2010);
                        break;
                    case ExchangeVersion.Exchange2010_SP1:
                        exchangeService = new ExchangeService(ExchangeVersion.Exchange2010_SP1);
                        break;
                    case ExchangeVersion.Exchange2010_SP2:
                        exchangeService = new ExchangeService(ExchangeVersion.Exchange2010_SP2);
                        break;
                    case ExchangeVersion.Exchange2013:
                        exchangeService = new ExchangeService(ExchangeVersion.Exchange2013);
                        break;
                    case ExchangeVersion.Exchange2013_SP1:
                        exchangeService = new ExchangeService(ExchangeVersion.Exchange2013_SP1);
                        break;
                }

                if ((exchangeService != null) && (!string.IsNullOrEmpty(p_AdminID)) && (!string.IsNullOrEmpty(p_AdminPassword)))
                {
                    exchangeService.TraceEnabled = true;
                    // Turns off the Active Directory SCP lookup, so autodiscover goes straight to
                    // the DNS and HTTP endpoints.
                    exchangeService.EnableScpLookup = false;
                    exchangeService.Credentials = new WebCredentials(p_AdminID, p_AdminPassword);
                    // Discovery for the admin account follows a redirect only if
                    // RedirectionUrlValidationCallback accepts it; any other redirect fails the
                    // autodiscover.
                    exchangeService.AutodiscoverUrl(p_AdminID, RedirectionUrlValidationCallback);

                    if (!string.IsNullOrEmpty(p_impersonatedUser))
                        exchangeService.ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress,p_impersonatedUser);
                    // A second discovery for the impersonated user replaces the Url found for the
                    // admin, so EWS calls go to that user's endpoint.
                    exchangeService.AutodiscoverUrl(p_impersonatedUser, RedirectionUrlValidationCallback);

                if (exchangeService != null && exchangeService.Url != null)
                {
                    var request = (HttpWebRequest)WebRequest.Create(exchangeService.Url);
                    if (request != null)
                    {
                        request.KeepAlive = false;
                        request.SendChunked = true;
                        request.ReadWriteTimeout = int.MaxValue;
                        request.Timeout = 300000;
                       
                        // 300000 ms gives each EWS call a five-minute limit.
                        exchangeService.Timeout = 300000;
                        exchangeService.TraceEnabled = true;
                        
                    }
                }
            }
            }
            catch (AutodiscoverLocalException)
            {
                return null;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.Message);
                return null;
            }
            return exchangeService;
        }

        /// <summary>
        /// Re-Authenticates existing exchange service with new impersonated user.
        /// Note that when application is unable to authenticate with new user, returns false, but
        ///  exchange service object keeps valid authentication for old credentials.
        /// </summary>
        /// <param name="p_ExchangeService">Exchange service to reauthenticate.</param>
        /// <param name="p_ImpersonatedUser">New Impersonated User.</param>
        /// <returns>Is Reauthentication succeeded.</returns>
        internal bool AuthenticateUserImpersonation(ExchangeService p_ExchangeService, string p_ImpersonatedUser)
        {
            // Autodiscover runs before the impersonated ID is replaced. If discovery throws, the
            // old impersonation stays and the catch returns false. A null service or an empty user
            // returns false without any call.
            string METHOD_NAME = "AuthenticateUserImpersonation";
            bool isSuccess = false;
            try
            {
                if ((p_ExchangeService != null) && (!string.IsNullOrEmpty(p_ImpersonatedUser)))
                {
                    p_ExchangeService.AutodiscoverUrl(p_ImpersonatedUser, RedirectionUrlValidationCallback);
                    p_ExchangeService.ImpersonatedUserId = new ImpersonatedUserId(ConnectingIdType.SmtpAddress, p_ImpersonatedUser);
                    isSuccess = true;
                }
            }
            catch (Exception)
            {
              
            }
            return isSuccess;
        }

        /// <summary>
        /// Returns Get-MsolUser output, or null if either command writes to its error stream or
        /// anything throws (logged). Both commands run in the same runspace, in order, so the
        /// session opened by Connect-MsolService is used by Get-MsolUser. Each command gets its own
        /// pipeline.
        /// </summary>
        internal System.Collections.ObjectModel.Collection<PSObject> ExcutePowershellCommands(string p_AdminUserID, string p_AdminPass)
        {
            string METHOD_NAME = "ExcutePowershellCommands";
            System.Collections.ObjectModel.Collection<PSObject> results = null;
            try
            {

                InitialSessionState shellState = InitialSessionState.CreateDefault();
                // The MSOnline module must be installed on the machine for both cmdlets to
                // resolve.
                shellState.ImportPSModule(new string[] { "MSOnline" });

                SecureString secureString = new SecureString();
                // Copies the password into a SecureString because PSCredential requires one; a
                // null password throws here and the method returns null.
                foreach (char c in p_AdminPass)
                {
                    secureString.AppendChar(c);
                }

                PSCredential Credential = new PSCredential(p_AdminUserID, secureString);

                Command cmd1 = new Command("Connect-MsolService");
                cmd1.Parameters.Add(new CommandParameter("Credential", Credential));

                Command cmd2 = new Command("Get-MsolUser");

                using (Runspace rs = RunspaceFactory.CreateRunspace(shellState))
                {
                    rs.Open();
                    foreach (Command cmd in new Command[] { cmd1, cmd2 })
                    {
                        Pipeline p = rs.CreatePipeline();
                        p.Commands.Add(cmd);
                        Collection<PSObject> results1 = p.Invoke();
                        // Non-terminating errors are read from the pipeline's error stream;
                        // terminating errors make Invoke throw instead.
                        Collection<object> errors = p.Error.ReadToEnd();
                        if (errors.Count > 0 && cmd == cmd1)
                        {
                            return null;
                        }

                        if (errors.Count > 0 && cmd == cmd2)
                        {
                            return null;
                        }

                        // After the first pass this holds the Connect-MsolService output; the
                        // second pass replaces it with the user list.
                        results = results1;
                    }
                    // The early returns skip this call, but the using block still disposes the
                    // runspace.
                    rs.Close();
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.Message);
            }

            return results;
        }

        /// <summary>
        /// Validates Remote Certificate
        /// </summary>
        private bool RemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            string METHOD_NAME = "RemoteCertificateValidationCallback";
            // Accepts a certificate only when chain, name and availability checks all passed.
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Validates Redirection Url
        /// </summary>
        /// <param name="redirectionUrl">Redirection Url</param>
        /// <returns>Is Valid</returns>
        private bool RedirectionUrlValidationCallback(string redirectionUrl)
        {
            string METHOD_NAME = "RedirectionUrlValidationCallback";
            // An exact, case-sensitive match against one fixed autodiscover URL; every other
            // redirect is refused.
            return redirectionUrl == "https://autodiscover-s.outlook.com/autodiscover/autodiscover.xml";
        }

        /// <summary>
        /// Converts the domain part (group 2) to its ASCII IDN form. If conversion throws
        /// ArgumentException, the original domain is kept unchanged and m_blnValidEmail is set.
        /// </summary>
        private string DomainMapper(Match match)
        {
            // Called by Regex.Replace in IsValidEmail for the single match of "(@)(.+)$". Group 1
            // is the '@' and group 2 is everything after it. A Unicode domain comes back in its
            // "xn--" ASCII form, and '@' plus the converted domain replaces the match.
            string METHOD_NAME = "DomainMapper";
            // IdnMapping class with default property values.
            IdnMapping idn = new IdnMapping();

            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                // True here means conversion failed; IsValidEmail reads the field right after the
                // replace and rejects the address.
                m_blnValidEmail = true;
            }


            if (m_blnValidEmail)
            {
                return match.Groups[1].Value + domainName;
            }
            else
            {
                return match.Groups[1].Value + domainName;
            }

        }

        /// <summary>
        /// Check to see if a user has valid email id String/not
        /// - This function checks the pattern of a string is a valid email id or not
        /// - It also checks the domain part and validates it against IDN formats
        /// </summary>
        /// <param name="strIn">UserName</param>
        /// <returns>Return true when the expression is valid</returns>
        public bool IsValidEmail(string strIn)
        {
            // A true flag comes from DomainMapper when a domain cannot be converted. Without this
            // reset, one bad address would make every later call return false.
            string METHOD_NAME = "IsValidEmail";
            m_blnValidEmail = false;

            if (String.IsNullOrEmpty(strIn))
                return false;

            try
            {
                // Use IdnMapping class to convert Unicode domain names.
                strIn = Regex.Replace(strIn, @"(@)(.+)$", this.DomainMapper, RegexOptions.None);
            }
            catch (Exception ex)
            {
                // Any exception from the replace rejects the address.
                return false;
            }

            if (m_blnValidEmail)
                return false;

            // Return true if strIn is in valid email format.
            try
            {
                // The domain must be dotted labels ending in a top level of 2 or more letters, or
                // a dotted four-part number.
                return Regex.IsMatch(strIn,
                     @"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*" + "@"
                     + @"((([\-\w]+\.)+[a-zA-Z]{2,})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$",
                     RegexOptions.IgnoreCase);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Tests Gmail IMAP access with a username and password. It connects to imap.gmail.com over
        /// SSL on port 993, checks the address format, logs in and logs out. It returns false when
        /// there is no internet, the connect fails, the address is invalid or the login is refused.
        /// The finally block disconnects on every path, the early returns included.
        /// </summary>
        internal bool AuthenticateUsingIMAP(string p_strUserName, string p_strPassword)
        {
            string METHOD_NAME = "AuthenticateUsingIMAP";
            bool blnMailboxAccess = false;
            bool isValidEmailId = false;
            Chilkat.Imap objImap = null;

            if (Constants.InternetConnectionCheck())
            {
                try
                {
                    objImap = new Chilkat.Imap();
                    objImap.Ssl = true;
                    objImap.Port = 993;
                    // Peek mode keeps IMAP reads from setting the Seen flag on messages.
                    objImap.PeekMode = true;

                    bool success = objImap.UnlockComponent("CHILKAT_UNLOCK_CODE");
                
                string imapHostname = "imap.gmail.com";
                blnMailboxAccess = objImap.Connect(imapHostname);

                if (blnMailboxAccess)
                {
                    if (p_strUserName != null && p_strPassword != null)
                    {
                        // The address is checked only after the connection is open, so an invalid
                        // address still costs a connect and a disconnect.
                        isValidEmailId = IsValidEmail(p_strUserName);
                        if (isValidEmailId)
                        {
                            blnMailboxAccess = objImap.Login(p_strUserName, p_strPassword);

                            if (blnMailboxAccess)
                            {
                                objImap.Logout();
                                return blnMailboxAccess;
                            }
                            return blnMailboxAccess;

                        }
                        return false;

                    }

                }
                else
                {
                    return blnMailboxAccess;
                }
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.Message);
                    m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.StackTrace);
                }
                finally
                {
                    if (objImap != null)
                        objImap.Disconnect();
                }
            }

            return blnMailboxAccess;
        }

        /// <summary>
        /// Reads the view's m_SingleUser list, not the parameter. Element 0 is the user and element
        /// 1 is the password. The try surrounds the whole loop, so one entry with fewer than two
        /// elements throws, is logged, and stops the rows after it.
        /// </summary>
        internal void FillDataGridView(List<string[]> p_SingleUser)
        {
            string METHOD_NAME = "FillDataGridView";
            try
            {
                if (m_objInputUserControl.m_SingleUser != null)
                {
                    if (m_objInputUserControl.m_SingleUser.Count > 0)
                    {

                        foreach (string[] str in m_objInputUserControl.m_SingleUser)
                        {

                            if (m_objInputUserControl.dgv_InputCredentials.InvokeRequired)
                            {
                                // Invoke blocks until the UI thread has added the row, so rows
                                // keep the list's order.
                                m_objInputUserControl.dgv_InputCredentials.Invoke(new AddToDGV(AddNewReCord), str[0], str[1]);
                            }
                            else
                            {
                                AddNewReCord(str[0], str[1]);
                            }

                        }

                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Must run on the grid's UI thread; FillDataGridView ensures this. Each row is checked,
        /// then username and password; the header checkbox is set and both text columns become
        /// read-only after every add.
        /// </summary>
        private void AddNewReCord(string UserName, string Password)
        {
            string METHOD_NAME = "AddNewReCord";
            try
            {

                m_objInputUserControl.checkboxHeader.Checked = true;
                m_objInputUserControl.dgv_InputCredentials.Rows.Add(new object[] { true, UserName, Password });
                m_objInputUserControl.dgv_InputCredentials.Columns[1].ReadOnly = true;
                m_objInputUserControl.dgv_InputCredentials.Columns[2].ReadOnly = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.StackTrace);
            }
        }      

        /// <summary>
        /// Signs in the G Suite admin and builds m_DirService, which createDataTableForCSV needs
        /// through validateDomainUser. It follows the same consent and timeout flow as
        /// Authenticate. With no internet, it shows an alert and returns false. The credential also
        /// goes to InputDetails.m_DomainUserCredentials.
        /// </summary>
        internal bool AuthenticateAdminUserForBackup(string f_AdminID)
        {
            m_AdminId = f_AdminID;

            bool retValue = false;

            try
            {
                // Uses the view's connection check, where Authenticate uses the one in Constants.
                if (!m_objInputUserControl.InternetConnectionCheck())
                {
                    if (SysFramework.Tools.SysUtil.ShowAlert(null, "", MessageClass.InternetConnection, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info) == DialogResult.OK)
                    {
                        return false;
                    }
                }

                // Directory scopes only; the read-only user scope is enough for the Users.Get
                // lookups in validateDomainUser.
                IEnumerable<string> scopes = new[] {
                DirectoryService.Scope.AdminDirectoryUserReadonly,
                    "https://www.googleapis.com/auth/admin.directory.user"
                };
                ClientSecrets clientSecrets = new ClientSecrets();

                clientSecrets.ClientId = Constants.ClientID;
                clientSecrets.ClientSecret = Constants.ClientSecret;

                // Unlike Authenticate, the folder is StartupPath\GoogleApiAuth\DomainUser\
                // followed by the whole admin ID, '@' included, so admin tokens sit apart from
                // single-user tokens.
                m_TokenResponsePath = Application.StartupPath + "\\" + MessageClass.GoogleApiAuth+ "\\DomainUser\\"+f_AdminID;
                
                #region Authenticate G Suite Admin

                if(!File.Exists(m_TokenResponsePath+ "\\Google.Apis.Auth.OAuth2.Responses.TokenResponse-" + f_AdminID))
                {
                    if (SysFramework.Tools.SysUtil.ShowAlert("PrinoVex G Suite to Office 365 Migrator", MessageClass.RedirectBrowser, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info) == DialogResult.OK)
                    {
                        if (m_objTimer != null)
                            m_objTimer.Dispose();
                        m_objTimer = new System.Timers.Timer();
                        // SET INTERVAL TO 180 SECS
                        m_objTimer.Interval = 180000;
            // Hook up the Elapsed event for the timer. 
            m_objTimer.Elapsed += Timer_Elapsed; 
                        m_objTimer.Enabled = true;
                    }
                }

                m_objConsentCancel = new CancellationTokenSource();
                FileDataStore storageObj = new FileDataStore(m_TokenResponsePath, true);

              
                // Blocks like Authenticate; a timeout cancel makes .Result throw and control
                // passes to the catch.
                var credential = GoogleWebAuthorizationBroker.AuthorizeAsync(clientSecrets, scopes,
                       f_AdminID, m_objConsentCancel.Token, storageObj).Result;
                IDataStore objDataStore = credential.Flow.DataStore;

                if (null != credential)
                {
                    if (credential.RefreshTokenAsync(CancellationToken.None).Result)
                    {
                        retValue = true;
                        if (m_objTimer != null)
                        {
                            m_objTimer.Enabled = false;
                        }
                    }
                }

                // Created once a credential exists, even if the refresh check failed, so
                // m_DirService can be set while this method returns false.
                m_DirService = new DirectoryService(new Google.Apis.Services.BaseClientService.Initializer()
                {
                    HttpClientInitializer = credential,
                    ApplicationName = ""
                });

                InputDetails.m_DomainUserCredentials = credential;

                return retValue;
                #endregion
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->AuthenticateAdminUserForBackup() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->AuthenticateAdminUserForBackup() : " + ex.StackTrace);
                // Only a consent the user explicitly denied, matched by its exact inner message,
                // stops the timer here; other failures leave it running.
                if (ex.InnerException != null && ex.InnerException.Message == "Error:\"access_denied\", Description:\"\", Uri:\"\"")
                    if (m_objTimer != null)
                    {
                        m_objTimer.Enabled = false;
                    }
                return retValue;
            }
        }

        #endregion

        #region INPUTUSERCONTROL - used for multi user

        /// <summary>
        /// Fills p_CSVDataTable from a CSV of users and adds rows only, never clearing the table.
        /// An empty file, or one holding a single empty line, shows the empty-CSV alert and adds
        /// nothing. Each line is split on commas with no quote handling, so a quoted comma still
        /// splits the field. A line counts only if its first field passes IsValidEmail and
        /// validateDomainUser. One invalid-users alert follows if any line was rejected.
        /// </summary>
        internal void createDataTableForCSV(ref DataTable p_CSVDataTable,string f_CSVpath)
        {
            string METHOD_NAME = "createDataTableForCSV";

            string[] records = null;
          
                    try
                    {
                        records = File.ReadAllLines(f_CSVpath);

                // Several blank lines pass this check; each later gives an empty first field and
                // is skipped without an alert.
                if (records.Length > 0)
                {
                    //if the file has empty line i.e length is 1 with empty string
                    if (records.Length == 1 && string.IsNullOrEmpty(records[0]))
                    {
                        if (SysFramework.Tools.SysUtil.ShowAlert("", m_ProjName, MessageClass.Empty_CSV, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info) == DialogResult.OK)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (SysFramework.Tools.SysUtil.ShowAlert("", m_ProjName, MessageClass.Empty_CSV, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info) == DialogResult.OK)
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // For a file that can't be read (locked, missing or unreadable), the alert shows
                // the exception message and no row is added.
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.StackTrace);
                SysFramework.Tools.SysUtil.ShowAlert("", m_ProjName, ex.Message, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info);
                return;
            }
            string[] splitter = null;
            string[] recordSplit = null;
            int Nlen = 0;
            int i = 0, j = 0;
            bool isEmailContains = false;
            try
            {
                foreach (string record in records)
                {
                    Nlen = 0;
                    try
                    {
                        // Backslashes and double quotes are removed from each used field; for
                        // example the line "X","Y" gives X and Y. A line with four or more fields
                        // keeps only its first field and adds no row.
                        splitter = record.Split(',');
                        recordSplit = new string[splitter.Length];
                        string strVal1 = splitter[0];
                        if(strVal1.Contains(@"\"))
                        {
                            strVal1= strVal1.Replace(@"\",string.Empty);
                        }
                        if(strVal1.Contains(@""""))
                        {
                            strVal1=strVal1.Replace(@"""", "");
                        }
                        recordSplit[0] = strVal1;
                        if (splitter.Length == 2)
                        {
                            if (splitter[1] != null)
                            {
                                string strVal2 = splitter[1];
                                if (strVal2.Contains(@"\"))
                                {
                                    strVal2 = strVal2.Replace(@"\", string.Empty);
                                }
                                if (strVal2.Contains(@""""))
                                {
                                    strVal2 = strVal2.Replace(@"""", "");
                                }
                                recordSplit[1] = strVal2;
                            }
                        }
                        if (splitter.Length == 3)
                        {
                            if (splitter[1] != null)
                            {
                                string strVal2 = splitter[2];
                                if (strVal2.Contains(@"\"))
                                {
                                    strVal2 = strVal2.Replace(@"\", string.Empty);
                                }
                                if (strVal2.Contains(@""""))
                                {
                                    strVal2 = strVal2.Replace(@"""", "");
                                }
                                recordSplit[2] = strVal2;

                                string strVal3 = splitter[1];
                                if (strVal3.Contains(@"\"))
                                {
                                    strVal3 = strVal3.Replace(@"\", string.Empty);
                                }
                                if (strVal3.Contains(@""""))
                                {
                                    strVal3 = strVal3.Replace(@"""", "");
                                }
                                recordSplit[1] = strVal3;
                            }
                        }

                        // A header line whose first field is UserName, in any case and with
                        // surrounding spaces, is skipped.
                        if (recordSplit[0].Trim().Equals("UserName", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        if (!string.IsNullOrEmpty(recordSplit[0]))
                        {
                            // One Directory API request is made per user line, and with
                            // m_DirService null every line is rejected.
                            if (!IsValidEmail(recordSplit[0]) || !validateDomainUser(recordSplit[0]))
                            {
                                isEmailContains = true;
                                continue;
                            }
                            // The two- and three-field forms pass four values, so the table must
                            // have at least four columns; Rows.Add throws when given more values
                            // than columns.
                            if (splitter.Length==1)
                            {
                                p_CSVDataTable.Rows.Add(true, recordSplit[0], null);
                            }
                            else if(splitter.Length==2)
                            {
                                p_CSVDataTable.Rows.Add(true, recordSplit[0], recordSplit[1], null);
                            }
                            else if(splitter.Length==3)
                            {
                                p_CSVDataTable.Rows.Add(true, recordSplit[0], recordSplit[1], recordSplit[2]);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A bad line is logged and the loop moves on to the next one.
                        m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.Message);
                        m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.StackTrace);
                    }
                }

                
            }

            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.Message);
                m_objLogFile.Error(CLASS_NAME + "->" + METHOD_NAME + "() : " + ex.StackTrace);
            }
            finally
            {


            }


            // One alert covers every rejected line, after the whole file has been read.
            if (isEmailContains == true)
            {
                SysFramework.Tools.SysUtil.ShowAlert("", m_ProjName, MessageClass.InvaliUserIds, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info);
            }

        }

        /// <summary>
        /// Check wherther is baackup amdin user against  domain(Gsuite backup)
        /// </summary>
        /// <param name="p_EmailIds"></param>
        /// <returns></returns>
        private bool validateDomainUser(string p_EmailIds)
        {
            // True only when the directory returns a user whose primary email equals the input. A
            // null m_DirService gives false with no request.
            bool retValue = false;
            try
            {
                User results = null;

                if (m_DirService != null)
                {
                    UsersResource.GetRequest getUserRequestObj = m_DirService.Users.Get(p_EmailIds);

                    results = getUserRequestObj.Execute();

                    if (results != null)
                    {

                        // The comparison ignores case; an alias is rejected. A lookup error counts
                        // as not found.
                        if (results.PrimaryEmail.Equals(p_EmailIds, StringComparison.OrdinalIgnoreCase))
                        {
                            retValue = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "validateDomainUser()" + " : "+ex.Message);
                retValue= false;
            }
            return retValue;
        }
        #endregion

        #region Open Filter option

        internal void LoadFilterOptionScreen(FilterOptions p_objFilterOptions, MainForm p_objMainForm)
        {
            try
            {
                // Switches the main form to step two: the filter view replaces the panel's
                // contents and fills it, then the Office 365 sign-in starts.
                p_objMainForm.toolStripHomeBtn.Enabled = true;
                p_objMainForm.Step_Panel.BackgroundImage = GSuiteToOffice365.Properties.Resources.step2;
                if (p_objMainForm.Main_Panel.Controls.Count >= 0)
                {
                    // Clear detaches the previous controls without disposing them, so only the
                    // filter view remains in the panel.
                    p_objMainForm.Main_Panel.Controls.Clear();
                }

                p_objFilterOptions.Dock = DockStyle.Fill;
                p_objMainForm.Main_Panel.Controls.Add(p_objFilterOptions);
                p_objMainForm.Main_Panel.Dock = DockStyle.Fill;

                // AuthenticateOfficeUser runs after the view is docked and shown. Any exception
                // from it is logged.
                p_objFilterOptions.AuthenticateOfficeUser();

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->LoadFilterOptionScreen() : " + ex.Message);
            }

        }

        #endregion

    }
}
