/*
 * Tests budget setup, budget entry, distribution keys and the licence check. Most tests drive the
 * module's forms through the base class's Menu, Item and Press helpers and then check database
 * rows or status-bar texts. The base constructor clears the budget and entry tables but not the
 * distribution keys. A test that adds a key must therefore delete it again.
 */
using System;
using System.Linq;
using B1Budget.Control;
using B1Budget.View;
using SAPbouiCOM;
using SBO.QuariFen;
using Xunit;

namespace B1Budget.Tests
{
    public class BudgetTests : HostTest
    {
        public BudgetTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void Start_up_creates_the_default_distribution_keys()
        {
            // The default keys are read in the order they were created: the first is the default
            // one with a total of 12, the second has a total of 78.
            var keys = Query("SELECT U_BOY_NAME, U_BOY_TOT, U_BOY_DFLT FROM [@BOY_90_BUD_DIS] ORDER BY DocEntry");

            Assert.Equal(3, keys.Rows.Count);
            Assert.Equal("Y", keys.Rows[0][2]);
            Assert.Equal(12m, Convert.ToDecimal(keys.Rows[0][1]));
            Assert.Equal(78m, Convert.ToDecimal(keys.Rows[1][1]));
        }

        [Fact]
        public void Budget_setup_saves_new_budgets_for_the_current_year()
        {
            SetupBudgets("Sales 2026");

            var saved = Query("SELECT Name, U_BOY_YEAR, U_BOY_DATA_TYPE FROM [@BOY_90_BUD]");
            Assert.Single(saved.Rows);
            Assert.Equal("Sales 2026", saved.Rows[0][0]);
            // A new budget is given the current calendar year.
            Assert.Equal(DateTime.Today.Year, Convert.ToInt32(saved.Rows[0][1]));
        }

        [Fact]
        public void Budget_setup_refuses_the_same_name_twice()
        {
            // Two names that differ only in case are refused, and neither row is saved: the whole
            // setup is rejected.
            SetupBudgets("Sales", "sales");

            Assert.Contains("Same name used multiple times", App.StatusBarTexts);
            Assert.Equal(0, Query("SELECT * FROM [@BOY_90_BUD]").Rows.Count);
        }

        [Fact]
        public void Budget_entry_opens_the_scenario_of_the_chosen_budget()
        {
            SetupBudgets("Sales 2026");

            var scenario = OpenBudgetEntry(BudgetCode("Sales 2026"));

            Assert.NotNull(scenario);
            // The scenario title begins with the budget's name followed by " - ".
            Assert.StartsWith("Sales 2026 - ", scenario.Title);
        }

        [Fact]
        public void Budget_entry_needs_a_budget()
        {
            OpenBudgetEntry("");

            // With an empty budget code the message is the last status-bar text.
            Assert.Contains("No budget selected", App.StatusBarTexts.Last());
        }

        [Fact]
        public void A_distribution_key_needs_a_name_and_a_total_that_matches_its_months()
        {
            // Passes only with a name and equal totals that are not zero: 12 against 11, an empty
            // name and 0 against 0 are all reported.
            Assert.False(BudgetDistributionMethodController.Validate("Even", 12m, 12m).HasEntries);
            Assert.True(BudgetDistributionMethodController.Validate("Even", 12m, 11m).HasEntries);
            Assert.True(BudgetDistributionMethodController.Validate("", 12m, 12m).HasEntries);
            Assert.True(BudgetDistributionMethodController.Validate("Even", 0m, 0m).HasEntries);
        }

        [Fact]
        public void A_new_distribution_key_is_saved_with_its_month_factors()
        {
            Menu("BOY_90_BUDGET_DIS");
            var form = Last(BudgetDistributionForm.FormType);
            form.DBDatasources["@BOY_90_BUD_DIS"].SetValue("U_BOY_NAME", 0, "Quarterly");
            form.DBDatasources["@BOY_90_BUD_DIS"].SetValue("U_BOY_TOT", 0, "4");
            // Factor 1 on rows 2, 5, 8 and 11 (zero-based) marks months 3, 6, 9 and 12, a total of
            // 4.
            foreach (var row in new[] { 2, 5, 8, 11 })
                form.DataTables["BOY_8"].SetValue("BOY_10", row, 1);
            // Validating the last edited cell makes the module take the month factors before OK.
            Item(form, BoEventTypes.et_VALIDATE, "BOY_7", true, "BOY_10", 11);

            // OK as the client handles it: the module's before pass, the client's save, the after pass.
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            form.Items["1"].InnerItem.Press();
            Item(form, BoEventTypes.et_ITEM_PRESSED, "1", false);

            // The row is deleted right after reading so later tests, such as the default-key
            // count, still see only the three keys created at start-up.
            var saved = Query("SELECT U_BOY_M1, U_BOY_M3, U_BOY_M12 FROM [@BOY_90_BUD_DIS] WHERE U_BOY_NAME = 'Quarterly'");
            Query("DELETE FROM [@BOY_90_BUD_DIS] WHERE U_BOY_NAME = 'Quarterly'");
            Assert.Single(saved.Rows);
            // Months 1, 3 and 12 read back as 0, 1 and 1.
            Assert.Equal(new[] { 0m, 1m, 1m }, saved.Rows[0].ItemArray.Select(Convert.ToDecimal));
        }

        [Fact]
        public void Without_a_valid_licence_the_budget_menus_are_removed()
        {
            Assert.True(App.Menus.Exists("BOY_90_MAIN"));

            // Reports an invalid licence to the module, which must then remove its main menu and
            // the database information menu.
            Host.Module.PostLicenseCheck(Status.NotValid);

            Assert.False(App.Menus.Exists("BOY_90_MAIN"));
            Assert.False(App.Menus.Exists("BOY_90_SET_DB"));
        }
    }
}
