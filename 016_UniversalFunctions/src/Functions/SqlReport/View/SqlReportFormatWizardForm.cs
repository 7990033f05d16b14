/*
 * Runs a column-format wizard for an SQL report function: it is opened from a parent form, turns
 * the parent's U_BOY_FOREX text into FormatEntry records, shows them as 250 numbered rows in an
 * editable grid, and writes the edited entries back on OK. OpenForm builds or loads the form
 * (DesignForm), stores the parent form's UID in user datasource BOY_U1, fills the data table
 * (ShowRows) and sets up the grid (FormatGrid). After that, EventItem routes item events to
 * handlers that all read and write the same data table, BOY_DT1, mapping grid rows to data table
 * rows first. Edits that must be saved switch the wizard into update mode, because UpdateFormat
 * runs only for the OK button in that mode.
 */
namespace UniversalFunctions.Functions.SqlReport.View
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using SBO.QuariFen;
	using SBO.QuariFen.LRF;
	using SBO.QuariFen.Model;
	using SBO.UI;
	using SBO.UI.Events;
	using SBO.UI.FormItems;
	using SAPbouiCOM;
	using UniversalFunctions.Functions.SqlReport.Control;
	using UniversalFunctions.Functions.SqlReport.Model;
	using UniversalFunctions.LRF;
    using UniversalFunctions.View;

	/// <summary>
	/// Event adapter and static entry point for the wizard; all form state lives in the form's data
	/// table and user datasource, not in instance fields.
	/// </summary>
	public class SqlReportFormatWizardForm : ModuleFormAdapter
	{
		/// <summary>
		/// Form type id, used to filter events in EventItem and as the key for loading and saving
		/// the form design as XML.
		/// </summary>
		public const string FormType = "BOY_41_SQLFORWIZ";

        #region Constructor
        public SqlReportFormatWizardForm(AddonData addonData)
            : base(addonData)
        {
            // Ties this adapter to the wizard's form type.
            DefinedFormType = FormType;
        }
        #endregion

        #region SBO event handling
        /// <summary>
        /// The base handler runs first; only the first matching branch then runs for an event. The
        /// Row != -1 guards skip grid events that carry no data row, so the handlers can always map
        /// Row to a data table row.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs for every item event, before the form type check, and is given FormType and the
            // grid id.
            pVal.DisableGridColumnSelect(FormType, Grid.Formats);

            if (pVal.FormTypeEx == FormType)
            {
                // Ok button
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    UpdateFormat(pVal, eventForm);
                }

                // List universal function
                else if (pVal.IsChooseFromList(Grid.Formats, DataTable.Formats.Columns.GoldenArrowUniversalFunction, ChooseFromList.UniversalFunction))
                {
                    // A universal function picked from the choose-from-list is written into the
                    // row.
                    ChooseUniversalFunction(pVal, eventForm);
                }

                // Go to UF
                else if (pVal.IsColumnLinkedButtonPressed(Grid.Formats, DataTable.Formats.Columns.GoldenArrowUniversalFunction))
                {
                    // The link arrow on the universal function cell opens that function's
                    // configuration.
                    GoToUniversalFunction(pVal, eventForm);
                }

                // Combobox (LB or Multi)
                else if (pVal.IsComboSelect(Grid.Formats, DataTable.Formats.Columns.GoldenArrowType) && pVal.Row != -1)
                {
                    // Every cell change from here down through the checkboxes has the same effect:
                    // the read-only description cell of that row is rebuilt from the row's current
                    // values.
                    UpdateColumnDescriptionColumn(eventForm, pVal.Row);
                }

                // Combobox (Column type)
                else if (pVal.IsComboSelect(Grid.Formats, DataTable.Formats.Columns.ColumnType) && pVal.Row != -1)
                {
                    UpdateColumnDescriptionColumn(eventForm, pVal.Row);
                }

                // Universal Function Code field
                else if (pVal.IsValidate(Grid.Formats, DataTable.Formats.Columns.GoldenArrowUniversalFunction) && pVal.Row != -1)
                {
                    UpdateColumnDescriptionColumn(eventForm, pVal.Row);
                }

                // Caption
                else if (pVal.IsValidate(Grid.Formats, DataTable.Formats.Columns.Caption) && pVal.Row != -1)
                {
                    UpdateColumnDescriptionColumn(eventForm, pVal.Row);
                }

                // Width
                else if (pVal.IsValidate(Grid.Formats, DataTable.Formats.Columns.Width) && pVal.Row != -1)
                {
                    UpdateColumnDescriptionColumn(eventForm, pVal.Row);
                }

                // Editable, Sum or Right justified checkbox
                else if ((pVal.IsItemPressed(Grid.Formats, DataTable.Formats.Columns.Editable) || pVal.IsItemPressed(Grid.Formats, DataTable.Formats.Columns.Sum) || pVal.IsItemPressed(Grid.Formats, DataTable.Formats.Columns.RightJustified)) && pVal.Row != -1)
                {
                    UpdateColumnDescriptionColumn(eventForm, pVal.Row);
                }

                // Move entry up
                else if (pVal.IsItemPressed(Button.MoveUp))
                {
                    MoveEntryUp(eventForm);
                }

                // Move entry down
                else if (pVal.IsItemPressed(Button.MoveDown))
                {
                    MoveEntryDown(eventForm);
                }
            }
        }

        /// <summary>
        /// Moves the first selected grid row one place up by swapping its contents with the row
        /// above. With no selection, or when the row is already at index 0, it only shows a status
        /// bar warning and changes nothing.
        /// </summary>
        private static void MoveEntryUp(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Formats];
            // Only the first selected row is moved, even if several are selected.
            var selectedRow = grid.Rows.SelectedRows.FirstOrDefault();
            if (selectedRow == null)
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
                return;
            }

            if (selectedRow.GridRowIndex == 0)
            {
                Notification.StatusbarWarning(Translation.RowIsAlreadyTheFirst);
                return;
            }

            MoveUpOrDown(eventForm, grid, selectedRow, -1);
        }

        /// <summary>
        /// Mirror of MoveEntryUp. The last grid row (index Count - 1) cannot move down, so it only
        /// shows a warning.
        /// </summary>
        private static void MoveEntryDown(B1Form eventForm)
        {
            var grid = eventForm.Grids[Grid.Formats];
            var selectedRow = grid.Rows.SelectedRows.FirstOrDefault();
            if (selectedRow == null)
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
                return;
            }

            if (selectedRow.GridRowIndex == grid.Rows.Count - 1)
            {
                Notification.StatusbarWarning(Translation.RowIsAlreadyTheLast);
                return;
            }

            MoveUpOrDown(eventForm, grid, selectedRow, 1);
        }

        /// <summary>
        /// Swaps the contents of the selected row and its neighbour at GridRowIndex + delta (delta
        /// is -1 for up, +1 for down). Both rows are read as FormatEntry records before anything is
        /// written, so each side is written from the other's original values. The ColumnNo cells
        /// are never rewritten: every data table row keeps its own column number and only the
        /// settings move. Freeze and UnFreeze sit in try/finally, so the form is unfrozen even if a
        /// SetValue fails.
        /// </summary>
        private static void MoveUpOrDown(B1Form eventForm, B1Grid grid, B1GridRow selectedRow, int delta)
        {
            try
            {
                eventForm.Freeze();
                var dataTable = eventForm.DataTables[DataTable.Formats.Uid];

                // First row
                var firstDataTableRowIndex = grid.GetDataTableRowIndex(selectedRow.GridRowIndex + delta);
                var firstDataTableRow = B1DataTable.ObjectGenerator<FormatEntry>.GetRecord(dataTable, firstDataTableRowIndex);

                // Second row
                var secondDataTableRowIndex = grid.GetDataTableRowIndex(selectedRow.GridRowIndex);
                var secondDataTableRow = B1DataTable.ObjectGenerator<FormatEntry>.GetRecord(dataTable, secondDataTableRowIndex);

                // Switch column No.
                var firstColumnNo = firstDataTableRow.ColumnNo;
                firstDataTableRow.ColumnNo = secondDataTableRow.ColumnNo;
                secondDataTableRow.ColumnNo = firstColumnNo;

                // Update first row
                dataTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, firstDataTableRowIndex, secondDataTableRow.ColumnNoDescription);
                dataTable.SetValue(DataTable.Formats.Columns.Editable, firstDataTableRowIndex, secondDataTableRow.Editable);
                dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowType, firstDataTableRowIndex, secondDataTableRow.GoldenArrowType);
                dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowUniversalFunction, firstDataTableRowIndex, secondDataTableRow.GoldenArrowUniversalFunction);
                dataTable.SetValue(DataTable.Formats.Columns.RightJustified, firstDataTableRowIndex, secondDataTableRow.RightJustified);
                dataTable.SetValue(DataTable.Formats.Columns.Sum, firstDataTableRowIndex, secondDataTableRow.Sum);
                dataTable.SetValue(DataTable.Formats.Columns.Caption, firstDataTableRowIndex, secondDataTableRow.Caption);
                dataTable.SetValue(DataTable.Formats.Columns.ColumnType, firstDataTableRowIndex, secondDataTableRow.ColumnType);
                dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowObjectTypeColumn, firstDataTableRowIndex, secondDataTableRow.GoldenArrowObjectTypeColumn);
                dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowPrimaryKeyColumn, firstDataTableRowIndex, secondDataTableRow.GoldenArrowPrimaryKeyColumn);
                dataTable.SetValue(DataTable.Formats.Columns.Width, firstDataTableRowIndex, secondDataTableRow.Width);
                dataTable.SetValue(DataTable.Formats.Columns.Hide, firstDataTableRowIndex, secondDataTableRow.Hide);
                dataTable.SetValue(DataTable.Formats.Columns.Search, firstDataTableRowIndex, secondDataTableRow.Search);
                dataTable.SetValue(DataTable.Formats.Columns.ComboboxSql, firstDataTableRowIndex, secondDataTableRow.ComboboxSql);

                // Update second row
                dataTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, secondDataTableRowIndex, firstDataTableRow.ColumnNoDescription);
                dataTable.SetValue(DataTable.Formats.Columns.Editable, secondDataTableRowIndex, firstDataTableRow.Editable);
                dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowType, secondDataTableRowIndex, firstDataTableRow.GoldenArrowType);
                dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowUniversalFunction, secondDataTableRowIndex, firstDataTableRow.GoldenArrowUniversalFunction);
                dataTable.SetValue(DataTable.Formats.Columns.RightJustified, secondDataTableRowIndex, firstDataTableRow.RightJustified);
                dataTable.SetValue(DataTable.Formats.Columns.Sum, secondDataTableRowIndex, firstDataTableRow.Sum);
                dataTable.SetValue(DataTable.Formats.Columns.Caption, secondDataTableRowIndex, firstDataTableRow.Caption);
                dataTable.SetValue(DataTable.Formats.Columns.ColumnType, secondDataTableRowIndex, firstDataTableRow.ColumnType);
                dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowObjectTypeColumn, secondDataTableRowIndex, firstDataTableRow.GoldenArrowObjectTypeColumn);
                dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowPrimaryKeyColumn, secondDataTableRowIndex, firstDataTableRow.GoldenArrowPrimaryKeyColumn);
                dataTable.SetValue(DataTable.Formats.Columns.Width, secondDataTableRowIndex, firstDataTableRow.Width);
                dataTable.SetValue(DataTable.Formats.Columns.Hide, secondDataTableRowIndex, firstDataTableRow.Hide);
                dataTable.SetValue(DataTable.Formats.Columns.Search, secondDataTableRowIndex, firstDataTableRow.Search);
                dataTable.SetValue(DataTable.Formats.Columns.ComboboxSql, secondDataTableRowIndex, firstDataTableRow.ComboboxSql);

                // Adds the row the entry moved into to the selection, so repeated presses keep
                // moving the same entry.
                grid.Rows.SelectedRows.Add(firstDataTableRowIndex);
                // Puts the wizard in update mode, which the OK handler requires before saving.
                eventForm.SwitchToUpdate();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Rebuilds the read-only description cell of one row. It reads the whole row as a
        /// FormatEntry and writes that record's ColumnNoDescription back, so the "Column #" column
        /// follows caption, type, width and flag edits.
        /// </summary>
        private static void UpdateColumnDescriptionColumn(B1Form eventForm, int row)
        {
            try
            {
                eventForm.Freeze();
                var dataTable = eventForm.DataTables[DataTable.Formats.Uid];
                // The event gives a grid row; the data table row is looked up through the grid
                // before reading or writing.
                var dataTableRowIndex = eventForm.Grids[Grid.Formats].GetDataTableRowIndex(row);
                var record = B1DataTable.ObjectGenerator<FormatEntry>.GetRecord(dataTable, dataTableRowIndex);
                dataTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, dataTableRowIndex, record.ColumnNoDescription);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Reads the universal function code in the clicked row and opens the configuration form
        /// with it.
        /// </summary>
        private static void GoToUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            var dataTable = eventForm.DataTables[DataTable.Formats.Uid];
            var row = eventForm.Grids[Grid.Formats].GetDataTableRowIndex(pVal.Row);
            var universalFunction = dataTable.GetValueAsString(DataTable.Formats.Columns.GoldenArrowUniversalFunction, row);
            ConfigurationForm.OpenForm(universalFunction);
        }

        /// <summary>
        /// Stores the chosen universal function in the row and forces the golden arrow type to
        /// "LB:", the universal function entry in the type combo. The description is then rebuilt
        /// by hand in the same two formats ShowRows uses.
        /// </summary>
        private static void ChooseUniversalFunction(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                var dataTable = eventForm.DataTables[DataTable.Formats.Uid];
                var row = eventForm.Grids[Grid.Formats].GetDataTableRowIndex(pVal.Row);
                // Only the first selected object's Code is taken.
                dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowUniversalFunction, row, pVal.SelectedObjects.GetValueAsString("Code", 0));
                dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowType, row, "LB:");
                // Holds the row's integer column number, despite its name.
                var columnNoDescription = dataTable.GetValueAsInteger(DataTable.Formats.Columns.ColumnNo, row);
                var caption = dataTable.GetValueAsString(DataTable.Formats.Columns.Caption, row);
                // Example: column 7 without a caption becomes "7 <" + Translation.Formatted + ">",
                // and with caption "Amount" it becomes "7 (Amount)".
                if (string.IsNullOrWhiteSpace(caption))
                {
                    dataTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, row, columnNoDescription + " <" + Translation.Formatted + ">");
                }
                else
                {
                    dataTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, row, columnNoDescription + " (" + caption + ")");
                }

                eventForm.SwitchToUpdate();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Validates the used rows and writes them back to the parent form. Each of the three
        /// checks, on failure, shows a status bar error and sets BubbleEvent to false, so the OK
        /// press is cancelled and the wizard stays open for correction. If the parent form is no
        /// longer open, only a warning is shown and nothing is written.
        /// </summary>
        private static void UpdateFormat(B1ItemEvent pVal, B1Form eventForm)
        {
            var format = new StringBuilder();
            // Reads the form's rows as FormatEntry records and keeps only those that IsUsed
            // reports as used, so untouched blank rows neither get validated nor saved.
            var formatEntries = B1DataTable.ObjectGenerator<FormatEntry>.GetRecords(eventForm).Where(x => x.IsUsed()).ToList();
            if (formatEntries.Any(x => x.IsUniversalFunctionMissing()))
            {
                Notification.StatusbarError(Translation.MissingFormatUf);
                pVal.BubbleEvent = false;
                return;
            }

            if (formatEntries.Any(x => x.IsComboboxSqlMissing()))
            {
                Notification.StatusbarError("One or more columns are defined as combobox but is missing a combobox valid values SQL");
                pVal.BubbleEvent = false;
                return;
            }

            if (formatEntries.Any(x => x.IsMultiTargetColumnsMissing()))
            {
                Notification.StatusbarError("One or more columns are marked with Multi target but Multi golden arrow columns are not defined");
                pVal.BubbleEvent = false;
                return;
            }

            // "BOY_U1" is the same id as UserDataSource.ParentFormUid; OpenForm stored the
            // parent's UniqueID there.
            var parentFormUid = eventForm.UserDatasources["BOY_U1"].ValueAsString;
            if (B1Form.IsFormOpen(parentFormUid, true))
            {
                var parentForm = B1Form.GetForm(parentFormUid);
                // The saved format is each used entry's string form appended in row order, with no
                // separator added here; with no used entries an empty string is written.
                foreach (var formatEntry in formatEntries)
                {
                    format.Append(formatEntry);
                }

                // Writes only into the parent's datasource; storing it in the database is left to
                // the parent form.
                parentForm.DBDatasources["@BOY_41_FUNCTIONS"].SetValue("U_BOY_FOREX", format.ToString());

                // A parent in OK mode is switched to update mode so it notices the change and can
                // be saved; parents in any other mode keep their mode.
                if (parentForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    parentForm.SwitchToUpdate();
                }

                eventForm.Close();
            }
            else
            {
                Notification.StatusbarWarning(SboTranslation.ParentFormWasClosedSoCouldNotSelectDataBack);
            }
        }
        #endregion

        #region Form Logic
        /// <summary>
        /// Entry point from the parent form. The order matters: DesignForm creates or loads the
        /// form, the parent UID is stored for UpdateFormat, the parent's current format is parsed,
        /// then rows are filled and the grid is configured.
        /// </summary>
        public static void OpenForm(B1Form parentForm)
        {
            var form = DesignForm();
            // Set only when the user refuses to discard an unparsable format; the finally block
            // then closes the form it just opened.
            var sholdCheckIfRequiredParentFormFieldsAreFilled = false;
            try
            {
                form.Freeze();
                form.AddEnviromentInformationToTitle();
                form.UserDatasources["BOY_U1"].ValueAsString = parentForm.UniqueID;
                var format = parentForm.DBDatasources["@BOY_41_FUNCTIONS"].GetValueAsString("U_BOY_FOREX");
                var existingFormatEntry = new List<FormatEntry>();
                // If parsing throws, the user is asked whether to carry on. Accepting continues
                // with an empty list, so every row starts blank and saving replaces the old
                // format; refusing returns early, and the finally block still runs to unfreeze and
                // close.
                try
                {
                    existingFormatEntry = FormatParser.GetEntriesFromFormat(format);
                }
                catch (Exception)
                {
                    // Notify user and close the form unless the user accepts discarding the existing format
                    if (!Notification.Prompt(Translation.SqlReportFormatParserError))
                    {
                        sholdCheckIfRequiredParentFormFieldsAreFilled = true;
                        return;
                    }
                }

                ShowRows(form, existingFormatEntry);
                FormatGrid(form);
            }
            finally
            {
                // Unfreezing happens before the optional close, on every path, including the early
                // return.
                form.UnFreeze();

                if (sholdCheckIfRequiredParentFormFieldsAreFilled)
                {
                    form.Close();
                }
            }
        }

        /// <summary>
        /// Sets captions, editability and combo values for the grid columns. Combo valid values are
        /// filled only when the column has none yet, so they are not added a second time to a
        /// column that already holds them.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            var grid = f.Grids[Grid.Formats];
            var columnNo = grid.EditTextColumns[DataTable.Formats.Columns.ColumnNo];
            // The raw column number is hidden and read-only; users see it through the description
            // column, which is also read-only since handlers rebuild it.
            columnNo.Visible = false;
            columnNo.Editable = false;
            columnNo.TitleObject.Caption = SboTranslation.Column + " #";

            grid.CheckBoxColumns[DataTable.Formats.Columns.Editable].TitleObject.Caption = SboTranslation.Editable;
            grid.EditTextColumns[DataTable.Formats.Columns.Caption].TitleObject.Caption = Translation.ColumnTitle;

            var columnNoDescription = grid.EditTextColumns[DataTable.Formats.Columns.ColumnNoDescription];
            columnNoDescription.Editable = false;
            columnNoDescription.TitleObject.Caption = SboTranslation.Column + " #";

            var goldenArrowType = grid.ComboBoxColumns[DataTable.Formats.Columns.GoldenArrowType];
            goldenArrowType.TitleObject.Caption = Translation.GoldenArrowType;
            // Shows both code and description in the golden arrow type combo.
            goldenArrowType.DisplayType = BoComboDisplayType.cdt_both;
            if (goldenArrowType.ValidValues.Count == 0)
            {
                goldenArrowType.SetValidValues(GetGoldenArrowValidValues());
            }

            var goldenArrowUniversalFunction = grid.EditTextColumns[DataTable.Formats.Columns.GoldenArrowUniversalFunction];
            goldenArrowUniversalFunction.TitleObject.Caption = Translation.GoldenArrowUf;
            goldenArrowUniversalFunction.LinkedObjectType = "BOY_41_FUNCTIONS";
            // Links the cell to the universal function choose-from-list, returning the Code field
            // that ChooseUniversalFunction reads.
            goldenArrowUniversalFunction.SetChooseFromList(ChooseFromList.UniversalFunction, "Code");

            grid.CheckBoxColumns[DataTable.Formats.Columns.RightJustified].TitleObject.Caption = SboTranslation.RightJustified;
            grid.CheckBoxColumns[DataTable.Formats.Columns.Hide].TitleObject.Caption = SboTranslation.Hide;
            grid.CheckBoxColumns[DataTable.Formats.Columns.Search].TitleObject.Caption = SboTranslation.Search;
            grid.CheckBoxColumns[DataTable.Formats.Columns.Sum].TitleObject.Caption = Translation.SumColumn;

            // Column type
            var columnType = grid.ComboBoxColumns[DataTable.Formats.Columns.ColumnType];
            columnType.TitleObject.Caption = "Column type";
            if (columnType.ValidValues.Count == 0)
            {
                columnType.DisplayType = BoComboDisplayType.cdt_Description;
                // An empty key lets a column have no special type; "COMBO" columns need a valid
                // values SQL, which UpdateFormat checks.
                var columnTypeDic = new Dictionary<string, string>
                                        {
                                            { string.Empty, string.Empty }, 
                                            { "COMBO", "Combobox" }, 
                                            { "CHECK", "Checkbox" }
                                        };
                columnType.SetValidValues(columnTypeDic);
            }

            // Choices for the Multi target object type and primary key columns: "0" means none, 1
            // to 250 match the 250 rows ShowRows creates. Example: key "12" is shown as "Column
            // 12".
            var columnTypeColumnParametersDic = new Dictionary<string, string> { { "0", string.Empty } };
            for (var l = 1; l <= 250; l++)
            {
                columnTypeColumnParametersDic.Add(l.ToString(), "Column " + l);
            }

            var goldenArrowObjectTypeColumn = grid.ComboBoxColumns[DataTable.Formats.Columns.GoldenArrowObjectTypeColumn];
            goldenArrowObjectTypeColumn.TitleObject.Caption = Translation.MultiGoldenArrowObjectTypeColumn;
            if (goldenArrowObjectTypeColumn.ValidValues.Count == 0)
            {
                goldenArrowObjectTypeColumn.DisplayType = BoComboDisplayType.cdt_Description;
                goldenArrowObjectTypeColumn.SetValidValues(columnTypeColumnParametersDic);
            }

            var goldenArrowPrimaryKeyColumn = grid.ComboBoxColumns[DataTable.Formats.Columns.GoldenArrowPrimaryKeyColumn];
            goldenArrowPrimaryKeyColumn.TitleObject.Caption = Translation.MultiGoldenArrowPrimaryKeyColumn;
            if (goldenArrowPrimaryKeyColumn.ValidValues.Count == 0)
            {
                goldenArrowPrimaryKeyColumn.DisplayType = BoComboDisplayType.cdt_Description;
                goldenArrowPrimaryKeyColumn.SetValidValues(columnTypeColumnParametersDic);
            }

            grid.EditTextColumns[DataTable.Formats.Columns.Width].TitleObject.Caption = Translation.ColumnWidthZeroIsAuto;
            grid.EditTextColumns[DataTable.Formats.Columns.ComboboxSql].TitleObject.Caption = Translation.ComboboxValidValuesSql;

            // Keeps the first three grid columns in place during horizontal scrolling.
            grid.FixedColumnsCount = 3;
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Valid values for the golden arrow type combo, keyed by the code stored in the format and
        /// shown with a translated label. The empty key means no link; "LB:" links to a universal
        /// function and is set automatically by ChooseUniversalFunction; "MULTI:" needs the object
        /// type and primary key columns that IsMultiTargetColumnsMissing checks. Keys with a _DRAFT
        /// or _ENTRY suffix are shown with a "(Draft)" or "(DocEntry)" label.
        /// </summary>
        private static Dictionary<string, string> GetGoldenArrowValidValues()
        {
            return new Dictionary<string, string>
                       {
                           { string.Empty, string.Empty }, 
                           { "OCRD", SboTranslation.BusinessPartner },
                           { "OCPR", SboTranslation.ContactPerson },
                           { "OITM", SboTranslation.Item },
                           { "OACT", SboTranslation.GlAccount },
                           { "OOPR", SboTranslation.SalesOpportunity },
                           { "OCLG", SboTranslation.Activity },
                           { "OPKL", SboTranslation.PickList },
                           { "OHEM", SboTranslation.Employee },
                           { "OINS", SboTranslation.CustomerEquipmentCard },
                           { "OSCL", SboTranslation.ServiceCall },
                           { "OCTR", SboTranslation.ServiceContract },
                           { "OSLT", SboTranslation.SolutionKnowledgebase },
                           { "OJDT", SboTranslation.JournalEntry },
                           { "OQUT", SboTranslation.SalesQuotation },
                           { "ORDR", SboTranslation.SalesOrder },
                           { "ODLN", SboTranslation.Delivery },
                           { "ORDN", SboTranslation.Return },
                           { "OINV", SboTranslation.ArInvoice },
                           { "ORIN", SboTranslation.ArCreditMemo },
                           { "ODPI", SboTranslation.ArDownPayment },
                           { "OQUT_DRAFT", SboTranslation.SalesQuotation + " (" + SboTranslation.Draft + ")" },
                           { "ORDR_DRAFT", SboTranslation.SalesOrder + " (" + SboTranslation.Draft + ")" },
                           { "ODLN_DRAFT", SboTranslation.Delivery + " (" + SboTranslation.Draft + ")" },
                           { "ORDN_DRAFT", SboTranslation.Return + " (" + SboTranslation.Draft + ")" },
                           { "OINV_DRAFT", SboTranslation.ArInvoice + " (" + SboTranslation.Draft + ")" },
                           { "ORIN_DRAFT", SboTranslation.ArCreditMemo + " (" + SboTranslation.Draft + ")" },
                           { "ODPI_DRAFT", SboTranslation.ArDownPayment + " (" + SboTranslation.Draft + ")" },
                           { "OQUT_ENTRY", SboTranslation.SalesQuotation + " (DocEntry)" },
                           { "ORDR_ENTRY", SboTranslation.SalesOrder + " (DocEntry)" },
                           { "ODLN_ENTRY", SboTranslation.Delivery + " (DocEntry)" },
                           { "ORDN_ENTRY", SboTranslation.Return + " (DocEntry)" },
                           { "OINV_ENTRY", SboTranslation.ArInvoice + " (DocEntry)" },
                           { "ORIN_ENTRY", SboTranslation.ArCreditMemo + " (DocEntry)" },
                           { "ODPI_ENTRY", SboTranslation.ArDownPayment + " (DocEntry)" },
                           { "OALC", SboTranslation.LandedCosts },
                           { "OPRQ", SboTranslation.PurchaseRequest },
                           { "OPQT", SboTranslation.PurchaseQuotation },
                           { "OPOR", SboTranslation.PurchaseOrder },
                           { "OPDN", SboTranslation.GoodsReceiptPo },
                           { "ORPD", SboTranslation.GoodsReturns },
                           { "OPCH", SboTranslation.ApInvoice },
                           { "ORPC", SboTranslation.ApCreditMemo },
                           { "ODPO", SboTranslation.ApDownPayment },
                           { "OPRQ_DRAFT", SboTranslation.PurchaseRequest + " (" + SboTranslation.Draft + ")" },
                           { "OPQT_DRAFT", SboTranslation.PurchaseQuotation + " (" + SboTranslation.Draft + ")" },
                           { "OPOR_DRAFT", SboTranslation.PurchaseOrder + " (" + SboTranslation.Draft + ")" },
                           { "OPDN_DRAFT", SboTranslation.GoodsReceiptPo + " (" + SboTranslation.Draft + ")" },
                           { "ORPD_DRAFT", SboTranslation.GoodsReturns + " (" + SboTranslation.Draft + ")" },
                           { "OPCH_DRAFT", SboTranslation.ApInvoice + " (" + SboTranslation.Draft + ")" },
                           { "ORPC_DRAFT", SboTranslation.ApCreditMemo + " (" + SboTranslation.Draft + ")" },
                           { "ODPO_DRAFT", SboTranslation.ApDownPayment + " (" + SboTranslation.Draft + ")" },
                           { "OPRQ_ENTRY", SboTranslation.PurchaseRequest + " (DocEntry)" },
                           { "OPQT_ENTRY", SboTranslation.PurchaseQuotation + " (DocEntry)" },
                           { "OPOR_ENTRY", SboTranslation.PurchaseOrder + " (DocEntry)" },
                           { "OPDN_ENTRY", SboTranslation.GoodsReceiptPo + " (DocEntry)" },
                           { "ORPD_ENTRY", SboTranslation.GoodsReturns + " (DocEntry)" },
                           { "OPCH_ENTRY", SboTranslation.ApInvoice + " (DocEntry)" },
                           { "ORPC_ENTRY", SboTranslation.ApCreditMemo + " (DocEntry)" },
                           { "ODPO_ENTRY", SboTranslation.ApDownPayment + " (DocEntry)" },
                           { "ORCT", SboTranslation.IncomingPayment },
                           { "OVPM", SboTranslation.OutgoingPayment },
                           { "OIGN", SboTranslation.GoodsReceipt },
                           { "OIGE", SboTranslation.GoodsIssue },
                           { "OWTR", SboTranslation.InventoryTransfer },
                           { "OWTQ", Translation.InventoryTransferRequest },
                           { "OWOR", SboTranslation.ProductionOrder },
                           { "OFCT", SboTranslation.SalesForecast },
                           { "OCPN", SboTranslation.Campaign },
                           { "DRAFT_ENTRY", SboTranslation.Draft },
                           { "LB:", Translation.UniversalFunction },
                           { "MULTI:", "Multi target" }
                       };
        }

        /// <summary>
        /// Fills the data table with exactly 250 rows, row r holding column number r + 1, and
        /// copies into each row the parsed entry with that column number. Only the first entry per
        /// number is used, and entries numbered outside 1 to 250 get no row. Example: an entry with
        /// ColumnNo 3 and caption "Qty" lands in row index 2 with the description "3 (Qty)".
        /// </summary>
        private static void ShowRows(B1Form f, List<FormatEntry> existingFormatEntry)
        {
            var dataTable = f.DataTables[DataTable.Formats.Uid];
            dataTable.Rows.Add(250);
            for (var r = 0; r < 250; r++)
            {
                var columnNo = (r + 1);
                dataTable.SetValue(DataTable.Formats.Columns.ColumnNo, r, columnNo);
                var entry = existingFormatEntry.FirstOrDefault(x => x.ColumnNo == columnNo);
                if (entry != null)
                {
                    if (string.IsNullOrWhiteSpace(entry.Caption))
                    {
                        dataTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, r, columnNo + " <" + Translation.Formatted + ">");
                    }
                    else
                    {
                        dataTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, r, columnNo + " (" + entry.Caption + ")");
                    }

                    dataTable.SetValue(DataTable.Formats.Columns.Editable, r, entry.Editable);
                    dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowType, r, entry.GoldenArrowType);
                    dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowUniversalFunction, r, entry.GoldenArrowUniversalFunction);
                    dataTable.SetValue(DataTable.Formats.Columns.RightJustified, r, entry.RightJustified);
                    dataTable.SetValue(DataTable.Formats.Columns.Sum, r, entry.Sum);
                    dataTable.SetValue(DataTable.Formats.Columns.Caption, r, entry.Caption);
                    dataTable.SetValue(DataTable.Formats.Columns.Hide, r, entry.Hide);
                    dataTable.SetValue(DataTable.Formats.Columns.Search, r, entry.Search);
                    // Width 0 is not written, so the cell keeps its default instead of showing an
                    // explicit 0.
                    if (entry.Width != 0)
                    {
                        dataTable.SetValue(DataTable.Formats.Columns.Width, r, entry.Width);
                    }

                    dataTable.SetValue(DataTable.Formats.Columns.ColumnType, r, entry.ColumnType);
                    // A zero column reference is left unset, so the combo keeps its default
                    // instead of the explicit "0" choice.
                    if (entry.GoldenArrowObjectTypeColumn != 0)
                    {
                        dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowObjectTypeColumn, r, entry.GoldenArrowObjectTypeColumn);
                    }

                    if (entry.GoldenArrowPrimaryKeyColumn != 0)
                    {
                        dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowPrimaryKeyColumn, r, entry.GoldenArrowPrimaryKeyColumn);
                    }

                    dataTable.SetValue(DataTable.Formats.Columns.ComboboxSql, r, entry.ComboboxSql);
                }
                else
                {
                    // Rows without an entry get just the number as description and cleared
                    // settings.
                    dataTable.SetValue(DataTable.Formats.Columns.ColumnNoDescription, r, columnNo.ToString());
                    dataTable.SetValue(DataTable.Formats.Columns.Editable, r, false);
                    dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowType, r, string.Empty);
                    dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowUniversalFunction, r, string.Empty);
                    dataTable.SetValue(DataTable.Formats.Columns.RightJustified, r, false);
                    dataTable.SetValue(DataTable.Formats.Columns.Sum, r, false);
                    dataTable.SetValue(DataTable.Formats.Columns.Caption, r, string.Empty);
                    dataTable.SetValue(DataTable.Formats.Columns.Hide, r, false);
                    dataTable.SetValue(DataTable.Formats.Columns.Search, r, false);
                    dataTable.SetValue(DataTable.Formats.Columns.ColumnType, r, string.Empty);
                    dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowObjectTypeColumn, r, string.Empty);
                    dataTable.SetValue(DataTable.Formats.Columns.GoldenArrowPrimaryKeyColumn, r, string.Empty);
                    dataTable.SetValue(DataTable.Formats.Columns.ComboboxSql, r, string.Empty);
                }
            }
        }
        #endregion

        #region Design form
        /// <summary>
        /// Returns the wizard form. When no design is stored as XML for FormType, it builds the
        /// form in code and saves it with SaveToXML, so later opens take the XML path and skip this
        /// block.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.SqlReportColumnFormattingWizard, FormType, BoFormBorderStyle.fbs_Fixed, 900, 300, true);

                // User datasources
                form.UserDatasources.Add(UserDataSource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);

                // Choose from lists
                form.ChooseFromLists.Add(ChooseFromList.UniversalFunction, "BOY_41_FUNCTIONS");

                // Data table
                var dataTable = form.DataTables.Add(DataTable.Formats.Uid);
                // Column ids and types here must match the SetValue calls and the FormatEntry
                // mapping; the flag columns are single-character alphanumeric cells behind the
                // grid checkboxes.
                dataTable.Columns.Add(DataTable.Formats.Columns.ColumnNoDescription, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Formats.Columns.ColumnNo, BoFieldsType.ft_ShortNumber, 11);
                dataTable.Columns.Add(DataTable.Formats.Columns.Caption, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Formats.Columns.GoldenArrowType, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.Formats.Columns.RightJustified, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Formats.Columns.Sum, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Formats.Columns.Editable, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Formats.Columns.Hide, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Formats.Columns.Search, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.Formats.Columns.ColumnType, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.Formats.Columns.Width, BoFieldsType.ft_ShortNumber, 254);
                dataTable.Columns.Add(DataTable.Formats.Columns.GoldenArrowUniversalFunction, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.Formats.Columns.GoldenArrowObjectTypeColumn, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.Formats.Columns.GoldenArrowPrimaryKeyColumn, BoFieldsType.ft_AlphaNumeric, 50);
                // A text field holds the combobox valid values SQL, which can be longer than the
                // short alphanumeric columns.
                dataTable.Columns.Add(DataTable.Formats.Columns.ComboboxSql, BoFieldsType.ft_Text, 254);

                // Grid
                var grid = form.Grids.Add(Grid.Formats, dataTable, 830, 220, BoMatrixSelect.ms_Auto);

                // Move up button
                var moveUp = form.Buttons.Add(Button.MoveUp, Translation.MoveUp, 18);
                // Image buttons show the named image; the caption is carried as Description.
                moveUp.Type = BoButtonTypes.bt_Image;
                moveUp.Image = "ButtonUp";
                moveUp.Description = Translation.MoveUp;

                // Move down button
                var moveDown = form.Buttons.Add(Button.MoveDown, Translation.MoveDown, 18);
                moveDown.Type = BoButtonTypes.bt_Image;
                moveDown.Image = "ButtonDown";
                moveDown.Description = Translation.MoveDown;

                // Give grid some space for the buttons
                grid.Move(5, 5);

                // Relate buttons to grid
                grid.PlaceRelatedButtons(10, moveUp, moveDown);

                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Points the help request at the SQL report help topic after the base handler has run.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "SQLReportFunction";
        }
        #endregion

        #region Struct
        /// <summary>
        /// Item ids of the move buttons, matched in EventItem.
        /// </summary>
        private struct Button
        {
            public const string MoveUp = "BOY_B1";
            public const string MoveDown = "BOY_B2";
        }

        /// <summary>
        /// Id of the user datasource holding the parent form's UniqueID.
        /// </summary>
        private struct UserDataSource
        {
            public const string ParentFormUid = "BOY_U1";
        }

        /// <summary>
        /// Ids of the data table and its columns; unlike the other id groups it is internal, so
        /// code elsewhere in the assembly can use them.
        /// </summary>
        internal struct DataTable
        {
            public struct Formats
            {
                public const string Uid = "BOY_DT1";

                /// <summary>
                /// Each id names both the data table column and the grid column bound to it, as
                /// FormatGrid reads grid columns by the same ids.
                /// </summary>
                public struct Columns
                {
                    public const string ColumnNo = "BOY_DT1a";
                    public const string GoldenArrowType = "BOY_DT1b";
                    public const string GoldenArrowUniversalFunction = "BOY_DT1c";
                    public const string Sum = "BOY_DT1d";
                    public const string Editable = "BOY_DT1e";
                    public const string RightJustified = "BOY_DT1f";
                    public const string ColumnNoDescription = "BOY_DT1g";
                    public const string Caption = "BOY_DT1h";
                    public const string GoldenArrowObjectTypeColumn = "BOY_DT1i";
                    public const string GoldenArrowPrimaryKeyColumn = "BOY_DT1j";
                    public const string Hide = "BOY_DT1k";
                    public const string ColumnType = "BOY_DT1l";
                    public const string Width = "BOY_DT1m";
                    public const string ComboboxSql = "BOY_DT1n";
                    public const string Search = "BOY_DT1o";                    
                }
            }
        }

        /// <summary>
        /// Id of the universal function choose-from-list, used both when adding it and when
        /// matching its event.
        /// </summary>
        private struct ChooseFromList
        {
            public const string UniversalFunction = "BOY_CFL1";
        }

        /// <summary>
        /// Item id of the formats grid.
        /// </summary>
        private struct Grid
        {
            public const string Formats = "BOY_G1";
        }
        #endregion
    }
}
