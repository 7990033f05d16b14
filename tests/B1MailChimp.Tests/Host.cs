using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using B1MailChimp.Control;
using B1MailChimp.Model;
using MailingListService;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1MailChimp.Tests
{
    /// <summary>
    /// Starts the mailing-list stand-in (MAILCHIMP_API_URL points the client at it), the SQL Server stand-in the
    /// client reports, and the framework once on the stand-in host with the module and the shared module; the
    /// configuration holds the key the mailing-list stand-in accepts.
    /// </summary>
    public sealed class StartedHost : IDisposable
    {
        public const string ApiKey = "0123abcd-dc7";
        public const string SqlLogin = "sa";
        public const string SqlPassword = "Secret-1";

        public StartedHost()
        {
            Server.Start();
            Environment.SetEnvironmentVariable("MAILCHIMP_API_URL", Server.UrlFormat);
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
            Addon.Start(AddonData, new AddonModules { Module, new global::Shared.Module(AddonData) });
            App = Application.Current;
            ConfigurationController.Instance.GetConfiguration();
            ConfigurationController.Instance.UpdateConfiguration(new Configuration(ApiKey, true, "", false));
        }

        public MailingListServer Server { get; } = new MailingListServer(ApiKey);
        public global::SqlServer.TdsServer SqlServer { get; }
        public AddonData AddonData { get; }
        public Module Module { get; }
        public Application App { get; }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    /// <summary>Calls the module's own handlers with the stand-in's event objects, as the client passes them.</summary>
    [Collection("host")]
    public abstract class HostTest
    {
        private static int _nextContact = 900;

        protected HostTest(StartedHost host)
        {
            Host = host;
            App = host.App;
            Store = host.Server.Store;
            App.StatusBarTexts.Clear();
            App.MessageBoxTexts.Clear();
            App.MessageBoxAnswers.Clear();
            // The add-on reads the service's first page of lists (ten), so each test starts with none.
            lock (Store.Sync)
            {
                Store.Lists.Clear();
                Store.Campaigns.Clear();
            }
        }

        protected StartedHost Host { get; }
        protected Application App { get; }
        protected MailingListStore Store { get; }

        protected static System.Data.DataTable Query(string sql, params object[] parameters)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql, parameters);
        }

        /// <summary>A new list at the mailing-list service (names and addresses are unique per test).</summary>
        protected string NewList()
        {
            return Store.AddList("Newsletter " + Guid.NewGuid().ToString("N").Substring(0, 8));
        }

        protected static string NewEmail(string name)
        {
            return name + "." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
        }

        /// <summary>A customer with one contact person holding the address (flags N); returns the contact's code.</summary>
        protected static int AddContact(string cardCode, string email, string firstName = "Anna")
        {
            var code = Interlocked.Increment(ref _nextContact);
            if (Query("SELECT COUNT(*) FROM OCRD WHERE CardCode = @p0", "@p0", cardCode).Rows[0][0].ToString() == "0")
                Query("INSERT INTO OCRD (CardCode, CardName, CardType, GroupCode, frozenFor) VALUES (@p0, @p1, 'C', 100, 'N')", "@p0", cardCode, "@p1", "Company " + cardCode);
            Query("INSERT INTO OCPR (CntctCode, CardCode, Name, FirstName, E_MailL, U_BOY_18_Exclude, U_BOY_18_BOUNCE, U_BOY_18_UNSUB) VALUES (@p0, @p1, @p2, @p3, @p4, 'N', 'N', 'N')",
                "@p0", code, "@p1", cardCode, "@p2", firstName + " " + code, "@p3", firstName, "@p4", email);
            return code;
        }

        /// <summary>Puts the address on the list at the service, with the given status.</summary>
        protected void Subscribe(string listId, string email, string status = "subscribed")
        {
            MemberController.Instance.AddOrUpdateMember(new MemberSubscribeAndUpdate(listId, email, new Dictionary<string, object>(), new Dictionary<string, object>()));
            Member(listId, email).Status = status;
        }

        protected Member Member(string listId, string email)
        {
            return Store.FindList(listId).Members.Single(m => m.Email == email);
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

        /// <summary>Picks a value in a combo box bound to a user data source (before and after).</summary>
        protected bool Pick(B1Form form, string itemUid, string dataSource, string value)
        {
            if (!Item(form, BoEventTypes.et_COMBO_SELECT, itemUid, true, itemChanged: true)) return false;
            form.UserDatasources[dataSource].ValueAsString = value;
            return Item(form, BoEventTypes.et_COMBO_SELECT, itemUid, false, itemChanged: true);
        }

        /// <summary>The row of a form's data table whose column holds the value.</summary>
        protected static int RowOf(B1Form form, string dataTable, string column, string value)
        {
            var table = form.DataTables[dataTable];
            for (var i = 0; i < table.Rows.Count; i++)
                if (table.GetValueAsString(column, i) == value) return i;
            return -1;
        }

        /// <summary>Waits (up to ten seconds) for a status-bar text a background task shows.</summary>
        protected bool WaitForStatus(string text)
        {
            for (var i = 0; i < 100; i++)
            {
                lock (App.StatusBarTexts)
                {
                    if (App.StatusBarTexts.Contains(text)) return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }
    }
}
