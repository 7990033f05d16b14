/*
 * Applies one format entry's settings to a report grid column, one method per setting. Most
 * methods leave the column unchanged when their setting is empty, zero or false; HideColumn sets
 * visibility either way.
 */
using B1Dashboard.Control.LinkedButton;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace B1Dashboard.View.Widgets.SqlReportGridWidget.Control
{
    public class SqlReportGridColumnFormatController
    {
        public void UpdateCaption(GridColumn column, string caption)
        {
            if (!string.IsNullOrWhiteSpace(caption))
                column.Caption = caption;
        }

        public void AddGoldenArrowToColumn(GridControl gridControl, GridView gridView, GridColumn gridColumn, UniversalFunctions.Functions.SqlReport.Model.FormatEntry entry)
        {
            // An empty type or the bare "LB:" marker adds no link button.
            if (string.IsNullOrWhiteSpace(entry.GoldenArrowType) || entry.GoldenArrowType == @"LB:")
                return;

            var ga = new RepositoryItemGoldenArrow
            {
                ObjectType = entry.GoldenArrowType,
                MultiObjectTypeColumn = -1,
                PrimaryKeyColumn = -1
            };

            if (entry.GoldenArrowType == @"MULTI:")
            {
                // Entry columns count from 1 and the repository item's from 0, so column 3 becomes
                // index 2; for any other type both stay -1.
                ga.MultiObjectTypeColumn = entry.GoldenArrowObjectTypeColumn - 1;
                ga.PrimaryKeyColumn = entry.GoldenArrowPrimaryKeyColumn - 1;
            }

            gridControl.RepositoryItems.Add(ga);

            gridView.AllowLinkButtonPress(gridColumn, ga);
        }

        public void MakeColumnRightJustified(GridColumn column, bool rightJustified)
        {
            if (rightJustified)
                column.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
        }

        public void HideColumn(GridColumn column, bool hide)
        {
            // Unlike the other setters, this one also shows the column again when hide is false.
            column.Visible = !hide;
        }

        public void SetColumnWidth(GridColumn column, int width)
        {
            // A zero or negative width keeps the current width.
            if (width > 0)
                column.Width = width;
        }

        public void MakeSumColumn(GridView gridView, GridColumn column, bool isSumColumn)
        {
            if (!isSumColumn)
                return;

            gridView.OptionsView.ShowFooter = true;
            column.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            column.SummaryItem.DisplayFormat = @"{0:n2}";
        }
    }
}
