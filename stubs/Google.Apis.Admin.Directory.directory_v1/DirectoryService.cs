// Stand-in for Google's Admin SDK Directory API client (Google.Apis.Admin.Directory.directory_v1):
// no Google host is reached; the domain's users are those of the Gmail stand-in's users file
// ($GMAIL_STANDIN_DIR/users, default /var/lib/gmail-standin/users).
using System;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Services;
using Google.Apis.StandIn;

namespace Google.Apis.Admin.Directory.directory_v1
{
    /// <summary>
    /// The directory of the signed-in domain admin.
    /// </summary>
    public class DirectoryService
    {
        /// <summary>
        /// The scope names of the directory.
        /// </summary>
        public static class Scope
        {
            public const string AdminDirectoryUserReadonly = "https://www.googleapis.com/auth/admin.directory.user.readonly";
        }

        public DirectoryService(BaseClientService.Initializer p_objInitializer)
        {
            Users = new UsersResource();
        }

        public UsersResource Users { get; private set; }
    }

    /// <summary>
    /// The users of the directory.
    /// </summary>
    public class UsersResource
    {
        internal UsersResource()
        {
        }

        public GetRequest Get(string p_strUserKey)
        {
            return new GetRequest(p_strUserKey);
        }

        /// <summary>
        /// Looks one user up by address.
        /// </summary>
        public class GetRequest
        {
            private string m_strUserKey;

            internal GetRequest(string p_strUserKey)
            {
                m_strUserKey = p_strUserKey;
            }

            /// <summary>
            /// The user, with the address as the directory spells it; throws for an unknown one.
            /// </summary>
            public User Execute()
            {
                string l_strAddress = GmailStandInUsers.Find(m_strUserKey);
                if (l_strAddress == null)
                    throw new InvalidOperationException("Resource Not Found: userKey [404]");
                return new User { PrimaryEmail = l_strAddress };
            }
        }
    }
}

namespace Google.Apis.Admin.Directory.directory_v1.Data
{
    /// <summary>
    /// A user of the directory.
    /// </summary>
    public class User
    {
        public string PrimaryEmail { get; set; }
    }
}
