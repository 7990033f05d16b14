/*
 * Builds an SAP Business One form that lists the rows returned by a mass-delivery SQL query, lets
 * the user tick rows, and on OK starts a background worker that runs reports for the ticked rows.
 * OpenForm gets the form from DesignForm, runs the query, and builds a data table with fixed
 * columns a to e plus one BOY_P column for each other query column. It then writes the report
 * event, table, form type, key field and configuration into user data sources. EventItem routes
 * button and header clicks, and LaunchReports reads those user data sources back to build the
 * worker's input. While the executing flag is "Y", closing the form is refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Control;
using B1Print.Control.UI;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.DataAccess;
using SBO.ID;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using File = System.IO.File;
using SAPbouiCOM;
using SAPbobsCOM;
using UniversalFunctions;
using Thread = System.Threading.Thread;

namespace B1Print.View
{
    /// <summary>
    /// Handles item events only for forms whose type is FormType; all state lives on the form's
    /// user data sources and data table, so every member is static apart from the overrides.
    /// </summary>
    public class MassDeliveryCustomPreviewForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_85_CCDPPF";

        /// <summary>
        /// Item UIDs of the form's buttons.
        /// </summary>
        private struct Button
        {
            public const string Ok = "BOY_7";

            public const string SelectAll = "BOY_13";

            public const string SelectNone = "BOY_14";
        }

        private struct Grid
        {
            public const string Result = "BOY_1";
        }

        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_2";

                /// <summary>
                /// Column UIDs of the result data table; LaunchReports and the grid code also use
                /// the literals "b" to "e", which equal these values.
                /// </summary>
                public struct Columns
                {
                    public const string Checked = "a";

                    public const string BpCode = "b";

                    public const string DocKey = "c";

                    public const string ContactId = "d";

                    public const string LanguageId = "e";
                }
            }
        }

        private struct StaticText
        {
            public const string NumberOfEntries = "BOY_S1";
        }

        /// <summary>
        /// Form-level values written by OpenForm and read by LaunchReports; IsCurrentlyExecuting
        /// holds "Y" while a batch run is active.
        /// </summary>
        private struct Userdatasource
        {
            public const string ReportConfiguration = "BOY_13";

            public const string ReportEvent = "BOY_8";

            public const string IsCurrentlyExecuting = "BOY_9";

            public const string Table = "BOY_12";

            public const string ReportFormType = "BOY_U_1";

            public const string ReportDocKey = "BOY_U_2";
        }

        public MassDeliveryCustomPreviewForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every event, including events from other form types.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
            {
                return;
            }

            if (pVal.IsItemPressed(Button.Ok))
            {
                LaunchReports(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.SelectAll))
            {
                SelectAll(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.SelectNone))
            {
                SelectNone(eventForm);
                return;
            }

            // A press on the checkbox column header (row -1) after the action toggles every row at
            // once.
            if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED && !pVal.BeforeAction && pVal.Row == -1 && pVal.ItemUID == Grid.Result && pVal.ColUID == DataTable.Result.Columns.Checked)
            {
                SelectOrdeselctAll(eventForm);
                return;
            }

            // Runs before the close happens; setting BubbleEvent to false cancels the close while
            // the executing flag is "Y".
            if (pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.BeforeAction
                && eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString == "Y")
            {
                Notification.MessageBox(Translation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Unchecks every row inside one freeze so the grid is redrawn once.
        /// </summary>
        private static void SelectNone(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                foreach (B1DataRow row in eventForm.DataTables[DataTable.Result.Uid].Rows)
                {
                    row.SetValue(DataTable.Result.Columns.Checked, false);
                }
            }
        }

        private static void SelectAll(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                foreach (B1DataRow row in eventForm.DataTables[DataTable.Result.Uid].Rows)
                {
                    row.SetValue(DataTable.Result.Columns.Checked, true);
                }
            }
        }

        /// <summary>
        /// Turns each checked row into an ExternalFormPrintingData and hands the whole list to
        /// MassDeliveryForm.WorkerClass on a new thread. If no rows are checked, the thread still
        /// starts with an empty list.
        /// </summary>
        private static void LaunchReports(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                ReportEvent reportEvent = (ReportEvent)eventForm.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger;
                string table = eventForm.UserDatasources[Userdatasource.Table].ValueAsString;
                string customFormType = eventForm.UserDatasources[Userdatasource.ReportFormType].ValueAsString;
                string customKeyField = eventForm.UserDatasources[Userdatasource.ReportDocKey].ValueAsString;

                List<ExternalFormPrintingData> keysToUse = new List<ExternalFormPrintingData>();

                foreach (B1DataRow row in eventForm.DataTables[DataTable.Result.Uid].Rows.Where(row => row.GetValueAsBoolean(DataTable.Result.Columns.Checked)))
                {
                    string docKey = row.GetValueAsString("c");
                    string contactId = row.GetValueAsString("d");
                    string bpCode = row.GetValueAsString("b");

                    // The language id is optional: "3" gives 3, while an empty or non-numeric
                    // value gives null.
                    string tmpLanguageId = row.GetValueAsString("e");
                    int? languageId = null;
                    {
                        int tmpLangInt;
                        if (int.TryParse(tmpLanguageId, out tmpLangInt))
                        {
                            languageId = tmpLangInt;
                        }
                    }

                    keysToUse.Add(
                        new ExternalFormPrintingData(ExternalPrintSource.CustomPrinting, table, bpCode, languageId,
                                                     new CustomPrintingData(docKey, contactId, customFormType, table,
                                                                            customKeyField)));
                }

                ReportConfiguration reportConfigurationToUse = null;
                string reportConfigurationToUseString = eventForm.UserDatasources[Userdatasource.ReportConfiguration].ValueAsString;

                // An empty string means no configuration was chosen. Otherwise the configuration
                // is found by comparing each dictionary key's ToString with the stored text; with
                // no match, FirstOrDefault yields a default pair whose Value is null.
                if (!string.IsNullOrEmpty(reportConfigurationToUseString))
                {
                    reportConfigurationToUse = ReportConfigurationController.GetConfigurations().FirstOrDefault(x => x.Key.ToString() == reportConfigurationToUseString).Value;
                }

                // The worker receives the OK button UID and the executing-flag data source UID
                // along with the keys. The thread runs on after the freeze scope ends.
                Thread thread = new Thread(new MassDeliveryForm.WorkerClass(eventForm, keysToUse, reportEvent, reportConfigurationToUse, Button.Ok, Userdatasource.IsCurrentlyExecuting).Generer);
                thread.Start();
            }
        }

        /// <summary>
        /// Opens the preview for one mass-delivery configuration. The form closes itself when the
        /// query fails or returns no rows. With PreviewOnly set, the buttons and the checkbox
        /// column become read-only.
        /// </summary>
        public static void OpenForm(ReportEvent reportEvent, MassDelivery selectedConfiguration, ExecuteMassDeliveryParams executeMassDeliveryParams, string sql)
        {
            B1Form eventForm = DesignForm();

            using (eventForm.Freeze())
            {
                if (executeMassDeliveryParams.PreviewOnly)
                {
                    eventForm.Buttons[Button.Ok].Enabled = false;
                    eventForm.Buttons[Button.SelectAll].Enabled = false;
                    eventForm.Buttons[Button.SelectNone].Enabled = false;
                }

                // These menu IDs are switched off for this form.
                eventForm.EnableMenu("519", false);
                eventForm.EnableMenu("520", false);
                eventForm.EnableMenu("7176", false);
                eventForm.EnableMenu("6657", false);

                IDataLayerReader rs;

                try
                {
                    // A query failure opens the SQL error window with the configuration code and
                    // the SQL, then closes this form and returns without touching the data table.
                    rs = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, SBO.QueryParsingOptions.AvailableTables);
                }
                catch (Exception exception)
                {
                    SqlErrorException sqlErrorException = new SqlErrorException("Error executing Mass Delivery: " + selectedConfiguration.Code, sql, exception);
                    SqlErrorForm.OpenForm(sqlErrorException);
                    eventForm.Close();
                    return;
                }

                if (rs != null)
                {
                    try
                    {
                        List<string> existingFieldsInResultSet = new List<string>();

                        // Column names of the result set, used later to decide whether a
                        // configured field names a column or is a fixed value.
                        for (int columnNumToInvestigate = 0; columnNumToInvestigate < rs.ColumnCount; columnNumToInvestigate++)
                        {
                            existingFieldsInResultSet.Add(rs.GetColumnName(columnNumToInvestigate));
                        }

                        // Fixed columns: a is the one-character check flag, c is the document key,
                        // e is the language id, b is the business partner code and d is the
                        // contact id.
                        B1DataTable targetTable = eventForm.DataTables.Add(DataTable.Result.Uid);

                        targetTable.Columns.Add(DataTable.Result.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);
                        targetTable.Columns.Add(DataTable.Result.Columns.DocKey, BoFieldsType.ft_AlphaNumeric, 254);
                        targetTable.Columns.Add("e", BoFieldsType.ft_AlphaNumeric, 254); // language id
                        targetTable.Columns.Add(DataTable.Result.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 254);
                        targetTable.Columns.Add("d", BoFieldsType.ft_Text, 254);

                        List<B1DataTableRow> rowsToAdd = new List<B1DataTableRow>();

                        bool calculatedDataTableColumnCount = false;
                        int numColumns = -1;
                        Dictionary<string, string> columnNames = new Dictionary<string, string>();

                        foreach (IDataLayerReaderRow row in rs.Rows)
                        {
                            // The dynamic columns are defined from the first row only; every later
                            // row is assumed to have the same column count and types.
                            if (!calculatedDataTableColumnCount) // run only once
                            {
                                numColumns = rs.ColumnCount;
                                for (int i = 0; i < numColumns; i++)
                                {
                                    string columnName = row.GetColumnName(i);
                                    // The document key and BP code columns already have fixed
                                    // columns, so they are skipped here; the comparison is
                                    // case-sensitive. Contact and language columns are not skipped
                                    // and also appear as dynamic columns.
                                    if (columnName != selectedConfiguration.CustomDocKeyDi && columnName != selectedConfiguration.CustomBpCodeDi)
                                    {
                                        DataLayerColumnType type = row.GetColumnType(i);

                                        // The suffix is the query column index, so skipped columns
                                        // leave gaps. Example: for query columns K, B and Amount,
                                        // with K as the document key field and B as the BP code
                                        // field, only BOY_P2 is added, and columnNames maps it to
                                        // "Amount".
                                        string newColumnName = "BOY_P" + i;

                                        columnNames.Add(newColumnName, columnName);

                                        switch (type)
                                        {
                                            case DataLayerColumnType.Text:
                                                targetTable.Columns.Add(newColumnName, BoFieldsType.ft_Text, 254);
                                                break;
                                            case DataLayerColumnType.Integer:
                                                targetTable.Columns.Add(newColumnName, BoFieldsType.ft_Integer, 254);
                                                break;
                                            case DataLayerColumnType.Decimal:
                                                targetTable.Columns.Add(newColumnName, BoFieldsType.ft_Float, 254);
                                                break;
                                            case DataLayerColumnType.DateTime:
                                                targetTable.Columns.Add(newColumnName, BoFieldsType.ft_Date, 254);
                                                break;
                                            // Any other column type throws; the finally block
                                            // still closes the reader.
                                            default:
                                                throw new ArgumentOutOfRangeException();
                                        }
                                    }
                                }
                                calculatedDataTableColumnCount = true;
                            }

                            // Each of these four configured fields is either a column name, which
                            // is read from the row, or a fixed text that is copied into every row.
                            string docEntryValue = GetValueFromRsOrMassDeliveryFixedValue(row, existingFieldsInResultSet,
                                                                                          selectedConfiguration
                                                                                              .CustomDocKeyDi);
                            string bpCodeValue = GetValueFromRsOrMassDeliveryFixedValue(row, existingFieldsInResultSet,
                                                                                        selectedConfiguration
                                                                                            .CustomBpCodeDi);

                            string contactIdValue = GetValueFromRsOrMassDeliveryFixedValue(row, existingFieldsInResultSet, selectedConfiguration.CustomContactCodeDi);
                            string languageIdValue = GetValueFromRsOrMassDeliveryFixedValue(row, existingFieldsInResultSet, selectedConfiguration.CustomLangIdDi);

                            List<B1DataTableColumn> columns = new List<B1DataTableColumn>
                                {
                                    new B1DataTableColumn(DataTable.Result.Columns.BpCode, bpCodeValue),
                                    new B1DataTableColumn("d", contactIdValue),
                                    new B1DataTableColumn(DataTable.Result.Columns.DocKey, docEntryValue),
                                    new B1DataTableColumn("e", languageIdValue)
                                };

                            // Repeats the first-row column filter and index naming so every value
                            // lands in the BOY_P column defined for it, read with the matching
                            // type.
                            for (int i = 0; i < numColumns; i++)
                            {
                                string columnName = row.GetColumnName(i);
                                if (columnName != selectedConfiguration.CustomDocKeyDi && columnName != selectedConfiguration.CustomBpCodeDi)
                                {
                                    DataLayerColumnType type = row.GetColumnType(i);
                                    string newcolumnName = "BOY_P" + i;
                                    switch (type)
                                    {
                                        case DataLayerColumnType.Text:
                                            columns.Add(new B1DataTableColumn(newcolumnName, row.GetValueAsString(columnName)));
                                            break;
                                        case DataLayerColumnType.Integer:
                                            columns.Add(new B1DataTableColumn(newcolumnName, row.GetValueAsInteger(columnName)));
                                            break;
                                        case DataLayerColumnType.Decimal:
                                            columns.Add(new B1DataTableColumn(newcolumnName, row.GetValueAsDouble(columnName)));
                                            break;
                                        case DataLayerColumnType.DateTime:
                                            columns.Add(new B1DataTableColumn(newcolumnName, row.GetValueAsDateTime(columnName)));
                                            break;
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }
                                }
                            }
                            rowsToAdd.Add(new B1DataTableRow(columns));
                        }

                        B1StaticText staticTextNumOfResults = eventForm.StaticTexts[StaticText.NumberOfEntries];
                        staticTextNumOfResults.Caption = string.Format(Translation.NumberOfResults, rowsToAdd.Count);

                        // The stored values are only needed when there are rows to launch, because
                        // an empty result closes the form.
                        if (rowsToAdd.Count != 0)
                        {
                            eventForm.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger = Convert.ToInt32(reportEvent);
                            eventForm.UserDatasources[Userdatasource.Table].ValueAsString = selectedConfiguration.CustomTable;
                            eventForm.UserDatasources[Userdatasource.ReportFormType].ValueAsString = selectedConfiguration.CustomFormType;
                            eventForm.UserDatasources[Userdatasource.ReportDocKey].ValueAsString = selectedConfiguration.CustomDocKeyDi;

                            // Saves the chosen configuration's DocEntry as text, or an empty
                            // string when none is given; LaunchReports turns the empty string back
                            // into no configuration.
                            eventForm.UserDatasources[Userdatasource.ReportConfiguration].ValueAsString = (executeMassDeliveryParams.ReportConfiguration?.DocEntry.ToString()) ?? string.Empty;

                            targetTable.LoadData(rowsToAdd);

                            // The grid is created only after the data is loaded, and it is placed
                            // under the count label.
                            B1Grid grid = eventForm.Grids.Add(Grid.Result, targetTable, 770, 500, BoMatrixSelect.ms_None);
                            grid.PlaceBelow(staticTextNumOfResults);

                            // In Hebrew the grid is moved back to the left edge after placement.
                            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                            {
                                grid.Left = 5;
                            }

                            FormatGrid(eventForm, executeMassDeliveryParams.PreviewOnly, columnNames);
                            return;
                        }

                        Notification.StatusbarWarning(SboTranslation.NoData);
                        eventForm.Close();
                        return;
                    }
                    finally
                    {
                        // Runs on every path out of the try, including the returns and exceptions
                        // thrown inside it.
                        rs.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Compares the configured field with the result-set column names, ignoring case. If no
        /// column matches, the configured value itself is returned, so a language field of "3"
        /// gives "3" for every row; uid must not be null.
        /// </summary>
        private static string GetValueFromRsOrMassDeliveryFixedValue(IDataLayerReaderRow row,
                                                                     IEnumerable<string>
                                                                         fieldsInRs,
                                                                     string uid)
        {
            if (!fieldsInRs.Any(x => x.ToUpperInvariant() == uid.ToUpperInvariant()))
            {
                return uid;
            }
            return row.GetValueAsString(uid);
        }

        /// <summary>
        /// Expects the data table and grid built by OpenForm; columnNames maps each BOY_P column to
        /// its original query column name, which becomes its caption.
        /// </summary>
        private static void FormatGrid(B1Form eventForm, bool previewOnly, Dictionary<string, string> columnNames)
        {
            B1Grid grid = eventForm.Grids[Grid.Result];

            B1GridColumnCheckBox colChecked = grid.CheckBoxColumns[DataTable.Result.Columns.Checked];
            colChecked.TitleObject.Caption = string.Empty;

            if (previewOnly)
            {
                colChecked.Editable = false;
            }

            B1GridColumnEditText colDocEntryOrDocKey = grid.EditTextColumns[DataTable.Result.Columns.DocKey];
            colDocEntryOrDocKey.Editable = false;
            colDocEntryOrDocKey.Visible = true;
            colDocEntryOrDocKey.TitleObject.Caption = "DocKey";

            // Dynamic columns are read-only and sortable, and each shows the original query column
            // name.
            foreach (var pair in columnNames)
            {
                B1GridColumnEditText col = grid.EditTextColumns[pair.Key];
                col.TitleObject.Caption = pair.Value;
                col.Editable = false;
                col.TitleObject.Sortable = true;
            }


            B1GridColumnEditText colBpCode = grid.EditTextColumns[DataTable.Result.Columns.BpCode];
            colBpCode.TitleObject.Caption = SboTranslation.BpCode;
            colBpCode.Editable = false;
            colBpCode.LinkedObjectType = "2";

            // Contact and language ids stay in the data table for LaunchReports but are hidden
            // from the user.
            grid.Columns["d"].Visible = false;
            grid.Columns["e"].Visible = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Returns the form loaded from its saved XML definition. When no definition exists, it
        /// builds the user data sources, label and buttons, then saves the XML so later calls load
        /// it. The result data table and grid are not part of this definition; OpenForm adds them
        /// on every open.
        /// </summary>
        private static B1Form DesignForm()
        {
            const int left = 5;
            const int top = 5;

            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(Translation.MassDeliveryPreview, FormType, BoFormBorderStyle.fbs_Fixed, 800, 600, false);

                eventForm.UserDatasources.Add(Userdatasource.ReportEvent, BoDataType.dt_SHORT_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.Table, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(Userdatasource.IsCurrentlyExecuting, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.ReportConfiguration, BoDataType.dt_SHORT_TEXT, 11);

                eventForm.UserDatasources.Add(Userdatasource.ReportFormType, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(Userdatasource.ReportDocKey, BoDataType.dt_SHORT_TEXT, 254);

                B1StaticText staticTextNumOfResults = eventForm.StaticTexts.Add(StaticText.NumberOfEntries, string.Empty, 300);
                staticTextNumOfResults.Move(left, top);

                eventForm.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                eventForm.Buttons.AddCancel();

                eventForm.Buttons.AddBottomRight(Button.SelectNone, SboTranslation.SelectNone);
                eventForm.Buttons.Add(Button.SelectAll, SboTranslation.SelectAll).PlaceLeftTo(Button.SelectNone);

                //Add support for Hebrew language in this form if needed
                eventForm.AddSupportForHebrewLanguage();

                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Works as a toggle: if any row is "Y", all rows become "N"; otherwise all become "Y".
        /// Example: with three rows and one of them checked, all three end up unchecked. An empty
        /// table is left unchanged.
        /// </summary>
        private static void SelectOrdeselctAll(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                B1DataTable dataTable = eventForm.DataTables[DataTable.Result.Uid];

                bool anyChecked = false;
                // The scan stops at the first checked row.
                for (int rowCounter = 0; !anyChecked && rowCounter < dataTable.Rows.Count; rowCounter++)
                {
                    if (dataTable.GetValueAsString(DataTable.Result.Columns.Checked, rowCounter) == "Y")
                    {
                        anyChecked = true;
                    }
                }

                for (int rowCounter = 0; rowCounter < dataTable.Rows.Count; rowCounter++)
                {
                    dataTable.SetValue(DataTable.Result.Columns.Checked, rowCounter, anyChecked ? "N" : "Y");
                }
            }
        }

        /// <summary>
        /// Calls the base first, then sets the help topic for this form.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "MassDelivery";
        }
    }
}
