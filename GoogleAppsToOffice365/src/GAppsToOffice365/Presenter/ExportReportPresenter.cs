/*
 * Fills the export report grid with one Pending row per row of InputDetails.ExportDataTable and
 * saves that grid as a CSV. Before the grid rows are written, it copies each fail-report CSV named
 * in InputDetails.m_CSVList into the same folder under a name that does not replace an existing
 * file. It can also put the input page back into the main form's panel. Errors are logged, and
 * those from saving are also shown in an alert titled with the ProjectName app setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data;
using GAppsToOffice365.Classes.Common;
using System.Data.OleDb;
using GoogleAppsToOffice365.View;
using GAppsToOffice365.View;
using GAppsToOffice365.Presenter;
using log4net;
using System.Runtime.CompilerServices;

namespace GAppsToOffice365.Presenter
{
    class ExportReportPresenter
    {
        public static log4net.ILog m_objLogFile = LogManager.GetLogger("ExportReportPresenter");
        private string m_ProjName = null;

        private ExportReport exportReport;

        private DataTable m_ExportTable = null;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExportReportPresenter(ExportReport exportReport)
        {
            string strMethodName = "ExportReportPresenter";
            try
            {
                m_ExportTable = InputDetails.ExportDataTable;
                // A missing ProjectName key throws here, before exportReport is set, leaving this
                // presenter without its form.
                m_ProjName = System.Configuration.ConfigurationSettings.AppSettings["ProjectName"].ToString();

                this.exportReport = exportReport;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportReportPresenter->" + strMethodName + "() : " + ex.Message);
                m_objLogFile.Error("ExportReportPresenter->" + strMethodName + "() : " + ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void FillDGV()
        {
            string strMethodName = "FillDGV";
            try
            {

                if (m_ExportTable != null && m_ExportTable.Rows.Count > 0)
                {
                    //Loading from GetUserPresenter.cs
                    foreach (DataRow dr in m_ExportTable.Rows)
                    {
                        // Ten cells: the two ids, zero counts, time "0", a zero in column 6,
                        // status "Pending" in column 7, and two empty cells. exportToCSV later
                        // reads columns 0 to 5 and 7.
                        exportReport.dataGrdVwExportReport.Rows.Add(dr[0], dr[1], 0, 0, 0, "0", 0, "Pending", "", "");
                    }
                }


            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportReportPresenter->" + strMethodName + "() : " + ex.Message);
                m_objLogFile.Error("ExportReportPresenter->" + strMethodName + "() : " + ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void LoadInputUserControl(InputUserControl f_objInputUserControl, MainForm p_objMainForm)
        {
            string strMethodName = "LoadInputUserControl";
            try
            {
                // The home button is disabled while the input page is shown.
                p_objMainForm.toolStripHomeBtn.Enabled = false;
                // If controls are loaded in step panel
                if (!(p_objMainForm.Main_Panel.Controls.Count < 0))
                {
                    p_objMainForm.Main_Panel.Controls.Clear();

                }
                //Change the background image for Panel
                p_objMainForm.Step_Panel.BackgroundImage = GSuiteToOffice365.Properties.Resources.step1;

                // Add Input Page to the Main Panel
                f_objInputUserControl.Dock = DockStyle.Fill;
                p_objMainForm.Main_Panel.Controls.Add(f_objInputUserControl);
                p_objMainForm.Main_Panel.Dock = DockStyle.Fill;



            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportReportPresenter->" + strMethodName + "() : " + ex.Message);
                m_objLogFile.Error("ExportReportPresenter->" + strMethodName + "() : " + ex.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void exportToCSV(string p_FilePath)
        {
            System.IO.StreamWriter sw = null;
            try
            {
                // FileMode.Create replaces any existing file at the path.
                sw = new System.IO.StreamWriter(new System.IO.FileStream(p_FilePath, System.IO.FileMode.Create), System.Text.Encoding.UTF8);
                sw.WriteLine("G Suite Id, Office 365 Id, Mails , Calendars, Contacts, Time, Status");
                // Fail reports are copied after this file is created, so a report with the same
                // file name is given a numbered name rather than overwriting the export.
                CopyFailReport(p_FilePath);

                foreach (DataGridViewRow dr in exportReport.dataGrdVwExportReport.Rows)
                {
                    // Column 6 is skipped and column 7 is written as Status, to match the header.
                    // A null cell throws; the catch closes sw and tells the user.
                    sw.WriteLine(dr.Cells[0].Value.ToString() + "," + dr.Cells[1].Value.ToString() + "," + dr.Cells[2].Value.ToString() + "," + dr.Cells[3].Value.ToString() + "," + dr.Cells[4].Value.ToString() + "," + dr.Cells[5].Value.ToString() + "," + dr.Cells[7].Value.ToString()+",");
                }
                sw.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("frm_ExportReport-> exportToCSV() : ", ex);
                if (sw != null)
                    sw.Close();
                SysFramework.Tools.SysUtil.ShowAlert("", m_ProjName, ex.Message, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info);
            }
        }

        /// <summary>
        /// Each copy goes into the export's folder under the source's file name. If that name is
        /// taken, it tries name(1), name(2) and so on. The counter is shared across all files, so
        /// after "fail.csv" took "fail(2).csv", a taken "x.csv" becomes "x(3).csv". An export path
        /// without a backslash throws at the first Substring, and one error stops the remaining
        /// copies.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyFailReport(string p_FilePath)
        {

            try
            {
                int i = 1;              
                foreach (string csvFile in InputDetails.m_CSVList)
                {
                    string file1 = p_FilePath.Substring(0, p_FilePath.LastIndexOf("\\"));
                    string file2 = csvFile.Remove(0, csvFile.LastIndexOf("\\"));
                    file1 += file2;

                    string file = System.IO.Path.GetFileNameWithoutExtension(file1);
                    string ext = System.IO.Path.GetExtension(file1);
                    string path = System.IO.Path.GetDirectoryName(file1);

                    while (System.IO.File.Exists(file1))
                    {
                        string tempFileName = string.Format("{0}({1})", file, i++);
                        file1 = System.IO.Path.Combine(path, tempFileName + ext);
                    }
                    //Copy FailReport when csv file exists.
                    if (System.IO.File.Exists(csvFile))
                    {
                        System.IO.File.Copy(csvFile, file1);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("frm_ExportReport-> CopyFailReport() : ", ex);
                SysFramework.Tools.SysUtil.ShowAlert("", m_ProjName, ex.Message, null, null, SysFramework.Tools.Choice.OK, SysFramework.Tools.IconType.Info);
            }
        }

    }
}
