/*
 * Enumerates a matrix's selected rows by repeatedly asking the matrix for the next selected row
 * from the current index, stopping when it answers -1. One column dictionary is created per
 * enumerator and handed to every row wrapper it yields, so rows from one pass share that cache.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1MatrixSelectedRowsEnumerator : IEnumerator<B1MatrixRow>
    {
        private readonly B1Matrix _matrix;
        private int _currentRowIndex;
        private readonly Dictionary<string, B1Column> _cachedColumns;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal B1MatrixSelectedRowsEnumerator(B1Matrix matrix)
        {
            _cachedColumns = new Dictionary<string, B1Column>();
            _matrix = matrix;
            _currentRowIndex = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MoveNext()
        {
            // Each result becomes the start index of the next call. The loop ends only when the
            // matrix returns -1, which leaves _currentRowIndex at -1.
            _currentRowIndex = _matrix.GetNextSelectedRow(_currentRowIndex, BoOrderType.ot_SelectionOrder);
            return _currentRowIndex != -1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            // Going back to 0 makes the next MoveNext search from the start again.
            _currentRowIndex = 0;
        }

        public B1MatrixRow Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new B1MatrixRow(_matrix, _currentRowIndex, _cachedColumns); }
        }

        object IEnumerator.Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Current; }
        }
    }
}
