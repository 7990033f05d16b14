using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace MasterDataManager.Tests
{
    /// <summary>
    /// Starts the framework once per run on the stand-in host with the module and the shared module, as 012 joins
    /// them (tables, fields, the schedule UDO and the menus are created).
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
            Addon.Start(AddonData, new AddonModules { Module, new Shared.Module(AddonData) });
            App = Application.Current;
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

        protected static System.Data.DataTable Query(string sql, params object[] args)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql, args);
        }

        protected static object Scalar(string sql)
        {
            return Query(sql).Rows[0][0];
        }

        protected static B1Form MainMenu()
        {
            return B1Form.GetFormsOfType("169").First();
        }

        /// <summary>Chooses a menu (before, then after unless stopped) as the client passes it to the module.</summary>
        protected bool Menu(string menuUid, B1Form form = null)
        {
            form = form ?? MainMenu();
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true);
                Host.Module.EventMenu(pVal, form);
                if (!pVal.BubbleEvent) return false;
            }
            return true;
        }

        /// <summary>Raises an item event on a window of the module.</summary>
        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, string colUid = "", int row = -1, bool itemChanged = true)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid, Row = row, FormMode = (int)form.Mode,
                EventType = type, BeforeAction = before, ActionSuccess = !before, ItemChanged = itemChanged }, true);
            Host.Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses an item as the client does: before, then after when nothing stopped it.</summary>
        protected bool Press(B1Form form, string itemUid, string colUid = "", int row = -1)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true, colUid, row) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false, colUid, row);
        }

        /// <summary>Picks a combo box value as the user does (the value, then the combo-select events).</summary>
        protected void Select(B1Form form, string itemUid, string value)
        {
            Item(form, BoEventTypes.et_COMBO_SELECT, itemUid, true);
            form.ComboBoxes[itemUid].SelectByValue(value);
            Item(form, BoEventTypes.et_COMBO_SELECT, itemUid, false);
        }

        /// <summary>Right-clicks as the client does before it shows the context menu.</summary>
        protected void RightClick(B1Form form, bool before = true)
        {
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, BeforeAction = before }, true), form);
        }

        protected static B1Form Last(string formType)
        {
            return B1Form.GetFormsOfType(formType).LastOrDefault();
        }

        /// <summary>
        /// Presses an item whose work runs in the background and waits for the window it opens when done (the
        /// update result by default).
        /// </summary>
        protected B1Form PressAndWait(B1Form form, string itemUid, string formType = "BOY_81_UR")
        {
            var before = B1Form.GetFormsOfType(formType).Count();
            Press(form, itemUid);
            for (var i = 0; i < 300 && B1Form.GetFormsOfType(formType).Count() <= before; i++) Thread.Sleep(100);
            // The background work re-enables the window's buttons after it opened the result.
            Thread.Sleep(300);
            return Last(formType);
        }

        /// <summary>Answers the next file or folder dialog with a path, or cancels it when the path is null.</summary>
        protected static void AnswerDialog(string title, string path)
        {
            TestHelpers.Dialogs.Answer(title, path);
        }

        protected static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "mdm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
