// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): connection, the one in-memory
// application (menus, forms, status bar, message boxes, event filters, events) and what it
// records for tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace SAPbouiCOM
{
    public interface SboGuiApi
    {
        void Connect(string sConnectionString);
        Application GetApplication(int AppId = -1);
        int GetAppIdFromProcessId(int ProcessId);
    }

    public class SboGuiApiClass : SboGuiApi
    {
        public string ConnectionString { get; private set; }

        /// <summary>Any non-empty connection string is accepted.</summary>
        public void Connect(string sConnectionString)
        {
            if (string.IsNullOrEmpty(sConnectionString))
            {
                throw Error.Com("Connection string is empty");
            }

            ConnectionString = sConnectionString;
        }

        public Application GetApplication(int AppId = -1)
        {
            if (ConnectionString == null)
            {
                throw Error.Com("Not connected");
            }

            Replay.ScheduleFromEnvironment(Application.Current);
            return Application.Current;
        }

        /// <summary>
        /// ProcessId is ignored and the shared application's AppId comes back, whereas the UI API
        /// looks up the client running in that process.
        /// </summary>
        public int GetAppIdFromProcessId(int ProcessId) { return Application.Current.AppId; }
    }

    /// <summary>The UI API's application interface; the stand-in's Application is the only implementation.</summary>
    public interface IApplication
    {
        void RemoveWindowsMessage(BoWindowsMessageType Message, bool RemoveAllMessages);
    }

    public class Application : IApplication
    {
        private static Application _current;
        private string _lastBatchResults = "<result/>";

        /// <summary>
        /// The forms' windows (FormWindow.cs) take no input-method input: Mono's input-method
        /// handling breaks when windows are made on one thread while another handles its messages,
        /// as the add-on's hosted controls do. Set before Windows Forms starts.
        /// </summary>
        static Application()
        {
            if (Environment.GetEnvironmentVariable("MONO_WINFORMS_XIM_STYLE") == null)
            {
                Environment.SetEnvironmentVariable("MONO_WINFORMS_XIM_STYLE", "disabled");
            }
        }

        /// <summary>The single application the stand-in holds (what GetApplication returns).</summary>
        public static Application Current
        {
            get { return _current ?? (_current = new Application()); }
        }

        /// <summary>Starts over with a fresh application (for tests).</summary>
        public static Application Reset()
        {
            _current = new Application();
            return _current;
        }

        public Application()
        {
            Forms = new Forms(this);
            Menus = new Menus(this, null);
            StatusBar = new StatusBar(this);
            Company = new ClientCompany();
            Desktop = new Desktop();
            Cockpits = new Cockpits(this);
            Language = BoLanguages.ln_English;
        }

        // ---- what the stand-in shows; recorded for tests ----
        public List<string> StatusBarTexts { get; } = new List<string>();
        public List<string> MessageBoxTexts { get; } = new List<string>();
        public List<string> OpenedForms { get; } = new List<string>();
        public List<string> ClosedForms { get; } = new List<string>();
        public List<string> Output { get; } = new List<string>();

        /// <summary>Answers for the next message boxes (button numbers, 1-based); an empty queue answers 1.</summary>
        public Queue<int> MessageBoxAnswers { get; } = new Queue<int>();

        /// <summary>Writes one visible effect on stdout and records it.</summary>
        public void Show(string kind, string text)
        {
            string line = "[" + kind + "] " + text;
            Output.Add(line);
            Console.WriteLine(line);
        }

        // ---- properties ----
        public int AppId { get; set; } = 1;
        public Forms Forms { get; }
        public Menus Menus { get; }
        public StatusBar StatusBar { get; }
        public ClientCompany Company { get; }
        public Desktop Desktop { get; }
        public Cockpits Cockpits { get; }
        public BoLanguages Language { get; set; }
        public bool MetadataAutoRefresh { get; set; } = true;
        /// <summary>
        /// This is fixed at false here, whereas the UI API reports true when the client runs in a
        /// hosted environment.
        /// </summary>
        public bool IsHostedEnvironment { get { return false; } }
        public int FontHeight { get; set; } = 11;
        public string StartupPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
        /// <summary>The kind of client: the desktop client, or browser access when a test sets it.</summary>
        public BoClientType ClientType { get; set; } = BoClientType.ct_Desktop;
        public EventFilters CurrentFilters { get; private set; }

        // ---- events ----
        public event _IApplicationEvents_AppEventEventHandler AppEvent;
        public event _IApplicationEvents_MenuEventEventHandler MenuEvent;
        public event _IApplicationEvents_ItemEventEventHandler ItemEvent;
        public event _IApplicationEvents_FormDataEventEventHandler FormDataEvent;
        public event _IApplicationEvents_RightClickEventEventHandler RightClickEvent;
        public event _IApplicationEvents_PrintEventEventHandler PrintEvent;
        public event _IApplicationEvents_ReportDataEventEventHandler ReportDataEvent;
        public event _IApplicationEvents_ProgressBarEventEventHandler ProgressBarEvent;
        public event _IApplicationEvents_StatusBarEventEventHandler StatusBarEvent;
        public event _IApplicationEvents_WidgetEventEventHandler WidgetEvent;

        // ---- methods ----
        public int MessageBox(string Text, int DefaultBtn = 1, string Btn1Caption = "Ok", string Btn2Caption = "", string Btn3Caption = "")
        {
            MessageBoxTexts.Add(Text);
            int answer = MessageBoxAnswers.Count > 0 ? MessageBoxAnswers.Dequeue() : 1;
            string buttons = Btn1Caption;
            if (!string.IsNullOrEmpty(Btn2Caption)) buttons += "/" + Btn2Caption;
            if (!string.IsNullOrEmpty(Btn3Caption)) buttons += "/" + Btn3Caption;
            Show("message", Text + " [" + buttons + "] -> " + answer);
            return answer;
        }

        /// <summary>
        /// Seconds is passed on, but SetText ignores it, so no message here expires the way the
        /// client's status bar message does.
        /// </summary>
        public void SetStatusBarMessage(string Text, BoMessageTime Seconds = BoMessageTime.bmt_Medium, bool IsError = true)
        {
            StatusBar.SetText(Text, Seconds, IsError ? BoStatusBarMessageType.smt_Error : BoStatusBarMessageType.smt_Warning);
        }

        /// <summary>
        /// Only these five creatable types are built here; any other type throws
        /// ArgumentOutOfRangeException, unlike the UI API, which creates the other object types
        /// too.
        /// </summary>
        public object CreateObject(BoCreatableObjectType Object)
        {
            switch (Object)
            {
                case BoCreatableObjectType.cot_FormCreationParams: return new FormCreationParams();
                case BoCreatableObjectType.cot_MenuCreationParams: return new MenuCreationParams();
                case BoCreatableObjectType.cot_ChooseFromListCreationParams: return new ChooseFromListCreationParams();
                case BoCreatableObjectType.cot_WidgetRegParams: return new WidgetRegParams();
                case BoCreatableObjectType.cot_Conditions: return new Conditions();
            }

            throw new ArgumentOutOfRangeException("Object");
        }

        public void SetFilter(EventFilters oFilters = null) { CurrentFilters = oFilters; }

        public EventFilters GetFilter() { return CurrentFilters ?? new EventFilters(); }

        /// <summary>Applies the add-on's batch XML (forms, items, data sources, valid values).</summary>
        public void LoadBatchActions(ref string XmlStr)
        {
            _lastBatchResults = BatchXml.Apply(this, XmlStr);
        }

        public string GetLastBatchResults() { return _lastBatchResults; }

        /// <summary>Chooses a menu as the user would: menu event before, the action, menu event after.</summary>
        public void ActivateMenuItem(string MenuUID)
        {
            if (!Menus.Exists(MenuUID))
            {
                throw Error.Com("Menu " + MenuUID + " not found");
            }

            Menus.Item(MenuUID).Activate();
        }

        public Form OpenForm(BoFormObjectEnum Object, string ObjectType, string ObjectKey)
        {
            // Unlike the client, which opens its own form for the object and shows the record with
            // that key, this stub makes an empty form whose type is the object's number (or
            // ObjectType for a user-defined object) and only stores ObjectKey on it.
            string type = Object == BoFormObjectEnum.fo_UserDefinedObject ? ObjectType : ((int)Object).ToString();
            var fcp = new FormCreationParams { FormType = type };
            Form form = Forms.AddEx(fcp);
            form.ObjectKey = ObjectKey;
            // The client shows the object's window.
            form.Visible = true;
            return form;
        }

        /// <summary>
        /// The body is empty, so no pending windows message is removed, unlike the UI API.
        /// </summary>
        public void RemoveWindowsMessage(BoWindowsMessageType Message, bool RemoveAllMessages) { }

        /// <summary>
        /// No keystrokes reach any form here; the keys are only printed and recorded, unlike the UI
        /// API, which sends them to the client.
        /// </summary>
        public void SendKeys(string Keys) { Show("keys", Keys); }

        public void ActivateToolbar(string MenuUID = "") { }

        public ResourceData ResourceData { get; } = new ResourceData();

        // ---- raising events (used by the replay and by tests) ----
        internal bool Passes(BoEventTypes type, string formType)
        {
            return CurrentFilters == null || CurrentFilters.Passes(type, formType);
        }

        public void RaiseAppEvent(BoAppEventTypes type)
        {
            Show("app", type.ToString());
            AppEvent?.Invoke(type);
        }

        /// <summary>Raises the menu event; returns BubbleEvent.</summary>
        public bool RaiseMenuEvent(string menuUid, bool beforeAction)
        {
            bool bubble = true;
            var handler = MenuEvent;
            if (handler == null) return true;
            foreach (_IApplicationEvents_MenuEventEventHandler d in handler.GetInvocationList())
            {
                var info = new MenuEvent { MenuUID = menuUid, BeforeAction = beforeAction };
                d(ref info, out bool b);
                bubble &= b;
            }

            return bubble;
        }

        /// <summary>Raises an item event for a form (if the event filter lets it through); returns BubbleEvent.</summary>
        public bool RaiseItemEvent(Form form, BoEventTypes type, bool beforeAction, string itemUid = "", string colUid = "", int row = -1, bool itemChanged = false)
        {
            var info = new ItemEvent
            {
                FormUID = form.UniqueID, FormTypeEx = form.TypeEx, FormTypeCount = form.TypeCount, FormMode = (int)form.Mode,
                EventType = type, BeforeAction = beforeAction, ItemUID = itemUid ?? "", ColUID = colUid ?? "", Row = row,
                ItemChanged = itemChanged,
            };
            return RaiseItemEvent(info);
        }

        public bool RaiseItemEvent(ItemEvent info)
        {
            if (info.BeforeAction) info.ActionSuccess = false;
            var handler = ItemEvent;
            if (handler == null || !Passes(info.EventType, info.FormTypeEx)) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_ItemEventEventHandler d in handler.GetInvocationList())
            {
                var pVal = info;
                d(info.FormUID, ref pVal, out bool b);
                bubble &= b;
            }

            return bubble;
        }

        public bool RaiseFormDataEvent(BusinessObjectInfo info)
        {
            if (info.BeforeAction) info.ActionSuccess = false;
            var handler = FormDataEvent;
            if (handler == null || !Passes(info.EventType, info.FormTypeEx)) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_FormDataEventEventHandler d in handler.GetInvocationList())
            {
                var pVal = info;
                d(ref pVal, out bool b);
                bubble &= b;
            }

            return bubble;
        }

        public bool RaiseRightClickEvent(ContextMenuInfo info)
        {
            if (info.BeforeAction) info.ActionSuccess = false;
            var handler = RightClickEvent;
            if (handler == null) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_RightClickEventEventHandler d in handler.GetInvocationList())
            {
                var pVal = info;
                d(ref pVal, out bool b);
                bubble &= b;
            }

            return bubble;
        }

        public bool RaisePrintEvent(PrintEventInfo info)
        {
            if (info.BeforeAction) info.ActionSuccess = false;
            var handler = PrintEvent;
            if (handler == null) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_PrintEventEventHandler d in handler.GetInvocationList())
            {
                var pVal = info;
                d(ref pVal, out bool b);
                bubble &= b;
            }

            return bubble;
        }

        public bool RaiseReportDataEvent(ReportDataInfo info)
        {
            if (info.BeforeAction) info.ActionSuccess = false;
            var handler = ReportDataEvent;
            if (handler == null) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_ReportDataEventEventHandler d in handler.GetInvocationList())
            {
                var pVal = info;
                d(ref pVal, out bool b);
                bubble &= b;
            }

            return bubble;
        }

        public bool RaiseProgressBarEvent(ProgressBarEvent info)
        {
            var handler = ProgressBarEvent;
            if (handler == null) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_ProgressBarEventEventHandler d in handler.GetInvocationList())
            {
                var pVal = info;
                d(ref pVal, out bool b);
                bubble &= b;
            }

            return bubble;
        }

        public void RaiseStatusBarEvent(string text, BoStatusBarMessageType type)
        {
            StatusBarEvent?.Invoke(text, type);
        }

        public bool RaiseWidgetEvent(WidgetData info)
        {
            var handler = WidgetEvent;
            if (handler == null) return true;
            bool bubble = true;
            foreach (_IApplicationEvents_WidgetEventEventHandler d in handler.GetInvocationList())
            {
                var pVal = info;
                d(ref pVal, out bool b);
                bubble &= b;
            }

            return bubble;
        }
    }

    public class StatusBar
    {
        private readonly Application _app;

        internal StatusBar(Application app) { _app = app; }

        /// <summary>
        /// Seconds is ignored, so the text never clears; it is only recorded, printed and passed to
        /// StatusBarEvent, whereas the client shows it in its status bar for the chosen time.
        /// </summary>
        public void SetText(string Text, BoMessageTime Seconds = BoMessageTime.bmt_Short, BoStatusBarMessageType Type = BoStatusBarMessageType.smt_Error)
        {
            _app.StatusBarTexts.Add(Text);
            _app.Show("status " + Type.ToString().Replace("smt_", ""), Text);
            _app.RaiseStatusBarEvent(Text, Type);
        }

        /// <summary>
        /// Stoppable is ignored and nothing is displayed beyond one printed line; the returned bar
        /// only holds Text, Maximum and Value, and setting Value shows no progress, unlike the
        /// client's progress bar.
        /// </summary>
        public ProgressBar CreateProgressBar(string Text, int Maximum, bool Stoppable)
        {
            _app.Show("progress", Text);
            return new ProgressBar { Text = Text, Maximum = Maximum };
        }
    }

    public class ProgressBar
    {
        public string Text { get; set; }
        public int Maximum { get; set; }
        public int Value { get; set; }
        /// <summary>
        /// The body is empty, so the bar is not taken down as it is in the client.
        /// </summary>
        public void Stop() { }
    }

    /// <summary>The company the client is logged on to (the UI API's view of it; named apart from the DI API's Company).</summary>
    public class ClientCompany
    {
        public string Name { get; set; } = "Stand-in company";
        public string DatabaseName { get; set; } = "STANDIN";
        public string UserName { get; set; } = "manager";
        /// <summary>The database server: the SQL Server stand-in (stubs/SqlServer) that SBO_STANDIN_SQLSERVER names, when one runs.</summary>
        public string ServerName { get; set; } = Environment.GetEnvironmentVariable("SBO_STANDIN_SQLSERVER") ?? "127.0.0.1";
        public string InstallationId { get; set; } = "";
        public string SystemId { get; set; } = "";
        public string CurrentPeriod { get; set; } = DateTime.Today.Year.ToString();
        public string Localization { get; set; } = "";
        public string ServerDate { get { return DateTime.Today.ToString("yyyyMMdd"); } }
        public string ServerTime { get { return DateTime.Now.ToString("HH:mm"); } }

        /// <summary>The stand-in has no DI company of its own to hand over.</summary>
        public object GetDICompany() { return null; }

        /// <summary>Returns a context that the DI stand-in accepts for SetSboLoginContext.</summary>
        public string GetConnectionContext(string bstrCookie) { return "STANDIN;" + bstrCookie + ";" + DatabaseName + ";" + UserName; }
    }

    public class Desktop
    {
        public int Width { get; set; } = 1600;
        public int Height { get; set; } = 900;
        public int Left { get; set; }
        public int Top { get; set; }
        public string Title { get; set; } = "";
    }

    /// <summary>A widget's width in cockpit columns (of four); the fraction names are the add-on's spellings.</summary>
    public enum CockpitColumns { cc_One = 1, cc_Two = 2, cc_Three = 3, cc_Four = 4, OneThird = 1, Half = 2, ThreeQuarter = 3, Full = 4 }

    /// <summary>A widget's height in cockpit rows (of six).</summary>
    public enum CockpitRows { cr_One = 1, cr_Two = 2, cr_Three = 3, cr_Four = 4, cr_Five = 5, cr_Six = 6, One = 1, Two = 2, Three = 3, Half = 3, Four = 4, Six = 6 }

    public class Widget
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public string WidgetUID { get; internal set; }
        public string WidgetType { get; internal set; }
        public Form Form { get; internal set; }
        public string GetValue(string Key) { return _values.TryGetValue(Key, out string v) ? v : ""; }
        public void SetValue(string Key, string Value) { _values[Key] = Value; }
        public void RemoveKey(string Key) { _values.Remove(Key); }
        public void Minimize() { }
        public void Restore() { }
        public void Close() { }
    }

    /// <summary>
    /// The cockpit: the widget types the add-on registered and the widgets the user put on it (AddWidget and
    /// Save are the user's actions, raising the widget events).
    /// </summary>
    public class Cockpits
    {
        private readonly Application _app;
        private readonly List<WidgetRegParams> _registered = new List<WidgetRegParams>();
        private readonly Dictionary<string, Widget> _widgets = new Dictionary<string, Widget>();

        internal Cockpits(Application app) { _app = app; }

        public Widget GetWidget(string uid)
        {
            if (uid != null && _widgets.TryGetValue(uid, out Widget widget)) return widget;
            throw Error.Com("Widget not found [" + uid + "]");
        }

        public void RegisterWidget(WidgetRegParams widgetRegParams) { _registered.Add(widgetRegParams); }

        /// <summary>
        /// The user adds a widget of a registered type to the cockpit: the widget created event, in which the add-on
        /// hands back the widget's form; the client puts its About and Settings items on it.
        /// </summary>
        public Widget AddWidget(string widgetType)
        {
            WidgetRegParams registered = _registered.LastOrDefault(r => r.WidgetType == widgetType);
            if (registered == null) throw Error.Com("Widget type not registered [" + widgetType + "]");
            var widget = new Widget { WidgetUID = "W_" + (_widgets.Count + 1), WidgetType = widgetType };
            _widgets[widget.WidgetUID] = widget;
            var info = new WidgetData
            {
                WidgetUID = widget.WidgetUID, WidgetType = widgetType, EventType = BoWidgetEventTypes.wet_Created,
                Right = registered.Width * 250, Bottom = registered.Height * 100,
            };
            _app.Show("widget", widget.WidgetUID + " (" + widgetType + ") added");
            _app.RaiseWidgetEvent(info);
            widget.Form = info.Form;
            if (widget.Form != null)
            {
                widget.Form.Items.Add("PWC_SYS_ABOUT_ITM", BoFormItemTypes.it_BUTTON);
                widget.Form.Items.Add("PWC_SYS_SETTINGS_ITM", BoFormItemTypes.it_BUTTON);
            }

            return widget;
        }

        /// <summary>The user saves the cockpit: the content saved event for each widget, with its form.</summary>
        public void Save()
        {
            foreach (Widget widget in _widgets.Values.ToList())
            {
                _app.RaiseWidgetEvent(new WidgetData { WidgetUID = widget.WidgetUID, WidgetType = widget.WidgetType, EventType = BoWidgetEventTypes.wet_ContentSaved, Form = widget.Form });
            }
        }
    }

    public class WidgetRegParams
    {
        public string UniqueID { get; set; }
        public string WidgetName { get; set; }
        public string WidgetType { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public string ImagePath { get; set; }
        public string CategoryUID { get; set; }
    }

    /// <summary>Titles of the client's own forms and items; the stand-in knows only what the add-on made.</summary>
    public class ResourceData
    {
        public FormInfo GetFormInfo(string FormType)
        {
            Form form = null;
            foreach (Form f in Application.Current.Forms) if (f.TypeEx == FormType) { form = f; break; }
            return new FormInfo { Type = FormType, Title = form?.Title ?? "", Form = form };
        }
    }

    public class FormInfo
    {
        internal Form Form;
        public string Type { get; internal set; }
        public string Title { get; internal set; }

        public ItemInfo GetItemInfo(string ItemUID, string ColUID = "")
        {
            Item item = Form?.Items.Find(ItemUID);
            string desc = item?.Description ?? "";
            if (item != null && !string.IsNullOrEmpty(ColUID) && item.Specific is Matrix m)
            {
                desc = m.Columns.Item(ColUID).TitleObject.Caption;
            }

            string alias = "";
            if (item?.Specific is ItemSpecific s && s.DataBind.DataBound) alias = s.DataBind.Alias;
            return new ItemInfo { ItemUID = ItemUID, ColUID = ColUID ?? "", Description = desc, Alias = alias };
        }
    }

    public class ItemInfo
    {
        public string ItemUID { get; internal set; }
        public string ColUID { get; internal set; }
        public string Description { get; internal set; }
        public string Alias { get; internal set; }
    }

    /// <summary>Event filter: which events the add-on wants, for which form types.</summary>
    public class EventFilters : System.Collections.IEnumerable
    {
        private readonly List<EventFilter> _filters = new List<EventFilter>();

        public int Count { get { return _filters.Count; } }

        public EventFilter Item(object Index) { return Index is int i ? _filters[i] : _filters.Find(f => f.EventType.ToString() == Index.ToString()); }

        public EventFilter Add(BoEventTypes EventType)
        {
            var filter = new EventFilter { EventType = EventType };
            _filters.Add(filter);
            return filter;
        }

        public void Reset() { _filters.Clear(); }

        public void Remove(BoEventTypes EventType) { _filters.RemoveAll(f => f.EventType == EventType); }

        public void LoadFromXML(string XmlStr)
        {
            _filters.Clear();
            var doc = new XmlDocument();
            doc.LoadXml(XmlStr);
            foreach (XmlElement ev in doc.GetElementsByTagName("event"))
            {
                var filter = Add((BoEventTypes)int.Parse(ev.GetAttribute("type")));
                foreach (XmlElement f in ev.GetElementsByTagName("form"))
                {
                    filter.AddEx(f.GetAttribute("form_id"));
                }
            }
        }

        public string GetAsXML()
        {
            var sb = new System.Text.StringBuilder("<filter><events>");
            foreach (var f in _filters)
            {
                sb.Append("<event type=\"" + (int)f.EventType + "\"><forms>");
                foreach (var t in f.FormTypes) sb.Append("<form form_id=\"" + t + "\"/>");
                sb.Append("</forms></event>");
            }

            return sb.Append("</events></filter>").ToString();
        }

        internal bool Passes(BoEventTypes type, string formType)
        {
            foreach (var f in _filters)
            {
                if (f.EventType == BoEventTypes.et_ALL_EVENTS || f.EventType == type)
                {
                    if (f.FormTypes.Count == 0 || f.FormTypes.Contains("ALL_FORMS") || f.FormTypes.Contains(formType)) return true;
                }
            }

            return false;
        }

        public System.Collections.IEnumerator GetEnumerator() { return _filters.GetEnumerator(); }
    }

    public class FilterFormType
    {
        public string StringValue { get; internal set; }
        public int Value { get { int.TryParse(StringValue, out int v); return v; } }
    }

    public class EventFilter
    {
        internal List<string> FormTypes { get; } = new List<string>();
        public BoEventTypes EventType { get; set; }
        public int Count { get { return FormTypes.Count; } }
        public FilterFormType Item(int Index) { return new FilterFormType { StringValue = FormTypes[Index] }; }
        public void Add(int FormType) { FormTypes.Add(FormType.ToString()); }
        public void AddEx(string FormType) { FormTypes.Add(FormType); }
        public void Remove(int FormType) { FormTypes.Remove(FormType.ToString()); }
        public void RemoveEx(string FormType) { FormTypes.Remove(FormType); }
    }
}
