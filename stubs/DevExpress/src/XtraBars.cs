// Plain stand-in for DevExpress.XtraBars (DevExpress bars, popup menus and ribbon), built on
// Windows Forms tool strips: a bar of a BarManager whose Form is set shows its item links in a
// ToolStrip docked at the top of that form; a PopupMenu shows as a ContextMenuStrip. Clicking an
// item raises its ItemClick. Appearance settings are kept as plain state.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility
    {
        Always = 0,
        Never = 1,
        OnlyInCustomizing = 2,
        OnlyInRuntime = 3
    }

    public enum BarItemPaintStyle
    {
        Standard = 0,
        Caption = 1,
        CaptionInMenu = 2,
        CaptionGlyph = 3
    }

    public enum BarItemLinkAlignment
    {
        Default = 0,
        Left = 1,
        Right = 2
    }

    public enum BarDockStyle
    {
        None = 0,
        Left = 1,
        Top = 2,
        Right = 3,
        Bottom = 4,
        Standalone = 5
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarItem : Component
    {
        private readonly List<ToolStripItem> _shown = new List<ToolStripItem>();
        private string _caption;
        private bool _enabled = true;
        private BarItemVisibility _visibility;
        private Image _glyph;
        private int _width;
        private BarItemLinkAlignment _alignment;

        public BarItem()
        {
        }

        public BarItem(BarManager manager, string caption)
        {
            Manager = manager;
            _caption = caption;
        }

        public event ItemClickEventHandler ItemClick;

        public BarManager Manager { get; set; }
        public string Name { get; set; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }

        public int Width
        {
            get { return _width; }
            set { _width = value; Sync(); }
        }

        public BarItemLinkAlignment Alignment
        {
            get { return _alignment; }
            set { _alignment = value; Sync(); }
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; Sync(); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; Sync(); }
        }

        public BarItemVisibility Visibility
        {
            get { return _visibility; }
            set { _visibility = value; Sync(); }
        }

        public Image Glyph
        {
            get { return _glyph; }
            set { _glyph = value; Sync(); }
        }

        public void PerformClick()
        {
            var handler = ItemClick;
            if (Enabled && handler != null) handler(this, new ItemClickEventArgs(this));
        }

        /// <summary>A new tool strip item that shows this bar item.</summary>
        internal ToolStripItem CreateToolStripItem()
        {
            var shown = CreateShownItem();
            _shown.Add(shown);
            Sync();
            return shown;
        }

        internal void RemoveShown()
        {
            foreach (var shown in _shown)
            {
                if (shown.Owner != null) shown.Owner.Items.Remove(shown);
            }
            _shown.Clear();
        }

        protected virtual ToolStripItem CreateShownItem()
        {
            var button = new ToolStripButton();
            button.Click += (sender, e) => PerformClick();
            return button;
        }

        protected void Sync()
        {
            foreach (var shown in _shown)
            {
                shown.Text = _caption;
                shown.Image = _glyph;
                shown.Enabled = _enabled;
                // Only Never hides the item here, so OnlyInCustomizing items stay visible at run
                // time, unlike DevExpress, which shows them only while the bars are being
                // customized.
                shown.Visible = _visibility != BarItemVisibility.Never;
                shown.Alignment = Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
                if (Width > 0 && shown is ToolStripControlHost) shown.Width = Width;
                SyncShown(shown);
            }
        }

        protected virtual void SyncShown(ToolStripItem shown)
        {
        }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonItem()
        {
        }

        public BarButtonItem(BarManager manager, string caption)
            : base(manager, caption)
        {
        }
    }

    public class BarItemAppearances
    {
        public BarItemAppearances()
        {
            Normal = new AppearanceObject();
            Hovered = new AppearanceObject();
            Pressed = new AppearanceObject();
        }

        public AppearanceObject Normal { get; private set; }
        public AppearanceObject Hovered { get; private set; }
        public AppearanceObject Pressed { get; private set; }
    }

    /// <summary>
    /// A click does not flip Checked in this stub, unlike DevExpress, where clicking a check item
    /// toggles it; the ItemAppearance settings are stored but not drawn.
    /// </summary>
    public class BarCheckItem : BarItem
    {
        private bool _checked;

        public BarCheckItem()
        {
            ItemAppearance = new BarItemAppearances();
        }

        public BarItemAppearances ItemAppearance { get; private set; }

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; Sync(); }
        }

        protected override void SyncShown(ToolStripItem shown)
        {
            var button = shown as ToolStripButton;
            if (button != null) button.Checked = _checked;
        }
    }

    public class BarStaticItem : BarItem
    {
        public StringAlignment TextAlignment { get; set; }

        protected override ToolStripItem CreateShownItem()
        {
            return new ToolStripLabel();
        }
    }

    /// <summary>An editor in a bar: a text editor made by the Edit repository item.</summary>
    public class BarEditItem : BarItem
    {
        public RepositoryItem Edit { get; set; }

        protected override ToolStripItem CreateShownItem()
        {
            var edit = Edit as RepositoryItemTextEdit;
            // An Edit that is not a text editor item still gives a plain text box here, unlike
            // DevExpress, which builds the editor of that repository item's type.
            return edit == null ? new ToolStripTextBox() : (ToolStripItem)new ToolStripControlHost(edit.CreateEditor());
        }

        protected override void SyncShown(ToolStripItem shown)
        {
            shown.Text = string.Empty;
        }
    }

    public class BarSubItem : BarItem
    {
        private readonly List<BarItem> _items = new List<BarItem>();
        private readonly List<ToolStripDropDownButton> _dropDowns = new List<ToolStripDropDownButton>();

        public void AddItem(BarItem item)
        {
            _items.Add(item);
            foreach (var dropDown in _dropDowns) dropDown.DropDownItems.Add(item.CreateToolStripItem());
        }

        protected override ToolStripItem CreateShownItem()
        {
            var button = new ToolStripDropDownButton();
            foreach (var item in _items) button.DropDownItems.Add(item.CreateToolStripItem());
            _dropDowns.Add(button);
            return button;
        }
    }

    public class BarItems : List<BarItem>
    {
        private readonly BarManager _manager;

        internal BarItems(BarManager manager)
        {
            _manager = manager;
        }

        /// <summary>Removes the item and its links from every bar of the manager.</summary>
        public new bool Remove(BarItem item)
        {
            foreach (var bar in _manager.Bars) bar.ItemLinks.RemoveAll(link => link.Item == item);
            item.RemoveShown();
            return base.Remove(item);
        }
    }

    public class BarItemLink
    {
        public BarItemLink(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public class BarItemLinkCollection : List<BarItemLink>
    {
        internal event Action<BarItem> ItemAdded;

        public BarItemLink Add(BarItem item)
        {
            var link = new BarItemLink(item);
            Add(link);
            var handler = ItemAdded;
            if (handler != null) handler(item);
            return link;
        }
    }

    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public class LinksInfo : List<LinkPersistInfo>
    {
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DrawBorder { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        private ToolStrip _strip;

        public Bar()
        {
            OptionsBar = new BarOptions();
            ItemLinks = new BarItemLinkCollection();
            ItemLinks.ItemAdded += Show;
        }

        public BarManager Manager { get; internal set; }
        public string BarName { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public BarOptions OptionsBar { get; private set; }
        public string Text { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }

        /// <summary>
        /// Links show only if the manager's Form is already set when they are added, and always on
        /// one tool strip at the top: DockStyle, DockRow and DockCol are ignored, unlike
        /// DevExpress, which docks each bar to the edge and row they name.
        /// </summary>
        private void Show(BarItem item)
        {
            var form = Manager == null ? null : Manager.Form;
            if (form == null) return;
            if (_strip == null)
            {
                _strip = new ToolStrip { Dock = System.Windows.Forms.DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
                form.Controls.Add(_strip);
            }
            _strip.Items.Add(item.CreateToolStripItem());
        }
    }

    public class Bars : List<Bar>
    {
        private readonly BarManager _manager;

        internal Bars(BarManager manager)
        {
            _manager = manager;
        }

        public new void AddRange(IEnumerable<Bar> bars)
        {
            foreach (var bar in bars)
            {
                bar.Manager = _manager;
                Add(bar);
            }
        }
    }

    /// <summary>One of the four edges a bar manager docks bars to; an empty control here.</summary>
    public class BarDockControl : Control
    {
    }

    public class BarDockControls : List<BarDockControl>
    {
    }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager()
        {
            Items = new BarItems(this);
            Bars = new Bars(this);
            DockControls = new BarDockControls();
        }

        public BarManager(IContainer container)
            : this()
        {
            if (container != null) container.Add(this);
        }

        public BarItems Items { get; private set; }
        public Bars Bars { get; private set; }
        public BarDockControls DockControls { get; private set; }
        public Control Form { get; set; }
        /// <summary>
        /// Setting MainMenu changes nothing here, whereas in DevExpress it makes that bar the
        /// form's main menu.
        /// </summary>
        public Bar MainMenu { get; set; }
        public int MaxItemId { get; set; }
        public bool AllowCustomization { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class PopupMenu : Component
    {
        public PopupMenu()
        {
            LinksPersistInfo = new LinksInfo();
        }

        public BarManager Manager { get; set; }
        public LinksInfo LinksPersistInfo { get; private set; }

        /// <summary>Shows the menu's items at a screen point.</summary>
        public void ShowPopup(Point screenPoint)
        {
            var menu = new ContextMenuStrip();
            foreach (var item in LinksPersistInfo.Select(link => link.Item).Where(i => i.Visibility != BarItemVisibility.Never))
            {
                var clicked = item;
                menu.Items.Add(new ToolStripMenuItem(item.Caption, item.Glyph, (sender, e) => clicked.PerformClick()) { Enabled = item.Enabled });
            }
            menu.Closed += (sender, e) => menu.BeginInvoke(new MethodInvoker(menu.Dispose));
            menu.Show(screenPoint);
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonControl : Control, ISupportInitialize
    {
        public RibbonControl()
        {
            QuickToolbarItemLinks = new BarItemLinkCollection();
            Dock = DockStyle.Top;
        }

        public DefaultBoolean ShowApplicationButton { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; }
        /// <summary>
        /// Links added here are never shown and the ribbon draws nothing, unlike DevExpress, which
        /// shows these links in its quick access toolbar.
        /// </summary>
        public BarItemLinkCollection QuickToolbarItemLinks { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
