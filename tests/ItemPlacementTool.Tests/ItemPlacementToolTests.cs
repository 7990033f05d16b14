using System.Collections.Generic;
using System.Linq;
using ItemPlacementTool.Control;
using ItemPlacementTool.Model;
using SAPbouiCOM;
using SBO.UI;
using Shared.Model;
using Xunit;

namespace ItemPlacementTool.Tests
{
    /// <summary>
    /// Layouts are stored through the part's own import (as a configuration package does) or its
    /// windows; the client's events reach the module's handlers. Every test starts with no layouts.
    /// </summary>
    [Collection("host")]
    public class ItemPlacementToolTests : HostTest
    {
        public ItemPlacementToolTests(HostFixture host) : base(host)
        {
            foreach (var table in new[] { "BOY_IPT_SYS", "BOY_IPT_UDF", "BOY_IPT_SQLR", "BOY_IPT_CUST", "BOY_IPT" })
                Query("DELETE FROM [@" + table + "]");
            ConfigurationController.Instance.Refresh();
        }

        private static IptConfiguration Layout(string formType = "139")
        {
            var configuration = IptConfiguration.CreateEmptyConfiguration();
            configuration.FormType = formType;
            configuration.Description = "Sales order layout";
            configuration.FirstExistingTabToGroupWith = "112";
            return configuration;
        }

        private static void Store(IptConfiguration configuration)
        {
            Assert.False(ImportExportController.ImportAll(new[] { configuration }, new IptConfiguration[0], null));
        }

        /// <summary>A sales order as the client shows it: its tabs Contents "112" to Attachments "139", a customer field "4" and OK "1".</summary>
        private static B1Form OpenSalesOrder()
        {
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Sizable, 600, 500, false);
            form.DBDatasources.Add("ORDR");
            form.Folders.Add("112", "Contents", "");
            form.Folders.Add("139", "Attachments", "112");
            var customer = form.EditTexts.Add("4", "Customer", "ORDR", "CardCode", 100);
            customer.Move(10, 20);
            form.Buttons.Add("1", "OK");
            form.DefButton = "1";
            return form;
        }

        /// <summary>A UDF on sales orders, as the user adds it in the client (the add-on reads it after a restart).</summary>
        private static void TruckField()
        {
            var changes = false;
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("ORDR", "BOY_TRUCK", "Truck", 20, ref changes);
            SBO.DI.Metadata.UserDefinedFields.ClearCache();
        }

        /// <summary>Right-clicks an item and chooses an entry of the menu shown (right-click before, menu, right-click after).</summary>
        private void RightClickMenu(B1Form form, string itemUid, string menuUid)
        {
            App.RaiseRightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, BeforeAction = true });
            Assert.True(App.Menus.Exists(menuUid));
            Menu(menuUid);
            App.RaiseRightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, BeforeAction = false });
        }

        private void Load(B1Form form)
        {
            Item(form, BoEventTypes.et_FORM_LOAD, "", true);
            Item(form, BoEventTypes.et_FORM_LOAD, "", false);
        }

        /// <summary>
        /// In XML mode (the default) a UDF line adds its field and label bound to the UDF, a custom tab adds
        /// its folder, an SQL-report tab adds its folder and a grid filled by the function's query.
        /// </summary>
        [Fact]
        public void A_sales_order_loads_with_its_udf_field_custom_tab_and_sql_report_tab()
        {
            TruckField();
            var report = UniversalFunctions.Model.Configuration.CreateEmptyInstance();
            report.Code = report.Name = "UF_IPT_ORDERS";
            report.Function = UniversalFunctions.Module.GetPaneLevelAsString(UniversalFunctions.UniversalFunctionTypes.SqlReport);
            report.SqlReport.Sql = "SELECT 'C20000' AS CardCode, 'Maxi Teq' AS CardName UNION ALL SELECT 'C30000', 'Norm Thompson'";
            report.SqlReport.FormTitle = "Open orders";
            UniversalFunctions.Control.UdoController.AddUdoObject(report, false);
            UniversalFunctions.Control.ConfigurationController.Refresh();

            var layout = Layout();
            var truck = UdfLine.CreateEmptyUdfLine();
            truck.ItemUid = "BOYU1";
            truck.Description = "Truck";
            truck.Table = "ORDR";
            truck.Field = "U_BOY_TRUCK";
            truck.Label = true;
            truck.Left = 200;
            truck.Top = 20;
            truck.Width = 80;
            layout.UdfLines.Add(truck);
            var extra = ItemPlacementToolCustomTab.CreateEmptyLine();
            extra.ItemUid = "BOYT1";
            extra.Description = "Extra";
            layout.CustomTabs.Add(extra);
            var orders = ItemPlacementToolSqlReport.CreateEmptyLine();
            orders.UfCode = "UF_IPT_ORDERS";
            orders.Panelevel = 701;
            layout.SqlReportTabs.Add(orders);
            Store(layout);
            var stored = ConfigurationController.Instance.GetConfigurations().Single();
            Assert.Equal(RenderMode.Xml, stored.RenderMode);

            var order = OpenSalesOrder();
            Load(order);

            var field = (EditText)order.Items["BOYU1"].InnerItem.Specific;
            Assert.Equal("U_BOY_TRUCK", field.DataBind.Alias);
            // The line's place is its label's; the field follows the label.
            Assert.Equal("Truck", order.StaticTexts["BOYU1L"].Caption);
            Assert.Equal(200, order.Items["BOYU1L"].Left);
            Assert.Equal(200 + order.Items["BOYU1L"].Width + 1, order.Items["BOYU1"].Left);
            Assert.Equal("Extra", order.Folders["BOYT1"].Caption);
            var tab = stored.SqlReportTabs.Single();
            Assert.Equal("Open orders", order.Folders[tab.GetTabUid(stored.Code)].Caption);
            Assert.Equal(2, order.DataTables[tab.GetDataTableUid(stored.Code)].Rows.Count);
        }
    
        /// <summary>
        /// A layout typed into the configuration window (form type, one UDF line from "Add line") is stored
        /// when added and put at once on the sales order that is open.
        /// </summary>
        [Fact]
        public void A_layout_added_in_the_configuration_window_is_put_on_the_open_sales_order()
        {
            TruckField();
            var order = OpenSalesOrder();
            Menu("BOY_IPT_CONFIG");
            var window = B1Form.GetFormsOfType("BOY_IPT_CONFIG").Last().UniqueID;

            Do("set " + window + " BOY_55 139", "press " + window + " BOY_7");
            Do("setcell " + window + " BOY_12 BOY_12p 1 Y", "setcell " + window + " BOY_12 BOY_12c 1 Truck", "setcell " + window + " BOY_12 BOY_12r 1 U_BOY_TRUCK",
                "setcell " + window + " BOY_12 BOY_12d 1 200", "setcell " + window + " BOY_12 BOY_12e 1 20", "press " + window + " 1");

            var stored = ConfigurationController.Instance.GetConfigurations().Single();
            Assert.Equal("139", stored.FormType);
            var line = stored.UdfLines.Single();
            Assert.Equal("ORDR", line.Table);
            var field = (EditText)order.Items[line.ItemUid].InnerItem.Specific;
            Assert.Equal("U_BOY_TRUCK", field.DataBind.Alias);
            Do("close " + window);
        }

        /// <summary>The default placement type chosen in the base configuration window is stored on its OK.</summary>
        [Fact]
        public void The_base_configuration_window_stores_the_default_placement_type()
        {
            Menu("BOY_IPT_BASECONFIG");
            var window = B1Form.GetFormsOfType("BOY_IPT_BASECONFIG").Last().UniqueID;

            Do("set " + window + " BOY_CB1 2", "press " + window + " 1");

            Assert.Equal(DefaultPlacementType.RelativePlacement, BaseConfigurationController.GetConfiguration().DefaultPlacementType);
            Assert.Equal("2", Query("SELECT U_BOY_PLAT FROM [@BOY_IPT_CONFIG] WHERE Code = 'SETUP'").Rows[0][0].ToString());
        }
    
        [Fact]
        public void A_layout_without_a_form_type_is_not_added()
        {
            Menu("BOY_IPT_CONFIG");
            var window = B1Form.GetFormsOfType("BOY_IPT_CONFIG").Last().UniqueID;

            Do("press " + window + " 1");

            Assert.Contains("No formtype was provided in the configuration please specify the formtype", App.StatusBarTexts);
            Assert.Empty(ConfigurationController.Instance.GetConfigurations());
            Do("close " + window);
        }

        /// <summary>
        /// Export lists every layout ticked for the folder chosen in the folder dialog; Import, "Multiple",
        /// lists the layouts of the chosen folder, and one set to override replaces the stored layout of its
        /// form type, which is first saved to a backup folder.
        /// </summary>
        [Fact]
        public void Layouts_exported_through_the_import_export_window_override_the_stored_one_on_import()
        {
            Store(Layout());
            var code = ConfigurationController.Instance.GetConfigurations().Single().Code;
            var folder = NewFolder();
            Menu("BOY_IPT_CONFIG");
            var window = B1Form.GetFormsOfType("BOY_IPT_CONFIG").Last().UniqueID;

            AnswerDialog("Browse For Folder", folder);
            Do("press " + window + " BOY_15");
            Do("press " + B1Form.GetFormsOfType(View.ImportExportForm.FormType).Last().UniqueID + " BOY_12");
            Assert.Single(System.IO.Directory.GetFiles(folder));

            Query("UPDATE [@BOY_IPT] SET U_BOY_DESC = 'Changed'");
            App.MessageBoxAnswers.Enqueue(2);
            AnswerDialog("Browse For Folder", folder);
            Do("press " + window + " BOY_14");
            var import = B1Form.GetFormsOfType(View.ImportExportForm.FormType).Last();
            Assert.Contains("already exists", import.DataTables["BOY_6"].GetValueAsString("BOY_6f", 0));
            import.DataTables["BOY_6"].SetValue("BOY_6g", 0, "1");
            Do("press " + import.UniqueID + " BOY_11");

            var stored = ConfigurationController.Instance.GetConfigurations().Single();
            Assert.Equal(new[] { code, "Sales order layout" }, new[] { stored.Code, stored.Description });
            Assert.Single(System.IO.Directory.GetDirectories(folder, "Orginal_*"));
            Do("close " + window);
        }
    
        /// <summary>
        /// "Create new tab", custom tab: the tab window lists the sales order's UDFs; the tab made with the ticked
        /// one is stored and shown with that field on the next sales order.
        /// </summary>
        [Fact]
        public void A_tab_created_from_the_right_click_shows_the_chosen_udf_on_the_next_sales_order()
        {
            TruckField();
            App.MessageBoxAnswers.Enqueue(1);
            RightClickMenu(OpenSalesOrder(), "", "BOY_40_ADD_NEW_TAB");
            var window = B1Form.GetFormsOfType(View.AddTabForm.FormType).Last();
            var udfs = window.DataTables["BOY_40_03"];
            udfs.SetValue("BOY_40_03a", Enumerable.Range(0, udfs.Rows.Count).Single(i => udfs.GetValueAsString("BOY_40_03b", i) == "BOY_TRUCK"), "Y");
            Do("set " + window.UniqueID + " BOY_40_08 Transport", "press " + window.UniqueID + " BOY_40_13");

            var stored = ConfigurationController.Instance.GetConfigurations().Single();
            var tab = stored.CustomTabs.Single();
            Assert.Equal("Transport", tab.Description);
            var next = OpenSalesOrder();
            Load(next);
            Assert.Equal("Transport", next.Folders[tab.ItemUid].Caption);
            var line = stored.UdfLines.Single();
            Assert.Equal(tab.Panelevel, next.Items[line.ItemUid].FromPane);
            Assert.Equal("U_BOY_TRUCK", ((EditText)next.Items[line.ItemUid].InnerItem.Specific).DataBind.Alias);
        }

        /// <summary>"Remove tab" on a custom tab removes it from the layout, with the items on it when the user says so.</summary>
        [Fact]
        public void A_custom_tab_removed_from_its_right_click_leaves_the_layout_with_its_items()
        {
            var layout = Layout();
            var extra = ItemPlacementToolCustomTab.CreateEmptyLine();
            extra.ItemUid = "BOYT_1";
            extra.Description = "Extra";
            layout.CustomTabs.Add(extra);
            var note = UdfLine.CreateEmptyUdfLine();
            note.ItemUid = "BOYU1";
            note.Type = "ST";
            note.Description = "Note";
            note.FromPane = note.ToPane = extra.Panelevel;
            layout.UdfLines.Add(note);
            Store(layout);
            var order = OpenSalesOrder();
            Load(order);

            App.MessageBoxAnswers.Enqueue(1);
            App.MessageBoxAnswers.Enqueue(1);
            RightClickMenu(order, "BOYT_1", "BOY_40_REMOVE_TAB");

            var stored = ConfigurationController.Instance.GetConfigurations().Single();
            Assert.Empty(stored.CustomTabs);
            Assert.Empty(stored.UdfLines);
            Assert.Contains("Tab BOYT_1 removed successfully, please close the window the tab has been removed from", App.StatusBarTexts);
        }
    }
}
