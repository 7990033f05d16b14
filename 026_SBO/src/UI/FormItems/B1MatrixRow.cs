/*
 * Gives one matrix row a typed read/write view. Each call pairs the stored row index with a column
 * looked up by its UID, so callers name only the column. Column objects come from a dictionary
 * passed in by the creator. MatrixEnumerator hands the same dictionary to every row it yields, so
 * a column is fetched from the matrix once per enumeration and reused for later rows. Line-data
 * and selection calls go straight to the matrix with this row's index.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SBO.Businesslogic;

namespace SBO.UI.FormItems
{
    public class B1MatrixRow
    {
        private readonly B1Matrix _b1Matrix;
        private readonly int _rowIndex;
        /// <summary>
        /// This row does not own the cache: it is shared with other rows of the same enumeration,
        /// and GetColumn adds to it.
        /// </summary>
        private readonly Dictionary<string, B1Column> _cachedColumns;

        public int RowIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _rowIndex;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1MatrixRow(B1Matrix b1Matrix, int rowIndex, Dictionary<string, B1Column> cachedColumns)
        {
            this._b1Matrix = b1Matrix;
            this._rowIndex = rowIndex;
            this._cachedColumns = cachedColumns;
        }

        /// <summary>
        /// Passes only this row's index to the matrix; the row object itself keeps no copy of any
        /// line data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetLineData()
        {
            _b1Matrix.GetLineData(_rowIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetLineData()
        {
            _b1Matrix.SetLineData(_rowIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetValue(string columnUid, string value)
        {
            GetColumn(columnUid).SetValue(_rowIndex, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetValueAsString(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsString(_rowIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetValueAsInteger(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsInteger(_rowIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public double GetValueAsDouble(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsDouble(_rowIndex);
        }

        /// <summary>
        /// Reads through GetValueAsDouble and then converts, so the result has only double
        /// precision; for example, a cell read as 12.5 gives 12.5m.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public decimal GetValueAsDecimal(string columnUid)
        {
            return Convert.ToDecimal(GetValueAsDouble(columnUid), System.Globalization.CultureInfo.InvariantCulture);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetValueAsBoolean(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsBoolean(_rowIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1Price GetValueAsB1Price(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsB1Price(_rowIndex);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetValueAsDateTime(string columnUid)
        {
            return GetColumn(columnUid).GetValueAsDateTime(_rowIndex);
        }

        /// <summary>
        /// Checks the cache first and falls back to the matrix's Columns indexer, then stores the
        /// result, so a second call with the same UID skips the matrix. Checking ContainsKey before
        /// Add keeps Add from meeting a duplicate key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private B1Column GetColumn(string columnUid)
        {
            if (_cachedColumns.ContainsKey(columnUid))
            {
                return _cachedColumns[columnUid];
            }
            var column = _b1Matrix.Columns[columnUid];
            _cachedColumns.Add(columnUid, column);
            return column;
        }

        /// <summary>
        /// Asks the matrix on every call, so the answer follows the current selection rather than
        /// the selection when this row object was made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSelected()
        {
            return _b1Matrix.IsRowSelected(_rowIndex);
        }
    }
}
