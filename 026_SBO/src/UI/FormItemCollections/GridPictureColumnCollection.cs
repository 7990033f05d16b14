using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Represents a collection of columns on a grid
    /// </summary>
    public class GridPictureColumnCollection : GridColumnCollection
    {
        /// <summary>
        /// Every lookup through this collection retypes the column as a picture column before
        /// returning it, as the edit text collection does.
        /// </summary>
        public GridPictureColumnCollection(Grid innerGrid)
            : base(innerGrid)
        {
        }

        public new B1GridColumnPicture this[string colUid]
        {
            get
            {
                try
                {
                    InnerColumns.Item(colUid).Type = BoGridColumnType.gct_Picture;
                    return new B1GridColumnPicture((PictureColumn)InnerColumns.Item(colUid));
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting PictureColumn with UID: {0} ({1})", colUid, ex.Message));
                }
            }
        }

        public new B1GridColumnPicture this[int index]
        {
            get
            {
                try
                {
                    InnerColumns.Item(index).Type = BoGridColumnType.gct_Picture;
                    return new B1GridColumnPicture((PictureColumn)InnerColumns.Item(index));
                }
                catch (Exception ex)
                {
                    throw new Exception(string.Format("Error getting PictureColumn with Index: {0} ({1})", index, ex.Message));
                }
            }
        }
    }
}
