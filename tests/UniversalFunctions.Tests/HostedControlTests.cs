/*
 * Tests universal functions whose result is a Windows Forms control hosted inside a client form's
 * window. Each test stores a function configuration, opens client form "139" with a key value and
 * activates the function. It then finds the resulting form by its form type and reads the texts
 * its window tree shows. Shown and Texts poll that tree until the expected text appears.
 * EndHostedWindows ends the thread that runs a hosted window's own message loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SBO.UI;
using UniversalFunctions.Model;
using Xunit;

namespace UniversalFunctions.Tests
{
    /// <summary>Functions that show a Windows Forms control hosted in the window of a client form.</summary>
    [Collection("host")]
    public class HostedControlTests : HostTest
    {
        public HostedControlTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void CrystalReport_opened_in_the_viewer_shows_the_report_with_its_parameter_values()
        {
            var report = Path.Combine(StartedHost.NewFolder(), "Customer.rpt");
            File.WriteAllText(report, "<Report Title=\"Customer\"><Parameter Name=\"Customer\" Type=\"StringParameter\" /></Report>");
            var uf = NewFunction("UF_CROPEN", UniversalFunctionTypes.CrystalReport);
            uf.CrystalReport.File = report;
            uf.CrystalReport.ActionOpenReport = true;
            uf.CrystalReport.ReportViewerType = UniversalFunctions.Functions.CrystalReport.Model.ReportViewerType.InternalViewer;
            uf.CrystalReport.DataSource = UniversalFunctions.Functions.CrystalReport.Model.CrystalReportDatabaseSource.AsInReport;
            uf.CrystalReport.BlockEvent = false;
            uf.CrystalReport.Parameters.Add(new ConfigurationCrystalReportParameter("Customer", "$[$4.0.0]", ""));
            Store(uf);

            Activate(OpenForm("139", "C20000"), "UF_CROPEN");

            var viewer = Host.App.Forms.GetForm(UniversalFunctions.Functions.CrystalReport.View.CrystalViewerInternal.FormType, 1);
            // The text is read before the hosted thread is ended, and the assertion comes after,
            // so the thread is ended even when the check fails.
            var shown = Shown(viewer, "Customer = C20000");
            EndHostedWindows(viewer);
            Assert.Contains("Customer = C20000", shown);
        }

        [Fact]
        public void Dashboard_shown_opens_the_viewer_with_the_dashboard_and_its_parameter_values()
        {
            new Shared.Control.DashboardDatabaseController().AddOrUpdate(
                new Shared.Model.DatabaseDashboard("UFSHOW", true, "Orders", "", "", Shared.Model.UserSetting.Include, ""), SBO.DataAccess.UserTableAddOption.Replace);
            new Shared.Control.ExtendedDataStore().AddOrUpdateData("UFSHOW", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(
                "<Dashboard><Title Text=\"Open orders\" /><Parameters><Parameter Name=\"Customer\" Type=\"System.String\" Value=\"\" Visible=\"true\" /></Parameters></Dashboard>")));
            var uf = NewFunction("UF_DBSHOW", UniversalFunctionTypes.Dashboard);
            uf.Dashboard.DashboardCode = "UFSHOW";
            uf.Dashboard.FormTitle = "Orders";
            uf.Dashboard.FormWidth = 700;
            uf.Dashboard.FormHeight = 500;
            uf.Dashboard.ShowDashboard = true;
            uf.Dashboard.Parameters.Add(new ConfigurationDashboardParameter("Customer", "C20000", ""));
            Store(uf);

            Activate(OpenForm("139", "C20000"), "UF_DBSHOW");

            var form = Host.App.Forms.GetForm(UniversalFunctions.Functions.Dashboard.View.DashboardViewForm.FormType, 1);
            // The window caption is expected to be the configured FormTitle.
            Assert.Equal("Orders", form.Window.Text);
            var shown = Shown(form, "Customer = C20000");
            Assert.Contains("Open orders", shown);
            Assert.Contains("Customer = C20000", shown);
        }

        [Fact]
        public void SqlReport_as_chart_shows_the_rows_of_the_query_in_the_chart_form()
        {
            var uf = NewFunction("UF_CHART", UniversalFunctionTypes.SqlReport);
            // A two-row query with no table. Each row should appear as its cells joined by a
            // space, e.g. "C20000 1250".
            uf.SqlReport.Sql = "SELECT 'C20000' AS CardCode, 1250 AS Balance UNION ALL SELECT 'C30000', 400";
            uf.SqlReport.FormTitle = "Balances";
            uf.SqlReport.SqlReportViewTypeSelection = UniversalFunctions.Functions.SqlReport.Model.SqlReportViewType.Chart;
            Store(uf);

            Activate(OpenForm("139", ""), "UF_CHART");

            var chart = Host.App.Forms.GetForm(UniversalFunctions.Functions.SqlReport.View.SqlReportChartForm.FormType, 1);
            Assert.Equal("Balances", chart.Title);
            // Waits for the second row's key before both rows are checked.
            var shown = Shown(chart, "C30000");
            Assert.Contains("C20000 1250", shown);
            Assert.Contains("C30000 400", shown);
        }

        /// <summary>
        /// Ends the thread of the form's hosted window (a window with a message loop of its own) once the test has
        /// read it: Mono's X11 driver lets the hoster thread wait for its own graphics events only while no other
        /// thread reads the display's events, and it quits a loop without a main window by posting to another
        /// thread's window, so the loop's thread is ended instead.
        /// </summary>
        private static void EndHostedWindows(SAPbouiCOM.Form form)
        {
            SBO.QuariFen.View.DotNetForm hosted = null;
            // Polls up to 100 times with 100 ms between tries (about ten seconds), because the
            // hosted form can register after Activate returns.
            for (var i = 0; i < 100 && hosted == null; i++)
            {
                if (i > 0) Thread.Sleep(100);
                hosted = SBO.QuariFen.View.DotNetForm.GetFormsByUniqueId(form.UniqueID);
            }

            Thread loop = null;
            // Invoke runs the delegate on the thread that owns the hosted window, which captures
            // the thread running its loop. If no hosted form was found, nothing is aborted.
            hosted?.Invoke(new MethodInvoker(() => loop = Thread.CurrentThread));
            loop?.Abort();
            // Join is bounded to five seconds so a loop that does not end cannot hang the test
            // run.
            loop?.Join(5000);
        }

        /// <summary>
        /// What the client form's window shows once its hosted control has loaded (waiting up to ten
        /// seconds for the expected text): each control's text, a grid's rows one per line.
        /// </summary>
        private static string Shown(SAPbouiCOM.Form form, string expected)
        {
            var shown = string.Empty;
            // Stops as soon as the expected text is present, or after 100 reads. The last read is
            // returned even without the text, so the caller's assertion reports what was shown.
            for (var i = 0; i < 100 && !shown.Contains(expected); i++)
            {
                if (i > 0) Thread.Sleep(100);
                // The whole window tree is read again on each try, since the hosted control fills
                // in asynchronously.
                shown = string.Join(Environment.NewLine, Texts(form.Window));
            }

            return shown;
        }

        private static IEnumerable<string> Texts(System.Windows.Forms.Control control)
        {
            // Depth-first walk: a control's own text comes before its grid rows and its children's
            // texts.
            yield return control.Text;
            if (control is DataGridView grid)
            {
                // One line per grid row, made of each cell's FormattedValue joined by a space; a
                // null value becomes an empty string.
                foreach (DataGridViewRow row in grid.Rows)
                    yield return string.Join(" ", row.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.FormattedValue)));
            }

            // The children are copied to a list first, so the walk does not enumerate the live
            // collection while the hosted control may be changing it.
            foreach (var child in control.Controls.Cast<System.Windows.Forms.Control>().ToList())
            foreach (var text in Texts(child))
                yield return text;
        }
    }
}
