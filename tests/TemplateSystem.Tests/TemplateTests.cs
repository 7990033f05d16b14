/*
 * Tests for the template module, run against the started add-on. Each test starts with both
 * template tables empty and the cache refreshed. A test opens a sales order with customer field 4
 * and drives the module by menu and right-click events. It finds the save or load window the menu
 * opened and presses that window's buttons through a new SaveForm or LoadForm built with the same
 * add-on data. Results are read back from the template tables, the order's field and the status
 * bar.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using TemplateSystem.Control;
using TemplateSystem.Model;
using TemplateSystem.View;
using Xunit;

namespace TemplateSystem.Tests
{
    /// <summary>Starts the framework once on the stand-in host with the module and the shared module, as the program joins them.</summary>
    public class HostFixture
    {
        /// <summary>
        /// Runs once for the class. AddonData is kept as a property because the tests construct
        /// SaveForm and LoadForm with it.
        /// </summary>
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
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
    }

    /// <summary>Every test starts with no templates; the module's own handlers get the host's events.</summary>
    public class TemplateTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture _host;

        public TemplateTests(HostFixture host)
        {
            _host = host;
            // The header and line tables are both cleared, and the cache is refreshed afterwards.
            // Otherwise the controller could still offer templates saved by an earlier test.
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_TEMPLATE]");
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_TEMPLATE_LINES]");
            TemplateController.RefreshCache();
        }

        private static B1Form OpenSalesOrder(string customer)
        {
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 50);
            // Label 3 is linked to edit 4 bound to U1; the save test expects "Customer" as the row
            // description for item 4.
            form.StaticTexts.Add("3", "Customer", 80).LinkTo(form.EditTexts.Add("4", "Customer", "U1", 100));
            form.EditTexts["4"].ItemValue = customer;
            return form;
        }

        private static B1ItemEvent Pressed(B1Form form, string itemUid)
        {
            // After-action item-pressed event, the form an item press on a window's button takes
            // here.
            return new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = false }, true);
        }

        private void Menu(string menuUid, B1Form form)
        {
            // Menu events are sent as before-action, with the sales order as the active form.
            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = true }, true), form);
        }

        [Fact]
        public void Creating_a_template_saves_the_ticked_values_of_the_window()
        {
            var salesOrder = OpenSalesOrder("C001");

            Menu(MenuItems.SaveTemplate, salesOrder);
            // Last picks the save window just opened. Windows from earlier tests in the same
            // fixture are not closed, so several of that type can exist.
            var saveForm = B1Form.GetFormsOfType(SaveForm.FormType).Last();
            var rows = saveForm.DataTables["BOY_12"];
            // Single requires the field with UID 4 to be listed exactly once in the save window's
            // rows.
            var row = Enumerable.Range(0, rows.Rows.Count).Single(i => rows.GetValueAsString("U_BOY_UID", i) == "4");
            Assert.Equal("Customer", rows.GetValueAsString("U_BOY_DESC", row));
            // Only this row is ticked, and exactly one saved line is expected, so unticked rows
            // must not be stored.
            rows.SetValue("U_BOY_CHK", row, "Y");
            saveForm.UserDatasources["BOY_10"].ValueAsString = "Standard customer";
            // BOY_3 is the save button, pressed once a name is set in BOY_10.
            new SaveForm(_host.AddonData).EventItem(Pressed(saveForm, "BOY_3"), saveForm);

            // Joins each line to its header through U_BOY_FK = Code. The expected single row
            // carries the name, form type 139, item 4, the window's value C001 and type EDIT.
            var saved = SAPbobsCOM.StandInDatabase.Query("SELECT T0.U_BOY_NAME, T0.U_BOY_TYPE, T1.U_BOY_UID, T1.U_BOY_VALEX, T1.U_BOY_TYPE FROM [@BOY_TEMPLATE] T0 JOIN [@BOY_TEMPLATE_LINES] T1 ON T1.U_BOY_FK = T0.Code");
            Assert.Single(saved.Rows);
            Assert.Equal(new object[] { "Standard customer", "139", "4", "C001", "EDIT" }, saved.Rows[0].ItemArray);
        }

        [Fact]
        public void Saving_without_a_name_is_refused()
        {
            var salesOrder = OpenSalesOrder("C001");
            Menu(MenuItems.SaveTemplate, salesOrder);
            var saveForm = B1Form.GetFormsOfType(SaveForm.FormType).Last();

            // Same press with no name: the status text and the empty header table show nothing was
            // written.
            new SaveForm(_host.AddonData).EventItem(Pressed(saveForm, "BOY_3"), saveForm);

            Assert.Equal("The template does not have a name", Application.Current.StatusBarTexts.Last());
            Assert.Equal(0, SAPbobsCOM.StandInDatabase.Query("SELECT * FROM [@BOY_TEMPLATE]").Rows.Count);
        }

        [Fact]
        public void Applying_a_template_sets_its_values_on_the_window()
        {
            // The stored value C002 differs from the order's C001, so the check below proves the
            // template overwrote the field.
            TemplateController.SaveTemplate("Standard customer", "139", "", new List<Line> { new Line("4", "Customer", "C002", "EDIT", 0) });
            var salesOrder = OpenSalesOrder("C001");

            Menu(MenuItems.LoadTemplate, salesOrder);
            var loadForm = B1Form.GetFormsOfType(LoadForm.FormType).Last();
            // Only one template exists, so pressing BOY_3 applies that one.
            new LoadForm(_host.AddonData).EventItem(Pressed(loadForm, "BOY_3"), loadForm);

            Assert.Equal("C002", salesOrder.EditTexts["4"].ItemValue);
            Assert.Equal("Template loaded", Application.Current.StatusBarTexts.Last());
        }

        [Fact]
        public void Deleting_a_template_removes_it_and_its_lines()
        {
            TemplateController.SaveTemplate("Standard customer", "139", "", new List<Line> { new Line("4", "Customer", "C002", "EDIT", 0) });
            var salesOrder = OpenSalesOrder("C001");
            Menu(MenuItems.LoadTemplate, salesOrder);
            var loadForm = B1Form.GetFormsOfType(LoadForm.FormType).Last();

            // The queued answer 1 is consumed by the message box the delete button BOY_6 raises.
            // The empty tables below show that answer confirms the delete.
            Application.Current.MessageBoxAnswers.Enqueue(1);
            new LoadForm(_host.AddonData).EventItem(Pressed(loadForm, "BOY_6"), loadForm);

            Assert.Equal(0, SAPbobsCOM.StandInDatabase.Query("SELECT * FROM [@BOY_TEMPLATE]").Rows.Count);
            Assert.Equal(0, SAPbobsCOM.StandInDatabase.Query("SELECT * FROM [@BOY_TEMPLATE_LINES]").Rows.Count);
        }

        [Fact]
        public void Template_entries_are_offered_on_right_click_except_on_excluded_windows()
        {
            var salesOrder = OpenSalesOrder("C001");
            // Form type 169 is the window where the entries must not be offered.
            var approval = new B1Form("Approval", "169", BoFormBorderStyle.fbs_Fixed, 300, 200, false);

            // A before-action right-click on the excluded window adds no save entry.
            _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = approval.UniqueID, BeforeAction = true }, true), approval);
            Assert.False(Application.Current.Menus.Exists(MenuItems.SaveTemplate));

            _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = salesOrder.UniqueID, BeforeAction = true }, true), salesOrder);
            Assert.True(Application.Current.Menus.Exists(MenuItems.SaveTemplate));
            Assert.True(Application.Current.Menus.Exists(MenuItems.LoadTemplate));

            // The after-action right-click removes the entries added before it, so they exist only
            // while the menu is open.
            _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = salesOrder.UniqueID, BeforeAction = false }, true), salesOrder);
            Assert.False(Application.Current.Menus.Exists(MenuItems.SaveTemplate));
        }
    }
}
