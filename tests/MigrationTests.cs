using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GAppsToOffice365.Classes.Common;
using GAppsToOffice365.View;
using GoogleAppsToOffice365.View;
using Xunit;

namespace GAppsToOffice365.Tests
{
    /// <summary>
    /// J6 to J9: Start on the filter screen migrates the G Suite stand-in's users into a copy of
    /// the sample Office 365 tenant, through the program's own managers, reader and writer.
    /// </summary>
    public class MigrationTests : SampleTests
    {
        public MigrationTests()
        {
            // the reports of earlier runs (their names differ only by the second they were made)
            if (Directory.Exists(Path.Combine(Application.StartupPath, "Export_Report")))
                Directory.Delete(Path.Combine(Application.StartupPath, "Export_Report"), true);
        }

        static Tuple<object[][], List<string>, bool> Migrate(FilterOptionsCommon p_objOptions, bool p_blImpersonation, params string[] p_arrUsers)
        {
            return Migrate(null, p_objOptions, p_blImpersonation, p_arrUsers);
        }

        /// <summary>
        /// What the filter screen hands on at Start, then Start itself; waits (at most 60 s) for
        /// the completion message or for every row to show a failure. p_objStep, when given, acts
        /// on the report screen at each step of the wait (false) and once at its end (true).
        /// Returns the grid's rows, the messages shown and whether Save Report is enabled.
        /// </summary>
        static Tuple<object[][], List<string>, bool> Migrate(Action<ExportReport, bool> p_objStep, FilterOptionsCommon p_objOptions, bool p_blImpersonation, params string[] p_arrUsers)
        {
            p_objStep = p_objStep ?? delegate { };
            bool l_blSingle = p_arrUsers.Length == 1;
            InputDetails.isSingleUser = l_blSingle;
            InputDetails.m_InputDataTable = new DataTable();
            InputDetails.m_InputDataTable.Columns.Add("Select", typeof(bool));
            InputDetails.m_InputDataTable.Columns.Add("GSuiteId");
            InputDetails.m_InputDataTable.Columns.Add("Password");
            InputDetails.ExportDataTable = new DataTable();
            InputDetails.ExportDataTable.Columns.Add("GSuiteUserID");
            InputDetails.ExportDataTable.Columns.Add("Office365UserID");
            InputDetails.ExportDataTable.Columns.Add("Password");
            foreach (string l_strUser in p_arrUsers)
            {
                string l_strName = l_strUser.Split('@')[0];
                InputDetails.m_InputDataTable.Rows.Add(true, l_strUser, l_blSingle ? l_strName + "-gs-pass" : null);
                InputDetails.ExportDataTable.Rows.Add(l_strUser, l_strName + "@example.onmicrosoft.com", p_blImpersonation ? null : l_strName + "-o365-pass");
            }
            InputDetails.m_UserList = p_arrUsers.ToList();
            InputDetails.m_ISOffice365UserImpersonation = p_blImpersonation;
            InputDetails.m_OfcAdminUserId = p_blImpersonation ? "admin@example.onmicrosoft.com" : null;
            InputDetails.m_OfcAdminPassword = p_blImpersonation ? "admin-o365-pass" : null;

            using (MessageBoxAnswerer l_objAnswerer = new MessageBoxAnswerer())
            using (MainForm l_objMainForm = new MainForm("KEY", "VALUE"))
            using (FilterOptions l_objFilterOptions = new FilterOptions { m_objFilterOptionsCommon = p_objOptions })
            {
                l_objMainForm.Show();
                ExportReport l_objExportReport = new ExportReport { m_objMainForm = l_objMainForm };
                l_objFilterOptions.m_objFilterOptionsPresenter.LoadExportReportScreen(l_objExportReport, l_objMainForm);
                p_objStep(l_objExportReport, false);
                l_objFilterOptions.m_objFilterOptionsPresenter.StartExporting(InputDetails.ExportDataTable, l_objExportReport);
                Stopwatch l_objWatch = Stopwatch.StartNew();
                while (!l_objAnswerer.Messages.Contains(MessageClass.DownLoadingSuccessfull) && l_objWatch.Elapsed < TimeSpan.FromSeconds(60)
                    && !l_objExportReport.dataGrdVwExportReport.Rows.Cast<DataGridViewRow>().All(r => "Failed".Equals(r.Cells[7].Value)))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                    p_objStep(l_objExportReport, false);
                }
                p_objStep(l_objExportReport, true);
                return Tuple.Create(l_objExportReport.dataGrdVwExportReport.Rows.Cast<DataGridViewRow>()
                    .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value).ToArray()).ToArray(), l_objAnswerer.Messages, l_objExportReport.btn_SaveReport.Enabled);
            }
        }

        /// <summary>
        /// The mails of a mailbox in the tenant store: folder path (display names) and subject,
        /// with " (unread)" for an unread one.
        /// </summary>
        List<string> StoredMails(string p_strMailbox)
        {
            string l_strRoot = Path.Combine(m_strStore, p_strMailbox);
            return Directory.GetFiles(l_strRoot, "emailmessage-*.properties", SearchOption.AllDirectories).Select(f =>
            {
                string l_strText = File.ReadAllText(f);
                string l_strSubject = File.ReadLines(Path.ChangeExtension(f, ".eml")).First(l => l.StartsWith("Subject: ")).Substring(9);
                string l_strFolder = Path.GetDirectoryName(f).Substring(l_strRoot.Length).Replace(Path.DirectorySeparatorChar, '/');
                return l_strFolder + ": " + l_strSubject + (l_strText.Contains("IsRead: True") ? "" : " (unread)");
            }).OrderBy(s => s).ToList();
        }

        const string HIERARCHY = "INBOX>/alice@example.com/INBOX|[Gmail]/Sent Mail>/alice@example.com/SENT|Work>/alice@example.com/Work";

        /// <summary>
        /// The report file of alice's run whose name ends so (ExportCount.csv, SkipReport.csv).
        /// </summary>
        static string[] Report(string p_strEnd)
        {
            return File.ReadAllLines(Directory.GetFiles(Path.Combine(Application.StartupPath, "Export_Report"), "alice@example.com_*" + p_strEnd).Single());
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void EverySampleMailLandsOnceInItsFolderWithItsReadState(bool p_blImpersonation)
        {
            Tuple<object[][], List<string>, bool> l_objResult = Migrate(new FilterOptionsCommon { MailSelected = true }, p_blImpersonation, "alice@example.com");

            Assert.Equal(new[] { MessageClass.DownLoadingSuccessfull }, l_objResult.Item2);
            Assert.True(l_objResult.Item3);
            List<string> l_lstExpected = SampleMails(HIERARCHY, DateTime.MinValue, DateTime.MaxValue);
            Assert.Equal(l_lstExpected, StoredMails("alice@example.onmicrosoft.com"));
            object[] l_arrRow = Assert.Single(l_objResult.Item1);
            Assert.Equal(new object[] { l_lstExpected.Count, 100, "Completed", "Completed" }, new[] { l_arrRow[2], l_arrRow[6], l_arrRow[7], l_arrRow[8] });
            Assert.Matches(@"^\d\d:\d\d:\d\d$", (string)l_arrRow[5]);
            // each folder's line: user, folder, total (success and fail counts follow)
            Assert.Equal(new[] { "INBOX,2", "SENT,2", "Work,2" }, Report("ExportCount.csv").Skip(1).Select(l => l.Split(',')).Select(l => l[1].Substring(@"\\alice@example.com\".Length) + "," + l[2]).OrderBy(l => l));
        }

        /// <summary>
        /// The options J6 applies: folder mapping (to a nested folder too), the include list, the
        /// hierarchy switched off (Gmail's folders renamed as Office 365 names them) and the mail
        /// date filter.
        /// </summary>
        [Theory]
        [InlineData(null, "Work>Projects|Sent Mail>Sent", true, null, "INBOX>/alice@example.com/INBOX|[Gmail]/Sent Mail>/alice@example.com/Sent|Work>/alice@example.com/Projects")]
        [InlineData("INBOX|Sent Mail", null, true, null, "INBOX>/alice@example.com/INBOX|[Gmail]/Sent Mail>/alice@example.com/SENT")]
        [InlineData(null, "Work>Projects", false, null, "INBOX>/Inbox|[Gmail]/Sent Mail>/Sent Items|Work>/Projects")]
        [InlineData(null, "Work>Projects/2024", true, null, "INBOX>/alice@example.com/INBOX|[Gmail]/Sent Mail>/alice@example.com/SENT|Work>/alice@example.com/Projects/2024")]
        [InlineData(null, null, true, "2024-01-01", HIERARCHY)]
        public void OptionsShapeWhatLands(string p_strInclude, string p_strMapping, bool p_blHierarchy, string p_strYearFrom, string p_strExpected)
        {
            FilterOptionsCommon l_objOptions = new FilterOptionsCommon { MailSelected = true, isMaintainFolderHierarchy = p_blHierarchy };
            l_objOptions.isIncludeFolderList = p_strInclude != null;
            l_objOptions.IncludeFolderList = p_strInclude == null ? null : p_strInclude.Split('|').ToList();
            l_objOptions.FolderMapping = p_strMapping != null;
            l_objOptions.FolderMappingDict = p_strMapping == null ? null : p_strMapping.Split('|').ToDictionary(f => f.Split('>')[0], f => f.Split('>')[1]);
            DateTime l_dtFrom = p_strYearFrom == null ? DateTime.MinValue : DateTime.Parse(p_strYearFrom, CultureInfo.InvariantCulture);
            DateTime l_dtTo = p_strYearFrom == null ? DateTime.MaxValue : l_dtFrom.AddYears(1).AddTicks(-1);
            l_objOptions.EmailDateFilter = p_strYearFrom != null;
            l_objOptions.EmailFrom = l_dtFrom;
            l_objOptions.EmailTo = l_dtTo;

            Tuple<object[][], List<string>, bool> l_objResult = Migrate(l_objOptions, true, "alice@example.com");

            Assert.Equal(new[] { MessageClass.DownLoadingSuccessfull }, l_objResult.Item2);
            List<string> l_lstExpected = SampleMails(p_strExpected, l_dtFrom, l_dtTo);
            Assert.Equal(l_lstExpected, StoredMails("alice@example.onmicrosoft.com"));
            Assert.Equal(l_lstExpected.Count, Assert.Single(l_objResult.Item1)[2]);
        }

        /// <summary>
        /// A folder the tenant can't make (a file stands in its way): its mails are refused,
        /// listed in the skip report, and the run still completes with the other mails. J8: Save
        /// Report then writes the grid's row into the file picked (in the program's '\' form, as
        /// the screen hands it on) and copies the run's count and skip CSVs beside it.
        /// </summary>
        [Fact]
        public void MailsTheWriterRefusesGoToTheSkipReportThatSaveReportCopies()
        {
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(m_strStore, "alice@example.onmicrosoft.com", "alice@example.com")).FullName, "Work"), "");
            string l_strFolder = Directory.CreateDirectory(Path.Combine(m_strStore, "saved")).FullName;

            Tuple<object[][], List<string>, bool> l_objResult = Migrate((r, end) => { if (end) r.m_objExportReportPresenter.exportToCSV(Path.Combine(l_strFolder, "report.csv").Replace('/', '\\')); },
                new FilterOptionsCommon { MailSelected = true }, true, "alice@example.com");

            Assert.Equal(new[] { MessageClass.DownLoadingSuccessfull }, l_objResult.Item2);
            Assert.Equal(SampleMails(HIERARCHY.Replace("|Work>/alice@example.com/Work", ""), DateTime.MinValue, DateTime.MaxValue), StoredMails("alice@example.onmicrosoft.com"));
            Assert.Equal(new[] { "alice@example.com,Contract draft,Writing failed,", "alice@example.com,Contract signed,Writing failed," }, Report("SkipReport.csv").Skip(1).OrderBy(l => l));
            string[] l_arrReport = File.ReadAllLines(Path.Combine(l_strFolder, "report.csv"));
            Assert.Equal(new[] { "G Suite Id, Office 365 Id, Mails , Calendars, Contacts, Time, Status" }, l_arrReport.Take(1));
            Assert.Equal(2, l_arrReport.Length);
            Assert.Matches(@"^alice@example\.com,alice@example\.onmicrosoft\.com,4,0,0,\d\d:\d\d:\d\d,Completed,$", l_arrReport[1]);
            Assert.Equal(Report("ExportCount.csv"), File.ReadAllLines(Directory.GetFiles(l_strFolder, "alice@example.com_*ExportCount.csv").Single()));
            Assert.Equal(Report("SkipReport.csv"), File.ReadAllLines(Directory.GetFiles(l_strFolder, "alice@example.com_*SkipReport.csv").Single()));
        }

        /// <summary>
        /// J8: a report that can't be written (its folder is gone) is told to the user.
        /// </summary>
        [Fact]
        public void SaveReportTellsTheUserWhenTheReportCantBeWritten()
        {
            using (MessageBoxAnswerer l_objAnswerer = new MessageBoxAnswerer())
            using (ExportReport l_objExportReport = new ExportReport())
            {
                l_objExportReport.m_objExportReportPresenter.exportToCSV(Path.Combine(m_strStore, "gone", "report.csv").Replace('/', '\\'));
                Assert.Contains("report.csv", Assert.Single(l_objAnswerer.Messages));
            }
        }

        /// <summary>
        /// J9: a domain run can't read its users (the service account ships empty); each row
        /// ends showing the failure.
        /// </summary>
        [Fact]
        public void DomainRunEndsWithEachRowShowingTheFailure()
        {
            Tuple<object[][], List<string>, bool> l_objResult = Migrate(new FilterOptionsCommon { MailSelected = true }, true, "alice@example.com", "bob@example.com");

            Assert.Equal(2, l_objResult.Item1.Length);
            foreach (object[] l_arrRow in l_objResult.Item1)
                Assert.Equal(new object[] { 0, "Failed" }, new[] { l_arrRow[2], l_arrRow[7] });
        }

        /// <summary>
        /// J7 and J11: Stop on the report screen, or Pause in alice's Action cell, while her mails
        /// are being written (the first one written holds the writer until the reader is told to
        /// stop, so it can't finish first), then Resume in her Action cell once the reader has
        /// stopped: the run ends Completed and every mail lands once.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void StopOrPauseThenResumeFromTheReportScreenWritesEveryMailOnce(bool p_blPause)
        {
            System.Threading.ManualResetEventSlim l_objWritten = new System.Threading.ManualResetEventSlim(), l_objStopped = new System.Threading.ManualResetEventSlim();
            MethodInfo l_objClick = typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.NonPublic | BindingFlags.Instance);
            int l_iStep = 0;
            Tuple<object[][], List<string>, bool> l_objResult = Migrate((r, end) =>
            {
                if (l_iStep == 0)
                {
                    r.dataGrdVwExportReport.CellValueChanged += (s, e) => { if (e.ColumnIndex == 2) { l_objWritten.Set(); l_objStopped.Wait(TimeSpan.FromSeconds(60)); } };
                    l_iStep = 1;
                }
                else if (l_iStep == 1 && l_objWritten.IsSet)
                {
                    if (p_blPause)
                        l_objClick.Invoke(r.dataGrdVwExportReport, new object[] { new DataGridViewCellEventArgs(8, 0) });
                    else
                        r.BtnCancel.PerformClick();
                    l_iStep = 2;
                }
                else if (l_iStep == 2 && InputDetails.m_objManager.m_bPause)
                {
                    l_objStopped.Set();
                    l_iStep = 3;
                }
                else if (l_iStep == 3 && InputDetails.m_objManager.m_objReaderMAnager.m_iErrorCode == 5)
                {
                    Assert.Equal(new object[] { p_blPause ? "In Progress" : "Stopped", "Resume" }, new[] { r.dataGrdVwExportReport.Rows[0].Cells[7].Value, r.dataGrdVwExportReport.Rows[0].Cells[8].Value });
                    l_objClick.Invoke(r.dataGrdVwExportReport, new object[] { new DataGridViewCellEventArgs(8, 0) });
                    l_iStep = 4;
                }
            }, new FilterOptionsCommon { MailSelected = true }, true, "alice@example.com");

            Assert.Equal(4, l_iStep);
            Assert.Equal(p_blPause ? new[] { MessageClass.DownLoadingSuccessfull } : new[] { MessageClass.ASK_EXPORT_STOP, MessageClass.DownLoadingSuccessfull }, l_objResult.Item2);
            List<string> l_lstExpected = SampleMails(HIERARCHY, DateTime.MinValue, DateTime.MaxValue);
            Assert.Equal(l_lstExpected, StoredMails("alice@example.onmicrosoft.com"));
            Assert.Equal(new object[] { l_lstExpected.Count, "Completed", "Completed" }, new[] { l_objResult.Item1[0][2], l_objResult.Item1[0][7], l_objResult.Item1[0][8] });
        }

        /// <summary>
        /// The items of a kind ("appointment", "contact") in alice's Office 365 mailbox, by folder
        /// and name (Subject, or FileAs for a contact): their stored properties.
        /// </summary>
        Dictionary<string, string> StoredItems(string p_strKind)
        {
            string l_strRoot = Path.Combine(m_strStore, "alice@example.onmicrosoft.com");
            return Directory.GetFiles(l_strRoot, p_strKind + "-*.properties", SearchOption.AllDirectories).ToDictionary(f => Path.GetDirectoryName(f).Substring(l_strRoot.Length).Replace(Path.DirectorySeparatorChar, '/')
                + ": " + File.ReadLines(f).First(l => l.StartsWith("Subject: ") || l.StartsWith("FileAs: ")).Split(new[] { ": " }, 2, StringSplitOptions.None)[1], File.ReadAllText);
        }

        /// <summary>
        /// J10 runs with alice's Google sign-in, as the input screen makes it.
        /// </summary>
        static void SignInAlice()
        {
            using (new MessageBoxAnswerer())
                Assert.True(new GAppsToOffice365.Presenter.InputUserControlPresenter(new InputUserControl()).Authenticate("alice@example.com", "alice-gs-pass"));
        }

        static string LocalTime(string p_strUtc)
        {
            return DateTime.Parse(p_strUtc, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal).ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// J10: Contacts and Calendars ticked (Mails not): each of alice's Google events lands in
        /// its calendar's folder and each contact in the contacts folder, with their fields; the
        /// grid counts them and the ExportCount CSV has their folders; no mail is migrated.
        /// </summary>
        [Fact]
        public void CalendarsAndContactsLandInTheirFoldersWithTheirFields()
        {
            SignInAlice();
            Tuple<object[][], List<string>, bool> l_objResult = Migrate(new FilterOptionsCommon { ContactSelected = true, CalendarSelected = true }, true, "alice@example.com");

            Assert.Equal(new[] { MessageClass.DownLoadingSuccessfull }, l_objResult.Item2);
            Assert.Equal(new object[] { 0, 4, 3, "Completed" }, new[] { l_objResult.Item1[0][2], l_objResult.Item1[0][3], l_objResult.Item1[0][4], l_objResult.Item1[0][7] });
            Assert.Empty(StoredMails("alice@example.onmicrosoft.com"));
            Dictionary<string, string> l_objEvents = StoredItems("appointment"), l_objContacts = StoredItems("contact");
            Assert.Equal(new[] { "/Calendar/Holidays: Labour Day", "/Calendar/Team: Project kick-off", "/Calendar/Team: Quarterly review", "/Calendar/Team: Sprint planning" }, l_objEvents.Keys.OrderBy(k => k));
            Assert.Equal("End: " + LocalTime("2024-03-04 11:00") + "\nExtendedProperty 0x0C1A String: alice@example.com\nIsAllDayEvent: False\nIsReminderSet: False\nLocation: Room 1, first floor\n"
                + "OptionalAttendees: carol@example.org\nRequiredAttendees: bob@example.com\nStart: " + LocalTime("2024-03-04 10:00") + "\nSubject: Sprint planning\nBodyType: Text\n\nPlan the next sprint.\nBring the backlog.",
                l_objEvents["/Calendar/Team: Sprint planning"]);
            Assert.Equal("End: 2024-05-02 00:00:00\nIsAllDayEvent: True\nIsReminderSet: False\nStart: 2024-05-01 00:00:00\nSubject: Labour Day\n", l_objEvents["/Calendar/Holidays: Labour Day"]);
            Assert.Equal(new[] { "/Contact/alice@example.com: Bob Builder", "/Contact/alice@example.com: Dave", "/Contact/alice@example.com: Dr. Carol Ann Jones Jr." }, l_objContacts.Keys.OrderBy(k => k));
            Assert.Equal("Department: Engineering\nEmailAddresses.EmailAddress1: bob@example.com\nEmailAddresses.EmailAddress2: bob.builder@example.org\nFileAs: Bob Builder\nGivenName: Bob\n"
                + "Importance: Normal\nJobTitle: Site engineer\nPhoneNumbers.BusinessPhone: +1 555 0100\nPhoneNumbers.MobilePhone: +1 555 0101\n"
                + "PhysicalAddresses.Business: 1 Main Street, Springfield, IL, 62701, USA\nPhysicalAddresses.Home: \nPhysicalAddresses.Other: \nSurname: Builder\n", l_objContacts["/Contact/alice@example.com: Bob Builder"]);
            Assert.Equal("EmailAddresses.EmailAddress1: carol@example.org\nExtendedProperty 0x3A05 String: Jr.\nExtendedProperty 0x3A45 String: Dr.\nFileAs: Dr. Carol Ann Jones Jr.\nGivenName: Carol\n"
                + "Importance: Normal\nMiddleName: Ann\nPhoneNumbers.HomeFax: +44 20 7946 0001\nPhoneNumbers.HomePhone: +44 20 7946 0000\nPhysicalAddresses.Business: \n"
                + "PhysicalAddresses.Home: 22 Baker Street, London, NW1 6XE, United Kingdom\nPhysicalAddresses.Other: \nSurname: Jones\n", l_objContacts["/Contact/alice@example.com: Dr. Carol Ann Jones Jr."]);
            Assert.Equal(new[] { @"\\Calendar\Holidays", @"\\Calendar\Team", @"\\Contact\alice@example.com" }, Report("ExportCount.csv").Skip(1).Select(l => l.Split(',')[1]).OrderBy(l => l));
        }

        /// <summary>
        /// J10's calendar date filter: only the events within its days land.
        /// </summary>
        [Fact]
        public void TheCalendarDateFilterLeavesOutTheEventsOutsideIt()
        {
            SignInAlice();
            Tuple<object[][], List<string>, bool> l_objResult = Migrate(new FilterOptionsCommon { CalendarSelected = true, CalendarDateFilter = true,
                CalFrom = new DateTime(2024, 1, 1), CalTo = new DateTime(2024, 12, 31) }, true, "alice@example.com");

            Assert.Equal(new[] { MessageClass.DownLoadingSuccessfull }, l_objResult.Item2);
            Assert.Equal(new[] { "/Calendar/Holidays: Labour Day", "/Calendar/Team: Quarterly review", "/Calendar/Team: Sprint planning" }, StoredItems("appointment").Keys.OrderBy(k => k));
            Assert.Equal(3, l_objResult.Item1[0][3]);
        }
    }
}

