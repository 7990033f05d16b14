/*
 * Checks what the host recorded while starting the add-on. The run without a database login
 * prompts for one and shows no area, and the run with one shows the user's views.
 */
using System.Linq;
using SBO.QuariFen.View;
using Xunit;

namespace B1Dashboard.Tests
{
    /// <summary>The widget area at start-up, behind the check that the add-on's database login works.</summary>
    public class StartupTests : HostTest
    {
        public StartupTests(HostFixture host) : base(host)
        {
        }

        [Fact]
        public void Without_a_database_login_the_start_up_asks_for_one_and_shows_no_widget_area()
        {
            Assert.Contains("[message] B1 dashboard please provide database credentials [] -> 1", Host.StartOutput);
            // One output line names the database information form's type, so that form was opened.
            Assert.Contains(Host.StartOutput, l => l.Contains("(type " + DatabaseInformationInternalForm.FormType + ")"));
            Assert.Contains("[message] Please restart the addon after providing the database credentials [] -> 1", Host.StartOutput);
            Assert.False(Host.AreaAtStart);
        }

        [Fact]
        public void With_the_login_stored_the_start_up_shows_the_default_views_of_the_user()
        {
            var area = Area;

            Assert.True(area.Visible);
            var bar = TopBar.Select(x => (x.Text ?? "").Trim()).ToList();
            var views = new[] { "Sales", "Purchase", "Finance", "Service", "Production" };
            // Other bar items are filtered out; the five view names must come first and in this
            // order.
            Assert.Equal(views, bar.Where(views.Contains).Take(5));
            Assert.Contains("manager | Stand-in company", bar);
            // The first view shows the open sales orders, the sales dashboard and the common functions.
            Assert.Equal(new[] { "Open item list", "Sales overview", "Common functions" }, Host.StartupCaptions);
            // The start-up leaves at least one stored dashboard row for the user.
            Assert.NotEqual("0", Query("SELECT COUNT(*) FROM [@GARRINEX_DASHBOARD] WHERE U_BOY_USERNAME = 'manager'").Rows[0][0].ToString());
        }
    }
}
