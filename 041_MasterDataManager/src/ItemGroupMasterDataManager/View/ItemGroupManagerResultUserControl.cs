/*
 * Shows the item groups found by a condition in a grid where the user can tick which groups to
 * include. Design creates a status label and a data table with include, group code and group name
 * columns, and binds a grid to that table. Fill gets SQL for a where condition from an
 * ItemGroupFinder and runs it into the table. It then formats the grid and writes the row count to
 * the status label. EventItem passes a click on the Include column header to the base class's
 * select-all handling. The base class receives the table id and the include and code column ids
 * through the constructor.
 */
using System;
using MasterDataManager.ItemGroupMasterDataManager.Control;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using SBO;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace MasterDataManager.ItemGroupMasterDataManager.View
{
    public class ItemGroupManagerResultUserControl : SharedMasterData.View.ManagerResultUserControl
    {
        private readonly IFinder _finder;
        #region Design

        /// <summary>
        /// The finder receives the same three column ids that Design defines for the result table.
        /// </summary>
        public ItemGroupManagerResultUserControl(B1Form form) : base(form, DataTable.Result.Uid, DataTable.Result.Columns.Include, DataTable.Result.Columns.GroupCode)
        {
            _finder = new ItemGroupFinder(DataTable.Result.Columns.Include, DataTable.Result.Columns.GroupCode, DataTable.Result.Columns.GroupName);
        }

        public override void Design(B1UserControlPlacement placement)
        {
            B1StaticText staticTextStatus = Form.StaticTexts.Add(StaticText.Status, string.Format(Translation.XResults, 0), 350);
            B1DataTable dataTableResult = Form.DataTables.Add(DataTable.Result.Uid);
            // Include is a one-character text column, which Format treats as a checkbox column.
            // Group code is an integer and group name is text up to 100 characters.
            dataTableResult.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            dataTableResult.Columns.Add(DataTable.Result.Columns.GroupCode, BoFieldsType.ft_Integer, 254);
            dataTableResult.Columns.Add(DataTable.Result.Columns.GroupName, BoFieldsType.ft_AlphaNumeric, 100);

            // The grid is 460 by 415, bound to the result table, with row selection turned off.
            B1Grid gridResult = Form.Grids.Add(Grid.Result, dataTableResult, 460, 415, BoMatrixSelect.ms_None);

            //Place
            PlaceFirstItem(staticTextStatus, placement);
            gridResult.PlaceBelow(staticTextStatus);
        }

        #endregion

        public override void Format()
        {
            // Row headers are hidden by setting their width to zero.
            GridResult.RowHeaders.Width = 0;

            GridResult.CheckBoxColumns[DataTable.Result.Columns.Include].TitleObject.Caption = string.Empty;

            B1GridColumnEditText colCode = GridResult.EditTextColumns[DataTable.Result.Columns.GroupCode];
            colCode.TitleObject.Caption = Translation.GroupCode;
            // The code column gets a linked object type so each code is shown as a link. It can be
            // sorted but not edited; the name column below gets the same sort and edit settings.
            colCode.LinkedObjectType = "52";
            colCode.TitleObject.Sortable = true;
            colCode.Editable = false;

            B1GridColumnEditText colName = GridResult.EditTextColumns[DataTable.Result.Columns.GroupName];
            colName.TitleObject.Caption = Translation.GroupName;
            colName.TitleObject.Sortable = true;
            colName.Editable = false;

            // Columns are resized after the captions are set, so each column's width fits its new
            // title.
            GridResult.AutoResizeColumns();
        }

        #region form Items

        public B1DataTable DataTableResult
        {
            get { return Form.DataTables[DataTable.Result.Uid]; }
        }

        #endregion

        /// <summary>
        /// If the table already holds rows, the user is asked whether to reset all selected
        /// settings. The callback runs only on yes and only when it is not null. The new query runs
        /// whatever the answer.
        /// </summary>
        public override void Fill(string whereCondition, Action resetAllSettings)
        {
            if (DataTableResult.Rows.Count > 0)
            {
                if (Notification.Prompt(string.Format("{0}?", Translation.ResetAllSelectedSettings)))
                {
                    if (resetAllSettings != null)
                    {
                        resetAllSettings();
                    }
                }
            }

            string resultSql = _finder.GetSql(whereCondition);

            // The form stays frozen while the query runs and the grid is formatted. A failing SQL
            // condition shows the exception text in a message box, and in that case Format is
            // skipped.
            using (Form.Freeze())
            {
                B1DataTable dt = DataTableResult;
                try
                {
                    dt.ExecuteQuery(resultSql, QueryParsingOptions.Default);

                    Format();
                }
                catch (Exception exception)
                {
                    Notification.MessageBox(Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + exception.Message);
                }
            }

            // The count is read from the table after the freeze ends, and this also happens when
            // the query failed.
            StaticTextStatus.Caption = string.Format(Translation.XResults, DataTableResult.Rows.Count);
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            // Row -1 marks the column header, so only a click on the Include header triggers
            // select-all; clicks on the checkbox cells are left alone.
            if (pVal.IsItemPressed(GridResult.UniqueID, DataTable.Result.Columns.Include) && pVal.Row == -1)
            {
                HandleSelectAll();
            }
        }

        /// <summary>
        /// Ids of the result table and its columns, shared by Design, Format, Fill and the finder.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_R_DT1";

                public struct Columns
                {
                    public const string Include = "BOY_R_DT1A";
                    public const string GroupCode = "BOY_R_DT1B";
                    public const string GroupName = "BOY_R_DT1C";
                }
            }
        }
    }
}
