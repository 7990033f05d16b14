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

namespace AddAndEditMenus.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the module, the universal functions module and the shared
    /// module, as the program joins them.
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
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
        public Application App { get; private set; }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    /// <summary>Every test starts with no configured menus; calls the module's own handlers as the client passes events.</summary>
    [Collection("host")]
    public abstract class HostTest
    {
        protected HostTest(StartedHost host)
        {
            Host = host;
            App = host.App;
            App.StatusBarTexts.Clear();
            App.MessageBoxTexts.Clear();
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_60_ANM]");
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_60_EEM]");
            Control.AddMenuController.Refresh();
            Control.EditMenuController.Refresh();
        }

        protected StartedHost Host { get; private set; }
        protected Application App { get; private set; }

        /// <summary>A main-menu form as the client passes it with menu events.</summary>
        protected static B1Form MainMenu()
        {
            return B1Form.GetFormsOfType("169").FirstOrDefault() ?? new B1Form("Main Menu", "169", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
        }

        /// <summary>Chooses a menu (before and after) as the client passes it to the module.</summary>
        protected void Menu(string menuUid, B1Form form = null)
        {
            form = form ?? MainMenu();
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true);
                Host.Module.EventMenu(pVal, form);
                if (!pVal.BubbleEvent) break;
            }
        }

        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, string colUid = null, int row = -1)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid ?? "", Row = row,
                FormMode = (int)form.Mode, EventType = type, BeforeAction = before, ActionSuccess = !before }, true);
            Host.Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses a button: the before pass, then (unless refused) the after pass.</summary>
        protected bool Press(B1Form form, string itemUid, string colUid = null, int row = -1)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true, colUid, row) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false, colUid, row);
        }

        protected void DoubleClick(B1Form form, string itemUid, string colUid, int row)
        {
            if (Item(form, BoEventTypes.et_DOUBLE_CLICK, itemUid, true, colUid, row)) Item(form, BoEventTypes.et_DOUBLE_CLICK, itemUid, false, colUid, row);
        }

        protected void RightClick(B1Form form, bool before)
        {
            Host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, BeforeAction = before }, true), form);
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

        /// <summary>Answers the next file or folder dialog with a path, or cancels it when the path is null.</summary>
        protected static void AnswerDialog(string title, string path)
        {
            TestHelpers.Dialogs.Answer(title, path);
        }
    }
}
