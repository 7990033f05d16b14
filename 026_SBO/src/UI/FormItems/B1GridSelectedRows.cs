/*
 * Wraps the SDK's SelectedRows collection for a grid, passing the index-based calls straight
 * through and turning selected row indexes into B1GridRow objects. FirstOrDefault and enumeration
 * both build rows from the grid and row collection given to the constructor, so those two must
 * belong to the same grid as the selection.
 */
using SAPbouiCOM;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SBO.UI.FormItems
{
    public class B1GridSelectedRows : IEnumerable<B1GridRow>
    {
        /// <summary>
        /// Kept only to be handed to each B1GridRow built here and to the enumerator; the selection
        /// itself lives in InnerSelectedRows.
        /// </summary>
        private readonly B1Grid _grid;
        private readonly B1GridRows _b1GridRows;

        public SelectedRows InnerSelectedRows { get; private set; }

        internal B1GridSelectedRows(B1Grid grid, B1GridRows b1GridRows, SelectedRows innerSelectedRows)
        {
            this._grid = grid;
            this._b1GridRows = b1GridRows;
            InnerSelectedRows = innerSelectedRows;
        }
        
        public int Item(int index, BoOrderType orderType)
        {
            return InnerSelectedRows.Item(index, orderType);
        }

        public void Add(int rowIndex)
        {
            InnerSelectedRows.Add(rowIndex);
        }

        public void Remove(int rowIndex)
        {
            InnerSelectedRows.Remove(rowIndex);
        }

        public void AddRange(int rowIndex, int rowCount)
        {
            InnerSelectedRows.AddRange(rowIndex, rowCount);
        }

        public void Clear()
        {
            InnerSelectedRows.Clear();
        }

        public int Count
        {
            get { return InnerSelectedRows.Count; }
        }

        public B1GridRow FirstOrDefault()
        {
            return this.FirstOrDefault(0, BoOrderType.ot_RowOrder);
        }

        /// <summary>
        /// Only an empty selection returns null; for any other count the index and order go
        /// unchecked to Item, and the row index it returns is wrapped as a B1GridRow.
        /// </summary>
        public B1GridRow FirstOrDefault(int index, BoOrderType selectionOrder)
        {
            if (Count == 0)
            {
                return null;
            }
            else
            {
                int rowIndex = InnerSelectedRows.Item(index, selectionOrder);
                return new B1GridRow(_grid, this._b1GridRows, rowIndex);
            }
        }

        public IEnumerator<B1GridRow> GetEnumerator()
        {
            // Passes this wrapper together with the same grid and row collection that
            // FirstOrDefault uses to build its rows.
            return new B1GridSelectedRowsEnumerator(this._grid, this._b1GridRows, this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
