/*
 * Represents one row of a B1Grid by its grid row index and gives typed access to that row's cells
 * in the grid's DataTable. Tree and selection queries and expand or collapse calls are passed to
 * the owning B1GridRows with the stored index. Every value read or write first maps the grid row
 * index to a DataTable row index through the grid, caches that mapping for the life of the object,
 * and throws IndexOutOfRangeException when the mapping is -1. Decimal reads go through the double
 * reader.
 */
using System;

namespace SBO.UI.FormItems
{
    public class B1GridRow
    {
        private readonly B1Grid _grid;
        private readonly B1GridRows _gridRows;
        /// <summary>
        /// Nullable, so that "not looked up yet" is kept apart from every real result, including
        /// -1. It is filled on the first lookup and never refreshed, so if the grid's mapping
        /// changes afterwards, this object keeps returning the first value.
        /// </summary>
        private int? _currentDataTableRowIndex;

        /// <summary>
        /// B1GridRows and B1GridRowsEnumerator create rows through this constructor, passing the
        /// grid row index; no range check is made here.
        /// </summary>
        internal B1GridRow(B1Grid grid, B1GridRows gridRows, int rowIndex)
        {
            _grid = grid;
            _gridRows = gridRows;
            GridRowIndex = rowIndex;
        }

        public bool IsSelected()
        {
            return _gridRows.IsSelected(GridRowIndex);
        }

        /// <summary>
        /// Returns whatever parent index the SAP GridRows reports for this row.
        /// </summary>
        public int GetParent()
        {
            return _gridRows.GetParent(GridRowIndex);
        }

        public bool IsLeaf()
        {
            return _gridRows.IsLeaf(GridRowIndex);
        }

        public bool IsExpanded()
        {
            return _gridRows.IsExpanded(GridRowIndex);
        }

        public void Expand()
        {
            _gridRows.Expand(GridRowIndex);
        }

        public void Collapse()
        {
            _gridRows.Collapse(GridRowIndex);
        }

        /// <summary>
        /// This is the index that the grid's tree and selection calls take. It is set once and is
        /// distinct from the DataTable row index used for value access.
        /// </summary>
        public int GridRowIndex { get; private set; }

        /// <summary>
        /// Asks the grid only once; a -1 result is cached as well, so later calls keep returning -1
        /// without asking the grid again.
        /// </summary>
        public int GetDataTableRowIndex()
        {
            //if the row index hasn't been set yet, set it
            if (_currentDataTableRowIndex.HasValue == false)
            {
                _currentDataTableRowIndex = _grid.GetDataTableRowIndex(GridRowIndex);
            }

            return _currentDataTableRowIndex.Value;
        }

        public string GetValueAsString(string dataTableColumnUid)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            // A -1 mapping is caught here, before the DataTable is touched, so the exception names
            // the column being read.
            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }

            // The column is addressed by its DataTable UID, and the row by the mapped DataTable
            // index rather than the grid index.
            return _grid.DataTable.GetValueAsString(dataTableColumnUid, dataTableRowIndex);
        }

        public int GetValueAsInteger(string dataTableColumnUid)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }

            return _grid.DataTable.GetValueAsInteger(dataTableColumnUid, dataTableRowIndex);
        }

        public bool GetValueAsBoolean(string dataTableColumnUid)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }

            return _grid.DataTable.GetValueAsBoolean(dataTableColumnUid, dataTableRowIndex);
        }

        public DateTime GetValueAsDateTime(string dataTableColumnUid)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }

            return _grid.DataTable.GetValueAsDateTime(dataTableColumnUid, dataTableRowIndex);
        }

        public double GetValueAsDouble(string dataTableColumnUid)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }

            return _grid.DataTable.GetValueAsDouble(dataTableColumnUid, dataTableRowIndex);
        }

        /// <summary>
        /// Goes through the double reader, so it inherits that reader's -1 check. The double is
        /// passed as an object, and its conversion ignores the culture argument; 0.1 read as a
        /// double becomes 0.1m.
        /// </summary>
        public decimal GetValueAsDecimal(string dataTableColumnUid)
        {
            return Convert.ToDecimal(GetValueAsDouble(dataTableColumnUid), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The index overloads mirror the UID ones but address the DataTable column by position,
        /// and their exception message names the index.
        /// </summary>
        public string GetValueAsString(int dataTableColumnIndex)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }

            return _grid.DataTable.GetValueAsString(dataTableColumnIndex, dataTableRowIndex);
        }

        public int GetValueAsInteger(int dataTableColumnIndex)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }

            return _grid.DataTable.GetValueAsInteger(dataTableColumnIndex, dataTableRowIndex);
        }

        public bool GetValueAsBoolean(int dataTableColumnIndex)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }
        
            return _grid.DataTable.GetValueAsBoolean(dataTableColumnIndex, dataTableRowIndex);
        }

        public DateTime GetValueAsDateTime(int dataTableColumnIndex)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }

            return _grid.DataTable.GetValueAsDateTime(dataTableColumnIndex, dataTableRowIndex);
        }

        public double GetValueAsDouble(int dataTableColumnIndex)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }

            return _grid.DataTable.GetValueAsDouble(dataTableColumnIndex, dataTableRowIndex);
        }

        public decimal GetValueAsDecimal(int dataTableColumnIndex)
        {
            return Convert.ToDecimal(GetValueAsDouble(dataTableColumnIndex), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes go into the DataTable at the mapped row, using the same cached mapping as the
        /// reads; the object value is passed on unchanged.
        /// </summary>
        public void SetValue(string dataTableColumnUid, object value)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }

            _grid.DataTable.SetValue(dataTableColumnUid, dataTableRowIndex, value);
        }

        /// <summary>
        /// A bool argument binds to this overload rather than the object one, and is passed on as a
        /// bool.
        /// </summary>
        public void SetValue(string dataTableColumnUid, bool value)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for column: {0}", dataTableColumnUid));
            }

            _grid.DataTable.SetValue(dataTableColumnUid, dataTableRowIndex, value);
        }

        public void SetValue(int dataTableColumnIndex, object value)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }

            _grid.DataTable.SetValue(dataTableColumnIndex, dataTableRowIndex, value);
        }

        /// <summary>
        /// This is the positional counterpart of the bool overload above, using the same row
        /// mapping and -1 check.
        /// </summary>
        public void SetValue(int dataTableColumnIndex, bool value)
        {
            var dataTableRowIndex = GetDataTableRowIndex();

            if (dataTableRowIndex == -1)
            {
                throw new IndexOutOfRangeException(
                    string.Format("DataTableRowIndex was -1 when getting datatable value for columnIndex: {0}", dataTableColumnIndex));
            }

            _grid.DataTable.SetValue(dataTableColumnIndex, dataTableRowIndex, value);
        }
    }
}
