/*
 * Tests for the tab-control module's key handling. The fixture resets the application and database
 * and starts the add-on once, with this module and the shared module. Each test's constructor then
 * replaces the table contents with a single entry: form type 139, item 4, next item 16. Tests
 * build a sales order form and pass key-down events straight to the module's EventItem. They then
 * check which item is active and whether the event still bubbles.
 */
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using TabControl.Control;
using Xunit;

namespace TabControl.Tests
{
    /// <summary>Starts the framework once on the stand-in host with the module, as 012 joins it.</summary>
    public class HostFixture
    {
        /// <summary>
        /// Runs once for the whole class through IClassFixture. XDG_CONFIG_HOME is pointed at a
        /// new, uniquely named temp folder, so anything written under that location starts empty.
        /// </summary>
        public HostFixture()
        {
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            // Both resets come before Start, so the add-on starts against an empty host and
            // database.
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(addonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            // ScriptingMode and RequireFileForAdo are set before Start, so they are already in
            // force while the modules start.
            Addon.Start(addonData, new AddonModules { Module, new Shared.Module(addonData) });
        }

        public Module Module { get; private set; }
    }

    public class TabControlTests : IClassFixture<HostFixture>
    {
        private readonly Module _module;

        public TabControlTests(HostFixture host)
        {
            _module = host.Module;
            // Deleting first leaves exactly one entry however many tests ran before. Refresh then
            // makes the controller read that entry rather than what it held before.
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_61_TABCTRL]");
            SAPbobsCOM.StandInDatabase.Query(
                "INSERT INTO [@BOY_61_TABCTRL] (Code, Name, U_BOY_FORMTYPE, U_BOY_ITEMUID, U_BOY_NEXTUID) VALUES ('1', '1', '139', '4', '16')");
            ConfigurationController.Refresh();
        }

        private static B1Form OpenSalesOrder()
        {
            // Form type "139" matches U_BOY_FORMTYPE of the stored entry, and item UIDs 4 and 16
            // match U_BOY_ITEMUID and U_BOY_NEXTUID.
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 50);
            form.UserDatasources.Add("U2", BoDataType.dt_SHORT_TEXT, 50);
            form.UserDatasources.Add("U3", BoDataType.dt_SHORT_TEXT, 50);
            form.EditTexts.Add("4", "Customer", "U1", 100);
            form.EditTexts.Add("5", "Name", "U2", 100);
            form.EditTexts.Add("16", "Remarks", "U3", 100);
            return form;
        }

        /// <summary>
        /// Builds a before-action key-down on one item, with the key code in CharPressed and no
        /// modifier unless one is given.
        /// </summary>
        private static B1ItemEvent Key(B1Form form, string itemUid, int key, BoModifiersEnum modifiers = BoModifiersEnum.mt_None)
        {
            return new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, EventType = BoEventTypes.et_KEY_DOWN, BeforeAction = true, CharPressed = key, Modifiers = modifiers }, true);
        }

        [Fact]
        public void Stored_entries_are_listed_for_the_configuration_overview_and_filter_the_key_events_to_their_forms()
        {
            Assert.Equal(new[] { "139" }, ConfigurationController.GetAllTabControlEntries().Select(x => x.FormType));

            // 012 merges each sub-module's filter into the add-on's.
            var filter = _module.SetupEventFilter();
            // Single fails the test if the merged filter has no key-down entry or more than one.
            var keyDown = Enumerable.Range(0, filter.Count).Select(i => filter[i]).Single(e => e.EventType == BoEventTypes.et_KEY_DOWN);
            Assert.Equal(new[] { "139" }, keyDown.Forms.Select(f => f.FormType));
        }

        [Fact]
        public void Tab_in_a_configured_item_moves_the_focus_to_the_configured_next_item()
        {
            var form = OpenSalesOrder();
            // Key code 9 in item 4, the item that has an entry, without modifiers.
            var tab = Key(form, "4", 9);

            _module.EventItem(tab, form);

            Assert.Equal("16", form.InnerForm.ActiveItem);
            // BubbleEvent false means the event is stopped after the module moved the focus
            // itself.
            Assert.False(tab.BubbleEvent);
        }

        [Fact]
        public void Other_keys_shift_tab_and_items_without_an_entry_keep_the_clients_order()
        {
            var form = OpenSalesOrder();
            // One case for each exception: code 13 in item 4, 9 with shift in item 4, and 9 in
            // item 5, which has no entry.
            var events = new[] { Key(form, "4", 13), Key(form, "4", 9, BoModifiersEnum.mt_SHIFT), Key(form, "5", 9) };

            foreach (var e in events) _module.EventItem(e, form);

            // None of the three may move the focus to 16, the configured next item.
            Assert.NotEqual("16", form.InnerForm.ActiveItem);
            Assert.True(events.All(e => e.BubbleEvent));
        }
    }
}
