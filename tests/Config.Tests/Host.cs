using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;
using WinForms = System.Windows.Forms;

namespace Config.Tests
{
    /// <summary>
    /// Starts the framework once per run on the stand-in host as 020 MainClass joins it: Config's module
    /// (which creates every feature module) and the shared module.
    /// </summary>
    public class StartedHost
    {
        public StartedHost()
        {
            // A fresh user folder (event log, cached form XML) for each run, not the real profile's.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            // The SQL Server the client reports (the plug-in store's): the stand-in, with one login.
            SqlServer = new global::SqlServer.TdsServer(SqlLogin, SqlPassword);
            SqlServer.Start();
            Environment.SetEnvironmentVariable("SBO_STANDIN_SQLSERVER", SqlServer.DataSource);
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SharedModule = new Shared.Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, SharedModule });
            App = Application.Current;
        }

        public const string SqlLogin = "sa";
        public const string SqlPassword = "Secret-1";

        public AddonData AddonData { get; }
        public global::SqlServer.TdsServer SqlServer { get; }
        public Module Module { get; }
        public Shared.Module SharedModule { get; }
        public Application App { get; }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    /// <summary>Raises the client's events as its event hub passes them on: to Config's module, then the shared module.</summary>
    public abstract class HostTest
    {
        /// <summary>Configuration form check boxes (012 View/ConfigurationForm.cs).</summary>
        protected const string UseFunctionButtons = "BOY_1";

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

        /// <summary>A Config string as the user sees it (its resource, formatted as the code formats it).</summary>
        protected static string Text(string key, params object[] args)
        {
            var text = new System.Resources.ResourceManager("Config.IXVONIX.Translation", typeof(Module).Assembly).GetString(key);
            return args.Length == 0 ? text : string.Format(text, args);
        }

        /// <summary>Chooses a menu (before and after) with the given or active form; returns the before event's BubbleEvent.</summary>
        protected bool Menu(string menuUid, B1Form form = null)
        {
            form = form ?? (App.Forms.Count > 0 ? B1Form.ActiveForm : new B1Form("Main Menu", "169", BoFormBorderStyle.fbs_Fixed, 400, 300, false));
            var bubble = true;
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true);
                Host.Module.EventMenu(pVal, form);
                if (pVal.BubbleEvent) Host.SharedModule.EventMenu(pVal, form);
                if (before) bubble = pVal.BubbleEvent;
                if (!bubble) break;
            }
            return bubble;
        }

        /// <summary>Presses an item (before and after); returns the before event's BubbleEvent.</summary>
        protected bool Press(B1Form form, string itemUid)
        {
            var bubble = true;
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, FormMode = (int)form.Mode, EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = before, ActionSuccess = true }, true);
                Host.Module.EventItem(pVal, form);
                if (pVal.BubbleEvent) Host.SharedModule.EventItem(pVal, form);
                if (before) bubble = pVal.BubbleEvent;
                if (!bubble) break;
            }
            return bubble;
        }

        /// <summary>Opens the configuration form from its menu.</summary>
        protected B1Form OpenConfigurationForm()
        {
            Menu("BOY_B1UP_CONFIG");
            return B1Form.GetFormsOfType("BOY_B1UP_CONFIG").Last();
        }

        /// <summary>Ticks or clears module check boxes in the configuration form and presses OK.</summary>
        protected B1Form SwitchModules(bool on, params string[] checkBoxes)
        {
            var form = OpenConfigurationForm();
            foreach (var checkBox in checkBoxes) form.CheckBoxes[checkBox].Checked = on;
            // The client puts the form in update mode when the user changes a bound item.
            form.Mode = BoFormMode.fm_UPDATE_MODE;
            Press(form, "1");
            return form;
        }

        /// <summary>The newest open form of a type, or null.</summary>
        protected static B1Form LastForm(string formType)
        {
            return B1Form.GetFormsOfType(formType).LastOrDefault();
        }

        /// <summary>Copies the company database to a file, as the next start of the program finds it.</summary>
        protected static string SaveDatabase()
        {
            var file = Path.Combine(NewFolder(), "company.db");
            Query("VACUUM INTO '" + file + "'");
            return file;
        }

        /// <summary>The built program, 020_SBO/bin/Debug/TORLAVIK.exe.</summary>
        protected static readonly string ProgramFile = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(StartedHost).Assembly.Location), "..", "..", "..", "..", "020_SBO", "bin", "Debug", "TORLAVIK.exe"));

        /// <summary>
        /// Starts TORLAVIK.exe as the README does (in its build folder, under its own xvfb-run display, so its
        /// windows send no events to this process's) with the company database file and the user actions;
        /// returns what the stand-in printed.
        /// </summary>
        protected static string RunProgram(string database, params string[] actions)
        {
            var folder = Path.GetDirectoryName(ProgramFile);
            var actionFile = Path.Combine(NewFolder(), "actions.txt");
            File.WriteAllLines(actionFile, actions);
            var start = new ProcessStartInfo("xvfb-run", "-a mono TORLAVIK.exe standin")
            {
                WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["SBO_STANDIN_DB"] = database;
            start.EnvironmentVariables["SBO_STANDIN_ACTIONS"] = actionFile;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = NewFolder();
            // The program runs on its own host, without this process's SQL Server.
            start.EnvironmentVariables.Remove("SBO_STANDIN_SQLSERVER");
            using (var process = Process.Start(start))
            {
                var errors = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                }
                return output.Result + errors.Result;
            }
        }

        /// <summary>Answers the next open-file dialog with a path: Mono's dialogs are managed forms, shown on
        /// the dialog's own thread, so a helper thread finds it, types the path and presses Open.</summary>
        protected static void AnswerFileDialog(string path)
        {
            new Thread(() =>
            {
                for (var i = 0; i < 300; i++)
                {
                    Thread.Sleep(100);
                    WinForms.Form dialog;
                    try
                    {
                        dialog = WinForms.Application.OpenForms.Cast<WinForms.Form>().FirstOrDefault(f => f.Text == "Open" && f.GetType().FullName.StartsWith("System.Windows.Forms.CommonDialog"));
                    }
                    catch (InvalidOperationException)
                    {
                        continue;
                    }
                    if (dialog == null) continue;
                    // The client windows first finish painting: Mono's X11 driver keeps one caret for all threads, and a
                    // window painted while the dialog's caret goes away can crash it.
                    Thread.Sleep(500);
                    dialog.Invoke((Action)(() =>
                    {
                        dialog.Controls.OfType<WinForms.ComboBox>().First(c => c.DropDownStyle == WinForms.ComboBoxStyle.DropDown).Text = path;
                        dialog.Controls.OfType<WinForms.Button>().First(b => b.Text == "Open").PerformClick();
                    }));
                    return;
                }
            }) { IsBackground = true }.Start();
        }

        protected static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
