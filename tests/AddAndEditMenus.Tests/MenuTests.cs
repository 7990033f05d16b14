/*
 * Checks the menu module against rows written straight into its two configuration tables: one
 * table lists the menus to add and the other lists existing menus to rename. After each insert the
 * matching controller is refreshed, and then either the module's whole start-up or a single
 * MenuItemController step runs. Each test then reads the client's menus or message boxes. AddMenu
 * is the one path for added-menu rows, so every such row is active and its controller is always
 * refreshed.
 */
using AddAndEditMenus.Control;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using Xunit;

namespace AddAndEditMenus.Tests
{
    public class MenuTests : HostTest
    {
        public MenuTests(StartedHost host) : base(host)
        {
        }

        /// <summary>
        /// Writes one added-menu row, using the code as both Code and Name, 'Y' in the flag column,
        /// 0 and '1' in the two fixed columns, the excluded users and the function. It then
        /// refreshes AddMenuController, so the next module call works from this row.
        /// </summary>
        private static void AddMenu(string code, string menuUid, string title, string parent, string users, string function)
        {
            SAPbobsCOM.StandInDatabase.Query(string.Format(
                "INSERT INTO [@BOY_60_ANM] (Code, Name, U_BOY_60_AC, U_BOY_60_MU, U_BOY_60_T, U_BOY_60_PMU, U_BOY_60_P, U_BOY_60_U, U_BOY_60_US, U_BOY_60_F) " +
                "VALUES ('{0}', '{0}', 'Y', '{1}', '{2}', '{3}', 0, '{4}', '1', '{5}')", code, menuUid, title, parent, users, function));
            AddMenuController.Refresh();
        }

        [Fact]
        public void Start_up_adds_the_configured_menus_and_renames_existing_ones()
        {
            // The second row names the first row's menu as its parent, so start-up has to build
            // the popup before it can place the item under it.
            AddMenu("1", "BOY_TEST_POP", "My tools", "43520", "", "");
            AddMenu("2", "BOY_TEST_ITEM", "Run it", "BOY_TEST_POP", "", "UF_RUN");
            // A rename row: menu 1536 with the old title 'Sales' and the new title 'Selling';
            // EditMenuController is refreshed next so the row is read.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [@BOY_60_EEM] (Code, Name, U_BOY_60_MU2, U_BOY_60_OT, U_BOY_60_NT) VALUES ('1', '1', '1536', 'Sales', 'Selling')");
            EditMenuController.Refresh();

            // SetupData both adds the configured menus and applies the renames, which is why a
            // single call is enough for all four asserts.
            Host.Module.SetupData();

            var popup = Application.Current.Menus.Item("BOY_TEST_POP");
            Assert.Equal("My tools", popup.String);
            Assert.Equal(BoMenuType.mt_POPUP, popup.Type);
            Assert.Equal("Run it", Application.Current.Menus.Item("BOY_TEST_ITEM").String);
            Assert.Equal("Selling", Application.Current.Menus.Item("1536").String);
        }

        [Fact]
        public void A_renamed_menu_that_no_longer_exists_does_not_stop_the_later_renames()
        {
            // The first rename targets a menu that is never created; the second, with the later
            // code, targets one that exists.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [@BOY_60_EEM] (Code, Name, U_BOY_60_MU2, U_BOY_60_OT, U_BOY_60_NT) VALUES ('1', '1', 'BOY_TEST_GONE', 'Gone', 'Still gone')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [@BOY_60_EEM] (Code, Name, U_BOY_60_MU2, U_BOY_60_OT, U_BOY_60_NT) VALUES ('2', '2', '2048', 'Sales - A/R', 'Invoicing')");
            EditMenuController.Refresh();

            // SetNewMenuTitles goes through the rename rows; the assert shows that the failed
            // first row still lets the second row's title through.
            MenuItemController.SetNewMenuTitles();

            Assert.Equal("Invoicing", Application.Current.Menus.Item("2048").String);
        }

        [Fact]
        public void Menus_excluded_for_the_current_user_are_not_added()
        {
            // The current user's name in the users column makes this user one the menu is kept
            // from.
            AddMenu("1", "BOY_TEST_HIDDEN", "Hidden", "43520", Addon.CurrentUsername, "");

            MenuItemController.CreateNewMenus(false);

            Assert.False(Application.Current.Menus.Exists("BOY_TEST_HIDDEN"));
        }

        /// <summary>The function is stored as the universal functions' configuration window stores it.</summary>
        [Fact]
        public void Choosing_an_added_menu_runs_its_universal_function()
        {
            // Builds a Message-type universal function with the code UF_RUN that the added menu
            // row then refers to.
            var function = UniversalFunctions.Model.Configuration.CreateEmptyInstance();
            function.Code = "UF_RUN";
            function.Name = "UF_RUN";
            function.Function = UniversalFunctions.Module.GetPaneLevelAsString(UniversalFunctions.UniversalFunctionTypes.Message);
            function.Message = new ConfigurationMessage("Ran from the added menu", "MSG", false);
            // Any earlier record with this code is removed first, so the add starts from a clean
            // slate for UF_RUN whatever ran before.
            UdoController.RemoveUdo(new[] { function.Code });
            UdoController.AddUdoObject(function, false);
            ConfigurationController.Refresh();
            AddMenu("1", "BOY_TEST_ITEM", "Run it", "43520", "", "UF_RUN");

            // Chooses the added menu with a fixed main form passed as the active form, sending the
            // before and after passes as the client does.
            Menu("BOY_TEST_ITEM", new B1Form("Main", "BOY_TEST_MAIN", BoFormBorderStyle.fbs_Fixed, 300, 200, false));

            // Exactly one message box with the configured text is expected: the function runs once
            // for the menu choice.
            Assert.Equal(new[] { "Ran from the added menu" }, App.MessageBoxTexts);
        }
    }
}
