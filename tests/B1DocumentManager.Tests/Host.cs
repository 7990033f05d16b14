using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using B1DocumentManager.Control;
using B1DocumentManager.Control.Caches;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1DocumentManager.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the document manager and the shared
    /// module, as the program joins them (the module's tables and fields are created), with both
    /// root folders configured.
    /// </summary>
    public class StartedHost
    {
        public StartedHost()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new Shared.Module(AddonData) });
            App = Application.Current;

            Root = HostTest.NewFolder();
            Assert.True(FolderConfigurationController.UpdateConfiguration(new FolderConfig(Root, Root, true, true)).Success);
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType) VALUES ('C20000', 'Maxi Teq', 'C')");
            // The partners' keywords: the order (a favourite, shown on the search window) and the project.
            KeywordController.UpdateKeywordConfigurations(new[]
            {
                new KeywordConfiguration("ORD", "Order", KeywordType.Document, "", "", "", RootType.BusinessPartner, true),
                new KeywordConfiguration("PRJ", "Project", KeywordType.Project, "", "", "", RootType.BusinessPartner, false),
            });
        }

        public AddonData AddonData { get; }
        public Module Module { get; }
        public Application App { get; }

        /// <summary>The root folder of business partners and items.</summary>
        public string Root { get; }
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
            App.MessageBoxAnswers.Clear();
        }

        protected StartedHost Host { get; }
        protected Application App { get; }

        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "b1dm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        protected static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        /// <summary>A sales order window of the client (type 139) showing a customer and the order number, in OK mode.</summary>
        protected static B1Form OpenSalesOrder(string customer, string docNum)
        {
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 50);
            form.UserDatasources.Add("U2", BoDataType.dt_SHORT_TEXT, 50);
            form.EditTexts.Add("4", "Customer", "U1", 100);
            form.EditTexts.Add("8", "No.", "U2", 100);
            form.UserDatasources["U1"].ValueAsString = customer;
            form.UserDatasources["U2"].ValueAsString = docNum;
            form.Mode = BoFormMode.fm_OK_MODE;
            return form;
        }

        /// <summary>Chooses a menu (before and after) as the client passes it to the module, with the form it was chosen on.</summary>
        protected bool Menu(string menuUid, B1Form form = null)
        {
            form = form ?? (App.Forms.Count > 0 ? B1Form.ActiveForm : new B1Form("Main Menu", "169", BoFormBorderStyle.fbs_Fixed, 400, 300, false));
            var bubble = true;
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true);
                Host.Module.EventMenu(pVal, form);
                bubble &= pVal.BubbleEvent;
                if (!bubble) break;
            }
            return bubble;
        }

        /// <summary>Right-clicks an item (before and after) of a form; the entries added on the before pass are returned.</summary>
        protected string[] RightClick(B1Form form, string itemUid = "", string colUid = "", int row = -1, Action whileOpen = null)
        {
            var before = App.Menus.Cast<MenuItem>().Select(m => m.UID).ToList();
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, ColUID = colUid, Row = row, BeforeAction = true }, true), form);
            var added = App.Menus.Cast<MenuItem>().Select(m => m.UID).Except(before).ToArray();
            whileOpen?.Invoke();
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, ColUID = colUid, Row = row, BeforeAction = false }, true), form);
            return added;
        }

        /// <summary>The last opened form of a type.</summary>
        protected static B1Form Last(string formType)
        {
            return B1Form.GetFormsOfType(formType).LastOrDefault();
        }

        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, string colUid = null, int row = -1, bool itemChanged = false)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid ?? "", Row = row, FormMode = (int)form.Mode, EventType = type, BeforeAction = before, ActionSuccess = !before, ItemChanged = itemChanged }, true);
            Host.Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses a button: the before pass, then (unless refused) the after pass.</summary>
        protected bool Press(B1Form form, string itemUid)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false);
        }

        /// <summary>Picks the rows the query returns in a choose-from-list (before and after).</summary>
        protected bool Choose(B1Form form, string itemUid, string cflUid, string sql)
        {
            var selected = new SAPbouiCOM.DataTable();
            selected.ExecuteQuery(sql);
            var bubble = true;
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, FormMode = (int)form.Mode, EventType = BoEventTypes.et_CHOOSE_FROM_LIST, BeforeAction = before, ActionSuccess = !before, ChooseFromListUID = cflUid, SelectedObjects = before ? null : selected }, true);
                Host.Module.EventItem(pVal, form);
                bubble &= pVal.BubbleEvent;
            }
            return bubble;
        }

        /// <summary>
        /// Until disposed, the item events the client raises on a form (a button the add-on's code
        /// clicks) reach the module, as they reach a licensed add-on.
        /// </summary>
        protected IDisposable PassItemEvents(B1Form form)
        {
            _IApplicationEvents_ItemEventEventHandler handler = (string formUid, ref ItemEvent info, out bool bubble) =>
            {
                var pVal = new B1ItemEvent(info, true);
                if (formUid == form.UniqueID) Host.Module.EventItem(pVal, form);
                bubble = pVal.BubbleEvent;
            };
            App.ItemEvent += handler;
            return new Unsubscribe(() => App.ItemEvent -= handler);
        }

        private sealed class Unsubscribe : IDisposable
        {
            private readonly Action _action;
            public Unsubscribe(Action action) { _action = action; }
            public void Dispose() { _action(); }
        }

        /// <summary>Answers the next file or folder dialog with a path, or cancels it when the path is null.</summary>
        protected static void AnswerDialog(string title, string path)
        {
            TestHelpers.Dialogs.Answer(title, path);
        }
    }
}
