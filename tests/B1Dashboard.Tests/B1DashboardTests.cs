using System;
using System.Linq;
using System.Windows.Forms;
using B1Dashboard.Model;
using B1Dashboard.View.Widgets.CommonFunctionsWidget.Model;
using B1Dashboard.View.Widgets.FlowWidget.Model;
using B1Dashboard.View.Widgets.FlowWidget.View;
using B1Dashboard.View.Widgets.WorldMapWidget.Control;
using SBO.QuariFen;
using Xunit;

namespace B1Dashboard.Tests
{
    /// <summary>Starts the framework once on the stand-in host with the dashboard module and the shared module, as 012 joins them.</summary>
    public class HostFixture
    {
        public HostFixture()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            SAPbouiCOM.Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(addonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(addonData, new AddonModules { Module, new Shared.Module(addonData) });
        }

        public Module Module { get; }
    }

    public class B1DashboardTests : IClassFixture<HostFixture>
    {
        private readonly Module _module;

        public B1DashboardTests(HostFixture host)
        {
            _module = host.Module;
        }

        [Fact]
        public void Start_up_creates_the_dashboard_tables()
        {
            var tables = new[] { "@GARRINEX_CONFIG", "@GARRINEX_DASHBOARD", "@GARRINEX_WIDGET", "@GARRINEX_WIDGETDATA", "@GARRINEX_USERSET", "@GARRINEX_SCHEDULES" };
            Assert.Empty(tables.Where(t => SAPbobsCOM.StandInDatabase.Query("SELECT name FROM sqlite_master WHERE name = '" + t + "'").Rows.Count != 1));
        }

        [Fact]
        public void The_flow_widget_draws_the_stored_flow_and_stays_empty_for_an_unknown_one()
        {
            var data = new WidgetAdditionalData();
            data.AddOrUpdate(FlowControl.XmlKey, "Sales");
            var flow = new FlowControl();
            flow.LoadFromPersistentModel(data, null);
            var content = flow.Controls.OfType<FlowContent>().Single();
            Assert.Contains(content.Controls.OfType<Button>(), b => b.Text == "Sales Order");
            Assert.Equal("Sales", flow.GetPersistentModel().Get<string>(FlowControl.XmlKey, null));

            data.AddOrUpdate(FlowControl.XmlKey, "Unknown");
            var empty = new FlowControl();
            empty.LoadFromPersistentModel(data, null);
            Assert.Empty(empty.Controls.OfType<FlowContent>());
        }

        [Fact]
        public void The_world_map_puts_the_sun_over_the_tropic_of_the_summer_half()
        {
            var june = DayAndNightLineCalculator.Instance.CalculateSunPosition(new DateTime(2026, 6, 21, 12, 0, 0, DateTimeKind.Utc));
            Assert.InRange(june[1], 23, 23.5);
            Assert.InRange(june[0], -2, 2);
            Assert.False(DayAndNightLineCalculator.Instance.CalculateIsNorthNight(june));

            var december = DayAndNightLineCalculator.Instance.CalculateSunPosition(new DateTime(2026, 12, 21, 18, 0, 0, DateTimeKind.Utc));
            Assert.InRange(december[0], -92, -88);
            Assert.True(DayAndNightLineCalculator.Instance.CalculateIsNorthNight(december));

            var line = DayAndNightLineCalculator.Instance.GetDayAndNightLineLatitudes(june[1], june[0], 1).ToList();
            Assert.Equal(361, line.Count);
            Assert.InRange(line[180], -67, -66); // at the sun's meridian the line passes the polar circle
        }

        [Fact]
        public void Feedback_counts_the_placed_widgets_per_type()
        {
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@GARRINEX_WIDGET]");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [@GARRINEX_WIDGET] (Code, Name, U_BOY_WIDGETTYPE) VALUES ('1', '1', 3), ('2', '2', 3), ('3', '3', 7)");

            var feedback = _module.ReportFeedback();

            var entries = (System.Collections.Generic.Dictionary<string, SBO.Feedback.Model.ModuleEntry>)feedback.GetType()
                .GetProperty("EntryCollection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(feedback);
            Assert.Equal(2, Convert.ToInt32(entries["TypeFlowCount"].Value));
            Assert.Equal(1, Convert.ToInt32(entries["TypeWorldClocksCount"].Value));
            Assert.False(entries.ContainsKey("TypeDashboardCount"));
        }

        [Fact]
        public void A_common_function_tile_finds_its_icon_by_name()
        {
            Assert.NotNull(new CommonItem { IconId = "*icon_sales*" }.Icon);
            Assert.Null(new CommonItem { IconId = "" }.Icon);
        }
    }
}
