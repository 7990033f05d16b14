/*
 * Tests that configure function buttons for two window types and then drive the module the way the
 * client would: load a window, press a button, pick a combo entry or right-click, and check the
 * windows, output lines, status-bar and message-box texts that result. The constructor seeds
 * queries, menus, one universal function, one multi-button and the button configurations, and it
 * does this only once because the guard is a static field. Each test then builds its own window
 * and sends it a load event through the helpers inherited from HostTest, so the module adds the
 * stored buttons before anything is pressed.
 */
using System.Collections.Generic;
using System.Linq;
using FunctionButtons.Control;
using FunctionButtons.Model;
using FunctionButtons.View;
using SAPbouiCOM;
using SBO.UI;
using Shared.Model;
using Xunit;

namespace FunctionButtons.Tests
{
    /// <summary>
    /// The buttons of a configured window and what each function does. Sales orders (139) get one button per
    /// function; partners (134) an order button and the data launcher.
    /// </summary>
    [Collection("host")]
    public class FunctionButtonTests : HostTest
    {
        /// <summary>
        /// Static, so the program made by NewProgram outlives each test instance; its being null is
        /// the sign that the one-time setup below has not run yet.
        /// </summary>
        private static string _program;
        /// <summary>
        /// The external-program test reads from this file the value that the program was started
        /// with.
        /// </summary>
        private static string _argumentsFile;

        public FunctionButtonTests(StartedHost host) : base(host)
        {
            // xUnit builds a new instance for every test, so without this check the rows, menus
            // and configurations would be added again on every run of the constructor.
            if (_program != null) return;
            _program = NewProgram(out _argumentsFile);

            // The client's user queries: query 7 "Open orders" in the category "Sales" of the user queries menu.
            Query("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('C20000', 'Maxi Teq', 'C')");
            Query("INSERT INTO OQCN (CategoryId, CatName) VALUES (3, 'Sales')");
            Query("INSERT INTO OUQR (IntrnalKey, QCategory, QName) VALUES (7, 3, 'Open orders')");
            // The menu entries copy the category and the query name so that the query button's
            // choice can be seen in the output as "BOY_TEST_Q7 (Open orders)".
            var category = App.Menus.Item("53248").SubMenus.Add("BOY_TEST_QCAT", "Sales", BoMenuType.mt_POPUP, 0);
            category.SubMenus.Add("BOY_TEST_Q7", "Open orders", BoMenuType.mt_STRING, 0);
            // The menu that the BOY_991 button on sales orders names in its arguments.
            App.Menus.Item("43520").SubMenus.Add("BOY_TEST_MENU", "Test menu", BoMenuType.mt_STRING, 0);

            // UF_FB shows a message box that is not modal ("Hello from the button"); both the
            // BOY_995 button and the second multi-button line run it.
            var message = UniversalFunctions.Model.Configuration.CreateEmptyInstance();
            message.Code = message.Name = "UF_FB";
            message.Function = UniversalFunctions.Module.GetPaneLevelAsString(2);
            message.Message = new UniversalFunctions.Model.ConfigurationMessage("Hello from the button", "MSG", false);
            UniversalFunctions.Control.UdoController.AddUdoObject(message, false);
            // Reloads the controller's configurations after the add, so the new function can be
            // found when a button refers to it.
            UniversalFunctions.Control.ConfigurationController.Refresh();

            // Line order sets the order of the combo entries: the load test expects "Posting
            // periods" and then "Greeting", and the configuration window expects 2 lines.
            MultiButtonImportExportController.AddUdoObject(new MultiButtonConfiguration(0, "MB-TEST", "More", new List<MultiButtonConfigurationLine>
            {
                new MultiButtonConfigurationLine("", 1, "Posting periods", "009", ""),
                new MultiButtonConfigurationLine("", 2, "Greeting", "036", "UF_FB"),
            }), false);
            MultiButtonController.Refresh();

            // In "[$4]" the 4 names the Customer field; the program test expects "C20000" in the
            // arguments file, the value that LoadSalesOrder puts in field 4. BOY_997 takes "seven"
            // so that a query argument which is not a number can be refused.
            Store("139", Button("BOY_991", "Open menu", "025", arguments: "BOY_TEST_MENU"),
                Button("BOY_992", "Search", "000", target: "4", identifier: "C2"),
                Button("BOY_993", "Query", "038", arguments: "7"),
                Button("BOY_994", "Program", "035", arguments: _program + "|[$4]"),
                Button("BOY_995", "Function", "036", universalFunction: "UF_FB"),
                Button("BOY_996", "More", "042", multiButton: "MB-TEST"),
                Button("BOY_997", "Bad query", "038", arguments: "seven"));
            // The UIDs repeat those on the sales order, because each set of buttons belongs to its
            // own window type.
            Store("134", Button("BOY_991", "Order", "002"), Button("BOY_992", "Launcher", "034"));
        }

        internal static ConfigurationButton Button(string uid, string caption, string function, string target = "", string identifier = "",
            string arguments = "", string universalFunction = "", string multiButton = "")
        {
            return new ConfigurationButton(uid, caption, true, true, false, function, target, "", identifier, arguments, universalFunction, multiButton, "");
        }

        /// <summary>
        /// Every call saves one configuration record for the window type and then refreshes, so
        /// buttons stored later are seen as well.
        /// </summary>
        internal static void Store(string formType, params ConfigurationButton[] buttons)
        {
            ImportExportController.AddUdoObject(new Configuration(null, formType, 0, 0, 80, "", UserSetting.Exclude, buttons.ToList(), true, "Buttons of " + formType, ""), false, "");
            ConfigurationController.Refresh();
        }

        /// <summary>
        /// Field 4 is bound to U1 and its value is set before the load event, so the buttons read
        /// "C20000" when they are pressed.
        /// </summary>
        private B1Form LoadSalesOrder()
        {
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            form.Buttons.Add("1", "OK", 65);
            form.Buttons.Add("2", "Cancel", 65);
            form.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 50);
            form.EditTexts.Add("4", "Customer", "U1", 100);
            form.UserDatasources["U1"].ValueAsString = "C20000";
            Item(form, BoEventTypes.et_FORM_LOAD, "", false);
            return form;
        }

        /// <summary>
        /// The mode is set before the load event; the data launcher test changes it later, because
        /// the launcher only opens in OK mode.
        /// </summary>
        private B1Form LoadPartner(BoFormMode mode)
        {
            var form = new B1Form("Business Partner Master Data", "134", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            // The client shows the partner's record.
            var record = App.Forms.Item(form.UniqueID).DataSources.DBDataSources.Add("OCRD");
            var conditions = new Conditions();
            var condition = conditions.Add();
            condition.Alias = "CardCode";
            condition.CondVal = "C20000";
            record.Query(conditions);
            form.InnerForm.Mode = mode;
            Item(form, BoEventTypes.et_FORM_LOAD, "", false);
            return form;
        }

        /// <summary>
        /// Counts the lines first and copies the new ones with ToList, so only output written by
        /// the action is returned, and nothing written afterwards.
        /// </summary>
        private IEnumerable<string> OutputOf(System.Action action)
        {
            var before = App.Output.Count;
            action();
            return App.Output.Skip(before).ToList();
        }

        [Fact]
        public void Loading_a_configured_window_adds_its_function_buttons()
        {
            var salesOrder = LoadSalesOrder();

            Assert.Equal("Open menu", salesOrder.Buttons["BOY_991"].Caption);
            Assert.Equal(new[] { "Posting periods", "Greeting" }, salesOrder.ButtonComboboxes["BOY_996"].InnerButtonCombo.ValidValues.Cast<ValidValue>().Select(v => v.Description));
        }

        [Fact]
        public void Opening_a_configured_system_window_without_a_height_keeps_its_height()
        {
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            // The height is taken before the load event and must stay the same after the module
            // has added its buttons.
            var height = form.Height;

            Item(form, BoEventTypes.et_FORM_LOAD, "", true);

            Assert.Equal(height, form.Height);
        }

        [Fact]
        public void Windows_without_a_configuration_get_no_buttons()
        {
            // No configuration is stored for 940, so no item with a BOY_99 UID may appear.
            var form = new B1Form("Inventory Transfer", "940", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            Item(form, BoEventTypes.et_FORM_LOAD, "", false);

            Assert.DoesNotContain(form.InnerForm.Items.Cast<SAPbouiCOM.Item>(), i => i.UniqueID.StartsWith("BOY_99"));
        }

        [Fact]
        public void A_user_menu_button_chooses_its_menu()
        {
            var salesOrder = LoadSalesOrder();

            Assert.Contains("[menu] BOY_TEST_MENU (Test menu)", OutputOf(() => Press(salesOrder, "BOY_991")));
        }

        [Fact]
        public void A_formatted_search_button_types_the_identifier_into_its_target_and_starts_the_search()
        {
            var salesOrder = LoadSalesOrder();

            var output = OutputOf(() => Press(salesOrder, "BOY_992"));

            Assert.Equal("4", salesOrder.ActiveItem);
            // Assert.Equal compares the sequence, so the identifier has to be typed first and the
            // menu chosen after it.
            Assert.Equal(new[] { "[keys] C2", "[menu] 7425" }, output.Where(l => l.StartsWith("[keys]") || l.StartsWith("[menu]")));
        }

        [Fact]
        public void A_user_query_button_chooses_the_query_in_the_user_queries_menu_and_refuses_a_query_that_is_no_number()
        {
            var salesOrder = LoadSalesOrder();

            Assert.Contains("[menu] BOY_TEST_Q7 (Open orders)", OutputOf(() => Press(salesOrder, "BOY_993")));

            Press(salesOrder, "BOY_997");
            // Only the start is checked, because the status text goes on with a part in brackets
            // after the localised message.
            Assert.Contains(App.StatusBarTexts, t => t.StartsWith(Text("UserDefinedMenuNeedAMenuUid") + " ("));
        }

        [Fact]
        public void An_external_program_button_starts_the_program_with_the_windows_value()
        {
            var salesOrder = LoadSalesOrder();

            Press(salesOrder, "BOY_994");

            Assert.Equal("C20000", WaitForFile(_argumentsFile));
        }

        [Fact]
        public void A_universal_function_button_runs_the_function()
        {
            var salesOrder = LoadSalesOrder();

            Press(salesOrder, "BOY_995");

            Assert.Contains("Hello from the button", App.MessageBoxTexts);
        }

        [Fact]
        public void A_multi_button_runs_the_function_of_the_chosen_entry()
        {
            var salesOrder = LoadSalesOrder();
            var combo = salesOrder.ButtonComboboxes["BOY_996"];

            combo.InnerButtonCombo.Select("Greeting", BoSearchKey.psk_ByDescription);
            // The selection alone runs nothing; the combo-select event makes the module run the
            // function of the chosen line, here UF_FB.
            Item(salesOrder, BoEventTypes.et_COMBO_SELECT, "BOY_996", false);

            Assert.Contains("Hello from the button", App.MessageBoxTexts);
        }

        [Fact]
        public void An_order_button_on_a_partner_opens_an_order_for_the_partner()
        {
            var partner = LoadPartner(BoFormMode.fm_OK_MODE);
            B1Form order = null;
            // The client opens a new sales order window on its menu 2050.
            _IApplicationEvents_MenuEventEventHandler client = (ref MenuEvent pVal, out bool bubble) =>
            {
                // Lets the event go on so the module still sees the menu after the window has
                // opened.
                bubble = true;
                if (pVal.MenuUID != "2050" || pVal.BeforeAction) return;
                order = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
                order.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 50);
                order.EditTexts.Add("4", "Customer", "U1", 100);
                order.Select();
            };
            // The handler stays attached only while the button is pressed and is removed in
            // finally, so later tests do not get extra order windows.
            App.MenuEvent += client;
            try
            {
                Press(partner, "BOY_991");
            }
            finally
            {
                App.MenuEvent -= client;
            }

            // The module fills the new order's Customer field with the code of the partner that is
            // shown.
            Assert.Equal("C20000", order.Items["4"].ItemValue);
        }

        [Fact]
        public void The_data_launcher_button_opens_the_launcher_for_the_shown_partner_only_in_ok_mode()
        {
            var partner = LoadPartner(BoFormMode.fm_ADD_MODE);
            Press(partner, "BOY_992");
            // In add mode the press shows only the status text and opens no launcher window.
            Assert.Contains(Text("TheFormNeedsToBeInOkModeInOrderForDatalauncherToBeActivated"), App.StatusBarTexts);

            partner.InnerForm.Mode = BoFormMode.fm_OK_MODE;
            Press(partner, "BOY_992");
            Assert.Equal("C20000", Last(DataLauncherForm.FormType).UserDatasources["BOY_18"].ValueAsString);
        }

        [Fact]
        public void Right_clicking_a_universal_function_or_multi_button_goes_to_its_configuration()
        {
            var salesOrder = LoadSalesOrder();

            // A right-click with the first flag true adds only the menu that fits the clicked
            // button; the one for multi-buttons must not be there.
            RightClick(salesOrder, true, "BOY_995");
            Assert.True(App.Menus.Exists("BOY_BUTTONS_GT_UF"));
            Assert.False(App.Menus.Exists("BOY_BUTTONS_GT_MB"));
            Menu("BOY_BUTTONS_GT_UF", salesOrder);
            RightClick(salesOrder, false, "BOY_995");
            Assert.Equal("UF_FB", Last(UniversalFunctions.View.ConfigurationForm.FormType).DBDatasources["@BOY_41_FUNCTIONS"].GetValueAsString("Code"));

            RightClick(salesOrder, true, "BOY_996");
            Menu("BOY_BUTTONS_GT_MB", salesOrder);
            RightClick(salesOrder, false, "BOY_996");
            var multiButton = Last(MultiButtonForm.FormType);
            Assert.Equal("MB-TEST", multiButton.DBDatasources["@BOY_99_MBC"].GetValueAsString("Code"));
            Assert.Equal(2, multiButton.DBDatasources["@BOY_99_MBCL"].Size);
            // The menu is taken away again once the right-click with the second flag false has
            // run.
            Assert.False(App.Menus.Exists("BOY_BUTTONS_GT_MB"));

            // The arrow of the multi-button's universal function goes on to the function.
            Item(multiButton, BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_M1", true, "BOY_M1c", 2);
            Assert.Equal(2, B1Form.GetFormsOfType(UniversalFunctions.View.ConfigurationForm.FormType).Count(f => f.DBDatasources["@BOY_41_FUNCTIONS"].GetValueAsString("Code") == "UF_FB"));
        }
    }
}
