using System.IO;
using System.Linq;
using AddAndEditMenus.Control;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace AddAndEditMenus.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the module, the universal functions module and the shared
    /// module, as the program joins them.
    /// </summary>
    public class HostFixture
    {
        public HostFixture()
        {
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new UniversalFunctions.Module(AddonData), new Shared.Module(AddonData) });
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
    }

    /// <summary>Every test starts with no configured menus.</summary>
    public class MenuTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture _host;

        public MenuTests(HostFixture host)
        {
            _host = host;
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_60_ANM]");
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_60_EEM]");
        }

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
            AddMenu("1", "BOY_TEST_POP", "My tools", "43520", "", "");
            AddMenu("2", "BOY_TEST_ITEM", "Run it", "BOY_TEST_POP", "", "UF_RUN");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [@BOY_60_EEM] (Code, Name, U_BOY_60_MU2, U_BOY_60_OT, U_BOY_60_NT) VALUES ('1', '1', '1536', 'Sales', 'Selling')");
            EditMenuController.Refresh();

            _host.Module.SetupData();

            var popup = Application.Current.Menus.Item("BOY_TEST_POP");
            Assert.Equal("My tools", popup.String);
            Assert.Equal(BoMenuType.mt_POPUP, popup.Type);
            Assert.Equal("Run it", Application.Current.Menus.Item("BOY_TEST_ITEM").String);
            Assert.Equal("Selling", Application.Current.Menus.Item("1536").String);
        }

        [Fact]
        public void Menus_excluded_for_the_current_user_are_not_added()
        {
            AddMenu("1", "BOY_TEST_HIDDEN", "Hidden", "43520", Addon.CurrentUsername, "");

            MenuItemController.CreateNewMenus(false);

            Assert.False(Application.Current.Menus.Exists("BOY_TEST_HIDDEN"));
        }

        [Fact]
        public void Choosing_an_added_menu_runs_its_universal_function()
        {
            AddMenu("1", "BOY_TEST_ITEM", "Run it", "43520", "", "UF_RUN");
            var form = new B1Form("Main", "BOY_TEST_MAIN", BoFormBorderStyle.fbs_Fixed, 300, 200, false);

            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_TEST_ITEM", BeforeAction = true }, true), form);

            Assert.Contains(Application.Current.MessageBoxTexts, t => t.Contains("UF_RUN"));
        }
    }
}
