using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Represents a collection of columns on a grid
    /// </summary>
    public class GridColumnCollection : IEnumerable<B1GridColumn>
    {
        /// <summary>
        /// Columns are wrapped lazily; the grid itself is held for the whole life of the
        /// collection.
        /// </summary>
        private readonly Grid _innerGrid;
        private GridColumns _innerColumns;

        public GridColumnCollection(Grid innerGrid)
        {
            _innerGrid = innerGrid;
        }

        protected GridColumns InnerColumns
        {
            // The COM Columns object is fetched on first use and reused after that, so a
            // collection made before the grid has columns still works.
            get { return _innerColumns ?? (_innerColumns = _innerGrid.Columns); }
        }

        public Grid InnerGrid
        {
            get { return _innerGrid; }
        }

        /// <summary>
        /// Gets the grid column with the specificed index
        /// </summary>
        /// <param name="colUid">Name of the GridColumn to get</param>
        public B1GridColumn this[string colUid]
        {
            get
            {
                try
                {
                    return new B1GridColumn(InnerColumns.Item(colUid));
                }
                catch (Exception ex)
                {
                    // The original exception is not kept as the inner exception; only its message
                    // is copied into the new one.
                    throw new Exception(string.Format("Error getting GridColumn with UID: {0} ({1})", colUid, ex.Message));
                }
            }
        }

        /// <summary>
        /// Gets the grid column with the specificed index
        /// </summary>
        /// <param name="index">The index of the GridColumn to get</param>
        public B1GridColumn this[int index]
        {
            get
            {
                try
                {
                    return new B1GridColumn(InnerColumns.Item(index));
                }
                catch (Exception ex)
                {
                    // Only the inner message is carried over here as well, so callers lose the
                    // original stack trace.
                    throw new Exception(string.Format("Error getting GridColumn with Index: {0} ({1})", index, ex.Message));
                }
            }
        }

        /// <summary>
        /// Number of GridColumns in the collection
        /// </summary>
        public int Count
        {
            get { return InnerColumns.Count; }
        }

        /// <summary>
        /// Enables enumeration
        /// </summary>
        public IEnumerator<B1GridColumn> GetEnumerator() { return Items.GetEnumerator(); }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public IEnumerable<B1GridColumn> Items
        {
            get
            {
                // Count is read again on every pass, so columns added while enumerating are picked
                // up too.
                for (int i = 0; i < Count; i++)
                {
                    yield return this[i];
                }
            }
        }
    }
}
