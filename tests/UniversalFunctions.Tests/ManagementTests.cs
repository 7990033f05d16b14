/*
 * Exports a stored message function through the configuration window's import/export window into a
 * fresh folder. It then deletes the function, imports it back from that folder and runs it on a
 * user form. Folder dialogs are answered before the press that opens them. A second test checks
 * that exporting with nothing ticked writes no file.
 */
using System.Linq;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using Xunit;

namespace UniversalFunctions.Tests
{
    /// <summary>Import and export of functions through the configuration window's import/export window.</summary>
    [Collection("host")]
    public class ManagementTests : HostTest
    {
        public ManagementTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void Exported_functions_are_imported_back_and_run()
        {
            var uf = NewFunction("UF_EXP", UniversalFunctionTypes.Message);
            uf.Message = new ConfigurationMessage("Imported", "SS", false);
            Store(uf);
            var folder = StartedHost.NewFolder();

            // In add mode the configuration window goes straight to the export window, which asks for a folder.
            Do("menu BOY_41_FUNCTIONS", "menu 1282");
            AnswerFolderDialog(folder);
            Do("press " + Newest(View.ConfigurationForm.FormType) + "BOY_52");
            var export = B1Form.GetFormsOfType(View.ImportExportForm.FormType).Last();
            Do("press " + export.UniqueID + " BOY_16");
            var rows = export.DataTables["BOY_6"];
            // Other tests sharing the host may have stored functions too, so the row is found by
            // its code. Single fails if UF_EXP is listed zero times or more than once.
            rows.SetValue("BOY_6a", Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("BOY_6b", i) == "UF_EXP"), "Y");
            Do("answer 1", "press " + export.UniqueID + " BOY_12");
            Assert.Single(System.IO.Directory.GetFiles(folder, "*.xml"));
            // After removal and a cache refresh the function is gone, so the run below can only
            // succeed through the import.
            UdoController.RemoveUdo(new[] { "UF_EXP" });
            ConfigurationController.Refresh();
            Assert.Null(ConfigurationController.GetConfiguration("UF_EXP"));

            // Import of several: the import window lists the function files of the folder chosen.
            AnswerFolderDialog(folder);
            Do("answer 2", "press " + Newest(View.ConfigurationForm.FormType) + "BOY_51");
            Do("answer 1", "press " + Newest(View.ImportExportForm.FormType) + "BOY_11");

            // The message function posts its text to the status bar, which proves the imported
            // copy works.
            Activate(OpenForm("BOY_UFTEST", ""), "UF_EXP");
            Assert.Contains("Imported", App.StatusBarTexts);
        }

        [Fact]
        public void The_function_export_window_asks_for_a_ticked_function()
        {
            var folder = StartedHost.NewFolder();
            Do("menu BOY_41_FUNCTIONS", "menu 1282");
            AnswerFolderDialog(folder);
            Do("press " + Newest(View.ConfigurationForm.FormType) + "BOY_52");
            var export = Newest(View.ImportExportForm.FormType);

            // BOY_16 is pressed as in the export, but no row is ticked before BOY_12.
            Do("press " + export + "BOY_16", "press " + export + "BOY_12");

            // The refusal shows the module's own text, and nothing is written to the folder.
            Assert.Contains(Text("NoConfigurationsSelected"), App.StatusBarTexts);
            Assert.Empty(System.IO.Directory.GetFiles(folder));
        }
    }
}
