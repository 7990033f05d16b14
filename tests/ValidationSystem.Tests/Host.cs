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
using UniversalFunctions.Model;
using Xunit;

namespace ValidationSystem.Tests
{
    /// <summary>
    /// Starts the framework once per run on the stand-in host with this module, the universal functions
    /// (which run the rules' functions) and the shared module, as 012 joins them.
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
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            SharedModule = new Shared.Module(AddonData);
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

        protected StartedHost Host { get; }
        protected Application App { get; }

        protected static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        /// <summary>Stores a universal function as its configuration window does.</summary>
        protected static void StoreFunction(string code, int type, Action<UniversalFunctions.Model.Configuration> fill)
        {
            var configuration = UniversalFunctions.Model.Configuration.CreateEmptyInstance();
            configuration.Code = code;
            configuration.Name = code;
            configuration.Function = UniversalFunctions.Module.GetPaneLevelAsString(type);
            fill(configuration);
            UniversalFunctions.Control.UdoController.RemoveUdo(new[] { code });
            UniversalFunctions.Control.UdoController.AddUdoObject(configuration, false);
            UniversalFunctions.Control.ConfigurationController.Refresh();
        }

        /// <summary>A message function; blocking stops the event it runs on.</summary>
        protected static void StoreMessage(string code, string text, bool block)
        {
            StoreFunction(code, UniversalFunctions.UniversalFunctionTypes.Message, c => c.Message = new ConfigurationMessage(text, "MSG", block));
        }

        /// <summary>A client window with an edit text "4" bound to a user data source, holding value.</summary>
        protected static B1Form OpenClientForm(string type, string value)
        {
            var form = new B1Form("Test " + type, type, BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 100);
            form.EditTexts.Add("4", "Customer", "U1", 100);
            form.UserDatasources["U1"].ValueAsString = value;
            return form;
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

        /// <summary>Raises an item event on a window of this module (or of the module given).</summary>
        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, string colUid = "", int row = -1, bool itemChanged = false, SBO.QuariFen.IModule module = null)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid, Row = row, FormMode = (int)form.Mode,
                EventType = type, BeforeAction = before, ActionSuccess = !before, ItemChanged = itemChanged }, true);
            (module ?? Host.Module).EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses an item as the client does: before, then after when nothing stopped it; returns BubbleEvent.</summary>
        protected bool Press(B1Form form, string itemUid, SBO.QuariFen.IModule module = null)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true, module: module) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false, module: module);
        }

        protected bool FormData(B1Form form, BoEventTypes type, bool before, string objectKey = "")
        {
            var pVal = new B1FormDataEvent(!before, before, type, form.TypeEx, form.UniqueID, objectKey, form.BusinessObject?.Type ?? "", true);
            Host.Module.EventFormData(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Right-clicks as the client does before it shows the context menu.</summary>
        protected void RightClick(B1Form form, string itemUid = "", bool before = true)
        {
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, BeforeAction = before }, true), form);
        }

        /// <summary>Right-clicks, chooses an entry of the context menu, and the menu closes.</summary>
        protected void ContextMenu(B1Form form, string menuUid, string itemUid = "")
        {
            RightClick(form, itemUid);
            Menu(menuUid, form);
            RightClick(form, itemUid, false);
        }

        protected static B1Form Last(string formType)
        {
            return B1Form.GetFormsOfType(formType).LastOrDefault();
        }

        /// <summary>Answers the next file or folder dialog with a path, or cancels it when the path is null.</summary>
        protected static void AnswerDialog(string title, string path)
        {
            TestHelpers.Dialogs.Answer(title, path);
        }

        protected static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "val-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
