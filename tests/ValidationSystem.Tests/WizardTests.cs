/*
 * Tests the context menu entries the module adds to client windows: right-clicking registers them,
 * choosing one opens the rule window or the rule overview, and the after-right-click removes them.
 * Entries are checked through App.Menus, opened windows through Last, which takes the newest
 * window of a form type. Rules stored here stay for the whole run, and each test uses a window
 * type of its own so its rule count is predictable.
 */
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using ValidationSystem.Control;
using ValidationSystem.Model;
using ValidationSystem.View;
using Xunit;

namespace ValidationSystem.Tests
{
    /// <summary>The right-click entries on a client window: add a rule for what was clicked, edit the window's rules.</summary>
    public class WizardTests : HostTest
    {
        public WizardTests(StartedHost host) : base(host)
        {
        }

        /// <summary>
        /// Stores a rule with only a name and form type and returns its DocEntry; Single throws if
        /// no rule, or more than one, carries that name.
        /// </summary>
        private static int StoreRule(string name, string formType)
        {
            var rule = ValidationConfig.CreateEmptyConfiguration();
            rule.Name = name;
            rule.Trigger.FormType = formType;
            UdoController.AddUdoObject(rule);
            ConfigurationController.Refresh();
            return ConfigurationController.GetConfigurations().Single(x => x.Name == name).DocEntry;
        }

        [Fact]
        public void The_entry_for_a_pressed_button_opens_a_new_rule_for_that_window_button_and_event()
        {
            var form = OpenClientForm("70020", "");
            form.Buttons.Add("BOY_OK", "OK", 60);

            // Right-clicking the button in the before phase adds the entries; no rule exists for
            // 70020, so no edit entry is offered.
            RightClick(form, "BOY_OK");
            Assert.True(App.Menus.Exists("BOY_40_ADD_NEW_VAL"));
            Assert.True(App.Menus.Exists("BOY_40_WTIIPBS"));
            Assert.False(App.Menus.Exists("BOY_40_EDIT_VAL"));
            // The entry chosen opens a new rule window prefilled from the window, item and event
            // that were clicked.
            Menu("BOY_40_WTIIPBS", form);
            // The after phase of the right-click removes the entries again, as the assertion below
            // checks.
            RightClick(form, "BOY_OK", false);

            Assert.False(App.Menus.Exists("BOY_40_ADD_NEW_VAL"));
            var rule = Last(ValidationConfigForm.FormType).DBDatasources["@BOY_40_CONFIG"];
            Assert.Equal("70020", rule.GetValueAsString("U_BOY_FORM"));
            Assert.Equal("BOY_OK", rule.GetValueAsString("U_BOY_ITM"));
            Assert.Equal((int)BoEventTypes.et_ITEM_PRESSED, rule.GetValueAsInteger("U_BOY_EVT"));
            Assert.Equal((int)ValidationFormMode.AddAndUpdate, rule.GetValueAsInteger("U_BOY_MODE"));
            // A new rule made from a button press is expected to apply in add and update mode and
            // to require a bubbling event.
            Assert.Equal((int)Validation3State.True, rule.GetValueAsInteger("U_BOY_BEA"));
        }

        [Fact]
        public void The_main_menu_window_gets_no_entries()
        {
            // First throws if no window of this type is open, so the test also requires the host
            // to have one.
            RightClick(B1Form.GetFormsOfType("169").First());

            Assert.False(App.Menus.Exists("BOY_40_ADD_NEW_VAL"));
        }

        [Fact]
        public void Edit_opens_the_windows_only_rule_and_lists_several_to_open_one()
        {
            var first = StoreRule("First on 70021", "70021");
            var form = OpenClientForm("70021", "");

            // With exactly one rule on 70021 the edit entry opens that rule directly, in OK mode,
            // not the overview.
            ContextMenu(form, "BOY_40_EDIT_VAL");
            var opened = Last(ValidationConfigForm.FormType);
            Assert.Equal(BoFormMode.fm_OK_MODE, opened.Mode);
            Assert.Equal("First on 70021", opened.DBDatasources["@BOY_40_CONFIG"].GetValueAsString("U_BOY_NAME"));

            var second = StoreRule("Second on 70021", "70021");
            // A second rule on the same window type makes the edit entry show the overview list
            // instead.
            ContextMenu(form, "BOY_40_EDIT_VAL");
            var overview = Last(ValidationOverviewForm.FormType);
            var rows = overview.DataTables["BOY_1"];
            // Rows are read from index 0 and expected in storing order: first, then second.
            Assert.Equal(new[] { first, second }, Enumerable.Range(0, rows.Rows.Count).Select(i => rows.GetValueAsInteger("BOY_2", i)));

            // A link press on row 1 (zero-based, the second row) of matrix BOY_6 opens the rule of
            // that row.
            Item(overview, BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_6", true, "BOY_2", 1);
            Assert.Equal("Second on 70021", Last(ValidationConfigForm.FormType).DBDatasources["@BOY_40_CONFIG"].GetValueAsString("U_BOY_NAME"));
        }
    }
}
