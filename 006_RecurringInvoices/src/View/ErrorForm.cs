/*
 * Builds a new sizable form that lists the errors it is given in a grid, with a caption above the
 * grid and an OK button. Each Error becomes one row showing its entry number, customer code,
 * customer name and description. The form and its data table are created from scratch on every
 * call.
 */
using System.Collections.Generic;
using RecurringInvoices.LRF;
using RecurringInvoices.Model;
using SAPbouiCOM;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.FormItems;

namespace RecurringInvoices.View
{
    /// <summary>
    /// Lists the templates the invoice wizard could not invoice, with the error the company
    /// returned for each (form type BOY_FAK_FEJL).
    /// </summary>
    internal static class ErrorForm
    {
        public const string FormType = "BOY_FAK_FEJL";

        private struct Columns
        {
            public const string DocEntry = "DocEntry";
            public const string CardCode = "CardCode";
            public const string CardName = "CardName";
            public const string Description = "Description";
        }

        internal static void OpenForm(List<Error> errors)
        {
            B1Form form = new B1Form(Translation.ErrorResult, FormType, BoFormBorderStyle.fbs_Sizable, 600, 300, false);

            B1DataTable dataTable = form.DataTables.Add("BOY_FEJL");
            dataTable.Columns.Add(Columns.DocEntry, BoFieldsType.ft_AlphaNumeric, 50);
            dataTable.Columns.Add(Columns.CardCode, BoFieldsType.ft_AlphaNumeric, 15);
            dataTable.Columns.Add(Columns.CardName, BoFieldsType.ft_AlphaNumeric, 100);
            dataTable.Columns.Add(Columns.Description, BoFieldsType.ft_AlphaNumeric, 254);
            // All rows are added in one call and then filled by index, so row i always shows
            // errors[i]; an empty list gives a grid with no rows.
            dataTable.Rows.Add(errors.Count);
            for (int i = 0; i < errors.Count; i++)
            {
                // DocEntry goes into an alphanumeric column of length 50, so the grid shows it as
                // text.
                dataTable.SetValue(Columns.DocEntry, i, errors[i].DocEntry);
                dataTable.SetValue(Columns.CardCode, i, errors[i].CardCode);
                dataTable.SetValue(Columns.CardName, i, errors[i].CardName);
                dataTable.SetValue(Columns.Description, i, errors[i].Description);
            }

            form.StaticTexts.Add("BOY_FEJLT", Translation.FollowingErrorsWereFound, 560);
            form.Grids.Add("BOY_FEJLG", dataTable, 560, 200, BoMatrixSelect.ms_None);
            form.Buttons.AddOk();
        }
    }
}
