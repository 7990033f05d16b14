/*
 * Groups a list of B1DataTableColumn values as one row, holding the given list by reference.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using SBO.DataAccess;

namespace SBO.UI.FormItems
{
    public class B1DataTableRow
    {
        public List<B1DataTableColumn> Columns { get; private set; }

        public B1DataTableRow(List<B1DataTableColumn> columns)
        {
            Columns = columns;
        }
    }
}
