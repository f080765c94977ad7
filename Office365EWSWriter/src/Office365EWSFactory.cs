namespace Office365EWSWriter
{
    using System;
    using System.Runtime.CompilerServices;
    using TORTEZA.Writer.IMailboxWriter;
    using TORTEZA.Writer.SysWriterCommon;
    using Logger;

    /// <summary>
    /// Factory class to return the instance of Mailbox Writer
    /// </summary>
    public class Office365EWSFactory : IMailboxWriterFactory
    {
        /// <summary>
        /// file to lOG writer assembly
        /// </summary>
        public static ExceptionLogger m_objLogFile;

        /// <summary>
        /// Static Constructor for initilizing the Static class members
        /// </summary>
        static Office365EWSFactory()
        {
            //// log initilazation
            m_objLogFile = new ExceptionLogger(string.Empty);
        }

        /// <summary>
        /// This method will create instance of Mailbox Writer and returns the Mailbox Writer 
        /// </summary>
        /// <param name="p_objCreateParam">CreateMailboxWriterParams</param>
        /// <returns>Instance of IMailBoxWriter</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override TORTEZA.Writer.IMailboxWriter.IMailboxWriter CreateInstance(CreateMailboxWriterParams p_objCreateParam)
        {
            // Stays null until the parameters pass the checks, so a failure thrown before
            // construction is logged and null is returned.
            Office365EWSWriter objOffice365EWSWriter = null;
            try
            {
                if (p_objCreateParam == null)
                {
                    // A thrown exception here is caught below and logged, so the caller sees a
                    // null writer instead of an exception.
                    throw new Exception("CreateMailboxWriterParams is null");
                }

                if (string.IsNullOrEmpty(p_objCreateParam.tempPath))
                {
                    throw new Exception("temp storage path is empty");
                }

                objOffice365EWSWriter = new Office365EWSWriter();
                // The cast assumes userInfo holds ExchangeUserCredentials; any other type throws
                // here and the caller gets null, as for a failed login.
                ExchangeUserCredentials objAdmin = (ExchangeUserCredentials)p_objCreateParam.userInfo;

                // Both branches fill two slots because the writer alternates every item between
                // m_objArrParams[0] and [1], and each slot needs its own service.
                if (!p_objCreateParam.ISOffice365UserImpersonation)
                {
                    objOffice365EWSWriter.m_objArrParams[0] = new ThreadParams();
                    objOffice365EWSWriter.m_objArrParams[1] = new ThreadParams();
                    ////// Autenticate to office365 user
                    objOffice365EWSWriter.m_objArrParams[0].f_objExchangeService = objOffice365EWSWriter.m_objOffice365Engine.Authenticate(objAdmin.UserAdmin.UserName, objAdmin.UserAdmin.Password, Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013);
                    // Each slot authenticates separately so the two worker threads never share one
                    // ExchangeService.
                    objOffice365EWSWriter.m_objArrParams[1].f_objExchangeService = objOffice365EWSWriter.m_objOffice365Engine.Authenticate(objAdmin.UserAdmin.UserName, objAdmin.UserAdmin.Password, Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013);
                    // If either login fails, the whole writer is dropped, since AddItem would
                    // later hand a null service to the slot that failed.
                    if ((null == objOffice365EWSWriter.m_objArrParams[0].f_objExchangeService) || (null == objOffice365EWSWriter.m_objArrParams[1].f_objExchangeService))
                    {
                        m_objLogFile.LogError("Office365EWSFactory", "CreateInstance", "=========== Writer Object null =======");
                        return null;
                    }
                }
                else
                {
                    //// Autenticate to office365 as impersonated user
                    objOffice365EWSWriter.m_objArrParams[0] = new ThreadParams();
                    objOffice365EWSWriter.m_objArrParams[1] = new ThreadParams();
                    // Same two logins as above, but passing SamAccountName so the calls act for
                    // that user rather than the admin.
                    objOffice365EWSWriter.m_objArrParams[0].f_objExchangeService = objOffice365EWSWriter.m_objOffice365Engine.Authenticate(objAdmin.UserAdmin.UserName, objAdmin.UserAdmin.Password, Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013, objAdmin.SamAccountName);
                    objOffice365EWSWriter.m_objArrParams[1].f_objExchangeService = objOffice365EWSWriter.m_objOffice365Engine.Authenticate(objAdmin.UserAdmin.UserName, objAdmin.UserAdmin.Password, Microsoft.Exchange.WebServices.Data.ExchangeVersion.Exchange2013, objAdmin.SamAccountName);
                    if ((null == objOffice365EWSWriter.m_objArrParams[0].f_objExchangeService) || (null == objOffice365EWSWriter.m_objArrParams[1].f_objExchangeService))
                    {
                        m_objLogFile.LogError("Office365EWSFactory", "CreateInstance", "=========== Writer Object null =======");
                        return null;
                    }
                }
            }
            catch (Exception exception)
            {
                // A half-built writer, with empty thread slots, is not returned.
                m_objLogFile.LogError("Office365EWSFactory", "CreateInstance", exception);
                objOffice365EWSWriter = null;
            }

            return objOffice365EWSWriter;
        }
    }
}
