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

namespace Shared.Tests
{
    /// <summary>
    /// Starts the framework once per run on the stand-in host with the shared module, as 020 joins it
    /// (its tables, fields, UDOs and menus are created).
    /// </summary>
    public class StartedHost
    {
        public StartedHost()
        {
            // A fresh user folder (event log, cached form XML) for each run, not the real profile's.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            // The SQL Server the client reports: the stand-in, with one login.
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
        }

        public const string SqlLogin = "sa";
        public const string SqlPassword = "Secret-1";

        public AddonData AddonData { get; }
        public global::SqlServer.TdsServer SqlServer { get; }
        public Module Module { get; }
        public Application App { get; }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    /// <summary>Calls the module's own handlers with the stand-in's event objects.</summary>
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

        /// <summary>Chooses a menu (before and after) as the client passes it to the module.</summary>
        protected void Menu(string menuUid, B1Form form = null)
        {
            // The client passes the active form with every menu event.
            form = form ?? (App.Forms.Count > 0 ? B1Form.ActiveForm : new B1Form("Main Menu", "169", BoFormBorderStyle.fbs_Fixed, 400, 300, false));
            foreach (var before in new[] { true, false })
                Host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true), form);
        }

        protected bool Press(B1Form form, string itemUid, bool before)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, FormMode = (int)form.Mode, EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = before }, true);
            Host.Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses an item as the client does: before, then after when nothing stopped it.</summary>
        protected void Click(B1Form form, string itemUid)
        {
            if (Press(form, itemUid, true)) Press(form, itemUid, false);
        }

        /// <summary>
        /// Answers the next file dialog ("Open", "Save As") or folder dialog ("Browse For Folder") with a path, or
        /// cancels it when the path is null: Mono's dialogs are managed forms on the dialog's own thread, so a helper
        /// thread finds it, enters the path and presses its OK button.
        /// </summary>
        protected static void AnswerDialog(string title, string path)
        {
            new Thread(() =>
            {
                for (var i = 0; i < 300; i++)
                {
                    Thread.Sleep(100);
                    System.Windows.Forms.Form dialog;
                    try
                    {
                        dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Text == title);
                    }
                    catch (InvalidOperationException)
                    {
                        continue;
                    }
                    if (dialog == null) continue;
                    // Mono's X11 driver keeps one caret for all threads: the windows first settle, and the dialog's
                    // text box gives up the caret (focus on the button) before the dialog closes and they repaint.
                    Thread.Sleep(500);
                    System.Windows.Forms.Button button = null;
                    dialog.Invoke((Action)(() =>
                    {
                        var controls = dialog.Controls.Cast<System.Windows.Forms.Control>().ToList();
                        var folderDialog = dialog.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog) as System.Windows.Forms.FolderBrowserDialog;
                        if (path != null && folderDialog != null) folderDialog.SelectedPath = path;
                        else if (path != null) controls.OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = path;
                        var text = path == null ? "Cancel" : folderDialog != null ? "OK" : title == "Open" ? "Open" : "Save";
                        button = controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == text);
                        button.Focus();
                    }));
                    Thread.Sleep(200);
                    dialog.Invoke((Action)(() => button.PerformClick()));
                    return;
                }
            }) { IsBackground = true }.Start();
        }

        protected static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "shared-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        protected bool OpenedFormOfType(string formType)
        {
            return App.Output.Exists(l => l.Contains("(type " + formType + ")"));
        }
    }
}
