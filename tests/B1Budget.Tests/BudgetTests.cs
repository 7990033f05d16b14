using System;
using System.IO;
using System.Linq;
using B1Budget.Control;
using B1Budget.View;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Budget.Tests
{
    /// <summary>Starts the framework once on the stand-in host with the module, as 012 joins it (tables, UDO and default data are created).</summary>
    public class HostFixture
    {
        public HostFixture()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module });
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
    }

    public class BudgetTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture _host;

        public BudgetTests(HostFixture host)
        {
            _host = host;
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_90_BUD]");
        }

        private static B1ItemEvent Pressed(B1Form form, string itemUid)
        {
            return new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = false, FormMode = (int)form.Mode }, true);
        }

        /// <summary>Opens budget setup from its menu and adds one line per name, as the user would.</summary>
        private B1Form SetupBudgets(params string[] names)
        {
            var setup = new BudgetSetupForm(_host.AddonData);
            setup.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_90_BUDGET_SETUP", BeforeAction = true }, true), null);
            var form = B1Form.GetFormsOfType(BudgetSetupForm.FormType).Last();
            var matrix = form.Matrixes["BOY_90"];
            var data = form.DBDatasources["@BOY_90_BUD"];
            foreach (var name in names)
            {
                setup.EventItem(Pressed(form, "BOY_01"), form);
                matrix.GetLineData(matrix.RowCount);
                data.SetValue("Name", 0, name);
                data.SetValue("U_BOY_DATA_TYPE", 0, "1");
                data.SetValue("U_BOY_MONTH", 0, "1");
                matrix.SetLineData(matrix.RowCount);
            }
            form.SwitchToUpdate();
            setup.EventItem(Pressed(form, "1"), form);
            return form;
        }

        [Fact]
        public void Start_up_creates_the_default_distribution_keys()
        {
            var keys = SAPbobsCOM.StandInDatabase.Query("SELECT U_BOY_NAME, U_BOY_TOT, U_BOY_DFLT FROM [@BOY_90_BUD_DIS] ORDER BY DocEntry");

            Assert.Equal(3, keys.Rows.Count);
            Assert.Equal("Y", keys.Rows[0][2]);
            Assert.Equal(12m, Convert.ToDecimal(keys.Rows[0][1]));
            Assert.Equal(78m, Convert.ToDecimal(keys.Rows[1][1]));
        }

        [Fact]
        public void Budget_setup_saves_new_budgets_for_the_current_year()
        {
            SetupBudgets("Sales 2026");

            var saved = SAPbobsCOM.StandInDatabase.Query("SELECT Name, U_BOY_YEAR, U_BOY_DATA_TYPE FROM [@BOY_90_BUD]");
            Assert.Single(saved.Rows);
            Assert.Equal("Sales 2026", saved.Rows[0][0]);
            Assert.Equal(DateTime.Today.Year, Convert.ToInt32(saved.Rows[0][1]));
        }

        [Fact]
        public void Budget_setup_refuses_the_same_name_twice()
        {
            SetupBudgets("Sales", "sales");

            Assert.Contains("Same name used multiple times", Application.Current.StatusBarTexts);
            Assert.Equal(0, SAPbobsCOM.StandInDatabase.Query("SELECT * FROM [@BOY_90_BUD]").Rows.Count);
        }

        private B1Form OpenBudgetEntry(string budgetCode)
        {
            var entry = new BudgetEntryForm(_host.AddonData);
            entry.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_90_BUDGET", BeforeAction = true }, true), null);
            var form = B1Form.GetFormsOfType(BudgetEntryForm.FormType).Last();
            form.UserDatasources[BudgetEntryForm.Userdatasource.Budget].ValueAsString = budgetCode;
            entry.EventItem(Pressed(form, "BOY_14"), form);
            return form;
        }

        [Fact]
        public void Budget_entry_opens_the_scenario_of_the_chosen_budget()
        {
            SetupBudgets("Sales 2026");
            var code = (string)SAPbobsCOM.StandInDatabase.Query("SELECT Code FROM [@BOY_90_BUD]").Rows[0][0];

            OpenBudgetEntry(code);

            Assert.Contains(Application.Current.Output, l => l.StartsWith("[form opened]") && l.Contains("(type " + BudgetScenarioForm.FormType + ")"));
        }

        [Fact]
        public void Budget_entry_needs_a_budget()
        {
            OpenBudgetEntry("");

            Assert.Contains("No budget selected", Application.Current.StatusBarTexts.Last());
        }

        [Fact]
        public void A_distribution_key_needs_a_name_and_a_total_that_matches_its_months()
        {
            Assert.False(BudgetDistributionMethodController.Validate("Even", 12m, 12m).HasEntries);
            Assert.True(BudgetDistributionMethodController.Validate("Even", 12m, 11m).HasEntries);
            Assert.True(BudgetDistributionMethodController.Validate("", 12m, 12m).HasEntries);
            Assert.True(BudgetDistributionMethodController.Validate("Even", 0m, 0m).HasEntries);
        }

        [Fact]
        public void Without_a_valid_licence_the_budget_menus_are_removed()
        {
            Assert.True(Application.Current.Menus.Exists("BOY_90_MAIN"));

            _host.Module.PostLicenseCheck(Status.NotValid);

            Assert.False(Application.Current.Menus.Exists("BOY_90_MAIN"));
            Assert.False(Application.Current.Menus.Exists("BOY_90_SET_DB"));
        }
    }
}
