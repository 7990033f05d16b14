using System.IO;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace AddAndEditMenus.Tests
{
    /// <summary>The configuration window (BOY_60_AEM) as the user works it.</summary>
    public class ConfigurationTests : HostTest
    {
        private const string NewMenus = "BOY_60_01";

        public ConfigurationTests(StartedHost host) : base(host)
        {
        }

        /// <summary>Opens the window from its menu and adds a line to the new-menus matrix (its UID is suggested).</summary>
        private B1Form OpenWithNewLine(string title, string parent)
        {
            Menu("BOY_60_AAEM");
            var form = Last("BOY_60_AEM");
            Press(form, "BOY_60_03");
            var matrix = form.Matrixes[NewMenus];
            // The cells are set on the last row, the line that the press before added.
            matrix.Columns["Col_2"].SetValue(matrix.RowCount, title);
            matrix.Columns["Col_3"].SetValue(matrix.RowCount, parent);
            // Item passes form.Mode as the event's FormMode, so the handlers see the window in
            // update mode, as after the user edits it.
            form.SwitchToUpdate();
            return form;
        }

        [Fact]
        public void The_window_stores_a_new_menu_and_adds_it_to_the_main_menu()
        {
            var form = OpenWithNewLine("My reports", "43520");
            // The UID is read before the save so that the stored row and the new menu can be found
            // by it.
            var menuUid = form.Matrixes[NewMenus].Columns["Col_1"].GetValueAsString(1);

            Assert.True(Press(form, "1"));

            var stored = Query("SELECT U_BOY_60_T, U_BOY_60_PMU FROM [@BOY_60_ANM] WHERE U_BOY_60_MU = '" + menuUid + "'");
            Assert.Equal("My reports", stored.Rows[0][0]);
            Assert.Equal("43520", stored.Rows[0][1]);
            Assert.Equal("My reports", App.Menus.Item(menuUid).String);
        }

        [Fact]
        public void A_new_menu_without_a_parent_is_refused()
        {
            var form = OpenWithNewLine("No parent", "");

            // False means the before pass refused the press, so the after pass never runs and no
            // row may be stored.
            Assert.False(Press(form, "1"));

            Assert.Contains(App.StatusBarTexts, t => t.Contains("Parent menu uid"));
            Assert.Equal(0, Query("SELECT * FROM [@BOY_60_ANM]").Rows.Count);
        }

        [Fact]
        public void Right_click_on_the_main_menu_offers_the_window_to_a_super_user()
        {
            var mainMenu = MainMenu();

            // Only the before pass is sent; the entry has to exist after it and be gone once the
            // window is open.
            RightClick(mainMenu, true);
            Assert.True(App.Menus.Exists("BOY_60_AAEMRC"));
            Menu("BOY_60_AAEMRC", mainMenu);

            Assert.NotNull(Last("BOY_60_AEM"));
            Assert.False(App.Menus.Exists("BOY_60_AAEMRC"));
        }

        [Fact]
        public void The_choose_menu_window_fills_the_parent_cell()
        {
            var form = OpenWithNewLine("Chosen parent", "");

            DoubleClick(form, NewMenus, "Col_3", 1);
            var choose = Last("BOY_60_CMI");
            var grid = choose.Grids["BOY_2"];
            var row = 0;
            while (grid.DataTable.GetValueAsString("BOY_1a", row) != "43520") row++;
            // A before and an after click select the row before BOY_7 is pressed.
            Item(choose, BoEventTypes.et_CLICK, "BOY_2", true, "BOY_1b", row);
            Item(choose, BoEventTypes.et_CLICK, "BOY_2", false, "BOY_1b", row);
            Press(choose, "BOY_7");

            Assert.Equal("43520", form.Matrixes[NewMenus].Columns["Col_3"].GetValueAsString(1));
            Assert.False(B1Form.IsFormOpen(choose.UniqueID, true));
        }

        [Fact]
        public void Export_writes_the_configuration_and_import_reads_it_back()
        {
            var form = OpenWithNewLine("Exported menu", "43520");
            Press(form, "1");
            var menuUid = form.Matrixes[NewMenus].Columns["Col_1"].GetValueAsString(1);
            var file = Path.Combine(Path.GetTempPath(), "aem-" + System.Guid.NewGuid().ToString("N") + ".xml");

            // The answer is registered before the press that opens the dialog.
            AnswerDialog("Save As", file);
            Press(form, "BOY_60_11");
            Assert.Contains("Exported menu", File.ReadAllText(file));

            form.Close();
            // Emptying the table and reopening leaves the matrix empty, so the title checked at
            // the end can only come from the file.
            Query("DELETE FROM [@BOY_60_ANM]");
            Menu("BOY_60_AAEM");
            form = Last("BOY_60_AEM");
            Assert.Equal(0, form.Matrixes[NewMenus].RowCount);
            AnswerDialog("Open", file);
            Press(form, "BOY_60_10");
            Press(form, "1");

            Assert.Equal("Exported menu", Query("SELECT U_BOY_60_T FROM [@BOY_60_ANM] WHERE U_BOY_60_MU = '" + menuUid + "'").Rows[0][0]);
        }
    }
}
