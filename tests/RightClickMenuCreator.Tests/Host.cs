using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RightClickMenuCreator.Control;
using RightClickMenuCreator.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Shared.Model;
using Xunit;

namespace RightClickMenuCreator.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the module, the universal functions module and the shared
    /// module, as the program joins them, and stores one configuration for sales orders: a plain entry and entries
    /// whose function depends on SQL.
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
            Addon.Start(AddonData, new AddonModules { Module, new UniversalFunctions.Module(AddonData), new Shared.Module(AddonData) });
            App = Application.Current;

            var lines = new List<ConfigurationLine>
            {
                new ConfigurationLine("", "", "009", 0, true, "Posting periods", "", "1", "G1", "", true, false, true, "", "", UserSetting.Exclude),
                new ConfigurationLine("A|009||#B|002||#", "", "", 1, true, "By SQL", "", "2", "G2", "", true, true, true, "SELECT 'A'", "", UserSetting.Exclude),
                new ConfigurationLine("X|009||#", "", "", 2, true, "Hidden by SQL", "", "2", "G3", "", true, true, true, "SELECT 'A'", "", UserSetting.Exclude),
            };
            ImportExportController.AddUdoObject(new Configuration(0, true, "", "Sales order menus", "139", UserSetting.Exclude, "", lines), false);
            ConfigurationController.RefreshCache();
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
        public Application App { get; private set; }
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
        }

        protected StartedHost Host { get; private set; }
        protected Application App { get; private set; }

        /// <summary>A window of the client's in OK mode.</summary>
        protected static B1Form ClientForm(string formType)
        {
            var form = new B1Form("Window " + formType, formType, BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            form.SwitchToOK();
            return form;
        }

        /// <summary>The last opened form of a type.</summary>
        protected static B1Form Last(string formType)
        {
            return B1Form.GetFormsOfType(formType).LastOrDefault();
        }

        protected static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        /// <summary>The right-click event (before or after) as the client passes it.</summary>
        protected void RightClick(B1Form form, bool before)
        {
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, BeforeAction = before }, true), form);
        }

        /// <summary>Chooses a menu (before and after) with the form active, as the client passes it to the module.</summary>
        protected void Menu(string menuUid, B1Form form)
        {
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true);
                Host.Module.EventMenu(pVal, form);
                if (!pVal.BubbleEvent) break;
            }
        }

        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, bool itemChanged = false)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = "", Row = -1, ItemChanged = itemChanged,
                FormMode = (int)form.Mode, EventType = type, BeforeAction = before, ActionSuccess = !before }, true);
            Host.Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>The client's form-data event after its action (the record loaded, added, ...).</summary>
        protected void FormData(B1Form form, BoEventTypes type, string key = "")
        {
            Host.Module.EventFormData(new B1FormDataEvent(true, false, type, form.TypeEx, form.UniqueID, key, "BOY_I7_RCMCHEAD", true), form);
        }

        /// <summary>Presses a button: the before pass, then (unless refused) the after pass.</summary>
        protected bool Press(B1Form form, string itemUid)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false);
        }

        /// <summary>
        /// OK on the configuration window in add mode: the window's check, then the client's part (the header and lines
        /// in the form's data sources stored under the next number), then the form-data event after it.
        /// </summary>
        protected bool AddConfiguration(B1Form form)
        {
            if (!Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true)) return false;
            var sources = App.Forms.Item(form.UniqueID).DataSources.DBDataSources;
            var entry = Convert.ToInt32(Query("SELECT IFNULL(MAX(DocEntry), 0) + 1 FROM [@BOY_I7_RCMCHEAD]").Rows[0][0]);
            sources.Item("@BOY_I7_RCMCHEAD").SetValue("DocEntry", 0, entry.ToString());
            sources.Item("@BOY_I7_RCMCHEAD").SetValue("DocNum", 0, entry.ToString());
            Insert(sources.Item("@BOY_I7_RCMCHEAD"), 0, "@BOY_I7_RCMCHEAD", new Dictionary<string, object>());
            for (var line = 0; line < sources.Item("@BOY_I7_RCMCLINE").Size; line++)
            {
                Insert(sources.Item("@BOY_I7_RCMCLINE"), line, "@BOY_I7_RCMCLINE", new Dictionary<string, object> { { "DocEntry", entry }, { "LineId", line + 1 } });
            }

            FormData(form, BoEventTypes.et_FORM_DATA_ADD, entry.ToString());
            Item(form, BoEventTypes.et_ITEM_PRESSED, "1", false);
            return true;
        }

        private static void Insert(DBDataSource source, int record, string table, Dictionary<string, object> keys)
        {
            var values = new Dictionary<string, object>(keys);
            foreach (Field field in source.Fields)
            {
                var value = source.GetValue(field.Name, record);
                if (!values.ContainsKey(field.Name) && value.Length > 0) values[field.Name] = value;
            }

            var names = values.Keys.ToList();
            var parameters = names.SelectMany((n, i) => new object[] { "@p" + i, values[n] }).ToArray();
            Query("INSERT INTO [" + table + "] (" + string.Join(", ", names.Select(n => "[" + n + "]")) + ") VALUES (" +
                string.Join(", ", names.Select((n, i) => "@p" + i)) + ")", parameters);
        }

        private static void Query(string sql, object[] parameters)
        {
            SAPbobsCOM.StandInDatabase.Query(sql, parameters);
        }

        /// <summary>Answers the next file or folder dialog with a path, or cancels it when the path is null.</summary>
        protected static void AnswerDialog(string title, string path)
        {
            TestHelpers.Dialogs.Answer(title, path);
        }
    }
}
