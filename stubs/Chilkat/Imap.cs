// Stand-in for Chilkat's IMAP client (Chilkat.Imap): connect, login, logout and disconnect are
// handed on to MailKit. No unlock code is valid here: UnlockComponent always answers false.
using System;
using MailKit.Net.Imap;
using MailKit.Security;

namespace Chilkat
{
    /// <summary>
    /// An IMAP client; each call answers true on success and false on any failure.
    /// </summary>
    public class Imap
    {
        #region Declarations

        private ImapClient m_objClient = null;

        #endregion

        #region Properties

        public bool Ssl { get; set; }
        public int Port { get; set; } = 143;
        /// <summary>Fetches leave the \Seen flag alone (no fetch is handed on here).</summary>
        public bool PeekMode { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// No unlock code is valid: always false.
        /// </summary>
        public bool UnlockComponent(string p_strUnlockCode)
        {
            return false;
        }

        public bool Connect(string p_strHostname)
        {
            try
            {
                Disconnect();
                m_objClient = new ImapClient();
                m_objClient.Connect(p_strHostname, Port, Ssl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.StartTlsWhenAvailable);
                return true;
            }
            catch (Exception)
            {
                Disconnect();
                return false;
            }
        }

        public bool Login(string p_strLogin, string p_strPassword)
        {
            try
            {
                m_objClient.Authenticate(p_strLogin, p_strPassword);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Logout()
        {
            try
            {
                m_objClient.Disconnect(true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Closes the connection (if any): true.
        /// </summary>
        public bool Disconnect()
        {
            if (m_objClient != null)
            {
                m_objClient.Dispose();
                m_objClient = null;
            }
            return true;
        }

        #endregion
    }
}
