using System;
using System.Collections;
using System.Collections.Generic;

namespace SBO.UI.FormItems
{
    /// <summary>
    ///     Represents the enumerator for a SAP B1 enumeratable datasource.
    /// </summary>
    public class B1DBDatasourceEnumerator : IEnumerator<B1DBDatasourceRow>
    {
        /// <summary>
        /// The enumerator keeps only a position; every value is read from the datasource at the
        /// moment a row method is called.
        /// </summary>
        private readonly B1DBDatasource _b1DbDatasource;
        private int _counter;
        private int _offset;
        private readonly int _size;

        /// <summary>
        ///     Initializes a new instance of the <see cref="B1DBDatasourceEnumerator" /> class.
        /// </summary>
        /// <param name="b1DbDatasource">The b1 db datasource.</param>
        internal B1DBDatasourceEnumerator(B1DBDatasource b1DbDatasource)
        {
            _b1DbDatasource = b1DbDatasource;
            // The row count is read once here, so rows added or removed after the enumerator is
            // created are not seen; a shrinking source can leave offsets past the end.
            _size = _b1DbDatasource.Size;
            _counter = 0;
        }

        #region IEnumerator<B1DBDatasourceRow> Members

        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        ///     Advances the enumerator to the next element of the collection.
        /// </summary>
        /// <returns>
        ///     true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of
        ///     the collection.
        /// </returns>
        /// <exception cref="T:System.InvalidOperationException">
        ///     The collection was modified after the enumerator was created.
        /// </exception>
        public bool MoveNext()
        {
            // As long as the counter does not exceed the 
            // size of the row collection, move next.
            if (_counter < _size)
            {
                // Resets the offset to the current index.
                _counter++;
                // The offset trails the counter by one, so the first call yields offset 0 and,
                // with a size of 3, the calls yield offsets 0, 1 and 2 before returning false.
                _offset = _counter - 1;

                return true;
            }

            // An empty source has a size of 0, so the first call already returns false and no row
            // is produced.
            return false;
        }

        /// <summary>
        ///     Sets the enumerator to its initial position, which is before the first element in the collection.
        /// </summary>
        /// <exception cref="T:System.InvalidOperationException">
        ///     The collection was modified after the enumerator was created.
        /// </exception>
        public void Reset()
        {
            // Resets the current row.
            _offset = 0;
            // Both fields go back to zero so the next call to MoveNext yields offset 0 again.
            _counter = 0;
        }

        /// <summary>
        ///     Gets the element in the collection at the current position of the enumerator.
        /// </summary>
        /// <returns>
        ///     The element in the collection at the current position of the enumerator.
        /// </returns>
        public B1DBDatasourceRow Current
        {
            // A new row object is built on every read, so two reads of Current give distinct
            // objects that point at the same offset.
            get { return new B1DBDatasourceRow(_b1DbDatasource, _offset); }
        }

        #endregion

        #region IEnumerator Members

        /// <summary>
        ///     Gets the element in the collection at the current position of the enumerator.
        /// </summary>
        /// <returns>
        ///     The element in the collection at the current position of the enumerator.
        /// </returns>
        object IEnumerator.Current
        {
            get { return Current; }
        }

        #endregion
    }
}
