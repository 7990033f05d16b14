// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): the matrix item, its columns and
// cells. Rows are numbered from 1; each column keeps its cell values, and LoadFromDataSource /
// FlushToDataSource copy them from and to the bound data sources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    public class IColumnTitle
    {
        internal IColumnTitle() { }

        public string Caption { get; set; } = "";
        public bool Sortable { get; set; }
        public BoGridSortType SortType { get; private set; }
        public int ForeColor { get; set; }
        public int FontSize { get; set; }
        public int TextStyle { get; set; }

        /// <summary>Only remembers the order asked for; the stand-in does not reorder rows.</summary>
        public void Sort(BoGridSortType SortType) { this.SortType = SortType; }
    }

    public class ColumnTitle : IColumnTitle
    {
    }

    public interface ICellPosition
    {
        int rowIndex { get; }
        int ColumnIndex { get; }
    }

    public class CellPosition : ICellPosition
    {
        public int rowIndex { get; set; }
        public string ColumnID { get; set; } = "";
        public int ColumnIndex { get; set; }
    }

    public class ICell
    {
        internal Column Column;
        internal int Row;
        private object _specific;

        internal ICell() { }

        public object Specific { get { return _specific ?? (_specific = Column.CellSpecific(Row)); } }
        public int BackColor { get; set; } = -1;
        public int ForeColor { get; set; }

        /// <summary>
        /// ClickType and the cell's BackColor/ForeColor settings are ignored here, so every call
        /// raises a plain single click (before and after) on this cell's row and column, even for
        /// ct_Double, whereas the UI API's cell click follows the click type asked for.
        /// </summary>
        public void Click(BoCellClickType ClickType = BoCellClickType.ct_Regular, int modifiers = 0) { Column.Click(Row, false, modifiers); }
    }

    public class Cell : ICell
    {
    }

    public class ICells
    {
        internal Column Column;

        internal ICells() { }

        public int Count { get { return Column.Matrix.RowCount; } }

        public Cell Item(object Index)
        {
            int row = Convert.ToInt32(Index);
            if (row < 1 || row > Column.Matrix.RowCount) throw Error.Com("Row - Invalid row [" + row + "]");
            return new Cell { Column = Column, Row = row };
        }
    }

    public class Cells : ICells
    {
    }

    public class IColumn
    {
        internal readonly List<string> Values = new List<string>();
        internal Matrix Matrix;
        private object _extended;

        internal IColumn() { }

        public string UniqueID { get; internal set; }
        public BoFormItemTypes Type { get; internal set; }
        public string Description { get; set; } = "";
        public int Width { get; set; } = 60;
        public bool Visible { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool AffectsFormMode { get; set; } = true;
        public bool RightJustified { get; set; }
        public bool DisplayDesc { get; set; }
        public BoColumnDisplayType DisplayType { get; set; }
        public BoExpandType ExpandType { get; set; }
        public int BackColor { get; set; } = -1;
        public int ForeColor { get; set; }
        public int FontSize { get; set; }
        public int TextStyle { get; set; }
        public string ChooseFromListUID { get; set; } = "";
        public string ChooseFromListAlias { get; set; } = "";
        public BoPickerType PickerType { get; set; }
        public ColumnSetting ColumnSetting { get; } = new ColumnSetting();
        public bool Selected { get; set; }
        public string ValOn { get; set; } = "Y";
        public string ValOff { get; set; } = "N";
        public DataBind DataBind { get; } = new DataBind();
        public ValidValues ValidValues { get; } = new ValidValues();
        public ColumnTitle TitleObject { get; } = new ColumnTitle();
        public Cells Cells { get { return new Cells { Column = (Column)this }; } }
        public string Title { get { return TitleObject.Caption; } set { TitleObject.Caption = value; } }

        /// <summary>The linked button of a linked-button column.</summary>
        public object ExtendedObject
        {
            get { return _extended ?? (_extended = new LinkedButton(Matrix.Owner)); }
        }

        internal string GetCell(int row)
        {
            if (row < 1 || row > Values.Count) throw Error.Com("Row - Invalid row [" + row + "]");
            return Values[row - 1];
        }

        internal void SetCell(int row, string value)
        {
            if (row < 1 || row > Values.Count) throw Error.Com("Row - Invalid row [" + row + "]");
            Values[row - 1] = value ?? "";
        }

        internal object CellSpecific(int row)
        {
            ItemSpecific s;
            switch (Type)
            {
                case BoFormItemTypes.it_COMBO_BOX: s = new ComboBox(Matrix.Owner) { ValidValues = ValidValues }; break;
                case BoFormItemTypes.it_CHECK_BOX: s = new CheckBox(Matrix.Owner) { ValOn = ValOn, ValOff = ValOff }; break;
                case BoFormItemTypes.it_BUTTON: s = new Button(Matrix.Owner); break;
                case BoFormItemTypes.it_STATIC: s = new StaticText(Matrix.Owner); break;
                case BoFormItemTypes.it_PICTURE: s = new PictureBox(Matrix.Owner); break;
                default: s = new EditText(Matrix.Owner); break;
            }

            s.CellGet = () => GetCell(row);
            s.CellSet = v => SetCell(row, v);
            return s;
        }

        public string GetText(int Row) { return GetCell(Row); }
        public void SetText(int Row, string Value) { SetCell(Row, Value); }
        public string GetPath(int Row) { return GetCell(Row); }
        public void SetPath(int Row, string Path) { SetCell(Row, Path); }
        public ValidValue GetSelectedValue(int Row) { return ValidValues.Find(GetCell(Row), BoSearchKey.psk_ByValue); }

        public void SetSelectedValue(int Row, ValidValue Value) { SetCell(Row, Value?.Value); }

        /// <summary>Clicks a cell as the user would: click before and after.</summary>
        public void Click(int Row = 1, bool DoubleClick = false, int Modifiers = 0)
        {
            var form = Matrix.Owner.Form;
            BoEventTypes t = DoubleClick ? BoEventTypes.et_DOUBLE_CLICK : BoEventTypes.et_CLICK;
            if (!form.App.RaiseItemEvent(form, t, true, Matrix.Owner.UniqueID, UniqueID, Row)) return;
            form.App.RaiseItemEvent(form, t, false, Matrix.Owner.UniqueID, UniqueID, Row);
        }

        /// <summary>
        /// Does nothing in this stub and raises no events, unlike the UI API, where clicking a
        /// cell's picker opens the column's picker as a user click would.
        /// </summary>
        public void ClickPicker(int Row) { }

        /// <summary>Presses the link arrow of a cell: matrix-link-pressed before and after.</summary>
        public void PressLink(int Row)
        {
            var form = Matrix.Owner.Form;
            if (!form.App.RaiseItemEvent(form, BoEventTypes.et_MATRIX_LINK_PRESSED, true, Matrix.Owner.UniqueID, UniqueID, Row)) return;
            form.App.RaiseItemEvent(form, BoEventTypes.et_MATRIX_LINK_PRESSED, false, Matrix.Owner.UniqueID, UniqueID, Row);
        }
    }

    public class Column : IColumn
    {
    }

    public class IColumns : IEnumerable
    {
        internal readonly List<Column> List = new List<Column>();
        internal Matrix Matrix;

        internal IColumns() { }

        public int Count { get { return List.Count; } }

        public Column Item(object Index)
        {
            if (Index is int i) return List[i];
            var c = List.FirstOrDefault(x => x.UniqueID == Convert.ToString(Index));
            if (c == null) throw Error.Com("Column - Invalid column [" + Index + "]");
            return c;
        }

        public Column Add(string UniqueID, BoFormItemTypes Type)
        {
            if (List.Any(x => x.UniqueID == UniqueID)) throw Error.Com("Column - Already exists [" + UniqueID + "]");
            var c = new Column { UniqueID = UniqueID, Type = Type, Matrix = Matrix };
            for (int r = 0; r < Matrix.RowCount; r++) c.Values.Add("");
            List.Add(c);
            return c;
        }

        public void Remove(object Index) { List.Remove(Item(Index)); }

        public IEnumerator GetEnumerator() { return List.ToList().GetEnumerator(); }
    }

    public class Columns : IColumns
    {
    }

    public class Matrix : ItemSpecific
    {
        private readonly List<bool> _selected = new List<bool>();
        private readonly List<int> _selectionOrder = new List<int>();

        internal Matrix(Item item) : base(item)
        {
            Columns = new Columns { Matrix = this };
        }

        public Columns Columns { get; }
        public int RowCount { get { return _selected.Count; } }
        public int VisualRowCount { get { return RowCount; } }
        public BoMatrixSelect SelectionMode { get; set; } = BoMatrixSelect.ms_None;
        public BoMatrixLayoutType Layout { get; set; }
        public string AutoResizeColumnsFlag { get; set; }
        public CommonSetting CommonSetting { get; } = new CommonSetting();
        public string Item_UniqueID { get { return Owner.UniqueID; } }

        /// <summary>Adds rows (at a 1-based position; -1 = at the end), taking user-data-source values for bound columns.</summary>
        public void AddRow(int RowCount = 1, int Position = -1)
        {
            for (int n = 0; n < RowCount; n++)
            {
                int pos = Position < 0 || Position > this.RowCount ? this.RowCount : Position;
                _selected.Insert(pos, false);
                foreach (Column c in Columns.List)
                {
                    string v = c.DataBind.DataBound && string.IsNullOrEmpty(c.DataBind.TableName) ? c.DataBind.Read(Owner.Form) ?? "" : "";
                    c.Values.Insert(pos, v);
                }
            }
        }

        public void DeleteRow(int lRow)
        {
            _selected.RemoveAt(lRow - 1);
            _selectionOrder.Remove(lRow);
            foreach (Column c in Columns.List) c.Values.RemoveAt(lRow - 1);
        }

        public void Clear()
        {
            _selected.Clear();
            _selectionOrder.Clear();
            foreach (Column c in Columns.List) c.Values.Clear();
        }

        /// <summary>Rows = rows of the first DB data source a column is bound to; cells from their fields.</summary>
        public void LoadFromDataSource()
        {
            var form = Owner.Form;
            var bound = Columns.List.FirstOrDefault(c => c.DataBind.DataBound && !string.IsNullOrEmpty(c.DataBind.TableName));
            if (bound == null) return;
            int rows = bound.DataBind.ToDataTable
                ? bound.DataBind.BoundTable(form)?.Rows.Count ?? 0
                : form.DataSources.DBDataSources.Find(bound.DataBind.TableName)?.Size ?? 0;
            Clear();
            AddRow(rows);
            foreach (Column c in Columns.List)
            {
                if (!c.DataBind.DataBound || string.IsNullOrEmpty(c.DataBind.TableName)) continue;
                for (int r = 0; r < rows; r++) c.Values[r] = c.DataBind.Read(form, r) ?? "";
            }
        }

        /// <summary>
        /// RecalcFormulas is ignored here; the call loads exactly as LoadFromDataSource does,
        /// unlike the UI API, where passing true also recalculates the matrix's formulas after
        /// loading.
        /// </summary>
        public void LoadFromDataSourceEx(bool RecalcFormulas = false) { LoadFromDataSource(); }

        /// <summary>Writes the cells of DB-bound columns back to their data source rows.</summary>
        public void FlushToDataSource()
        {
            var form = Owner.Form;
            foreach (Column c in Columns.List)
            {
                if (!c.DataBind.DataBound || string.IsNullOrEmpty(c.DataBind.TableName)) continue;
                if (c.DataBind.ToDataTable)
                {
                    var t = c.DataBind.BoundTable(form);
                    if (t == null) continue;
                    while (t.Rows.Count < RowCount) t.Rows.Add();
                    while (t.Rows.Count > RowCount) t.Rows.Remove(t.Rows.Count - 1);
                    for (int r = 0; r < RowCount; r++) t.SetValue(c.DataBind.Alias, r, c.Values[r]);
                    continue;
                }

                var ds = form.DataSources.DBDataSources.Find(c.DataBind.TableName);
                if (ds == null) continue;
                while (ds.Size < RowCount) ds.InsertRecord(ds.Size);
                while (ds.Size > RowCount) ds.RemoveRecord(ds.Size - 1);
                for (int r = 0; r < RowCount; r++) ds.SetValue(c.DataBind.Alias, r, c.Values[r]);
            }
        }

        public void SelectRow(int Row, bool Select, bool MultiSelect)
        {
            if (!MultiSelect && Select)
            {
                for (int i = 0; i < _selected.Count; i++) _selected[i] = false;
                _selectionOrder.Clear();
            }

            _selected[Row - 1] = Select;
            _selectionOrder.Remove(Row);
            if (Select) _selectionOrder.Add(Row);
        }

        public bool IsRowSelected(int Row) { return Row >= 1 && Row <= _selected.Count && _selected[Row - 1]; }

        public void ClearSelections()
        {
            for (int i = 0; i < _selected.Count; i++) _selected[i] = false;
            _selectionOrder.Clear();
        }

        /// <summary>Next selected row after Row (0 = from the start), by row or selection order; -1 when none.</summary>
        public int GetNextSelectedRow(int Row = 0, BoOrderType OrderType = BoOrderType.ot_SelectionOrder)
        {
            if (OrderType == BoOrderType.ot_SelectionOrder)
            {
                int idx = Row <= 0 ? 0 : _selectionOrder.IndexOf(Row) + 1;
                return idx > 0 || Row <= 0 ? (idx < _selectionOrder.Count ? _selectionOrder[idx] : -1) : -1;
            }

            for (int r = Math.Max(Row, 0) + 1; r <= _selected.Count; r++)
            {
                if (_selected[r - 1]) return r;
            }

            return -1;
        }

        public object GetCellSpecific(object ColumnUID, int RowNumber) { return Columns.Item(ColumnUID).Cells.Item(RowNumber).Specific; }

        public void SetCellWithoutValidation(int RowNumber, string ColumnUID, string Value) { Columns.Item(ColumnUID).SetCell(RowNumber, Value); }

        public CellPosition GetCellFocus() { return new CellPosition { rowIndex = FocusRow, ColumnIndex = FocusColumn }; }

        public void SetCellFocus(int Row, int ColumnIndex)
        {
            FocusRow = Row;
            FocusColumn = ColumnIndex;
        }

        internal int FocusRow { get; set; }
        internal int FocusColumn { get; set; }

        public int TabOrder { get; set; }

        /// <summary>Copies a row's cells into the data sources its columns are bound to (DB data sources: the current record).</summary>
        public void GetLineData(int lRow)
        {
            foreach (Column c in Columns.List)
            {
                if (c.DataBind.DataBound) c.DataBind.Write(Owner.Form, c.GetCell(lRow));
            }
        }

        /// <summary>Copies the bound data sources' values (DB data sources: the current record) into a row.</summary>
        public void SetLineData(int lRow)
        {
            foreach (Column c in Columns.List)
            {
                if (c.DataBind.DataBound) c.SetCell(lRow, c.DataBind.Read(Owner.Form) ?? "");
            }
        }

        public void ClearRowData(int lRow)
        {
            foreach (Column c in Columns.List) c.SetCell(lRow, "");
        }

        public string GetSchema()
        {
            var sb = new System.Text.StringBuilder("<Matrix Uid=\"" + Owner.UniqueID + "\"><ColumnsInfo>");
            foreach (Column c in Columns.List) sb.AppendFormat("<ColumnInfo UniqueID=\"{0}\" Type=\"{1}\"/>", c.UniqueID, (int)c.Type);
            return sb.Append("</ColumnsInfo></Matrix>").ToString();
        }

        public string SerializeAsXML(BoMatrixXmlSelect XmlSelect)
        {
            var sb = new System.Text.StringBuilder("<Matrix Uid=\"" + Owner.UniqueID + "\"><Rows>");
            for (int r = 1; r <= RowCount; r++)
            {
                sb.Append("<Row><Columns>");
                foreach (Column c in Columns.List)
                {
                    sb.AppendFormat("<Column><ID>{0}</ID><Value>{1}</Value></Column>", c.UniqueID, System.Security.SecurityElement.Escape(c.GetCell(r)));
                }

                sb.Append("</Columns></Row>");
            }

            return sb.Append("</Rows></Matrix>").ToString();
        }

        /// <summary>
        /// Does nothing in this stub, so each column keeps the Width it was given (60 by default),
        /// unlike the UI API, which fits column widths to their content.
        /// </summary>
        public void AutoResizeColumns() { }
        /// <summary>
        /// Has no effect here because the stub keeps no separate display, so cell values are
        /// visible to later reads at once, with or without calling Update.
        /// </summary>
        public void Update() { }
        public void UpdateRowHeaderNumbers() { }
    }

    /// <summary>Column totals and display of a matrix or grid column.</summary>
    public interface IColumnSetting
    {
        BoColumnSumType SumType { get; set; }
        string SumValue { get; set; }
        BoColumnDisplayType DisplayType { get; set; }
    }

    public class ColumnSetting : IColumnSetting
    {
        public BoColumnSumType SumType { get; set; }
        public string SumValue { get; set; } = "";
        public BoColumnDisplayType DisplayType { get; set; }
    }

    public class CommonSetting
    {
        private readonly Dictionary<string, int> _size = new Dictionary<string, int>();
        private readonly Dictionary<string, BoFontStyle> _style = new Dictionary<string, BoFontStyle>();

        public int GetCellFontSize(int Row, int Column) { return _size.TryGetValue(Row + ":" + Column, out int s) ? s : 0; }
        public void SetCellFontSize(int Row, int Column, int Size) { _size[Row + ":" + Column] = Size; }
        public BoFontStyle GetCellFontStyle(int Row, int Column) { return _style.TryGetValue(Row + ":" + Column, out BoFontStyle s) ? s : BoFontStyle.fs_Plain; }
        public void SetCellFontStyle(int Row, int Column, BoFontStyle Style) { _style[Row + ":" + Column] = Style; }
        public void SetRowFontSize(int Row, int Size) { _size[Row + ":*"] = Size; }
        public void SetRowFontStyle(int Row, BoFontStyle Style) { _style[Row + ":*"] = Style; }
        /// <summary>
        /// SeparateLine and MergeCell are empty in this stub: no line or merge state is kept, so
        /// later reads of this CommonSetting are unaffected, unlike the UI API, which draws the
        /// line or merges the cells.
        /// </summary>
        public void SeparateLine(int Row, int Color, BoSeparateLineType Type, bool Draw) { }
        public void MergeCell(int Row, int Column, bool Merge) { }
        private readonly Dictionary<string, int> _back = new Dictionary<string, int>();
        private readonly Dictionary<string, int> _fore = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> _editable = new Dictionary<string, bool>();

        public int GetCellBackColor(int Row, int Column) { return _back.TryGetValue(Row + ":" + Column, out int c) ? c : -1; }
        public void SetCellBackColor(int Row, int Column, int Color) { _back[Row + ":" + Column] = Color; }
        public int GetCellFontColor(int Row, int Column) { return _fore.TryGetValue(Row + ":" + Column, out int c) ? c : 0; }
        public void SetCellFontColor(int Row, int Column, int Color) { _fore[Row + ":" + Column] = Color; }
        public void SetRowBackColor(int Row, int Color) { _back[Row + ":*"] = Color; }
        public void SetRowFontColor(int Row, int Color) { _fore[Row + ":*"] = Color; }
        public bool GetCellEditable(int Row, int Column) { return !_editable.TryGetValue(Row + ":" + Column, out bool e) || e; }
        public void SetCellEditable(int Row, int Column, bool Editable) { _editable[Row + ":" + Column] = Editable; }
        public void SetRowEditable(int Row, bool Editable) { _editable[Row + ":*"] = Editable; }
        public bool EnableArrowKey { get; set; }
        public int FixedColumnsCount { get; set; }
    }
}
