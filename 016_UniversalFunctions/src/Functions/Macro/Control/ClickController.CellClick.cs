/*
 * Resolves which cell to click and performs the click. Both handlers first pass the column through
 * SetCorrectRowsHeaderColumn with the row-header keywords. One then takes the row from the keyword
 * via GetRow, and the other takes it from the activating event's TargetRow. ClickCell then clicks
 * a matrix cell, a grid cell, or the whole item for any other item type. A modifier of -1 stands
 * for no key held.
 */
using System;
using System.Globalization;
using System.Linq;
using SAPbouiCOM;
using SBO.UI.FormItems;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Control
{
    /// <summary>
    /// Clicks in a matrix or grid cell for CLICK and DOUBLECLICK (the rest of the class is in
    /// ClickController.cs).
    /// </summary>
    public static partial class ClickController
    {
        /// <summary>
        /// The keyword names the row ($[$item.col.type.row]): a row number, FIRST, LAST, LAST-1 or
        /// SELECTED, as in DynamicItemData.
        /// </summary>
        private static void HandleWhereRowWasSpecifiedInTheDyanmicSyntax(IFunctionActivationArguments activationArguments, bool doubleClick, string column, string rowheaderKeyword, string rowheaderKeywordAlternative, BoFormItemTypes itemType, string rowuid, B1Item item, int modifier)
        {
            // The column must be settled before the row is resolved, since ClickCell uses both.
            column = SetCorrectRowsHeaderColumn(activationArguments, column, rowheaderKeyword, rowheaderKeywordAlternative, itemType);
            ClickCell(activationArguments, doubleClick, column, itemType, GetRow(activationArguments, itemType, rowuid, item), item, modifier);
        }

        /// <summary>
        /// No row in the keyword: the row of the event the function was activated by is clicked.
        /// </summary>
        private static void HandleWithoutRowSpecified(IFunctionActivationArguments activationArguments, bool doubleClick, string column, string rowheaderKeyword, string rowheaderKeywordAlternative, BoFormItemTypes itemType, B1Item item, int modifier)
        {
            column = SetCorrectRowsHeaderColumn(activationArguments, column, rowheaderKeyword, rowheaderKeywordAlternative, itemType);
            ClickCell(activationArguments, doubleClick, column, itemType, activationArguments.CommonEvent.TargetRow, item, modifier);
        }

        private static void ClickCell(IFunctionActivationArguments activationArguments, bool doubleClick, string column, BoFormItemTypes itemType, int row, B1Item item, int modifier)
        {
            var form = activationArguments.CurrentForm;
            // -1 is mapped to mt_None; any other value is passed through unchanged as the key
            // modifier mask.
            var modifiers = modifier == -1 ? (int)BoModifiers.mt_None : modifier;
            switch (itemType)
            {
                case BoFormItemTypes.it_MATRIX:
                    // Matrix cells are clicked through the cell object, with the click type chosen
                    // from doubleClick.
                    form.Matrixes[item.UniqueID].Columns[column].Cells.Item(row).Click(doubleClick ? BoCellClickType.ct_Double : BoCellClickType.ct_Regular, modifiers);
                    break;
                case BoFormItemTypes.it_GRID:
                    // Grid columns take the row index, the double-click flag and the modifiers
                    // directly.
                    form.Grids[item.UniqueID].Columns[column].Click(row, doubleClick, modifiers);
                    break;
                default:
                    // For any other item type, the column, row and modifiers are ignored and the
                    // item itself is clicked.
                    item.Click(doubleClick);
                    break;
            }
        }

        private static int GetRow(IFunctionActivationArguments activationArguments, BoFormItemTypes itemType, string rowuid, B1Item item)
        {
            int row;
            // A numeric row is returned as written for both kinds, e.g. "3" gives 3, and it is
            // parsed with the invariant culture.
            if (int.TryParse(rowuid, NumberStyles.Integer, CultureInfo.InvariantCulture, out row))
                return row;

            var form = activationArguments.CurrentForm;
            if (itemType == BoFormItemTypes.it_MATRIX)
            {
                // Matrix rows are 1-based.
                var matrix = form.Matrixes[item.UniqueID];
                switch (rowuid)
                {
                    case "FIRST": return 1;
                    // With 10 visible rows, LAST gives 10 and LAST-1 gives 9.
                    case "LAST": return matrix.VisualRowCount;
                    case "LAST-1": return matrix.VisualRowCount - 1;
                    // Searching from -1 in selection order yields the first selected row.
                    case "SELECTED": return matrix.GetNextSelectedRow(-1, BoOrderType.ot_SelectionOrder);
                }
            }
            else if (itemType == BoFormItemTypes.it_GRID)
            {
                // Grid rows are 0-based.
                var rows = form.Grids[item.UniqueID].Rows;
                switch (rowuid)
                {
                    case "FIRST": return 0;
                    // With 10 rows, LAST gives 9 and LAST-1 gives 8.
                    case "LAST": return rows.Count - 1;
                    case "LAST-1": return rows.Count - 2;
                    // With no selection this returns -1; otherwise it returns the grid index of
                    // the first selected row.
                    case "SELECTED": return rows.SelectedRows.Count == 0 ? -1 : rows.SelectedRows.First().GridRowIndex;
                }
            }

            // This is reached for any other text, since the keywords are matched case-sensitively
            // ("first" fails), or for a named row on an item that is neither a matrix nor a grid.
            throw new ArgumentException("Unknown row: " + rowuid);
        }
    }
}
