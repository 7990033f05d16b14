using System;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Budget.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the module, as 012 joins it (tables, UDO and default
    /// data are created); the client reports the SQL Server stand-in, whose login the database information form stores.
    /// </summary>
    public class StartedHost
    {
        public const string SqlLogin = "sa";
        public const string SqlPassword = "Secret-1";

        public StartedHost()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            SqlServer = new global::SqlServer.TdsServer(SqlLogin, SqlPassword);
            SqlServer.Start();
            Environment.SetEnvironmentVariable("SBO_STANDIN_SQLSERVER", SqlServer.DataSource);
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module });
            App = Application.Current;

            // A customer group the budgets are kept for.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRG (GroupCode, GroupName, GroupType, U_BOY_90_IIB) VALUES (100, 'Retail', 'C', 'Y')");
        }

        public global::SqlServer.TdsServer SqlServer { get; }
        public AddonData AddonData { get; }
        public Module Module { get; }
        public Application App { get; }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    /// <summary>Calls the module's own handlers with the stand-in's event objects, as the client passes them.</summary>
    [Collection("host")]
    public abstract class HostTest
    {
        protected HostTest(StartedHost host)
        {
            Host = host;
            App = host.App;
            App.StatusBarTexts.Clear();
            App.MessageBoxTexts.Clear();
            Query("DELETE FROM [@BOY_90_BUD_ENTRY_M]");
            Query("DELETE FROM [@BOY_90_BUD_ENTRY]");
            Query("DELETE FROM [@BOY_90_BUD]");
        }

        protected StartedHost Host { get; }
        protected Application App { get; }

        protected static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        /// <summary>Chooses a menu (before and after) as the client passes it to the module.</summary>
        protected void Menu(string menuUid)
        {
            var form = App.Forms.Count > 0 ? B1Form.ActiveForm : new B1Form("Main Menu", "169", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            foreach (var before in new[] { true, false })
                Host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true), form);
        }

        /// <summary>The last opened form of a type.</summary>
        protected static B1Form Last(string formType)
        {
            return B1Form.GetFormsOfType(formType).LastOrDefault();
        }

        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, string colUid = null, int row = -1, bool itemChanged = false)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid ?? "", Row = row,
                FormMode = (int)form.Mode, EventType = type, BeforeAction = before, ActionSuccess = !before, ItemChanged = itemChanged }, true);
            Host.Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses a button: the before pass, then (unless refused) the after pass.</summary>
        protected bool Press(B1Form form, string itemUid)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false);
        }

        /// <summary>Opens budget setup from its menu and adds one line per name (a customer-group budget starting in January).</summary>
        protected B1Form SetupBudgets(params string[] names)
        {
            Menu("BOY_90_BUDGET_SETUP");
            var form = Last(View.BudgetSetupForm.FormType);
            var matrix = form.Matrixes["BOY_90"];
            var data = form.DBDatasources["@BOY_90_BUD"];
            foreach (var name in names)
            {
                Press(form, "BOY_01");
                matrix.GetLineData(matrix.RowCount);
                data.SetValue("Name", 0, name);
                data.SetValue("U_BOY_DATA_TYPE", 0, "1");
                data.SetValue("U_BOY_MONTH", 0, "1");
                matrix.SetLineData(matrix.RowCount);
            }
            form.SwitchToUpdate();
            Press(form, "1");
            return form;
        }

        protected static string BudgetCode(string name)
        {
            return (string)Query("SELECT Code FROM [@BOY_90_BUD] WHERE Name = '" + name + "'").Rows[0][0];
        }

        /// <summary>Opens budget entry from its menu, picks the budget and presses OK: the budget's scenario window.</summary>
        protected B1Form OpenBudgetEntry(string budgetCode)
        {
            Menu("BOY_90_BUDGET");
            var form = Last(View.BudgetEntryForm.FormType);
            form.UserDatasources[View.BudgetEntryForm.Userdatasource.Budget].ValueAsString = budgetCode;
            Press(form, "BOY_14");
            return Last(View.BudgetScenarioForm.FormType);
        }
    }
}
