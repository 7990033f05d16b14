using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SBO.UI;

namespace B1Dashboard.Control.LinkedButton
{
    /// <summary>
    /// The golden arrow of a grid column: opens the client's window of the row's object.
    /// ObjectType is the object type (or "MULTI:" when MultiObjectTypeColumn holds it per row);
    /// PrimaryKeyColumn is the absolute index of the column holding the key (-1: the cell itself).
    /// </summary>
    public class RepositoryItemGoldenArrow : RepositoryItem
    {
        public string ObjectType { get; set; }
        public int MultiObjectTypeColumn { get; set; }
        public int PrimaryKeyColumn { get; set; }

        /// <summary>Opens the object of the given row, as the client's linked button does.</summary>
        public void Open(GridView view, int rowHandle, GridColumn column)
        {
            var objectType = MultiObjectTypeColumn >= 0
                ? Convert.ToString(view.GetRowCellValue(rowHandle, view.Columns[MultiObjectTypeColumn]))
                : ObjectType;
            var keyColumn = PrimaryKeyColumn >= 0 ? view.Columns[PrimaryKeyColumn] : column;
            var key = Convert.ToString(view.GetRowCellValue(rowHandle, keyColumn));
            if (!string.IsNullOrEmpty(objectType) && !string.IsNullOrEmpty(key))
            {
                Connection.SboApplication.OpenForm(objectType, key);
            }
        }
    }

    public static class GoldenArrowExtensions
    {
        /// <summary>Shows the golden arrow in the column and opens the row's object when a cell of the column is pressed.</summary>
        public static void AllowLinkButtonPress(this GridView view, GridColumn column, RepositoryItemGoldenArrow goldenArrow)
        {
            column.ColumnEdit = goldenArrow;
            view.MouseDown += (sender, e) =>
            {
                var hit = view.CalcHitInfo(e.Location);
                if (hit.InRowCell)
                {
                    goldenArrow.Open(view, hit.RowHandle, column);
                }
            };
        }
    }
}
