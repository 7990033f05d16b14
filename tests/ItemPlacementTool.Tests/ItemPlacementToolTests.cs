using System.Linq;
using ItemPlacementTool.Control;
using ItemPlacementTool.Model;
using SAPbouiCOM;
using SBO.UI;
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

        /// <summary>An empty sales order layout (XML mode), its tabs grouped with Contents.</summary>
        private static IptConfiguration Layout()
        {
            var configuration = IptConfiguration.CreateEmptyConfiguration();
            configuration.FormType = "139";
            configuration.Description = "Sales order layout";
            configuration.FirstExistingTabToGroupWith = "112";
            return configuration;
        }

        private static void Store(IptConfiguration configuration)
        {
            Assert.False(ImportExportController.ImportAll(new[] { configuration }, new IptConfiguration[0], null));
        }

        /// <summary>
        /// A sales order as the client shows it: its tabs Contents "112" to Attachments "139", customer "4" and
        /// reference "14" with their labels "3" and "13", and OK "1".
        /// </summary>
        private static B1Form OpenSalesOrder()
        {
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Sizable, 600, 500, false);
            form.DBDatasources.Add("ORDR");
            form.Folders.Add("112", "Contents", "");
            form.Folders.Add("139", "Attachments", "112");
            var customerLabel = form.StaticTexts.Add("3", "Customer", 80);
            var customer = form.EditTexts.Add("4", "Customer", "ORDR", "CardCode", 100);
            customerLabel.Move(10, 20);
            customer.Move(100, 20);
            customerLabel.LinkTo("4");
            var referenceLabel = form.StaticTexts.Add("13", "Reference", 80);
            var reference = form.EditTexts.Add("14", "Reference", "ORDR", "NumAtCard", 100);
            referenceLabel.Move(10, 40);
            reference.Move(100, 40);
            referenceLabel.LinkTo("14");
            form.Buttons.Add("1", "OK");
            form.DefButton = "1";
            return form;
        }

        /// <summary>A UDF on sales orders, as the user adds it in the client (the add-on reads it after a restart).</summary>
        private static void TruckField()
        {
            var changes = false;
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("ORDR", "BOY_TRK", "Truck", 20, ref changes);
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

        private static void DefaultPlacement(DefaultPlacementType type)
        {
            BaseConfigurationController.UpdateConfiguration(new BaseConfiguration(BaseConfigurationController.Code, BaseConfigurationController.Code, type));
        }

        private void Load(B1Form form)
        {
            Item(form, BoEventTypes.et_FORM_LOAD, "", true);
            Item(form, BoEventTypes.et_FORM_LOAD, "", false);
        }

        /// <summary>
        /// In XML mode (the default) a system line moves the form's own field, a UDF line adds its field and
        /// label bound to the UDF, a custom tab adds its folder, an SQL-report tab adds its folder and a grid
        /// filled by the function's query; the layout's universal function runs and the form takes its width.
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
            var greeting = UniversalFunctions.Model.Configuration.CreateEmptyInstance();
            greeting.Code = greeting.Name = "UF_IPT_HELLO";
            greeting.Function = UniversalFunctions.Module.GetPaneLevelAsString(UniversalFunctions.UniversalFunctionTypes.Message);
            greeting.Message = new UniversalFunctions.Model.ConfigurationMessage("Order layout ready", "MSG", false);
            UniversalFunctions.Control.UdoController.AddUdoObject(greeting, false);
            UniversalFunctions.Control.ConfigurationController.Refresh();

            var layout = Layout();
            layout.UniversalFunction = "UF_IPT_HELLO";
            layout.Width = 800;
            var truck = UdfLine.CreateEmptyUdfLine();
            truck.ItemUid = "BOYU1";
            truck.Description = "Truck";
            truck.Table = "ORDR";
            truck.Field = "U_BOY_TRK";
            truck.Label = true;
            truck.Left = 200;
            truck.Top = 20;
            truck.Width = 80;
            layout.UdfLines.Add(truck);
            var reference = SystemLine.CreateEmptySystemLine();
            reference.ItemUid = "14";
            reference.Left = "300";
            reference.Top = "+5";
            layout.SystemLines.Add(reference);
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
            Assert.Equal("U_BOY_TRK", field.DataBind.Alias);
            Assert.Equal(new[] { 300, 45 }, new[] { order.Items["14"].Left, order.Items["14"].Top });
            // The line's place is its label's; the field follows the label.
            Assert.Equal("Truck", order.StaticTexts["BOYU1L"].Caption);
            Assert.Equal(200, order.Items["BOYU1L"].Left);
            Assert.Equal(200 + order.Items["BOYU1L"].Width + 1, order.Items["BOYU1"].Left);
            Assert.Equal("Extra", order.Folders["BOYT1"].Caption);
            var tab = stored.SqlReportTabs.Single();
            Assert.Equal("Open orders", order.Folders[tab.GetTabUid(stored.Code)].Caption);
            Assert.Equal(2, order.DataTables[tab.GetDataTableUid(stored.Code)].Rows.Count);
            Assert.Contains("Order layout ready", App.MessageBoxTexts);
            Assert.Equal(783, order.ClientWidth);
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
            Menu("1282");
            var window = B1Form.GetFormsOfType("BOY_IPT_CONFIG").Last().UniqueID;

            // Add gives the layout an empty line; "Add line" adds one with the form's table and a new item uid.
            Do("set " + window + " BOY_55 139", "press " + window + " BOY_7");
            Do("setcell " + window + " BOY_12 BOY_12p 2 Y", "setcell " + window + " BOY_12 BOY_12c 2 Truck", "setcell " + window + " BOY_12 BOY_12r 2 U_BOY_TRK",
                "setcell " + window + " BOY_12 BOY_12d 2 200", "setcell " + window + " BOY_12 BOY_12e 2 20", "press " + window + " 1");

            var stored = ConfigurationController.Instance.GetConfigurations().Single();
            Assert.Equal("139", stored.FormType);
            var line = stored.UdfLines.Single(l => l.Field == "U_BOY_TRK");
            Assert.Equal("ORDR", line.Table);
            var field = (EditText)order.Items[line.ItemUid].InnerItem.Specific;
            Assert.Equal("U_BOY_TRK", field.DataBind.Alias);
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
            Menu("1282");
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
            udfs.SetValue("BOY_40_03a", Enumerable.Range(0, udfs.Rows.Count).Single(i => udfs.GetValueAsString("BOY_40_03b", i) == "BOY_TRK"), "Y");
            Do("set " + window.UniqueID + " BOY_40_08 Transport", "press " + window.UniqueID + " BOY_40_13");

            var stored = ConfigurationController.Instance.GetConfigurations().Single();
            var tab = stored.CustomTabs.Single();
            Assert.Equal("Transport", tab.Description);
            var next = OpenSalesOrder();
            Load(next);
            Assert.Equal("Transport", next.Folders[tab.ItemUid].Caption);
            var line = stored.UdfLines.Single();
            Assert.Equal(tab.Panelevel, next.Items[line.ItemUid].FromPane);
            Assert.Equal("U_BOY_TRK", ((EditText)next.Items[line.ItemUid].InnerItem.Specific).DataBind.Alias);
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
    
        /// <summary>
        /// With relative placement "Hide this item" stores the field and its label as hidden lines of the form's
        /// layout at once and hides them on the open sales order.
        /// </summary>
        [Fact]
        public void A_field_hidden_from_its_right_click_is_stored_and_hidden_on_the_open_order()
        {
            DefaultPlacement(DefaultPlacementType.RelativePlacement);
            var order = OpenSalesOrder();

            RightClickMenu(order, "4", "BOY_IPT_HIDE");

            var lines = ConfigurationController.Instance.GetConfigurations().Single().SystemLines;
            Assert.Equal(new[] { "3", "4" }, lines.Select(x => x.ItemUid).OrderBy(x => x));
            Assert.All(lines, x => Assert.True(x.Hide));
            Assert.Equal(999, order.Items["4"].FromPane);
            Assert.Contains("Item has been hidden", App.StatusBarTexts);
        }

        /// <summary>
        /// With pixel placement "Move this item", then a click on the reference label ("below"), opens the
        /// configuration window with the form's layout found, to be updated with the field and its label placed
        /// under that label.
        /// </summary>
        [Fact]
        public void A_field_moved_from_its_right_click_under_a_label_opens_the_configuration_window_with_its_lines()
        {
            Store(Layout());
            DefaultPlacement(DefaultPlacementType.Pixel);
            var order = OpenSalesOrder();

            App.MessageBoxAnswers.Enqueue(1);
            RightClickMenu(order, "4", "BOY_IPT_MOVE");
            Assert.False(Item(order, BoEventTypes.et_CLICK, "13", true));

            var window = B1Form.GetFormsOfType("BOY_IPT_CONFIG").Last();
            Assert.Equal(ConfigurationController.Instance.GetConfigurations().Single().Code, window.EditTexts["BOY_9"].ValueAsString);
            Assert.Equal(BoFormMode.fm_UPDATE_MODE, window.Mode);
            var lines = window.DBDatasources["@BOY_IPT_SYS"];
            var row = Enumerable.Range(0, lines.Size).Single(i => lines.GetValueAsString("U_BOY_UID", i) == "4");
            Assert.Equal(40 + order.Items["13"].Height + 1, lines.GetValueAsInteger("U_BOY_Y", row));
            Do("close " + window.UniqueID);
        }

        /// <summary>
        /// A move cancelled at the above/below question leaves nothing behind: the next move, of a field without
        /// a label, stores that field's line only.
        /// </summary>
        [Fact]
        public void A_cancelled_move_adds_nothing_to_the_next_move()
        {
            DefaultPlacement(DefaultPlacementType.RelativePlacement);
            var order = OpenSalesOrder();
            order.EditTexts.Add("16", "Remarks", "ORDR", "Comments", 100).Move(100, 60);

            App.MessageBoxAnswers.Enqueue(3);
            RightClickMenu(order, "4", "BOY_IPT_MOVE");
            App.MessageBoxAnswers.Enqueue(1);
            RightClickMenu(order, "16", "BOY_IPT_MOVE");
            Item(order, BoEventTypes.et_CLICK, "13", true);

            var lines = ConfigurationController.Instance.GetConfigurations().Single().SystemLines;
            Assert.Equal(new[] { "16" }, lines.Select(x => x.ItemUid));
        }

        /// <summary>
        /// With relative placement "Add this UDF onto the main window" on the sales order's UDF sidebar, then a
        /// click on the reference label, stores the UDF line and puts the field on the open sales order.
        /// </summary>
        [Fact]
        public void A_udf_added_from_the_sidebar_is_put_on_the_open_sales_order()
        {
            TruckField();
            DefaultPlacement(DefaultPlacementType.RelativePlacement);
            var order = OpenSalesOrder();
            var sidebar = new B1Form("Sales Order", "-139", BoFormBorderStyle.fbs_Sizable, 300, 300, false);
            sidebar.DBDatasources.Add("ORDR");
            sidebar.EditTexts.Add("U_BOY_TRK", "Truck", "ORDR", "U_BOY_TRK", 100);
            // The UDF sidebar is the client's own window.
            typeof(Form).GetProperty("IsSystem").SetValue(sidebar.InnerForm, true);

            App.MessageBoxAnswers.Enqueue(1);
            RightClickMenu(sidebar, "U_BOY_TRK", "BOY_IPT_ATMW");
            Item(order, BoEventTypes.et_CLICK, "13", true);

            var line = ConfigurationController.Instance.GetConfigurations().Single().UdfLines.Single();
            Assert.Equal("U_BOY_TRK", line.Field);
            Assert.Equal("U_BOY_TRK", ((EditText)order.Items[line.ItemUid].InnerItem.Specific).DataBind.Alias);
            Assert.Contains("Udf has been placed", App.StatusBarTexts);
        }
    
        /// <summary>
        /// A UDF combo linked to a user table offers "Define new": choosing it opens the table's window, and the
        /// row added there is offered and chosen in the combo of the sales order.
        /// </summary>
        [Fact]
        public void Define_new_in_a_combo_of_a_user_table_adds_the_row_and_chooses_it()
        {
            var changes = false;
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_TRTYPE", "Truck types", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref changes);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("ORDR", "BOY_TTYP", "Truck type", 20, "BOY_TRTYPE", ref changes);
            SBO.DI.Metadata.UserDefinedFields.ClearCache();
            Query("INSERT INTO [@BOY_TRTYPE] (Code, Name) VALUES ('LIGHT', 'Light truck')");
            var layout = Layout();
            var type = UdfLine.CreateEmptyUdfLine();
            type.ItemUid = "BOYU2";
            type.Type = "CB";
            type.Description = "Truck type";
            type.Table = "ORDR";
            type.Field = "U_BOY_TTYP";
            layout.UdfLines.Add(type);
            Store(layout);
            var order = OpenSalesOrder();
            Load(order);
            order.Mode = BoFormMode.fm_OK_MODE;
            Assert.Equal(new[] { "", "LIGHT", "-DefNew-" }, order.ComboBoxes["BOYU2"].InnerComboBox.ValidValues.Cast<ValidValue>().Select(x => x.Value));

            Do("set " + order.UniqueID + " BOYU2 -DefNew-");
            var window = B1Form.ActiveForm;
            Assert.Equal("BOY_TRTYPE - Truck types", window.Title);
            Do("setcell " + window.UniqueID + " 3 Code 2 HEAVY", "setcell " + window.UniqueID + " 3 Name 2 Heavy truck");
            window.Mode = BoFormMode.fm_UPDATE_MODE;
            Do("press " + window.UniqueID + " 1");

            Assert.Equal("Heavy truck", Query("SELECT Name FROM [@BOY_TRTYPE] WHERE Code = 'HEAVY'").Rows[0][0]);
            Assert.Equal("HEAVY", order.ComboBoxes["BOYU2"].SelectedValue);
            Do("close " + window.UniqueID);
        }
    
        /// <summary>
        /// Upgrading from an old version: layouts without a form type get their code as form type, and lines on
        /// panes 1000-1009 move to panes 100-109.
        /// </summary>
        [Fact]
        public void Upgrade_gives_layouts_their_form_type_and_moves_lines_off_panes_over_999()
        {
            var layout = Layout();
            var note = UdfLine.CreateEmptyUdfLine();
            note.ItemUid = "BOYU1";
            note.Type = "ST";
            note.FromPane = note.ToPane = 1001;
            layout.UdfLines.Add(note);
            Store(layout);
            Query("UPDATE [@BOY_IPT] SET U_BOY_FTEX = ''");
            var changes = false;

            Module.EventUpgrade(new System.Version(2014, 0, 6, 0), new System.Version(2015, 0, 8, 0), ref changes);

            var header = Query("SELECT Code, U_BOY_FTEX FROM [@BOY_IPT]").Rows[0];
            Assert.Equal(header[0], header[1]);
            var line = Query("SELECT U_BOY_PANE, U_BOY_PAN2 FROM [@BOY_IPT_UDF]").Rows[0];
            Assert.Equal(new[] { 101L, 101L }, new[] { System.Convert.ToInt64(line[0]), System.Convert.ToInt64(line[1]) });
        }
    
        /// <summary>The dependency sorter finds an item by an equal one (same uid and dependency) of another width.</summary>
        [Fact]
        public void The_dependency_sorter_finds_an_item_by_an_equal_one_of_another_width()
        {
            var sorter = new DependencySorter();
            sorter.AddObjects(new PlacementItem("4", "3", 100, 15, 0, 0, PlacementItem.LineType.SystemLine, PlacementType.PixelPlacement, 0, false));

            sorter.SetDependencies(new PlacementItem("4", "3", 80, 15, 0, 0, PlacementItem.LineType.SystemLine, PlacementType.PixelPlacement, 0, false));

            Assert.Equal(100, sorter.Sort().Single().Width);
        }

        [Fact]
        public void Edit_from_the_right_click_opens_the_configuration_window_for_the_form()
        {
            RightClickMenu(OpenSalesOrder(), "", "BOY_IPT_EDIT");

            var window = B1Form.GetFormsOfType("BOY_IPT_CONFIG").Last();
            Assert.Equal("139", window.EditTexts["BOY_55"].ValueAsString);
            Do("close " + window.UniqueID);
        }

        [Fact]
        public void Edit_from_the_right_click_of_a_form_with_a_layout_opens_the_configuration_window_with_it_found()
        {
            Store(Layout());

            RightClickMenu(OpenSalesOrder(), "", "BOY_IPT_EDIT");

            var window = B1Form.GetFormsOfType("BOY_IPT_CONFIG").Last();
            Assert.Equal(BoFormMode.fm_OK_MODE, window.Mode);
            Assert.Equal(new[] { ConfigurationController.Instance.GetConfigurations().Single().Code, "Sales order layout" },
                new[] { window.EditTexts["BOY_9"].ValueAsString, window.EditTexts["BOY_10"].ValueAsString });
            Do("close " + window.UniqueID);
        }
    }
}
