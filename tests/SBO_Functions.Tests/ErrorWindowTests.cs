/*
 * Tests how errors are reported: Addon.ShowError with and without a running client, the SQL error
 * window and the report error window. The assertions read what the host recorded (message boxes,
 * closed forms), the entries of Log.DefaultLog and report files left in the temp folder. The
 * StartedHost is shared by the whole "host" collection. For that reason each test begins with an
 * empty list of message box texts.
 */
using System;
using System.IO;
using System.Linq;
using SBO.DI;
using SBO.Logging;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using Xunit;

namespace SBO.Tests
{
    /// <summary>The error windows: errors the parts report (Addon.ShowError), failed SQL, failed reports; the event log.</summary>
    [Collection("host")]
    public class ErrorWindowTests
    {
        private readonly StartedHost _host;

        public ErrorWindowTests(StartedHost host)
        {
            _host = host;
            _host.App.MessageBoxTexts.Clear();
        }

        /// <summary>
        /// The exception is thrown and caught so that it carries a stack trace. The first test
        /// relies on that trace naming this method.
        /// </summary>
        private static Exception Thrown(string message)
        {
            try
            {
                throw new InvalidOperationException(message);
            }
            catch (Exception ex)
            {
                return ex;
            }
        }

        private static LogEntry[] LoggedErrors()
        {
            // The filter turns off information, warning and unknown entries, so only entries of
            // the other types, such as errors, are returned.
            return Logged(new LogFilter { IncludeEventTypeInformation = false, IncludeEventTypeWarning = false, IncludeEventTypeUnknown = false });
        }

        internal static LogEntry[] Logged(LogFilter filter)
        {
            var entries = Log.DefaultLog.GetEntries(filter);
            // The entries are copied by index into an array so that LINQ assertions can search
            // them.
            return Enumerable.Range(0, entries.Count).Select(i => entries[i]).ToArray();
        }

        [Fact]
        public void WhileTheClientRunsAnErrorIsOfferedAndShownInFullInTheErrorWindow()
        {
            var error = Thrown("Stock could not be booked");
            string details = null;
            var reportsBefore = FeedbackReports();
            // The error window is a modal dialog: read it and press Close once it shows.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            // ShowError blocks while its modal window is open. This tick runs on the UI thread
            // every 100 ms until the window exists. The timer is stopped before the window is
            // handled, so a later tick cannot act on it twice.
            timer.Tick += (s, e) =>
            {
                var window = System.Windows.Forms.Application.OpenForms.OfType<ErrorForm>().FirstOrDefault();
                if (window == null) return;
                timer.Stop();
                // Single throws unless the window holds exactly one TextBox directly. The text is
                // kept for the assertions after the dialog closes.
                details = window.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text;
                window.Controls.OfType<System.Windows.Forms.FlowLayoutPanel>().Single().Controls.OfType<System.Windows.Forms.Button>().Single(b => b.Text == "Close").PerformClick();
            };
            timer.Start();
            // The client is marked as running so that ShowError shows its box and window. The
            // finally block stops it again, so tests such as the one without a client see none.
            SAPbouiCOM.ClientProcess.Start();
            try
            {
                Addon.ShowError(error, ErrorSource.EventItem);
            }
            finally
            {
                timer.Dispose();
                SAPbouiCOM.ClientProcess.Stop();
            }

            // The box text is UnexpectedError formatted with "Test add-on", the name given to
            // Addon.Start by the host.
            Assert.Contains(string.Format(SboTranslation.UnexpectedError, "Test add-on"), _host.App.MessageBoxTexts);
            Assert.StartsWith("System.InvalidOperationException: Stock could not be booked", details);
            Assert.Contains(nameof(Thrown), details);
            Assert.Contains(LoggedErrors(), l => l.Message.Contains("Stock could not be booked"));
            // The error report is written for the feedback program, whose start fails (it is not shipped) without stopping the display.
            var reports = FeedbackReports().Except(reportsBefore).ToArray();
            Assert.NotEmpty(reports);
            foreach (var report in reports) File.Delete(report);
        }

        /// <summary>Files handed to SendFeedback.exe: one line of the encrypted report in hexadecimal.</summary>
        private static string[] FeedbackReports()
        {
            // A file counts as a report only if its trimmed text is non-empty, has a length that
            // is a multiple of 16 and contains only hex digits. A 32-character hex line passes and
            // a 30-character one does not. Files that cannot be read are skipped through the
            // catch.
            return Directory.GetFiles(Path.GetTempPath(), "tmp*.tmp")
                .Where(f => { try { var t = File.ReadAllText(f).Trim(); return t.Length > 0 && t.Length % 16 == 0 && t.All(Uri.IsHexDigit); } catch { return false; } })
                .ToArray();
        }

        [Fact]
        public void WithoutARunningClientAnErrorIsOnlyWrittenToTheEventLog()
        {
            // ClientProcess is not started here, so no box may appear, yet the error must still
            // reach the event log.
            Addon.ShowError(Thrown("Nobody to show this to"), ErrorSource.EventMenu);

            Assert.Empty(_host.App.MessageBoxTexts);
            Assert.Contains(LoggedErrors(), l => l.Message.StartsWith("System.InvalidOperationException: Nobody to show this to"));
        }

        [Fact]
        public void FailedSqlIsShownWithItsErrorAndLoggedUntilClosed()
        {
            const string sql = "SELECT U_BOY_NOSUCH FROM [@BOY_SBO_PARTNER]";
            SqlErrorException error = null;
            try
            {
                // The query is expected to throw. The catch then wraps the failure in the way the
                // parts do.
                B1Recordset.DoQuery(sql);
            }
            catch (Exception ex)
            {
                // As the parts report a statement that failed.
                error = new SqlErrorException(SboTranslation.ErrorExecutingSql, sql, ex);
            }

            SqlErrorForm.OpenForm(error);

            var form = _host.App.Forms.GetForm(SqlErrorForm.FormType, 1);
            // User data source BOY_4 holds the failed statement and BOY_7 holds the message of the
            // inner exception.
            Assert.Equal(sql, form.DataSources.UserDataSources.Item("BOY_4").Value);
            Assert.Equal(error.InnerException.Message, form.DataSources.UserDataSources.Item("BOY_7").Value);
            // A failed statement is logged as a warning whose text starts with "SQL Failed: "
            // followed by the SQL.
            Assert.Contains(Logged(new LogFilter()), l => l.Type == LogEntryType.Warning && l.Message.StartsWith("SQL Failed: " + sql));
            // Pressing BOY_5 must close the window, which the closed-forms list confirms.
            SAPbouiCOM.Replay.Run(_host.App, new[] { "press " + form.UniqueID + " BOY_5" });
            Assert.Contains(form.UniqueID, _host.App.ClosedForms);
        }

        [Fact]
        public void AReportThatCouldNotBeShownNamesTheFileAndTheRuntimeItNeeds()
        {
            const string report = "Reports/Missing.rpt";
            Exception error = null;
            try
            {
                // The file does not exist, so reading it throws and supplies a real exception for
                // the window.
                File.ReadAllBytes(report);
            }
            catch (Exception ex)
            {
                error = ex;
            }

            // As the assertions show, the first AdditionalInformation argument appears after
            // "Requires:" and the second after "Used by:", together with the report path and the
            // exception message.
            CrystalErrorForm.OpenForm(error, report, new AdditionalInformation("Report runtime 13", "Universal Function"));

            var form = _host.App.Forms.GetForm(CrystalErrorForm.FormType, 1);
            var text = form.DataSources.UserDataSources.Item("BOY_4").Value;
            Assert.Contains("Report: " + report, text);
            Assert.Contains("Used by: Universal Function", text);
            Assert.Contains("Requires: Report runtime 13", text);
            Assert.Contains(error.Message, text);
            // Pressing BOY_2 closes the report error window.
            SAPbouiCOM.Replay.Run(_host.App, new[] { "press " + form.UniqueID + " BOY_2" });
            Assert.Contains(form.UniqueID, _host.App.ClosedForms);
        }
    }
}
