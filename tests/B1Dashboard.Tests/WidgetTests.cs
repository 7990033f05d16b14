/*
 * Checks that each kind of widget, placed in a view of the widget area, shows its stored data.
 * Each test builds widgets, has the base class's ShowView append one more view for the user,
 * reload the area and click the view's tab, then reads the rendered controls through Shown<T>.
 * Views are never removed, so every test uses its own view title. Some tests first store what the
 * widget reads (a universal function record for the SQL report), or drive modal windows through
 * the per-test Dialogs helper, whose Fill answers the next non-message-box dialog and whose Texts
 * records message boxes.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using B1Dashboard.Control;
using B1Dashboard.Model;
using B1Dashboard.View.Widgets.CommonFunctionsWidget.Model;
using B1Dashboard.View.Widgets.WorldClockWidget.Model;
using B1Dashboard.View.Widgets.FlowWidget.View;
using Xunit;

namespace B1Dashboard.Tests
{
    /// <summary>Each kind of widget placed in a view of the widget area, with its data.</summary>
    public class WidgetTests : HostTest
    {
        public WidgetTests(HostFixture host) : base(host)
        {
        }

        [Fact]
        public void The_flow_widget_shows_the_flow_stored_for_the_user_and_an_unknown_one_stays_empty()
        {
            // The start-up stored the default sales flow for the user; the widget list offers it.
            var offered = new AvailableWidgetsController().GetAvailableWidgets(true).Single(x => x.WidgetType == WidgetType.Flow);
            Assert.Equal("Sales", offered.Caption);

            // The first widget keeps the configuration offered for the stored flow; the second
            // replaces the flow key with a name no flow is stored under.
            ShowView("Flows", new Widget(System.Guid.NewGuid().ToString(), WidgetType.Flow, offered.WidgetIdentifier, offered.ConfigurationData),
                NewWidget(WidgetType.Flow, offered.WidgetIdentifier, FlowControl.XmlKey, "Unknown"));

            var flows = Shown<FlowControl>();
            Assert.Equal(2, flows.Count);
            // A rendered flow holds one child panel whose buttons are the flow's steps, so a step
            // is found by its button text.
            Assert.Contains(flows[0].Controls.Cast<System.Windows.Forms.Control>().Single().Controls.OfType<Button>(), b => b.Text == "Sales Order");
            Assert.Empty(flows[1].Controls);
        }

        [Fact]
        public void The_dashboard_widget_shows_its_dashboard()
        {
            // No view is stored here; the top bar must already offer an item whose trimmed text is
            // Sales.
            ClickTopBar("Sales");

            var viewer = Shown<DevExpress.DashboardWin.DashboardViewer>().Single();
            Assert.Contains("Sales overview", Descendants(viewer).OfType<TextBox>().Single().Text);
        }

        [Fact]
        public void A_common_function_tile_opens_its_menu_and_an_unknown_menu_is_reported()
        {
            // One tile targets menu 2050 and one a menu id the client does not hold; the list is
            // stored as a JSON string under the CommonItems key.
            var items = new[] { new CommonItem("Sales order", 0, CommonItemTargetType.MenuItem, "2050", "*icon_sales*"), new CommonItem("Gone", 1, CommonItemTargetType.MenuItem, "GONE_MENU", "*icon*") };
            ShowView("Shortcuts", NewWidget(WidgetType.CommonFunctions, AvailableWidgetsController.CommonFunctionsIdentifier, "CommonItems", Shared.Control.JsonController.CreateJsonFromObject(items.ToList())));
            App.Menus.Item("2050");
            var list = Shown<ListView>().Single();
            Assert.Equal(new[] { "Sales order", "Gone" }, list.Items.Cast<ListViewItem>().Select(x => x.Text));

            // The unknown tile is clicked first; Dialogs answers its message box and records the
            // text, so exactly one recorded text shows that the 2050 tile raised none.
            Click(list, list.Items[1]);
            Click(list, list.Items[0]);

            Assert.Equal(new[] { "Menu item GONE_MENU not found" }, Dialogs.Texts);
            // The menu activation arrives from a background task, so the output is polled up to
            // 100 × 50 ms, five seconds.
            for (var i = 0; i < 100 && !App.Output.Contains("[menu] 2050"); i++) System.Threading.Thread.Sleep(50);
            Assert.Contains(App.Output, x => x.StartsWith("[menu] 2050"));
        }

        /// <summary>
        /// Calls the protected OnMouseClick through reflection with a left-button point 2 pixels
        /// inside the item's top-left corner, so the list's MouseClick handlers run as for a real
        /// click without a window message.
        /// </summary>
        private static void Click(ListView list, ListViewItem item)
        {
            var at = item.Bounds.Location;
            typeof(System.Windows.Forms.Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X + 2, at.Y + 2, 0) });
        }

        [Fact]
        public void The_world_clock_shows_the_default_clocks_and_keeps_an_added_one()
        {
            ShowView("Clocks", NewWidget(WidgetType.WorldClokcs, AvailableWidgetsController.WorldClockIdentifier));
            var clocks = ((System.Collections.IEnumerable)Shown<DevExpress.XtraGrid.GridControl>().Single().DataSource).Cast<ClockItem>().ToList();
            // With no stored data, the widget shows seven default clocks.
            Assert.Equal(7, clocks.Count);
            Assert.Contains(clocks, x => x.Caption == "Berlin" && x.Clock.Length > 0);

            // The Dialogs timer takes Fill once for the next modal window that is not a message
            // box: it types the caption, selects the zone whose Id is Europe/Oslo and presses OK.
            Dialogs.Fill = form =>
            {
                form.Controls.OfType<TextBox>().Single().Text = "Oslo";
                var zones = form.Controls.OfType<ComboBox>().Single();
                zones.SelectedItem = zones.Items.Cast<object>().First(z => z.GetType().GetProperty("Id").GetValue(z).ToString() == "Europe/Oslo");
                form.Controls.OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
            };
            Shown<GroupBox>().Single().Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(x => x.Text == "Add clock").PerformClick();
            // Reloading the area and clicking the tab again rebuilds the grid from stored data, so
            // the added clock must have been saved, not just shown.
            ClickTopBar("Reload my dashboard area");
            ClickTopBar("Clocks");

            clocks = ((System.Collections.IEnumerable)Shown<DevExpress.XtraGrid.GridControl>().Single().DataSource).Cast<ClockItem>().ToList();
            var oslo = clocks.Single(x => x.Caption == "Oslo");
            // Added after the seven defaults, the new clock is expected at order 7.
            Assert.Equal(7, oslo.Order);
            // The clock's text is the current Oslo local time in the short time format.
            Assert.Equal(TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById("Europe/Oslo")).ToShortTimeString(), oslo.Clock);
        }

        [Fact]
        public void The_world_map_shows_a_clock_for_each_city()
        {
            ShowView("Map", NewWidget(WidgetType.WorldMap, AvailableWidgetsController.WorldMapIdentifier));

            var map = Shown<DevExpress.XtraMap.MapControl>().Single();
            // Gathers the text of every callout in every vector layer's item storage; one callout
            // per city gives seven, one per default clock.
            var callouts = map.Layers.OfType<DevExpress.XtraMap.VectorItemsLayer>().Select(x => x.Data).OfType<DevExpress.XtraMap.MapItemStorage>()
                .SelectMany(x => x.Items).OfType<DevExpress.XtraMap.MapCallout>().Select(x => x.Text).ToList();
            Assert.Equal(7, callouts.Count);
            Assert.Contains(callouts, x => x.EndsWith("New York"));
        }

        [Fact]
        public void The_sql_report_widget_shows_the_rows_of_its_universal_function()
        {
            // The report is stored as a universal function record; any record with the same code
            // is removed first so the add does not collide with one left by an earlier run.
            var report = UniversalFunctions.Model.Configuration.CreateEmptyInstance();
            report.Code = "UF_DASH";
            report.Name = "Customers";
            report.Function = UniversalFunctions.Module.GetPaneLevelAsString(UniversalFunctions.UniversalFunctionTypes.SqlReport);
            report.SqlReport.Sql = "SELECT 'C20000' AS CardCode, 'Maxi Teq' AS CardName UNION ALL SELECT 'C30000', 'Norm Thompson'";
            report.SqlReport.FormTitle = "Our customers";
            UniversalFunctions.Control.UdoController.RemoveUdo(new[] { report.Code });
            UniversalFunctions.Control.UdoController.AddUdoObject(report, false);
            // Refreshing the configuration lets the widget find the record just added.
            UniversalFunctions.Control.ConfigurationController.Refresh();

            ShowView("Report", NewWidget(WidgetType.SqlReportGrid, AvailableWidgetsController.SqlReportGridIdentifier, "UF_CODE", "UF_DASH"));

            // The widget's group box takes the report's form title, not its name.
            Assert.Equal(new[] { "Our customers" }, Shown<GroupBox>().Select(x => x.Text));
            var rows = (System.Data.DataTable)Shown<DevExpress.XtraGrid.GridControl>().Single().DataSource;
            Assert.Equal(new[] { "Maxi Teq", "Norm Thompson" }, rows.Rows.Cast<System.Data.DataRow>().Select(r => r["CardName"]));
        }

        [Fact]
        public void The_sql_report_widget_shows_each_of_two_columns_with_the_same_name()
        {
            var report = UniversalFunctions.Model.Configuration.CreateEmptyInstance();
            report.Code = "UF_DUPCOL";
            report.Function = UniversalFunctions.Module.GetPaneLevelAsString(UniversalFunctions.UniversalFunctionTypes.SqlReport);
            // A DataTable cannot hold two columns with one name, so the widget must keep both
            // values under distinct columns; only the values and their order are checked.
            report.SqlReport.Sql = "SELECT 'a' AS X, 'b' AS X";
            UniversalFunctions.Control.UdoController.RemoveUdo(new[] { report.Code });
            UniversalFunctions.Control.UdoController.AddUdoObject(report, false);
            UniversalFunctions.Control.ConfigurationController.Refresh();

            ShowView("Twin columns", NewWidget(WidgetType.SqlReportGrid, AvailableWidgetsController.SqlReportGridIdentifier, "UF_CODE", "UF_DUPCOL"));

            var rows = (System.Data.DataTable)Shown<DevExpress.XtraGrid.GridControl>().Single().DataSource;
            Assert.Equal(new object[] { "a", "b" }, rows.Rows[0].ItemArray);
        }

        [Fact]
        public void A_widget_whose_definition_is_gone_shows_as_unknown()
        {
            // The identifier matches no dashboard, so the widget shows the Unknown caption and a
            // single unknown-widget control.
            ShowView("Gone", NewWidget(WidgetType.Dashboard, "no-such-dashboard"));

            Assert.Equal(new[] { "Unknown" }, Shown<GroupBox>().Select(x => x.Text));
            Assert.Single(Shown<B1Dashboard.View.Widgets.UnknownWidget.View.UnknownWidgetUserControl>());
        }
    }
}
