/*
 * Shows the production orders found by a condition in a grid. Design creates the status caption, a
 * data table with six columns and the grid bound to it. Fill turns the user's condition into SQL
 * through ProductionFinder, runs it into the table and reformats the grid. EventItem selects all
 * rows when the include column header is pressed and opens an order when the number column's link
 * is pressed. The same column UIDs go to the base class, the finder and the table so all of them
 * address the same columns.
 */
using System;
using SAPbouiCOM;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.View;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using MasterDataManager.ProductionDataManager.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.ProductionDataManager.View
{
    internal class ProductionManagerResultUserControl : ManagerResultUserControl
    {
        private readonly IFinder _finder;

        /// <summary>
        /// Each column UID is the table UID plus a letter; for example, ItemCode is "BOY_R_DT1D".
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_R_DT1";

                public struct Columns
                {
                    public const string Include = Uid + "A";
                    public const string Number = Uid + "B";
                    public const string DocEntry = Uid + "C";
                    public const string ItemCode = Uid + "D";
                    public const string ItemName = Uid + "E";
                    public const string Status = Uid + "F";
                }
            }
        }

        /// <summary>
        /// Looked up on each access rather than cached, so it always reflects the form's current
        /// table.
        /// </summary>
        private B1DataTable DataTableResult { get { return Form.DataTables[DataTable.Result.Uid]; } }

        

        public override void Format()
        {
            GridResult.RowHeaders.Width = 0;
            // DocEntry stays in the table but is hidden; GoToProductionOrder reads it to open the
            // order.
            GridResult.EditTextColumns[DataTable.Result.Columns.DocEntry].Visible = false;
            GridResult.CheckBoxColumns[DataTable.Result.Columns.Include].TitleObject.Caption = String.Empty;

            var columnNumber = GridResult.EditTextColumns[DataTable.Result.Columns.Number];
            columnNumber.TitleObject.Caption = "#";
            // Setting a linked object type gives the number column a link arrow, which EventItem
            // handles.
            columnNumber.LinkedObjectType = "143";
            columnNumber.TitleObject.Sortable = true;
            columnNumber.Editable = false;

            var columnItemCode = GridResult.EditTextColumns[DataTable.Result.Columns.ItemCode];
            columnItemCode.TitleObject.Caption = SboTranslation.ItemCode;
            columnItemCode.LinkedObjectType = "4";
            columnItemCode.TitleObject.Sortable = true;
            columnItemCode.Editable = false;

            var columnItemName = GridResult.EditTextColumns[DataTable.Result.Columns.ItemName];
            columnItemName.TitleObject.Caption = SboTranslation.ItemName;
            columnItemName.TitleObject.Sortable = true;
            columnItemName.Editable = false;

            var columStatus = GridResult.ComboBoxColumns[DataTable.Result.Columns.Status];
            columStatus.TitleObject.Caption = SboTranslation.Status;
            columStatus.TitleObject.Sortable = true;
            columStatus.Editable = false;
            // Status values are shown as their descriptions instead of the stored codes.
            columStatus.SetValidValues(ValidValuesHelper.Common.ProductionOrderStatus);
            columStatus.DisplayType = BoComboDisplayType.cdt_Description;

            GridResult.AutoResizeColumns();
        }

        public ProductionManagerResultUserControl(B1Form form)
            : base(form, DataTable.Result.Uid, DataTable.Result.Columns.Include, DataTable.Result.Columns.DocEntry)
        {
            // The finder gets the same column UIDs so the SQL it builds returns columns that fit
            // the table created in Design.
            _finder = new ProductionFinder(DataTable.Result.Columns.Include,
                DataTable.Result.Columns.DocEntry,
                DataTable.Result.Columns.Number,
                DataTable.Result.Columns.ItemCode,
                DataTable.Result.Columns.ItemName,
                DataTable.Result.Columns.Status);
        }

        public override void Design(B1UserControlPlacement placement)
        {
            var staticTextStatus = Form.StaticTexts.Add(StaticText.Status, string.Format(Translation.XResults, 0), 350);
            var dataTableResults = Form.DataTables.Add(DataTable.Result.Uid);
            // Include is a one-character alphanumeric column used as the check box value.
            dataTableResults.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            dataTableResults.Columns.Add(DataTable.Result.Columns.Number, BoFieldsType.ft_Integer, 254);
            dataTableResults.Columns.Add(DataTable.Result.Columns.DocEntry, BoFieldsType.ft_Integer, 254);
            dataTableResults.Columns.Add(DataTable.Result.Columns.ItemCode, BoFieldsType.ft_AlphaNumeric, 50);
            dataTableResults.Columns.Add(DataTable.Result.Columns.ItemName, BoFieldsType.ft_AlphaNumeric, 100);
            dataTableResults.Columns.Add(DataTable.Result.Columns.Status, BoFieldsType.ft_AlphaNumeric, 30);


            var gridResult = Form.Grids.Add(Grid.Result, dataTableResults, 460, 415);

            PlaceFirstItem(staticTextStatus, placement);
            gridResult.PlaceBelow(staticTextStatus);
        }

        public override void Fill(string whereCondition, Action resetAllSettings)
        {
            // The reset prompt appears only when a previous result exists. The new search runs
            // whether or not the user agrees to reset.
            if (DataTableResult.Rows.Count > 0 && Notification.Prompt(string.Format("{0}?", Translation.ResetAllSelectedSettings)))
            {
                if (resetAllSettings != null)
                    resetAllSettings();
            }

            var sqlResultQuery = _finder.GetSql(whereCondition);

            using (Form.Freeze())
            {
                var dataTable = DataTableResult;
                try
                {
                    // Any exception from the query, such as invalid condition SQL, is shown in a
                    // message box, and the row count below still reports what the table holds.
                    dataTable.ExecuteQuery(sqlResultQuery);
                    Format();
                }
                catch (Exception exception)
                {
                    Notification.MessageBox(Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + exception.Message);
                }
            }

            StaticTextStatus.Caption = string.Format(Translation.XResults, DataTableResult.Rows.Count);
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            // A press on the include column with row -1 is a press on its header, which selects or
            // clears all rows.
            if (pVal.IsItemPressed(GridResult.UniqueID, DataTable.Result.Columns.Include) && pVal.Row == -1)
            {
                HandleSelectAll();
            }

            if (pVal.IsColumnLinkedButtonPressed(GridResult.UniqueID, DataTable.Result.Columns.Number))
            {
                GoToProductionOrder(pVal);
            }
        }

        private void GoToProductionOrder(B1ItemEvent pVal)
        {
            // Maps the grid row to the data table row, since sorting a column changes the grid's
            // row order.
            var dataTableRowIndex = GridResult.GetDataTableRowIndex(pVal.Row);
            var docEntry = DataTableResult.GetValueAsInteger(DataTable.Result.Columns.DocEntry, dataTableRowIndex);

            // Opens the order's form using the hidden DocEntry of the clicked row.
            ApplicationExtensions.OpenForm(Connection.SboApplication, "202", docEntry);
        }
    }
}
