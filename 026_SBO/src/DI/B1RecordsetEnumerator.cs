/*
 * Walks a B1Recordset forward one record per MoveNext by moving the recordset's own cursor rather
 * than copying rows, so each yielded row reads whichever record the cursor is on at that moment.
 */
using System.Collections;
using System.Collections.Generic;

namespace SBO.DI
{
    public class B1RecordsetEnumerator : IEnumerator<B1RecordsetRow>
    {
        private readonly B1Recordset _recordset;
        private int _counter;
        private bool _first;
        private readonly int _recordCount;
        internal B1RecordsetEnumerator(B1Recordset recordset)
        {
            _recordset = recordset;
            _recordset.MoveFirst();
            // The count is taken once, so the number of MoveNext calls that return true is fixed
            // when enumeration starts.
            _recordCount = _recordset.RecordCount;
            _counter = 0;
            _first = true;
        }

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            if (_counter < _recordCount)
            {
                _counter++;
                // The constructor already moved to the first record, so the first MoveNext only
                // counts it and later calls advance the cursor; with RecordCount 3, MoveNext
                // returns true three times, then false.
                if (_first)
                {
                    _first = false;
                }
                else
                {
                    _recordset.MoveNext();
                }
                return true;
            }
            return false;
        }

        public void Reset()
        {
            _recordset.MoveFirst();
            _counter = 0;
            _first = true;
        }

        /// <summary>
        /// Each access wraps the live recordset, so a row kept after a later MoveNext reads the new
        /// current record, not the one it was taken from.
        /// </summary>
        public B1RecordsetRow Current { get { return new B1RecordsetRow(_recordset); } }

        object IEnumerator.Current { get { return Current; } }
    }
}
