/*
 * Presents a matrix's row selection as a collection. Reading, selecting, unselecting and clearing
 * are all passed through to the matrix, and enumeration is handed to
 * B1MatrixSelectedRowsEnumerator. Add and Remove choose the second argument of SelectRow or
 * UnSelectRow from the matrix's current selection mode. FirstOrDefault turns the matrix's -1
 * result into null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1MatrixSelectedRows : IEnumerable<B1MatrixRow>
    {
        private readonly B1Matrix _matrix;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal B1MatrixSelectedRows(B1Matrix matrix)
        {
            _matrix = matrix;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Item(int index, BoOrderType orderType)
        {
            // Returns whatever the matrix reports for this start index and order. FirstOrDefault
            // below treats -1 as "no selected row found".
            return _matrix.GetNextSelectedRow(index, orderType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Add(int rowIndex)
        {
            // The second argument is true only in ms_Single mode. ms_None, ms_NotSupported and
            // every other mode pass false, so the first case group and default act the same.
            switch (_matrix.SelectionMode)
            {
                case BoMatrixSelect.ms_None:
                case BoMatrixSelect.ms_NotSupported:
                    _matrix.SelectRow(rowIndex, false);
                    break;

                case BoMatrixSelect.ms_Single:
                    _matrix.SelectRow(rowIndex, true);
                    break;

                default:
                    _matrix.SelectRow(rowIndex, false);
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Remove(int rowIndex)
        {
            // Follows the same mode rule as Add: true only in ms_Single, false otherwise.
            switch (_matrix.SelectionMode)
            {
                case BoMatrixSelect.ms_None:
                case BoMatrixSelect.ms_NotSupported:
                    _matrix.UnSelectRow(rowIndex, false);
                    break;

                case BoMatrixSelect.ms_Single:
                    _matrix.UnSelectRow(rowIndex, true);
                    break;

                default:
                    _matrix.UnSelectRow(rowIndex, false);
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddRange(int rowIndex, int rowCount)
        {
            for (var i = 0; i < rowCount; i++)
            {
                // Unlike Add, this always passes true, whatever the selection mode. For example,
                // rowIndex 5 with rowCount 3 selects rows 5, 6 and 7. A rowCount of zero or less
                // selects nothing.
                _matrix.SelectRow(rowIndex + i, true);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            _matrix.ClearSelections();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1MatrixRow FirstOrDefault()
        {
            // Starts the search at index 0, in the order the rows were selected.
            return FirstOrDefault(0, BoOrderType.ot_SelectionOrder);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1MatrixRow FirstOrDefault(int index, BoOrderType selectionOrder)
        {
            var found = _matrix.GetNextSelectedRow(index, selectionOrder);
            // Each call gets its own empty column dictionary, so the returned row shares no column
            // cache with other rows.
            return found == -1 ? null : new B1MatrixRow(_matrix, found, new Dictionary<string, B1Column>());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator<B1MatrixRow> GetEnumerator()
        {
            // Every call returns a new enumerator that starts from index 0.
            return new B1MatrixSelectedRowsEnumerator(_matrix);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
