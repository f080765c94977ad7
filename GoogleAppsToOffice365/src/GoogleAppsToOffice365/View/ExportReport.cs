using System;
using System.Threading;
using System.Windows.Forms;
using GAppsToOffice365.Classes.Common;
using GAppsToOffice365.View;
using GAppsToOffice365.Presenter;
using SysFramework.Tools;

namespace GoogleAppsToOffice365.View
{
    /// <summary>
    /// Export report screen (step 3): one row per account with its counts, time, percent, status
    /// and action; stop, resume and save the report.
    /// </summary>
    public partial class ExportReport : UserControl
    {
        #region Variables

        static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("ExportReport");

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

        private string m_ProjName = null;

        #endregion

        #region Delegates and Events

        public delegate void StopProcess();

        public delegate void ResumeProcess(string p_CurrentAccount);

        public delegate void PauseProcess(string p_CurrentAccount, bool p_IsStopClicked);

        public event StopProcess eve_StopProcess;

        public event ResumeProcess eve_ResumeProcess;

        public event PauseProcess eve_PauseProcess;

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
            m_ProjName = System.Configuration.ConfigurationSettings.AppSettings["ProjectName"].ToString();
        }

        #endregion

        #region Events

        /// <summary>
        /// Stop, once confirmed: every manager stops its reader (Manager.StopReader); each account
        /// in progress is paused and offers Resume in its Action cell.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // The run may have ended (Stop hidden) while the question was open.
                if (eve_StopProcess == null || SysUtil.ShowAlert(null, m_ProjName, MessageClass.ASK_EXPORT_STOP, null, null, Choice.RetryOK, IconType.W) != DialogResult.OK
                    || !BtnCancel.Visible)
                    return;
                eve_StopProcess();
                foreach (DataGridViewRow l_objRow in dataGrdVwExportReport.Rows)
                {
                    if ("Pause".Equals(l_objRow.Cells[col_Action.Index].Value))
                    {
                        l_objRow.Cells[col_Action.Index].Value = "Resume";
                        m_PauseCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportReport->BtnCancel_Click() : " + ex.Message);
            }
        }

        /// <summary>
        /// Pause in an account's Action cell: its manager pauses the account
        /// (Manager.StopReader(account, false)) and the cell offers Resume. Resume there: its
        /// manager goes on with the account (Manager.ResumeReader) and the cell offers Pause again,
        /// as the reader sets it when it goes on. Both are raised on a pool thread, since the
        /// manager waits there for the reader.
        /// </summary>
        private void dataGrdVwExportReport_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex < 0 || e.ColumnIndex != col_Action.Index)
                    return;
                DataGridViewCell l_objCell = dataGrdVwExportReport.Rows[e.RowIndex].Cells[e.ColumnIndex];
                string l_strAccount = dataGrdVwExportReport.Rows[e.RowIndex].Cells[col_GSuiteId.Index].Value.ToString();
                if ("Pause".Equals(l_objCell.Value) && eve_PauseProcess != null)
                {
                    l_objCell.Value = "Resume";
                    m_PauseCount++;
                    ThreadPool.QueueUserWorkItem(delegate { eve_PauseProcess(l_strAccount, false); });
                }
                else if ("Resume".Equals(l_objCell.Value) && eve_ResumeProcess != null)
                {
                    l_objCell.Value = "Pause";
                    ThreadPool.QueueUserWorkItem(delegate { eve_ResumeProcess(l_strAccount); });
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportReport->dataGrdVwExportReport_CellContentClick() : " + ex.Message);
            }
        }

        /// <summary>
        /// Save Report: the grid, with the failure CSVs beside it, into the file the user picks.
        /// </summary>
        private void btn_SaveReport_Click(object sender, EventArgs e)
        {
            try
            {
                using (SaveFileDialog l_objDialog = new SaveFileDialog())
                {
                    l_objDialog.Filter = "CSV files (*.csv)|*.csv";
                    l_objDialog.DefaultExt = "csv";
                    if (l_objDialog.ShowDialog() != DialogResult.OK)
                        return;
                    // The program's paths use '\' (MONO_IOMAP maps them on Mono); the presenter
                    // finds the report's folder by it.
                    m_objExportReportPresenter.exportToCSV(l_objDialog.FileName.Replace('/', '\\'));
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportReport->btn_SaveReport_Click() : " + ex.Message);
            }
        }

        /// <summary>
        /// OK at the end: a new input screen, as Home does.
        /// </summary>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            try
            {
                m_objExportReportPresenter.LoadInputUserControl(new InputUserControl(), m_objMainForm);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportReport->BtnOk_Click() : " + ex.Message);
            }
        }

        #endregion
    }
}
