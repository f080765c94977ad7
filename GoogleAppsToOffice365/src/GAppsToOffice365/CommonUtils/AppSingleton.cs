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

        #endregion

        #region Methods

        /// <summary>
        /// Sends every logger to the log file beside the exe and loads the message strings from
        /// the strings file beside it, which MessageClass reads through ClassObjects.ResourceStrManager.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                string l_strExeDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                log4net.Appender.FileAppender l_objAppender = new log4net.Appender.FileAppender();
                l_objAppender.File = Path.Combine(l_strExeDir, "GoogleAppsToOffice365.log");
                l_objAppender.AppendToFile = true;
                l_objAppender.Layout = new log4net.Layout.PatternLayout("%date [%thread] %-5level %logger - %message%newline");
                l_objAppender.ActivateOptions();
                log4net.Config.BasicConfigurator.Configure(l_objAppender);

                ClassObjects.ResourceStrManager = new SYSLocalLibrary.ClassResourceManager(Path.Combine(l_strExeDir, "SYSMessages.xml"));
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("AppSingleton->Initialize() : " + ex.Message);
            }
        }

        #endregion
    }
}
