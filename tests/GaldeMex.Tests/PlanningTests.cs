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
        private readonly GaldeMex _plugin;
        private readonly SAPbouiCOM.Application _application;

        public PlanningTests()
        {
            _application = SAPbouiCOM.Application.Reset();
            StandInDatabase.Reset();
            SAPbobsCOM.Company company = new CompanyClass();
            company.Connect();
            _plugin = new GaldeMex { SboApplication = _application, SboCompany = company };
            PlanningCompany.Create(_plugin, company);
        }

        private Form Open(string menuId, string formType)
        {
            var menu = new SAPbouiCOM.MenuEvent { MenuUID = menuId, BeforeAction = false };
            bool bubble;
            _plugin.MenuEvent(ref menu, out bubble);
            return _application.Forms.Cast<Form>().Last(f => f.TypeEx == formType);
        }

        private void Press(Form form, string item)
        {
            _application.RaiseItemEvent(form, BoEventTypes.et_ITEM_PRESSED, true, item);
        }

        private static string Cell(Form form, string matrix, string column, int row)
        {
            var cell = ((Matrix)form.Items.Item(matrix).Specific).Columns.Item(column).Cells.Item(row).Specific;
            return cell is ComboBox combo ? combo.Selected?.Value : ((EditText)cell).Value;
        }

        private static int Rows(Form form, string matrix)
        {
            return ((Matrix)form.Items.Item(matrix).Specific).RowCount;
        }

        private static string Day(int days)
        {
            return DateTime.Today.AddDays(days).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>Presses Generate on the Planning Generation window and waits for the run it starts.</summary>
        private Form Generate()
        {
            var form = Open(CALRALOR_MatlPlanGenerate.MenuId, CALRALOR_MatlPlanGenerate.FormType);
            Press(form, "Generate");
            for (var i = 0; i < 600 && !_application.MessageBoxTexts.Any(t => t.StartsWith("Planning Generation completed")); i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            return form;
        }

        /// <summary>A sales order window (form type 139) in OK mode with one line of the item.</summary>
        private Form SalesOrder(string itemCode, string quantity)
        {
            var form = _application.Forms.Add("139");
            form.Items.Add("4", BoFormItemTypes.it_EDIT);
            ((EditText)form.Items.Item("4").Specific).Value = "C001";
            form.Items.Add("8", BoFormItemTypes.it_EDIT);
            ((EditText)form.Items.Item("8").Specific).Value = "500";
            var matrix = (Matrix)form.Items.Add("38", BoFormItemTypes.it_MATRIX).Specific;
            foreach (var column in new[] { "1", "24", "11", "25" }) matrix.Columns.Add(column, BoFormItemTypes.it_EDIT);
            matrix.AddRow();
            ((EditText)matrix.Columns.Item("1").Cells.Item(1).Specific).Value = itemCode;
            ((EditText)matrix.Columns.Item("24").Cells.Item(1).Specific).Value = "01";
            ((EditText)matrix.Columns.Item("11").Cells.Item(1).Specific).Value = quantity;
            ((EditText)matrix.Columns.Item("25").Cells.Item(1).Specific).Value = Day(20);
            form.Visible = true;
            form.Mode = BoFormMode.fm_OK_MODE;
            return form;
        }

        private void RightClickMenu(Form form, string entry)
        {
            var click = new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = "38", ColUID = "1", Row = 1, BeforeAction = true };
            bool bubble;
            _plugin.RightClickEvent(ref click, out bubble);
            Assert.True(form.Menu.Exists(form.UniqueID + entry));
            var menu = new SAPbouiCOM.MenuEvent { MenuUID = form.UniqueID + entry, BeforeAction = false };
            _plugin.MenuEvent(ref menu, out bubble);
        }

        [Fact]
        public void Setup_installs_the_procedures_and_the_default_parameters_and_warehouses()
        {
            Assert.Equal(26, Convert.ToInt32(StandInDatabase.Query("SELECT COUNT(*) FROM sys.objects WHERE type = 'P'").Rows[0][0]));
            Assert.DoesNotContain(_application.StatusBarTexts, t => t.Contains("resource not found"));
            var parameters = StandInDatabase.Query("SELECT U_PlanByWhs, U_PODaysSupply, U_SSPri FROM [@LBSIPEGP]").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("Y", parameters[0]);
            Assert.Equal(7, Convert.ToInt32(parameters[1]));
            var warehouses = StandInDatabase.Query("SELECT Code, U_WhsCode, U_WhsPri FROM [@LBSIPEGW] ORDER BY U_WhsPri").Rows.Cast<System.Data.DataRow>()
                .Select(r => r[0] + " " + r[1] + " " + r[2]).ToList();
            Assert.Equal(new[] { "00000001 01 1", "00000002 02 2" }, warehouses);
        }

        [Fact]
        public void Planning_generation_fills_the_tables_and_order_recommendations_show_the_shortage()
        {
            Generate();

            var pegged = Convert.ToInt32(StandInDatabase.Query("SELECT COUNT(*) FROM [@LBSIPEGR]").Rows[0][0]);
            Assert.True(pegged > 0);
            Assert.Contains(_application.MessageBoxTexts, t => t.Contains("Total Records Generated: " + pegged));
            Assert.NotEqual("", StandInDatabase.Query("SELECT U_LastGenEndDate FROM [@LBSIPEGP]").Rows[0][0]?.ToString() ?? "");

            // Table A100: 10 on order, 1 in stock and 4 from production order 900, so 5 to make.
            // Legs B200: 16 for order 900 and 20 for the 5 tables; 5 in stock in 01 (the 3 in 02
            // don't count) and 4 on purchase order 700, so 27 short: 30 in tens, due when order 900
            // needs them (day 18), ordered 5 days lead + 1 dock-to-stock day before.
            var form = Open(CALRALOR_MatlPlanOrderRec.MenuId, CALRALOR_MatlPlanOrderRec.FormType);
            var rows = Enumerable.Range(1, Rows(form, "mtxOrdRec")).Where(r => Cell(form, "mtxOrdRec", "clItem", r) != "").ToList();
            Assert.Equal(2, rows.Count);
            var leg = rows.Single(r => Cell(form, "mtxOrdRec", "clItem", r) == "B200");
            Assert.Equal("PO", Cell(form, "mtxOrdRec", "clSupType", leg));
            Assert.Equal(30, double.Parse(Cell(form, "mtxOrdRec", "clQty", leg), CultureInfo.InvariantCulture));
            Assert.Equal(Day(18), Cell(form, "mtxOrdRec", "clDueDate", leg));
            Assert.Equal(Day(12), Cell(form, "mtxOrdRec", "clOrdByDt", leg));
            Assert.Equal("V001", Cell(form, "mtxOrdRec", "clCardCd", leg));
            var table = rows.Single(r => Cell(form, "mtxOrdRec", "clItem", r) == "A100");
            Assert.Equal("PRD", Cell(form, "mtxOrdRec", "clSupType", table));
            Assert.Equal(5, double.Parse(Cell(form, "mtxOrdRec", "clQty", table), CultureInfo.InvariantCulture));
        }
    }
}
