/*
 * Covers the add-widget window opened from the top bar's gear menu. OpenAddWidget takes the newest
 * form of that type and finds the Windows Forms window it is hosted in. It then polls that window
 * for the list of tiles inside the widget grid until the list has items. The tests pick a tile on
 * the list's own thread and press OK, or press the button that opens the dashboard editor.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using B1Dashboard.View;
using SBO.UI;
using Xunit;

namespace B1Dashboard.Tests
{
    /// <summary>The add-widget window (from the top bar's gear menu): its tile list hosted in the client form's window.</summary>
    public class AddWidgetTests : HostTest
    {
        public AddWidgetTests(HostFixture host) : base(host)
        {
        }

        /// <summary>Opens the window from the top bar and waits for its hosted tile list to show the widgets offered.</summary>
        private ListView OpenAddWidget(out B1Form form)
        {
            ClickTopBar("Add new widget");
            form = B1Form.GetFormsOfType(AddNewWidgetForm.FormType).Last();
            var window = App.Forms.Item(form.UniqueID).Window;
            ListView tiles = null;
            // Up to 100 searches, with a 100 ms pause before each one after the first: about ten
            // seconds. It may return null or an empty list if the tiles never show.
            for (var i = 0; i < 100 && (tiles == null || tiles.Items.Count == 0); i++)
            {
                if (i > 0) System.Threading.Thread.Sleep(100);
                // Searches the whole window for the grid control and returns the first ListView
                // found among its descendants.
                tiles = window.Controls.Find("gridControlWidgets", true).SelectMany(Descendants).OfType<ListView>().FirstOrDefault();
            }
            return tiles;
        }

        [Fact]
        public void The_tile_chosen_in_the_add_widget_window_is_placed_in_the_view_and_kept()
        {
            // An empty view is shown first, so any widget counted afterwards comes from the add
            // window.
            ShowView("Additions");
            var tiles = OpenAddWidget(out var form);
            Assert.Contains("Sales overview", tiles.Items.Cast<ListViewItem>().Select(x => x.Text));

            // Single fails unless exactly one tile carries this caption.
            var clock = tiles.Items.Cast<ListViewItem>().Single(x => x.Text == "World clock");
            // The selection is made on the list's own thread.
            tiles.Invoke(new MethodInvoker(() => clock.Selected = true));
            Assert.True(Press(form, "1"));

            // The new widget is the only group box in the shown view, and the add window has
            // closed.
            Assert.Equal(new[] { "World clock" }, Shown<GroupBox>().Select(x => x.Text));
            Assert.Contains(form.UniqueID, App.ClosedForms);

            // Reloading the area saves its layout first: the widget comes back from the database.
            ClickTopBar("Reload my dashboard area");
            ClickTopBar("Additions");
            Assert.Equal(new[] { "World clock" }, Shown<GroupBox>().Select(x => x.Text));
            // Looks up the view's stored code and expects exactly one widget row saved under it,
            // with type 7.
            var parent = Query("SELECT Code FROM [@GARRINEX_DASHBOARD] WHERE U_BOY_NAME = 'Additions'").Rows[0][0];
            Assert.Equal(new[] { 7 }, Query("SELECT U_BOY_WIDGETTYPE FROM [@GARRINEX_WIDGET] WHERE U_BOY_PARENT = '" + parent + "'").Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r[0])));
        }

        [Fact]
        public void Ok_without_a_chosen_tile_closes_the_window_and_adds_nothing()
        {
            // Pressing OK with no tile selected still closes the window and leaves the new view
            // empty.
            ShowView("Nothing added");
            OpenAddWidget(out var form);

            Assert.True(Press(form, "1"));

            Assert.Contains(form.UniqueID, App.ClosedForms);
            Assert.Empty(Shown<GroupBox>());
        }

        [Fact]
        public void The_dashboard_editor_button_opens_the_editor_with_the_dashboards()
        {
            OpenAddWidget(out var form);

            // The editor is found as the newest form of its type, and its DT1 table must list the
            // dashboard the add window offered as a tile.
            Press(form, "BOY_B1");
            form.Close();

            var dashboards = B1Form.GetFormsOfType("BOY_E7_DBEDIT").Last().DataTables["DT1"];
            Assert.Contains(Enumerable.Range(0, dashboards.Rows.Count), i => dashboards.GetValueAsString("C", i) == "Sales overview");
        }
    }
}
