/*
 * Drives the function-button configuration window through the shared host, as a user would. The
 * user adds, refuses, finds, duplicates and removes configurations stored in the header and line
 * tables. ClientSaves plays the client's OK: the module's before check on "1" can stop it.
 * Otherwise the test stores the form's data, reports the add to the module and sends the after
 * press. The tests check the right-click menu text switching from add to edit and the refusal
 * messages. They also check that removal asks first.
 */
using System;
using System.Linq;
using FunctionButtons.Control;
using FunctionButtons.View;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace FunctionButtons.Tests
{
    /// <summary>The configuration window: a configuration added, duplicated and removed as the user does it.</summary>
    [Collection("host")]
    public class ConfigurationWindowTests : HostTest
    {
        private const string Header = "@BOY_BUTTONS_EX";
        private const string Lines = "@BOY_BUTTONSL";

        public ConfigurationWindowTests(StartedHost host) : base(host)
        {
        }

        private static int Count(string sql)
        {
            // Returns the first column of the first row as an int, for COUNT(*) queries.
            return Convert.ToInt32(Query(sql).Rows[0][0]);
        }

        /// <summary>OK on the object's window: the module checks it, the client stores it, the module hears of it.</summary>
        private bool ClientSaves(B1Form form)
        {
            // A false return means the module blocked the before press, and nothing is stored.
            if (!Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true)) return false;
            // The rows are stored before the module hears of the add, and the after press comes
            // last, as the client does it.
            ClientAdds(form, Header, Lines);
            FormData(form, BoEventTypes.et_FORM_DATA_ADD, "BOY_BUTTON_UDO_EX");
            Item(form, BoEventTypes.et_ITEM_PRESSED, "1", false);
            return true;
        }

        [Fact]
        public void Buttons_added_to_a_window_by_right_click_are_stored_and_put_on_the_window_type()
        {
            // A fresh window of type 150: with no configuration yet, the right-click menu offers
            // to add buttons.
            var item = new B1Form("Item Master Data", "150", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            RightClick(item, true);
            Assert.Equal(Text("AddFunctionButtonsToThisWindow"), App.Menus.Item("BOY_BUTTONS_ADD").String);
            Menu("BOY_BUTTONS_ADD", item);
            RightClick(item, false);
            var form = Last(ConfigurationForm.FormType);
            // The new configuration takes the window's type and gets one line whose uid starts
            // with BOY_99.
            Assert.Equal("150", form.EditTexts["BOY_55"].ValueAsString);
            var lines = form.Matrixes["BOY_M1"];
            Assert.Equal(1, lines.RowCount);
            var uid = lines.Columns["BOY_M1b"].GetValueAsString(1);
            Assert.StartsWith("BOY_99", uid);
            lines.Columns["BOY_M1a"].SetValue(1, "Menu");
            lines.Columns["BOY_M1f"].SetValue(1, "036");

            // A universal function line without its function is refused.
            Assert.False(ClientSaves(form));
            Assert.Contains(App.MessageBoxTexts, t => t.Contains(Text("MissingUfCode")));

            lines.Columns["BOY_M1f"].SetValue(1, "025");
            lines.Columns["BOY_M1j"].SetValue(1, "BOY_TEST_MENU");
            Assert.True(ClientSaves(form));

            // The stored code starts with "FB-"; once saved, the window no longer shows it.
            var code = (string)Query("SELECT Code FROM [" + Header + "] WHERE U_BOY_FTEX = '150'").Rows[0][0];
            Assert.StartsWith("FB-", code);
            Assert.NotEqual(code, form.DBDatasources[Header].GetValueAsString("Code"));
            // On form load, a new window of the same type gets the button with its stored caption
            // under the same uid.
            item = new B1Form("Item Master Data", "150", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            Item(item, BoEventTypes.et_FORM_LOAD, "", false);
            Assert.Equal("Menu", item.Buttons[uid].Caption);
            RightClick(item, true);
            // With a stored configuration, the menu now offers editing.
            Assert.Equal(Text("EditFunctionButtonsOnThisWindow"), App.Menus.Item("BOY_BUTTONS_ADD").String);
            RightClick(item, false);
        }

        /// <summary>The stand-in's own "1" in add mode: its before pass reaches the module's checks, which refuse it; nothing is stored.</summary>
        [Fact]
        public void OK_in_add_mode_without_form_type_or_function_is_refused_and_nothing_stored()
        {
            // The row count is taken first, to show at the end that nothing was added.
            var stored = Count("SELECT COUNT(*) FROM [" + Header + "]");
            Menu("BOY_BUTTONS_CONFIG", new B1Form("Main menu", "169", BoFormBorderStyle.fbs_Fixed, 300, 300, false));
            var form = Last(ConfigurationForm.FormType);
            form.Mode = BoFormMode.fm_ADD_MODE;
            Menu("1282", form);
            // BOY_B1 gives the matrix a first line to fill.
            Press(form, "BOY_B1");
            var lines = form.Matrixes["BOY_M1"];
            lines.Columns["BOY_M1a"].SetValue(1, "Menu");
            lines.Columns["BOY_M1f"].SetValue(1, "036");

            _IApplicationEvents_ItemEventEventHandler toModule = (string formUid, ref ItemEvent info, out bool bubble) =>
            {
                var pVal = new B1ItemEvent(info, true);
                Host.Module.EventItem(pVal, form);
                bubble = pVal.BubbleEvent;
            };
            App.ItemEvent += toModule;
            try
            {
                form.Buttons["1"].Click();
            }
            finally
            {
                // Unhooked in finally so later tests do not send events through this form's
                // handler.
                App.ItemEvent -= toModule;
            }

            // One message names both gaps: no form type and no function code.
            Assert.Contains(App.MessageBoxTexts, t => t.Contains(Text("NoFormtypeWasProvidedInTheConfiguration")) && t.Contains(Text("MissingUfCode")));
            Assert.DoesNotContain("Operation completed successfully", App.StatusBarTexts);
            Assert.Equal(stored, Count("SELECT COUNT(*) FROM [" + Header + "]"));
        }

        /// <summary>"Edit function buttons on this window" on a window that has buttons opens their configuration found.</summary>
        [Fact]
        public void Edit_function_buttons_on_a_configured_window_opens_its_configuration_found()
        {
            // A configuration for type 60110 with one button, stored through the helper in
            // FunctionButtonTests.
            FunctionButtonTests.Store("60110", FunctionButtonTests.Button("BOY_991", "Launcher", "034"));
            var code = (string)Query("SELECT Code FROM [" + Header + "] WHERE U_BOY_FTEX = '60110'").Rows[0][0];
            var window = new B1Form("Journal Entry", "60110", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            RightClick(window, true);
            Assert.Equal(Text("EditFunctionButtonsOnThisWindow"), App.Menus.Item("BOY_BUTTONS_ADD").String);
            Menu("BOY_BUTTONS_ADD", window);
            RightClick(window, false);

            var form = Last(ConfigurationForm.FormType);
            // Found by its code, the window opens in OK mode on the stored record, with Launcher
            // on its first line.
            Assert.Equal(BoFormMode.fm_OK_MODE, form.Mode);
            Assert.Equal(code, form.EditTexts["BOY_18"].ValueAsString);
            Assert.Equal("Launcher", form.Matrixes["BOY_M1"].Columns["BOY_M1a"].GetValueAsString(1));
        }

        [Fact]
        public void A_configuration_found_in_the_window_is_duplicated_and_removed()
        {
            FunctionButtonTests.Store("60100", FunctionButtonTests.Button("BOY_991", "Launcher", "034"), FunctionButtonTests.Button("BOY_992", "Nothing", "037"));
            var original = (string)Query("SELECT Code FROM [" + Header + "] WHERE U_BOY_FTEX = '60100'").Rows[0][0];
            Menu("BOY_BUTTONS_CONFIG", new B1Form("Main menu", "169", BoFormBorderStyle.fbs_Fixed, 300, 300, false));
            var form = Last(ConfigurationForm.FormType);
            // Find: the window opens in the client's find mode, the code typed, OK finds the record and reports the data load.
            form.EditTexts["BOY_18"].ValueAsString = original;
            form.Buttons["1"].Click();
            // The data load is reported to the module by hand after OK.
            FormData(form, BoEventTypes.et_FORM_DATA_LOAD, "BOY_BUTTON_UDO_EX");
            Assert.Equal("60100", form.DBDatasources[Header].GetValueAsString("U_BOY_FTEX"));

            // After menu 1287 the window is in add mode under a new code.
            Menu("1287", form);
            Assert.Equal(BoFormMode.fm_ADD_MODE, form.Mode);
            var copy = form.DBDatasources[Header].GetValueAsString("Code");
            Assert.NotEqual(original, copy);
            Assert.True(ClientSaves(form));
            // The copy stores both lines in their original order.
            Assert.Equal(new[] { "Launcher", "Nothing" }, Query("SELECT U_BOY_K FROM [" + Lines + "] WHERE Code = '" + copy + "' ORDER BY LineId").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));

            // Removing asks first; "No" keeps it.
            form = ConfigurationForm.OpenForm(copy);
            // Each queued answer is the button the next message box returns: 2 keeps the record, 1
            // confirms removal. Menu's result is false when the removal is stopped.
            App.MessageBoxAnswers.Enqueue(2);
            Assert.False(Menu("1283", form));
            App.MessageBoxAnswers.Enqueue(1);
            Assert.True(Menu("1283", form));
            // The test deletes the rows itself as the client would, then reports the delete.
            Query("DELETE FROM [" + Lines + "] WHERE Code = '" + copy + "'");
            Query("DELETE FROM [" + Header + "] WHERE Code = '" + copy + "'");
            FormData(form, BoEventTypes.et_FORM_DATA_DELETE, "BOY_BUTTON_UDO_EX");
            // Only the original remains for type 60100.
            Assert.Equal(new[] { original }, ConfigurationController.GetConfigurations().Where(c => c.FormType == "60100").Select(c => c.Code));
        }
    }
}
