/*
 * Starts the Windows Forms migration app, but only when exactly two command-line arguments are
 * given, and passes them to the main form. Before showing the form, it checks by process name
 * whether another copy is already running. If one is, it shows an alert and exits. Any start-up
 * exception is logged instead of being rethrown.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GoogleAppsToOffice365
{
    public static class Program
    {
        #region Variables

        /// <summary>
        /// log object
        /// </summary>
        static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("GoogleAppsToOffice365.Program");

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        [STAThread]
        public static void Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // With any other argument count, Main returns without opening a window.
                if(args.Length == 2)
                {
                    string strKey = args[0];
                    string strVal = args[1];

                    ProcessStartInfo proc = new ProcessStartInfo();
                    proc.WindowStyle = ProcessWindowStyle.Normal;
                    proc.FileName = Application.ExecutablePath;
                    proc.CreateNoWindow = false;
                    proc.UseShellExecute = true;
                    proc.Verb = "runas";

                    // CheckIfAppRunning returns false when its own lookup fails, so start-up then
                    // goes on.
                    if (CheckIfAppRunning())
                    {
                        SysFramework.Tools.SysUtil.ShowAlert("PrinoVex G Suite to Office 365 Migrator", "Another instance of PrinoVex G Suite to Office 365 Migrator is already running. Please close the previous instance and try it again.", SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Information);
                        return; //  Exit.
                    }

                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    GAppsToOffice365.CommonUtils.AppSingleton.Initialize();

                    // Run blocks until the main form closes; the key and value arguments reach its
                    // constructor in that order.
                    Application.Run(new GAppsToOffice365.View.MainForm(strKey, strVal));
                }
            }
            catch (Exception ex)
            {
                // Logging here swallows the exception, so the process still ends normally.
                m_objLogFile.Error("GoogleAppsToOffice365.Program", ex);
            }
        }

        /// <summary>
        /// Counts processes sharing this process's name. The current process is itself in that
        /// list, so two copies open give a length of 2 and true, while a lone copy gives 1 and
        /// false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static bool CheckIfAppRunning()
        {
            bool blApp = false;
            try
            {
                string processName = Process.GetCurrentProcess().ProcessName;

                Process[] processList = Process.GetProcessesByName(processName);
                if (processList.Length > 1)
                    blApp = true;                
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("GoogleAppsToOffice365.Program->CheckIfAppRunning(): ", ex);
            }
            return blApp;
        }
      }
}
