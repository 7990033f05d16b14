/*
 * Adapts an enumerator of recordset rows to the data-layer row interface. MoveNext, Reset and
 * Dispose are passed straight to the wrapped enumerator, and only Current is converted.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    internal class B1RecordsetDataLayerEnumerator : IEnumerator<IDataLayerReaderRow>
    {
        private readonly IEnumerator<B1RecordsetRow> _enumerator;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1RecordsetDataLayerEnumerator(IEnumerator<B1RecordsetRow> enumerator)
        {
            _enumerator = enumerator;
        }

        public IDataLayerReaderRow Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new B1RecordsetDataLayerReaderRow(_enumerator.Current); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // Disposes the wrapped enumerator, which may be shared with other adapters made by the
            // same enumerable.
            _enumerator.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool MoveNext()
        {
            return _enumerator.MoveNext();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reset()
        {
            _enumerator.Reset();
        }

        object IEnumerator.Current
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Current; }
        }
    }
}
