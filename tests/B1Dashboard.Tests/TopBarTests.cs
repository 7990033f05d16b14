/*
 * Clicks the widget area's top bar and the forms it opens, then checks the area, the client forms
 * and the database. Bar items are found by their text, except the refresh button, which is found
 * by its position after the first label. Message box answers are queued in Dialogs before the
 * click that asks. Work the area starts on a background task is awaited by polling, up to 200
 * waits of 50 ms. Impersonation changes the user that later code sees, so that test unimpersonates
 * in a finally block.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using B1Dashboard.View.Widgets.OpenItemsWidget.Model;
using DevExpress.XtraGrid;
using SBO.UI;
using Xunit;

namespace B1Dashboard.Tests
{
    /// <summary>The widget area's top bar: view tabs, refresh, the gear menu (settings, reload, impersonate) and search.</summary>
    public class TopBarTests : HostTest
    {
        public TopBarTests(HostFixture host) : base(host)
        {
        }

        /// <summary>The bar's buttons without text, in order: show/hide main menu, refresh.</summary>
        private ToolStripItem RefreshButton => TopBar.SkipWhile(x => !(x is ToolStripLabel)).Skip(1).First();

        [Fact]
        public void A_view_tab_shows_its_widgets_and_is_kept_as_the_users_choice()
        {
            ClickTopBar("Purchase");

            // The Purchase view shows its three widgets in this order.
            Assert.Equal(new[] { "Open item list", "Purchase overview", "Common functions" }, Shown<GroupBox>().Select(x => x.Text));
            var setting = Query("SELECT U_BOY_SHOWDBONSTART FROM [@GARRINEX_USERSET] WHERE U_BOY_USERNAME = 'manager'");
            // Exactly one settings row exists for the user.
            Assert.Equal("Y", Assert.Single(setting.Rows.Cast<System.Data.DataRow>())[0]);
        }

        [Fact]
        public void Refresh_shows_documents_opened_since_in_the_open_item_list()
        {
            ClickTopBar("Sales");
            // Adds an open sales order for a new customer straight to the database after the list
            // was shown; its foreign currency columns are all zero.
            Query("INSERT INTO ORDR (DocEntry, DocNum, ObjType, CardName, DocStatus, DocDueDate, DocCur, DocTotal, PaidToDate, VatSum, VatPaid, DocTotalFC, PaidFC, VatSumFC, VatPaidFC) " +
                  "VALUES (901, 901, '17', 'Refreshed Customer', 'O', '2030-01-31', 'EUR', 120, 20, 20, 0, 0, 0, 0, 0)");

            // Only the refresh brings the new order into the list.
            RefreshButton.PerformClick();

            // The first shown grid is taken as the open item list; its data source is a list
            // holding OpenItemDocument entries.
            var orders = (IList)Shown<GridControl>().First().DataSource;
            var order = orders.OfType<OpenItemDocument>().Single(x => x.CustomerName == "Refreshed Customer");
            // The asserted open total is 80 for a document total of 120 with 20 paid and 20 VAT.
            Assert.Equal(80m, order.DocumentOpenTotal);
        }

        [Fact]
        public void Settings_add_a_view_that_the_area_then_shows_and_refuse_one_without_a_title()
        {
            ClickTopBar("Settings");
            var form = B1Form.GetFirstFormOfType("GARRINEX_SETTINGS");
            var rows = form.DataTables["DT1"].Rows.Count;

            Press(form, "B1");
            // B1 appends one row, so the new row's index equals the old count: with 3 rows before,
            // the title below goes into row 3.
            Assert.Equal(rows + 1, form.DataTables["DT1"].Rows.Count);
            // The new row has no title yet, so the save is refused.
            Assert.False(Press(form, "1"));
            Assert.Contains("Please provide a title for all rows", App.StatusBarTexts.Last());

            form.DataTables["DT1"].SetValue("C", rows, "My own view");
            Assert.True(Press(form, "1"));

            Assert.Contains(TopBar, x => x.Text.Trim() == "My own view");
            // The new view is stored once, for the current user.
            Assert.Equal(1, Query("SELECT COUNT(*) FROM [@GARRINEX_DASHBOARD] WHERE U_BOY_NAME = 'My own view' AND U_BOY_USERNAME = 'manager'").Rows[0][0]);
        }

        [Fact]
        public void A_closed_widget_stays_closed_after_reloading_the_area()
        {
            // A new view with two widgets, stored so that its Code can be read below.
            ShowView("Closing", NewWidget(Model.WidgetType.WorldMap, Control.AvailableWidgetsController.WorldMapIdentifier),
                NewWidget(Model.WidgetType.WorldClokcs, Control.AvailableWidgetsController.WorldClockIdentifier));
            var parent = Query("SELECT Code FROM [@GARRINEX_DASHBOARD] WHERE U_BOY_NAME = 'Closing'").Rows[0][0];

            // The document's close button asks first; No keeps the widget, Yes closes it.
            Dialogs.Answers.Enqueue(DialogResult.No);
            Dialogs.Answers.Enqueue(DialogResult.Yes);
            var close = Shown<GroupBox>().Single(x => x.Text == "World map").Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(x => x.Text == "x");
            close.PerformClick();
            Assert.Contains(Shown<GroupBox>(), x => x.Text == "World map");
            close.PerformClick();
            Assert.Equal(new[] { "Are you sure you want to close this widget", "Are you sure you want to close this widget" }, Dialogs.Texts);

            ClickTopBar("Reload my dashboard area");

            Assert.Contains("B1 dashboard reloading dashboards", App.StatusBarTexts);
            ClickTopBar("Closing");
            Assert.Equal(new[] { "World clock" }, Shown<GroupBox>().Select(x => x.Text));
            // One widget row remains under the view's Code.
            Assert.Equal(new[] { 7 }, Query("SELECT U_BOY_WIDGETTYPE FROM [@GARRINEX_WIDGET] WHERE U_BOY_PARENT = '" + parent + "'").Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r[0])));
        }

        [Fact]
        public void Impersonating_a_user_shows_that_users_views_until_unimpersonated()
        {
            // Adds the user only if it is absent, so reruns against the same database don't insert
            // it twice.
            if (Query("SELECT 1 FROM OUSR WHERE USER_CODE = 'clerk'").Rows.Count == 0)
                Query("INSERT INTO OUSR (USERID, INTERNAL_K, USER_CODE, U_NAME, SUPERUSER, GROUPS) VALUES (77, 77, 'clerk', 'Counter clerk', 'N', 0)");

            ClickTopBar("Impersonate a user");
            var form = WaitForForm("BOY_E7_SELECTIMPUSER");
            var grid = (SAPbouiCOM.Grid)App.Forms.Item(form.UniqueID).Items.Item("BOY_G1").Specific;
            // The form fills its list of users on the background task that opened it.
            for (var i = 0; i < 200 && !Enumerable.Range(0, grid.DataTable.Rows.Count).Any(r => (string)grid.DataTable.GetValue("USERNAME", r) == "clerk"); i++) System.Threading.Thread.Sleep(50);
            grid.Rows.SelectedRows.Add(Enumerable.Range(0, grid.DataTable.Rows.Count).Single(i => (string)grid.DataTable.GetValue("USERNAME", i) == "clerk"));
            // The finally block restores the original user even if an assertion fails, because
            // later tests expect that user.
            try
            {
                Press(form, "BOY_B1");

                Assert.Equal("clerk", Shared.Control.UsernameController.GetUsername());
                Assert.NotEqual(0, Convert.ToInt32(Query("SELECT COUNT(*) FROM [@GARRINEX_DASHBOARD] WHERE U_BOY_USERNAME = 'clerk'").Rows[0][0]));
                var bar = TopBar;
                // On failure the message lists every bar item's text and availability.
                Assert.True(bar.Any(x => x.Text == "Unimpersonate" && x.Available), string.Join("|", bar.Select(x => x.Text + ":" + x.Available)));
                // While impersonating, the impersonate item must not be available.
                Assert.DoesNotContain(bar, x => x.Text == "Impersonate a user" && x.Available);
            }
            finally
            {
                ClickTopBar("Unimpersonate");
            }

            Assert.Equal("manager", Shared.Control.UsernameController.GetUsername());
            Assert.Contains("Unimpersonated successfully", App.StatusBarTexts);
        }

        [Fact]
        public void The_search_box_opens_the_search_for_the_term_typed()
        {
            // The search box is the bar's only hosted control.
            var box = TopBar.OfType<ToolStripControlHost>().Single().Control;
            box.Text = "Acme";

            // OnKeyDown is protected, so it is called through reflection to raise the Return key
            // press that typing would.
            typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { new KeyEventArgs(Keys.Return) });

            // The search runs on a background task; it ends by reporting the search on the status bar.
            for (var i = 0; i < 200 && !App.StatusBarTexts.Any(x => x.StartsWith("Executing search Ok")); i++) System.Threading.Thread.Sleep(50);
            // The search form receives the typed term in its user data source BOY_4.
            Assert.Equal("Acme", WaitForForm("BOY_63_02").UserDatasources["BOY_4"].ValueAsString);
        }
    }
}
