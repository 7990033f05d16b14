/*
 * Holds a DataTable that is already filled in memory and hands out its rows one
 * AdoNetDataLayerReaderRow at a time, so reading never needs the connection. Close and Dispose
 * release the table, so read all rows before closing.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SBO.DataAccess.AdoNet
{
    /// <summary>The rows of a result, read completely before the connection was closed.</summary>
    internal class AdoNetDataLayerReader : IDataLayerReader
    {
        private DataTable _table;

        public AdoNetDataLayerReader(DataTable table)
        {
            _table = table;
        }

        public IEnumerable<IDataLayerReaderRow> Rows
        {
            // Rows is lazy. Each enumeration builds new wrappers over the same DataRows, so it
            // must finish before Close clears the table.
            get { return _table.Rows.Cast<DataRow>().Select(row => (IDataLayerReaderRow)new AdoNetDataLayerReaderRow(row)); }
        }

        public bool HasRows
        {
            get { return _table.Rows.Count != 0; }
        }

        public int ColumnCount
        {
            get { return _table.Columns.Count; }
        }

        public string GetColumnName(int index)
        {
            return _table.Columns[index].ColumnName;
        }

        public void Close()
        {
            // The null check lets Close and Dispose be called any number of times, with only the
            // first call disposing the table.
            if (_table != null)
            {
                _table.Dispose();
                _table = null;
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
