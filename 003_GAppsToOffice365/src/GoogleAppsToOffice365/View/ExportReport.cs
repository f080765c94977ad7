using System.Windows.Forms;
using GAppsToOffice365.View;
using GAppsToOffice365.Presenter;

namespace GoogleAppsToOffice365.View
{
    /// <summary>
    /// Export report screen (step 3): one row per account with its counts, time, percent, status
    /// and action; stop, resume and save the report.
    /// </summary>
    public partial class ExportReport : UserControl
    {
        #region Variables

        /// <summary>
        /// Main window the screen is shown in.
        /// </summary>
        internal MainForm m_objMainForm = null;

        /// <summary>
        /// Pause count; Manager restarts the remaining accounts when it reaches 2.
        /// </summary>
        internal int m_PauseCount = 0;

        /// <summary>
        /// Fills the grid from InputDetails.ExportDataTable and saves the report.
        /// </summary>
        internal ExportReportPresenter m_objExportReportPresenter = null;

        #endregion

        #region Delegates and Events

        public delegate void StopProcess();

        public delegate void ResumeProcess(string p_CurrentAccount);

        public event StopProcess eve_StopProcess;

        public event ResumeProcess eve_ResumeProcess;

        #endregion

        #region Constructor

        /// <summary>
        /// Opens with one Pending row per account of InputDetails.ExportDataTable.
        /// </summary>
        public ExportReport()
        {
            InitializeComponent();
            m_objExportReportPresenter = new ExportReportPresenter(this);
            m_objExportReportPresenter.FillDGV();
        }

        #endregion
    }
}
