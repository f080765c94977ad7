// Stand-in for Google's OAuth 2.0 sign-in (Google.Apis.Auth.OAuth2): no Google host is reached.
// The browser consent is taken as given: AuthorizeAsync stores a token for the user in the data
// store it is handed (so "Google.Apis.Auth.OAuth2.Responses.TokenResponse-<user>" exists there)
// or reuses the one stored; refreshing succeeds only for a user of the Gmail stand-in's users file,
// and the access token it issues is kept for the calendar and contacts stand-ins to check.
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2.Flows;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Http;
using Google.Apis.StandIn;
using Google.Apis.Util.Store;

namespace Google.Apis.Auth.OAuth2
{
    /// <summary>
    /// The client id and secret of the application.
    /// </summary>
    public class ClientSecrets
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
    }

    /// <summary>
    /// A user's signed-in credential; it sets the access token on the HTTP clients of a service.
    /// </summary>
    public class UserCredential : IConfigurableHttpClientInitializer
    {
        #region Declarations

        private readonly string m_strUserId;
        private TokenResponse m_objToken;

        #endregion

        #region Constructor

        internal UserCredential(AuthorizationCodeFlow p_objFlow, string p_strUserId, TokenResponse p_objToken)
        {
            Flow = p_objFlow;
            m_strUserId = p_strUserId;
            m_objToken = p_objToken;
        }

        #endregion

        #region Properties

        public AuthorizationCodeFlow Flow { get; private set; }

        public TokenResponse Token { get { return m_objToken; } }

        #endregion

        #region Methods

        /// <summary>
        /// Gets a new access token with the stored refresh token and stores it; false when the user
        /// is not a G Suite user (not in the Gmail stand-in's users file).
        /// </summary>
        public async Task<bool> RefreshTokenAsync(CancellationToken p_objCancel)
        {
            if (GmailStandInUsers.Find(m_strUserId) == null || m_objToken == null || string.IsNullOrEmpty(m_objToken.RefreshToken))
                return false;
            m_objToken = TokenResponse.Issue(m_objToken.RefreshToken);
            GmailStandInUsers.IssueToken(GmailStandInUsers.Find(m_strUserId), m_objToken.AccessToken);
            await Flow.DataStore.StoreAsync(m_strUserId, m_objToken);
            return true;
        }

        public void Initialize(ConfigurableHttpClient p_objHttpClient)
        {
            p_objHttpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", m_objToken.AccessToken);
        }

        #endregion
    }

    /// <summary>
    /// Signs a user in, as the browser consent would.
    /// </summary>
    public static class GoogleWebAuthorizationBroker
    {
        /// <summary>
        /// Returns the credential of the token stored for the user in p_objDataStore; with none
        /// stored, the consent is granted and a new token is stored there.
        /// </summary>
        public static async Task<UserCredential> AuthorizeAsync(ClientSecrets p_objClientSecrets, IEnumerable<string> p_lstScopes,
            string p_strUser, CancellationToken p_objCancel, IDataStore p_objDataStore)
        {
            TokenResponse l_objToken = await p_objDataStore.GetAsync<TokenResponse>(p_strUser);
            if (l_objToken == null)
            {
                p_objCancel.ThrowIfCancellationRequested();
                l_objToken = TokenResponse.Issue(Guid.NewGuid().ToString("N"));
                await p_objDataStore.StoreAsync(p_strUser, l_objToken);
            }
            return new UserCredential(new AuthorizationCodeFlow(p_objDataStore), p_strUser, l_objToken);
        }
    }
}

namespace Google.Apis.Auth.OAuth2.Flows
{
    /// <summary>
    /// The sign-in flow; holds the data store of the tokens.
    /// </summary>
    public class AuthorizationCodeFlow
    {
        internal AuthorizationCodeFlow(IDataStore p_objDataStore)
        {
            DataStore = p_objDataStore;
        }

        public IDataStore DataStore { get; private set; }
    }
}

namespace Google.Apis.Auth.OAuth2.Responses
{
    /// <summary>
    /// The token of a signed-in user, as stored in the data store.
    /// </summary>
    public class TokenResponse
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }

        internal static TokenResponse Issue(string p_strRefreshToken)
        {
            return new TokenResponse { AccessToken = Guid.NewGuid().ToString("N"), RefreshToken = p_strRefreshToken };
        }
    }
}
