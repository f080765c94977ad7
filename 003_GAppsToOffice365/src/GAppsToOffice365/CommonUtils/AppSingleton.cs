using System;
using System.IO;
using System.Reflection;
using GAppsToOffice365.Classes.Common;

namespace GAppsToOffice365.CommonUtils
{
    /// <summary>
    /// What the program sets up once at start: logging and the message strings.
    /// </summary>
    public static class AppSingleton
    {
        #region Variables

        static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("AppSingleton");

        /// <summary>
        /// Log file beside the exe.
        /// </summary>
        internal const string LOG_FILE_NAME = "GoogleAppsToOffice365.log";

        /// <summary>
        /// Strings file beside the exe that MessageClass reads through ClassObjects.ResourceStrManager.
        /// </summary>
        internal const string STRINGS_FILE_NAME = "SYSMessages.xml";

        private static bool m_blnIsInitialized = false;

        #endregion

        #region Methods

        /// <summary>
        /// Sends every logger to the log file and loads the message strings. Later calls do nothing.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                if (m_blnIsInitialized)
                {
                    return;
                }
                m_blnIsInitialized = true;

                log4net.Appender.FileAppender l_objAppender = new log4net.Appender.FileAppender();
                l_objAppender.File = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), LOG_FILE_NAME);
                l_objAppender.AppendToFile = true;
                l_objAppender.Layout = new log4net.Layout.PatternLayout("%date [%thread] %-5level %logger - %message%newline");
                l_objAppender.ActivateOptions();
                log4net.Config.BasicConfigurator.Configure(l_objAppender);

                ClassObjects.ResourceStrManager = new SYSLocalLibrary.ClassResourceManager(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), STRINGS_FILE_NAME));
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("AppSingleton->Initialize() : " + ex.Message);
            }
        }

        #endregion
    }
}
