using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.View;
using SBO.UI;
using SBO.UI.Events;
using Xunit;
using WinForms = System.Windows.Forms;

namespace B1Dashboard.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the dashboard module and the shared module, as 012 joins
    /// them, with the SQL Server stand-in as the server the client reports.
    /// </summary>
    public class HostFixture
    {
        public const string SqlLogin = "sa";
        public const string SqlPassword = "Secret-1";

        private bool _widgetAreaStarted;

        public HostFixture()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            SqlServer = new global::SqlServer.TdsServer(SqlLogin, SqlPassword);
            SqlServer.Start();
            Environment.SetEnvironmentVariable("SBO_STANDIN_SQLSERVER", SqlServer.DataSource);
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            using (var dialogs = new Dialogs())
            {
                SharedModule = new Shared.Module(AddonData);
                Addon.Start(AddonData, new AddonModules { Module, SharedModule, new B1Search.Module(AddonData) { ShouldShowSearchToolbarAtStartup = false }, new UniversalFunctions.Module(AddonData) });
                StartDialogs = dialogs.Texts.ToList();
            }
            App = Application.Current;
            StartOutput = App.Output.ToList();
            AreaAtStart = WinForms.Application.OpenForms.OfType<B1Dashboard.Control.B1ClientArea>().Any();
        }

        public global::SqlServer.TdsServer SqlServer { get; }
        public AddonData AddonData { get; }
        public Module Module { get; }
        public Shared.Module SharedModule { get; }
        public Application App { get; }
        /// <summary>What the stand-in showed while the add-on started (before any credentials were stored).</summary>
        public List<string> StartOutput { get; }
        public List<string> StartDialogs { get; }
        public bool AreaAtStart { get; }
        /// <summary>The captions of the widgets the widget area showed right after it started.</summary>
        public List<string> StartupCaptions { get; private set; }

        /// <summary>
        /// Stores the database login in the credentials form as a user does, then starts the add-on's post-start-up
        /// again (the restart the module asks for), which builds the widget area. Done once per run.
        /// </summary>
        public void StartWidgetArea()
        {
            lock (this)
            {
                if (_widgetAreaStarted) return;
                StoreCredentials(SqlPassword);
                Module.PostStartup();
                _widgetAreaStarted = true;
                var area = WinForms.Application.OpenForms.OfType<B1Dashboard.Control.B1ClientArea>().SingleOrDefault();
                StartupCaptions = area == null ? new List<string>() : HostTest.Descendants(area).OfType<B1Dashboard.View.Framework.WidgetAreaDocumentManager>()
                    .Where(x => x.Visible).SelectMany(HostTest.Descendants).OfType<WinForms.GroupBox>().Select(x => x.Text).ToList();
            }
        }

        public void StoreCredentials(string password)
        {
            DatabaseInformationInternalForm.OpenForm();
            var form = "type:" + DatabaseInformationInternalForm.FormType + " ";
            Replay.Run(App, new[] { "press " + form + "BOY_11", "set " + form + "BOY_3 " + SqlLogin, "set " + form + "BOY_4 " + password });
            // The client puts a form whose values the user changed into update mode (the stand-in leaves that to the caller).
            App.Forms.GetForm(DatabaseInformationInternalForm.FormType, 1).Mode = BoFormMode.fm_UPDATE_MODE;
            Replay.Run(App, new[] { "press " + form + "1" });
        }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<HostFixture>
    {
    }

    /// <summary>
    /// Answers the Windows Forms message boxes shown on this thread (the widget area's own dialogs): records each
    /// text and presses the button of the next queued answer (else the first button).
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly WinForms.Timer _timer = new WinForms.Timer { Interval = 50 };

        public Dialogs()
        {
            _timer.Tick += (sender, e) => AnswerOpenMessageBox();
            _timer.Start();
        }

        public List<string> Texts { get; } = new List<string>();
        public Queue<WinForms.DialogResult> Answers { get; } = new Queue<WinForms.DialogResult>();
        /// <summary>Fills in and closes the next other dialog window shown on this thread.</summary>
        public Action<WinForms.Form> Fill { get; set; }

        private void AnswerOpenMessageBox()
        {
            foreach (var form in WinForms.Application.OpenForms.Cast<WinForms.Form>().ToList())
            {
                if (form.Modal && form.Visible && form.GetType().Name != "MessageBoxForm" && Fill != null)
                {
                    var fill = Fill;
                    Fill = null;
                    fill(form);
                    continue;
                }
                if (form.GetType().Name != "MessageBoxForm" || !form.Visible) continue;
                var text = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Console.WriteLine("[dialog] " + text);
                Texts.Add(text);
                var buttons = ((WinForms.Button[])form.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Where(b => b != null).ToList();
                var answer = Answers.Count > 0 ? Answers.Dequeue() : buttons.First().DialogResult;
                buttons.First(b => b.DialogResult == answer || b.Text.Replace("&", "") == answer.ToString()).PerformClick();
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }

    /// <summary>Calls the module's own handlers with the stand-in's event objects.</summary>
    [Collection("host")]
    public abstract class HostTest : IDisposable
    {
        protected HostTest(HostFixture host)
        {
            Host = host;
            App = host.App;
            App.StatusBarTexts.Clear();
            App.MessageBoxTexts.Clear();
            Dialogs = new Dialogs();
            // Every test works with the widget area; the start-up without a login is kept in StartOutput.
            host.StartWidgetArea();
        }

        protected HostFixture Host { get; }
        protected Application App { get; }
        protected Module Module => Host.Module;
        protected Dialogs Dialogs { get; }

        protected static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        /// <summary>Chooses a menu (before and after) as the client passes it to the module.</summary>
        protected void Menu(string menuUid)
        {
            var form = App.Forms.Count > 0 ? B1Form.ActiveForm : null;
            foreach (var before in new[] { true, false })
                Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true), form);
        }

        /// <summary>Presses an item of a form as the client does: the event before the action, then after it unless refused.</summary>
        protected bool Press(B1Form form, string itemUid, SBO.QuariFen.ModuleAdapter module = null)
        {
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, FormMode = (int)form.Mode, EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = before, ActionSuccess = true }, true);
                (module ?? Module).EventItem(pVal, form);
                if (!pVal.BubbleEvent) return false;
            }
            return true;
        }

        /// <summary>Waits (at most ten seconds) for a form of this type that a background task opens.</summary>
        protected B1Form WaitForForm(string formType)
        {
            for (var i = 0; i < 200 && B1Form.GetFirstFormOfType(formType) == null; i++) System.Threading.Thread.Sleep(50);
            return B1Form.GetFirstFormOfType(formType);
        }

        /// <summary>The widget area window beside the client's main menu.</summary>
        protected B1Dashboard.Control.B1ClientArea Area
        {
            get
            {
                return WinForms.Application.OpenForms.OfType<B1Dashboard.Control.B1ClientArea>().Single();
            }
        }

        /// <summary>The items of the area's top bar, with the items of its drop-down menus.</summary>
        protected List<WinForms.ToolStripItem> TopBar
        {
            get
            {
                var items = Area.WidgetArea.Controls.OfType<WinForms.ToolStrip>().Single().Items.Cast<WinForms.ToolStripItem>().ToList();
                return items.Concat(items.OfType<WinForms.ToolStripDropDownItem>().SelectMany(x => x.DropDownItems.Cast<WinForms.ToolStripItem>())).ToList();
            }
        }

        /// <summary>Presses the top bar's item with this text (a view tab's text is padded with spaces).</summary>
        protected void ClickTopBar(string text)
        {
            TopBar.First(x => (x.Text ?? "").Trim() == text && x.Available).PerformClick();
        }

        /// <summary>The controls of type T in the documents of the view shown.</summary>
        protected List<T> Shown<T>() where T : WinForms.Control
        {
            var manager = Area.WidgetArea.Controls.Cast<WinForms.Control>().SelectMany(x => x.Controls.Cast<WinForms.Control>())
                .OfType<B1Dashboard.View.Framework.WidgetAreaDocumentManager>().Single(x => x.Visible);
            return Descendants(manager).OfType<T>().ToList();
        }

        internal static IEnumerable<WinForms.Control> Descendants(WinForms.Control control)
        {
            foreach (WinForms.Control child in control.Controls)
            {
                yield return child;
                foreach (var grandChild in Descendants(child)) yield return grandChild;
            }
        }

        /// <summary>
        /// Stores one more view of the user with these widgets, as the settings form does, has the module reload the
        /// area and shows the view's tab.
        /// </summary>
        protected void ShowView(string title, params B1Dashboard.Model.Widget[] widgets)
        {
            var controller = new B1Dashboard.Control.WidgetAreaViewController(Shared.Control.UsernameController.GetUsername());
            var views = controller.GetAll();
            views.Add(new B1Dashboard.Model.WidgetAreaView("", title, Shared.Control.UsernameController.GetUsername(), views.Count + 1, "", Shared.Model.DashboardRefreshRate.Never, widgets.ToList()));
            controller.Save(views);
            Module.ReloadDashboards();
            ClickTopBar(title);
        }

        protected static B1Dashboard.Model.Widget NewWidget(B1Dashboard.Model.WidgetType type, string identifier, string key = null, object value = null)
        {
            var data = new B1Dashboard.Model.WidgetAdditionalData();
            if (value is string) data.AddOrUpdate(key, (string)value);
            if (value is int) data.AddOrUpdate(key, (int)value);
            return new B1Dashboard.Model.Widget(Guid.NewGuid().ToString(), type, identifier, data);
        }

        public virtual void Dispose()
        {
            Dialogs.Dispose();
        }
    }
}
