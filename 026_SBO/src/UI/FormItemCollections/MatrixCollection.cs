using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Creates matrix items and wraps them in B1Matrix; columns have to be added afterwards through
    /// the wrapper.
    /// </summary>
    public class MatrixCollection : ItemCollection
    {

        public MatrixCollection(B1Form innerB1Form) : base(innerB1Form)
        {
        }


        /// <summary>
        /// Adds a matrix item to the form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public B1Matrix Add(string itemUid, int width, int height)
        {
            // No selection mode is set in this overload, so the matrix keeps the default.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_MATRIX);
            item.Width = width;
            item.Height = height;
            return new B1Matrix(item, InnerB1Form);
        }

        /// <summary>
        /// Adds a matrix item to the form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="selectionMode"></param>
        /// <returns></returns>
        public B1Matrix Add(string itemUid, int width, int height, BoMatrixSelect selectionMode)
        {
            // The cast to Matrix only works because the item was just created as it_MATRIX.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_MATRIX);
            item.Width = width;
            item.Height = height;
            ((Matrix)item.Specific).SelectionMode = selectionMode;
            return new B1Matrix(item, InnerB1Form);
        }

        /// <summary>
        /// Adds a matrix item to the form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public B1Matrix AddToPane(int panelevel, string itemUid, int width, int height)
        {
            // The pane level goes to CreateItem; -1 means all panes.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_MATRIX, panelevel);
            item.Width = width;
            item.Height = height;
            return new B1Matrix(item, InnerB1Form);
        }

        /// <summary>
        /// Adds a matrix item to the form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="selectionMode"></param>
        /// <returns></returns>
        public B1Matrix AddToPane(int panelevel, string itemUid, int width, int height, BoMatrixSelect selectionMode)
        {
            // Same as the pane overload above, plus the selection mode.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_MATRIX, panelevel);
            item.Width = width;
            item.Height = height;
            ((Matrix)item.Specific).SelectionMode = selectionMode;
            return new B1Matrix(item, InnerB1Form);
        }

        /// <summary>
        /// Hides the base indexer to return a B1Matrix, using the same cached, retrying lookup.
        /// </summary>
        public new B1Matrix this[string itemUid]
        {
            get { return new B1Matrix(GetItem(itemUid), InnerB1Form); }
        }
    }
}
