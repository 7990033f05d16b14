using System.Collections;
using System.Collections.Generic;

namespace SBO.UI.FormItems
{
    /// <summary>
    ///     Represents a SAP B1 enumeratable datasource.
    /// </summary>
    public class B1DBDatasourceEnumearble : IEnumerable<B1DBDatasourceRow>
    {
        /// <summary>
        /// Each call to GetEnumerator starts a fresh pass over this datasource, so the sequence can
        /// be walked more than once.
        /// </summary>
        private readonly B1DBDatasource _b1DbDatasource;

        /// <summary>
        ///     Initializes a new instance of the <see cref="B1DBDatasourceEnumearble" /> class.
        /// </summary>
        /// <param name="b1DbDatasource">The b1 db datasource.</param>
        internal B1DBDatasourceEnumearble(B1DBDatasource b1DbDatasource)
        {
            _b1DbDatasource = b1DbDatasource;
        }

        #region IEnumerable<B1DBDatasourceRow> Members

        /// <summary>
        ///     Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        ///     A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<B1DBDatasourceRow> GetEnumerator()
        {
            // The enumerator takes the row count when it is created, not when this object was
            // built.
            return new B1DBDatasourceEnumerator(_b1DbDatasource);
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        ///     Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        ///     An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic path goes through the generic one so both yield the same rows.
            return GetEnumerator();
        }

        #endregion
    }
}
