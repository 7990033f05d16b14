/*
 * Exports and imports function button configurations through the configuration window and the
 * import-export window, with the host harness pressing items and answering prompts. Each message
 * box answer and dialog path is queued before the press that raises it, so the order of Enqueue,
 * AnswerDialog and Press matters. Results are checked in the stored tables [@BOY_BUTTONS_EX] and
 * [@BOY_BUTTONSL], in the written files, and in status bar and message box texts.
 */
using System;
using System.IO;
using System.Linq;
using FunctionButtons.Control;
using FunctionButtons.View;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace FunctionButtons.Tests
{
    /// <summary>Configurations exported and imported from the configuration window, one or several, and exported all.</summary>
    [Collection("host")]
    public class ImportExportTests : HostTest
    {
        public ImportExportTests(StartedHost host) : base(host)
        {
        }

        private static string[] Captions(string formType)
        {
            // Returns the line captions of every configuration for one window type, ordered by
            // configuration and then by line.
            return Query("SELECT L.U_BOY_K FROM [@BOY_BUTTONSL] L JOIN [@BOY_BUTTONS_EX] H ON H.Code = L.Code WHERE H.U_BOY_FTEX = '" + formType + "' ORDER BY H.Code, L.LineId")
                .Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]).ToArray();
        }

        [Fact]
        public void A_configuration_is_exported_and_imported_into_the_window_and_a_wrong_file_is_refused()
        {
            // Stores a two-button configuration for window type 141, then reads back its generated
            // Code so the window can be opened on it.
            FunctionButtonTests.Store("141", FunctionButtonTests.Button("BOY_991", "Periods", "009"), FunctionButtonTests.Button("BOY_992", "Receipt", "018"));
            var code = (string)Query("SELECT Code FROM [@BOY_BUTTONS_EX] WHERE U_BOY_FTEX = '141'").Rows[0][0];
            var form = ConfigurationForm.OpenForm(code);
            var folder = NewFolder();

            // Export, "This": the file chosen in the save dialog.
            var file = Path.Combine(folder, "purchase.xml");
            // Answer 1 picks the export of the current configuration. The save dialog then
            // receives the file path.
            App.MessageBoxAnswers.Enqueue(1);
            AnswerDialog("Save As", file);
            Press(form, "BOY_36");
            // Receipt is the second button, so finding it shows that the export covers more than
            // the first line.
            Assert.Contains("<Caption>Receipt</Caption>", File.ReadAllText(file));

            // No import while changes are unsaved.
            form.SwitchToUpdate();
            // The before pass is refused in update mode, so Press returns false and the after pass
            // is never sent.
            Assert.False(Press(form, "BOY_35"));
            Assert.Contains(Text("YouCantImportWhileBeingInUpdateMode"), App.StatusBarTexts);

            // Import, "One": the file fills a new configuration in the window.
            form.SwitchToOK();
            form.Select();
            App.MessageBoxAnswers.Enqueue(1);
            AnswerDialog("Open", file);
            Press(form, "BOY_35");
            // An import of one file leaves the window in add mode, with the file's form type and
            // captions in its data sources.
            Assert.Equal(BoFormMode.fm_ADD_MODE, form.Mode);
            Assert.Equal("141", form.DBDatasources["@BOY_BUTTONS_EX"].GetValueAsString("U_BOY_FTEX"));
            // Row 1 of the lines data source is the second line, Receipt.
            Assert.Equal("Receipt", form.DBDatasources["@BOY_BUTTONSL"].GetValueAsString("U_BOY_K", 1));

            // A file that is no configuration is refused.
            var other = Path.Combine(folder, "other.xml");
            File.WriteAllText(other, "<Other />");
            App.MessageBoxAnswers.Enqueue(1);
            AnswerDialog("Open", other);
            Press(form, "BOY_35");
            // The expected text is the framework's not-valid message, formatted with the module's
            // name for a configuration.
            Assert.Contains(string.Format(SBO.QuariFen.LRF.SboTranslation.TheFileYouHaveSelectedIsNotValid, Text("FunctionbuttonsConfiguration")), App.MessageBoxTexts);
        }

        [Fact]
        public void Configurations_are_imported_from_a_folder_over_the_existing_one_and_all_are_exported()
        {
            FunctionButtonTests.Store("142", FunctionButtonTests.Button("BOY_991", "Old", "037"));
            var folder = NewFolder();
            // The file replaces the stored Old line for window 142 with New, so this import
            // overwrites an existing configuration.
            File.WriteAllText(Path.Combine(folder, "order.xml"), "<BOY_BUTTON_CONFIG><Form>142</Form><Description>Purchase order</Description><Users /><UserSettings>1</UserSettings><Active>Y</Active>" +
                "<ButtonLines><ButtonLine><Caption>New</Caption><Function>037</Function><ButtonUid>BOY_991</ButtonUid></ButtonLine></ButtonLines></BOY_BUTTON_CONFIG>");
            // The configuration window is opened by choosing menu BOY_BUTTONS_CONFIG on a
            // hand-built main menu form.
            Menu("BOY_BUTTONS_CONFIG", new B1Form("Main menu", "169", BoFormBorderStyle.fbs_Fixed, 300, 300, false));
            var form = Last(ConfigurationForm.FormType);

            // Import, "Multiple": the folder's configuration is listed with the note that one exists for its window.
            App.MessageBoxAnswers.Enqueue(2);
            // The queued answer 2 picks the folder import. The folder dialog then gets the folder
            // holding order.xml.
            AnswerDialog("Browse For Folder", folder);
            Press(form, "BOY_35");
            var import = Last(ImportExportForm.FormType);
            var rows = import.DataTables["BOY_6"];
            Assert.Equal("142", rows.GetValueAsString("BOY_6c", 0));
            // BOY_6f is non-empty because a configuration for 142 is already stored.
            Assert.NotEqual("", rows.GetValueAsString("BOY_6f", 0));
            // Row 0 is marked through BOY_6g before BOY_11 runs the import.
            rows.SetValue("BOY_6g", 0, "1");
            Press(import, "BOY_11");

            Assert.Contains(SBO.QuariFen.LRF.SboTranslation.ImportComplete, App.StatusBarTexts);
            Assert.Equal(new[] { "New" }, Captions("142"));
            // The overwrite leaves exactly one subfolder with one file, and that file still holds
            // the replaced line Old.
            var backup = Directory.GetDirectories(folder).Single();
            Assert.Contains("<Caption>Old</Caption>", File.ReadAllText(Directory.GetFiles(backup).Single()));

            // Export all, from the window's right-click: every configuration is listed and ticked.
            var exportFolder = Path.Combine(folder, "all");
            Directory.CreateDirectory(exportFolder);
            // The window is reopened on the stored 142 record so the right-click is made on a
            // stored configuration.
            form = ConfigurationForm.OpenForm((string)Query("SELECT Code FROM [@BOY_BUTTONS_EX] WHERE U_BOY_FTEX = '142'").Rows[0][0]);
            // The before right-click must add the BOY_BUTTONS_EXALL menu before that menu can be
            // chosen.
            RightClick(form, true);
            Assert.True(App.Menus.Exists("BOY_BUTTONS_EXALL"));
            AnswerDialog("Browse For Folder", exportFolder);
            Menu("BOY_BUTTONS_EXALL", form);
            Press(Last(ImportExportForm.FormType), "BOY_12");
            var files = Directory.GetFiles(exportFolder).Select(Path.GetFileName).ToList();
            // One file is written per stored configuration. Each name ends with the description
            // and the window type in brackets.
            Assert.Equal(ConfigurationController.GetConfigurations().Count, files.Count);
            Assert.Contains(files, f => f.EndsWith(" - Purchase order (142).xml"));
        }
    }
}
