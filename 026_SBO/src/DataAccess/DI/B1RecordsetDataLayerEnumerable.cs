/*
 * Exposes a sequence of recordset rows as data-layer reader rows by handing out adapter
 * enumerators. Every GetEnumerator call wraps the same stored enumerator, so all enumerations
 * share one position, and disposing one disposes that enumerator.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SBO.DI;

namespace SBO.DataAccess.DI
{
    internal class B1RecordsetDataLayerEnumerable : IEnumerable<IDataLayerReaderRow>
    {
        private readonly IEnumerator<B1RecordsetRow> _enumerator;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1RecordsetDataLayerEnumerable(IEnumerator<B1RecordsetRow> enumerator)
        {
            _enumerator = enumerator;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator<IDataLayerReaderRow> GetEnumerator()
        {
            // A new adapter is created each time, but over the one shared recordset enumerator.
            return new B1RecordsetDataLayerEnumerator(_enumerator);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
