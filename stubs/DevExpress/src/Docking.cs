// Plain stand-in for DevExpress.XtraBars.Docking and Docking2010 (DevExpress document manager
// with its widget view), built on Windows Forms: each document of a WidgetView is a GroupBox in
// the manager's container control, placed on the view's table of columns and rows, holding its
// header buttons and the control that QueryControl supplies. The layout saves to and restores
// from plain XML.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010.Views;

namespace DevExpress.XtraBars.Docking
{
    public class CustomHeaderButton
    {
        private bool _checked;

        public CustomHeaderButton()
        {
            Appearance = new AppearanceObject();
        }

        public event EventHandler CheckedChanged;

        public DevExpress.XtraBars.Docking2010.ButtonStyle Style { get; set; }
        public string Caption { get; set; }
        public string ToolTip { get; set; }
        public Image Image { get; set; }
        public AppearanceObject Appearance { get; private set; }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value) return;
                _checked = value;
                var handler = CheckedChanged;
                if (handler != null) handler(this, EventArgs.Empty);
            }
        }
    }
}

namespace DevExpress.XtraBars.Docking2010
{
    public enum ButtonStyle
    {
        PushButton = 0,
        CheckButton = 1
    }

    public class ButtonEventArgs : EventArgs
    {
        public ButtonEventArgs(CustomHeaderButton button)
        {
            Button = button;
        }

        public CustomHeaderButton Button { get; private set; }
    }

    public delegate void ButtonEventHandler(object sender, ButtonEventArgs e);

    public class DocumentManager : Component, ISupportInitialize
    {
        private BaseView _view;

        public DocumentManager()
        {
            ViewCollection = new List<BaseView>();
        }

        public DocumentManager(IContainer container)
            : this()
        {
            if (container != null) container.Add(this);
        }

        public Control ContainerControl { get; set; }
        /// <summary>
        /// This value is only stored, and this stub shows nothing on the taskbar.
        /// </summary>
        public DefaultBoolean ShowThumbnailsInTaskBar { get; set; }
        public List<BaseView> ViewCollection { get; private set; }

        public BaseView View
        {
            get { return _view; }
            set
            {
                _view = value;
                if (value != null) value.Manager = this;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraBars.Docking2010.Views
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        public DevExpress.XtraBars.Docking2010.DocumentManager Manager { get; internal set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class BaseDocument
    {
        private string _caption;

        public string ControlName { get; set; }
        public Control Control { get; internal set; }

        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value;
                OnCaptionChanged();
            }
        }

        protected virtual void OnCaptionChanged()
        {
        }
    }

    public class BaseDocumentCollection : IEnumerable<BaseDocument>
    {
        private readonly List<BaseDocument> _documents = new List<BaseDocument>();
        private readonly Action<BaseDocument> _added;

        internal BaseDocumentCollection(Action<BaseDocument> added)
        {
            _added = added;
        }

        public int Count
        {
            get { return _documents.Count; }
        }

        public void Add(BaseDocument document)
        {
            _documents.Add(document);
            _added(document);
        }

        internal bool Remove(BaseDocument document)
        {
            return _documents.Remove(document);
        }

        public IEnumerator<BaseDocument> GetEnumerator()
        {
            return _documents.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class QueryControlEventArgs : EventArgs
    {
        public QueryControlEventArgs(BaseDocument document)
        {
            Document = document;
        }

        public BaseDocument Document { get; private set; }
        public Control Control { get; set; }
    }

    public delegate void QueryControlEventHandler(object sender, QueryControlEventArgs e);

    public class DocumentCancelEventArgs : CancelEventArgs
    {
        public DocumentCancelEventArgs(BaseDocument document)
        {
            Document = document;
        }

        public BaseDocument Document { get; private set; }
    }

    public delegate void DocumentCancelEventHandler(object sender, DocumentCancelEventArgs e);

    public enum BaseViewControllerCommand
    {
        Close = 0,
        CloseAll = 1,
        CloseAllButThis = 2,
        Float = 3
    }

    public class BaseViewControllerMenu
    {
        public BaseViewControllerMenu()
        {
            Commands = new List<BaseViewControllerCommand> { BaseViewControllerCommand.Close, BaseViewControllerCommand.CloseAll, BaseViewControllerCommand.CloseAllButThis, BaseViewControllerCommand.Float };
        }

        public List<BaseViewControllerCommand> Commands { get; private set; }

        public void Remove(BaseViewControllerCommand command)
        {
            Commands.Remove(command);
        }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(BaseViewControllerMenu menu)
        {
            Menu = menu;
        }

        public BaseViewControllerMenu Menu { get; private set; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
}

namespace DevExpress.XtraBars.Docking2010.Views.Widget
{
    public enum LayoutMode
    {
        FlowLayout = 0,
        TableLayout = 1,
        StackLayout = 2
    }

    public enum LengthUnitType
    {
        Pixel = 0,
        Star = 1,
        Auto = 2
    }

    public class TableDefinitions<T> : List<T>
    {
    }

    public class ColumnDefinition
    {
        public double Length { get; set; }
        public LengthUnitType UnitType { get; set; }
    }

    public class RowDefinition
    {
        public double Length { get; set; }
        public LengthUnitType UnitType { get; set; }
    }

    public class ColumnDefinitions : TableDefinitions<ColumnDefinition>
    {
        public void AddColumn(double length, LengthUnitType unitType)
        {
            Add(new ColumnDefinition { Length = length, UnitType = unitType });
        }
    }

    public class RowDefinitions : TableDefinitions<RowDefinition>
    {
        public void AddRow(double length, LengthUnitType unitType)
        {
            Add(new RowDefinition { Length = length, UnitType = unitType });
        }
    }

    public class StackGroupContainer
    {
        public object Element { get; set; }
        public Orientation Orientation { get; set; }
    }

    public class HeaderButtonCollection : List<CustomHeaderButton>
    {
        internal event Action<CustomHeaderButton> ButtonAdded;

        public new void Add(CustomHeaderButton button)
        {
            base.Add(button);
            var handler = ButtonAdded;
            if (handler != null) handler(button);
        }
    }

    public class Document : BaseDocument
    {
        private GroupBox _host;
        private FlowLayoutPanel _header;

        public Document()
        {
            ColumnSpan = 1;
            RowSpan = 1;
            CustomHeaderButtons = new HeaderButtonCollection();
            CustomHeaderButtons.ButtonAdded += ShowHeaderButton;
        }

        public event ButtonEventHandler CustomButtonClick;

        public int ColumnIndex { get; set; }
        public int RowIndex { get; set; }
        public int ColumnSpan { get; set; }
        public int RowSpan { get; set; }
        public HeaderButtonCollection CustomHeaderButtons { get; private set; }

        internal GroupBox Host
        {
            get { return _host; }
        }

        /// <summary>The box that shows this document: its caption, header buttons and control.</summary>
        internal GroupBox CreateHost(Control control)
        {
            _host = new GroupBox { Text = Caption };
            _header = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 26, FlowDirection = FlowDirection.RightToLeft };
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                _host.Controls.Add(control);
            }
            _host.Controls.Add(_header);
            foreach (var button in CustomHeaderButtons) ShowHeaderButton(button);
            return _host;
        }

        protected override void OnCaptionChanged()
        {
            if (_host != null) _host.Text = Caption;
        }

        private void ShowHeaderButton(CustomHeaderButton button)
        {
            if (_header == null) return;
            ButtonBase shown;
            if (button.Style == ButtonStyle.CheckButton)
            {
                var check = new CheckBox { Appearance = Appearance.Button, Checked = button.Checked, AutoSize = true };
                check.CheckedChanged += (sender, e) => button.Checked = check.Checked;
                shown = check;
            }
            else
            {
                shown = new Button { AutoSize = true };
            }
            shown.Text = button.Caption;
            shown.Image = button.Image;
            shown.ImageAlign = ContentAlignment.MiddleLeft;
            shown.TextImageRelation = TextImageRelation.ImageBeforeText;
            shown.Click += (sender, e) =>
            {
                var handler = CustomButtonClick;
                if (handler != null) handler(this, new ButtonEventArgs(button));
            };
            _header.Controls.Add(shown);
        }
    }

    public class WidgetView : BaseView
    {
        public WidgetView()
        {
            Documents = new BaseDocumentCollection(ShowDocument);
            Columns = new ColumnDefinitions();
            Rows = new RowDefinitions();
            RootContainer = new StackGroupContainer();
        }

        public WidgetView(IContainer container)
            : this()
        {
            if (container != null) container.Add(this);
        }

        public event QueryControlEventHandler QueryControl;
        public event DocumentCancelEventHandler DocumentClosing;
        /// <summary>
        /// This event is never raised in this stub, which shows no context menu. DevExpress raises
        /// it before showing a document's menu, so that commands can be taken out.
        /// </summary>
        public event PopupMenuShowingEventHandler PopupMenuShowing;

        public BaseDocumentCollection Documents { get; private set; }
        public ColumnDefinitions Columns { get; private set; }
        public RowDefinitions Rows { get; private set; }
        public StackGroupContainer RootContainer { get; private set; }
        /// <summary>
        /// This value is stored but never read. PlaceDocuments always uses the column and row
        /// table, whereas DevExpress arranges documents as a flow or a stack in those modes.
        /// </summary>
        public LayoutMode LayoutMode { get; set; }
        /// <summary>
        /// This value is only stored, and no loading indicator is ever shown.
        /// </summary>
        public DefaultBoolean UseLoadingIndicator { get; set; }

        private Control Container
        {
            get { return Manager == null ? null : Manager.ContainerControl; }
        }

        private void ShowDocument(BaseDocument baseDocument)
        {
            var args = new QueryControlEventArgs(baseDocument);
            var handler = QueryControl;
            if (handler != null) handler(this, args);
            baseDocument.Control = args.Control;
            var document = baseDocument as Document;
            var container = Container;
            if (document == null || container == null) return;
            var host = document.CreateHost(args.Control);
            var close = new Button { Text = "x", Width = 22, Height = 22 };
            close.Click += (sender, e) => CloseDocument(document);
            host.Controls[host.Controls.Count - 1].Controls.Add(close);
            container.Controls.Add(host);
            container.Resize -= ContainerResize;
            container.Resize += ContainerResize;
            PlaceDocuments();
        }

        /// <summary>Asks DocumentClosing, then takes the document off the view.</summary>
        private void CloseDocument(Document document)
        {
            var args = new DocumentCancelEventArgs(document);
            var handler = DocumentClosing;
            if (handler != null) handler(this, args);
            if (args.Cancel) return;
            Documents.Remove(document);
            if (document.Host != null && document.Host.Parent != null) document.Host.Parent.Controls.Remove(document.Host);
        }

        private void ContainerResize(object sender, EventArgs e)
        {
            PlaceDocuments();
        }

        /// <summary>
        /// Every column gets an equal share of the width and every row an equal share of the
        /// height, whatever Length and UnitType hold. DevExpress sizes pixel, star and auto lengths
        /// differently. For example, a 900-pixel-wide container with 3 columns gives 300 pixels to
        /// each column, so a document at ColumnIndex 1 with ColumnSpan 2 starts at 300 and is 600
        /// wide.
        /// </summary>
        private void PlaceDocuments()
        {
            var container = Container;
            if (container == null) return;
            var width = container.ClientSize.Width / (double)Math.Max(1, Columns.Count);
            var height = container.ClientSize.Height / (double)Math.Max(1, Rows.Count);
            foreach (var document in Documents.OfType<Document>().Where(d => d.Host != null))
            {
                document.Host.Bounds = new Rectangle((int)(document.ColumnIndex * width), (int)(document.RowIndex * height),
                    (int)(document.ColumnSpan * width), (int)(document.RowSpan * height));
            }
        }

        /// <summary>
        /// This writes the stub's own XML, not the DevExpress layout format. It leaves out column
        /// and row lengths, so RestoreLayoutFromStream brings each column and row back as one star.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            new XElement("WidgetViewLayout",
                new XAttribute("Columns", Columns.Count), new XAttribute("Rows", Rows.Count),
                Documents.OfType<Document>().Select(d => new XElement("Document",
                    new XAttribute("ControlName", d.ControlName ?? string.Empty),
                    new XAttribute("ColumnIndex", d.ColumnIndex), new XAttribute("RowIndex", d.RowIndex),
                    new XAttribute("ColumnSpan", d.ColumnSpan), new XAttribute("RowSpan", d.RowSpan)))).Save(stream);
        }

        /// <summary>
        /// Restores the table size and the place of each document found by its ControlName. A layout
        /// in the real suite's own binary format is not read: the documents keep their places.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            XElement root;
            try
            {
                root = XElement.Load(stream);
            }
            catch (System.Xml.XmlException)
            {
                return;
            }
            Columns.Clear();
            Rows.Clear();
            for (var i = 0; i < ((int?)root.Attribute("Columns") ?? 0); i++) Columns.AddColumn(1, LengthUnitType.Star);
            for (var i = 0; i < ((int?)root.Attribute("Rows") ?? 0); i++) Rows.AddRow(1, LengthUnitType.Star);
            foreach (var saved in root.Elements("Document"))
            {
                var document = Documents.OfType<Document>().FirstOrDefault(d => d.ControlName == (string)saved.Attribute("ControlName"));
                if (document == null) continue;
                document.ColumnIndex = (int)saved.Attribute("ColumnIndex");
                document.RowIndex = (int)saved.Attribute("RowIndex");
                document.ColumnSpan = (int)saved.Attribute("ColumnSpan");
                document.RowSpan = (int)saved.Attribute("RowSpan");
            }
            PlaceDocuments();
        }
    }
}
