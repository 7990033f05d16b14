/*
 * Works the right-click menu configuration window through the module's handlers, using helpers
 * that pass each event both before and after its action. Tests fill the window, store it with
 * AddConfiguration and check the stored header and lines. They then right-click a window of the
 * configured type and choose the new entries to see their action in the output or in message
 * boxes. Other tests check the add or edit entry offered on a window's right-click menu, the
 * refusal of a second empty configuration for form type 139, which the host stores at start-up,
 * and export and import through a file.
 */
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace RightClickMenuCreator.Tests
{
    /// <summary>The configuration window (BOY_I7_RCMC_CONFIG) as the user works it.</summary>
    public class ConfigurationTests : HostTest
    {
        public ConfigurationTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void The_window_stores_a_configuration_whose_entry_then_runs_on_its_window()
        {
            // A client window is passed as the active form when the configuration menu is chosen;
            // the window that opens is then the last of its type.
            Menu("BOY_I7_RCMCCONFIG", ClientForm("169"));
            var form = Last("BOY_I7_RCMC_CONFIG");
            form.EditTexts["BOY_E1"].ValueAsString = "133";
            // BOY_B4 is pressed before each entry's caption is filled in; the second test presses
            // it twice for two entries.
            Press(form, "BOY_B4");
            form.EditTexts["BOY_E5"].ValueAsString = "Periods";
            form.ComboBoxes["BOY_CB3"].SelectByValue("009");

            // AddConfiguration stores the header and lines under MAX(DocEntry) + 1, so the stored
            // record is found below by its form type.
            Assert.True(AddConfiguration(form));

            var stored = Query("SELECT DocEntry FROM [@BOY_I7_RCMCHEAD] WHERE U_BOY_FORMTYPE = '133'").Rows[0][0];
            Assert.Equal("Periods", Query("SELECT U_BOY_CAPTION FROM [@BOY_I7_RCMCLINE] WHERE DocEntry = " + stored).Rows[0][0]);
            var invoice = ClientForm("133");
            RightClick(invoice, true);
            var entry = "BOY_I7_" + stored + "_1";
            Assert.Equal("Periods", App.Menus.Item(entry).String);
            // The output count is taken first so that only lines written after choosing the entry
            // are checked.
            var before = App.Output.Count;
            Menu(entry, invoice);
            RightClick(invoice, false);

            // The entry's action shows in the output as menu 1596.
            Assert.Contains(App.Output.Skip(before), l => l.StartsWith("[menu] 1596"));
        }

        /// <summary>Entry 2's caption is confirmed, then a universal function (a message) is chosen for it: each entry runs its own action.</summary>
        [Fact]
        public void A_universal_function_chosen_for_an_added_entry_is_run_by_that_entry_alone()
        {
            // A message function RCMC_MSG that shows "Second entry" is stored and the cache
            // refreshed before the window opens, so the window can find it.
            var function = UniversalFunctions.Model.Configuration.CreateEmptyInstance();
            function.Code = function.Name = "RCMC_MSG";
            function.Function = UniversalFunctions.Module.GetPaneLevelAsString(UniversalFunctions.UniversalFunctionTypes.Message);
            function.Message = new UniversalFunctions.Model.ConfigurationMessage("Second entry", "MSG", false);
            UniversalFunctions.Control.UdoController.AddUdoObject(function, false);
            UniversalFunctions.Control.ConfigurationController.Refresh();
            Menu("BOY_I7_RCMCCONFIG", ClientForm("169"));
            var form = Last("BOY_I7_RCMC_CONFIG");
            form.EditTexts["BOY_E1"].ValueAsString = "142";
            Press(form, "BOY_B4");
            form.EditTexts["BOY_E5"].ValueAsString = "Periods";
            form.ComboBoxes["BOY_CB3"].SelectByValue("009");
            Press(form, "BOY_B4");
            form.EditTexts["BOY_E5"].ValueAsString = "Message";
            // The after pass of the caption's validate is sent only when the before pass is not
            // refused.
            if (Item(form, BoEventTypes.et_VALIDATE, "BOY_E5", true, true)) Item(form, BoEventTypes.et_VALIDATE, "BOY_E5", false, true);
            var chosen = new SAPbouiCOM.DataTable();
            chosen.ExecuteQuery("SELECT 'RCMC_MSG' AS Code");
            // The choose-from-list event on BOY_E8 is sent before with no selection, then after
            // with a table whose Code is RCMC_MSG, attaching the function to the entry being
            // edited.
            foreach (var before in new[] { true, false })
            {
                Host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = "BOY_E8", ColUID = "", Row = -1, FormMode = (int)form.Mode,
                    EventType = BoEventTypes.et_CHOOSE_FROM_LIST, BeforeAction = before, ActionSuccess = !before, ChooseFromListUID = "BOY_CFL1", SelectedObjects = before ? null : chosen }, true), form);
            }

            Assert.True(AddConfiguration(form));

            var stored = Query("SELECT DocEntry FROM [@BOY_I7_RCMCHEAD] WHERE U_BOY_FORMTYPE = '142'").Rows[0][0];
            var window = ClientForm("142");
            RightClick(window, true);
            var output = App.Output.Count;
            Menu("BOY_I7_" + stored + "_1", window);
            Assert.Contains(App.Output.Skip(output), l => l.StartsWith("[menu] 1596"));
            // Entry 1 runs menu 1596 and does not show the message.
            Assert.DoesNotContain("Second entry", App.MessageBoxTexts);
            output = App.Output.Count;
            Menu("BOY_I7_" + stored + "_2", window);
            RightClick(window, false);

            Assert.Contains("Second entry", App.MessageBoxTexts);
            // Entry 2 shows the message and does not run menu 1596.
            Assert.DoesNotContain(App.Output.Skip(output), l => l.StartsWith("[menu] 1596"));
        }

        [Fact]
        public void A_second_configuration_for_a_window_without_entries_is_refused()
        {
            Menu("BOY_I7_RCMCCONFIG", ClientForm("169"));
            var form = Last("BOY_I7_RCMC_CONFIG");
            // Form type 139 already has a configuration from start-up, and this one has no
            // entries, so both reasons appear below.
            form.EditTexts["BOY_E1"].ValueAsString = "139";

            Assert.False(AddConfiguration(form));

            Assert.Contains(App.StatusBarTexts, t => t.Contains("Configuration for formtype 139 already exists") && t.Contains("You need at least one menuitem"));
            // The refused add leaves only the start-up row for 139.
            Assert.Equal(1, Query("SELECT COUNT(*) FROM [@BOY_I7_RCMCHEAD] WHERE U_BOY_FORMTYPE = '139'").Rows[0][0]);
        }

        [Fact]
        public void A_super_user_adds_a_configuration_to_any_window_from_its_right_click_menu()
        {
            var window = ClientForm("150");

            // Window 150 has no configuration, so its right-click menu offers the entry with the
            // "Add" caption.
            RightClick(window, true);
            Assert.Equal("Add right click menus to this window", App.Menus.Item("BOY_I7_ADDMENUES").String);
            Menu("BOY_I7_ADDMENUES", window);
            RightClick(window, false);

            Assert.Equal("150", Last("BOY_I7_RCMC_CONFIG").EditTexts["BOY_E1"].ValueAsString);
            // The after-action right-click removes the entry again.
            Assert.False(App.Menus.Exists("BOY_I7_ADDMENUES"));
        }

        [Fact]
        public void A_super_user_edits_the_configuration_of_a_window_from_its_right_click_menu()
        {
            var salesOrder = ClientForm("139");

            RightClick(salesOrder, true);
            Assert.Equal("Edit right click menus to this window", App.Menus.Item("BOY_I7_ADDMENUES").String);
            Menu("BOY_I7_ADDMENUES", salesOrder);
            RightClick(salesOrder, false);

            var form = Last("BOY_I7_RCMC_CONFIG");
            // The form-data load event makes the window show the record. Its three grid rows are
            // the three lines stored at start-up, and the first caption is "Posting periods".
            FormData(form, BoEventTypes.et_FORM_DATA_LOAD);

            Assert.Equal("139", form.EditTexts["BOY_E1"].ValueAsString);
            Assert.Equal(3, form.Grids["BOY_G1"].Rows.Count);
            Assert.Equal("Posting periods", form.EditTexts["BOY_E5"].ValueAsString);
        }

        [Fact]
        public void Importing_an_inactive_configuration_stores_it_inactive()
        {
            var lines = new System.Collections.Generic.List<Model.ConfigurationLine>
            {
                new Model.ConfigurationLine("", "", "009", 0, true, "Posting periods", "", "1", "G9", "", true, false, true, "", "", Shared.Model.UserSetting.Exclude),
            };

            // The second constructor argument, false, makes the configuration inactive. The test
            // expects ImportAll to return false and still finds a header row for 143 with
            // U_BOY_ACTIVE set to "N".
            Assert.False(Control.ImportExportController.ImportAll(new[] { new Model.Configuration(0, false, "", "Inactive menus", "143", Shared.Model.UserSetting.Exclude, "", lines) }));

            Assert.Equal("N", Query("SELECT U_BOY_ACTIVE FROM [@BOY_I7_RCMCHEAD] WHERE U_BOY_FORMTYPE = '143'").Rows[0][0]);
        }

        [Fact]
        public void Export_writes_a_configuration_and_import_reads_it_into_a_new_one()
        {
            var salesOrder = ClientForm("139");
            RightClick(salesOrder, true);
            Menu("BOY_I7_ADDMENUES", salesOrder);
            RightClick(salesOrder, false);
            var form = Last("BOY_I7_RCMC_CONFIG");
            FormData(form, BoEventTypes.et_FORM_DATA_LOAD);
            // The GUID in the file name keeps each run's file apart.
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rcmc-" + System.Guid.NewGuid().ToString("N") + ".xml");

            // The dialog answer is queued before the press that opens the dialog.
            AnswerDialog("Save As", file);
            Press(form, "BOY_B3");
            Assert.Contains("By SQL", System.IO.File.ReadAllText(file));

            Menu("BOY_I7_RCMCCONFIG", ClientForm("169"));
            form = Last("BOY_I7_RCMC_CONFIG");
            AnswerDialog("Open", file);
            Press(form, "BOY_B2");
            // The form type is changed to 149, because 139 is already configured and would be
            // refused.
            form.EditTexts["BOY_E1"].ValueAsString = "149";
            Assert.True(AddConfiguration(form));

            var stored = Query("SELECT DocEntry FROM [@BOY_I7_RCMCHEAD] WHERE U_BOY_FORMTYPE = '149'").Rows[0][0];
            // Ordered by U_BOY_POS, the imported captions match the three exported lines in order.
            Assert.Equal(new object[] { "Posting periods", "By SQL", "Hidden by SQL" },
                Query("SELECT U_BOY_CAPTION FROM [@BOY_I7_RCMCLINE] WHERE DocEntry = " + stored + " ORDER BY U_BOY_POS").Rows.Cast<System.Data.DataRow>().Select(r => r[0]).ToArray());
        }
    }
}
