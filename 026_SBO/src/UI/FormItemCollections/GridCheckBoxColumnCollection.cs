/*
 * Exposes a grid's columns as check box columns by uid or index. Each requested column is
 * converted to the check box type before it is wrapped in B1GridColumnCheckBox.
 */
using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    public class GridCheckBoxColumnCollection : GridColumnCollection
    {
        public GridCheckBoxColumnCollection(SAPbouiCOM.Grid innerGrid)
            : base(innerGrid)
        {
        }
        public B1GridColumnCheckBox this[string colUid]
        {
            get
            {
                try
                {
                    // Setting Type on every read turns the column into a check box column, so the
                    // next Item call returns an object that can be cast to CheckBoxColumn. Reading
                    // the indexer therefore changes the grid. Any failure, including an unknown
                    // uid, is rethrown as a plain Exception that keeps only the message.
                    InnerColumns.Item(colUid).Type = BoGridColumnType.gct_CheckBox;
                    return new B1GridColumnCheckBox((CheckBoxColumn) InnerColumns.Item(colUid));
                }
                catch (Exception ex)
                {
                    throw new System.Exception(string.Format("Error getting CheckBoxColumn with UID: {0} ({1})", colUid, ex.Message));
                }
            }
        }


        /// <summary>
        /// new hides the base class integer indexer, so callers holding this type get check box
        /// wrappers. Through a GridColumnCollection reference, the base indexer is used instead.
        /// </summary>
        public new B1GridColumnCheckBox this[int index]
        {
            get
            {
                try
                {
                    InnerColumns.Item(index).Type = BoGridColumnType.gct_CheckBox;
                    return new B1GridColumnCheckBox((CheckBoxColumn)InnerColumns.Item(index));
                }
                catch (Exception ex)
                {
                    throw new System.Exception(string.Format("Error getting CheckBoxColumn with Index: {0} ({1})", index, ex.Message));
                }
            }
        }
    }
}
