using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Represents a collection of columns on a grid
    /// </summary>
    public class GridEditTextColumnCollection : GridColumnCollection
    {
        /// <summary>
        /// Every lookup through this collection retypes the column as an edit text column before
        /// returning it.
        /// </summary>
        public GridEditTextColumnCollection(Grid innerGrid)
            : base(innerGrid)
        {
        }

        /// <summary>
        /// Gets the grid column with the specificed index
        /// </summary>
        /// <param name="colUid">Name of the GridColumn to get</param>
        public new B1GridColumnEditText this[string colUid]
        {
            get
            {
                try
                {
                    // The column is fetched again after the type change because the object fetched
                    // before it is not the edit text column.
                    InnerColumns.Item(colUid).Type = BoGridColumnType.gct_EditText;
                    return new B1GridColumnEditText((EditTextColumn)InnerColumns.Item(colUid));
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting EditTextColumn with UID: {0} ({1})", colUid, ex.Message));
                }
            }
        }

        /// <summary>
        /// Gets the grid column with the specificed index
        /// </summary>
        /// <param name="index">The index of the GridColumn to get</param>
        public new B1GridColumnEditText this[int index]
        {
            get
            {
                try
                {
                    // Looking up a column by index also retypes it on the grid, even if it had a
                    // different type before.
                    InnerColumns.Item(index).Type = BoGridColumnType.gct_EditText;
                    return new B1GridColumnEditText((EditTextColumn)InnerColumns.Item(index));
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting EditTextColumn with Index: {0} ({1})", index, ex.Message));
                }
            }
        }
    }
}
