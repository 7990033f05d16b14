using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Represents a collection of columns on a grid
    /// </summary>
    public class GridComboBoxColumnCollection : GridColumnCollection
    {
        /// <summary>
        /// Every lookup through this collection retypes the column as a combo box before returning
        /// it.
        /// </summary>
        public GridComboBoxColumnCollection(Grid innerGrid) : base(innerGrid)
        {
        }

        /// <summary>
        /// Gets the grid column with the specificed index
        /// </summary>
        /// <param name="colUid">Name of the GridColumn to get</param>
        public new B1GridColumnComboBox this[string colUid]
        {
            get
            {
                try
                {
                    // Setting the type replaces the column object, so Item is called again below
                    // to get the retyped column for the cast.
                    InnerColumns.Item(colUid).Type = BoGridColumnType.gct_ComboBox;
                    return new B1GridColumnComboBox((ComboBoxColumn)InnerColumns.Item(colUid));
                }
                catch (Exception ex)
                {
                    // Retyping fails when the bound data table column does not fit a combo box,
                    // which is why this message points at the data table.
                    throw new Exception(string.Format("Error getting ComboBoxColumn with UID: {0} ({1}) - Please check that your datatable is a compatible type.", colUid, ex.Message));
                }
            }
        }

        /// <summary>
        /// Gets the grid column with the specificed index
        /// </summary>
        /// <param name="index">The index of the GridColumn to get</param>
        public new B1GridColumnComboBox this[int index]
        {
            get
            {
                try
                {
                    // This changes the grid itself as a side effect, not just the returned
                    // wrapper.
                    InnerColumns.Item(index).Type = BoGridColumnType.gct_ComboBox;
                    return new B1GridColumnComboBox((ComboBoxColumn)InnerColumns.Item(index));
                }
                catch (Exception ex)
                {
                    throw new Exception("Error getting ComboBoxColumn with Index: " + index + " (" + ex.Message + ")");
                }
            }
        }
    }
}
