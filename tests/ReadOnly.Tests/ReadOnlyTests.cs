using System.Linq;
using System.Reflection;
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
            SharedModule = new Shared.Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, SharedModule });
            // 012's configuration row, as its setup stores it, with no additional superusers.
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE [@BOY_B1UP_CONFIG] (Code TEXT, Name TEXT, U_BOY_SUPERUSER TEXT)");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [@BOY_B1UP_CONFIG] (Code, Name, U_BOY_SUPERUSER) VALUES ('Setup', 'Setup', '')");
            // anna is a regular user (SUPERUSER N) who appears in the user picker; the tests
            // choose her to limit a rule to someone other than the running user.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OUSR (USERID, INTERNAL_K, USER_CODE, U_NAME, SUPERUSER, GROUPS) VALUES (81, 81, 'anna', 'Anna', 'N', 1)");
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
        public Shared.Module SharedModule { get; private set; }
    }

    /// <summary>
    /// The module's own handlers get the host's events; every test starts with no rules.
    /// </summary>
    public class ReadOnlyTests : IClassFixture<HostFixture>
    {
        private readonly Module _module;
        private readonly Shared.Module _shared;

        public ReadOnlyTests(HostFixture host)
        {
            _module = host.Module;
            _shared = host.SharedModule;
            // The fixture is shared by every test in the class. Rules saved by an earlier test are
            // deleted here, and the controller is refreshed so it matches the emptied table.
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
            // Code, Name and the item uid all take the item uid. For example, AddRule("4", add:
            // false, ok: true) stores U_BOY_ADD N and U_BOY_OK Y for form type 139, with find off
            // and no users.
            SAPbobsCOM.StandInDatabase.Query(string.Format(
                "INSERT INTO [@BOY_A2_READONLY] (Code, Name, U_BOY_ITEMUID, U_BOY_FORMTYPE, U_BOY_ADD, U_BOY_OK, U_BOY_FIND, U_BOY_USR, U_BOY_USRS, U_BOY_CATE) " +
                "VALUES ('{0}', '{0}', '{0}', '139', '{1}', '{2}', 'N', '', '0', '')", itemUid, add ? "Y" : "N", ok ? "Y" : "N"));
            // Refreshing after the insert is what lets the controller see the new rule; without it
            // the handlers would still work from the emptied table.
            ConfigurationController.Refresh();
        }

        private static B1ItemEvent ItemEvent(B1Form form, string itemUid, BoEventTypes type, bool before)
        {
            // FormMode is read from the form when the event is built, so a test must switch the
            // form's mode before calling this.
            return new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, EventType = type, BeforeAction = before, FormMode = (int)form.Mode }, true);
        }

        private static B1RightClickEvent RightClick(B1Form form, bool before, string itemUid = "", string colUid = "", int row = -1)
        {
            // Empty item and column uids with row -1 make the right-click fall on the window
            // itself rather than on an item.
            return new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, ColUID = colUid, Row = row, BeforeAction = before }, true);
        }

        private void Menu(string menuUid, B1Form form)
        {
            // Only the after pass of the menu is sent.
            _module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = false }, true), form);
        }

        /// <summary>The superuser right-clicks the window and chooses the entry: its items are listed.</summary>
        private B1Form OpenConfiguration(B1Form form)
        {
            // The before pass adds the make-read-only entry for a superuser, and the after pass
            // takes it off again.
            _module.EventRightClick(RightClick(form, true), form);
            Assert.True(Application.Current.Menus.Exists(MenuItems.MakeReadOnly));
            Menu(MenuItems.MakeReadOnly, form);
            _module.EventRightClick(RightClick(form, false), form);
            Assert.False(Application.Current.Menus.Exists(MenuItems.MakeReadOnly));
            return B1Form.GetFormsOfType(ConfigurationForm.FormType).Last();
        }

        private static int RowOf(B1Form configuration, string itemUid)
        {
            var rows = configuration.DataTables["BOY_A2_01"];
            // Single fails the test when the item is missing from the list or appears twice.
            return Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("BOY_A2_01a", i) == itemUid);
        }

        private void Update(B1Form configuration)
        {
            // The form goes into update mode first, and only the before pass of the press on 1 is
            // sent; that pass is where the module saves the rules.
            configuration.SwitchToUpdate();
            _module.EventItem(ItemEvent(configuration, "1", BoEventTypes.et_ITEM_PRESSED, true), configuration);
        }

        [Fact]
        public void Superusers_right_click_make_read_only_and_the_saved_rule_locks_the_open_form()
        {
            var salesOrder = OpenSalesOrder();
            salesOrder.SwitchToOK();

            var configuration = OpenConfiguration(salesOrder);
            // Checking column BOY_A2_01d on item 4's row gives a saved rule with OK Y and ADD N,
            // as the asserts below show.
            configuration.DataTables["BOY_A2_01"].SetValue("BOY_A2_01d", RowOf(configuration, "4"), true);
            Update(configuration);

            var saved = SAPbobsCOM.StandInDatabase.Query("SELECT U_BOY_FORMTYPE, U_BOY_OK, U_BOY_ADD FROM [@BOY_A2_READONLY] WHERE U_BOY_ITEMUID = '4'");
            Assert.Equal("139", saved.Rows.Cast<System.Data.DataRow>().Single()[0]);
            Assert.Equal("Y", saved.Rows[0][1]);
            Assert.Equal("N", saved.Rows[0][2]);
            // The order is already in OK mode, so saving the rule disables item 4 on the open
            // order without any further event.
            Assert.False(salesOrder.Items["4"].Enabled);
        }

        [Fact]
        public void The_right_click_entry_is_not_offered_to_other_users_nor_on_excluded_windows()
        {
            // With the manager row demoted and the cached user information cleared, the
            // right-click check must see a non-superuser. The finally block restores both, so
            // later tests keep a superuser.
            SAPbobsCOM.StandInDatabase.Query("UPDATE OUSR SET SUPERUSER = 'N' WHERE USER_CODE = 'manager'");
            SBO.Enviroment.UserInformation.ClearCache();
            var salesOrder = OpenSalesOrder();
            try
            {
                _module.EventRightClick(RightClick(salesOrder, true), salesOrder);
                Assert.False(Application.Current.Menus.Exists(MenuItems.MakeReadOnly));
            }
            finally
            {
                SAPbobsCOM.StandInDatabase.Query("UPDATE OUSR SET SUPERUSER = 'Y' WHERE USER_CODE = 'manager'");
                SBO.Enviroment.UserInformation.ClearCache();
            }

            // The window with type -139 is one of the excluded windows, so even the superuser gets
            // no entry on it.
            var udfWindow = new B1Form("User-defined fields", "-139", BoFormBorderStyle.fbs_Fixed, 200, 300, false);
            _module.EventRightClick(RightClick(udfWindow, true), udfWindow);
            Assert.False(Application.Current.Menus.Exists(MenuItems.MakeReadOnly));
        }

        [Fact]
        public void Users_chosen_for_a_rule_in_the_grid_are_saved_with_it_and_shown_again()
        {
            var salesOrder = OpenSalesOrder();
            var configuration = OpenConfiguration(salesOrder);
            var row = RowOf(configuration, "4");
            configuration.DataTables["BOY_A2_01"].SetValue("BOY_A2_01c", row, true);

            // A right-click on the user cell of the chosen grid row, with the picker menu chosen
            // between its two passes, opens the user picker for that row.
            _module.EventRightClick(RightClick(configuration, true, "BOY_A2_03", "BOY_A2_01f", row), configuration);
            Menu("BOY_SBO_SELECTUSERS", configuration);
            _module.EventRightClick(RightClick(configuration, false, "BOY_A2_03", "BOY_A2_01f", row), configuration);
            var picker = B1Form.GetFormsOfType("BOY_SBO_SELECTUSERS").Last();
            var users = picker.DataTables["BOY_3"];
            users.SetValue("CHECKED", Enumerable.Range(0, users.Rows.Count).Single(i => users.GetValueAsString("USERNAME", i) == "anna"), "Y");
            // The picker belongs to the shared module, so its press on BOY_1 goes to that module's
            // handler, which writes the chosen names back into the grid cell.
            _shared.EventItem(ItemEvent(picker, "BOY_1", BoEventTypes.et_ITEM_PRESSED, false), picker);
            Assert.Equal("anna", configuration.DataTables["BOY_A2_01"].GetValueAsString("BOY_A2_01f", row));
            Update(configuration);

            Assert.Equal("anna", SAPbobsCOM.StandInDatabase.Query("SELECT U_BOY_USR FROM [@BOY_A2_READONLY] WHERE U_BOY_ITEMUID = '4'").Rows[0][0]);
            // The rule holds for anna only: the manager's window stays editable.
            salesOrder.SwitchToAdd();
            _module.EventItem(ItemEvent(salesOrder, "4", BoEventTypes.et_CLICK, true), salesOrder);
            Assert.True(salesOrder.Items["4"].Enabled);

            configuration = OpenConfiguration(salesOrder);
            row = RowOf(configuration, "4");
            // A double click on the same cell reopens the picker, and only anna must come back
            // checked, which shows that the stored user list is read back into it.
            _module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = configuration.UniqueID, FormTypeEx = configuration.TypeEx, ItemUID = "BOY_A2_03", ColUID = "BOY_A2_01f", Row = row, EventType = BoEventTypes.et_DOUBLE_CLICK, BeforeAction = true }, true), configuration);
            users = B1Form.GetFormsOfType("BOY_SBO_SELECTUSERS").Last().DataTables["BOY_3"];
            Assert.Equal(new[] { "anna" }, Enumerable.Range(0, users.Rows.Count).Where(i => users.GetValueAsString("CHECKED", i) == "Y").Select(i => users.GetValueAsString("USERNAME", i)));
        }

        [Fact]
        public void A_data_load_and_a_closed_client_window_lock_the_configured_items_again()
        {
            AddRule("4", add: false, ok: true);
            var salesOrder = OpenSalesOrder();
            salesOrder.SwitchToOK();

            // A false first argument sends the before pass, which must leave item 4 enabled; the
            // after pass on the next call is the one that locks it.
            _module.EventFormData(new B1FormDataEvent(false, false, BoEventTypes.et_FORM_DATA_LOAD, "139", salesOrder.UniqueID, "1", "17", true), salesOrder);
            Assert.True(salesOrder.Items["4"].Enabled);
            _module.EventFormData(new B1FormDataEvent(true, false, BoEventTypes.et_FORM_DATA_LOAD, "139", salesOrder.UniqueID, "1", "17", true), salesOrder);
            Assert.False(salesOrder.Items["4"].Enabled);

            // A window opened over the order closes and the client enables the order's items again.
            salesOrder.Items["4"].Enabled = true;
            // ExternalEvent has no public constructor, so it is created through reflection with
            // the form's uid and the B1FormClosed type.
            var closed = (ExternalEvent)System.Activator.CreateInstance(typeof(ExternalEvent), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { salesOrder.UniqueID, ExternalEventType.B1FormClosed }, null);
            _module.EventExternal(closed, salesOrder);
            Assert.False(salesOrder.Items["4"].Enabled);
        }

        [Fact]
        public void Clicking_a_configured_item_locks_it_in_the_configured_mode_only()
        {
            AddRule("4", add: false, ok: true);
            var salesOrder = OpenSalesOrder();

            salesOrder.SwitchToAdd();
            _module.EventItem(ItemEvent(salesOrder, "4", BoEventTypes.et_CLICK, true), salesOrder);
            // The rule has add N, so a click in add mode leaves item 4 enabled.
            Assert.True(salesOrder.Items["4"].Enabled);

            salesOrder.SwitchToOK();
            _module.EventItem(ItemEvent(salesOrder, "4", BoEventTypes.et_CLICK, true), salesOrder);
            // In OK mode the same click disables it.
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
            // Only the after pass of menu 1282 is sent, with the order already in add mode; it
            // must re-enable item 4, which the rule locks in OK mode only.
            _module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "1282", BeforeAction = false }, true), salesOrder);

            Assert.True(salesOrder.Items["4"].Enabled);
        }
    }
}
