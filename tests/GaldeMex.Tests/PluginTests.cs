/*
 * Checks that the plug-in, given its application and company through properties, adds its menu
 * entries, opens the shipping schedule board with open sales-order lines, and registers its event
 * filter. The constructor rebuilds the application, database and plug-in for each test, so tables
 * and forms from one test do not reach another. The board test creates the ORDR and RDR1 rows
 * itself, then raises the after-action menu event.
 */
using System.Linq;
using SAPbobsCOM;
using SAPbouiCOM;
using Xunit;

namespace GaldeMex.Tests
{
    /// <summary>
    /// The plug-in as the partner loader of 012 joins it: created with its parameterless
    /// constructor, given the client's application and company, then its menu and event methods
    /// are called with the stand-in host's events.
    /// </summary>
    [Collection("StandInHost")]
    public class PluginTests
    {
        private readonly GaldeMex _plugin;
        private readonly SAPbouiCOM.Application _application;

        public PluginTests()
        {
            // Both resets run before the company connects and the plug-in is built, so each test
            // starts from the reset state rather than an earlier test's.
            _application = SAPbouiCOM.Application.Reset();
            StandInDatabase.Reset();
            SAPbobsCOM.Company company = new CompanyClass();
            company.Connect();
            _plugin = new GaldeMex { SboApplication = _application, SboCompany = company };
        }

        [Fact]
        public void Menu_entries_are_added_under_production_and_sales()
        {
            _plugin.SetupMenuItems();

            Assert.True(_application.Menus.Exists(CALRALOR_MatlPlanGenerate.MenuId));
            Assert.True(_application.Menus.Exists(CALRALOR_ShipSchedBoard.MenuId));
            Assert.True(_application.Menus.Item("2048").SubMenus.Exists(CALRALOR_SOSchedBoard.MenuId));
        }

        [Fact]
        public void Shipping_schedule_board_lists_open_sales_order_lines_by_ship_date()
        {
            StandInDatabase.Query("CREATE TABLE ORDR (DocEntry INTEGER, DocNum INTEGER, CardCode TEXT, CardName TEXT, DocStatus TEXT)");
            StandInDatabase.Query("CREATE TABLE RDR1 (DocEntry INTEGER, LineNum INTEGER, ItemCode TEXT, Dscription TEXT, OpenQty REAL, WhsCode TEXT, ShipDate TEXTDATE, LineStatus TEXT)");
            // Order 103 has DocStatus 'C'; line (2,1) has LineStatus 'C'. Neither should reach the
            // board.
            StandInDatabase.Query("INSERT INTO ORDR VALUES (1, 101, 'C001', 'Acme', 'O'), (2, 102, 'C002', 'Bolt', 'O'), (3, 103, 'C003', 'Closed', 'C')");
            // That leaves two lines: order 102 ships 2026-03-01 and order 101 ships 2026-03-10.
            // Sorted by ship date, 102 is row 0 and 101 is row 1.
            StandInDatabase.Query("INSERT INTO RDR1 VALUES (1, 0, 'A1', 'Bolt M4', 5, '01', '2026-03-10', 'O'), (2, 0, 'A2', 'Nut M4', 2, '01', '2026-03-01', 'O'), " +
                                  "(2, 1, 'A3', 'Shipped', 1, '01', '2026-02-01', 'C'), (3, 0, 'A4', 'Gone', 1, '01', '2026-01-01', 'O')");
            _plugin.SetupMenuItems();
            var menu = new MenuEvent { MenuUID = CALRALOR_ShipSchedBoard.MenuId, BeforeAction = false };
            bool bubble;

            _plugin.MenuEvent(ref menu, out bubble);

            // The plug-in handles its own menu, so it sets BubbleEvent to false.
            Assert.False(bubble);
            var form = _application.Forms.Cast<Form>().Single(f => f.TypeEx == CALRALOR_ShipSchedBoard.FormType);
            var lines = form.DataSources.DataTables.Item("dtShip");
            Assert.Equal(2, lines.Rows.Count);
            Assert.Equal(102, System.Convert.ToInt32(lines.GetValue("Sales Order", 0)));
            Assert.Equal(101, System.Convert.ToInt32(lines.GetValue("Sales Order", 1)));
        }

        [Fact]
        public void Event_filter_takes_menus_right_clicks_and_item_events_of_every_form()
        {
            var filter = _plugin.SetupEventFilter();

            // The filter is read by index, so its entries are collected into a list before
            // searching.
            var types = Enumerable.Range(0, filter.Count).Select(i => filter[i]).ToList();
            // An empty FormTypes list means the event is taken from every form.
            Assert.Contains(types, x => x.EventType == BoEventTypes.et_MENU_CLICK && x.FormTypes.Count == 0);
            Assert.Contains(types, x => x.EventType == BoEventTypes.et_RIGHT_CLICK && x.FormTypes.Count == 0);
            Assert.Contains(types, x => x.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED);
        }
    }
}
