/*
 * Result pane for activities: it creates a status label, a data table and a grid bound to it. It
 * fills them by running ActivityFinder's SQL with the caller's WHERE condition. The same column-id
 * constants serve as data table column ids and as SQL aliases, which lets ExecuteQuery map query
 * output onto the table. Design must run before Fill or Format, since both look up form items by
 * uid. After each successful query, Format sets captions, links, sorting and read-only columns.
 */
using System;
using MasterDataManager.ActivityDataManager.Control;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace MasterDataManager.ActivityDataManager.View
{
    internal class ActivityManagerResultUserControl : SharedMasterData.View.ManagerResultUserControl
    {
        /// <summary>
        /// Created once in the constructor with the same column ids that Design adds to the data
        /// table.
        /// </summary>
        private readonly SharedMasterData.Control.IFinder _finder;

        /// <summary>
        /// Uids for the result data table and its seven columns; changing one alters both the grid
        /// binding and the SQL alias.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_U1_DT1";

                public struct Columns
                {
                    public const string Include = "BOY_U1_DT1A";
                    public const string Number = "BOY_U1_DT1B";
                    public const string Date = "BOY_U1_DT1C";
                    public const string Owner = "BOY_U1_DT1D";
                    public const string CardCode = "BOY_U1_DT1E";
                    public const string CardName = "BOY_U1_DT1F";
                    public const string Remarks = "BOY_U1_DT1G";
                }
            }
        }

        /// <summary>
        /// Looked up on each access by uid, so it works only after Design has added the table.
        /// </summary>
        private B1DataTable DataTableResult
        {
            get { return Form.DataTables[DataTable.Result.Uid]; }
        }

        /// <summary>
        /// Only the include checkbox stays editable; every other column is set read-only and
        /// sortable, and widths are refitted last.
        /// </summary>
        public override void Format()
        {
            GridResult.RowHeaders.Width = 0;

            GridResult.CheckBoxColumns[DataTable.Result.Columns.Include].TitleObject.Caption = string.Empty;

            var gridColumnNumber = GridResult.EditTextColumns[DataTable.Result.Columns.Number];
            gridColumnNumber.TitleObject.Caption = "#";
            // The linked object type gives the number column a link to the record of that type;
            // the card code column gets its own type below.
            gridColumnNumber.LinkedObjectType = "33";
            gridColumnNumber.TitleObject.Sortable = true;
            gridColumnNumber.Editable = false;

            var gridColumnDate = GridResult.EditTextColumns[DataTable.Result.Columns.Date];
            gridColumnDate.TitleObject.Caption = SboTranslation.Date;
            gridColumnDate.TitleObject.Sortable = true;
            gridColumnDate.Editable = false;

            var gridColumnOwner = GridResult.EditTextColumns[DataTable.Result.Columns.Owner];
            gridColumnOwner.TitleObject.Caption = SboTranslation.Owner;
            gridColumnOwner.TitleObject.Sortable = true;
            gridColumnOwner.Editable = false;

            var gridColumnCardCode = GridResult.EditTextColumns[DataTable.Result.Columns.CardCode];
            gridColumnCardCode.TitleObject.Caption = SboTranslation.BpCode;
            gridColumnCardCode.TitleObject.Sortable = true;
            gridColumnCardCode.LinkedObjectType = "2";
            gridColumnCardCode.Editable = false;

            var gridColumnCardName = GridResult.EditTextColumns[DataTable.Result.Columns.CardName];
            gridColumnCardName.TitleObject.Caption = SboTranslation.BpName;
            gridColumnCardName.TitleObject.Sortable = true;
            gridColumnCardName.Editable = false;

            var gridColumnRemarks = GridResult.EditTextColumns[DataTable.Result.Columns.Remarks];
            gridColumnRemarks.TitleObject.Caption = SboTranslation.Remarks;
            gridColumnRemarks.TitleObject.Sortable = true;
            gridColumnRemarks.Editable = false;

            GridResult.AutoResizeColumns();
        }

        /// <summary>
        /// The base control receives the table uid and the include and number column ids.
        /// </summary>
        public ActivityManagerResultUserControl(B1Form form)
            : base(form, DataTable.Result.Uid, DataTable.Result.Columns.Include, DataTable.Result.Columns.Number)
        {
            _finder = new ActivityFinder(
                DataTable.Result.Columns.Include,
                DataTable.Result.Columns.Number,
                DataTable.Result.Columns.Date,
                DataTable.Result.Columns.Owner,
                DataTable.Result.Columns.CardCode,
                DataTable.Result.Columns.CardName,
                DataTable.Result.Columns.Remarks);
        }

        /// <summary>
        /// Column types and sizes mirror the query: a 1-character alphanumeric include flag for the
        /// 'Y', an integer number and a date, then text columns.
        /// </summary>
        public override void Design(B1UserControlPlacement placement)
        {
            var stStatus = Form.StaticTexts.Add(StaticText.Status, string.Format(Translation.XResults, 0),
                350);

            var dataTableResult = Form.DataTables.Add(DataTable.Result.Uid);
            dataTableResult.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            dataTableResult.Columns.Add(DataTable.Result.Columns.Number, BoFieldsType.ft_Integer, 254);
            dataTableResult.Columns.Add(DataTable.Result.Columns.Date, BoFieldsType.ft_Date, 254);
            dataTableResult.Columns.Add(DataTable.Result.Columns.Owner, BoFieldsType.ft_AlphaNumeric, 254);
            dataTableResult.Columns.Add(DataTable.Result.Columns.CardCode, BoFieldsType.ft_AlphaNumeric, 15);
            dataTableResult.Columns.Add(DataTable.Result.Columns.CardName, BoFieldsType.ft_AlphaNumeric, 100);
            dataTableResult.Columns.Add(DataTable.Result.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);

            // The grid binds to the new data table and sits below the status text, which is placed
            // first.
            var gridResult = Form.Grids.Add(Grid.Result, dataTableResult, 460, 415);

            PlaceFirstItem(stStatus, placement);
            gridResult.PlaceBelow(stStatus);
        }

        /// <summary>
        /// If the grid already holds rows and the user confirms the prompt, the optional reset
        /// callback runs. The query runs either way.
        /// </summary>
        public override void Fill(string whereCondition, Action resetAllSettings)
        {
            // Rows.Count is checked first, so an empty grid never shows the prompt.
            if (DataTableResult.Rows.Count > 0 && Notification.Prompt(string.Format("{0}?",
                Translation.ResetAllSelectedSettings)))
            {
                if (resetAllSettings != null) resetAllSettings();
            }

            var sql = _finder.GetSql(whereCondition);

            // The form stays frozen while the query and formatting run.
            using (Form.Freeze())
            {
                var dataTable = DataTableResult;

                try
                {
                    dataTable.ExecuteQuery(sql);
                    Format();
                }
                catch (Exception ex)
                {
                    Notification.MessageBox(Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt +

                        Environment.NewLine + ex.Message);
                }
            }

            // The status is updated even after a failed query and shows whatever row count the
            // table holds; with 12 rows, XResults is formatted with 12.
            StaticTextStatus.Caption = string.Format(Translation.XResults, DataTableResult.Rows.Count);
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            // Row -1 is the column header, so pressing the include header toggles selection for
            // all rows.
            if (pVal.IsItemPressed(Grid.Result, DataTable.Result.Columns.Include) && pVal.Row == -1)
            {
                HandleSelectAll();
            }
        }
    }
}
