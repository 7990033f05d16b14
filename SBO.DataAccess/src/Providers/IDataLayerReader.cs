using System;
using System.Collections.Generic;

namespace SBO.DataAccess
{
    /// <summary>The rows of a query. Close or Dispose it when done.</summary>
    public interface IDataLayerReader : IDisposable
    {
        IEnumerable<IDataLayerReaderRow> Rows { get; }
        bool HasRows { get; }
        int ColumnCount { get; }
        string GetColumnName(int index);
        void Close();
    }
}
