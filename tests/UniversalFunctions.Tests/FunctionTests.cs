/*
 * Runs one function of each type end to end. Each test fills a function with NewFunction, saves it
 * with Store, opens a test form with OpenForm and runs the function through Activate, which is the
 * path a button press on the form takes. It then checks what the run left behind: BubbleEvent,
 * status bar and message box texts, form items, or files in a fresh folder. The base constructor
 * clears the status bar and message box lists, so each test's Contains checks see only its own
 * texts. A function that calls another one (a drill-down or a line loop) needs the called function
 * stored before the run, so the lookup by code finds it.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SBO.Businesslogic;
using UniversalFunctions.Model;
using Xunit;

namespace UniversalFunctions.Tests
{
    /// <summary>One short test per function type: a stored function run through the module.</summary>
    [Collection("host")]
    public class FunctionTests : HostTest
    {
        /// <summary>
        /// The base records the output and open-form counts at this point; Do and WaitForForm
        /// measure from them.
        /// </summary>
        public FunctionTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void MustHaveValue_blocks_the_save_while_the_configured_field_is_empty()
        {
            var uf = NewFunction("UF_MHV", UniversalFunctionTypes.MustHaveValue);
            // The line names item "4" and the description "Customer", which the blocking status
            // bar text must repeat.
            uf.MustHaveSpecificValue.Lines.Add(new ConfigurationMustHaveSpecificValueLine("4", "", "Customer", true, "", "", DynamicItemDataFormatType.String));
            Store(uf);

            // With item "4" empty, Activate returns false: BubbleEvent was cleared and the save
            // would stop.
            Assert.False(Activate(OpenForm("139", ""), "UF_MHV"));
            Assert.Contains(App.StatusBarTexts, t => t.Contains("Customer"));

            // The same stored function lets the save through on a form where item "4" holds a
            // value.
            Assert.True(Activate(OpenForm("139", "C20000"), "UF_MHV"));
        }

        [Fact]
        public void MustHaveValue_blocks_the_save_when_a_numeric_field_is_empty()
        {
            var uf = NewFunction("UF_MHVNUM", UniversalFunctionTypes.MustHaveValue);
            uf.MustHaveSpecificValue.Lines.Add(new ConfigurationMustHaveSpecificValueLine("4", "", "Quantity", true, "", "", DynamicItemDataFormatType.Numeric));
            Store(uf);

            // With the Numeric format, an empty data source still counts as missing, so the check
            // blocks here too and does not read empty as zero.
            Assert.False(Activate(OpenForm("139", ""), "UF_MHVNUM"));
        }

        [Fact]
        public void Message_shows_the_text_with_the_form_value_and_blocks_when_configured()
        {
            var uf = NewFunction("UF_MSG", UniversalFunctionTypes.Message);
            // $[$4.0.0] resolves to the value of item "4", so with C20000 on the form the message
            // box reads "Customer is C20000". The final true is the blocking setting named in the
            // test title, which is why false is expected.
            uf.Message = new ConfigurationMessage("Customer is $[$4.0.0]", "MSG", true);
            Store(uf);

            Assert.False(Activate(OpenForm("139", "C20000"), "UF_MSG"));
            Assert.Contains(App.MessageBoxTexts, t => t.StartsWith("Customer is") && t.Contains("C20000"));
        }
            [Fact]
        public void SqlReport_shows_the_rows_and_drills_down_from_a_linked_column()
        {
            var drill = NewFunction("UF_DRILL", UniversalFunctionTypes.Message);
            // The drill target writes to the status bar, so StatusBarTexts is where the link press
            // shows up.
            drill.Message = new ConfigurationMessage("Drill down", "SS", false);
            Store(drill);
            var uf = NewFunction("UF_SQL", UniversalFunctionTypes.SqlReport);
            uf.SqlReport.Sql = "SELECT 'C20000' AS CardCode, 'Maxi Teq' AS CardName UNION ALL SELECT 'C30000', 'Norm Thompson'";
            // The format string ties a link to UF_DRILL, and the link press on CardCode below runs
            // that function.
            uf.SqlReport.Format = "1[LB:UF_DRILL]";
            Store(uf);

            // Activate's result is not checked here; the report form the run opens is what the
            // test examines.
            Activate(OpenForm("139", ""), "UF_SQL");

            var report = SBO.UI.B1Form.GetFirstFormOfType("BOY_41_SQLREPORT");
            // Row index 1 is the second SELECT of the UNION ALL, which shows that both rows
            // reached grid BOY_1.
            Assert.Equal("C30000", report.Grids["BOY_1"].DataTable.GetValueAsString("CardCode", 1));
            // A before-action link press on row 0 of CardCode is built by hand and handed straight
            // to the report form's handler, without going through the module's event routing.
            var link = new SAPbouiCOM.ItemEvent { FormUID = report.UniqueID, FormTypeEx = report.TypeEx, ItemUID = "BOY_1", ColUID = "CardCode", Row = 0,
                EventType = SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED, BeforeAction = true };
            UniversalFunctions.Functions.SqlReport.View.SqlReportForm.ActivateLinkedButton(new SBO.UI.Events.B1ItemEvent(link, true), report, Host.AddonData, "BOY_1", "BOY_15");
            // "Drill down" on the status bar shows that UF_DRILL ran from the link.
            Assert.Contains("Drill down", App.StatusBarTexts);
        }

        [Fact]
        public void ContentCreator_adds_the_configured_item_to_the_form()
        {
            var uf = NewFunction("UF_CC", UniversalFunctionTypes.ContentCreator);
            // CreateEmptyInstance gives a blank line whose type, caption and geometry are set one
            // by one below.
            var line = ConfigurationContentCreatorLine.CreateEmptyInstance();
            line.ItemUid = "BOY_CC1";
            line.Type = UniversalFunctions.Functions.ContentCreator.Model.ItemType.EditText;
            line.DescriptionAndCaption = "Extra";
            line.Left = 10;
            line.Top = 40;
            line.Width = 80;
            line.Height = 14;
            uf.ContentCreator.Lines.Add(line);
            Store(uf);
            var form = OpenForm("139", "");

            Activate(form, "UF_CC");

            // Left = 10 on the new item shows that the item was created with the configured
            // geometry.
            Assert.Equal(10, form.Items["BOY_CC1"].Left);
        }

        [Fact]
        public void Macro_runs_its_statements_on_the_form()
        {
            var uf = NewFunction("UF_MAC", UniversalFunctionTypes.Macro);
            // Statements are separated by \r. @STORE1 becomes 2 + 3 = 5, so the IF holds and Set
            // writes "five" into item 4. StatusBar then reads item 4 again and prints "Customer
            // five", which shows that later statements see what Set wrote.
            uf.Macro.Macro = "@STORE1 = 2 + 3;\rIF (@STORE1 = 5)\rBEGIN\rSet($[$4.0.0]|five);\rEND\rStatusBar(Customer $[$4.0.0]|S);";
            Store(uf);
            var form = OpenForm("139", "C20000");

            Activate(form, "UF_MAC");

            // The check reads U1 because item "4" is bound to that user data source.
            Assert.Equal("five", form.UserDatasources["U1"].ValueAsString);
            Assert.Contains("Customer five", App.StatusBarTexts);
        }

        [Fact]
        public void DynamicCode_is_compiled_and_run_with_the_form()
        {
            var uf = NewFunction("UF_DYN", UniversalFunctionTypes.DynamicCode);
            // eventForm is the form the function runs on; with TypeEx 139 and 2 + 3 evaluated by
            // the compiled code, the text becomes "dynamic 139 5".
            uf.DynamicCode.Code = "SBO.UI.Notification.StatusbarSuccess(\"dynamic \" + eventForm.TypeEx + \" \" + (2 + 3));";
            Store(uf);

            Activate(OpenForm("139", ""), "UF_DYN");

            Assert.Contains("dynamic 139 5", App.StatusBarTexts);
        }

        [Fact]
        public void ExternalLauncher_starts_the_program_with_its_arguments()
        {
            // The target sits in a fresh folder, so a file there can only come from the launched
            // program.
            var target = Path.Combine(StartedHost.NewFolder(), "launched.txt");
            var uf = NewFunction("UF_EXT", UniversalFunctionTypes.ExternalLauncher);
            uf.ExternalLauncher.File = "/usr/bin/touch";
            uf.ExternalLauncher.Arguments = target;
            Store(uf);

            Activate(OpenForm("139", ""), "UF_EXT");

            // The launch can return before the program has run, so the test polls up to 50 times
            // at 100 ms (five seconds) for the file.
            for (var i = 0; i < 50 && !File.Exists(target); i++) System.Threading.Thread.Sleep(100);
            Assert.True(File.Exists(target));
        }

        [Fact]
        public void FileExporter_writes_the_template_filled_with_the_query()
        {
            var folder = StartedHost.NewFolder();
            var uf = NewFunction("UF_FE", UniversalFunctionTypes.FileExporter);
            uf.FileExporter.BodyDataSql = "SELECT 'C20000' AS CardCode";
            // @CardCode is replaced with the CardCode column of the body query's row, giving
            // "Customer;C20000".
            uf.FileExporter.BodyTemplate = "Customer;@CardCode";
            uf.FileExporter.SaveFilePath = Path.Combine(folder, "export.txt");
            uf.FileExporter.LogFolder = folder;
            uf.FileExporter.FileEncoding = "utf-8";
            Store(uf);

            Activate(OpenForm("BOY_UFTEST", ""), "UF_FE");

            Assert.Contains("Customer;C20000", File.ReadAllText(Path.Combine(folder, "export.txt")));
        }

        [Fact]
        public void FileExporter_fills_a_variable_whose_name_starts_with_another_one()
        {
            var folder = StartedHost.NewFolder();
            var uf = NewFunction("UF_FEPRE", UniversalFunctionTypes.FileExporter);
            // Card is a prefix of CardName. If @Card were replaced inside @CardName, the second
            // field would become "C20000Name", so the assertion requires each variable to be
            // matched whole.
            uf.FileExporter.BodyDataSql = "SELECT 'C20000' AS Card, 'Maxi Teq' AS CardName";
            uf.FileExporter.BodyTemplate = "@Card;@CardName";
            uf.FileExporter.SaveFilePath = Path.Combine(folder, "export.txt");
            uf.FileExporter.LogFolder = folder;
            uf.FileExporter.FileEncoding = "utf-8";
            Store(uf);

            Activate(OpenForm("BOY_UFTEST", ""), "UF_FEPRE");

            Assert.Contains("C20000;Maxi Teq", File.ReadAllText(Path.Combine(folder, "export.txt")));
        }

        [Fact]
        public void FileExporter_writes_the_branch_of_an_else_if_written_with_one_space()
        {
            var folder = StartedHost.NewFolder();
            var uf = NewFunction("UF_FEELSEIF", UniversalFunctionTypes.FileExporter);
            uf.FileExporter.BodyDataSql = "SELECT 'C20000' AS CardCode";
            // The template lines are separated by \n. C20000 fails the first condition and meets
            // the "#Else if" one, so only "Second" is written; Trim removes the line breaks around
            // it.
            uf.FileExporter.BodyTemplate = "#If (@CardCode = 'C1')\n#BEGIN\nFirst\n#END\n#Else if (@CardCode = 'C20000')\n#BEGIN\nSecond\n#END\n#Else\n#BEGIN\nOther\n#END";
            uf.FileExporter.SaveFilePath = Path.Combine(folder, "export.txt");
            uf.FileExporter.LogFolder = folder;
            uf.FileExporter.FileEncoding = "utf-8";
            Store(uf);

            Activate(OpenForm("BOY_UFTEST", ""), "UF_FEELSEIF");

            Assert.Equal("Second", File.ReadAllText(Path.Combine(folder, "export.txt")).Trim());
        }

        [Fact]
        public void FileExporter_fails_the_export_when_a_template_node_cannot_be_built()
        {
            var folder = StartedHost.NewFolder();
            var uf = NewFunction("UF_FEBADNODE", UniversalFunctionTypes.FileExporter);
            uf.FileExporter.BodyDataSql = "SELECT 'C20000' AS CardCode";
            // The #foreach node over Lines cannot be built for this query, and the export must
            // fail instead of skipping that node.
            uf.FileExporter.BodyTemplate = "#foreach (row in Lines)\n#BEGIN\nLine\n#END\nCustomer;@CardCode";
            uf.FileExporter.SaveFilePath = Path.Combine(folder, "export.txt");
            uf.FileExporter.LogFolder = folder;
            uf.FileExporter.FileEncoding = "utf-8";
            Store(uf);

            // ThrowsAny accepts an exception of any type, as long as Activate throws.
            var error = Assert.ThrowsAny<System.Exception>(() => Activate(OpenForm("BOY_UFTEST", ""), "UF_FEBADNODE"));

            Assert.Contains("foreach", error.Message);
            // No export.txt exists, so the failed node stopped the run before the file was
            // written.
            Assert.False(File.Exists(Path.Combine(folder, "export.txt")));
        }

        [Fact]
        public void FileImporter_reads_the_files_of_the_work_folder_with_the_stored_code()
        {
            var folder = StoreFileImporter("UF_FI");

            Activate(OpenForm("139", ""), "UF_FI");

            // A file imported without error is deleted from the work folder.
            Assert.False(File.Exists(Path.Combine(folder, "work", "in.txt")));
            // seen.log holds exactly the text of in.txt, written by the code the helper put into
            // the import template.
            Assert.Equal("C20000", File.ReadAllText(Path.Combine(folder, "seen.log")));
        }

        [Fact]
        public void CrystalReport_saves_the_report_with_its_parameters_through_the_report_engine()
        {
            var folder = StartedHost.NewFolder();
            var report = Path.Combine(folder, "Customer.rpt");
            // The report file is written as XML text with one string parameter named Customer.
            File.WriteAllText(report, "<Report Title=\"Customer\"><Parameter Name=\"Customer\" Type=\"StringParameter\" /></Report>");
            var uf = NewFunction("UF_CR", UniversalFunctionTypes.CrystalReport);
            uf.CrystalReport.File = report;
            uf.CrystalReport.ActionOpenReport = false;
            // The report is saved and not opened, so the RTF file on disk is the only result.
            uf.CrystalReport.ActionSaveReport = true;
            uf.CrystalReport.SaveFormat = UniversalFunctions.Functions.CrystalReport.Model.CrystalReportSaveFormat.Rtf;
            uf.CrystalReport.SaveFilePath = Path.Combine(folder, "out.rtf");
            uf.CrystalReport.DataSource = UniversalFunctions.Functions.CrystalReport.Model.CrystalReportDatabaseSource.AsInReport;
            uf.CrystalReport.BlockEvent = false;
            // The value $[$4.0.0] resolves to item 4, so the saved RTF contains "Customer =
            // C20000".
            uf.CrystalReport.Parameters.Add(new ConfigurationCrystalReportParameter("Customer", "$[$4.0.0]", ""));
            Store(uf);

            Activate(OpenForm("139", "C20000"), "UF_CR");

            Assert.Contains("Customer = C20000", File.ReadAllText(Path.Combine(folder, "out.rtf")));
        }
            [Fact]
        public void LineLoop_runs_a_function_per_grid_row_and_the_final_result_function()
        {
            var perRow = NewFunction("UF_LLROW", UniversalFunctionTypes.Message);
            perRow.Message = new ConfigurationMessage("row", "SS", false);
            Store(perRow);
            var total = NewFunction("UF_LLEND", UniversalFunctionTypes.Message);
            // $[LLRESULT.NUMBER] reads the loop's final result once the loop has ended.
            total.Message = new ConfigurationMessage("Lines: $[LLRESULT.NUMBER]", "SS", false);
            Store(total);
            var uf = NewFunction("UF_LL", UniversalFunctionTypes.LineLoop);
            uf.LineLoop.LineItemUid = "G1";
            // With IgnoreLastLine false, the last grid row counts too, so UF_LLROW runs for rows
            // A, B and C.
            uf.LineLoop.IgnoreLastLine = false;
            uf.LineLoop.NoCondition.LineLoopAction.UniversalFunctions.LinePassUniversalFunction = "UF_LLROW";
            // Count with value 1 over three rows gives the final result 1 + 1 + 1 = 3, so UF_LLEND
            // prints "Lines: 3".
            uf.LineLoop.NoCondition.LineLoopAction.FinalResult.Type = ConfigurationLineLoopActionFinalResultType.Count;
            uf.LineLoop.NoCondition.LineLoopAction.FinalResult.Value = "1";
            // AlwaysExecute runs UF_LLEND after the loop without regard to the compare settings.
            uf.LineLoop.FinalResults.Add(new ConfigurationLineLoopFinalResult(ConfigurationLineLoopFinalResultCondition.AlwaysExecute, "",
                ConfigurationLineLoopFinalResultCompareType.Equal, ConfigurationLineLoopFinalResultCompareValueType.String, "UF_LLEND"));
            Store(uf);
            var form = OpenForm("BOY_UFTEST", "");
            var table = form.DataTables.Add("DT");
            table.ExecuteQuery("SELECT 'A' AS Code UNION ALL SELECT 'B' UNION ALL SELECT 'C'");
            // G1 is the LineItemUid the loop walks; it is bound to DT with its three rows.
            form.Grids.Add("G1", table, 200, 100);

            Activate(form, "UF_LL");

            Assert.Equal(3, App.StatusBarTexts.Count(t => t == "row"));
            Assert.Contains("Lines: 3", App.StatusBarTexts);
        }

        [Fact]
        public void LineLoop_final_result_compares_a_string_with_the_resolved_compare_value()
        {
            var end = NewFunction("UF_LLSQLEND", UniversalFunctionTypes.Message);
            end.Message = new ConfigurationMessage("matched", "SS", false);
            Store(end);
            var uf = NewFunction("UF_LLSQL", UniversalFunctionTypes.LineLoop);
            uf.LineLoop.LineItemUid = "G1";
            uf.LineLoop.IgnoreLastLine = false;
            // Overwrite sets the final result to "end". The compare value "SQL:SELECT 'END'" must
            // be resolved by its query to END, and "end" must still count as Equal to it, for
            // UF_LLSQLEND to print "matched".
            uf.LineLoop.NoCondition.LineLoopAction.FinalResult.Type = ConfigurationLineLoopActionFinalResultType.Overwrite;
            uf.LineLoop.NoCondition.LineLoopAction.FinalResult.Value = "end";
            uf.LineLoop.FinalResults.Add(new ConfigurationLineLoopFinalResult(ConfigurationLineLoopFinalResultCondition.ExecuteIfConditionMet, "SQL:SELECT 'END'",
                ConfigurationLineLoopFinalResultCompareType.Equal, ConfigurationLineLoopFinalResultCompareValueType.String, "UF_LLSQLEND"));
            Store(uf);
            var form = OpenForm("BOY_UFTEST", "");
            var table = form.DataTables.Add("DT");
            table.ExecuteQuery("SELECT 'A' AS Code");
            form.Grids.Add("G1", table, 200, 100);

            Activate(form, "UF_LLSQL");

            Assert.Contains("matched", App.StatusBarTexts);
        }

        [Fact]
        public void Dashboard_is_saved_as_pdf_to_the_configured_path()
        {
            // Registers dashboard UFDASH, replacing any earlier row under that code.
            new Shared.Control.DashboardDatabaseController().AddOrUpdate(
                new Shared.Model.DatabaseDashboard("UFDASH", true, "Sales", "", "", Shared.Model.UserSetting.Include, ""), SBO.DataAccess.UserTableAddOption.Replace);
            // The dashboard definition is stored under the same code as Base64 of UTF-8 XML.
            new Shared.Control.ExtendedDataStore().AddOrUpdateData("UFDASH",
                System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("<Dashboard><Title Text=\"Sales\" /></Dashboard>")));
            var folder = StartedHost.NewFolder();
            var uf = NewFunction("UF_DB", UniversalFunctionTypes.Dashboard);
            uf.Dashboard.DashboardCode = "UFDASH";
            uf.Dashboard.ShowDashboard = false;
            uf.Dashboard.SaveDashboard = true;
            uf.Dashboard.OpenSavedDashboard = false;
            uf.Dashboard.FileType = Shared.Model.B1DashboardSaveFormat.Pdf;
            // FilePath ends in .txt, yet the file is read back as sales.pdf, so the saved file
            // takes the extension of FileType.
            uf.Dashboard.FilePath = Path.Combine(folder, "sales.txt");
            Store(uf);

            Activate(OpenForm("BOY_UFTEST", ""), "UF_DB");

            var pdf = File.ReadAllText(Path.Combine(folder, "sales.pdf"));
            // The %PDF header and "(Sales)" as a PDF string show that the dashboard title went
            // into the file.
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("(Sales)", pdf);
        }
            [Fact]
        public void An_unknown_function_code_is_reported_and_runs_nothing()
        {
            // No function is stored under UF_NONE: Activate still returns true, so the event is
            // not blocked, and the message box names the missing code.
            Assert.True(Activate(OpenForm("139", ""), "UF_NONE"));

            Assert.Contains(App.MessageBoxTexts, t => t.Contains("UF_NONE"));
        }

        [Fact]
        public void A_declined_prompt_blocks_the_event_and_an_accepted_one_lets_it_pass()
        {
            var uf = NewFunction("UF_ASK", UniversalFunctionTypes.Message);
            uf.Message = new ConfigurationMessage("Save anyway?", "PR", true);
            Store(uf);

            App.MessageBoxAnswers.Enqueue(2);
            Assert.False(Activate(OpenForm("139", ""), "UF_ASK"));

            App.MessageBoxAnswers.Enqueue(1);
            Assert.True(Activate(OpenForm("139", ""), "UF_ASK"));
        }
    }
}
