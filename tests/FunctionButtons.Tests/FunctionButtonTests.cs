using System.Collections.Generic;
using System.IO;
using System.Linq;
using FunctionButtons.Control;
using FunctionButtons.Model;
using FunctionButtons.View;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Shared.Model;
using Xunit;

namespace FunctionButtons.Tests
{
    /// <summary>Starts the framework once on the stand-in host with the module and the shared module, as the program joins them.</summary>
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
            Addon.Start(AddonData, new AddonModules { Module, new Shared.Module(AddonData) });

            // One configuration for sales orders: a button that opens the user menu BOY_TEST_MENU.
            Application.Current.Menus.Item("43520").SubMenus.Add("BOY_TEST_MENU", "Test menu", BoMenuType.mt_STRING, 0);
            var button = new ConfigurationButton("BOY_991", "Open menu", true, true, false, "025", "", "", "", "BOY_TEST_MENU", "", "", "");
            ImportExportController.AddUdoObject(new Configuration(null, "139", 0, 0, 80, "", UserSetting.Exclude, new List<ConfigurationButton> { button }, true, "Sales order buttons", ""), false, "");
            ConfigurationController.Refresh();
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
    }

    public class FunctionButtonTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture _host;

        public FunctionButtonTests(HostFixture host)
        {
            _host = host;
        }

        private static B1ItemEvent Event(B1Form form, BoEventTypes type, string itemUid = "")
        {
            return new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, EventType = type, BeforeAction = false }, true);
        }

        private B1Form LoadSalesOrder()
        {
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            form.Buttons.Add("1", "OK", 65);
            form.Buttons.Add("2", "Cancel", 65);
            new AllSystemForms(_host.AddonData).EventItem(Event(form, BoEventTypes.et_FORM_LOAD), form);
            return form;
        }

        [Fact]
        public void Loading_a_configured_window_adds_its_function_buttons()
        {
            var salesOrder = LoadSalesOrder();

            Assert.Equal("Open menu", salesOrder.Buttons["BOY_991"].Caption);
        }

        [Fact]
        public void Pressing_a_function_button_runs_its_function()
        {
            var salesOrder = LoadSalesOrder();
            var before = Application.Current.Output.Count;

            new AllSystemForms(_host.AddonData).EventItem(Event(salesOrder, BoEventTypes.et_ITEM_PRESSED, "BOY_991"), salesOrder);

            Assert.Contains(Application.Current.Output.Skip(before), l => l.Contains("BOY_TEST_MENU"));
        }

        [Fact]
        public void Editing_the_buttons_of_a_window_opens_its_configuration()
        {
            var salesOrder = LoadSalesOrder();

            new ConfigurationForm(_host.AddonData).EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_BUTTONS_ADD", BeforeAction = true }, true), salesOrder);

            var configuration = B1Form.GetFormsOfType(ConfigurationForm.FormType).Last();
            var code = SAPbobsCOM.StandInDatabase.Query("SELECT Code FROM [@BOY_BUTTONS_EX] WHERE U_BOY_FTEX = '139'").Rows[0][0];
            Assert.Equal(code, configuration.DBDatasources["@BOY_BUTTONS_EX"].GetValueAsString("Code"));
        }

        [Fact]
        public void Windows_without_a_configuration_get_no_buttons()
        {
            var form = new B1Form("Item", "150", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            new AllSystemForms(_host.AddonData).EventItem(Event(form, BoEventTypes.et_FORM_LOAD), form);

            Assert.DoesNotContain(form.InnerForm.Items.Cast<SAPbouiCOM.Item>(), i => i.UniqueID.StartsWith("BOY_99"));
        }
    }
}
