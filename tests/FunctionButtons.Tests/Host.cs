using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace FunctionButtons.Tests
{
    /// <summary>
    /// Starts the framework once per run on the stand-in host with the module, the universal functions
    /// (as 012 creates them beside it) and the shared module, as the program joins them.
    /// </summary>
    public class StartedHost
    {
        public StartedHost()
        {
            // A fresh user folder (event log, cached form XML) for each run, not the real profile's.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SharedModule = new Shared.Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new UniversalFunctions.Module(AddonData), SharedModule });
            App = Application.Current;
        }

        public AddonData AddonData { get; }
        public Module Module { get; }
        public Shared.Module SharedModule { get; }
        public Application App { get; }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    /// <summary>Calls the module's own handlers with the stand-in's event objects, and does the client's part.</summary>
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

        /// <summary>The module's text for a key of its translation resource.</summary>
        protected static string Text(string key)
        {
            return new System.Resources.ResourceManager("FunctionButtons.LRF.Translation", typeof(Module).Assembly).GetString(key);
        }

        protected static B1Form Last(string formType)
        {
            return B1Form.GetFormsOfType(formType).Last();
        }

        /// <summary>Chooses a menu (before, then after unless stopped) as the client passes it to the module; returns BubbleEvent.</summary>
        protected bool Menu(string menuUid, B1Form form)
        {
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true);
                Host.Module.EventMenu(pVal, form);
                if (!pVal.BubbleEvent) return false;
            }
            return true;
        }

        /// <summary>One item event to the module (and the shared module, which serves the user picker); returns BubbleEvent.</summary>
        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, string colUid = null, int row = -1)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid ?? "", Row = row, FormMode = (int)form.Mode, EventType = type, BeforeAction = before, ActionSuccess = !before, ItemChanged = true }, true);
            Host.Module.EventItem(pVal, form);
            if (pVal.BubbleEvent) Host.SharedModule.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>The user opens a choose-from-list on a matrix cell (its before event).</summary>
        protected bool ChooseFromListOpens(B1Form form, string itemUid, string colUid, int row, string cflUid)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid, Row = row, FormMode = (int)form.Mode, EventType = BoEventTypes.et_CHOOSE_FROM_LIST, BeforeAction = true, ActionSuccess = false, ChooseFromListUID = cflUid }, true);
            Host.Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses an item: the before pass, then (unless refused) the after pass.</summary>
        protected bool Press(B1Form form, string itemUid)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false);
        }

        /// <summary>Right-clicks (before or after) as the client does.</summary>
        protected void RightClick(B1Form form, bool before, string itemUid = "")
        {
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, BeforeAction = before }, true), form);
        }

        /// <summary>Raises a form data event (add, update, delete, load) after the client's action.</summary>
        protected void FormData(B1Form form, BoEventTypes type, string objectType)
        {
            Host.Module.EventFormData(new B1FormDataEvent(true, false, type, form.TypeEx, form.UniqueID, "", objectType, true), form);
        }

        /// <summary>
        /// The client's part of OK in add mode on a master data object's form: the record in the form's data source of
        /// the main table, and the rows of its lines table, are stored under the next entry number.
        /// </summary>
        protected static void ClientAdds(B1Form form, string table, string linesTable)
        {
            var sources = Application.Current.Forms.Item(form.UniqueID).DataSources.DBDataSources;
            var entry = Convert.ToInt32(Query("SELECT IFNULL(MAX(DocEntry), 0) + 1 FROM [" + table + "]").Rows[0][0]);
            var code = sources.Item(table).GetValue("Code", 0);
            Insert(sources.Item(table), 0, table, new Dictionary<string, object> { { "DocEntry", entry } });
            for (var line = 0; line < sources.Item(linesTable).Size; line++)
            {
                Insert(sources.Item(linesTable), line, linesTable, new Dictionary<string, object> { { "Code", code }, { "LineId", line + 1 } });
            }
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
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [" + table + "] (" + string.Join(", ", names.Select(n => "[" + n + "]")) + ") VALUES (" +
                string.Join(", ", names.Select((n, i) => "@p" + i)) + ")", parameters);
        }

        /// <summary>Answers the next file or folder dialog with a path, or cancels it when the path is null.</summary>
        protected static void AnswerDialog(string title, string path)
        {
            TestHelpers.Dialogs.Answer(title, path);
        }

        protected static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "buttons-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>A small program that writes the arguments it is started with to a file beside it.</summary>
        protected static string NewProgram(out string argumentsFile)
        {
            var folder = NewFolder();
            argumentsFile = Path.Combine(folder, "arguments.txt");
            var program = Path.Combine(folder, "program.sh");
            File.WriteAllText(program, "#!/bin/sh\necho \"$@\" > '" + argumentsFile + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();
            return program;
        }

        protected static string WaitForFile(string path)
        {
            for (var i = 0; i < 100 && !File.Exists(path); i++) Thread.Sleep(100);
            Thread.Sleep(100);
            return File.ReadAllText(path).Trim();
        }
    }
}
