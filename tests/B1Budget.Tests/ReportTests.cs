/*
 * Tests the budget report and the database information its report files use to log on. The report
 * test first copies the shipped report files into the runner's folder, sets up a budget and picks
 * it in the report form. After choosing the quarterly type it presses print, and the report opens
 * in a separate Windows Forms viewer. ShownReport polls for that viewer, reads every text in its
 * control tree on the viewer's own thread and closes it. The database test drives the window with
 * Replay scripts and reads the saved login back through the controller.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.View;
using SBO.UI;
using Xunit;

namespace B1Budget.Tests
{
    /// <summary>The budget report and the database information its report files log on with.</summary>
    public class ReportTests : HostTest
    {
        public ReportTests(StartedHost host) : base(host)
        {
        }

        /// <summary>
        /// The report files ship beside the add-on's exe; under the test runner the add-on's folder
        /// (Application.StartupPath) is the runner's, so they are put there as the installation puts them.
        /// </summary>
        private static void InstallReportFiles()
        {
            // Copies every B1Budget_*.rpt file from the module assembly's folder into the startup
            // folder, overwriting copies left by earlier runs.
            var shipped = Path.GetDirectoryName(typeof(Module).Assembly.Location);
            foreach (var file in Directory.GetFiles(shipped, "B1Budget_*.rpt"))
                File.Copy(file, Path.Combine(System.Windows.Forms.Application.StartupPath, Path.GetFileName(file)), true);
        }

        /// <summary>The text the report viewer window shows once it is open (waiting up to ten seconds); the window is then closed.</summary>
        private static string ShownReport()
        {
            // 100 tries 100 ms apart give the viewer about ten seconds to appear.
            for (var i = 0; i < 100; i++)
            {
                var viewer = System.Windows.Forms.Application.OpenForms.OfType<View.CrystalViewer>().FirstOrDefault();
                // Invoke needs the window handle, so a viewer is used only once its handle exists.
                if (viewer != null && viewer.IsHandleCreated)
                {
                    // The texts are read and the viewer closed on the viewer's own thread.
                    return (string)viewer.Invoke(new Func<string>(() =>
                    {
                        var shown = string.Join(Environment.NewLine, Texts(viewer));
                        viewer.Close();
                        return shown;
                    }));
                }
                Thread.Sleep(100);
            }
            // Returns an empty string when no viewer appears, so the Contains asserts fail.
            return string.Empty;
        }

        /// <summary>
        /// Yields a control's text before the texts of its children, depth first; the children are
        /// copied to a list before the walk.
        /// </summary>
        private static IEnumerable<string> Texts(System.Windows.Forms.Control control)
        {
            yield return control.Text;
            foreach (var child in control.Controls.Cast<System.Windows.Forms.Control>().ToList())
            foreach (var text in Texts(child))
                yield return text;
        }

        [Fact]
        public void The_budget_report_opens_in_the_viewer_with_the_chosen_budget()
        {
            InstallReportFiles();
            SetupBudgets("Retail 2026");
            var code = BudgetCode("Retail 2026");

            Menu("BOY_90_BUDGET_REPORT");
            var form = Last(View.BudgetReportForm.FormType);
            form.UserDatasources["BOY_20"].ValueAsString = code;
            // The after pass of the combo selection lets the module react to the budget just
            // chosen.
            Item(form, BoEventTypes.et_COMBO_SELECT, "BOY_10", false);
            form.UserDatasources["BOY_15"].ValueAsInteger = (int)Model.ReportType.Quarterly;
            Press(form, "BOY_14");

            var shown = ShownReport();
            // The viewer shows the quarterly report file and the budget code passed in. The sales
            // employee and project parameters, which the test never sets, show -999.
            Assert.Contains("B1Budget_Q", shown);
            Assert.Contains("Budget = " + code, shown);
            Assert.Contains("SalesEmployee = -999", shown);
            Assert.Contains("Project = -999", shown);
        }

        [Fact]
        public void The_budget_report_needs_a_budget()
        {
            Menu("BOY_90_BUDGET_REPORT");
            Press(Last(View.BudgetReportForm.FormType), "BOY_14");

            // The missing-budget message may come as a message box or as a status-bar text, so
            // both lists are searched.
            Assert.Contains(App.MessageBoxTexts.Concat(App.StatusBarTexts), t => t.Contains("No budget selected"));
        }

        [Fact]
        public void Database_information_is_tested_and_saved_from_its_window()
        {
            Menu("BOY_90_SET_DB");
            var form = "type:" + DatabaseInformationInternalForm.FormType + " ";
            // Turns on the option that shows the login fields, enters the login with a wrong
            // password and presses the test button, which must report a failed connection.
            Replay.Run(App, new[] { "press " + form + "BOY_11", "set " + form + "BOY_3 " + StartedHost.SqlLogin, "set " + form + "BOY_4 wrong", "press " + form + "BOY_7" });
            Assert.Contains(App.MessageBoxTexts, m => m.StartsWith("Could not connect: "));

            Replay.Run(App, new[] { "set " + form + "BOY_4 " + StartedHost.SqlPassword, "press " + form + "BOY_7" });
            Assert.Contains("Connected successfully", App.MessageBoxTexts);
            // The replay does not put the window in update mode, as the client does after a user's
            // edits, so this line sets it before OK saves.
            App.Forms.GetForm(DatabaseInformationInternalForm.FormType, 1).Mode = BoFormMode.fm_UPDATE_MODE;
            Replay.Run(App, new[] { "press " + form + "1" });

            Assert.Contains("Database information saved", App.StatusBarTexts);
            // Reads back what was saved: the same login and password that made the connection
            // work.
            Assert.Equal(StartedHost.SqlLogin, DatabaseInformationController.GetDatabaseInformation().DatabaseUsername);
            Assert.Equal(StartedHost.SqlPassword, DatabaseInformationController.GetDatabaseInformation().DatabasePassword);
        }
    }
}
