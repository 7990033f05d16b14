using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using B1Search.Control;
using B1Search.Model;
using SBO.UI.Events;
using Shared.Model;
using Xunit;

namespace B1Search.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the search module, the universal
    /// functions (which run a search's function) and the shared module, as the program joins them
    /// (tables, fields, UDOs and the predefined searches are created).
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
            Module = new Module(AddonData) { ShouldShowSearchToolbarAtStartup = false };
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new UniversalFunctions.Module(AddonData), new Shared.Module(AddonData) });
            App = Application.Current;

            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, frozenFor, validFor) VALUES ('C20000', 'Maxi Teq', 'C', 'N', 'N'), ('C30000', 'Norm Thompson', 'C', 'N', 'N')");
        }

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
            App.MessageBoxAnswers.Clear();
        }

        protected StartedHost Host { get; }
        protected Application App { get; }

        protected static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        protected static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "b1s-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>The last opened form of a type.</summary>
        protected static B1Form Last(string formType)
        {
            return B1Form.GetFormsOfType(formType).LastOrDefault();
        }

        /// <summary>Chooses a menu (before and after) as the client passes it to the module, with the form it was chosen on.</summary>
        protected bool Menu(string menuUid, B1Form form = null)
        {
            form = form ?? B1Form.ActiveForm;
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

        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, string colUid = null, int row = -1)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid ?? "", Row = row, FormMode = (int)form.Mode, EventType = type, BeforeAction = before, ActionSuccess = !before, ItemChanged = !before }, true);
            Host.Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses a button: the before pass, then (unless refused) the after pass.</summary>
        protected bool Press(B1Form form, string itemUid)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false);
        }

        /// <summary>Right-clicks a grid row (before and after); the entries added on the before pass are returned.</summary>
        protected string[] RightClick(B1Form form, string itemUid, int row, Action whileOpen)
        {
            var before = App.Menus.Cast<MenuItem>().Select(m => m.UID).ToList();
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, Row = row, BeforeAction = true }, true), form);
            var added = App.Menus.Cast<MenuItem>().Select(m => m.UID).Except(before).ToArray();
            whileOpen();
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, Row = row, BeforeAction = false }, true), form);
            return added;
        }

        /// <summary>Stores a custom search (as its window's OK does) and returns its code.</summary>
        protected static string AddCustomSearch(string name, string sql, string universalFunction = "")
        {
            Assert.False(B1Search.Control.ImportExportController.ImportAll(new[]
            {
                new SearchCustomization("", name, "", "My partners", SearchType.Custom, true, true, "{CardCode} - {CardName}", sql, universalFunction, "CardCode", "", UserSetting.All, ""),
            }));
            SearchCustomizationController.Instance.Refresh();
            return (string)Query("SELECT Code FROM [@BOY_63_SCONFIG] WHERE Name = '" + name + "'").Rows[0][0];
        }

        /// <summary>Raises a form data event (add, update, delete, load) after the client's action.</summary>
        protected void FormData(B1Form form, BoEventTypes type, string objectType, string key = "")
        {
            Host.Module.EventFormData(new B1FormDataEvent(true, false, type, form.TypeEx, form.UniqueID, key, objectType, true), form);
        }

        /// <summary>
        /// The client's part of OK in add mode on an object's form: the record in the form's data
        /// source of the main table is stored.
        /// </summary>
        protected void ClientAdds(B1Form form, string table)
        {
            var source = App.Forms.Item(form.UniqueID).DataSources.DBDataSources.Item(table);
            var values = new Dictionary<string, object>();
            foreach (Field field in source.Fields)
            {
                var value = source.GetValue(field.Name, 0);
                if (value.Length > 0) values[field.Name] = value;
            }

            var names = values.Keys.ToList();
            var parameters = names.SelectMany((n, i) => new object[] { "@p" + i, values[n] }).ToArray();
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [" + table + "] (" + string.Join(", ", names.Select(n => "[" + n + "]")) + ") VALUES (" +
                string.Join(", ", names.Select((n, i) => "@p" + i)) + ")", parameters);
        }

        /// <summary>The result window's search runs on its own thread: waits until it has shown its result.</summary>
        protected void WaitForSearch()
        {
            for (var i = 0; i < 300 && !Shown("Executing search Ok boxed"); i++)
            {
                Thread.Sleep(100);
            }

            Assert.True(Shown("Executing search Ok boxed"), string.Join(", ", App.MessageBoxTexts));
            // The thread ends once it has enabled the window's search button again.
            var search = App.Forms.Item(Last("BOY_63_02").UniqueID).Items.Item("BOY_3");
            for (var i = 0; i < 100 && !search.Enabled; i++)
            {
                Thread.Sleep(50);
            }
        }

        private bool Shown(string status)
        {
            return App.StatusBarTexts.ToArray().Contains(status);
        }

        /// <summary>The result rows (type, result text, object type, key) of a result window.</summary>
        protected static List<string[]> Results(B1Form form)
        {
            var table = form.DataTables["BOY_6"];
            return Enumerable.Range(0, table.Rows.Count)
                .Select(i => new[] { table.GetValueAsString("BOY_6a", i), table.GetValueAsString("BOY_6b", i), table.GetValueAsString("BOY_6c", i), table.GetValueAsString("BOY_6d", i) })
                .ToList();
        }

        /// <summary>Answers the next file or folder dialog with a path, or cancels it when the path is null.</summary>
        protected static void AnswerDialog(string title, string path)
        {
            TestHelpers.Dialogs.Answer(title, path);
        }
    }
}
