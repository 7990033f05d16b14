/*
 * Tests of the administration windows, each opened through its menu entry. The window's data
 * source, matrix or data table is edited as a user would, the window is switched to update mode,
 * and its "1" button is pressed. A first press with an invalid line is refused with a status or
 * message text; after the line is corrected, the stored table row and the controller's read are
 * checked. The database is shared, so the defaults test writes its original values back.
 */
using System.IO;
using System.Linq;
using B1DocumentManager.Control;
using B1DocumentManager.Control.Caches;
using B1DocumentManager.Model;
using SAPbouiCOM;
using Xunit;

namespace B1DocumentManager.Tests
{
    /// <summary>The administration menu: defaults, categories, keywords and templates, each through its window.</summary>
    public class SetupTests : HostTest
    {
        public SetupTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void The_defaults_window_saves_the_shown_settings()
        {
            Menu("BOY_95_09");
            var form = Last("BOY_95_DEFAULT");
            var data = form.DBDatasources["@BOY_95_DEFAULTS"];
            // The defaults row starts with U_BOY_SIF set to "Y".
            Assert.Equal("Y", data.GetValueAsString("U_BOY_SIF"));

            data.SetValue("U_BOY_SIF", "N");
            data.SetValue("U_BOY_ICAFD", "Y");
            form.SwitchToUpdate();
            Press(form, "1");

            // Both changed flags are written to the single defaults row.
            Assert.Equal(new object[] { "N", "Y" }, Query("SELECT U_BOY_SIF, U_BOY_ICAFD FROM [@BOY_95_DEFAULTS]").Rows[0].ItemArray);
            Assert.False(DefaultConfigurationController.GetDefaultConfig().SearchInFiles);
            // The row is set back to its starting values, and the controller's configuration is
            // written back through UpdateDefaultConfig, so later tests share the defaults they
            // started with.
            Query("UPDATE [@BOY_95_DEFAULTS] SET U_BOY_SIF = 'Y', U_BOY_ICAFD = 'N'");
            DefaultConfigurationController.UpdateDefaultConfig(DefaultConfigurationController.GetDefaultConfig());
        }

        [Fact]
        public void Categories_are_added_in_their_window_once_every_line_has_a_folder_and_a_description()
        {
            Menu("BOY_95_10");
            var form = Last("BOY_95_CCF");
            var data = form.DBDatasources["@BOY_95_CATC"];
            var matrix = form.Matrixes["BOY_1"];
            Press(form, "BOY_5");
            // The SAP matrix pattern: GetLineData loads the last line into the data source at
            // offset 0, and SetLineData writes the edited value back to that line.
            matrix.GetLineData(matrix.RowCount);
            data.SetValue("U_BOY_FNAME", 0, "Contracts");
            matrix.SetLineData(matrix.RowCount);
            form.SwitchToUpdate();

            // The new line has a folder name but no description, so the save is refused.
            Assert.False(Press(form, "1"));
            Assert.Contains("One or more lines is missing a name or description", App.StatusBarTexts);

            matrix.GetLineData(matrix.RowCount);
            data.SetValue("U_BOY_DESC", 0, "Signed contracts");
            matrix.SetLineData(matrix.RowCount);
            Press(form, "1");

            // The category is stored with type 1 and read back by the controller as a
            // business-partner category.
            Assert.Equal(new object[] { "Signed contracts", 1 }, Query("SELECT U_BOY_DESC, U_BOY_TYPE FROM [@BOY_95_CATC] WHERE U_BOY_FNAME = 'Contracts'").Rows[0].ItemArray);
            Assert.Contains(CategoryController.GetAllCategorysAsList(), c => c.FolderName == "Contracts" && c.Type == RootType.BusinessPartner);
        }

        [Fact]
        public void Keywords_are_added_in_their_window_and_deleted_from_its_right_click_entry()
        {
            Menu("BOY_95_02");
            var form = Last("BOY_95_KEYS");
            var table = form.DataTables["BOY_2"];
            // New rows in the data table begin at the index equal to the number of keywords that
            // already exist.
            var first = KeywordController.GetKeywords(RootType.BusinessPartner).Count;
            foreach (var row in new[] { first, first + 1 })
            {
                table.SetValue("BOY_2b", row, ((int)KeywordType.Custom).ToString());
                table.SetValue("BOY_2a", row, "STAT");
                table.SetValue("BOY_2c", row, "Status");
            }
            form.SwitchToUpdate();

            // Two rows with the same keyword "STAT" make the save fail with a message box.
            Assert.False(Press(form, "1"));
            Assert.Contains(App.MessageBoxTexts, t => t.Contains("A keyword is used more than once"));

            // Clearing the second row's type and keyword leaves it empty, so only one "STAT" row
            // remains to be saved.
            table.SetValue("BOY_2b", first + 1, "");
            table.SetValue("BOY_2a", first + 1, "");
            table.SetValue("BOY_2e", first, "Draft;Final");
            Press(form, "1");
            form.Mode = BoFormMode.fm_OK_MODE;

            var code = (string)Query("SELECT Code FROM [@BOY_95_KEYS] WHERE U_BOY_KEYWORD = 'STAT' AND U_BOY_V_VAL = 'Draft;Final'").Rows[0][0];
            // After the save, the window's hidden column BOY_2g holds the Code that was given to
            // the stored row.
            Assert.Equal(code, table.GetValueAsString("BOY_2g", first));

            // The delete entry is chosen on the saved row while the right-click entries exist; it
            // asks for confirmation before removing the row.
            var entries = RightClick(form, "BOY_1", "BOY_2a", first, () => Menu("BOY_95_04", form));

            Assert.Contains("BOY_95_04", entries);
            Assert.Contains("Are you sure you want to delete this keyword", App.MessageBoxTexts);
            Assert.Empty(Query("SELECT Code FROM [@BOY_95_KEYS] WHERE U_BOY_KEYWORD = 'STAT'").Rows);
            // The deleted keyword is gone both from the table and from the controller's list.
            Assert.DoesNotContain(KeywordController.GetKeywords(RootType.BusinessPartner), k => k.Keyword == "STAT");
        }

        [Fact]
        public void A_template_chosen_in_the_file_dialog_is_stored_with_its_name()
        {
            var file = Path.Combine(NewFolder(), "offer.docx");
            File.WriteAllText(file, "offer");
            Menu("BOY_95_08");
            var form = Last("BOY_TEMPL");

            // The answer is queued before BOY_6 raises the "Open" dialog, whose path lands in
            // BOY_10.
            AnswerDialog("Open", file);
            Press(form, "BOY_6");
            Assert.Equal(file, form.UserDatasources["BOY_10"].ValueAsString);
            Press(form, "BOY_7");

            // The row added through BOY_7 has no name yet, so the save is refused with a status
            // text.
            Assert.False(Press(form, "1"));
            Assert.Contains(App.StatusBarTexts, t => t.Contains("Template name is missing"));

            var table = form.DataTables["BOY_3"];
            // The name goes on the last row, which is the one just added.
            table.SetValue("BOY_3b", table.Rows.Count - 1, "Offer");
            Press(form, "1");

            // Earlier tests may have stored templates, so only the last stored row is compared.
            Assert.Equal(new object[] { "Offer", file, 1 }, Query("SELECT U_BOY_NAME, U_BOY_PATH, U_BOY_ROOT FROM [@BOY_95_TEMPL]").Rows.Cast<System.Data.DataRow>().Last().ItemArray);
            Assert.Contains(TemplateAdministrationFormController.GetTemplates(RootType.BusinessPartner), t => t.TemplateName == "Offer" && !string.IsNullOrEmpty(t.Code));
        }
    }
}
