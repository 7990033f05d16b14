/*
 * Shows business partner search results in a grid with a checkbox column for picking rows. Design
 * creates the result data table, its four columns and the grid bound to it. Fill builds SQL from
 * the user's where condition through the finder, runs it into that table, reformats the grid and
 * updates the count caption. Format and EventItem both use the column UIDs declared at the top, so
 * Design must run before Fill or Format can find the table and columns.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using MasterDataManager.BusinessPartnerMasterDataManager.Control;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.View;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

using Common = SBO.Businesslogic.ValidValuesHelper.Common;
using Translation = MasterDataManager.LRF.Translation;

namespace MasterDataManager.BusinessPartnerMasterDataManager.View
{
    internal class BusinessPartnerManagerResultUserControl : ManagerResultUserControl
    {
        /// <summary>
        /// Form-level UIDs for the result data table and its columns. The base constructor, the
        /// finder, Design, Fill, Format and EventItem all refer to these same strings.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_U1_DT1";

                public struct Columns
                {
                    public const string Include = "BOY_U1_DT1A";
                    public const string Code = "BOY_U1_DT1B";
                    public const string Name = "BOY_U1_DT1C";
                    public const string Type = "BOY_U1_DT1D";
                }
            }
        }

        /// <summary>
        /// Created once in the constructor and reused by every Fill to turn a where condition into
        /// the full query text.
        /// </summary>
        private readonly IFinder _finder;

        /// <summary>
        /// Gets the result data table including the results
        /// </summary>
        /// <value>The result data table</value>
        private B1DataTable DataTableResult
        {
            // Looked up on the form at each access rather than cached, so it depends on Design
            // having added the table under this UID.
            get { return Form.DataTables[DataTable.Result.Uid]; }
        }

        /// <summary>
        /// Formats the UI in resultset mode.
        /// </summary>
        public override void Format()
        {
            // A width of 0 hides the row header column, leaving the include checkbox as the first
            // visible column.
            GridResult.RowHeaders.Width = 0;
            // The include column's title is left blank because a press on it is handled in
            // EventItem as a select-all action.
            GridResult.CheckBoxColumns[DataTable.Result.Columns.Include].TitleObject.Caption = string.Empty;
            B1GridColumnEditText codeColumn = GridResult.EditTextColumns[DataTable.Result.Columns.Code];
            codeColumn.TitleObject.Caption = SboTranslation.BpCode;
            // The enum value is cast to its integer and written with the invariant culture, so
            // each code cell links to its business partner record whatever the user's locale.
            codeColumn.LinkedObjectType = ((int)BoLinkedObject.lf_BusinessPartner).ToString(CultureInfo.InvariantCulture);
            codeColumn.TitleObject.Sortable = true;
            codeColumn.Editable = false;

            B1GridColumnEditText nameColumn = GridResult.EditTextColumns[DataTable.Result.Columns.Name];
            nameColumn.TitleObject.Caption = SboTranslation.BpName;
            nameColumn.TitleObject.Sortable = true;
            nameColumn.Editable = false;

            B1GridColumnComboBox typeColumn = GridResult.ComboBoxColumns[DataTable.Result.Columns.Type];
            typeColumn.TitleObject.Caption = SboTranslation.BpType;
            typeColumn.DisplayType = BoComboDisplayType.cdt_both;
            typeColumn.TitleObject.Sortable = true;

            // Format runs after every Fill, so valid values are only loaded while the list is
            // empty; adding them again on each call would duplicate the entries.
            if (typeColumn.ValidValues.Count == 0)
            {
                typeColumn.SetValidValues(Common.GetBpTypes(BpTypeValidValueKeyOption.Long));
            }

            typeColumn.Editable = false;

            // Resizing runs last, after every caption and combo value is set, so the widths fit
            // the final content.
            GridResult.AutoResizeColumns();
        }

        public BusinessPartnerManagerResultUserControl(B1Form form)
            : base(form, DataTable.Result.Uid, DataTable.Result.Columns.Include, DataTable.Result.Columns.Code)
        {
            // The finder gets the same four column UIDs that Design creates and Format looks up.
            _finder = new BusinessPartnerFinder(DataTable.Result.Columns.Include, DataTable.Result.Columns.Code,
                                                DataTable.Result.Columns.Name, DataTable.Result.Columns.Type);
        }

        /// <summary>
        /// Method to place the different items onto the form in design mode.
        /// </summary>
        /// <param name="placement">The placement instructions where the controls should be placed on the form.</param>
        public override void Design(B1UserControlPlacement placement)
        {
            // The status caption starts at zero results and is rewritten with the real row count
            // at the end of Fill.
            B1StaticText textResult = Form.StaticTexts.Add(StaticText.Status,
                                                           string.Format(Translation.XResults, 0),
                                                           350);

            // Each column has a fixed alphanumeric size: 1 character for include, 15 for code, 100
            // for name and 1 for type.
            B1DataTable resultTable = Form.DataTables.Add(DataTable.Result.Uid);
            resultTable.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
            resultTable.Columns.Add(DataTable.Result.Columns.Code, BoFieldsType.ft_AlphaNumeric, 15);
            resultTable.Columns.Add(DataTable.Result.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
            resultTable.Columns.Add(DataTable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 1);

            // The grid is bound to the table just created, so filling the table fills the grid.
            B1Grid result = Form.Grids.Add(Grid.Result, resultTable, 360, 415, BoMatrixSelect.ms_None);

            PlaceFirstItem(textResult, placement);
            result.PlaceBelow(textResult);
        }

        /// <summary>
        /// Method to prefill data in the form.
        /// </summary>
        /// <param name="whereCondition">The where condition contents used by running the query.</param>
        /// <param name="resetAllSettings">The action to reset the selected fields to add.</param>
        public override void Fill(string whereCondition, Action resetAllSettings)
        {
            // The prompt appears only when earlier results exist. Answering yes runs the reset
            // callback if one was given. Either answer still leads to the new query below.
            if (DataTableResult.Rows.Count > 0 && Notification.Prompt(string.Format("{0}?", Translation.ResetAllSelectedSettings)))
            {
                if (resetAllSettings != null)
                {
                    resetAllSettings();
                }
            }

            string queryString = _finder.GetSql(whereCondition);

            // Freezing stops the form from redrawing while the table refills and is reformatted.
            // The using block lifts the freeze even if an exception escapes.
            using (Form.Freeze())
            {
                B1DataTable result = DataTableResult;
                try
                {
                    // NoChecks passes the text built from the user's own condition straight to the
                    // query without parsing it first.
                    result.ExecuteQuery(queryString, QueryParsingOptions.NoChecks);
                }
                catch(Exception ex)
                {
                    Notification.MessageBox(Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + ex.Message);
                    // After a failed query, the four columns are added again with the same types
                    // and sizes as in Design, so Format still finds each column it looks up.
                    DataTableResult.Columns.Add(DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1);
                    DataTableResult.Columns.Add(DataTable.Result.Columns.Code, BoFieldsType.ft_AlphaNumeric, 15);
                    DataTableResult.Columns.Add(DataTable.Result.Columns.Name, BoFieldsType.ft_AlphaNumeric, 100);
                    DataTableResult.Columns.Add(DataTable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 1);
                }
                
                // Format runs after both success and failure, because executing a query sets up
                // the grid's columns afresh.
                Format();
            }

            // The count is read after the query, for example 12 rows gives XResults formatted with
            // 12.
            StaticTextStatus.Caption = string.Format(Translation.XResults, DataTableResult.Rows.Count);
        }

        /// <summary>
        /// Eventing item method to respond to pressing an item.
        /// </summary>
        /// <param name="pVal">The B1 item event.</param>
        public override void EventItem(B1ItemEvent pVal)
        {
            if (pVal.IsItemPressed(Grid.Result, DataTable.Result.Columns.Include))
            {
                // A row of -1 means the press landed on the include column's title rather than on
                // a cell, so it is handed to HandleSelectAll; presses on single cells need no
                // handling here.
                if (pVal.Row == -1)
                {
                    HandleSelectAll();
                }
            }
        }
    }
}
