// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): the grid item, which shows a data
// table. Its columns follow the data table's columns; a column's kind (edit text, combo box,
// check box, picture) decides which column object GridColumns.Item returns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SAPbouiCOM
{
    /// <summary>
    /// Keeps one column object per column of the grid's data table, re-synced whenever Count, Item
    /// or the enumerator is read and whenever a data table is set. Setting a column's Type swaps it
    /// for an object of the matching column class. Rows, row headers and the row selection sit
    /// beside the columns, and every cell read or write goes through the data table.
    /// </summary>
    public class IGridColumn
    {
        internal Grid Grid;
        private BoGridColumnType _type;

        internal IGridColumn() { }

        public string UniqueID { get; internal set; }
        public string Description { get; set; } = "";
        public int Width { get; set; } = 60;
        public bool Visible { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool AffectsFormMode { get; set; } = true;
        public bool RightJustified { get; set; }
        public int BackColor { get; set; } = -1;
        public int ForeColor { get; set; }
        public int FontSize { get; set; }
        public int TextStyle { get; set; }
        public ColumnTitle TitleObject { get; internal set; } = new ColumnTitle();
        public ColumnSetting ColumnSetting { get; internal set; } = new ColumnSetting();

        /// <summary>Changing the kind makes GridColumns.Item return the matching column object from then on.</summary>
        public BoGridColumnType Type
        {
            get { return _type; }
            set
            {
                _type = value;
                Grid?.Columns.Retype(this);
            }
        }

        internal void SetTypeOnly(BoGridColumnType t) { _type = t; }

        public void Click(int RowIndex = 0, bool DoubleClick = false, int Modifiers = 0)
        {
            var form = Grid.Owner.Form;
            BoEventTypes t = DoubleClick ? BoEventTypes.et_DOUBLE_CLICK : BoEventTypes.et_CLICK;
            if (!form.App.RaiseItemEvent(form, t, true, Grid.Owner.UniqueID, UniqueID, RowIndex)) return;
            form.App.RaiseItemEvent(form, t, false, Grid.Owner.UniqueID, UniqueID, RowIndex);
        }
    }

    public class GridColumn : IGridColumn
    {
    }

    public class EditTextColumn : GridColumn
    {
        public string LinkedObjectType { get; set; } = "-1";
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public BoPickerType PickerType { get; set; }
        public string GetText(int RowIndex) { return Database.AsText(Grid.CellValue(UniqueID, RowIndex)); }
        public void SetText(int RowIndex, string Text) { Grid.SetCellValue(UniqueID, RowIndex, Text); }
        public void ClickPicker(int RowIndex) { }

        public void PressLink(int RowIndex)
        {
            var form = Grid.Owner.Form;
            if (!form.App.RaiseItemEvent(form, BoEventTypes.et_MATRIX_LINK_PRESSED, true, Grid.Owner.UniqueID, UniqueID, RowIndex)) return;
            form.App.RaiseItemEvent(form, BoEventTypes.et_MATRIX_LINK_PRESSED, false, Grid.Owner.UniqueID, UniqueID, RowIndex);
        }
    }

    public class ComboBoxColumn : GridColumn
    {
        public ValidValues ValidValues { get; internal set; } = new ValidValues();
        public BoComboDisplayType DisplayType { get; set; }
        public BoExpandType ExpandType { get; set; }
        public ValidValue GetSelectedValue(int RowIndex) { return ValidValues.Find(Database.AsText(Grid.CellValue(UniqueID, RowIndex)), BoSearchKey.psk_ByValue); }
        public void SetSelectedValue(int RowIndex, ValidValue ValidValue) { Grid.SetCellValue(UniqueID, RowIndex, ValidValue?.Value); }
    }

    public class ICheckBoxColumn : GridColumn
    {
        public bool IsChecked(int RowIndex) { return Convert.ToString(Grid.CellValue(UniqueID, RowIndex)) == "Y"; }
        public void Check(int RowIndex, bool Value) { Grid.SetCellValue(UniqueID, RowIndex, Value ? "Y" : "N"); }
    }

    public class CheckBoxColumn : ICheckBoxColumn
    {
    }

    public class PictureColumn : GridColumn
    {
        public string GetPath(int RowIndex) { return Database.AsText(Grid.CellValue(UniqueID, RowIndex)); }
        public void SetPath(int RowIndex, string Path) { Grid.SetCellValue(UniqueID, RowIndex, Path); }
    }

    public class GridColumns : IEnumerable
    {
        private readonly Grid _grid;
        private readonly List<IGridColumn> _list = new List<IGridColumn>();

        private DataTable _shown;
        private int _generation;

        internal GridColumns(Grid grid) { _grid = grid; }

        public int Count { get { Sync(); return _list.Count; } }

        /// <summary>Keeps one column per data table column, in the table's order.</summary>
        internal void Sync()
        {
            var table = _grid.DataTable;
            if (table == null)
            {
                _list.Clear();
                return;
            }

            // A data table cleared since (columns dropped and added again) gives new columns, as in the client.
            if (table == _shown && table.Generation != _generation) _list.Clear();
            _shown = table;
            _generation = table.Generation;

            var names = table.Columns.List.Select(c => c.Name).ToList();
            _list.RemoveAll(c => !names.Contains(c.UniqueID));
            for (int i = 0; i < names.Count; i++)
            {
                int at = _list.FindIndex(c => c.UniqueID == names[i]);
                IGridColumn col;
                if (at < 0)
                {
                    col = new EditTextColumn { UniqueID = names[i], Grid = _grid };
                    col.TitleObject.Caption = names[i];
                }
                else
                {
                    col = _list[at];
                    _list.RemoveAt(at);
                }

                _list.Insert(i, col);
            }
        }

        /// <summary>The row-header column every grid has ("RowsHeader"); it is no data table column.</summary>
        private EditTextColumn _rowsHeader;

        public GridColumn Item(object Index)
        {
            Sync();
            if (Index is int i) return (GridColumn)_list[i];
            if (Convert.ToString(Index) == "RowsHeader") return _rowsHeader ?? (_rowsHeader = new EditTextColumn { UniqueID = "RowsHeader", Grid = _grid, Editable = false, Width = 20 });
            var c = _list.FirstOrDefault(x => x.UniqueID == Convert.ToString(Index));
            if (c == null) throw Error.Com("Column - Invalid column [" + Index + "]");
            return (GridColumn)c;
        }

        internal void Retype(IGridColumn column)
        {
            int at = _list.IndexOf(column);
            if (at < 0) return;
            IGridColumn replacement;
            switch (column.Type)
            {
                case BoGridColumnType.gct_ComboBox: replacement = new ComboBoxColumn(); break;
                case BoGridColumnType.gct_CheckBox: replacement = new CheckBoxColumn(); break;
                case BoGridColumnType.gct_Picture: replacement = new PictureColumn(); break;
                default: replacement = new EditTextColumn(); break;
            }

            // Setting the kind a column already has keeps the column (and what it holds).
            if (replacement.GetType() == column.GetType()) return;

            // Copies the common part (title, width, flags, ...) into the new kind of column.
            foreach (FieldInfo f in typeof(IGridColumn).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                f.SetValue(replacement, f.GetValue(column));
            }

            _list[at] = replacement;
        }

        public IEnumerator GetEnumerator() { Sync(); return _list.ToList().GetEnumerator(); }
    }

    public class SelectedRows
    {
        private readonly List<int> _rows = new List<int>();

        public int Count { get { return _rows.Count; } }

        public int Item(object Index, BoOrderType OrderType = BoOrderType.ot_SelectionOrder)
        {
            int i = Convert.ToInt32(Index);
            return OrderType == BoOrderType.ot_RowOrder ? _rows.OrderBy(r => r).ElementAt(i) : _rows[i];
        }

        public void Add(int RowIndex) { if (!_rows.Contains(RowIndex)) _rows.Add(RowIndex); }
        public void AddRange(int RowIndex, int RowCount) { for (int i = 0; i < RowCount; i++) Add(RowIndex + i); }
        public void Remove(int RowIndex) { _rows.Remove(RowIndex); }
        public void Clear() { _rows.Clear(); }
        internal bool Contains(int row) { return _rows.Contains(row); }
    }

    public class GridRows
    {
        private readonly Grid _grid;

        internal GridRows(Grid grid) { _grid = grid; }

        public int Count { get { return _grid.DataTable?.Rows.Count ?? 0; } }
        public SelectedRows SelectedRows { get { return _grid.Selected; } }

        /// <summary>
        /// The client can group grid rows by CollapseLevel into parent rows that expand and
        /// collapse. Here nothing is grouped, so each row is a leaf and none is expanded, Expand
        /// and Collapse do nothing, and GetParent gives -1.
        /// </summary>
        public bool IsLeaf(int RowIndex) { return true; }
        public bool IsExpanded(int RowIndex) { return false; }
        public bool IsSelected(int RowIndex) { return _grid.Selected.Contains(RowIndex); }

        public void SelectedRowsAdd(int RowIndex) { _grid.Selected.Add(RowIndex); }

        public void Expand(int RowIndex) { }
        public void Collapse(int RowIndex) { }
        public void ExpandAll() { }
        public void CollapseAll() { }
        public int GetParent(int RowIndex) { return -1; }
    }

    public class RowHeaders
    {
        private readonly Dictionary<int, string> _text = new Dictionary<int, string>();

        public int Width { get; set; } = 20;
        public ColumnTitle TitleObject { get; } = new ColumnTitle();
        public string GetText(int RowIndex) { return _text.TryGetValue(RowIndex, out string t) ? t : (RowIndex + 1).ToString(); }
        public void SetText(int RowIndex, string Text) { _text[RowIndex] = Text; }
    }

    public class Grid : ItemSpecific
    {
        private DataTable _dataTable;

        internal Grid(Item item) : base(item)
        {
            Columns = new GridColumns(this);
            Rows = new GridRows(this);
        }

        internal SelectedRows Selected { get; } = new SelectedRows();

        public DataTable DataTable
        {
            get { return _dataTable; }
            set
            {
                if (_dataTable != null) _dataTable.RowsCleared -= Selected.Clear;
                _dataTable = value;
                if (value != null) value.RowsCleared += Selected.Clear;
                Columns.Sync();
            }
        }

        public GridColumns Columns { get; }
        public GridRows Rows { get; }
        public SelectedRows SelectedRows { get { return Selected; } }
        public RowHeaders RowHeaders { get; } = new RowHeaders();
        public CommonSetting CommonSetting { get; } = new CommonSetting();
        public BoMatrixSelect SelectionMode { get; set; } = BoMatrixSelect.ms_None;
        public int CollapseLevel { get; set; }
        public bool AutoResizeColumnsFlag { get; set; }

        internal object CellValue(string column, int row) { return _dataTable.GetValue(column, GetDataTableRowIndex(row)); }
        internal void SetCellValue(string column, int row, object value) { _dataTable.SetValue(column, GetDataTableRowIndex(row), value); }

        /// <summary>Rows are not grouped here, so a grid row is the data table row.</summary>
        public int GetDataTableRowIndex(int RowIndex) { return RowIndex; }

        public CellPosition GetCellFocus() { return new CellPosition { rowIndex = _focusRow, ColumnIndex = _focusColumn }; }

        private int _focusRow;
        private int _focusColumn;

        public void SetCellFocus(int RowIndex, int ColumnIndex)
        {
            _focusRow = RowIndex;
            _focusColumn = ColumnIndex;
        }

        /// <summary>
        /// Does nothing here, so column widths stay as they were set; the client fits the widths to
        /// their content.
        /// </summary>
        public void AutoResizeColumns() { }
    }
}
