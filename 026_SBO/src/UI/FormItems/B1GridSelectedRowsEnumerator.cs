/*
 * Walks the rows selected in a grid in selection order and yields a new B1GridRow wrapper for each
 * one. The number of selected rows is read once, when the enumerator is built. MoveNext then asks
 * the selected-rows object for the row index at each position and keeps it, so Current can wrap
 * that row each time it is read. Current only refers to a real row after MoveNext has returned
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1GridSelectedRowsEnumerator : IEnumerator<B1GridRow>
    {
        private readonly B1Grid _grid;
        private readonly B1GridRows _b1GridRows;
        private readonly B1GridSelectedRows _innerSelectedRows;
        private int _counter;
        private int _currentRowIndex;
        private readonly int _count;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal B1GridSelectedRowsEnumerator(B1Grid grid, B1GridRows b1GridRows, B1GridSelectedRows innerSelectedRows)
        {
            _grid = grid;
            _b1GridRows = b1GridRows;
            _innerSelectedRows = innerSelectedRows;
            // Rows selected or unselected after this point do not change how many steps MoveNext
            // allows.
            _count = _innerSelectedRows.Count;
            _counter = 0;
            _currentRowIndex = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MoveNext()
        {
            int count = _count;
            if (_counter < count)
            {
                // Maps the position to a grid row index. For example, with three selected rows,
                // _counter takes the values 0, 1 and 2, giving three indexes, and the fourth call
                // returns false.
                _currentRowIndex = _innerSelectedRows.Item(_counter, BoOrderType.ot_SelectionOrder);
                _counter++;
                return true;
            }

            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            // Only the position is rewound. _currentRowIndex keeps the last row until MoveNext
            // runs again.
            _counter = 0;
        }

        public B1GridRow Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new B1GridRow(_grid, _b1GridRows, _currentRowIndex); }
        }

        object IEnumerator.Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Current; }
        }
    }
}
