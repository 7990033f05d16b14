/*
 * Builds and fills the result window in one pass. It creates the form, adds a four-column data
 * table, binds a grid to it, and loads the given entries into it. The form is frozen while items
 * are added and is always unfrozen again in finally, even if a step throws.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.FormItems;
using Toolbox.Model;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;

namespace Toolbox.View
{
    /// <summary>
    /// Lists the open documents of a business partner or item that was just made inactive
    /// (RelatedEntries): document kind, number and entry, one row each.
    /// </summary>
    public class OpenRelatedItemAndBpEntries
    {
        public const string FormType = "BOY_TOOLBOX_ORE";
        private const string GridUid = "BOY_1";

        public OpenRelatedItemAndBpEntries(List<RelatedEntriesDataTableModel> entries)
        {
            var form = new B1Form(SboTranslation.Open + " " + SboTranslation.Documents, FormType, BoFormBorderStyle.fbs_Sizable, 400, 300, true);
            try
            {
                form.Freeze();
                B1DataTable dataTable = form.DataTables.Add("BOY_D1");
                dataTable.Columns.Add("BOY_D1B", BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add("BOY_D1C", BoFieldsType.ft_Integer, 11);
                dataTable.Columns.Add("BOY_D1A", BoFieldsType.ft_Integer, 11);
                // The columns are added in the order B, C, A, D, which is the left-to-right order
                // the grid shows them in.
                dataTable.Columns.Add("BOY_D1D", BoFieldsType.ft_AlphaNumeric, 20);

                // The 380×240 grid sits inside the 400×300 form with a 5-pixel margin after the
                // Move.
                B1Grid grid = form.Grids.Add(GridUid, dataTable, 380, 240, BoMatrixSelect.ms_None);
                grid.Move(5, 5);
                // Each entry must be an IB1Object, or Cast throws when LoadData enumerates the
                // list.
                dataTable.LoadData(entries.Cast<IB1Object>(), true, B1DataTableLoadMethod.Code);
                grid.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }
    }
}
