/*
 * Checks the dashboard module outside its forms: tables created at start-up, the sun position and
 * day–night line of the world map, feedback counts per widget type and the lookup of tile icons.
 * FeedbackCount builds the module's feedback report and reads its non-public entry dictionary
 * through reflection.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using B1Dashboard.Control;
using B1Dashboard.Model;
using B1Dashboard.View.Widgets.CommonFunctionsWidget.Model;
using B1Dashboard.View.Widgets.FlowWidget.Model;
using B1Dashboard.View.Widgets.FlowWidget.View;
using B1Dashboard.View.Widgets.WorldMapWidget.Control;
using SBO.QuariFen;
using Xunit;

namespace B1Dashboard.Tests
{
    public class B1DashboardTests : HostTest
    {
        public B1DashboardTests(HostFixture host) : base(host)
        {
        }

        [Fact]
        public void Start_up_creates_the_dashboard_tables()
        {
            var tables = new[] { "@GARRINEX_CONFIG", "@GARRINEX_DASHBOARD", "@GARRINEX_WIDGET", "@GARRINEX_WIDGETDATA", "@GARRINEX_USERSET", "@GARRINEX_SCHEDULES" };
            // sqlite_master lists the database's tables. Every dashboard table must appear exactly
            // once, and any that does not ends up in the failure message.
            Assert.Empty(tables.Where(t => SAPbobsCOM.StandInDatabase.Query("SELECT name FROM sqlite_master WHERE name = '" + t + "'").Rows.Count != 1));
        }

        [Fact]
        public void The_world_map_puts_the_sun_over_the_tropic_of_the_summer_half()
        {
            // At noon UTC on the June solstice the sun stands over the tropic (latitude 23 to
            // 23.5) and near longitude 0.
            var june = DayAndNightLineCalculator.Instance.CalculateSunPosition(new DateTime(2026, 6, 21, 12, 0, 0, DateTimeKind.Utc));
            Assert.InRange(june[1], 23, 23.5);
            Assert.InRange(june[0], -2, 2);
            Assert.False(DayAndNightLineCalculator.Instance.CalculateIsNorthNight(june));

            // At 18:00 UTC the sun is six hours past Greenwich: 6 × 15° = 90° west, hence the −88
            // to −92 range.
            var december = DayAndNightLineCalculator.Instance.CalculateSunPosition(new DateTime(2026, 12, 21, 18, 0, 0, DateTimeKind.Utc));
            Assert.InRange(december[0], -92, -88);
            Assert.True(DayAndNightLineCalculator.Instance.CalculateIsNorthNight(december));

            // A 1-degree step yields 361 latitudes, one more than 360, so both ends of the circle
            // are included.
            var line = DayAndNightLineCalculator.Instance.GetDayAndNightLineLatitudes(june[1], june[0], 1).ToList();
            Assert.Equal(361, line.Count);
            Assert.InRange(line[180], -67, -66); // at the sun's meridian the line passes the polar circle
        }

        [Fact]
        public void Feedback_counts_the_placed_widgets_per_type()
        {
            // Counts are read before the view is added, so the test only checks the increase
            // whatever earlier tests placed.
            var clocks = FeedbackCount("TypeWorldClocksCount");
            var maps = FeedbackCount("TypeWorldMapCount");

            ShowView("Feedback", NewWidget(WidgetType.WorldClokcs, AvailableWidgetsController.WorldClockIdentifier),
                NewWidget(WidgetType.WorldClokcs, AvailableWidgetsController.WorldClockIdentifier), NewWidget(WidgetType.WorldMap, AvailableWidgetsController.WorldMapIdentifier));

            Assert.Equal(clocks + 2, FeedbackCount("TypeWorldClocksCount"));
            Assert.Equal(maps + 1, FeedbackCount("TypeWorldMapCount"));
        }

        /// <summary>
        /// Builds the feedback report and reads its non-public EntryCollection dictionary; a
        /// missing key counts as 0.
        /// </summary>
        private int FeedbackCount(string key)
        {
            var feedback = Module.ReportFeedback();
            var entries = (System.Collections.Generic.Dictionary<string, SBO.Feedback.Model.ModuleEntry>)feedback.GetType()
                .GetProperty("EntryCollection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(feedback);
            return entries.ContainsKey(key) ? Convert.ToInt32(entries[key].Value) : 0;
        }

        [Fact]
        public void A_common_function_tile_finds_its_icon_by_name()
        {
            // An icon id in asterisks resolves to an icon, while an empty id gives none.
            Assert.NotNull(new CommonItem { IconId = "*icon_sales*" }.Icon);
            Assert.Null(new CommonItem { IconId = "" }.Icon);
        }
    }
}
