/*
 * Walks grid row indexes from 0 to Count - 1 of a B1GridRows and builds a fresh B1GridRow at each
 * step. The row count is read once, at construction, so rows added afterwards are not visited.
 */
using System.Collections;
using System.Collections.Generic;

namespace SBO.UI.FormItems
{
    public class B1GridRowsEnumerator : IEnumerator<B1GridRow>
    {
        private readonly B1Grid _grid;
        private readonly B1GridRows _b1GridRows;

        private int _counter;
        private int _rowIndex;
        private readonly int _count;

        internal B1GridRowsEnumerator(B1Grid grid, B1GridRows b1GridRows)
        {
            _grid = grid;
            _b1GridRows = b1GridRows;
            _count = _b1GridRows.Count;

            _counter = 0;
            _rowIndex = 0;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// _counter counts the rows handed out so far, and _rowIndex is one less than it. With
        /// Count 3, successive calls give indexes 0, 1 and 2, and the fourth call returns false.
        /// </summary>
        public bool MoveNext()
        {
            if (_counter < _count)
            {
                _counter++;
                _rowIndex = _counter - 1;
                return true;
            }
            
            return false;
        }

        public void Reset()
        {
            _counter = 0;
        }

        /// <summary>
        /// Builds a new B1GridRow on every read, so each read starts with an empty DataTable index
        /// cache.
        /// </summary>
        public B1GridRow Current
        {
            get
            {
                return new B1GridRow(_grid, _b1GridRows, _rowIndex);
            }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
