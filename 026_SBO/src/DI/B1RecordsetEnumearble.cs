/*
 * Makes a B1Recordset usable in foreach; each GetEnumerator call builds a new
 * B1RecordsetEnumerator over the same shared recordset, which rewinds it to the first record.
 */
using System.Collections.Generic;

namespace SBO.DI
{
    public class B1RecordsetEnumearble : IEnumerable<B1RecordsetRow>
    {
        private readonly B1Recordset _recordset;
        internal B1RecordsetEnumearble(B1Recordset recordset)
        {
            _recordset = recordset;
        }

        public IEnumerator<B1RecordsetRow> GetEnumerator()
        {
            return new B1RecordsetEnumerator(_recordset);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
