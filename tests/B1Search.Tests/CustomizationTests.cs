using System;
using System.IO;
using System.Linq;
using System.Threading;
using B1Search.View;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1Search.Tests
{
    /// <summary>The configuration window, the search customization window and the import/export of customizations through them.</summary>
    public class CustomizationTests : HostTest
    {
        public CustomizationTests(StartedHost host) : base(host)
        {
        }

        /// <summary>The customization window, from the configuration window's button.</summary>
        private B1Form OpenCustomizationWindow()
        {
            Menu("BOY_63_CONFIG");
            // The configuration window's BOY_2 button opens the customization window, and Last
            // takes the newest form of that type rather than one left open earlier.
            Press(Last("BOY_63_03"), "BOY_2");
            return Last(SearchCustomizationForm.FormType);
        }

        /// <summary>The SQL editor hosted in the customization window (a Windows Forms control in the form's window).</summary>
        private System.Windows.Forms.Control SqlEditor(B1Form form)
        {
            var window = App.Forms.Item(form.UniqueID).Window;
            // Polls up to 100 times, 50 ms apart (about five seconds), because the hosted editor
            // can appear after the form does, and throws if it never shows.
            for (var i = 0; i < 100; i++)
            {
                // The editor is matched by its type's name, so no reference to the editor's
                // library is needed here.
                var editor = All(window).FirstOrDefault(c => c.GetType().Name == "Scintilla");
                if (editor != null) return editor;
                Thread.Sleep(50);
            }

            throw new InvalidOperationException("The SQL editor is not shown");
        }

        /// <summary>
        /// Walks depth-first, yielding each child before its own descendants; the starting control
        /// itself is never yielded.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> All(System.Windows.Forms.Control control)
        {
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                yield return child;
                foreach (var inner in All(child)) yield return inner;
            }
        }

        private static string Text(System.Windows.Forms.Control control)
        {
            // Windows Forms controls belong to the thread that created them, so from another
            // thread the text is read through Invoke.
            return control.InvokeRequired ? (string)control.Invoke((Func<string>)(() => control.Text)) : control.Text;
        }

        [Fact]
        public void The_configuration_window_refuses_a_limit_of_zero_and_saves_a_positive_one()
        {
            Menu("BOY_63_CONFIG");
            var form = Last("BOY_63_03");
            var data = form.DBDatasources["@BOY_63_CONFIG"];
            // The stored limit starts at 100, and the last step writes 100 back so later tests on
            // the shared host see the default.
            Assert.Equal(100, data.GetValueAsInteger("U_BOY_63_SRL"));

            data.SetValue("U_BOY_63_SRL", "0");
            form.SwitchToUpdate();
            // Zero is refused on the before pass, so Press returns false and raises no after pass.
            Assert.False(Press(form, "1"));
            Assert.Contains(App.StatusBarTexts, t => t.Contains("bigger than zero"));

            data.SetValue("U_BOY_63_SRL", "25");
            Press(form, "1");
            Assert.Equal(25, Convert.ToInt32(Query("SELECT U_BOY_63_SRL FROM [@BOY_63_CONFIG] WHERE Code = 'Setup'").Rows[0][0]));

            data.SetValue("U_BOY_63_SRL", "100");
            Press(form, "1");
        }

        [Fact]
        public void A_custom_search_entered_in_its_window_is_stored_and_offered_on_the_toolbar()
        {
            Menu("BOY_63_01");
            var toolbar = B1Form.GetFirstFormOfType("BOY_63_01");
            var form = OpenCustomizationWindow();
            App.ActivateMenuItem("1282");
            var data = form.DBDatasources["@BOY_63_SCONFIG"];

            // OK on the empty window is refused before any field is filled, with a status text
            // about the group name.
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains(App.StatusBarTexts, t => t.Contains("group name"));

            data.SetValue("Name", "Partners by code");
            data.SetValue("U_BOY_GNAME", "Partners");
            data.SetValue("U_BOY_RESTRING", "{CardCode}");
            var editor = SqlEditor(form);
            editor.Invoke((Action)(() => editor.Text = "SELECT CardCode FROM OCRD WHERE CardCode LIKE '%{SearchTerm}%'"));
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            var code = data.GetValueAsString("Code");
            // Once the module accepts OK, the record is stored as the client would store it, and
            // the data add event lets the module offer the search on the toolbar under the value
            // 999_ followed by the code.
            ClientAdds(form, "@BOY_63_SCONFIG");
            FormData(form, BoEventTypes.et_FORM_DATA_ADD, "BOY_63_SCONFIG", code);

            Assert.Equal("SELECT CardCode FROM OCRD WHERE CardCode LIKE '%{SearchTerm}%'", Query("SELECT U_BOY_SQL FROM [@BOY_63_SCONFIG] WHERE Code = '" + code + "'").Rows[0][0]);
            Assert.Equal("Partners by code", toolbar.ButtonComboboxes["BOY_3"].ValidValues["999_" + code].Description);
        }

        [Fact]
        public void One_search_exported_from_its_window_to_a_file_is_imported_again_under_a_new_code()
        {
            var code = AddCustomSearch("Export one", "SELECT CardCode, CardName FROM OCRD WHERE CardName LIKE '%{SearchTerm}%'");
            var file = Path.Combine(NewFolder(), "search.xml");
            // The customization is opened on its code, as the configuration overview does; the client loads it.
            SearchCustomizationForm.OpenForm(code);
            var form = Last(SearchCustomizationForm.FormType);
            FormData(form, BoEventTypes.et_FORM_DATA_LOAD, "BOY_63_SCONFIG", code);

            // The queued answer takes the message box the export shows, and AnswerDialog supplies
            // the file chosen in the Save As dialog.
            App.MessageBoxAnswers.Enqueue(1);
            AnswerDialog("Save As", file);
            Press(form, "BOY_8");
            Assert.Contains("Export one", File.ReadAllText(file));

            App.MessageBoxAnswers.Enqueue(1);
            AnswerDialog("Open", file);
            Press(form, "BOY_7");

            var data = form.DBDatasources["@BOY_63_SCONFIG"];
            Assert.Equal("Export one", data.GetValueAsString("Name"));
            // The import keeps the name and the SQL but stores the search under a code of its own.
            Assert.NotEqual(code, data.GetValueAsString("Code"));
            Assert.Equal("SELECT CardCode, CardName FROM OCRD WHERE CardName LIKE '%{SearchTerm}%'", Text(SqlEditor(form)));
        }

        [Fact]
        public void Searches_exported_to_a_folder_in_the_import_export_window_are_imported_from_it_again()
        {
            AddCustomSearch("Export many", "SELECT CardCode, CardName FROM OCRD");
            var folder = NewFolder();
            var form = OpenCustomizationWindow();

            // The folder is answered before BOY_8 is pressed, and the export window receives it in
            // its BOY_14 field.
            AnswerDialog("Browse For Folder", folder);
            Press(form, "BOY_8");
            var export = Last(ImportExportForm.FormType);
            Assert.Equal(folder, export.UserDatasources["BOY_14"].ValueAsString);
            App.MessageBoxAnswers.Enqueue(1);
            Press(export, "BOY_12");
            Assert.Contains(Directory.GetFiles(folder), f => File.ReadAllText(f).Contains("Export many"));

            App.MessageBoxAnswers.Enqueue(2);
            AnswerDialog("Browse For Folder", folder);
            Press(form, "BOY_7");
            var import = Last(ImportExportForm.FormType);
            App.MessageBoxAnswers.Enqueue(1);
            Press(import, "BOY_11");

            // A count of 2 shows that the import adds the exported search beside the existing one
            // instead of replacing it.
            Assert.Equal(2, Convert.ToInt32(Query("SELECT COUNT(*) FROM [@BOY_63_SCONFIG] WHERE Name = 'Export many'").Rows[0][0]));
        }
    }
}
