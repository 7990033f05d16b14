/*
 * Covers amounts typed into a budget's scenario grid and into its month details. ScenarioWithTotal
 * sets up one customer-group budget, opens its scenario and switches on the option to show groups
 * without a budget. It then writes a total into row 0, raises the after-validate event as the
 * client does and puts the window in update mode. The tests then press OK and read the stored
 * entry and month rows; each test starts with those tables empty because of the base class.
 */
using System;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1Budget.Tests
{
    /// <summary>Amounts entered in a budget's scenario window and on month level in its details window.</summary>
    public class AmountTests : HostTest
    {
        public AmountTests(StartedHost host) : base(host)
        {
        }

        /// <summary>
        /// A customer-group budget whose scenario shows the groups without a budget too, with 1200 entered as the
        /// total of the Retail group (the client puts the window in update mode on the edit).
        /// </summary>
        private B1Form ScenarioWithTotal(decimal total)
        {
            SetupBudgets("Retail 2026");
            var scenario = OpenBudgetEntry(BudgetCode("Retail 2026"));
            // BOY_13 holds the option that lists the groups without a budget as well, so the
            // Retail group gets a grid row.
            scenario.UserDatasources["BOY_13"].ValueAsString = "Y";
            Press(scenario, "BOY_2");
            scenario.DataTables["BOY_3"].SetValue("U_BOY_TOTAL", 0, total);
            // The after pass with ItemChanged set is what makes the module react to the new total,
            // filling the other columns and the month split.
            Item(scenario, BoEventTypes.et_VALIDATE, "BOY_14", true, "U_BOY_TOTAL", 0, true);
            scenario.SwitchToUpdate();
            return scenario;
        }

        /// <summary>
        /// Reads one column of every month row, sorted by U_BOY_MONTH cast to a number. A text sort
        /// would put months 10, 11 and 12 straight after 1. The array has one slot per row; only
        /// this test's rows exist because the base constructor clears the table.
        /// </summary>
        private static decimal[] StoredMonths(string column)
        {
            var rows = Query("SELECT " + column + " FROM [@BOY_90_BUD_ENTRY_M] ORDER BY CAST(U_BOY_MONTH AS INTEGER)").Rows;
            var months = new decimal[rows.Count];
            for (var i = 0; i < rows.Count; i++) months[i] = Convert.ToDecimal(rows[i][0]);
            return months;
        }

        [Fact]
        public void A_total_entered_in_the_scenario_is_spread_over_the_months_and_saved()
        {
            var scenario = ScenarioWithTotal(1200m);

            // Validating the total includes the row, copies 1200 into the credit column and brings
            // the BOY_24 sum up to 1200.
            Assert.Equal("Y", scenario.DataTables["BOY_3"].GetValueAsString("INCLUDE", 0));
            Assert.Equal(1200m, scenario.DataTables["BOY_3"].GetValueAsDecimal("U_BOY_CREDIT", 0));
            Assert.Equal(1200m, scenario.UserDatasources["BOY_24"].ValueAsDecimal);
            Press(scenario, "1");

            // One entry row is expected, keyed by group 100, the Retail group inserted at host
            // start-up.
            var entry = Query("SELECT U_BOY_DATA_KEY, U_BOY_CREDIT, U_BOY_DEBIT FROM [@BOY_90_BUD_ENTRY]").Rows;
            Assert.Single(entry);
            Assert.Equal("100", entry[0][0]);
            Assert.Equal(1200m, Convert.ToDecimal(entry[0][1]));
            Assert.Equal(0m, Convert.ToDecimal(entry[0][2]));
            // 1200 spread over 12 months gives 100 per month.
            Assert.Equal(new[] { 100m, 100m, 100m, 100m, 100m, 100m, 100m, 100m, 100m, 100m, 100m, 100m }, StoredMonths("U_BOY_CREDIT"));
        }

        /// <summary>
        /// Adds a partner in group 100 with a 1750 invoice and a 200 credit note; the actual shown
        /// for the group must be 1750 − 200 = 1550.
        /// </summary>
        [Fact]
        public void A_credit_note_added_through_the_DI_API_is_taken_off_the_actuals_of_its_customers_group()
        {
            var company = SBO.DI.Connection.SboCompany;
            var partner = (SAPbobsCOM.BusinessPartners)company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartners);
            partner.CardCode = "C50000";
            partner.GroupCode = 100;
            // The DI API's Add returns 0 on success, so each business object is checked right as
            // it is added.
            Assert.Equal(0, partner.Add());
            foreach (var (type, total) in new[] { (SAPbobsCOM.BoObjectTypes.oInvoices, 1750d), (SAPbobsCOM.BoObjectTypes.oCreditNotes, 200d) })
            {
                var document = (SAPbobsCOM.Documents)company.GetBusinessObject(type);
                document.CardCode = "C50000";
                document.Lines.LineTotal = total;
                Assert.Equal(0, document.Add());
            }

            var scenario = ScenarioWithTotal(1200m);
            Press(scenario, "1");

            Assert.Equal(1550m, scenario.DataTables["BOY_3"].GetValueAsDecimal("ACTUAL", 0));
        }

        [Fact]
        public void Month_amounts_changed_in_the_details_must_match_the_total_before_they_go_back_to_the_scenario()
        {
            var scenario = ScenarioWithTotal(1200m);
            Press(scenario, "1");

            // Double-clicking the row header opens the group's months.
            Item(scenario, BoEventTypes.et_DOUBLE_CLICK, "BOY_14", false, "RowsHeader", 0);
            // The scenario keeps the unique id of the details window it opened in BOY_20.
            var details = B1Form.GetForm(scenario.UserDatasources["BOY_20"].ValueAsString);
            var months = details.DataTables["BOY_90"];
            // Twelve month rows, each 1200 / 12 = 100, as the scenario spread the total.
            Assert.Equal(12, months.Rows.Count);
            Assert.Equal(100m, months.GetValueAsDecimal("BOY_90b", 0));

            // Month 1 becomes 50, so the months add up to 1150 instead of 1200 and OK must be
            // refused.
            months.SetValue("BOY_90b", 0, 50m);
            Item(details, BoEventTypes.et_VALIDATE, "BOY_60", true, "BOY_90b", 0, true);
            details.SwitchToUpdate();
            Assert.False(Press(details, "1"));
            Assert.Contains("Monthly total does not match total", App.StatusBarTexts);

            // The last month takes the difference.
            Press(details, "BOY_20");
            // The 50 missing after the edit goes to month 12: 100 + 50 = 150, and 50 + 10 × 100 +
            // 150 = 1200 matches again.
            Assert.Equal(150m, months.GetValueAsDecimal("BOY_90b", 11));
            Assert.True(Press(details, "1"));
            // Accepting the details puts the scenario back in update mode, so the next OK saves
            // the changed months.
            Assert.Equal(BoFormMode.fm_UPDATE_MODE, scenario.Mode);
            Press(scenario, "1");

            var stored = StoredMonths("U_BOY_CREDIT");
            Assert.Equal(50m, stored[0]);
            Assert.Equal(100m, stored[5]);
            Assert.Equal(150m, stored[11]);
            // After a manual month edit, the stored distribution method of the entry is -1.
            Assert.Equal(-1, Convert.ToInt32(Query("SELECT U_BOY_DMETHOD FROM [@BOY_90_BUD_ENTRY]").Rows[0][0]));
        }
    }
}
