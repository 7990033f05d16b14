// Plain stand-in for DevExpress.XtraGrid (DevExpress grid control with grid, tile and explorer
// views), built on Windows Forms: a GridView shows its rows in a read-only DataGridView, a
// TileView or WinExplorerView shows one ListView item per row. Columns come from the data
// source's fields; caption, visibility, width, order, display format and CustomColumnDisplayText
// apply; grouping, summaries and appearance settings are kept as plain state. A view's layout
// saves to and restores from plain XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = int.MinValue + 1;

        private BaseView _mainView;
        private object _dataSource;

        public GridControl()
        {
            ViewCollection = new List<BaseView>();
            RepositoryItems = new List<RepositoryItem>();
        }

        public List<BaseView> ViewCollection { get; private set; }
        public List<RepositoryItem> RepositoryItems { get; private set; }

        public BaseView MainView
        {
            get { return _mainView; }
            set
            {
                _mainView = value;
                Controls.Clear();
                if (value == null) return;
                value.GridControl = this;
                var display = value.Display;
                display.Dock = DockStyle.Fill;
                display.DragEnter += (sender, e) => OnDragEnter(e);
                display.DragOver += (sender, e) => OnDragOver(e);
                display.DragDrop += (sender, e) => OnDragDrop(e);
                display.ContextMenuStrip = ContextMenuStrip;
                Controls.Add(display);
            }
        }

        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                var view = _mainView as ColumnView;
                if (view != null) view.SetData(value);
            }
        }

        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set
            {
                base.AllowDrop = value;
                if (_mainView != null) _mainView.Display.AllowDrop = value;
            }
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            if (_mainView != null) _mainView.Display.ContextMenuStrip = ContextMenuStrip;
        }

        public void BeginUpdate()
        {
            if (_mainView != null) _mainView.BeginUpdate();
        }

        public void EndUpdate()
        {
            if (_mainView != null) _mainView.EndUpdate();
        }

        /// <summary>
        /// Does nothing in this stub, whereas DevExpress suspends updates until the matching
        /// EndInit call.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum FixedStyle
    {
        None = 0,
        Left = 1,
        Right = 2
    }

    public class GridColumnSummaryItem
    {
        public SummaryItemType SummaryType { get; set; }
        public string DisplayFormat { get; set; }
    }

    public class GridColumn
    {
        private string _caption;
        /// <summary>
        /// A new column is visible here and Visible is kept apart from VisibleIndex; in DevExpress
        /// a new column has VisibleIndex -1 and is hidden, and Visible follows VisibleIndex.
        /// </summary>
        private bool _visible = true;
        private int _width = 75;
        private FixedStyle _fixed;

        public GridColumn()
        {
            DisplayFormat = new FormatInfo();
            AppearanceCell = new AppearanceObject();
            SummaryItem = new GridColumnSummaryItem();
            GroupIndex = -1;
        }

        internal ColumnView View { get; set; }

        public string FieldName { get; set; }
        public string Name { get; set; }
        public int VisibleIndex { get; set; }
        /// <summary>
        /// Only stored and saved in layouts: rows are never grouped here, while DevExpress groups
        /// rows by the columns with a non-negative GroupIndex.
        /// </summary>
        public int GroupIndex { get; set; }
        public Type ColumnType { get; internal set; }
        public FormatInfo DisplayFormat { get; private set; }
        public AppearanceObject AppearanceCell { get; private set; }
        /// <summary>
        /// Kept as settings only: no footer summary is computed here, unlike DevExpress.
        /// </summary>
        public GridColumnSummaryItem SummaryItem { get; private set; }
        /// <summary>
        /// Ignored when cells are shown here; DevExpress paints and edits the column's cells with
        /// this repository item.
        /// </summary>
        public RepositoryItem ColumnEdit { get; set; }

        public int AbsoluteIndex
        {
            get { return View == null ? -1 : View.Columns.IndexOf(this); }
        }

        public string Caption
        {
            get { return string.IsNullOrEmpty(_caption) ? FieldName : _caption; }
            set { _caption = value; Changed(); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; Changed(); }
        }

        public int Width
        {
            get { return _width; }
            set { _width = value; Changed(); }
        }

        public FixedStyle Fixed
        {
            get { return _fixed; }
            set { _fixed = value; Changed(); }
        }

        private void Changed()
        {
            if (View != null) View.RefreshData();
        }
    }

    public class GridColumnCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> _columns = new List<GridColumn>();
        private readonly ColumnView _view;

        internal GridColumnCollection(ColumnView view)
        {
            _view = view;
        }

        public int Count
        {
            get { return _columns.Count; }
        }

        public GridColumn this[int index]
        {
            get { return _columns[index]; }
        }

        /// <summary>The column bound to the field, or null.</summary>
        public GridColumn this[string fieldName]
        {
            get { return _columns.FirstOrDefault(c => c.FieldName == fieldName); }
        }

        public int IndexOf(GridColumn column)
        {
            return _columns.IndexOf(column);
        }

        public void Add(GridColumn column)
        {
            column.View = _view;
            if (column.ColumnType == null) column.ColumnType = _view.FieldType(column.FieldName);
            _columns.Add(column);
            _view.RefreshData();
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (var column in columns) Add(column);
        }

        public void Clear()
        {
            _columns.Clear();
            _view.RefreshData();
        }

        public IEnumerator<GridColumn> GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        private int _updating;

        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseMove;
        public event EventHandler DoubleClick;

        public GridControl GridControl { get; set; }
        public string Name { get; set; }

        /// <summary>The Windows Forms control that shows this view inside its grid control.</summary>
        internal abstract Control Display { get; }

        protected void HookDisplay(Control display)
        {
            display.MouseDown += (sender, e) => { var h = MouseDown; if (h != null) h(this, e); };
            display.MouseMove += (sender, e) => { var h = MouseMove; if (h != null) h(this, e); };
            display.DoubleClick += (sender, e) => { var h = DoubleClick; if (h != null) h(this, e); };
        }

        protected bool IsUpdating
        {
            get { return _updating > 0; }
        }

        public void BeginUpdate()
        {
            _updating++;
        }

        public void EndUpdate()
        {
            if (_updating > 0) _updating--;
            if (_updating == 0) RefreshData();
        }

        public abstract void RefreshData();

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, object value, string displayText)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Value = value;
            DisplayText = displayText;
        }

        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex { get; private set; }
        public object Value { get; private set; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public class ColumnViewOptionsBehavior
    {
        /// <summary>
        /// Defaults to false here and is never read, the views staying read-only; DevExpress
        /// defaults it to true.
        /// </summary>
        public bool Editable { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class ColumnViewOptionsSelection
    {
        /// <summary>
        /// Never read here: the views select one row at a time, whereas DevExpress allows several
        /// selected rows when this is true.
        /// </summary>
        public bool MultiSelect { get; set; }
        public bool AllowMarqueeSelection { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; }
    }

    /// <summary>A view over the grid control's rows: one object per row, the row handle being its index.</summary>
    public abstract class ColumnView : BaseView
    {
        private List<object> _rows = new List<object>();
        private PropertyDescriptorCollection _fields = PropertyDescriptorCollection.Empty;

        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
            OptionsBehavior = new ColumnViewOptionsBehavior();
            OptionsSelection = new ColumnViewOptionsSelection();
        }

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        public GridColumnCollection Columns { get; private set; }
        public ColumnViewOptionsBehavior OptionsBehavior { get; private set; }
        public ColumnViewOptionsSelection OptionsSelection { get; private set; }
        public abstract int FocusedRowHandle { get; set; }

        protected List<object> Rows
        {
            get { return _rows; }
        }

        internal void SetData(object dataSource)
        {
            var table = dataSource as DataTable;
            if (table != null)
            {
                _fields = ((ITypedList)table.DefaultView).GetItemProperties(null);
                // The row list is built once here: rows added to or removed from the source later
                // don't show until DataSource is set again, unlike DevExpress, which follows the
                // source's list change notifications.
                _rows = table.DefaultView.Cast<object>().ToList();
            }
            else if (dataSource is IEnumerable)
            {
                _rows = ((IEnumerable)dataSource).Cast<object>().ToList();
                var itemType = dataSource.GetType().GetInterfaces().Concat(new[] { dataSource.GetType() })
                    .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    .Select(t => t.GetGenericArguments()[0]).FirstOrDefault() ?? (_rows.Count > 0 ? _rows[0].GetType() : typeof(object));
                _fields = TypeDescriptor.GetProperties(itemType);
            }
            else
            {
                // A source that is neither a DataTable nor an IEnumerable gives no rows here,
                // while DevExpress also binds sources such as an IListSource.
                _rows = new List<object>();
            }
            foreach (var column in Columns) column.ColumnType = FieldType(column.FieldName);
            if (Columns.Count == 0 && dataSource != null)
            {
                BeginUpdate();
                var index = 0;
                foreach (PropertyDescriptor field in _fields)
                {
                    Columns.Add(new GridColumn { FieldName = field.Name, Name = "col" + field.Name, VisibleIndex = index++ });
                }
                EndUpdate();
            }
            RefreshData();
        }

        internal Type FieldType(string fieldName)
        {
            var field = fieldName == null ? null : _fields.Find(fieldName, false);
            return field == null ? typeof(object) : field.PropertyType;
        }

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < _rows.Count ? _rows[rowHandle] : null;
        }

        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName)
        {
            var row = GetRow(listSourceRowIndex);
            var field = row == null ? null : _fields.Find(fieldName, false);
            return field == null ? null : field.GetValue(row);
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            return GetListSourceRowCellValue(rowHandle, column.FieldName);
        }

        /// <summary>The handle of the first row whose field equals the value, or InvalidRowHandle.</summary>
        public int LocateByValue(string fieldName, object value)
        {
            for (var i = 0; i < _rows.Count; i++)
            {
                if (Equals(GetListSourceRowCellValue(i, fieldName), value)) return i;
            }
            return GridControl.InvalidRowHandle;
        }

        public abstract int[] GetSelectedRows();

        /// <summary>The cell text: the display format applied, then CustomColumnDisplayText.</summary>
        protected string DisplayText(int rowHandle, GridColumn column)
        {
            var value = GetListSourceRowCellValue(rowHandle, column.FieldName);
            string text;
            var formattable = value as IFormattable;
            if (formattable != null && !string.IsNullOrEmpty(column.DisplayFormat.FormatString))
            {
                text = formattable.ToString(column.DisplayFormat.FormatString, CultureInfo.CurrentCulture);
            }
            else
            {
                text = Convert.ToString(value, CultureInfo.CurrentCulture);
            }
            var handler = CustomColumnDisplayText;
            if (handler != null)
            {
                var args = new CustomColumnDisplayTextEventArgs(column, rowHandle, value, text);
                handler(this, args);
                text = args.DisplayText;
            }
            return text;
        }

        protected IEnumerable<GridColumn> VisibleColumns
        {
            get { return Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex); }
        }

        public void SaveLayoutToStream(Stream stream)
        {
            // Writes the stub's own plain XML with six settings per column, not the DevExpress
            // layout format.
            new XElement("GridLayout", Columns.Select(c => new XElement("Column",
                new XAttribute("FieldName", c.FieldName ?? string.Empty), new XAttribute("Caption", c.Caption ?? string.Empty),
                new XAttribute("Visible", c.Visible), new XAttribute("VisibleIndex", c.VisibleIndex),
                new XAttribute("Width", c.Width), new XAttribute("GroupIndex", c.GroupIndex)))).Save(stream);
        }

        /// <summary>Applies the saved settings to the columns found by field name.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var root = XElement.Load(stream);
            BeginUpdate();
            try
            {
                foreach (var saved in root.Elements("Column"))
                {
                    var column = Columns[(string)saved.Attribute("FieldName")];
                    if (column == null) continue;
                    column.Caption = (string)saved.Attribute("Caption");
                    column.Visible = (bool)saved.Attribute("Visible");
                    column.VisibleIndex = (int)saved.Attribute("VisibleIndex");
                    column.Width = (int)saved.Attribute("Width");
                    column.GroupIndex = (int)saved.Attribute("GroupIndex");
                }
            }
            finally
            {
                EndUpdate();
            }
        }
    }
}
