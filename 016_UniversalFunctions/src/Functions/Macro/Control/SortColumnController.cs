/*
 * Sorts a grid or matrix column on a form as a macro step. The argument names a column keyword and
 * an optional order, and the keyword is resolved to an item uid and a column uid. The form is
 * frozen and switched to the item's pane if it has one. The column title's sort is then invoked,
 * after which the pane is restored and the form unfrozen. Sort failures and unsortable columns are
 * reported on the status bar instead of propagating.
 */
using System;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.Logging;
using SBO.UI;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.Macro.Control;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class SortColumnController
    {
        /// <summary>
        /// Order words accepted after the pipe, compared case-insensitively.
        /// </summary>
        private struct Sorting
        {
            public const string Ascending = "ASC";
            public const string Descending = "DESC";
        }

        public static void SortColumnCommand(IFunctionActivationArguments activationArguments, B1Form eventForm, string arguments)
        {
            try
            {
                // Frozen first so the pane switch and sort happen without intermediate redraws;
                // both the normal path and the outer catch unfreeze it.
                eventForm.Freeze();

                int originalPaneLevel = eventForm.PaneLevel;

                string[] argumentSplit = arguments.Split('|');
                string columnKeyword;
                string order;
                // "CardCode|desc" gives descending; a lone keyword, or three or more parts, uses
                // the first part with ascending.
                if (argumentSplit.Length == 2)
                {
                    columnKeyword = argumentSplit[0].Trim();
                    order = argumentSplit[1].Trim();
                }
                else
                {
                    columnKeyword = argumentSplit[0].Trim();
                    order = Sorting.Ascending;
                }

                // An order word other than ASC or DESC leaves gst_None, so the sort is called with
                // no direction.
                BoGridSortType sortType = BoGridSortType.gst_None;

                string orderUpper = order.ToUpperInvariant();
                switch (orderUpper)
                {
                    case Sorting.Ascending:
                        sortType = BoGridSortType.gst_Ascending;
                        break;
                    case Sorting.Descending:
                        sortType = BoGridSortType.gst_Descending;
                        break;
                }

                string keyword, itemUid, colUid, colType, row;

                DynamicItemData.GetItemColumnAndTypeByKeyword(columnKeyword, out keyword, out itemUid, out colUid, out colType,
                    out row);
                SBO.UI.FormItems.B1Item formItem = eventForm.Items[itemUid];

                // A nonzero FromPane moves the form to the item's pane; the level saved above is
                // put back after the sort.
                if(formItem.FromPane != 0)
                {
                    eventForm.PaneLevel = formItem.FromPane;
                }

                BoFormItemTypes boFormItemType = formItem.Type;
                // Items that are neither grid nor matrix fall through with no sort and no message.
                switch (boFormItemType)
                {
                    case BoFormItemTypes.it_GRID:
                        {
                            var gridColumns = eventForm.Grids[itemUid].Columns;
                            // TitleObject must be cast to IColumnTitle to read Sortable and call
                            // Sort.
                            if(((SAPbouiCOM.IColumnTitle)gridColumns[colUid].TitleObject).Sortable)
                            {
                                // Caught here so a failed sort is reported and logged while the
                                // pane is still restored and the form unfrozen.
                                try
                                {
                                    ((SAPbouiCOM.IColumnTitle)gridColumns[colUid].TitleObject).Sort(sortType);
                                }
                                catch (Exception ex)
                                {
                                    Notification.StatusbarError (LRF.Translation.MacroCouldNotSortTheColumn + " " + ex.Message);
                                    Log.WriteDefaultLogEntry(ex.ToString());
                                }
                            }
                            else
                            {
                                Notification.StatusbarError(LRF.Translation.MacroThisColumnIsNotSortable);
                            }
                            break;
                        }
                    case BoFormItemTypes.it_MATRIX:
                        {
                            var matrixColumns = eventForm.Matrixes[itemUid].Columns;
                            if(((SAPbouiCOM.IColumnTitle)matrixColumns[colUid].TitleObject).Sortable)
                            {
                                try
                                {
                                    ((SAPbouiCOM.IColumnTitle)matrixColumns[colUid].TitleObject).Sort(sortType);
                                }
                                catch (Exception ex)
                                {
                                    Notification.StatusbarError ("Macro: Could not sort the column " + ex.Message);
                                    Log.WriteDefaultLogEntry(ex.ToString());
                                }
                            }
                            else
                            {
                                Notification.StatusbarError(LRF.Translation.MacroThisColumnIsNotSortable);
                            }
                            break;
                        }
                }

                eventForm.PaneLevel = originalPaneLevel;

                eventForm.UnFreeze();
            }
            catch (Exception)
            {
                // Any other exception still unfreezes the form before being rethrown unchanged.
                eventForm.UnFreeze();
                throw;
            }

        }
    }
}
