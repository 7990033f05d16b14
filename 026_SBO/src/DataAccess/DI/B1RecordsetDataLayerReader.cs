/*
 * Wraps a B1Recordset as an IDataLayerReader, exposing its rows, column count and column names.
 * Close and Dispose drop the recordset, after which any member that reads it throws
 * NullReferenceException.
 */
using SBO.DI;

namespace SBO.DataAccess.DI
{
    internal class B1RecordsetDataLayerReader : IDataLayerReader, System.IDisposable
    {
        private B1Recordset _rs;

        public B1RecordsetDataLayerReader(B1Recordset rs)
        {
            _rs = rs;
        }

        public System.Collections.Generic.IEnumerable<IDataLayerReaderRow> Rows
        {
            get { return new B1RecordsetDataLayerEnumerable(_rs.Rows.GetEnumerator()); }
        }

        public bool HasRows
        {
            get { return _rs.RecordCount != 0; }
        }

        public int ColumnCount
        {
            get { return _rs.FieldsCount; }
        }

        public string GetColumnName(int index)
        {
            return _rs[index].Name;
        }

        public void Close()
        {
            _rs = null;
            // Forces a full garbage collection on each Close.
            System.GC.Collect();
        }

        public void Dispose()
        {
            Close();
        }
    }
}
