using System;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using Xunit;

namespace UniversalFunctions.Tests
{
    /// <summary>
    /// Starts the framework once per run on the stand-in host with this module and the shared module,
    /// as the program joins them (the function tables, fields and UDOs are created).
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
            Modules = new AddonModules { Module, new Shared.Module(AddonData) };
            Addon.Start(AddonData, Modules);
            App = Application.Current;
        }

        public AddonData AddonData { get; }
        public Module Module { get; }
        public AddonModules Modules { get; }
        public Application App { get; }

        /// <summary>A fresh folder under the temp path.</summary>
        public static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "uf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    /// <summary>Stores function rows as the configuration form and the import do, and runs them.</summary>
    public abstract class HostTest
    {
        private int _outputChecked;
        private readonly int _openedAtStart;

        protected HostTest(StartedHost host)
        {
            Host = host;
            App = host.App;
            App.StatusBarTexts.Clear();
            App.MessageBoxTexts.Clear();
            _outputChecked = App.Output.Count;
            _openedAtStart = App.OpenedForms.Count;
        }

        protected StartedHost Host { get; }
        protected Application App { get; }

        /// <summary>
        /// Plays user actions on the stand-in client (format of stubs/SAPbouiCOM/README.md) while its item, form data,
        /// menu, right-click and widget events reach the modules' own handlers, as the framework passes them on under a valid
        /// licence (the licence stand-in refuses, so the test passes them); fails on an action the client refused.
        /// </summary>
        protected void Do(params string[] actions)
        {
            using (Relay())
            {
                SAPbouiCOM.Replay.Run(App, actions);
            }

            var errors = App.Output.Skip(_outputChecked).Where(l => l.StartsWith("[error]")).ToList();
            _outputChecked = App.Output.Count;
            Assert.Empty(errors);
        }

        /// <summary>While open, the stand-in client's events reach the modules' own handlers (see Do).</summary>
        protected IDisposable Relay()
        {
            var modules = Host.Modules;
            _IApplicationEvents_ItemEventEventHandler item = (string formUid, ref ItemEvent e, out bool bubble) =>
            {
                var pVal = new B1ItemEvent(e, true);
                var form = FormOrActive(e.EventType == BoEventTypes.et_FORM_UNLOAD && e.ActionSuccess ? null : formUid);
                for (var i = 0; i < modules.Count && form != null && pVal.BubbleEvent; i++) modules[i].EventItem(pVal, form);
                bubble = pVal.BubbleEvent;
            };
            _IApplicationEvents_FormDataEventEventHandler data = (ref BusinessObjectInfo e, out bool bubble) =>
            {
                var pVal = new B1FormDataEvent(e, true);
                var form = FormOrActive(e.FormUID);
                for (var i = 0; i < modules.Count && form != null && pVal.BubbleEvent; i++) modules[i].EventFormData(pVal, form);
                bubble = pVal.BubbleEvent;
            };
            _IApplicationEvents_MenuEventEventHandler menu = (ref MenuEvent e, out bool bubble) =>
            {
                var pVal = new B1MenuEvent(e, true);
                var form = FormOrActive(null);
                for (var i = 0; i < modules.Count && form != null && pVal.BubbleEvent; i++) modules[i].EventMenu(pVal, form);
                bubble = pVal.BubbleEvent;
            };
            _IApplicationEvents_RightClickEventEventHandler rightClick = (ref ContextMenuInfo e, out bool bubble) =>
            {
                var pVal = new B1RightClickEvent(e, true);
                var form = FormOrActive(e.FormUID);
                for (var i = 0; i < modules.Count && form != null && pVal.BubbleEvent; i++) modules[i].EventRightClick(pVal, form);
                bubble = pVal.BubbleEvent;
            };
            _IApplicationEvents_WidgetEventEventHandler widget = (ref WidgetData e, out bool bubble) =>
            {
                var pVal = new B1WidgetEvent(e, true);
                for (var i = 0; i < modules.Count && pVal.BubbleEvent; i++) modules[i].EventWidget(pVal);
                bubble = pVal.BubbleEvent;
            };
            App.ItemEvent += item;
            App.WidgetEvent += widget;
            App.FormDataEvent += data;
            App.MenuEvent += menu;
            App.RightClickEvent += rightClick;
            return new Unsubscribe(() =>
            {
                App.ItemEvent -= item;
                App.WidgetEvent -= widget;
                App.FormDataEvent -= data;
                App.MenuEvent -= menu;
                App.RightClickEvent -= rightClick;
            });
        }

        private static B1Form FormOrActive(string formUid)
        {
            try
            {
                return string.IsNullOrEmpty(formUid) ? B1Form.ActiveForm : B1Form.GetForm(formUid);
            }
            catch
            {
                return null;
            }
        }

        private sealed class Unsubscribe : IDisposable
        {
            private readonly Action _action;

            public Unsubscribe(Action action)
            {
                _action = action;
            }

            public void Dispose()
            {
                _action();
            }
        }

        /// <summary>A file exporter writing doc-KEY.txt into a new folder for each document key of a batch.</summary>
        protected static string StoreBatchExporter(string code)
        {
            var folder = StartedHost.NewFolder();
            var uf = NewFunction(code, UniversalFunctionTypes.FileExporter);
            uf.FileExporter.BodyDataSql = "SELECT 'Doc' || 'Dockey@' AS Doc";
            uf.FileExporter.BodyTemplate = "@Doc";
            uf.FileExporter.SaveFilePath = System.IO.Path.Combine(folder, "doc-Dockey@.txt");
            uf.FileExporter.LogFolder = folder;
            uf.FileExporter.FileEncoding = "utf-8";
            Store(uf);
            return folder;
        }

        protected static void StoreBatch(string code, string universalFunction, string sql)
        {
            UdoController.AddUdoObject(new UniversalFunctionBatch(true, code, false, code, "", true, sql, universalFunction, "", Shared.Model.UserSetting.Include));
            UniversalFunctionBatchController.Refresh();
        }

        /// <summary>
        /// A file importer reading *.txt from the work folder of a new folder, writing each file's text to seen.log
        /// there; returns the folder, whose work folder holds in.txt ("C20000").
        /// </summary>
        protected static string StoreFileImporter(string code)
        {
            var folder = StartedHost.NewFolder();
            foreach (var sub in new[] { "work", "ok", "error" }) Directory.CreateDirectory(Path.Combine(folder, sub));
            File.WriteAllText(Path.Combine(folder, "work", "in.txt"), "C20000");
            var uf = NewFunction(code, UniversalFunctionTypes.FileImporter);
            uf.FileImporter.WorkFolder = Path.Combine(folder, "work");
            uf.FileImporter.SuccessFolder = Path.Combine(folder, "ok");
            uf.FileImporter.ErrorFolder = Path.Combine(folder, "error");
            uf.FileImporter.LogFolder = folder;
            uf.FileImporter.FileFilter = "*.txt";
            uf.FileImporter.CodeReferences = UniversalFunctions.Functions.FileImporter.Control.CSharpImportTemplateController.GetDefaultReferences();
            uf.FileImporter.TemporaryImportExportCodeStorage = UniversalFunctions.Functions.FileImporter.Control.CSharpImportTemplateController.GetImportTemplate()
                .Replace("//Do something with the file", "System.IO.File.WriteAllText(\"" + Path.Combine(folder, "seen.log") + "\", System.IO.File.ReadAllText(file.FullName));")
                .Replace("            //Error:\r\n", "").Replace("result = new FileHandlerResultEntry(FileHandlerResultStatus.Error, \"Some error message\", new Exception());", "");
            Store(uf);
            return folder;
        }

        /// <summary>
        /// Saves a schedule through the schedule window, of a batch or of a dynamic code function; returns its
        /// configuration id (null when the window did not save it).
        /// </summary>
        protected string SaveSchedule(string name, string batch, string dynamicCode = null, string errorEmail = "errors@example.com")
        {
            Do("menu BOY_41_UFSCHEDULES");
            var form = Newest(View.ScheduleForm.FormType);
            var pick = dynamicCode == null
                ? new[] { "choose " + form + "BOY_100 " + batch }
                : new[] { "set " + form + "BOY_CB1 " + (int)ScheduleTypes.DynamicCode, "choose " + form + "BOY_E1 " + dynamicCode };
            Do(new[] { "set " + form + "BOY_30 " + name }.Concat(pick).Concat(new[] { "set " + form + "BOY_82 " + errorEmail, "press " + form + "1" }).ToArray());
            return UniversalFunctionScheduleController.GetFromDatabase().SingleOrDefault(s => s.Name == name)?.ConfigurationId;
        }

        /// <summary>The unique id of the form of a type opened last, and a space (for actions of Do).</summary>
        protected static string Newest(string formType)
        {
            return B1Form.GetFormsOfType(formType).Last().UniqueID + " ";
        }

        /// <summary>The form of a type a background run of this test opens (waiting up to ten seconds).</summary>
        protected B1Form WaitForForm(string formType)
        {
            Form opened = null;
            for (var i = 0; i < 100 && opened == null; i++)
            {
                if (i > 0) System.Threading.Thread.Sleep(100);
                opened = App.Forms.Cast<Form>().FirstOrDefault(f => f.TypeEx == formType && App.OpenedForms.IndexOf(f.UniqueID) >= _openedAtStart);
            }

            return opened == null ? null : B1Form.GetForm(opened.UniqueID);
        }

        /// <summary>Waits up to ten seconds for what a background run does.</summary>
        protected static void WaitUntil(Func<bool> done)
        {
            for (var i = 0; i < 100 && !done(); i++) System.Threading.Thread.Sleep(100);
        }

        /// <summary>The Windows Forms window of a type the program opens (waiting up to ten seconds).</summary>
        protected static T WaitForWindow<T>() where T : System.Windows.Forms.Form
        {
            for (var i = 0; i < 100; i++)
            {
                System.Threading.Thread.Sleep(100);
                lock (System.Windows.Forms.Application.OpenForms)
                {
                    var window = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault();
                    if (window != null) return window;
                }
            }

            throw new TimeoutException(typeof(T).Name + " did not open");
        }

        /// <summary>Runs the action on the window's thread, waiting for a window whose handle is being made again.</summary>
        protected static void OnWindow(System.Windows.Forms.Control window, Action action)
        {
            for (var i = 0; ; i++)
            {
                try
                {
                    window.Invoke(new System.Windows.Forms.MethodInvoker(action));
                    return;
                }
                catch (InvalidOperationException) when (i < 50 && !window.IsDisposed)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        /// <summary>Answers the next folder dialog the program opens with the folder.</summary>
        protected static void AnswerFolderDialog(string folder)
        {
            TestHelpers.Dialogs.Answer("Browse For Folder", folder);
        }

        /// <summary>The module's own text for a key of its translations (LRF/Translation.resx).</summary>
        protected static string Text(string key)
        {
            return new System.Resources.ResourceManager("UniversalFunctions.LRF.Translation", typeof(Module).Assembly).GetString(key);
        }

        /// <summary>A new function of the given type, to be filled by the test and then stored.</summary>
        protected static Configuration NewFunction(string code, int type)
        {
            var configuration = Configuration.CreateEmptyInstance();
            configuration.Code = code;
            configuration.Name = code;
            configuration.Function = Module.GetPaneLevelAsString(type);
            return configuration;
        }

        protected static void Store(Configuration configuration)
        {
            UdoController.RemoveUdo(new[] { configuration.Code });
            UdoController.AddUdoObject(configuration, false);
            ConfigurationController.Refresh();
        }

        /// <summary>A user form with one edit text "4" bound to a user data source, holding value.</summary>
        protected static B1Form OpenForm(string type, string value)
        {
            var form = new B1Form("Test " + type, type, BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U1", BoDataType.dt_SHORT_TEXT, 100);
            form.EditTexts.Add("4", "Customer", "U1", 100);
            form.UserDatasources["U1"].ValueAsString = value;
            return form;
        }

        /// <summary>Runs the function as a button press on the form does; returns BubbleEvent.</summary>
        protected bool Activate(B1Form form, string code)
        {
            var pressed = new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = "1", EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = true };
            var pVal = new B1ItemEvent(pressed, true);
            Module.ActivateUniversalFunction(Host.AddonData, pVal, form, code);
            return pVal.BubbleEvent;
        }
    }
}
