/*
 * Makes a matrix enumerable row by row. Each enumeration gets a new MatrixEnumerator, so the
 * visible row count and the column cache are taken fresh each time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace SBO.UI.FormItems
{
    public class B1MatrixRows : IEnumerable<B1MatrixRow>
    {
        private readonly B1Matrix _b1Matrix;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1MatrixRows(B1Matrix b1Matrix)
        {
            this._b1Matrix = b1Matrix;
        }

        /// <summary>
        /// Builds a new B1MatrixSelectedRows over the same matrix on every read.
        /// </summary>
        public B1MatrixSelectedRows SelectedRows
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new B1MatrixSelectedRows(_b1Matrix); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator<B1MatrixRow> GetEnumerator()
        {
            return new MatrixEnumerator(_b1Matrix);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
