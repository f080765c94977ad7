/*
 * Per-user field holder whose constructor starts both strings empty, leaves the download
 * parameters null and sets the percentage to zero.
 */
namespace PrinoVex.GoogleReader
{
    public class ThreadUSerData
    {
        internal string UserEmail;
        internal string ReaderId;
        internal TORTEZA.MailExaminerCommon.DownloadParams p_objDownloadParams;
        internal int PerUserPercentage;

        public ThreadUSerData()
        {
            this.UserEmail = "";
            this.ReaderId = "";
            this.p_objDownloadParams = null;
            this.PerUserPercentage = 0;
        }
    }
}
