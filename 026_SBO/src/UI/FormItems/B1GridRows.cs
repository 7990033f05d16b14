/*
 * Wraps the grid's SAP GridRows collection, forwarding per-row tree and selection calls by grid
 * row index. It hands out B1GridRow objects for single rows through the indexer or through
 * enumeration. Selected rows are returned as a new B1GridSelectedRows wrapper on each access,
 * built around a cached SAP SelectedRows object.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace SBO.UI.FormItems
{
    public class B1GridRows : IEnumerable<B1GridRow>
    {
        private readonly B1Grid _grid;

        //only read this value 1 time since it's not going to change
        private SAPbouiCOM.SelectedRows _cachedSelectedRows = null;

        /// <summary>
        /// This is the SAP collection that every method here delegates to; its public getter lets
        /// callers use it directly.
        /// </summary>
        public SAPbouiCOM.GridRows InnerGridRows { get; private set; }

        internal B1GridRows(B1Grid grid, SAPbouiCOM.GridRows innerGridRows)
        {
            _grid = grid;
            InnerGridRows = innerGridRows;
        }

        public bool IsSelected(int rowIndex)
        {
            return InnerGridRows.IsSelected(rowIndex);
        }

        public int GetParent(int rowIndex)
        {
            return InnerGridRows.GetParent(rowIndex);
        }

        public bool IsLeaf(int rowIndex)
        {
            return InnerGridRows.IsLeaf(rowIndex);
        }

        public void ExpandAll()
        {
            InnerGridRows.ExpandAll();
        }

        public void CollapseAll()
        {
            InnerGridRows.CollapseAll();
        }

        public bool IsExpanded(int rowIndex)
        {
            return InnerGridRows.IsExpanded(rowIndex);
        }

        public void Expand(int rowIndex)
        {
            InnerGridRows.Expand(rowIndex);
        }

        public void Collapse(int rowIndex)
        {
            InnerGridRows.Collapse(rowIndex);
        }


        public int Count
        {
            get
            {
                return InnerGridRows.Count;
            }
        }

        /// <summary>
        /// The SAP SelectedRows object is fetched once and reused, but a new wrapper is built on
        /// every get, so two reads give different wrapper instances over the same object.
        /// </summary>
        public B1GridSelectedRows SelectedRows
        {
            get
            {
                if (_cachedSelectedRows == null)
                {
                    _cachedSelectedRows = InnerGridRows.SelectedRows;
                }

                return new B1GridSelectedRows(_grid, this, _cachedSelectedRows);
            }
        }

        /// <summary>
        /// Each access builds a new B1GridRow, so the cached DataTable row index is not shared
        /// between two reads of the same index.
        /// </summary>
        public B1GridRow this[int index]
        {
            get
            {
                var rowCount = Count;

                if (index < 0 && index > rowCount - 1)
                {
                    throw new ArgumentException(string.Format("Index must between 0 and {0}", (rowCount - 1)));
                }

                return new B1GridRow(_grid, this, index);
            }
        }

        #region IEnumerable<B1GridRow> Members

        /// <summary>
        /// Each enumeration gets its own enumerator, which reads Count once when it is created.
        /// </summary>
        public IEnumerator<B1GridRow> GetEnumerator()
        {
            return new B1GridRowsEnumerator(_grid, this);
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
