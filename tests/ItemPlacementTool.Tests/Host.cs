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

namespace ItemPlacementTool.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the module, the universal functions (its SQL report tabs) and the shared module, as
    /// the program joins them (the module's tables, fields and UDO are created).
    /// </summary>
    public class HostFixture
    {
        public HostFixture()
        {
            // A fresh user folder (event log, cached form XML) for each run, not the real profile's.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new UniversalFunctions.Module(AddonData), new Shared.Module(AddonData) });

            // The licence stand-in refuses, so the framework's event hub passes nothing on: the client's
            // events go to the module's own handlers here, in the order the client raises them.
            var app = Application.Current;
            app.MenuEvent += (ref MenuEvent e, out bool bubble) =>
            {
                var pVal = new B1MenuEvent(e, true);
                Module.EventMenu(pVal, B1Form.ActiveForm);
                bubble = pVal.BubbleEvent;
            };
            app.ItemEvent += (string formUid, ref ItemEvent e, out bool bubble) =>
            {
                bubble = true;
                // After a close the form is gone: the client's later events for it are not handed on.
                if (!B1Form.IsFormOpen(formUid, false, out var form)) return;
                var pVal = new B1ItemEvent(e, true);
                Module.EventItem(pVal, form);
                bubble = pVal.BubbleEvent;
            };
            app.FormDataEvent += (ref BusinessObjectInfo e, out bool bubble) =>
            {
                var pVal = new B1FormDataEvent(e, true);
                Module.EventFormData(pVal, B1Form.GetForm(e.FormUID));
                bubble = pVal.BubbleEvent;
            };
            app.RightClickEvent += (ref ContextMenuInfo e, out bool bubble) =>
            {
                var pVal = new B1RightClickEvent(e, true);
                Module.EventRightClick(pVal, B1Form.GetForm(e.FormUID));
                bubble = pVal.BubbleEvent;
            };
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
    }

    /// <summary>Raises the client's events through the module's own handlers.</summary>
    public abstract class HostTest
    {
        protected HostTest(HostFixture host)
        {
            Module = host.Module;
            App = Application.Current;
            App.StatusBarTexts.Clear();
            App.MessageBoxTexts.Clear();
            App.MessageBoxAnswers.Clear();
        }

        protected Module Module { get; }
        protected Application App { get; }

        protected static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        /// <summary>Chooses a menu as the client does (menu event before, then after when not stopped).</summary>
        protected void Menu(string menuUid)
        {
            App.Menus.Item(menuUid).Activate();
        }

        /// <summary>Plays the client's user actions (set, setcell, press, ... as in an action file); one that fails fails the test.</summary>
        protected void Do(params string[] actions)
        {
            var before = App.Output.Count;
            Replay.Run(App, actions);
            Assert.DoesNotContain(App.Output.Skip(before), l => l.StartsWith("[error]"));
        }

        /// <summary>Raises one item event of the client for the form; returns BubbleEvent.</summary>
        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before)
        {
            return App.RaiseItemEvent(form.InnerForm, type, before, itemUid);
        }

        /// <summary>Answers the next file or folder dialog with a path, or cancels it when the path is null.</summary>
        protected static void AnswerDialog(string title, string path)
        {
            TestHelpers.Dialogs.Answer(title, path);
        }

        protected static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "ipt-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
