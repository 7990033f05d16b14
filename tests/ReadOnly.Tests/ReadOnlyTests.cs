using System.Linq;
using ReadOnly.Control;
using ReadOnly.View;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace ReadOnly.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the module and the shared module, as
    /// the program joins them (the module's table and fields are created).
    /// </summary>
    public class HostFixture
    {
        public HostFixture()
        {
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new Shared.Module(AddonData) });
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
    }

    /// <summary>
    /// The module's own handlers get the host's events; every test starts with no rules.
    /// </summary>
    public class ReadOnlyTests : IClassFixture<HostFixture>
    {
        private readonly Module _module;
        private readonly AddonData _addonData;

        public ReadOnlyTests(HostFixture host)
        {
            _module = host.Module;
            _addonData = host.AddonData;
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_A2_READONLY]");
            ConfigurationController.Refresh();
        }

        private static B1Form OpenSalesOrder()
        {
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 50);
            form.EditTexts.Add("4", "Customer", "U1", 100);
            return form;
        }

        private static void AddRule(string itemUid, bool add, bool ok)
        {
            SAPbobsCOM.StandInDatabase.Query(string.Format(
                "INSERT INTO [@BOY_A2_READONLY] (Code, Name, U_BOY_ITEMUID, U_BOY_FORMTYPE, U_BOY_ADD, U_BOY_OK, U_BOY_FIND, U_BOY_USR, U_BOY_USRS, U_BOY_CATE) " +
                "VALUES ('{0}', '{0}', '{0}', '139', '{1}', '{2}', 'N', '', '0', '')", itemUid, add ? "Y" : "N", ok ? "Y" : "N"));
            ConfigurationController.Refresh();
        }

        private static B1ItemEvent ItemEvent(B1Form form, string itemUid, BoEventTypes type, bool before)
        {
            return new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, EventType = type, BeforeAction = before, FormMode = (int)form.Mode }, true);
        }

        [Fact]
        public void Configuring_an_item_from_the_menu_saves_the_rule_and_locks_the_open_form()
        {
            var salesOrder = OpenSalesOrder();
            salesOrder.SwitchToOK();

            _module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = MenuItems.MakeReadOnly, BeforeAction = false }, true), salesOrder);
            var configuration = B1Form.GetFormsOfType(ConfigurationForm.FormType).Single();
            var rows = configuration.DataTables["BOY_A2_01"];
            var row = Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("BOY_A2_01a", i) == "4");
            rows.SetValue("BOY_A2_01d", row, true);
            configuration.SwitchToUpdate();
            new ConfigurationForm(_addonData).EventItem(ItemEvent(configuration, "1", BoEventTypes.et_ITEM_PRESSED, true), configuration);

            var saved = SAPbobsCOM.StandInDatabase.Query("SELECT U_BOY_FORMTYPE, U_BOY_OK, U_BOY_ADD FROM [@BOY_A2_READONLY] WHERE U_BOY_ITEMUID = '4'");
            Assert.Equal("139", saved.Rows.Cast<System.Data.DataRow>().Single()[0]);
            Assert.Equal("Y", saved.Rows[0][1]);
            Assert.Equal("N", saved.Rows[0][2]);
            Assert.False(salesOrder.Items["4"].Enabled);
        }

        [Fact]
        public void Clicking_a_configured_item_locks_it_in_the_configured_mode_only()
        {
            AddRule("4", add: false, ok: true);
            var salesOrder = OpenSalesOrder();

            salesOrder.SwitchToAdd();
            _module.EventItem(ItemEvent(salesOrder, "4", BoEventTypes.et_CLICK, true), salesOrder);
            Assert.True(salesOrder.Items["4"].Enabled);

            salesOrder.SwitchToOK();
            _module.EventItem(ItemEvent(salesOrder, "4", BoEventTypes.et_CLICK, true), salesOrder);
            Assert.False(salesOrder.Items["4"].Enabled);
        }

        [Fact]
        public void Switching_to_add_mode_unlocks_an_item_locked_only_in_ok_mode()
        {
            AddRule("4", add: false, ok: true);
            var salesOrder = OpenSalesOrder();
            salesOrder.SwitchToOK();
            _module.EventItem(ItemEvent(salesOrder, "4", BoEventTypes.et_CLICK, true), salesOrder);

            salesOrder.SwitchToAdd();
            _module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "1282", BeforeAction = false }, true), salesOrder);

            Assert.True(salesOrder.Items["4"].Enabled);
        }
    }
}
