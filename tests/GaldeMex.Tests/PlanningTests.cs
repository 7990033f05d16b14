/*
 * Runs the planning features end to end against one small company. Each test starts from a reset
 * application and database, connects a company and lets PlanningCompany build the data, so tests
 * share no rows. Helpers drive the plug-in as the client would: Open sends a menu event and takes
 * the newest form of a type, Press raises an item-pressed event, and RightClickMenu raises a
 * right-click and then fires the entry it must have added. Cell and Rows read matrix contents.
 * Generate runs planning generation and waits for its completion message; tests that read pegging
 * or recommendations call it first.
 */
using System;
using System.Globalization;
using System.Linq;
using SAPbobsCOM;
using SAPbouiCOM;
using Xunit;

namespace GaldeMex.Tests
{
    /// <summary>
    /// The planning jobs on the small company of PlanningCompany, through the plug-in's menus,
    /// right-click entries and windows, with the stored procedures its setup installs running on the
    /// DI stand-in.
    /// </summary>
    [Collection("StandInHost")]
    public class PlanningTests
    {
        /// <summary>
        /// One plug-in per test, wired to the reset application and the connected company.
        /// </summary>
        private readonly GaldeMex _plugin;
        private readonly SAPbouiCOM.Application _application;

        /// <summary>
        /// Application and database are reset before connecting, so the company sees an empty
        /// database. The plug-in gets the company before PlanningCompany.Create builds the data
        /// through it.
        /// </summary>
        public PlanningTests()
        {
            _application = SAPbouiCOM.Application.Reset();
            StandInDatabase.Reset();
            SAPbobsCOM.Company company = new CompanyClass();
            company.Connect();
            _plugin = new GaldeMex { SboApplication = _application, SboCompany = company };
            PlanningCompany.Create(_plugin, company);
        }

        /// <summary>
        /// Only the after-action menu event is sent. The window is taken as the last open form of
        /// the type, so with two open the newer one is returned, and Last throws when none opened.
        /// </summary>
        private Form Open(string menuId, string formType)
        {
            var menu = new SAPbouiCOM.MenuEvent { MenuUID = menuId, BeforeAction = false };
            bool bubble;
            // The bubble flag the plug-in sets is ignored here.
            _plugin.MenuEvent(ref menu, out bubble);
            return _application.Forms.Cast<Form>().Last(f => f.TypeEx == formType);
        }

        private void Press(Form form, string item)
        {
            _application.RaiseItemEvent(form, BoEventTypes.et_ITEM_PRESSED, true, item);
        }

        /// <summary>
        /// Rows are 1-based. A combo cell gives its selected value, or null when nothing is
        /// selected; any other cell must be an EditText or the cast throws.
        /// </summary>
        private static string Cell(Form form, string matrix, string column, int row)
        {
            var cell = ((Matrix)form.Items.Item(matrix).Specific).Columns.Item(column).Cells.Item(row).Specific;
            return cell is ComboBox combo ? combo.Selected?.Value : ((EditText)cell).Value;
        }

        /// <summary>
        /// RowCount includes blank rows, which is why callers filter on an empty item code.
        /// </summary>
        private static int Rows(Form form, string matrix)
        {
            return ((Matrix)form.Items.Item(matrix).Specific).RowCount;
        }

        /// <summary>
        /// Dates are today plus the offset in yyyyMMdd, the form that cells and data sources hold;
        /// Day(18) is eighteen days from today.
        /// </summary>
        private static string Day(int days)
        {
            return DateTime.Today.AddDays(days).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>Presses Generate on the Planning Generation window and waits for the run it starts.</summary>
        private Form Generate()
        {
            var form = Open(CALRALOR_MatlPlanGenerate.MenuId, CALRALOR_MatlPlanGenerate.FormType);
            Press(form, "Generate");
            // Polls every 100 ms at most 600 times, about a minute. If the completion text never
            // appears the form is still returned, and the test's assertions fail instead.
            for (var i = 0; i < 600 && !_application.MessageBoxTexts.Any(t => t.StartsWith("Planning Generation completed")); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            return form;
        }

        /// <summary>Sales order 500 (DocEntry 1) in its window (form type 139), in OK mode, with one line of the item.</summary>
        private Form SalesOrder(string itemCode, string quantity)
        {
            // The ORDR header record carries DocEntry 1 and DocNum 500, the sales order the
            // plug-in's queries look up. Item "4" holds customer C001 and item "8" the number 500.
            var form = _application.Forms.Add("139");
            var header = form.DataSources.DBDataSources.Add("ORDR");
            header.InsertRecord(0);
            header.SetValue("DocEntry", 0, "1");
            header.SetValue("DocNum", 0, "500");
            form.Items.Add("4", BoFormItemTypes.it_EDIT);
            ((EditText)form.Items.Item("4").Specific).Value = "C001";
            form.Items.Add("8", BoFormItemTypes.it_EDIT);
            ((EditText)form.Items.Item("8").Specific).Value = "500";
            var matrix = (Matrix)form.Items.Add("38", BoFormItemTypes.it_MATRIX).Specific;
            foreach (var column in new[] { "1", "24", "11", "25", "110" }) matrix.Columns.Add(column, BoFormItemTypes.it_EDIT);
            matrix.AddRow();
            ((EditText)matrix.Columns.Item("110").Cells.Item(1).Specific).Value = "0";
            ((EditText)matrix.Columns.Item("1").Cells.Item(1).Specific).Value = itemCode;
            ((EditText)matrix.Columns.Item("24").Cells.Item(1).Specific).Value = "01";
            ((EditText)matrix.Columns.Item("11").Cells.Item(1).Specific).Value = quantity;
            ((EditText)matrix.Columns.Item("25").Cells.Item(1).Specific).Value = Day(20);
            // The form is made visible and put in OK mode only after filling, so a switch to
            // update mode can only come from the plug-in.
            form.Visible = true;
            form.Mode = BoFormMode.fm_OK_MODE;
            return form;
        }

        /// <summary>A client window of the form type in OK mode, with the document or partner number in the item.</summary>
        private Form Document(string formType, string item, string value)
        {
            // Serves the partner window (type 134, item "5") and the purchase order window (type
            // 142, item "8").
            var form = _application.Forms.Add(formType);
            form.Items.Add(item, BoFormItemTypes.it_EDIT);
            ((EditText)form.Items.Item(item).Specific).Value = value;
            form.Visible = true;
            form.Mode = BoFormMode.fm_OK_MODE;
            return form;
        }

        private void RightClickMenu(Form form, string entry)
        {
            // Right-clicks row 1, column "1" of matrix "38" as a before-action event. The entry's
            // menu id is the form's UniqueID plus the entry constant, and it must exist before it
            // is fired.
            var click = new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = "38", ColUID = "1", Row = 1, BeforeAction = true };
            bool bubble;
            _plugin.RightClickEvent(ref click, out bubble);
            Assert.True(form.Menu.Exists(form.UniqueID + entry));
            var menu = new SAPbouiCOM.MenuEvent { MenuUID = form.UniqueID + entry, BeforeAction = false };
            _plugin.MenuEvent(ref menu, out bubble);
        }

        /// <summary>
        /// The setup installs 26 procedures and one parameters row (plan by warehouse Y, 7 days of
        /// PO supply, safety-stock priority 3). It also adds two warehouse rows, coded 00000001 and
        /// 00000002, for warehouses 01 and 02 in priority order.
        /// </summary>
        [Fact]
        public void Setup_installs_the_procedures_and_the_default_parameters_and_warehouses()
        {
            Assert.Equal(26, Convert.ToInt32(StandInDatabase.Query("SELECT COUNT(*) FROM sys.objects WHERE type = 'P'").Rows[0][0]));
            // Checks that no resource lookup failed while the setup ran.
            Assert.DoesNotContain(_application.StatusBarTexts, t => t.Contains("resource not found"));
            var parameters = StandInDatabase.Query("SELECT U_PlanByWhs, U_PODaysSupply, U_SSPri FROM [@LBSIPEGP]").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("Y", parameters[0]);
            Assert.Equal(7, Convert.ToInt32(parameters[1]));
            Assert.Equal(3, Convert.ToInt32(parameters[2]));
            var warehouses = StandInDatabase.Query("SELECT Code, U_WhsCode, U_WhsPri FROM [@LBSIPEGW] ORDER BY U_WhsPri").Rows.Cast<System.Data.DataRow>()
                .Select(r => r[0] + " " + r[1] + " " + r[2]).ToList();
            Assert.Equal(new[] { "00000001 01 1", "00000002 02 2" }, warehouses);
        }

        /// <summary>
        /// Generation must fill the pegging table. The order recommendations then show the shortage
        /// worked out in the comment further down.
        /// </summary>
        [Fact]
        public void Planning_generation_fills_the_tables_and_order_recommendations_show_the_shortage()
        {
            Generate();

            // The count of pegged rows must match the "Total Records Generated" figure in the
            // completion message.
            var pegged = Convert.ToInt32(StandInDatabase.Query("SELECT COUNT(*) FROM [@LBSIPEGR]").Rows[0][0]);
            Assert.True(pegged > 0);
            Assert.Contains(_application.MessageBoxTexts, t => t.Contains("Total Records Generated: " + pegged));
            // A null end date turns into "", so an unfinished run fails the check.
            Assert.NotEqual("", StandInDatabase.Query("SELECT U_LastGenEndDate FROM [@LBSIPEGP]").Rows[0][0]?.ToString() ?? "");

            // Table A100: 10 on order, 1 in stock and 4 from production order 900, so 5 to make.
            // Legs B200: 16 for order 900 and 20 for the 5 tables; 5 in stock in 01 (the 3 in 02
            // don't count) and 4 on purchase order 700, so 27 short: 30 in tens, due when order 900
            // needs them (day 18), ordered 5 days lead + 1 dock-to-stock day before.
            var form = Open(CALRALOR_MatlPlanOrderRec.MenuId, CALRALOR_MatlPlanOrderRec.FormType);
            // Blank matrix rows are filtered out by their empty item code.
            var rows = Enumerable.Range(1, Rows(form, "mtxOrdRec")).Where(r => Cell(form, "mtxOrdRec", "clItem", r) != "").ToList();
            // One recommendation per item, compared in sorted order.
            Assert.Equal(new[] { "A100", "B200", "P400", "T500" }, rows.Select(r => Cell(form, "mtxOrdRec", "clItem", r)).OrderBy(i => i));
            var leg = rows.Single(r => Cell(form, "mtxOrdRec", "clItem", r) == "B200");
            Assert.Equal("PO", Cell(form, "mtxOrdRec", "clSupType", leg));
            // 16 plus 20 legs needed, less 5 in stock and 4 on order 700, leaves 27; rounded up in
            // tens that is 30.
            Assert.Equal(30, double.Parse(Cell(form, "mtxOrdRec", "clQty", leg), CultureInfo.InvariantCulture));
            Assert.Equal(Day(18), Cell(form, "mtxOrdRec", "clDueDate", leg));
            // Day 18 less 5 lead days and 1 dock-to-stock day gives day 12.
            Assert.Equal(Day(12), Cell(form, "mtxOrdRec", "clOrdByDt", leg));
            Assert.Equal("V001", Cell(form, "mtxOrdRec", "clCardCd", leg));
            var table = rows.Single(r => Cell(form, "mtxOrdRec", "clItem", r) == "A100");
            Assert.Equal("PRD", Cell(form, "mtxOrdRec", "clSupType", table));
            // 10 tables ordered less 1 in stock and 4 on order 900 leaves 5.
            Assert.Equal(5, double.Parse(Cell(form, "mtxOrdRec", "clQty", table), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Changes two window values and saves them with item "1". The mode is set to update by
        /// hand, as an edit in the client would leave it.
        /// </summary>
        [Fact]
        public void Saving_the_planning_parameters_keeps_the_changed_values()
        {
            var form = Open(CALRALOR_MatlPlanGenerate.MenuId, CALRALOR_MatlPlanGenerate.FormType);
            form.DataSources.UserDataSources.Item("U_PODSup").ValueEx = "14";
            form.DataSources.UserDataSources.Item("U_PByWhs").ValueEx = "N";
            form.Mode = BoFormMode.fm_UPDATE_MODE;

            Press(form, "1");

            var parameters = StandInDatabase.Query("SELECT U_PODaysSupply, U_PlanByWhs, U_SSPri FROM [@LBSIPEGP]").Rows[0];
            Assert.Equal(14, Convert.ToInt32(parameters[0]));
            Assert.Equal("N", parameters[1]);
            // The window sends priorities as on/off flags; a priority left on keeps its value.
            Assert.Equal(3, Convert.ToInt32(parameters[2]));
            // Success is reported on the status bar, not in a message box.
            Assert.Contains("Matl Plan Parameters Record Updated Successfully.", _application.StatusBarTexts);
        }

        /// <summary>
        /// With AP reserve invoice priority 1 and AR 0 in the table, the window must show Y and N
        /// on the two separate flags.
        /// </summary>
        [Fact]
        public void The_planning_parameters_window_shows_the_reserve_invoice_priorities_on_their_own_boxes()
        {
            StandInDatabase.Query("UPDATE [@LBSIPEGP] SET U_ApRsInvPri = 1, U_ArRsInvPri = 0");

            var form = Open(CALRALOR_MatlPlanGenerate.MenuId, CALRALOR_MatlPlanGenerate.FormType);

            Assert.Equal("Y", form.DataSources.UserDataSources.Item("U_ApRInvP").ValueEx);
            Assert.Equal("N", form.DataSources.UserDataSources.Item("U_ArRInvP").ValueEx);
        }

        /// <summary>
        /// Each row reads demand type/supply type/supply document/supply warehouse/pegged quantity.
        /// Order 900 takes 5 legs from stock in 01 and 4 from PO 700; the planned tables take 20
        /// from a planned PO. The 3 in warehouse 02 show with no demand.
        /// </summary>
        [Fact]
        public void Item_planning_detail_lists_the_pegging_of_the_item()
        {
            Generate();
            // The item windows open on the user's last item, so it is set to B200 first.
            StandInDatabase.Query("UPDATE OUSR SET U_CALRALORLstItem = 'B200'");

            var form = Open(CALRALOR_MatlPlanItemDetail.MenuId, CALRALOR_MatlPlanItemDetail.FormType);

            var rows = Enumerable.Range(1, Rows(form, "mtxItemDet"))
                .Select(r => Cell(form, "mtxItemDet", "clDemType", r) + "/" + Cell(form, "mtxItemDet", "clSupType", r) + "/" + Cell(form, "mtxItemDet", "clSupDocN", r).Trim()
                    + "/" + Cell(form, "mtxItemDet", "clSupWhs", r) + "/" + double.Parse(Cell(form, "mtxItemDet", "clQtyPeg", r), CultureInfo.InvariantCulture))
                .ToList();
            Assert.Contains("PRDBOM/INV//01/5", rows);
            Assert.Contains("PRDBOM/PO/700/01/4", rows);
            Assert.Contains("PLNBOM/PO//01/20", rows);
            Assert.Contains("/INV//02/3", rows);
        }

        /// <summary>
        /// Checks B200's projected availability lines in order, each with its running on-hand
        /// total.
        /// </summary>
        [Fact]
        public void Projected_availability_lists_the_items_lines_with_the_projected_on_hand()
        {
            Generate();
            StandInDatabase.Query("UPDATE OUSR SET U_CALRALORLstItem = 'B200'");

            var form = Open(CALRALOR_MatlPlanItemProjAvail.MenuId, CALRALOR_MatlPlanItemProjAvail.FormType);

            var lines = Enumerable.Range(1, Rows(form, "mtxAvail"))
                .Select(r => Cell(form, "mtxAvail", "clType", r) + " " + double.Parse(Cell(form, "mtxAvail", "clQty", r), CultureInfo.InvariantCulture)
                    + " " + double.Parse(Cell(form, "mtxAvail", "clPOnHand", r), CultureInfo.InvariantCulture))
                .ToList();
            // Running total: 5, +4 = 9, +30 = 39, -16 = 23, -20 = 3.
            Assert.Equal(new[] { "ONHAND 5 5", "PO 4 9", "PLNPO 30 39", "PRDBOM -16 23", "PLNBOM -20 3" }, lines);
        }

        [Fact]
        public void Projected_availability_lines_read_in_date_order_with_their_running_total()
        {
            // Moving every purchase line's ship date to day 19 delays PO 700. With the one
            // dock-to-stock day it arrives on day 20.
            StandInDatabase.Query("UPDATE POR1 SET ShipDate = '" + PlanningCompany.Day(19) + "'");
            Generate();
            StandInDatabase.Query("UPDATE OUSR SET U_CALRALORLstItem = 'B200'");

            var form = Open(CALRALOR_MatlPlanItemProjAvail.MenuId, CALRALOR_MatlPlanItemProjAvail.FormType);

            // Purchase order 700 now arrives on day 20, after the legs order 900 needs on day 18 and
            // before the planned tables' legs of day 20: the running total reads top to bottom.
            var lines = Enumerable.Range(1, Rows(form, "mtxAvail"))
                .Select(r => Cell(form, "mtxAvail", "clType", r) + " " + double.Parse(Cell(form, "mtxAvail", "clQty", r), CultureInfo.InvariantCulture)
                    + " " + double.Parse(Cell(form, "mtxAvail", "clPOnHand", r), CultureInfo.InvariantCulture))
                .ToList();
            // Running total: 5, +30 = 35, -16 = 19, +4 = 23, -20 = 3.
            Assert.Equal(new[] { "ONHAND 5 5", "PLNPO 30 35", "PRDBOM -16 19", "PO 4 23", "PLNBOM -20 3" }, lines);
        }

        /// <summary>
        /// Feeds a new demand of 12 A100 in warehouse 01, due on day 30, through the what-if
        /// window.
        /// </summary>
        [Fact]
        public void What_if_lists_what_a_new_demand_is_short_of()
        {
            var form = Open(CALRALOR_MatlPlanWhatIfRec.MenuId, CALRALOR_MatlPlanWhatIfRec.FormType);
            form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx = "A100";
            form.DataSources.UserDataSources.Item("U_Qty").ValueEx = "12";
            form.DataSources.UserDataSources.Item("U_DueDate").ValueEx = Day(30);
            ((ComboBox)form.Items.Item("cmbWhse").Specific).Select("01", BoSearchKey.psk_ByValue);

            Press(form, "Refresh");

            // 12 tables when 1 is in stock, 10 committed and 4 on order: 17 short, made in 2 days
            // from 68 legs (7 short of 75 after the committed ones: 80 in tens, 6 days) and 17 tops
            // (1 short, 4 days).
            var rows = Enumerable.Range(1, Rows(form, "mtxOrdRec")).ToDictionary(r => Cell(form, "mtxOrdRec", "clItemCd", r));
            Assert.Equal(17, double.Parse(Cell(form, "mtxOrdRec", "clShort", rows["A100"]), CultureInfo.InvariantCulture));
            Assert.Equal("PRD", Cell(form, "mtxOrdRec", "clSupType", rows["A100"]));
            // 8 is the 2 days of making plus the 6 days of the legs, the longer of the two
            // component lead times; 68 legs are 17 tables times 4.
            Assert.Equal("8", Cell(form, "mtxOrdRec", "clTotLeadT", rows["A100"]));
            Assert.Equal(80, double.Parse(Cell(form, "mtxOrdRec", "clOrdQty", rows["B200"]), CultureInfo.InvariantCulture));
            Assert.Equal(1, double.Parse(Cell(form, "mtxOrdRec", "clShort", rows["C300"]), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Without a quantity, Refresh must refuse with a status message and leave the matrix
        /// empty.
        /// </summary>
        [Fact]
        public void What_if_asks_for_a_quantity_before_it_runs()
        {
            var form = Open(CALRALOR_MatlPlanWhatIfRec.MenuId, CALRALOR_MatlPlanWhatIfRec.FormType);
            form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx = "A100";
            ((ComboBox)form.Items.Item("cmbWhse").Specific).Select("01", BoSearchKey.psk_ByValue);

            Press(form, "Refresh");

            Assert.Contains("Enter a quantity > 0", _application.StatusBarTexts);
            Assert.Equal(0, Rows(form, "mtxOrdRec"));
        }

        /// <summary>
        /// The ship date becomes day 8, the same total lead time the what-if run gives A100. The
        /// line change puts the order in update mode.
        /// </summary>
        [Fact]
        public void Calculate_ship_date_puts_the_total_lead_time_on_the_sales_order_line()
        {
            var order = SalesOrder("A100", "12");

            RightClickMenu(order, GaldeMex._RTMENU_CALC_SHIPDATE);

            Assert.Equal(Day(8), Cell(order, "38", "25", 1));
            Assert.Equal(BoFormMode.fm_UPDATE_MODE, order.Mode);
        }

        [Fact]
        public void With_the_calendar_on_the_ship_date_is_the_lead_time_in_working_days_away()
        {
            StandInDatabase.Query("UPDATE [@LBSIPEGP] SET U_ProdUseCalendar = 'Y'");
            // Builds the holiday tables the calendar reads: H1 with weekend days 7 to 1 and a
            // holiday from day 3 to day 5. The company is then pointed at H1.
            StandInDatabase.Query("CREATE TABLE OHLD (HldCode TEXT, WndFrm INTEGER, WndTo INTEGER, ignrWnd TEXT)");
            StandInDatabase.Query("INSERT INTO OHLD VALUES ('H1', 7, 1, 'N')");
            StandInDatabase.Query("CREATE TABLE HLD1 (HldCode TEXT, StrDate TEXTDATE, EndDate TEXTDATE)");
            StandInDatabase.Query("INSERT INTO HLD1 VALUES ('H1', '" + PlanningCompany.Day(3) + "', '" + PlanningCompany.Day(5) + "')");
            StandInDatabase.Query("UPDATE OADM SET HldCode = 'H1'");
            var order = SalesOrder("A100", "12");

            RightClickMenu(order, GaldeMex._RTMENU_CALC_SHIPDATE);

            // The 8 days' lead time counted in working days from now: Saturdays and Sundays (weekend days 7 to 1)
            // are skipped, and of the holiday from day 3 to day 5 the days 3 and 4 (the script steps on from the
            // current time of day, which is past the start of day 5).
            var date = DateTime.Today;
            // Steps forward from today and counts only days that are not weekend days or days 3
            // and 4, until 8 working days are used up.
            for (var left = 8; left > 0;)
            {
                date = date.AddDays(1);
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday && date != DateTime.Today.AddDays(3) && date != DateTime.Today.AddDays(4)) left--;
            }
            Assert.Equal(date.ToString("yyyyMMdd", CultureInfo.InvariantCulture), Cell(order, "38", "25", 1));
        }

        /// <summary>
        /// Opens Create Supply from a sales order line of 10 A100, checks the window's defaults,
        /// then saves once with an invalid quantity and once with 6.
        /// </summary>
        [Fact]
        public void Create_supply_on_a_sales_order_line_adds_a_production_order_for_the_line()
        {
            var order = SalesOrder("A100", "10");

            RightClickMenu(order, GaldeMex._RTMENU_CREATESUPPLY);

            var form = _application.Forms.Cast<Form>().Single(f => f.TypeEx == CALRALOR_MatlPlanCreateSupply.FormType);
            var values = form.DataSources.UserDataSources;
            Assert.Equal("Create Supply - Production Order", form.Title);
            Assert.Equal("A100", values.Item("U_ItemCd").ValueEx);
            Assert.Equal(10, double.Parse(values.Item("U_Qty").ValueEx, CultureInfo.InvariantCulture));
            // The line ships on day 20, less one dock-to-stock day.
            Assert.Equal(Day(19), values.Item("U_DueDt").ValueEx);

            values.Item("U_Qty").ValueEx = "0";
            Press(form, "1");
            // A quantity of 0 is refused and nothing is added; only the second press with 6
            // creates an order.
            Assert.Contains("Invalid Quantity", _application.StatusBarTexts);
            values.Item("U_Qty").ValueEx = "6";
            Press(form, "1");

            // The new production order is the only one other than 900. Its OriginAbs is 1, the
            // DocEntry of sales order 500.
            var made = StandInDatabase.Query("SELECT DocEntry, DocNum, ItemCode, PlannedQty, OriginAbs FROM OWOR WHERE DocNum <> 900").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("A100 6 1", made[2] + " " + Convert.ToDouble(made[3]) + " " + made[4]);
            Assert.Contains("Production Order # " + made[1] + " Added", _application.StatusBarTexts);
            var line = StandInDatabase.Query("SELECT PoTrgEntry, PoTrgNum, PcDocType FROM RDR1 WHERE DocEntry = 1 AND LineNum = 0").Rows[0];
            Assert.Equal(made[0] + " " + made[1] + " 202", line[0] + " " + line[1] + " " + line[2]);
        }

        /// <summary>
        /// The partner window for C001 must list production order 900, for A100, linked to sales
        /// order 500.
        /// </summary>
        [Fact]
        public void Open_production_orders_on_a_business_partner_lists_the_customers_orders()
        {
            var partner = Document("134", "5", "C001");

            RightClickMenu(partner, GaldeMex._RTMENU_OPENPRDORD);

            var form = _application.Forms.Cast<Form>().Single(f => f.TypeEx == CALRALOR_MatlPlanProdPlnLU.FormType);
            Assert.Equal("Production Orders for Customer: C001", form.Title);
            Assert.Equal(new[] { "900 A100 500" }, Enumerable.Range(1, Rows(form, "mtxLU"))
                .Select(r => Cell(form, "mtxLU", "clDocNum", r) + " " + Cell(form, "mtxLU", "clItmCde", r) + " " + Cell(form, "mtxLU", "clSDocNum", r)));
        }

        /// <summary>
        /// Runs List Demands on purchase order 700, after generation has pegged its lines.
        /// </summary>
        [Fact]
        public void List_demands_on_a_purchase_order_lists_the_demands_its_lines_are_pegged_to()
        {
            Generate();
            var purchase = Document("142", "8", "700");

            RightClickMenu(purchase, GaldeMex._RTMENU_LIST_DEMANDS);

            var form = _application.Forms.Cast<Form>().Single(f => f.TypeEx == CALRALOR_MatlPlanProdPlnLU.FormType);
            Assert.Equal("List Demands for PO: 700", form.Title);
            // The four legs on order 700 go to production order 900.
            Assert.Equal(new[] { "PRDBOM 900 PO 700" }, Enumerable.Range(1, Rows(form, "mtxLU"))
                .Select(r => Cell(form, "mtxLU", "clDemT", r) + " " + Cell(form, "mtxLU", "clDemN", r).Trim() + " " + Cell(form, "mtxLU", "clSupT", r) + " " + Cell(form, "mtxLU", "clSupN", r).Trim()));
        }

        /// <summary>
        /// Selects every recommendation row for vendor V002 and creates purchase orders from them.
        /// </summary>
        [Fact]
        public void Creating_purchase_orders_from_recommendations_sizes_the_template_components()
        {
            Generate();
            var form = Open(CALRALOR_MatlPlanOrderRec.MenuId, CALRALOR_MatlPlanOrderRec.FormType);
            var matrix = (Matrix)form.Items.Item("mtxOrdRec").Specific;
            foreach (var row in Enumerable.Range(1, Rows(form, "mtxOrdRec")).Where(r => Cell(form, "mtxOrdRec", "clCardCd", r) == "V002"))
            {
                ((CheckBox)matrix.Columns.Item("clSelect").Cells.Item(row).Specific).Checked = true;
            }

            Press(form, "Create");

            Assert.Contains(_application.MessageBoxTexts, t => t.Contains("1 Purchase Orders Created"));
            // The order has the painted tables and, after them, the raw tables their template bill
            // sends along: two per painted table.
            var lines = StandInDatabase.Query("SELECT L.ItemCode, L.Quantity FROM OPOR H JOIN POR1 L ON L.DocEntry = H.DocEntry WHERE H.CardCode = 'V002' ORDER BY L.LineNum")
                .Rows.Cast<System.Data.DataRow>().Select(r => r[0] + " " + Convert.ToDouble(r[1])).ToList();
            // 5 painted tables bring 10 raw tables, two for each.
            Assert.Equal(new[] { "P400 5", "T500 10" }, lines);
            // Two recommendation rows end up carrying the number of the order made from them.
            Assert.Equal(2, Convert.ToInt32(StandInDatabase.Query("SELECT COUNT(*) FROM [@LBSIPEGO] WHERE U_DocNum IS NOT NULL AND U_DocNum > 0").Rows[0][0]));
        }

        [Fact]
        public void Creating_a_purchase_order_rounds_the_quantity_up_to_a_fractional_order_multiple()
        {
            Generate();
            // The B200 recommendation is rewritten to 27 with an order multiple of 2.5 switched
            // on.
            StandInDatabase.Query("UPDATE [@LBSIPEGO] SET U_QtyReq = 27, U_OrdrMulti = 2.5, U_UseOrdrMulti = 'Y' WHERE U_ItemCode = 'B200'");
            var form = Open(CALRALOR_MatlPlanOrderRec.MenuId, CALRALOR_MatlPlanOrderRec.FormType);
            var matrix = (Matrix)form.Items.Item("mtxOrdRec").Specific;
            var leg = Enumerable.Range(1, Rows(form, "mtxOrdRec")).Single(r => Cell(form, "mtxOrdRec", "clItem", r) == "B200");
            ((CheckBox)matrix.Columns.Item("clSelect").Cells.Item(leg).Specific).Checked = true;

            Press(form, "Create");

            // 27 legs in multiples of 2.5: eleven of them, 27.5.
            Assert.Equal(27.5, Convert.ToDouble(StandInDatabase.Query("SELECT L.Quantity FROM OPOR H JOIN POR1 L ON L.DocEntry = H.DocEntry WHERE H.CardCode = 'V001' AND H.DocNum <> 700").Rows[0][0]));
        }

        /// <summary>
        /// Runs global scheduling on the resource board and checks order 900 and RES1's capacity.
        /// </summary>
        [Fact]
        public void Resource_board_schedules_the_production_orders_on_the_resources()
        {
            var form = Open(CALRALOR_PrdRscSchedBoard.MenuId, CALRALOR_PrdRscSchedBoard.FormType);

            Press(form, "GS");

            // Six hours backward from day 18 at four hours a day: day 17 and day 18.
            Assert.Contains("Global Scheduling Updated", _application.StatusBarTexts);
            var row = Enumerable.Range(1, Rows(form, "mtxSched")).Single(r => Cell(form, "mtxSched", "clPrdOrd", r) == "900");
            Assert.Equal(Day(17), Cell(form, "mtxSched", "clSchSt", row));
            Assert.Equal(Day(18), Cell(form, "mtxSched", "clSchEnd", row));
            var capacity = StandInDatabase.Query("SELECT U_SCap, U_ACap FROM [@LBSIRCS] WHERE U_Resource = 'RES1' AND U_Date = '" + PlanningCompany.Day(17) + "'").Rows[0];
            // Of the six hours, four fall on day 18 and two on day 17. Day 17 then shows 2
            // scheduled and 2 left of its 4.
            Assert.Equal(2, Convert.ToDouble(capacity[0]));
            Assert.Equal(2, Convert.ToDouble(capacity[1]));
        }

        /// <summary>
        /// Each board must list its orders.
        /// </summary>
        [Fact]
        public void Production_order_and_sales_order_boards_list_their_orders()
        {
            var production = Open(CALRALOR_PrdOrdSchedBoard.MenuId, CALRALOR_PrdOrdSchedBoard.FormType);
            var sales = Open(CALRALOR_SOSchedBoard.MenuId, CALRALOR_SOSchedBoard.FormType);

            Assert.Equal(new[] { "900" }, Enumerable.Range(1, Rows(production, "mtxSched")).Select(r => Cell(production, "mtxSched", "clPrdOrd", r)));
            // The sales board has one row per line, so document numbers are made distinct and
            // sorted before comparing.
            Assert.Equal(new[] { "500", "501" }, Enumerable.Range(1, Rows(sales, "mtxSched")).Select(r => Cell(sales, "mtxSched", "clDocNum", r)).Distinct().OrderBy(d => d));
        }

        /// <summary>
        /// Opens Component Availability from a sales order line, after generation, and reads each
        /// component's material-available date.
        /// </summary>
        [Fact]
        public void Component_availability_lists_the_lines_of_the_production_order_of_a_sales_order_line()
        {
            Generate();
            var order = SalesOrder("A100", "10");

            RightClickMenu(order, GaldeMex._RTMENU_COMPAVAIL);

            // Order 900's legs come partly from the legs planned for day 18, its tops from stock.
            var form = _application.Forms.Cast<Form>().Single(f => f.TypeEx == CALRALOR_MatlPlanProdPlnLU.FormType);
            var available = Enumerable.Range(1, Rows(form, "mtxLU")).ToDictionary(r => Cell(form, "mtxLU", "clItmCde", r), r => Cell(form, "mtxLU", "clMatAvil", r));
            Assert.Equal(Day(18), available["B200"]);
            Assert.Equal(Day(0), available["C300"]);
            // The resource RES1 is listed with the items and shares the day-18 date; C300, from
            // stock, is available today.
            Assert.Equal(Day(18), available["RES1"]);
        }

        /// <summary>
        /// The setup must register the two master-data tables as objects with find, delete and
        /// default form on, and report the add on the status bar.
        /// </summary>
        [Fact]
        public void Setup_registers_the_planner_and_operation_code_objects()
        {
            var objects = StandInDatabase.Query("SELECT Code, TableName, CanFind, CanDelete, CanDefForm FROM OUDO ORDER BY Code").Rows.Cast<System.Data.DataRow>()
                .Select(r => string.Join(" ", r.ItemArray)).ToList();

            Assert.Equal(new[] { "LBSIOPCD LBSIOPCD Y Y Y", "LBSIPCM LBSIPCM Y Y Y" }, objects);
            Assert.Contains("LBSIPCM UDO Added", _application.StatusBarTexts);
        }

        [Fact]
        public void Permission_tree_puts_the_planning_windows_under_one_node()
        {
            // Runs the permission setup directly and reads the nodes it stored in OUPT and UPT1.
            _plugin.SetupUserPermissionTree();

            // IFNULL turns a missing parent into "", the mark of the root node.
            var nodes = StandInDatabase.Query("SELECT PermId, IFNULL(ParentID, '') FROM OUPT ORDER BY PermId").Rows.Cast<System.Data.DataRow>()
                .ToDictionary(r => r[0].ToString(), r => r[1].ToString());
            Assert.Equal("", nodes["CALRALOR_MRP"]);
            // The five planning windows hang under CALRALOR_MRP, compared in ordinal order.
            Assert.Equal(new[] { "CALRALOR_MPlanDetail", "CALRALOR_MPlanGen", "CALRALOR_MPlanOrdRec", "CALRALOR_MPlanProjAvail", "CALRALOR_MPlanWhatIf" },
                nodes.Where(n => n.Value == "CALRALOR_MRP").Select(n => n.Key).OrderBy(k => k, StringComparer.Ordinal));
            var forms = StandInDatabase.Query("SELECT FormType FROM UPT1 ORDER BY FormType").Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString());
            Assert.Contains(CALRALOR_MatlPlanGenerate.FormType, forms);
            Assert.Contains(CALRALOR_MatlPlanOrderRec.FormType, forms);
        }

        /// <summary>
        /// Turns on the calendar for purchases, with a holiday on days 14 and 15, and checks when
        /// the B200 legs must be ordered.
        /// </summary>
        [Fact]
        public void With_the_calendar_on_purchases_are_ordered_their_lead_time_in_working_days_before()
        {
            StandInDatabase.Query("UPDATE [@LBSIPEGP] SET U_PoUseCalendar = 'Y'");
            StandInDatabase.Query("CREATE TABLE OHLD (HldCode TEXT, WndFrm INTEGER, WndTo INTEGER, ignrWnd TEXT)");
            StandInDatabase.Query("INSERT INTO OHLD VALUES ('H1', 7, 1, 'N')");
            StandInDatabase.Query("CREATE TABLE HLD1 (HldCode TEXT, StrDate TEXTDATE, EndDate TEXTDATE)");
            StandInDatabase.Query("INSERT INTO HLD1 VALUES ('H1', '" + PlanningCompany.Day(14) + "', '" + PlanningCompany.Day(15) + "')");
            StandInDatabase.Query("UPDATE OADM SET HldCode = 'H1'");

            Generate();

            // Legs due on day 18 with 5 days lead and 1 dock-to-stock day: 6 working days before,
            // skipping weekends and the holiday on days 14 and 15, as the add-on's calendar counts.
            var company = _plugin.SboCompany;
            // GetStartDate needs ref arguments, so company and application are first copied into
            // locals.
            var application = _plugin.SboApplication;
            var calsaZo = new CalsaZo.CalsaZo(ref application, ref company);
            // The expected date comes from the add-on's own holiday calendar, counting 6 working
            // days back from day 18.
            var expected = new CalsaZo.CALRALOR_Holiday(ref calsaZo, ref company, ref application).GetStartDate(DateTime.Today.AddDays(18), 6);
            var orderBy = StandInDatabase.Query("SELECT U_OrderByDate FROM [@LBSIPEGO] WHERE U_ItemCode = 'B200'").Rows[0][0];
            Assert.Equal(expected, (DateTime)orderBy);
            // The skipped weekend and holiday days push the order date earlier than the day 12 a
            // plain count gives.
            Assert.True(expected < DateTime.Today.AddDays(12));
        }
    }
}
