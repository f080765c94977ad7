using System;
using System.Windows.Forms;

namespace SysFramework.Tools
{
    /// <summary>
    /// Buttons of an alert.
    /// </summary>
    public enum Choice
    {
        /// <summary>OK alone.</summary>
        OK,
        /// <summary>OK to act, or a second button that only closes the alert.</summary>
        RetryOK
    }

    /// <summary>
    /// Icon of an alert; the callers spell each one in more than one way.
    /// </summary>
    public enum IconType
    {
        Information,
        Info = Information,
        INFO = Information,
        WARN,
        W = WARN
    }

    /// <summary>
    /// Every message to the user goes through ShowAlert: a message box whose result is returned.
    /// </summary>
    public static class SysUtil
    {
        #region Variables

        static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("SysUtil");

        #endregion

        #region Methods

        /// <summary>
        /// Shows p_strMessage under the title p_strTitle and returns the button the user chose.
        /// RetryOK shows OK and Cancel: OK acts, Cancel (retry) only closes the alert.
        /// </summary>
        public static DialogResult ShowAlert(string p_strTitle, string p_strMessage, Choice p_objChoice, IconType p_objIconType)
        {
            DialogResult l_objResult = DialogResult.None;
            try
            {
                l_objResult = MessageBox.Show(p_strMessage, p_strTitle,
                    p_objChoice == Choice.RetryOK ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK,
                    p_objIconType == IconType.WARN ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("SysUtil->ShowAlert() : " + ex.Message);
            }
            return l_objResult;
        }

        /// <summary>
        /// As above, with p_strHeading (when set) as a first line above the message.
        /// </summary>
        public static DialogResult ShowAlert(string p_strHeading, string p_strTitle, string p_strMessage, Choice p_objChoice, IconType p_objIconType)
        {
            return ShowAlert(p_strHeading, p_strTitle, p_strMessage, null, null, p_objChoice, p_objIconType);
        }

        /// <summary>
        /// As above, with p_strHeading above the message and p_strDetail and p_strFooter below
        /// it, each on its own line when set.
        /// </summary>
        public static DialogResult ShowAlert(string p_strHeading, string p_strTitle, string p_strMessage, string p_strDetail, string p_strFooter, Choice p_objChoice, IconType p_objIconType)
        {
            string l_strText = string.Join(Environment.NewLine, Array.FindAll(new string[] { p_strHeading, p_strMessage, p_strDetail, p_strFooter }, s => !string.IsNullOrEmpty(s)));
            return ShowAlert(p_strTitle, l_strText, p_objChoice, p_objIconType);
        }

        #endregion
    }
}
