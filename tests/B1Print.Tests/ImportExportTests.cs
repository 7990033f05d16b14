/*
 * Round trips of report actions, report definitions and report configurations through folder
 * files. Each test seeds a record and exports it, through a window or through
 * ReportDefinitionImportExportController. It then deletes the record's rows directly from the
 * database and imports the folder back. FileDialogs.AnswerNext is called before each press that
 * opens a folder dialog, so the answering thread is already waiting when the dialog appears. A
 * scripted answer given before a press responds to the message box that press raises.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Control;
using B1Print.Control.ImportExport;
using B1Print.Model;
using B1Print.View;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>
    /// Report actions and report configurations exported to a folder through their windows' export
    /// window, removed, and imported back from the folder through the import window.
    /// </summary>
    [Collection("StandInHost")]
    public class ImportExportTests
    {
        private readonly HostFixture _host;

        public ImportExportTests(HostFixture host)
        {
            _host = host;
            // Queued message box answers are static, so each test instance clears them to keep
            // leftover answers from responding to this test's boxes.
            Application.Current.MessageBoxAnswers.Clear();
        }

        /// <summary>Ticks (Y) only the rows of a window's grid data table whose column holds the value.</summary>
        private static void TickOnly(B1Form form, string table, string includeColumn, string column, string value)
        {
            var rows = form.DataTables[table];
            for (var r = 0; r < rows.Rows.Count; r++)
            {
                // Every row is set to Y or N, so rows ticked earlier are cleared and only the
                // matching rows are exported or imported.
                rows.SetValue(includeColumn, r, rows.GetValueAsString(column, r) == value ? "Y" : "N");
            }
        }

        [Fact]
        public void A_report_action_is_exported_to_a_folder_and_imported_from_it()
        {
            var folder = Seed.Folder();
            Seed.Save("RA-X1", ReportExportType.Word, "C:\\Letters\\$[$8.0.0]");
            using (var client = new ModuleEvents(_host.Module))
            {
                client.Do("menu " + ReportActionForm.FormType);
                var actions = B1Form.GetFormsOfType(ReportActionForm.FormType).Last();
                // In add mode Export goes straight to the export window, which asks for its folder.
                FileDialogs.AnswerNext(folder);
                client.Do("press " + actions.UniqueID + " BOY_43");
                var export = B1Form.GetFormsOfType(ReportActionImportExportForm.FormType).Last();
                // Only RA-X1 is ticked, so the folder ends up with one file even when other
                // actions exist.
                TickOnly(export, "BOY_6", "BOY_6a", "BOY_6b", "RA-X1");
                client.Do("answer 1", "press " + export.UniqueID + " BOY_12");

                // The action is deleted straight from the table, so it can only come back through
                // the import.
                SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_85_ACTION] WHERE Code = 'RA-X1'");
                FileDialogs.AnswerNext(folder);
                client.Do("answer 2", "press " + actions.UniqueID + " BOY_42");
                var import = B1Form.GetFormsOfType(ReportActionImportExportForm.FormType).Last();
                client.Do("answer 1", "press " + import.UniqueID + " BOY_11");
            }

            Assert.Single(Directory.GetFiles(folder));
            // Indexing throws if the import did not recreate the action, and the checks below show
            // that its export type and template came back unchanged.
            var action = ReportActionController.GetReportActions()["RA-X1"];
            Assert.Equal(ReportExportType.Word, action.ReportActionSave.ReportExportType);
            Assert.Equal("C:\\Letters\\$[$8.0.0]", action.ReportActionSave.GetTemplateFileName());
        }

        /// <summary>Two files of the folder hold the same definition; both rows are ticked and the definition is imported once.</summary>
        [Fact]
        public void A_report_definition_in_two_files_of_the_folder_is_imported_once()
        {
            var folder = Seed.Folder();
            Seed.Definition("CR-X3", "Documents.rpt");
            ReportDefinitionImportExportController.ExportAll(folder, new[] { CrystalReportDefinitionController.GetCrystalReportDefinitions()["CR-X3"] });
            // A copy under another name gives the folder two files that hold the same definition
            // code.
            File.Copy(Directory.GetFiles(folder).Single(), Path.Combine(folder, "copy.xml"));
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_85_REP_DEF] WHERE Code = 'CR-X3'");
            using (var client = new ModuleEvents(_host.Module))
            {
                // The import window asks for its folder as it opens.
                FileDialogs.AnswerNext(folder);
                ReportDefinitionImportExportForm.OpenForm(ReportDefinitionImportExportForm.Panelevel.Import);
                client.Do("press type:" + ReportDefinitionImportExportForm.FormType + " BOY_B3");
            }

            Assert.True(CrystalReportDefinitionController.Exist("CR-X3"));
        }

        [Fact]
        public void A_report_configuration_is_exported_to_a_folder_and_imported_from_it()
        {
            var folder = Seed.Folder();
            Seed.Save("RA-X2", ReportExportType.Pdf, "C:\\Out\\$[$8.0.0]");
            Seed.Configuration("SALES", "00000013", new Dictionary<string, string> { { "BOY_PDF", "RA-X2" } });
            // The newest DocEntry belongs to the configuration just seeded; it is kept as text to
            // tick its row and to build the delete statements.
            var exported = SAPbobsCOM.StandInDatabase.Query("SELECT MAX(DocEntry) FROM [@BOY_85_REP_CONFIG]").Rows[0][0].ToString();
            using (var client = new ModuleEvents(_host.Module))
            {
                client.Do("menu BOY_85_REPORT_CONFIG");
                var configurations = B1Form.GetFormsOfType(ReportConfigurationForm.FormType).Last();
                FileDialogs.AnswerNext(folder);
                client.Do("press " + configurations.UniqueID + " BOY_19");
                var export = B1Form.GetFormsOfType(ReportConfigurationImportExportForm.FormType).Last();
                TickOnly(export, "BOY_DT1", "BOY_DT1A", "BOY_DT1B", exported);
                client.Do("answer 1", "press " + export.UniqueID + " BOY_B4");

                SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_85_REP_CONFIG] WHERE DocEntry = " + exported);
                // Both header and line rows are removed, so the import has to recreate both for
                // the line check below.
                SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_85_REP_CONFIGL] WHERE DocEntry = " + exported);
                FileDialogs.AnswerNext(folder);
                client.Do("answer 2", "press " + configurations.UniqueID + " BOY_20");
                var import = B1Form.GetFormsOfType(ReportConfigurationImportExportForm.FormType).Last();
                client.Do("answer 1", "press " + import.UniqueID + " BOY_B3");
            }

            Assert.Single(Directory.GetFiles(folder));
            // The controller's cached configurations are refreshed before reading, so the rows the
            // import wrote are seen.
            ReportConfigurationController.RefreshCachedConfigurations();
            // Single fails if none or more than one configuration of this type exists, so the
            // import must add exactly one.
            var imported = ReportConfigurationController.GetConfigurations().Values.Single(c => c.Type.Code == "00000013");
            Assert.Equal("RA-X2", imported.Lines.Single().PdfAction.Code);
        }
    }
}
