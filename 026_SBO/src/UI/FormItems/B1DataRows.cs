/*
 * Wraps a B1DataTable's SAPbouiCOM row collection. The IDataRows object is fetched on first use
 * and then reused by Add, Remove, Clear, Count and Offset. Enumeration gives B1DataRowEnumerator
 * the table and the current Count, and it produces one B1DataRow for each index from 0 to Count
 * minus one.
 */
using System.Collections;
using System.Collections.Generic;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1DataRows : IEnumerable<B1DataRow>
    {
        private IDataRows cachedRows;

        public B1DataTable InnerB1DataTable { get; private set; }


        internal B1DataRows(B1DataTable innerB1DataTable)
        {
            InnerB1DataTable = innerB1DataTable;
        }


        public void Add(int count = 1)
        {
            GetCachedRows().Add(count);
        }

        private IDataRows GetCachedRows()
        {
            // The Rows object is read from the table only on the first call and cached, so every
            // later call reuses that same reference.
            return cachedRows ?? (cachedRows = InnerB1DataTable.InnerDataTable.Rows);
        }

        public void Remove(int index)
        {
            GetCachedRows().Remove(index);
        }

        public void Clear()
        {
            GetCachedRows().Clear();
        }

        public int Count
        {
            get { return GetCachedRows().Count; }
        }

        public int Offset
        {
            get { return GetCachedRows().Offset; }
            set { GetCachedRows().Offset = value; }
        }


        public IEnumerator<B1DataRow> GetEnumerator()
        {
            // Count is captured here, so rows added or removed while iterating do not change how
            // many items are produced.
            return new B1DataRowEnumerator(InnerB1DataTable, Count);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class B1DataRowEnumerator : IEnumerator<B1DataRow>
    {
        private readonly B1DataTable _innerDataTable;
        private readonly int _count;
        private int _counter;
        private int _offSet;

        public B1DataRowEnumerator(B1DataTable innerDataTable, int count)
        {
            _innerDataTable = innerDataTable;
            _count = count;
            _counter = 0;
        }

        public void Dispose()
        {
        }

        public bool MoveNext()
        {
            if (_counter < _count)
            {
                _counter++;
                // With a count of 3, successive calls give offsets 0, 1 and 2; the fourth call
                // returns false and leaves the offset at 2.
                _offSet = _counter - 1;

                return true;
            }

            return false;
        }

        public void Reset()
        {
            _counter = 0;
            _offSet = 0;
        }

        public B1DataRow Current
        {
            // A new B1DataRow is built on each read, and before the first MoveNext the offset is
            // 0.
            get { return new B1DataRow(_innerDataTable, _offSet); }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }
    }
}
