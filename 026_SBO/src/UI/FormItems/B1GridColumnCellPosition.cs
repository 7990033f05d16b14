/*
 * Pairs a UI API cell position with the wrapping grid, so a caller holding a cell can reach that
 * cell's column wrapper in whichever typed form it needs. ColumnIndex and RowIndex are read from
 * the cell position on each access. Every column accessor uses ColumnIndex to index one of the
 * grid's column collections.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1GridColumnCellPosition
    {
        //	====================
        //	PRIVATE VARIABLES
        //	====================
        private readonly CellPosition _cellPosition;
        private readonly B1Grid _grid;

        //	====================
        //	CONSTRUCTOR
        //	====================
        public B1GridColumnCellPosition(CellPosition cellPosition, B1Grid grid)
        {
            _cellPosition = cellPosition;
            _grid = grid;
        }

        public B1GridColumn Column
        {
            get { return _grid.Columns[ColumnIndex]; }
        }
        public B1GridColumnEditText ColumnEditText
        {
            // Uses the same index as Column, looked up in the grid's edit-text collection; the
            // other typed accessors do the same with their own collections.
            get { return _grid.EditTextColumns[ColumnIndex]; }
        }
        public B1GridColumnComboBox ColumnComboBox
        {
            get { return _grid.ComboBoxColumns[ColumnIndex];}
        }
        public B1GridColumnCheckBox ColumnCheckBox
        {
            get { return _grid.CheckBoxColumns[ColumnIndex]; }
        }
        public B1GridColumnPicture ColumnPicture
        {
            get { return _grid.PictureColumns[ColumnIndex];}
        }
        public int ColumnIndex
        {
            get { return ((ICellPosition) _cellPosition).ColumnIndex; }
        }
        public int RowIndex
        {
            get { return ((ICellPosition) _cellPosition).rowIndex; }
        }
    }
}
