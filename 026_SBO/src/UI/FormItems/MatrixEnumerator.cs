/*
 * Walks a B1Matrix's visible rows by 1-based index, yielding a B1MatrixRow for each one. All
 * yielded rows share a single column cache.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SBO.UI.FormItems
{
    public class MatrixEnumerator : IEnumerator<B1MatrixRow>
    {
        private readonly B1Matrix _b1Matrix;
        private int _counter;
        private readonly Dictionary<string, B1Column> _cachedColumns;
        /// <summary>
        /// Taken once at construction, so rows added or removed during enumeration do not change
        /// how many rows are visited.
        /// </summary>
        private readonly int _visualRowCount;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MatrixEnumerator(B1Matrix b1Matrix)
        {
            this._b1Matrix = b1Matrix;
            _visualRowCount = _b1Matrix.VisualRowCount;
            _cachedColumns = new Dictionary<string, B1Column>();
            _counter = 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }

        /// <summary>
        /// Increments before returning true. With 3 visible rows, Current gives indices 1, 2 and 3,
        /// and the fourth call returns false with the counter left at 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MoveNext()
        {
            if (_counter < _visualRowCount)
            {
                _counter++;
                return true;
            }
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            _counter = 0;
        }

        /// <summary>
        /// Makes a new row object on every read; before the first MoveNext, or after Reset, that
        /// row carries index 0.
        /// </summary>
        public B1MatrixRow Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new B1MatrixRow(_b1Matrix, _counter, _cachedColumns); }
        }

        object IEnumerator.Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Current; }
        }
    }
}
