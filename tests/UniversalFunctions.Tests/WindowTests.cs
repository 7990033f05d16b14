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
        public WindowTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void A_function_is_saved_changed_and_removed_through_the_configuration_window()
        {
            Do("menu BOY_41_FUNCTIONS");
            var form = Newest(View.ConfigurationForm.FormType);
            Do("set " + form + "BOY_5 UF_WIN", "set " + form + "BOY_6 Greeting", "set " + form + "BOY_8 00000002",
                "set " + form + "BOY_12 Hello", "press " + form + "1");

            Assert.False(Activate(OpenForm("139", "C20000"), "UF_WIN"));
            Assert.Contains("Hello", App.MessageBoxTexts);

            using (Relay()) View.ConfigurationForm.OpenForm("UF_WIN");
            var window = App.Forms.Item(B1Form.GetFormsOfType(View.ConfigurationForm.FormType).Last().UniqueID);
            form = window.UniqueID + " ";
            Do("set " + form + "BOY_12 Changed", "press " + form + "1");
            Activate(OpenForm("139", "C20000"), "UF_WIN");
            Assert.Contains("Changed", App.MessageBoxTexts);

            window.Select();
            Do("answer 1", "menu 1283");
            Assert.Equal(0, SAPbobsCOM.StandInDatabase.Query("SELECT COUNT(*) FROM [@BOY_41_FUNCTIONS] WHERE Code = 'UF_WIN'").Rows[0][0]);
            App.MessageBoxTexts.Clear();
            Activate(OpenForm("139", ""), "UF_WIN");
            Assert.Contains(App.MessageBoxTexts, t => t.Contains("UF_WIN") && t.Contains(Text("WasEitherNotFoundOrHadAUnknownFunctionType")));
        }

        [Fact]
        public void The_configuration_window_keeps_a_function_without_a_name_from_being_saved()
        {
            Do("menu BOY_41_FUNCTIONS");
            var form = Newest(View.ConfigurationForm.FormType);
            Do("set " + form + "BOY_5 UF_NONAME", "set " + form + "BOY_8 00000002", "press " + form + "1");

            Assert.Contains(Text("CodeNameAndTypeAllNeedToBeFilled"), App.StatusBarTexts);
            Assert.Null(ConfigurationController.GetConfiguration("UF_NONAME"));
        }
    

        /// <summary>A file exporter writing doc-KEY.txt into a new folder for each document key of a batch.</summary>
        private static string StoreBatchExporter(string code)
        {
            var folder = StartedHost.NewFolder();
            var uf = NewFunction(code, UniversalFunctionTypes.FileExporter);
            uf.FileExporter.BodyDataSql = "SELECT 'Doc' || 'Dockey@' AS Doc";
            uf.FileExporter.BodyTemplate = "@Doc";
            uf.FileExporter.SaveFilePath = System.IO.Path.Combine(folder, "doc-Dockey@.txt");
            uf.FileExporter.LogFolder = folder;
            uf.FileExporter.FileEncoding = "utf-8";
            Store(uf);
            return folder;
        }

        [Fact]
        public void A_batch_is_saved_through_the_batch_configuration_window()
        {
            StoreBatchExporter("UF_FEBW");
            Do("menu BOY_41_UFBATCH");
            var form = Newest(View.BatchConfigurationForm.FormType);
            Do("set " + form + "BOY_E1 B_WIN", "set " + form + "BOY_E2 Nightly export", "choose " + form + "BOY_E6 UF_FEBW",
                "set " + form + "BOY_E4 SELECT 7", "press " + form + "1");

            var batch = UniversalFunctionBatchController.GetConfiguration("B_WIN");
            Assert.Equal("UF_FEBW", batch.UniversalFunction);
            Assert.Equal("SELECT 7", batch.Sql);
            Assert.True(batch.Active);
        }

        [Fact]
        public void A_file_exporter_batch_without_sql_is_not_saved()
        {
            StoreBatchExporter("UF_FEBN");
            Do("menu BOY_41_UFBATCH");
            var form = Newest(View.BatchConfigurationForm.FormType);
            Do("set " + form + "BOY_E1 B_NOSQL", "set " + form + "BOY_E2 No query", "choose " + form + "BOY_E6 UF_FEBN", "press " + form + "1");

            Assert.Contains(Text("Missing") + ": " + Text("SQL"), App.StatusBarTexts);
            Assert.Null(UniversalFunctionBatchController.GetConfiguration("B_NOSQL"));
        }

        [Fact]
        public void The_batch_runner_exports_the_documents_kept_selected_and_shows_the_result()
        {
            var folder = StoreBatchExporter("UF_FEBR");
            UdoController.AddUdoObject(new UniversalFunctionBatch(true, "B_RUN", false, "Export", "", true, "SELECT 1 UNION ALL SELECT 2", "UF_FEBR", "", Shared.Model.UserSetting.Include));
            UniversalFunctionBatchController.Refresh();

            Do("menu BOY_41_UFBRUNNER");
            var runner = Newest(View.BatchRunForm.FormType);
            Do("set " + runner + "BOY_CB1 B_RUN", "press " + runner + "BOY_B1");
            var selection = B1Form.GetFormsOfType(View.BatchRunSelectionForm.FormType).Last();
            Assert.Equal(2, selection.DataTables["BOY_D1"].Rows.Count);
            // The user unticks the second document.
            selection.DataTables["BOY_D1"].SetValue("BOY_1", 1, "N");
            Do("press " + selection.UniqueID + " BOY_B1");

            var result = WaitForForm(View.BatchRunnerResultForm.FormType);
            Assert.Equal(1, result.DataTables["BOY_5"].Rows.Count);
            Assert.Equal(0, result.DataTables["BOY_2"].Rows.Count);
            Assert.Equal("Doc1", System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "doc-1.txt")));
            Assert.False(System.IO.File.Exists(System.IO.Path.Combine(folder, "doc-2.txt")));
        }

        [Fact]
        public void The_batch_runner_asks_for_a_configuration_before_it_runs()
        {
            Do("menu BOY_41_UFBRUNNER");
            Do("press " + Newest(View.BatchRunForm.FormType) + "BOY_B1");

            Assert.Contains(Text("PleaseSelectAConfigurationToRun"), App.StatusBarTexts);
        }
    }
}
