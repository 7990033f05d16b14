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
        /// No typed indexers here, so lookups return plain B1GridColumn wrappers from the base
        /// class.
        /// </summary>
        public GridPictureColumnCollection(Grid innerGrid)
            : base(innerGrid)
        {
        }
    }
}
