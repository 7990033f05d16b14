/*
 * Drives the module's windows through the shared host as a user would. Do sends scripted steps:
 * menu, set, choose, press and answer. Newest gives the unique id of the latest form of a type
 * followed by a space, so an item id can be appended directly. Each test first stores what it
 * needs with helpers such as NewFunction, Store, StoreBatchExporter and StoreBatch, using codes
 * that differ from test to test. It then checks the stored configuration, the client's message box
 * and status bar texts, or the files written to a folder.
 */
using System.Linq;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using Xunit;

namespace UniversalFunctions.Tests
{
    /// <summary>The module's windows driven as the user does: values typed, buttons pressed, menus chosen.</summary>
    [Collection("host")]
    public class WindowTests : HostTest
    {
        /// <summary>
        /// Receives the host shared by every test class in the host collection and hands it to the
        /// base class.
        /// </summary>
        public WindowTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void A_function_is_saved_changed_and_removed_through_the_configuration_window()
        {
            // The configuration window is opened from the module's menu and then put into the
            // state where a new function can be typed in.
            Do("menu BOY_41_FUNCTIONS", "menu 1282");
            var form = Newest(View.ConfigurationForm.FormType);
            // BOY_5 takes the code, BOY_6 the name and BOY_8 the type. The next test leaves out
            // BOY_6 and is refused for a missing name.
            Do("set " + form + "BOY_5 UF_WIN", "set " + form + "BOY_6 Greeting", "set " + form + "BOY_8 00000002");
            // Choosing the type shows the pane of its settings.
            Assert.Equal(UniversalFunctionTypes.Message, App.Forms.Item(form.Trim()).PaneLevel);
            // BOY_12 belongs to the message pane shown for this type, and pressing item 1 saves
            // the new function.
            Do("set " + form + "BOY_12 Hello", "press " + form + "1");

            // The function is run against a freshly opened client window. The text typed in BOY_12
            // must reach the message box, which proves the save reached the stored configuration.
            Assert.False(Activate(OpenForm("139", "C20000"), "UF_WIN"));
            Assert.Contains("Hello", App.MessageBoxTexts);

            // This time the window is opened in code for the existing function rather than from
            // the menu. The last configuration form is taken as the one just opened.
            using (Relay()) View.ConfigurationForm.OpenForm("UF_WIN");
            var window = App.Forms.Item(B1Form.GetFormsOfType(View.ConfigurationForm.FormType).Last().UniqueID);
            // Rebuilt with the trailing space that the item addresses passed to Do need.
            form = window.UniqueID + " ";
            Do("set " + form + "BOY_12 Changed", "press " + form + "1");
            // MessageBoxTexts is not cleared between the two runs, so the check finds Changed
            // added beside the earlier Hello.
            Activate(OpenForm("139", "C20000"), "UF_WIN");
            Assert.Contains("Changed", App.MessageBoxTexts);

            // Select makes the edit window the one the menu acts on. The answer step comes before
            // the menu choice, so the question raised by removal already has its reply.
            window.Select();
            Do("answer 1", "menu 1283");
            // Removal is checked against the table itself rather than through the controller's
            // view of it.
            Assert.Equal(0, SAPbobsCOM.StandInDatabase.Query("SELECT COUNT(*) FROM [@BOY_41_FUNCTIONS] WHERE Code = 'UF_WIN'").Rows[0][0]);
            // Cleared so the last check only sees what the run of the removed function reports.
            App.MessageBoxTexts.Clear();
            // The module must report that UF_WIN was either not found or had an unknown function
            // type.
            Activate(OpenForm("139", ""), "UF_WIN");
            Assert.Contains(App.MessageBoxTexts, t => t.Contains("UF_WIN") && t.Contains(Text("WasEitherNotFoundOrHadAUnknownFunctionType")));
        }

        [Fact]
        public void The_configuration_window_keeps_a_function_without_a_name_from_being_saved()
        {
            Do("menu BOY_41_FUNCTIONS", "menu 1282");
            var form = Newest(View.ConfigurationForm.FormType);
            // No name is typed before saving, so the save must be refused and nothing stored under
            // UF_NONAME.
            Do("set " + form + "BOY_5 UF_NONAME", "set " + form + "BOY_8 00000002", "press " + form + "1");

            Assert.Contains(Text("CodeNameAndTypeAllNeedToBeFilled"), App.StatusBarTexts);
            Assert.Null(ConfigurationController.GetConfiguration("UF_NONAME"));
        }
    

        [Fact]
        public void A_batch_is_saved_through_the_batch_configuration_window()
        {
            // Stores a file exporter function under this code, for the batch to refer to.
            StoreBatchExporter("UF_FEBW");
            Do("menu BOY_41_UFBATCH", "menu 1282");
            var form = Newest(View.BatchConfigurationForm.FormType);
            // choose fills BOY_E6 as a pick from a list would, and BOY_E4 holds the batch SQL that
            // is read back below.
            Do("set " + form + "BOY_E1 B_WIN", "set " + form + "BOY_E2 Nightly export", "choose " + form + "BOY_E6 UF_FEBW",
                "set " + form + "BOY_E4 SELECT 7", "press " + form + "1");

            // The batch is read back by the code typed in BOY_E1.
            var batch = UniversalFunctionBatchController.GetConfiguration("B_WIN");
            Assert.Equal("UF_FEBW", batch.UniversalFunction);
            Assert.Equal("SELECT 7", batch.Sql);
            // A new batch comes out active without the user ticking anything.
            Assert.True(batch.Active);
        }

        [Fact]
        public void A_file_exporter_batch_without_sql_is_not_saved()
        {
            // The batch here names a file exporter function, and BOY_E4 is never set before
            // saving.
            StoreBatchExporter("UF_FEBN");
            Do("menu BOY_41_UFBATCH", "menu 1282");
            var form = Newest(View.BatchConfigurationForm.FormType);
            Do("set " + form + "BOY_E1 B_NOSQL", "set " + form + "BOY_E2 No query", "choose " + form + "BOY_E6 UF_FEBN", "press " + form + "1");

            // The expected status bar text is built from two translations joined by a colon and a
            // space.
            Assert.Contains(Text("Missing") + ": " + Text("SQL"), App.StatusBarTexts);
            Assert.Null(UniversalFunctionBatchController.GetConfiguration("B_NOSQL"));
        }

        [Fact]
        public void The_batch_runner_exports_the_documents_kept_selected_and_shows_the_result()
        {
            // StoreBatchExporter returns the folder its function writes to. The batch SQL yields
            // two rows, so two documents are offered for selection.
            var folder = StoreBatchExporter("UF_FEBR");
            StoreBatch("B_RUN", "UF_FEBR", "SELECT 1 UNION ALL SELECT 2");

            Do("menu BOY_41_UFBRUNNER");
            var runner = Newest(View.BatchRunForm.FormType);
            // BOY_CB1 picks the batch and BOY_B1 starts it, which first opens the selection window
            // with one row per row of the batch SQL.
            Do("set " + runner + "BOY_CB1 B_RUN", "press " + runner + "BOY_B1");
            var selection = B1Form.GetFormsOfType(View.BatchRunSelectionForm.FormType).Last();
            // Two rows, one for each SELECT joined by UNION ALL.
            Assert.Equal(2, selection.DataTables["BOY_D1"].Rows.Count);
            // The user unticks the second document.
            selection.DataTables["BOY_D1"].SetValue("BOY_1", 1, "N");
            // Only ticked rows go on to the run. The result window opens first and is filled while
            // the run goes on, hence the wait below.
            Do("press " + selection.UniqueID + " BOY_B1");

            var result = WaitForForm(View.BatchRunnerResultForm.FormType);
            // The run fills the window after opening it.
            WaitUntil(() => result.StaticTexts["BOY_1"].Caption != Text("Result") && !App.Forms.Item(result.UniqueID).Frozen);
            // BOY_5 has one row for the single ticked document, and BOY_2 stays empty.
            Assert.Equal(1, result.DataTables["BOY_5"].Rows.Count);
            Assert.Equal(0, result.DataTables["BOY_2"].Rows.Count);
            // The file of the first document holds Doc1. No file exists for the second one, which
            // was unticked.
            Assert.Equal("Doc1", System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "doc-1.txt")));
            Assert.False(System.IO.File.Exists(System.IO.Path.Combine(folder, "doc-2.txt")));
        }

        [Fact]
        public void The_batch_runner_asks_for_a_configuration_before_it_runs()
        {
            Do("menu BOY_41_UFBRUNNER");
            // Run is pressed with BOY_CB1 left empty.
            Do("press " + Newest(View.BatchRunForm.FormType) + "BOY_B1");

            Assert.Contains(Text("PleaseSelectAConfigurationToRun"), App.StatusBarTexts);
        }
    

        [Fact]
        public void A_schedule_saved_in_the_schedule_window_keeps_its_batch_and_recurrence()
        {
            StoreBatchExporter("UF_FESCH");
            StoreBatch("B_SCH", "UF_FESCH", "SELECT 1");

            // SaveSchedule fills the schedule window for the batch and returns the id the schedule
            // was saved under, or null when saving is refused (as the next test shows).
            var id = SaveSchedule("Nightly export", "B_SCH");

            // The stored schedule is found by that id and must name the batch and be of the batch
            // type.
            var schedule = UniversalFunctionScheduleController.GetFromDatabase().Single(s => s.ConfigurationId == id);
            Assert.Equal("B_SCH", schedule.BatchConfiguration);
            Assert.Equal(ScheduleTypes.Batch, schedule.UniversalFunctionScheduleType);
            // The recurrence is kept by the shared recurring schedule controller under the same
            // id. It must point at the server path the schedule window sets, repeat daily from two
            // in the morning today, and keep the error email SaveSchedule fills by default.
            var recurring = new Shared.Control.RecurringScheduleController().Get(id);
            Assert.Equal(View.ScheduleForm.UffeServerPath, recurring.ComponentRelativePath);
            Assert.Equal(Shared.Model.RecuringTypeEnum.Daily, recurring.RecuringType);
            Assert.Equal(System.DateTime.Today.AddHours(2), recurring.StartDate);
            Assert.Equal("errors@example.com", recurring.ErrorEmail);
        }

        [Fact]
        public void A_schedule_without_an_error_email_is_not_saved()
        {
            StoreBatchExporter("UF_FENOM");
            StoreBatch("B_NOMAIL", "UF_FENOM", "SELECT 1");

            // An empty error email makes the save refuse, so SaveSchedule returns null.
            Assert.Null(SaveSchedule("No email", "B_NOMAIL", errorEmail: ""));

            Assert.Contains(Text("PleaseProvideAnErrorEmail"), App.StatusBarTexts);
        }
    

        [Fact]
        public void Batches_exported_from_the_batch_window_are_imported_back()
        {
            StoreBatchExporter("UF_FEBIE");
            StoreBatch("B_IE", "UF_FEBIE", "SELECT 3");
            // A new, empty folder, so the single xml file counted later can only be the export.
            var folder = StartedHost.NewFolder();

            // Export: in add mode the batch window goes straight to the export window, which asks for a folder.
            Do("menu BOY_41_UFBATCH", "menu 1282");
            // The folder answer is prepared before the press that opens the dialog.
            AnswerFolderDialog(folder);
            Do("press " + Newest(View.BatchConfigurationForm.FormType) + "BOY_B3");
            var export = B1Form.GetFormsOfType(View.UfBatchImportExportForm.FormType).Last();
            // BOY_B2 fills the list. The row of B_IE is found by its code in BOY_DT1b and ticked
            // in BOY_DT1a, since other stored batches may be listed too.
            Do("press " + export.UniqueID + " BOY_B2");
            var rows = export.DataTables["BOY_DT1"];
            rows.SetValue("BOY_DT1a", Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("BOY_DT1b", i) == "B_IE"), "Y");
            // The answer step replies to the question raised by BOY_B4, which then writes the
            // file.
            Do("answer 1", "press " + export.UniqueID + " BOY_B4");
            Assert.Single(System.IO.Directory.GetFiles(folder, "*.xml"));

            // The batch is removed straight through the user object, and the controller is
            // refreshed, so only the import can bring it back.
            var stored = new SBO.DI.B1UserObjectMasterData("BOY_41_UFBATCH");
            stored.GetByKey("B_IE");
            stored.Remove();
            UniversalFunctionBatchController.Refresh();
            Assert.Null(UniversalFunctionBatchController.GetConfiguration("B_IE"));

            // Import of several: the import window lists the batch files of the folder chosen.
            AnswerFolderDialog(folder);
            // The answer step with 2 picks the second choice of the question that BOY_B4 asks.
            Do("answer 2", "press " + Newest(View.BatchConfigurationForm.FormType) + "BOY_B4");
            var import = B1Form.GetFormsOfType(View.UfBatchImportExportForm.FormType).Last();
            // The import in the listing window is started by BOY_B3 and confirmed. The controller
            // is refreshed before reading, as after the removal above.
            Do("answer 1", "press " + import.UniqueID + " BOY_B3");

            UniversalFunctionBatchController.Refresh();
            // The SQL stored at the start comes back with the imported batch.
            Assert.Equal("SELECT 3", UniversalFunctionBatchController.GetConfiguration("B_IE").Sql);
        }

        [Fact]
        public void The_batch_export_window_asks_for_a_ticked_batch()
        {
            var folder = StartedHost.NewFolder();
            Do("menu BOY_41_UFBATCH", "menu 1282");
            AnswerFolderDialog(folder);
            // The export window is opened from the batch window in add mode, as in the test above.
            Do("press " + Newest(View.BatchConfigurationForm.FormType) + "BOY_B3");
            var export = Newest(View.UfBatchImportExportForm.FormType);

            // The list is filled but nothing is ticked before export is pressed, so the folder
            // must stay empty.
            Do("press " + export + "BOY_B2", "press " + export + "BOY_B4");

            Assert.Contains(Text("NoConfigurationsSelected"), App.StatusBarTexts);
            Assert.Empty(System.IO.Directory.GetFiles(folder));
        }
    

        [Fact]
        public void An_unknown_function_typed_in_a_line_loop_field_is_picked_from_the_function_list()
        {
            // The target must exist, so the list has a match for the partial code typed below.
            var target = NewFunction("UF_CFLTARGET", UniversalFunctionTypes.Message);
            target.Message = new ConfigurationMessage("Row", "SS", false);
            Store(target);
            Do("menu BOY_41_FUNCTIONS", "menu 1282");
            var form = Newest(View.ConfigurationForm.FormType);
            // Part of a code typed in BOY_110 under this type is not taken as it stands. It opens
            // the module's own choose-from-list, filtered on that text.
            Do("set " + form + "BOY_8 00000009", "set " + form + "BOY_110 CFLTARG");

            var list = B1Form.GetFormsOfType(View.CustomUfChooseFromListForm.FormType).Last();
            // Only UF_CFLTARGET matches the partial text, so the list has one row.
            Assert.Equal(1, list.DataTables["BOY_4"].Rows.Count);
            // BOY_5 takes the single row, and the full code is written back into BOY_110.
            Do("press " + list.UniqueID + " BOY_5");

            Assert.Equal("UF_CFLTARGET", B1Form.GetForm(form.Trim()).EditTexts["BOY_110"].ValueAsString);
        }
    

        [Fact]
        public void A_macro_command_built_in_the_macro_wizard_is_saved_with_the_function_and_run()
        {
            Do("menu BOY_41_FUNCTIONS", "menu 1282");
            var form = Newest(View.ConfigurationForm.FormType);
            // BOY_143 takes the command syntax as its integer value, and BOY_146 opens the macro
            // wizard for it.
            Do("set " + form + "BOY_5 UF_MACWIZ", "set " + form + "BOY_6 Wizard macro", "set " + form + "BOY_8 00000006",
                "set " + form + "BOY_143 " + (int)Functions.Macro.Model.MacroCommandSyntax.StatusBar, "press " + form + "BOY_146");
            var wizard = Newest(Functions.Macro.View.MacroWizardForm.FormType);
            // BOY_38 and BOY_39 become the two arguments, which the wizard joins with a bar in the
            // command it writes.
            Do("set " + wizard + "BOY_38 Built by the wizard", "set " + wizard + "BOY_39 S", "press " + wizard + "BOY_1");

            // The wizard's command only reaches storage when the configuration window itself is
            // saved.
            Do("press " + form + "1");

            // Trim drops the whitespace around the command as it is stored.
            Assert.Equal("StatusBar(Built by the wizard|S);", ConfigurationController.GetConfiguration("UF_MACWIZ").Macro.Macro.Trim());
            Activate(OpenForm("139", ""), "UF_MACWIZ");
            Assert.Contains("Built by the wizard", App.StatusBarTexts);
        }
    

        [Fact]
        public void A_macro_in_debug_mode_is_stepped_through_in_the_debugger_showing_its_stores()
        {
            var uf = NewFunction("UF_MACDBG", UniversalFunctionTypes.Macro);
            // Lines are separated by carriage returns. The store must hold 5 for the IF branch to
            // run its Set, which the last assertion checks as five.
            uf.Macro.Macro = "@STORE1 = 2 + 3;\rIF (@STORE1 = 5)\rBEGIN\rSet($[$4.0.0]|five);\rEND";
            uf.Macro.Debug = true;
            Store(uf);
            var form = OpenForm("139", "C20000");
            var stores = new System.Collections.Generic.List<string>();
            // Stays null until the debugger's log shows completion, which also ends the polling
            // loop.
            string log = null;

            // The user steps with "Next line" until the macro has completed, then closes the debugger.
            System.Exception failed = null;
            // The stepping runs on a second thread because this thread is inside Activate while
            // the macro is being debugged. IsBackground keeps that thread from holding the process
            // open.
            var user = new System.Threading.Thread(() =>
            {
                Functions.Macro.Scripter.View.DebuggerForm debugger = null;
                try
                {
                    debugger = WaitForWindow<Functions.Macro.Scripter.View.DebuggerForm>();
                    // Polls every 50 ms for up to 200 rounds, about ten seconds, and stops as soon
                    // as the log is captured.
                    for (var i = 0; i < 200 && log == null; i++)
                    {
                        System.Threading.Thread.Sleep(50);
                        // OnWindow runs the check on the debugger's own thread, where its controls
                        // may be read.
                        OnWindow(debugger, () =>
                        {
                            var text = debugger.Controls.Find("LogWindow", true).Single().Text;
                            if (text.Contains("Macro completed")) log = text;
                            else if (debugger.Pause)
                            {
                                // The variables text is recorded at each pause for the check on
                                // the stores afterwards. BeginInvoke lets OnWindow return while
                                // the click is still waiting.
                                stores.Add(debugger.Controls.Find("VariablesView", true).Single().Text);
                                // The button waits in the window's loop until the macro pauses again or ends.
                                debugger.BeginInvoke(new System.Windows.Forms.MethodInvoker(debugger.Controls.OfType<System.Windows.Forms.ToolStrip>().Single().Items["BtnContinue"].PerformClick));
                            }
                        });
                    }
                }
                catch (System.Exception e)
                {
                    // Kept and checked on the test's thread after Join.
                    failed = e;
                }

                // Closed in every case once found, whether the loop finished or failed.
                if (debugger != null) OnWindow(debugger, debugger.Close);
            }) { IsBackground = true };
            user.Start();

            Activate(form, "UF_MACDBG");
            // Waits for the stepping thread before any assertion reads what it gathered.
            user.Join();

            Assert.Null(failed);
            Assert.NotNull(log);
            // At least one recorded pause must show the store holding 5.
            Assert.Contains(stores, v => v.Contains("@STORE1 = 5"));
            Assert.Equal("five", form.UserDatasources["U1"].ValueAsString);
        }
    

        [Fact]
        public void A_sql_report_with_variables_asks_for_them_and_shows_the_rows_for_the_values_entered()
        {
            var uf = NewFunction("UF_SQLVAR", UniversalFunctionTypes.SqlReport);
            uf.SqlReport.Sql = "SELECT [%0] AS Customer";
            // %0 is declared in SqlVars, so running the report first opens the variables window to
            // ask for it.
            uf.SqlReport.SqlVars = "%0[STRING|Customer]";
            Store(uf);

            Activate(OpenForm("139", ""), "UF_SQLVAR");
            var variables = Newest(Functions.SqlReport.View.SqlReportVarsForm.FormType);
            // The value typed in BOY_18 takes the place of [%0], so the report's single column
            // shows it.
            Do("set " + variables + "BOY_18 C20000", "press " + variables + "BOY_1");

            // The report window is found by its form type string.
            var report = B1Form.GetFormsOfType("BOY_41_SQLREPORT").Last();
            // Row 0 of the Customer column carries the value entered for %0.
            Assert.Equal("C20000", report.Grids["BOY_1"].DataTable.GetValueAsString("Customer", 0));
        }

        /// <summary>Opens the configuration window on a new SQL report and returns its unique id and a space.</summary>
        private string NewSqlReportInConfigurationWindow()
        {
            Do("menu BOY_41_FUNCTIONS", "menu 1282");
            var form = Newest(View.ConfigurationForm.FormType);
            // Only the type is set, because the tests that use this never save the window.
            Do("set " + form + "BOY_8 00000003");
            return form;
        }

        [Fact]
        public void The_format_wizard_writes_the_format_of_the_columns_into_the_configuration()
        {
            var form = NewSqlReportInConfigurationWindow();
            // BOY_131 opens the format wizard. Row index 1 of BOY_DT1 is column 2.
            Do("press " + form + "BOY_131");
            var wizard = B1Form.GetFormsOfType(Functions.SqlReport.View.SqlReportFormatWizardForm.FormType).Last();
            // The user ticks Sum and Right justified for column 2; the client puts the window into update mode.
            wizard.DataTables["BOY_DT1"].SetValue("BOY_DT1d", 1, "Y");
            wizard.DataTables["BOY_DT1"].SetValue("BOY_DT1f", 1, "Y");
            App.Forms.Item(wizard.UniqueID).Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
            // Pressing 1 writes the format text into U_BOY_FOREX of the configuration window and
            // closes the wizard.
            Do("press " + wizard.UniqueID + " 1");

            // For column 2 with both ticks the text is the column number, the two flags in
            // brackets and a closing semicolon.
            Assert.Equal("2[SUM|RIGHT];", B1Form.GetForm(form.Trim()).DBDatasources["@BOY_41_FUNCTIONS"].GetValueAsString("U_BOY_FOREX"));
            Assert.Contains(wizard.UniqueID, App.ClosedForms);
        }

        [Fact]
        public void The_format_wizard_asks_for_the_function_of_a_golden_arrow()
        {
            var form = NewSqlReportInConfigurationWindow();
            Do("press " + form + "BOY_131");
            var wizard = B1Form.GetFormsOfType(Functions.SqlReport.View.SqlReportFormatWizardForm.FormType).Last();
            // BOY_DT1b of the first column gets LB: with no function after it, which the wizard
            // must refuse.
            wizard.DataTables["BOY_DT1"].SetValue("BOY_DT1b", 0, "LB:");
            App.Forms.Item(wizard.UniqueID).Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
            Do("press " + wizard.UniqueID + " 1");

            Assert.Contains(Text("MissingFormatUf"), App.StatusBarTexts);
            // Nothing is written back, so U_BOY_FOREX stays empty.
            Assert.Equal("", B1Form.GetForm(form.Trim()).DBDatasources["@BOY_41_FUNCTIONS"].GetValueAsString("U_BOY_FOREX"));
        }

        [Fact]
        public void The_reporting_groups_window_sets_the_groups_of_the_sql_report()
        {
            var form = NewSqlReportInConfigurationWindow();
            // The button's id ends with a space.
            using (Relay()) App.Forms.Item(form.Trim()).Items.Item("BOY_B1 ").Press();
            var groups = Newest(View.ReportingGroupsForm.FormType);
            // BOY_CHB2 is unticked. Pressing 1 copies the ticks into the report's fields and
            // closes the groups window.
            Do("set " + groups + "BOY_CHB2 N", "press " + groups + "1");

            var record = B1Form.GetForm(form.Trim()).DBDatasources["@BOY_41_FUNCTIONS"];
            Assert.Equal("N", record.GetValueAsString("U_BOY_REPGRP2"));
            // Group 1, left alone, stays ticked.
            Assert.Equal("Y", record.GetValueAsString("U_BOY_REPGRP1"));
            Assert.Contains(groups.Trim(), App.ClosedForms);
        }
    

        [Fact]
        public void The_sql_report_widget_shows_the_report_chosen_in_its_settings_and_keeps_it_with_the_cockpit()
        {
            var uf = NewFunction("UF_WIDGET", UniversalFunctionTypes.SqlReport);
            uf.SqlReport.Sql = "SELECT 'C20000' AS CardCode";
            Store(uf);
            // As the configuration module does when legacy cockpit support is switched on.
            Module.LegacySupportForCockpit = true;
            // SetupWidgets runs after the switch is set, so the widgets are set up with legacy
            // cockpit support on.
            Host.Module.SetupWidgets();

            SAPbouiCOM.Widget widget;
            // Adding the widget to the cockpit creates its form. PWC_SYS_SETTINGS_ITM on that form
            // opens its settings.
            using (Relay()) widget = App.Cockpits.AddWidget(Widgets.SqlReportWidget);
            Do("press " + widget.Form.UniqueID + " PWC_SYS_SETTINGS_ITM");
            var settings = Newest(Functions.SqlReport.View.SqlReportWidgetSettingsForm.FormType);
            // Choosing the report in BOY_E1 and pressing 1 fills the widget's grid with the
            // report's rows.
            Do("choose " + settings + "BOY_E1 UF_WIDGET", "press " + settings + "1");

            Assert.Equal("C20000", B1Form.GetForm(widget.Form.UniqueID).Grids["BOY_1"].DataTable.GetValueAsString("CardCode", 0));
            using (Relay()) App.Cockpits.Save();
            // The chosen code is read from the widget's values once the cockpit is saved.
            Assert.Equal("UF_WIDGET", widget.GetValue("UF_CODE"));
        }
    

        [Fact]
        public void The_batch_runner_runs_a_file_importer_batch_in_the_background_and_shows_the_result()
        {
            // StoreFileImporter returns the folder its function works in. The batch is stored with
            // empty SQL.
            var folder = StoreFileImporter("UF_FIBR");
            StoreBatch("B_FIRUNNER", "UF_FIBR", "");

            Do("menu BOY_41_UFBRUNNER");
            var runner = Newest(View.BatchRunForm.FormType);
            // The runner goes straight to the result window, with no selection step for this
            // batch.
            Do("set " + runner + "BOY_CB1 B_FIRUNNER", "press " + runner + "BOY_B1");

            var result = WaitForForm(View.BatchRunnerResultForm.FormType);
            WaitUntil(() => result.StaticTexts["BOY_1"].Caption != Text("Result") && !App.Forms.Item(result.UniqueID).Frozen);
            Assert.Equal(1, result.DataTables["BOY_5"].Rows.Count);
            // The importer's log file in its folder must hold C20000 once the run is done.
            Assert.Equal("C20000", System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "seen.log")));
        }

        [Fact]
        public void The_sql_report_widget_settings_ask_for_a_report()
        {
            Module.LegacySupportForCockpit = true;
            Host.Module.SetupWidgets();
            SAPbouiCOM.Widget widget;
            using (Relay()) widget = App.Cockpits.AddWidget(Widgets.SqlReportWidget);
            // The settings window is opened as in the widget test above.
            Do("press " + widget.Form.UniqueID + " PWC_SYS_SETTINGS_ITM");

            // Pressing 1 with no report chosen.
            Do("press " + Newest(Functions.SqlReport.View.SqlReportWidgetSettingsForm.FormType) + "1");

            Assert.Contains(Text("NoSqlReportSelected"), App.StatusBarTexts);
            // Nothing was chosen, so the widget's grid stays hidden.
            Assert.False(B1Form.GetForm(widget.Form.UniqueID).Grids["BOY_1"].Visible);
        }
    }
}
