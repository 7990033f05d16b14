using System.IO;
using System.Linq;
using FunctionButtons.Control;
using FunctionButtons.View;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace FunctionButtons.Tests
{
    /// <summary>The multi-button window: a multi-button made from a button's choose-from-list, its export and import.</summary>
    [Collection("host")]
    public class MultiButtonWindowTests : HostTest
    {
        /// <summary>
        /// Header and Lines name the two tables that both tests read and that ClientAdds writes.
        /// </summary>
        private const string Header = "@BOY_99_MBC";
        private const string Lines = "@BOY_99_MBCL";

        public MultiButtonWindowTests(StartedHost host) : base(host)
        {
        }

        private static string[] Captions(string code)
        {
            // Ordering by LineId means the comparisons also check the order of the lines.
            return Query("SELECT U_BOY_CAP FROM [" + Lines + "] WHERE Code = '" + code + "' ORDER BY LineId").Rows.Cast<System.Data.DataRow>().Select(r => (string)r[0]).ToArray();
        }

        [Fact]
        public void A_multi_button_made_from_the_choose_from_list_of_a_button_line_is_stored_and_handed_to_the_line()
        {
            Menu("BOY_BUTTONS_CONFIG", new B1Form("Main menu", "169", BoFormBorderStyle.fbs_Fixed, 300, 300, false));
            var configuration = Last(ConfigurationForm.FormType);
            App.ActivateMenuItem("1282");
            Press(configuration, "BOY_B1");

            // The list of multi-buttons the client opens for the line's cell, with the module's New button.
            ChooseFromListOpens(configuration, "BOY_M1", "BOY_M1mb", 1, "BOY_CFL1");
            // The client's list window is built by hand with the header data source and Cancel.
            // Its load event lets the module add BOY_99_1, the New button pressed next.
            var list = new B1Form("List of Multi Buttons", "9999", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            list.DBDatasources.Add(Header);
            list.Buttons.Add("2", "Cancel", 65);
            Item(list, BoEventTypes.et_FORM_LOAD, "", true);
            Press(list, "BOY_99_1");
            var form = Last(MultiButtonForm.FormType);
            Assert.Equal(BoFormMode.fm_ADD_MODE, form.Mode);
            // New opens the window in add mode with a generated code that starts with MB-.
            var code = form.DBDatasources[Header].GetValueAsString("Code");
            Assert.StartsWith("MB-", code);

            form.EditTexts["BOY_E2"].ValueAsString = "Documents";
            Press(form, "BOY_B1");
            var lines = form.Matrixes["BOY_M1"];
            // Row 1 of BOY_M1 is filled after BOY_B1 is pressed on the new window.
            lines.Columns["BOY_M1d"].SetValue(1, "Order");
            lines.Columns["BOY_M1b"].SetValue(1, "036");

            // A universal function line without its function is refused.
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains(Text("AllLinesWithUniversalFunctionFuntionTypeNeedAUniversalFunctionCode"), App.StatusBarTexts);

            lines.Columns["BOY_M1b"].SetValue(1, "002");
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            // Once the before pass succeeds with 002, ClientAdds stores the header and lines. The
            // add data event comes next, and only then the after pass, as the client orders them.
            ClientAdds(form, Header, Lines);
            FormData(form, BoEventTypes.et_FORM_DATA_ADD, "BOY_99_MBC");
            Item(form, BoEventTypes.et_ITEM_PRESSED, "1", false);

            Assert.Equal(new[] { "Order" }, Captions(code));
            // The new code is written back into row 1's BOY_M1mb cell of the configuration window,
            // and the multi-button window is closed.
            Assert.Equal(code, configuration.Matrixes["BOY_M1"].Columns["BOY_M1mb"].GetValueAsString(1));
            Assert.DoesNotContain(form.UniqueID, B1Form.GetFormsOfType(MultiButtonForm.FormType).Select(f => f.UniqueID));
            Assert.True(MultiButtonController.ExistMultiButton(code));
        }

        [Fact]
        public void A_multi_button_is_exported_and_imported_alone_and_with_others()
        {
            // MB-IE is stored directly with two lines through the import controller. Refresh runs
            // before the window is opened on it.
            MultiButtonImportExportController.AddUdoObject(new Model.MultiButtonConfiguration(0, "MB-IE", "Exported", new System.Collections.Generic.List<Model.MultiButtonConfigurationLine>
            {
                new Model.MultiButtonConfigurationLine("", 1, "Invoice", "004", ""),
                new Model.MultiButtonConfigurationLine("", 2, "Payment", "006", ""),
            }), false);
            MultiButtonController.Refresh();
            var folder = NewFolder();
            MultiButtonForm.OpenForm("MB-IE");
            var form = Last(MultiButtonForm.FormType);

            // Export, "This": the file chosen in the save dialog.
            var file = Path.Combine(folder, "exported.xml");
            App.MessageBoxAnswers.Enqueue(1);
            AnswerDialog("Save As", file);
            // BOY_B4 exports. Its message box answer and save path were queued just before the
            // press.
            Press(form, "BOY_B4");
            Assert.Contains("<Caption>Payment</Caption>", File.ReadAllText(file));

            // Import, "One": the file fills a new multi-button in the window.
            form.Select();
            App.MessageBoxAnswers.Enqueue(1);
            AnswerDialog("Open", file);
            // BOY_B3 imports. A single file fills a new record in add mode, carrying both of its
            // lines.
            Press(form, "BOY_B3");
            Assert.Equal(BoFormMode.fm_ADD_MODE, form.Mode);
            Assert.Equal("Exported", form.DBDatasources[Header].GetValueAsString("Name"));
            Assert.Equal(2, form.DBDatasources[Lines].Size);

            // Import, "Multiple": the folder's multi-button exists already, so it is offered unticked with a new code.
            App.MessageBoxAnswers.Enqueue(2);
            AnswerDialog("Browse For Folder", folder);
            // Answer 2 picks folder import. The folder's exported.xml carries code MB-IE, which is
            // already stored.
            Press(form, "BOY_B3");
            var import = Last(MultiButtonImportExportForm.FormType);
            var rows = import.DataTables["BOY_6"];
            Assert.Equal("N", rows.GetValueAsString("BOY_6a", 0));
            Assert.Equal("Y", rows.GetValueAsString("BOY_6g", 0));
            // Pressing BOY_11 with no row ticked is refused with NoConfigurationsSelected. Ticking
            // BOY_6a on row 0 lets the second press import.
            Press(import, "BOY_11");
            Assert.Contains(Text("NoConfigurationsSelected"), App.StatusBarTexts);
            rows.SetValue("BOY_6a", 0, "Y");
            Press(import, "BOY_11");
            // The new code is read from column BOY_3b of window BOY_99_IRF. Its stored lines must
            // match the exported ones.
            var newCode = Last("BOY_99_IRF").DataTables["BOY_3"].GetValueAsString("BOY_3b", 0);
            Assert.NotEqual("MB-IE", newCode);
            Assert.Equal(new[] { "Invoice", "Payment" }, Captions(newCode));

            // Export of several, from a window without a stored record: every multi-button is listed and ticked.
            var exportFolder = Path.Combine(folder, "all");
            Directory.CreateDirectory(exportFolder);
            AnswerDialog("Browse For Folder", exportFolder);
            // The window holds the unsaved imported record, so BOY_B4 leads to the folder export
            // without a message box answer. BOY_12 then writes the files.
            Press(form, "BOY_B4");
            Press(Last(MultiButtonImportExportForm.FormType), "BOY_12");
            // The file name repeats the new code twice and puts the description, Exported, in
            // brackets.
            Assert.Contains("MultiButton - " + newCode + " - " + newCode + " (Exported).xml", Directory.GetFiles(exportFolder).Select(Path.GetFileName));
        }
    }
}
