/*
 * Moves focus to the field that should run a formatted search, optionally sends keystrokes there,
 * then activates menu 7425 with that focus in place. The field is the target item, a column of the
 * target matrix, or formattedSearchField when no target is given.
 */
using SAPbouiCOM;
using FunctionButtons.LRF;
using SBO.UI;

namespace FunctionButtons.View.FunctionExecution
{
    public static class FormattedSearch
    {
        #region Methods

        public static void Execute(string target, string formattedSearchField, string targetColumn,
                                        string targetIdentifier, B1Form eventForm)
        {
            if (target == string.Empty)
            {
                eventForm.Items[formattedSearchField].Focus();
            }
            else if (targetColumn != string.Empty)
            {
                // The row is taken from the selection in matrix 38, and row 1 is used when no row
                // is selected (-1).
                int rowIndex = eventForm.Matrixes["38"].GetNextSelectedRow();
                eventForm.Matrixes[target].Columns[targetColumn].Focus(rowIndex != -1 ? rowIndex : 1);
            }
            else
            {
                eventForm.Items[target].Focus();
            }

            if (targetIdentifier != string.Empty)
            {
                Connection.SboApplication.SendKeys(targetIdentifier);
            }

            B1MenuItem.ActivateMenuItem("7425");
        }

        #endregion Methods
    }
}
