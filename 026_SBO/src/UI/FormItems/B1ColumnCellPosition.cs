using System.Runtime.CompilerServices;
using SBO.UI.FormItems;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Pairs a grid cell position with its matrix so the column can be resolved as a wrapper
    /// object.
    /// </summary>
    public class B1ColumnCellPosition
    {
        private readonly B1Matrix _matrix;
        private readonly SAPbouiCOM.CellPosition _cellPosition;

        /// <summary>
        /// Initializes a new instance of the <see cref="B1ColumnCellPosition"/> class.
        /// </summary>
        /// <param name="cellPosition">The cell position.</param>
        /// <param name="matrix">The matrix.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public B1ColumnCellPosition(SAPbouiCOM.CellPosition cellPosition, B1Matrix matrix)
        {
            _cellPosition = cellPosition;
            _matrix = matrix;
        }

        /// <summary>
        /// Gets the column.
        /// </summary>
        /// <value>The column.</value>
        public B1Column Column
        {
            // Looks up the column by the position's column index on each read; the column object
            // is not cached.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _matrix.Columns[ColumnIndex]; }
        }

        /// <summary>
        /// Gets the index of the column.
        /// </summary>
        /// <value>The index of the column.</value>
        public int ColumnIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cellPosition.ColumnIndex; }
        }

        /// <summary>
        /// Gets the index of the row.
        /// </summary>
        /// <value>The index of the row.</value>
        public int RowIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _cellPosition.rowIndex; }
        }
    }
}
