using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// Creates and looks up grid items on one form, wrapping each SAP grid item in a B1Grid bound
    /// to that form.
    /// </summary>
    public class GridCollection : ItemCollection
    {
        public GridCollection(B1Form innerB1Form) : base(innerB1Form)
        {
        }

        /// <summary>
        /// Adds a grid item to the form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="dataTable"></param>
        /// <param name="collapsLevel"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="selectionMode"></param>
        /// <returns></returns>
        public B1Grid Add(string itemUid,
            B1DataTable dataTable,
            int collapsLevel,
            int width,
            int height,
            BoMatrixSelect selectionMode)
        {
            // CreateItem throws UidToLongException for uids over ten characters before anything is
            // added to the form.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_GRID);
            item.Width = width;
            item.Height = height;
            // Specific is the grid behind the generic item, so it can only be reached after the
            // item exists on the form.
            var grid = (Grid)item.Specific;
            grid.SelectionMode = selectionMode;
            // The wrapper's inner data table is bound here, so a null dataTable throws before the
            // grid is returned.
            grid.DataTable = dataTable.InnerDataTable;
            // The collapse level is set after the data table, since it applies to the columns that
            // table supplies.
            grid.CollapseLevel = collapsLevel;
            return new B1Grid(item, InnerB1Form);
        }

        /// <summary>
        /// Adds a grid item to the form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="dataTable"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="selectionMode"></param>
        /// <returns></returns>
        public B1Grid Add(string itemUid,
            B1DataTable dataTable,
            int width,
            int height,
            BoMatrixSelect selectionMode = BoMatrixSelect.ms_Auto)
        {
            Item item = CreateItem(itemUid, BoFormItemTypes.it_GRID);
            item.Width = width;
            item.Height = height;
            var grid = (Grid)item.Specific;
            grid.SelectionMode = selectionMode;
            grid.DataTable = dataTable.InnerDataTable;
            return new B1Grid(item, InnerB1Form);
        }

        /// <summary>
        /// Adds a grid item to the form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="dataTable"></param>
        /// <param name="collapsLevel"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="selectionMode"></param>
        /// <returns></returns>
        public B1Grid AddToPane(int panelevel,
            string itemUid,
            B1DataTable dataTable,
            int collapsLevel,
            int width,
            int height,
            BoMatrixSelect selectionMode)
        {
            // A pane level of -1 leaves FromPane and ToPane untouched, so the grid shows on every
            // pane.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_GRID, panelevel);
            item.Width = width;
            item.Height = height;
            var grid = (Grid)item.Specific;
            grid.SelectionMode = selectionMode;
            grid.DataTable = dataTable.InnerDataTable;
            // As in Add, the collapse level follows the data table assignment.
            grid.CollapseLevel = collapsLevel;
            return new B1Grid(item, InnerB1Form);
        }

        /// <summary>
        /// Adds a grid item to the form
        /// </summary>
        /// <param name="itemUid"></param>
        /// <param name="dataTable"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="selectionMode"></param>
        /// <returns></returns>
        public B1Grid AddToPane(int panelevel,
            string itemUid,
            B1DataTable dataTable,
            int width,
            int height,
            BoMatrixSelect selectionMode = BoMatrixSelect.ms_Auto)
        {
            // Same as the other AddToPane overload but without a collapse level, so the grid keeps
            // its default.
            Item item = CreateItem(itemUid, BoFormItemTypes.it_GRID, panelevel);
            item.Width = width;
            item.Height = height;
            var grid = (Grid)item.Specific;
            grid.SelectionMode = selectionMode;
            grid.DataTable = dataTable.InnerDataTable;
            return new B1Grid(item, InnerB1Form);
        }

        /// <summary>
        /// Hides the base indexer so lookups return a B1Grid, which shares the base item cache and
        /// its retry behaviour.
        /// </summary>
        public new B1Grid this[string itemUid]
        {
            get { return new B1Grid(GetItem(itemUid), InnerB1Form); }
        }

    }
}
