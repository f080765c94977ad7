using System;
using log4net;

namespace Reader.ExceptionLogger
{
    /// <summary>
    /// Writes a component's errors and information through log4net, to the logger of the given
    /// name ("ExceptionLogger" when the name is empty). Errors read CLASS->METHOD() : message.
    /// </summary>
    public class ExceptionLogger
    {
        private ILog m_objLog;

        #region Constructor

        public ExceptionLogger(string p_strLoggerName)
        {
            m_objLog = LogManager.GetLogger(string.IsNullOrEmpty(p_strLoggerName) ? "ExceptionLogger" : p_strLoggerName);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Logs an exception's message as an error of the given class and method.
        /// </summary>
        public void LogError(string p_strClassName, string p_strMethodName, Exception p_objException)
        {
            try
            {
                m_objLog.Error(p_strClassName + "->" + p_strMethodName + "() : " + p_objException.Message);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Logs a message as an error of the given class and method.
        /// </summary>
        public void LogError(string p_strClassName, string p_strMethodName, string p_strMessage)
        {
            try
            {
                m_objLog.Error(p_strClassName + "->" + p_strMethodName + "() : " + p_strMessage);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Logs a message as information.
        /// </summary>
        public void LogInformation(string p_strMessage)
        {
            try
            {
                m_objLog.Info(p_strMessage);
            }
            catch
            {
            }
        }

        #endregion
    }
}
