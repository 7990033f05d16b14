/*
 * Shows the rows returned by a mass delivery SQL query in a checkbox grid, lets the user pick
 * rows, and hands the picked rows to a background worker that prints them. OpenForm runs the
 * query, builds or reuses the form design, copies each reader row into a typed preview record and
 * then into the "BOY_2" data table, and formats the grid for the configuration's form type.
 * OpenForm also stores the report event, source table and report configuration key in user data
 * sources. EventItem later reads them back in LaunchReports and ActivateLinkedButton. The
 * IsCurrentlyExecuting data source is the shared flag that blocks closing the form while a run is
 * in progress.
 */
using B1Print.Control;
using B1Print.IXVONIX;
using B1Print.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared;
using Shared.Control;
using Shared.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace B1Print.View
{
    /// <summary>
    /// Form adapter for the mass delivery preview window; the base adapter sends every item event
    /// here, so EventItem filters on the form type first.
    /// </summary>
    public class MassDeliveryPreviewForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type used for the form design, for the event filter and for the base adapter's
        /// DefinedFormType.
        /// </summary>
        public const string FormType = "BOY_85_CDPPF";

        /// <summary>
        /// Form type used only to look up report configurations for the bank-in step and as one
        /// case in FormatGrid's switch.
        /// </summary>
        private const string AccountBalanceFormType = "BOY_85_ACCTBAL";

        public MassDeliveryPreviewForm(AddonData addonData) : base(addonData)
        {
            // Registers the form type with the base adapter so events for this form type reach
            // this adapter.
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Sends each item event to at most one handler: the first matching branch handles the
        /// event and returns. The order matters where branches overlap, so button presses are
        /// checked before the generic header and close checks.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handling runs before the form type filter, so it also runs for events from
            // other forms.
            base.EventItem(pVal, eventForm);

            // Events from any other form type end here after the base handling.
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

            // A press on the Checked column header (row -1) after the action toggles every row
            // through SelectOrdeselctAll. A press on a data row has a row index of 0 or more and
            // is not handled here.
            if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED
                && pVal.BeforeAction == false
                && pVal.Row == -1
                && pVal.ItemUID == Grid.Result
                && pVal.ColUID == DataTable.Result.Columns.Checked)
            {
                SelectOrdeselctAll(eventForm);
                return;
            }

            // Close is checked before it happens, so setting BubbleEvent to false can still cancel
            // it.
            if (pVal.EventType == BoEventTypes.et_FORM_CLOSE
                && pVal.BeforeAction)
            {
                // The worker thread started by LaunchReports receives this data source id. While
                // it holds "Y", the window stays open and the user gets a message.
                if (eventForm.UserDatasources[Userdatasource.IsCurrentlyExecuting].ValueAsString == "Y")
                {
                    Notification.MessageBox(Translation.YouCannotCloseThisWindowWhileExecutingBatchRun);
                    pVal.BubbleEvent = false;
                    return;
                }

                return;
            }

            // A click on the DocNum column's link arrow opens the underlying document instead of
            // the default linked object.
            if (pVal.IsColumnLinkedButtonPressed(Grid.Result, DataTable.Result.Columns.DocNum))
            {
                ActivateLinkedButton(pVal, eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.LineSearch))
            {
                DoLineSearch(eventForm);
                return;
            }

            // Pressing Enter in the line search box is turned into a click on the search button
            // and then cancelled. This way Enter runs the search and is not passed on to the form,
            // for example to the OK button.
            if (pVal.BeforeAction
                && pVal.ItemUID == EditText.LineSearch
                && pVal.EventType == BoEventTypes.et_KEY_DOWN
                && pVal.CharPressed == (int)BoKeyboardKeys.vk_RETURN)
            {
                // The click raises a separate item pressed event, which the LineSearch button
                // branch above then handles.
                eventForm.Buttons[Button.LineSearch].Click();
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Prepares the grid for a search and delegates the search itself to LineSearchController,
        /// using the line search box text and every currently visible column.
        /// </summary>
        private static void DoLineSearch(B1Form eventForm)
        {
            var gridResult = eventForm.Grids[Grid.Result];
            var rows = gridResult.Rows;
            // The first selected row is captured before the selection mode changes, so that it can
            // be reselected afterwards.
            var firstSelectedRow = rows.SelectedRows.FirstOrDefault();

            // The grid is created with ms_None in DesignForm. Auto selection is switched on here
            // so the search controller can select matching rows.
            gridResult.SelectionMode = BoMatrixSelect.ms_Auto;

            if (firstSelectedRow != null)
            {
                // Reselects the row that was selected before the mode change. When nothing was
                // selected, the search starts with no selection.
                rows.SelectedRows.Add(firstSelectedRow.GridRowIndex);
            }

            var searchColumns = GetSearchColumns(eventForm);

            LineSearchController controller = new LineSearchController();
            controller.DoLineSearch(eventForm,
                new LineSearchParameters(Grid.Result,
                    EditText.LineSearch,
                    "RowsHeader",
                    searchColumns,
                    null));
        }

        /// <summary>
        /// Collects the uids of the data table columns whose grid column is visible, in data table
        /// order. FormatGrid hides the columns that do not belong to the current form type, so only
        /// the columns the user can see are searched. The additional BOY_2A columns are included
        /// because they stay visible.
        /// </summary>
        private static List<string> GetSearchColumns(B1Form eventForm)
        {
            var searchColumns = new List<string>();
            var dataTableResult = eventForm.DataTables[DataTable.Result.Uid];
            var gridResult = eventForm.Grids[Grid.Result];

            for (var i = 0; i < dataTableResult.Columns.Count; i++)
            {
                // The uid comes from the inner SDK data table by position, so the names match the
                // grid column keys one to one.
                var uid = dataTableResult.InnerDataTable.Columns.Item(i).Name;

                if (gridResult.Columns[uid].Visible == false)
                {
                    continue;
                }

                searchColumns.Add(uid);
            }

            return searchColumns;
        }

        /// <summary>
        /// Unchecks every result row. The form stays frozen until the loop ends, so the grid
        /// repaints once rather than once per row.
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

        /// <summary>
        /// Checks every result row in the same frozen batch as SelectNone. In preview only mode the
        /// button that triggers this is disabled in OpenForm.
        /// </summary>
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
        /// Opens the document behind the clicked row. The DocEntry is read from the hidden DocEntry
        /// column of the clicked grid row. The object type is derived from the table name that
        /// OpenForm stored in the Table data source.
        /// </summary>
        private static void ActivateLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            int docEntry = eventForm.Grids[Grid.Result].Rows[pVal.Row].GetValueAsInteger(DataTable.Result.Columns.DocEntry);
            var table = eventForm.UserDatasources[Userdatasource.Table].ValueAsString;
            string objectType = ObjectType.GetFromTable(table);
            Connection.SboApplication.OpenForm(objectType, docEntry);
            // Cancels the event so that only the document opened here is shown, not the object
            // type hard coded on the DocNum column.
            pVal.BubbleEvent = false;
        }

        /// <summary>
        /// Builds one printing record for each checked row and starts
        /// MassDeliveryForm.WorkerClass.Generer on a new thread. The UI event returns while the
        /// reports are produced in the background. The record kind depends on the stored source
        /// table. OITT rows become BoM printing, OCRD rows become account balance printing, and
        /// every other table becomes document printing.
        /// </summary>
        private static void LaunchReports(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                // Reads back the report event that OpenForm stored as an integer.
                ReportEvent selectedReportEvent = (ReportEvent)eventForm.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger;

                string table = eventForm.UserDatasources[Userdatasource.Table].ValueAsString;

                List<ExternalFormPrintingData> printingData = new List<ExternalFormPrintingData>();

                var dataTable = eventForm.DataTables[DataTable.Result.Uid];

                // The form type is resolved from the table once. It is used only by the document
                // branch to choose how the language is looked up.
                string formType = SBO.ID.FormType.GetFromTable(table);

                // The bank-in step runs only when two things hold: base configuration enables the
                // integration, and report configurations exist for the account balance form type
                // and the selected event. In all other cases the flag stays false, and it is still
                // passed to each OCRD row.
                bool handleAccountBalBankIn;

                if (BaseConfigurationController.GetBaseConfiguration().UseBankInIntegration)
                {
                    handleAccountBalBankIn = ReportConfigurationController.HasConfigurations(AccountBalanceFormType, selectedReportEvent);
                }
                else
                {
                    handleAccountBalBankIn = false;
                }

                // Only rows whose Checked value reads as true are printed. When no row is checked,
                // an empty list still goes to the worker.
                foreach (B1DataRow row in dataTable.Rows.Where(row => row.GetValueAsBoolean(DataTable.Result.Columns.Checked)))
                {
                    // For BoM rows, the BpCode column is passed as the item code and the BoM item
                    // code becomes the document data. No language lookup happens for this branch.
                    if (table == "OITT")
                    {
                        string itemCode = row.GetValueAsString(DataTable.Result.Columns.BpCode);
                        string bomItemCode = row.GetValueAsString(DataTable.Result.Columns.BoMItemCode);

                        ExternalFormPrintingData data = new ExternalFormPrintingData(ExternalPrintSource.BoMPrinting, table, itemCode, null, new DocumentData(bomItemCode));
                        printingData.Add(data);
                    }
                    else if (table == "OCRD")
                    {
                        string bpCode = row.GetValueAsString(DataTable.Result.Columns.BpCode);
                        // The language stays null unless the company has multi-language support.
                        // In that case it comes from the business partner.
                        int? langauge = null;
                        
                        if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                        {
                            langauge = LanguageController.GetLanguageFromBpCode(bpCode);
                        }

                        // The placeholder text is what reaches the print data when
                        // HandelBankInIntegration leaves it unchanged or throws.
                        AccountBalanceData accountBalanceData = new AccountBalanceData("<<BANKIN INTEGRATION IS NOT ACTIVE IN BASE CONFIG>>", null);

                        BusinessPartnerModel businessPartner = new BusinessPartnerModel(bpCode, langauge);

                        try
                        {
                            // All six dates are DateTime.MinValue, with the Due age method, false
                            // and -1. These exact values are what HandelBankInIntegration receives
                            // for every OCRD row.
                            AccountBalanceRunOptions runOptions = new AccountBalanceRunOptions(
                                DateTime.MinValue,
                                DateTime.MinValue,
                                DateTime.MinValue,
                                DateTime.MinValue,
                                DateTime.MinValue,
                                DateTime.MinValue,
                                AccountBalanceAgeMethod.Due,
                                false,
                                -1);

                            AccountBalanceController.HandelBankInIntegration(handleAccountBalBankIn, accountBalanceData, businessPartner, runOptions);
                        }
                        catch (Exception exception)
                        {
                            Notification.StatusbarError("Could not update BankInformation for {0} - {1}", businessPartner.BpCode, exception);
                        }

                        var data = new ExternalFormPrintingData(ExternalPrintSource.AccountBalancePrinting, table, bpCode, langauge, accountBalanceData);

                        printingData.Add(data);
                    }
                    else
                    {
                        // For document rows, DocEntry, DocNum and BpCode come from the hidden and
                        // shown grid columns that OpenForm filled from the query's DocEntry,
                        // DocNum and CardCode.
                        string bpCode = row.GetValueAsString(DataTable.Result.Columns.BpCode);
                        int docEntry = row.GetValueAsInteger(DataTable.Result.Columns.DocEntry);
                        int docNum = row.GetValueAsInteger(DataTable.Result.Columns.DocNum);

                        int? langauge = null;

                        // With multi-language support, sales and purchase documents take the
                        // language stored on the document itself. Every other table falls back to
                        // the business partner's language.
                        if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                        {
                            if (SBO.ID.FormType.IsSalesOrPurchaseDocument(formType))
                            {
                                langauge = LanguageController.GetLanguageFromDocument(table, docEntry);
                            }
                            else
                            {
                                langauge = LanguageController.GetLanguageFromBpCode(bpCode);
                            }
                        }

                        ExternalFormPrintingData data = new ExternalFormPrintingData(
                            ExternalPrintSource.DocumentPrinting,
                            table,
                            bpCode,
                            langauge,
                            new DocumentData(docEntry, docNum));
                        printingData.Add(data);
                    }
                }

                // The data source holds the configuration's DocEntry as text, or an empty string
                // when OpenForm had none. Empty means no specific configuration is passed to the
                // worker.
                ReportConfiguration reportConfigurationToUse = null;
                string reportConfigurationDocEntryToUse = eventForm.UserDatasources[Userdatasource.ReportConfiguration].ValueAsString;

                if (string.IsNullOrEmpty(reportConfigurationDocEntryToUse) == false)
                {
                    // Keys are compared as strings. When no key matches, FirstOrDefault returns a
                    // default pair whose Value is null, which gives the same result as having no
                    // configuration.
                    var keyValuePair = ReportConfigurationController.GetConfigurations().FirstOrDefault(x => x.Key.ToString() == reportConfigurationDocEntryToUse);
                    reportConfigurationToUse = keyValuePair.Value;
                }

                // The worker gets the form, the print list, the event, the configuration, the OK
                // button id and the IsCurrentlyExecuting data source id. The close handler in
                // EventItem checks that same data source.
                ThreadStart executeAction = new MassDeliveryForm.WorkerClass(eventForm, printingData, selectedReportEvent, reportConfigurationToUse, Button.Ok, Userdatasource.IsCurrentlyExecuting).Generer;

                // The thread starts while the form is still frozen; the freeze ends when this
                // using block exits right after Start returns.
                new Thread(executeAction).Start();
            }
        }

        /// <summary>
        /// Entry point. It runs the configuration's SQL as written (NotParsed), fills and formats
        /// the preview grid, and stores the context that LaunchReports and ActivateLinkedButton
        /// need later. The query must return DocEntry and DocNum, plus the per-type columns read
        /// below, such as DocDate and DocDueDate for documents. It must also return CardCode and
        /// CardName when the table mapping names those fields. When the query fails or returns
        /// nothing, no form is shown or the form is closed again.
        /// </summary>
        public static void OpenForm(ReportEvent reportEvent, MassDelivery selectedConfiguration, ExecuteMassDeliveryParams executeMassDeliveryParams, string sql)
        {
            // Declared outside both try blocks, so the finally clause can close the reader on
            // every exit path, including the early returns.
            IDataLayerReader rs = null;

            try
            {
                try
                {
                    rs = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, SBO.QueryParsingOptions.NotParsed);

                    // An empty result is reported as a warning before any form is designed or
                    // opened.
                    if (rs.HasRows == false)
                    {
                        Notification.StatusbarWarning(Translation.SQLReturnedNoData);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // A failing query opens the SQL error form with the configuration code, the
                    // SQL text and the exception, and then stops. The reader is closed by the
                    // outer finally clause if it was created.
                    SqlErrorForm.OpenForm(new SqlErrorException("Error executing Mass Delivery: " + selectedConfiguration.Code, sql, ex));
                    return;
                }

                var entries = new MassDeliveryConfigurationAdditionalColumnsFormatController().GetEntriesFromFormat(selectedConfiguration.AdditionalColumnsFormat);

                // Turns the comma separated AdditionalColumns setting into bare column names. The
                // text after the last dot is kept, and quotes and spaces are trimmed. Example:
                // 'T0."U_Color", Price' gives ["U_Color", "Price"]. These names are later matched
                // case-sensitively against the reader's column names.
                var columns = selectedConfiguration.AdditionalColumns.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .Select(p => p.Substring(p.LastIndexOf('.') > -1 ? p.LastIndexOf('.') + 1 : 0).Trim(new[] { '"', ' ' })).ToList();

                // Filled from the first row only, keyed by the generated grid column id. It is
                // then reused for every row and for grid formatting.
                Dictionary<string, AdditionalColumn> additionalColumnInformation = new Dictionary<string, AdditionalColumn>();

                // The form is designed only after the query has returned rows.
                var eventForm = DesignForm();

                using (eventForm.Freeze())
                {
                    var dataTable = eventForm.DataTables[DataTable.Result.Uid];

                    // Preview only mode disables OK and both selection buttons; FormatGrid also
                    // hides the checkbox column, so nothing can be printed from this window.
                    if (executeMassDeliveryParams.PreviewOnly)
                    {
                        eventForm.Buttons[Button.Ok].Enabled = false;
                        eventForm.Buttons[Button.SelectAll].Enabled = false;
                        eventForm.Buttons[Button.SelectNone].Enabled = false;
                    }

                    // These four menu ids are switched off for this form whether or not it is in
                    // preview only mode.
                    eventForm.EnableMenu("519", false);
                    eventForm.EnableMenu("520", false);
                    eventForm.EnableMenu("7176", false);
                    eventForm.EnableMenu("6657", false);

                    List<MassDeliveryPreviewData> massDeliveryPreviewDatas = new List<MassDeliveryPreviewData>();

                    // The table mapping decides two things: whether CardCode and CardName are read
                    // at all, and which table name is stored for LaunchReports and the linked
                    // button.
                    var tableAndFieldFromDocumentType = MassDeliveryHelperController.GetTableAndFieldFromDocumentType(selectedConfiguration.ConfigurationType);
                    var formType = MassDeliveryHelperController.GetFormTypeFromConfigurationType(selectedConfiguration.ConfigurationType);

                    // Additional columns are added to the data table once, from the first reader
                    // row's column names and types.
                    bool firstIteration = true;

                    foreach (IDataLayerReaderRow data in rs.Rows)
                    {
                        if (firstIteration)
                        {
                            DesignAdditionalColumns(columns, additionalColumnInformation, data, rs.ColumnCount, dataTable);
                            firstIteration = false;
                        }

                        int docEntry = data.GetValueAsInteger("DocEntry");
                        int docNum = data.GetValueAsInteger("DocNum");

                        string bpCode = string.Empty;
                        string bpName = string.Empty;

                        // When the mapping has no CardCode or CardName field, the preview keeps
                        // empty strings, and those empty strings are written to the grid.
                        if (string.IsNullOrEmpty(tableAndFieldFromDocumentType.CardCode) == false)
                        {
                            bpCode = data.GetValueAsString("CardCode");
                        }

                        if (string.IsNullOrEmpty(tableAndFieldFromDocumentType.CardName) == false)
                        {
                            bpName = data.GetValueAsString("CardName");
                        }

                        var massDeliveryPreviewData = new MassDeliveryPreviewData(docEntry, docNum, bpCode, bpName);

                        // Sales, purchase and payment types share the document date, due date and
                        // total columns. Other types are covered by the switch below, and a type
                        // with no case keeps only the base fields.
                        if (SBO.ID.FormType.IsSalesOrPurchaseDocument(formType) || MassDeliveryHelperController.IsIncommingOrOutgoingPayments(formType))
                        {
                            massDeliveryPreviewData.DocumentsDocDate = data.GetValueAsDateTime("DocDate");
                            massDeliveryPreviewData.DocumentsDocDueDate = data.GetValueAsDateTime("DocDueDate");
                            massDeliveryPreviewData.DocumentsDocTotal = data.GetValueAsDouble("DocTotal");
                        }

                        // Reads the columns specific to the form type. Inventory transfers,
                        // transfer requests, goods receipts and goods issues keep their dates in
                        // separate preview fields. The second switch writes those fields into the
                        // shared document date columns.
                        switch (formType)
                        {
                            case SBO.ID.FormType.SalesOpportunity:
                                massDeliveryPreviewData.SalesOpportunityName = data.GetValueAsString("Name");
                                massDeliveryPreviewData.SalesOpportunityOpenDate = data.GetValueAsDateTime("OpenDate");
                                break;
                            case SBO.ID.FormType.ServiceCall:
                                massDeliveryPreviewData.ServiceCallSubject = data.GetValueAsString("subject");
                                break;
                            case SBO.ID.FormType.ServiceContract:
                                massDeliveryPreviewData.ServiceContractDescription = data.GetValueAsString("Descriptio");
                                break;
                            case SBO.ID.FormType.KnowledgeBase:
                                massDeliveryPreviewData.KnowledgeBaseSymptom = data.GetValueAsString("Symptom");
                                massDeliveryPreviewData.KnowledgeBaseSolution = data.GetValueAsString("Subject");
                                break;
                            case SBO.ID.FormType.Activity:
                                massDeliveryPreviewData.ActivityRemarks = data.GetValueAsString("Details");
                                break;
                            case SBO.ID.FormType.InventoryTransfer:
                                massDeliveryPreviewData.InventoryTransferDocDate = data.GetValueAsDateTime("DocDate");
                                massDeliveryPreviewData.InventoryTransferDocDueDate = data.GetValueAsDateTime("DocDueDate");
                                break;
                            case SBO.ID.FormType.InventoryTransferRequest:
                                massDeliveryPreviewData.InventoryTransferRequestDocDate = data.GetValueAsDateTime("DocDate");
                                massDeliveryPreviewData.InventoryTransferRequestDocDueDate = data.GetValueAsDateTime("DocDueDate");
                                break;
                            case SBO.ID.FormType.GoodsReceipt:
                            case SBO.ID.FormType.GoodsIssue:
                                massDeliveryPreviewData.GoodReceiptAndIssueDocDate = data.GetValueAsDateTime("DocDate");
                                massDeliveryPreviewData.GoodReceiptAndIssueDocDueDate = data.GetValueAsDateTime("DocDueDate");
                                break;
                            case SBO.ID.FormType.PickList:
                                massDeliveryPreviewData.PickListDate = data.GetValueAsDateTime("PickDate");
                                massDeliveryPreviewData.PickListPicker = data.GetValueAsString("Name");
                                massDeliveryPreviewData.PickListStatus = data.GetValueAsString("Status");
                                break;
                            case SBO.ID.FormType.ProductionOrder:
                                massDeliveryPreviewData.ProductionPostingDate = data.GetValueAsDateTime("PostDate");
                                break;
                            case SBO.ID.FormType.Bom:
                                massDeliveryPreviewData.BoMItemCode = data.GetValueAsString("BoMItemCode");
                                massDeliveryPreviewData.BoMItemName = data.GetValueAsString("BoMItemName");
                                massDeliveryPreviewData.BoMType = data.GetValueAsString("BoMType");
                                break;
                        }

                        // Each row gets its own AdditionalColumn copies, so the values of one row
                        // are not written into the shared design entries.
                        Dictionary<string, AdditionalColumn> mappedAdditionalColumns = new Dictionary<string, AdditionalColumn>();

                        foreach (var columnInformation in additionalColumnInformation)
                        {
                            AdditionalColumn column = new AdditionalColumn(columnInformation.Value.ColumnName, columnInformation.Value.Type, columnInformation.Value.ColumnNumber);

                            // Only the typed value field that matches the column's type is filled.
                            // The type was decided in DesignAdditionalColumns, where unknown
                            // reader types fall back to alphanumeric.
                            switch (columnInformation.Value.Type)
                            {
                                case BoFieldsType.ft_AlphaNumeric:
                                    column.StringValue = data.GetValueAsString(columnInformation.Value.ColumnName);
                                    break;
                                case BoFieldsType.ft_Date:
                                    column.DateValue = data.GetValueAsDateTime(columnInformation.Value.ColumnName);
                                    break;
                                case BoFieldsType.ft_Integer:
                                    column.IntegerValue = data.GetValueAsInteger(columnInformation.Value.ColumnName);
                                    break;
                                case BoFieldsType.ft_Sum:
                                    column.DoubleValue = data.GetValueAsDouble(columnInformation.Value.ColumnName);
                                    break;
                            }

                            mappedAdditionalColumns.Add(columnInformation.Key, column);
                        }

                        massDeliveryPreviewData.AdditionalColumns = mappedAdditionalColumns;

                        massDeliveryPreviewDatas.Add(massDeliveryPreviewData);
                    }

                    // The result count is shown before the empty check, but the form is closed at
                    // once when the count is zero.
                    eventForm.StaticTexts[StaticText.NumberOfEntries].Caption = string.Format(Translation.NumberOfResults, massDeliveryPreviewDatas.Count);

                    // Reached when rows were reported but none were read. The form has already
                    // been designed, so it is closed again.
                    if (massDeliveryPreviewDatas.Count == 0)
                    {
                        Notification.StatusbarWarning(SboTranslation.NoData);
                        eventForm.Close();
                        return;
                    }

                    // All rows are added in one call, so SetValue can then address them by index
                    // from 0 to Count - 1.
                    dataTable.Rows.Add(massDeliveryPreviewDatas.Count);

                    for (var index = 0; index < massDeliveryPreviewDatas.Count; index++)
                    {
                        var massDeliveryPreviewData = massDeliveryPreviewDatas[index];
                        dataTable.SetValue(DataTable.Result.Columns.DocEntry, index, massDeliveryPreviewData.DocEntry);
                        dataTable.SetValue(DataTable.Result.Columns.DocNum, index, massDeliveryPreviewData.DocNum);
                        dataTable.SetValue(DataTable.Result.Columns.BpCode, index, massDeliveryPreviewData.BpCardCode);
                        dataTable.SetValue(DataTable.Result.Columns.BpName, index, massDeliveryPreviewData.BpName);

                        if (SBO.ID.FormType.IsSalesOrPurchaseDocument(formType) || MassDeliveryHelperController.IsIncommingOrOutgoingPayments(formType))
                        {
                            dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDate, index, massDeliveryPreviewData.DocumentsDocDate);
                            dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDueDate, index, massDeliveryPreviewData.DocumentsDocDueDate);
                            dataTable.SetValue(DataTable.Result.Columns.DocumentsDocTotal, index, massDeliveryPreviewData.DocumentsDocTotal);
                        }

                        // Writes the type specific values into their grid columns. The four
                        // inventory and goods types reuse the DocumentsDocDate and
                        // DocumentsDocDueDate columns, which FormatGrid then shows for them.
                        switch (formType)
                        {
                            case SBO.ID.FormType.SalesOpportunity:
                                dataTable.SetValue(DataTable.Result.Columns.SalesOpportunityName, index, massDeliveryPreviewData.SalesOpportunityName);
                                dataTable.SetValue(DataTable.Result.Columns.SalesOpportunityOpenDate, index, massDeliveryPreviewData.SalesOpportunityOpenDate);
                                break;
                            case SBO.ID.FormType.ServiceCall:
                                dataTable.SetValue(DataTable.Result.Columns.ServiceCallSubject, index, massDeliveryPreviewData.ServiceCallSubject);
                                break;
                            case SBO.ID.FormType.ServiceContract:
                                dataTable.SetValue(DataTable.Result.Columns.ServiceContractDescription, index, massDeliveryPreviewData.ServiceContractDescription);
                                break;
                            case SBO.ID.FormType.KnowledgeBase:
                                dataTable.SetValue(DataTable.Result.Columns.KnowledgeBaseSymptom, index, massDeliveryPreviewData.KnowledgeBaseSymptom);
                                dataTable.SetValue(DataTable.Result.Columns.KnowledgeBaseSolution, index, massDeliveryPreviewData.KnowledgeBaseSolution);
                                break;
                            case SBO.ID.FormType.Activity:
                                dataTable.SetValue(DataTable.Result.Columns.ActivityRemarks, index, massDeliveryPreviewData.ActivityRemarks);
                                break;
                            case SBO.ID.FormType.PickList:
                                dataTable.SetValue(DataTable.Result.Columns.PickListDate, index, massDeliveryPreviewData.PickListDate);
                                dataTable.SetValue(DataTable.Result.Columns.PickListPicker, index, massDeliveryPreviewData.PickListPicker);
                                dataTable.SetValue(DataTable.Result.Columns.PickListStatus, index, massDeliveryPreviewData.PickListStatus);
                                break;
                            case SBO.ID.FormType.InventoryTransfer:
                                dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDate, index, massDeliveryPreviewData.InventoryTransferDocDate);
                                dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDueDate, index, massDeliveryPreviewData.InventoryTransferDocDueDate);
                                break;
                            case SBO.ID.FormType.InventoryTransferRequest:
                                dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDate, index, massDeliveryPreviewData.InventoryTransferRequestDocDate);
                                dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDueDate, index, massDeliveryPreviewData.InventoryTransferRequestDocDueDate);
                                break;
                            case SBO.ID.FormType.GoodsReceipt:
                            case SBO.ID.FormType.GoodsIssue:
                                dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDate, index, massDeliveryPreviewData.GoodReceiptAndIssueDocDate);
                                dataTable.SetValue(DataTable.Result.Columns.DocumentsDocDueDate, index, massDeliveryPreviewData.GoodReceiptAndIssueDocDueDate);
                                break;
                            case SBO.ID.FormType.Bom:
                                dataTable.SetValue(DataTable.Result.Columns.BoMItemCode, index, massDeliveryPreviewData.BoMItemCode);
                                dataTable.SetValue(DataTable.Result.Columns.BoMItemName, index, massDeliveryPreviewData.BoMItemName);
                                dataTable.SetValue(DataTable.Result.Columns.BoMType, index, massDeliveryPreviewData.BoMType);
                                break;
                            case SBO.ID.FormType.ProductionOrder:
                                dataTable.SetValue(DataTable.Result.Columns.ProductionPostDate, index, massDeliveryPreviewData.ProductionPostingDate);
                                break;
                        }

                        // The keys here are the generated BOY_2A ids, which are the same uids that
                        // DesignAdditionalColumns added to the data table.
                        if (massDeliveryPreviewData.AdditionalColumns != null)
                        {
                            foreach (var colInfo in massDeliveryPreviewData.AdditionalColumns)
                            {
                                switch (colInfo.Value.Type)
                                {
                                    case BoFieldsType.ft_AlphaNumeric:
                                        dataTable.SetValue(colInfo.Key, index, colInfo.Value.StringValue);
                                        break;
                                    case BoFieldsType.ft_Date:
                                        dataTable.SetValue(colInfo.Key, index, colInfo.Value.DateValue);
                                        break;
                                    case BoFieldsType.ft_Integer:
                                        dataTable.SetValue(colInfo.Key, index, colInfo.Value.IntegerValue);
                                        break;
                                    case BoFieldsType.ft_Sum:
                                        dataTable.SetValue(colInfo.Key, index, colInfo.Value.DoubleValue);
                                        break;
                                }
                            }
                        }
                    }

                    // Formatting runs after the rows are written. It decides which of the prebuilt
                    // columns are visible for the configuration's form type.
                    FormatGrid(eventForm, formType, executeMassDeliveryParams.PreviewOnly, additionalColumnInformation, entries);

                    // These three values are what LaunchReports and ActivateLinkedButton read back
                    // from the user data sources after the form is shown.
                    eventForm.UserDatasources[Userdatasource.ReportEvent].ValueAsInteger = Convert.ToInt32(reportEvent);
                    eventForm.UserDatasources[Userdatasource.Table].ValueAsString = tableAndFieldFromDocumentType.Table;
                    // An absent report configuration is stored as an empty string, which
                    // LaunchReports treats as no configuration.
                    eventForm.UserDatasources[Userdatasource.ReportConfiguration].ValueAsString = executeMassDeliveryParams.ReportConfiguration?.DocEntry.ToString() ?? string.Empty;
                }
            }
            finally
            {
                // The reader stays null only when GetRecords threw, so every opened reader is
                // closed here, including after the early returns.
                if (rs != null)
                {
                    rs.Close();
                }
            }
        }

        /// <summary>
        /// Builds the data table and grid uid for an additional column from its 1-based position.
        /// For example, 3 gives "BOY_2A3".
        /// </summary>
        private static string GenerateAdditionColumnId(int numberofAdditionalColumn)
        {
            return "BOY_2A" + numberofAdditionalColumn;
        }

        /// <summary>
        /// Puts the grid into its default state and then adjusts it for the form type. All type
        /// specific columns are hidden and made sortable first. The columns for the current type
        /// are then shown with captions and made read-only, and the additional columns are
        /// formatted last. Because everything is hidden first, the order of these steps matters.
        /// </summary>
        private static void FormatGrid(B1Form eventForm, string eventFormType, bool previewOnly, Dictionary<string, AdditionalColumn> columns, List<MassDeliveryConfigurationAdditionalFormatEntry> additionalColumnsFormat)
        {
            var gridResult = eventForm.Grids[Grid.Result];

            var checkedColumn = gridResult.CheckBoxColumns[DataTable.Result.Columns.Checked];
            // The checkbox column has no title; clicks on its header are handled in EventItem as
            // select or deselect all.
            checkedColumn.TitleObject.Caption = string.Empty;

            if (previewOnly)
            {
                checkedColumn.Visible = false;
            }

            var postingDateColumn = gridResult.EditTextColumns[DataTable.Result.Columns.DocumentsDocDate];
            var dueDateColumn = gridResult.EditTextColumns[DataTable.Result.Columns.DocumentsDocDueDate];
            var totalLcColumn = gridResult.EditTextColumns[DataTable.Result.Columns.DocumentsDocTotal];
            var salesOpportunityNameColumn = gridResult.EditTextColumns[DataTable.Result.Columns.SalesOpportunityName];
            var salesOpportunityOpenDateColumn = gridResult.EditTextColumns[DataTable.Result.Columns.SalesOpportunityOpenDate];
            var serviceCallSubjectColumn = gridResult.EditTextColumns[DataTable.Result.Columns.ServiceCallSubject];
            var serviceContractDescriptionColumn = gridResult.EditTextColumns[DataTable.Result.Columns.ServiceContractDescription];
            var knowledgeBaseSymptom = gridResult.EditTextColumns[DataTable.Result.Columns.KnowledgeBaseSymptom];
            var knowledgeBaseSolution = gridResult.EditTextColumns[DataTable.Result.Columns.KnowledgeBaseSolution];
            var activityRemarks = gridResult.EditTextColumns[DataTable.Result.Columns.ActivityRemarks];
            var pickListDate = gridResult.EditTextColumns[DataTable.Result.Columns.PickListDate];
            var pickListPicker = gridResult.EditTextColumns[DataTable.Result.Columns.PickListPicker];
            var pickListStatus = gridResult.ComboBoxColumns[DataTable.Result.Columns.PickListStatus];
            var productionPostDate = gridResult.EditTextColumns[DataTable.Result.Columns.ProductionPostDate];
            var boMItemCodeColumn = gridResult.EditTextColumns[DataTable.Result.Columns.BoMItemCode];
            var boMItemNameColumn = gridResult.EditTextColumns[DataTable.Result.Columns.BoMItemName];
            var boMTypeColumn = gridResult.ComboBoxColumns[DataTable.Result.Columns.BoMType];

            postingDateColumn.Visible = false;
            postingDateColumn.TitleObject.Sortable = true;

            dueDateColumn.Visible = false;
            dueDateColumn.TitleObject.Sortable = true;

            totalLcColumn.Visible = false;
            totalLcColumn.TitleObject.Sortable = true;

            salesOpportunityNameColumn.Visible = false;
            salesOpportunityNameColumn.TitleObject.Sortable = true;

            salesOpportunityOpenDateColumn.Visible = false;
            salesOpportunityOpenDateColumn.TitleObject.Sortable = true;

            serviceCallSubjectColumn.Visible = false;
            serviceCallSubjectColumn.TitleObject.Sortable = true;

            serviceContractDescriptionColumn.Visible = false;
            serviceContractDescriptionColumn.TitleObject.Sortable = true;

            knowledgeBaseSymptom.Visible = false;
            knowledgeBaseSymptom.TitleObject.Sortable = true;

            knowledgeBaseSolution.Visible = false;
            knowledgeBaseSolution.TitleObject.Sortable = true;

            activityRemarks.Visible = false;
            activityRemarks.TitleObject.Sortable = true;

            pickListDate.Visible = false;
            pickListDate.TitleObject.Sortable = true;

            pickListPicker.Visible = false;
            pickListPicker.TitleObject.Sortable = true;

            pickListStatus.Visible = false;
            pickListStatus.TitleObject.Sortable = true;

            productionPostDate.Visible = false;
            productionPostDate.TitleObject.Sortable = true;

            boMItemCodeColumn.Visible = false;
            boMItemCodeColumn.TitleObject.Sortable = true;

            boMItemNameColumn.Visible = false;
            boMItemNameColumn.TitleObject.Sortable = true;

            boMTypeColumn.Visible = false;
            boMTypeColumn.TitleObject.Sortable = true;

            // The BpCode column links to business partners and is hidden below for knowledge base,
            // BoM, production order and pick list types.
            var numberColumn = gridResult.EditTextColumns[DataTable.Result.Columns.BpCode];
            numberColumn.TitleObject.Caption = SboTranslation.BpCode;
            numberColumn.LinkedObjectType = ((int)BoLinkedObject.lf_BusinessPartner).ToString();
            numberColumn.Editable = false;
            numberColumn.TitleObject.Sortable = true;

            var nameColumn = gridResult.EditTextColumns[DataTable.Result.Columns.BpName];
            nameColumn.TitleObject.Caption = SboTranslation.BpName;
            nameColumn.Editable = false;
            nameColumn.TitleObject.Sortable = true;

            var docNumLink = gridResult.EditTextColumns[DataTable.Result.Columns.DocNum];
            docNumLink.TitleObject.Caption = Translation.DocumentNo;
            docNumLink.TitleObject.Sortable = true;
            docNumLink.Editable = false;
            // The DocNum column gets a fixed linked object type. Clicks on its arrow are handled
            // by ActivateLinkedButton, which opens the form matching the stored table.
            docNumLink.LinkedObjectType = "143";

            var docEntryColumn = gridResult.EditTextColumns[DataTable.Result.Columns.DocEntry];
            // DocEntry is kept only as a hidden key for linking and printing.
            docEntryColumn.Visible = false;

            if (SBO.ID.FormType.IsSalesOrPurchaseDocument(eventFormType) || MassDeliveryHelperController.IsIncommingOrOutgoingPayments(eventFormType))
            {
                postingDateColumn.Visible = true;
                postingDateColumn.TitleObject.Caption = Translation.PostingDate;
                postingDateColumn.Editable = false;

                dueDateColumn.Visible = true;
                dueDateColumn.TitleObject.Caption = Translation.DueDate;
                dueDateColumn.Editable = false;

                totalLcColumn.Visible = true;
                totalLcColumn.TitleObject.Caption = Translation.TotalLC;
                totalLcColumn.Editable = false;
                totalLcColumn.RightJustified = true;
            }

            // Form types with no case here keep only the base columns plus, for documents and
            // payments, the date and total columns shown above.
            switch (eventFormType)
            {
                case SBO.ID.FormType.SalesOpportunity:
                    salesOpportunityNameColumn.Visible = true;
                    salesOpportunityNameColumn.TitleObject.Caption = Translation.OpportunityName;
                    salesOpportunityNameColumn.Editable = false;

                    salesOpportunityOpenDateColumn.Visible = true;
                    salesOpportunityOpenDateColumn.TitleObject.Caption = Translation.StartDate;
                    salesOpportunityOpenDateColumn.Editable = false;
                    break;
                case SBO.ID.FormType.ServiceCall:
                    serviceCallSubjectColumn.Visible = true;
                    serviceCallSubjectColumn.TitleObject.Caption = Translation.Subject;
                    serviceCallSubjectColumn.Editable = false;
                    break;
                case SBO.ID.FormType.ServiceContract:
                    serviceContractDescriptionColumn.Visible = true;
                    serviceContractDescriptionColumn.TitleObject.Caption = SboTranslation.Description;
                    serviceContractDescriptionColumn.Editable = false;
                    break;
                case SBO.ID.FormType.KnowledgeBase:
                    knowledgeBaseSymptom.Visible = true;
                    knowledgeBaseSymptom.TitleObject.Caption = Translation.Symptom;
                    knowledgeBaseSymptom.Editable = false;

                    knowledgeBaseSolution.Visible = true;
                    knowledgeBaseSolution.TitleObject.Caption = Translation.Solution;
                    knowledgeBaseSolution.Editable = false;

                    numberColumn.Visible = false;
                    nameColumn.Visible = false;
                    break;
                case SBO.ID.FormType.Activity:
                    activityRemarks.Visible = true;
                    activityRemarks.TitleObject.Caption = Translation.Remarks;
                    activityRemarks.Editable = false;
                    break;
                case SBO.ID.FormType.Bom:
                    docNumLink.Visible = false;

                    boMItemCodeColumn.Visible = true;
                    boMItemCodeColumn.TitleObject.Caption = SboTranslation.ItemCode;
                    boMItemCodeColumn.Editable = false;
                    boMItemCodeColumn.LinkedObjectType = ((int)BoLinkedObject.lf_Items).ToString();

                    boMItemNameColumn.Visible = true;
                    boMItemNameColumn.TitleObject.Caption = SboTranslation.ItemName;
                    boMItemNameColumn.Editable = false;

                    boMTypeColumn.Visible = true;
                    boMTypeColumn.TitleObject.Caption = Translation.BoMType;
                    boMTypeColumn.Editable = false;
                    // Valid values are added only when the column has none yet. This avoids adding
                    // the same entries a second time.
                    if (boMTypeColumn.ValidValues.Count == 0)
                    {
                        boMTypeColumn.DisplayType = BoComboDisplayType.cdt_Description;
                        Dictionary<string, string> validValues = new Dictionary<string, string>
                        {
                            { "P", Translation.Production },
                            { "A", Translation.Assembly },
                            { "S", Translation.Sales },
                            { "T", Translation.Template }
                        };
                        boMTypeColumn.SetValidValues(validValues);
                    }

                    numberColumn.Visible = false;
                    nameColumn.Visible = false;
                    break;
                case SBO.ID.FormType.ProductionOrder:
                    numberColumn.Visible = false;
                    nameColumn.Visible = false;

                    // The production order case shows the ProductionPostDate column under the
                    // posting date caption.
                    var startDate = gridResult.EditTextColumns[DataTable.Result.Columns.ProductionPostDate];
                    startDate.TitleObject.Caption = Translation.PostingDate;
                    startDate.Visible = true;
                    startDate.Editable = false;
                    break;
                case SBO.ID.FormType.InventoryTransfer:
                    postingDateColumn.Visible = true;
                    postingDateColumn.TitleObject.Caption = Translation.PostingDate;
                    postingDateColumn.Editable = false;

                    dueDateColumn.Visible = true;
                    dueDateColumn.TitleObject.Caption = Translation.DueDate;
                    dueDateColumn.Editable = false;

                    break;
                case SBO.ID.FormType.InventoryTransferRequest:
                    postingDateColumn.Visible = true;
                    postingDateColumn.TitleObject.Caption = Translation.PostingDate;
                    postingDateColumn.Editable = false;

                    dueDateColumn.Visible = true;
                    dueDateColumn.TitleObject.Caption = Translation.DueDate;
                    dueDateColumn.Editable = false;

                    break;
                case SBO.ID.FormType.GoodsReceipt:
                case SBO.ID.FormType.GoodsIssue:
                    postingDateColumn.Visible = true;
                    postingDateColumn.TitleObject.Caption = Translation.PostingDate;
                    postingDateColumn.Editable = false;

                    dueDateColumn.Visible = true;
                    dueDateColumn.TitleObject.Caption = Translation.DueDate;
                    dueDateColumn.Editable = false;
                    break;
                case SBO.ID.FormType.PickList:
                    {
                        numberColumn.Visible = false;
                        nameColumn.Visible = false;

                        pickListDate.Visible = true;
                        pickListDate.Editable = false;
                        pickListDate.TitleObject.Caption = SboTranslation.Date;

                        pickListPicker.Visible = true;
                        pickListPicker.Editable = false;
                        pickListPicker.TitleObject.Caption = Translation.Picker;

                        pickListStatus.Visible = true;
                        pickListStatus.Editable = false;
                        pickListStatus.TitleObject.Caption = SboTranslation.Status;
                        // Valid values are added only once, like the BoM type column. The status
                        // codes from the query are shown by their translated descriptions.
                        if (pickListStatus.ValidValues.Count == 0)
                        {
                            pickListStatus.DisplayType = BoComboDisplayType.cdt_Description;

                            Dictionary<string, string> validValues = new Dictionary<string, string>
                            {
                                { "R", Translation.Released },
                                { "Y", Translation.Picked },
                                { "P", Translation.PartiallyPicked },
                                { "D", Translation.PartiallyDelivered },
                                { "C", Translation.Closed }
                            };
                            pickListStatus.SetValidValues(validValues);
                        }

                        break;
                    }
                // For the account balance form type, the document number column is hidden.
                case AccountBalanceFormType:
                    {
                        docNumLink.Visible = false;
                    }
                    break;
            }

            FormatAdditionalColumns(columns, additionalColumnsFormat, gridResult);

            // Column widths are fitted after every visibility and caption change, so hidden
            // columns take no space.
            gridResult.AutoResizeColumns();
        }

        /// <summary>
        /// Sets the caption of each additional grid column and makes it read-only and sortable. The
        /// caption defaults to the query column name. A format entry with the same ColumnNumber
        /// replaces it when that entry's caption is not blank. Format entries with no matching
        /// column are ignored.
        /// </summary>
        private static void FormatAdditionalColumns(
            Dictionary<string, AdditionalColumn> columns,
            List<MassDeliveryConfigurationAdditionalFormatEntry> additionalColumnsFormat,
            B1Grid gridResult)
        {
            foreach (var column in columns)
            {
                var additionalColumnsFormatEntry = additionalColumnsFormat.FirstOrDefault(x => x.ColumnNumber == column.Value.ColumnNumber);

                string caption = column.Value.ColumnName;

                var formatGridColumn = gridResult.Columns[column.Key];

                if (additionalColumnsFormatEntry != null)
                {
                    if (string.IsNullOrWhiteSpace(additionalColumnsFormatEntry.Caption) == false)
                    {
                        caption = additionalColumnsFormatEntry.Caption;
                    }
                }

                formatGridColumn.TitleObject.Caption = caption;
                formatGridColumn.Editable = false;
                formatGridColumn.TitleObject.Sortable = true;
            }
        }

        /// <summary>
        /// Returns the preview form. When GetFromXml yields nothing for the form type, the form is
        /// built in code and then SaveToXML is called. The design includes the user data sources,
        /// every fixed data table column, the grid, the buttons and the line search controls.
        /// Additional columns are not part of this design; OpenForm adds them to the data table
        /// afterwards.
        /// </summary>
        private static B1Form DesignForm()
        {
            var eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                eventForm = new B1Form(LRF.Translation.MassDeliveryPreview, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);

                // ReportEvent holds the event as a number. Table holds the source table name,
                // ReportConfiguration holds the configuration DocEntry as text, and
                // IsCurrentlyExecuting holds a single flag character.
                eventForm.UserDatasources.Add(Userdatasource.ReportEvent, BoDataType.dt_SHORT_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasource.Table, BoDataType.dt_SHORT_TEXT, 20);
                eventForm.UserDatasources.Add(Userdatasource.IsCurrentlyExecuting, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasource.ReportConfiguration, BoDataType.dt_SHORT_TEXT, 11);

                var staticText = eventForm.StaticTexts.Add(StaticText.NumberOfEntries, string.Empty, 300);

                var dataTable = eventForm.DataTables.Add(DataTable.Result.Uid);
                // Checked is a one character alphanumeric column, so the toggle code reads and
                // writes "Y" and "N".
                dataTable.Columns.Add(DataTable.Result.Columns.Checked, BoFieldsType.ft_AlphaNumeric, 1);
                // DocEntry and DocNum are text columns of length 20, but OpenForm writes integers
                // into them and LaunchReports reads them back as integers.
                dataTable.Columns.Add(DataTable.Result.Columns.DocEntry, BoFieldsType.ft_AlphaNumeric, 20);
                dataTable.Columns.Add(DataTable.Result.Columns.DocNum, BoFieldsType.ft_AlphaNumeric, 20);

                dataTable.Columns.Add(DataTable.Result.Columns.DocumentsDocDate, BoFieldsType.ft_Date);
                dataTable.Columns.Add(DataTable.Result.Columns.DocumentsDocDueDate, BoFieldsType.ft_Date);
                dataTable.Columns.Add(DataTable.Result.Columns.SalesOpportunityOpenDate, BoFieldsType.ft_Date);

                dataTable.Columns.Add(DataTable.Result.Columns.SalesOpportunityName, BoFieldsType.ft_Text, 100);
                dataTable.Columns.Add(DataTable.Result.Columns.ServiceCallSubject, BoFieldsType.ft_Text);
                dataTable.Columns.Add(DataTable.Result.Columns.ServiceContractDescription, BoFieldsType.ft_Text);
                dataTable.Columns.Add(DataTable.Result.Columns.KnowledgeBaseSymptom, BoFieldsType.ft_Text);
                dataTable.Columns.Add(DataTable.Result.Columns.KnowledgeBaseSolution, BoFieldsType.ft_Text);
                dataTable.Columns.Add(DataTable.Result.Columns.ActivityRemarks, BoFieldsType.ft_Text, 60);

                dataTable.Columns.Add(DataTable.Result.Columns.BpCode, BoFieldsType.ft_AlphaNumeric, 15);
                dataTable.Columns.Add(DataTable.Result.Columns.BpName, BoFieldsType.ft_Text, 100);
                dataTable.Columns.Add(DataTable.Result.Columns.DocumentsDocTotal, BoFieldsType.ft_Sum);

                dataTable.Columns.Add(DataTable.Result.Columns.PickListDate, BoFieldsType.ft_Date);
                dataTable.Columns.Add(DataTable.Result.Columns.PickListPicker, BoFieldsType.ft_AlphaNumeric, 155);
                dataTable.Columns.Add(DataTable.Result.Columns.PickListStatus, BoFieldsType.ft_AlphaNumeric, 8);
                dataTable.Columns.Add(DataTable.Result.Columns.ProductionPostDate, BoFieldsType.ft_Date);

                dataTable.Columns.Add(DataTable.Result.Columns.BoMItemCode, BoFieldsType.ft_AlphaNumeric, 20);
                dataTable.Columns.Add(DataTable.Result.Columns.BoMItemName, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Result.Columns.BoMType, BoFieldsType.ft_AlphaNumeric, 8);

                // The grid starts with no row selection; DoLineSearch switches it to automatic
                // selection when a search runs.
                var grid = eventForm.Grids.Add(Grid.Result, dataTable, 770, 400, BoMatrixSelect.ms_None);

                staticText.Move(5, 5);
                grid.PlaceBelow(staticText);

                eventForm.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                eventForm.Buttons.AddCancel();
                eventForm.Buttons.AddBottomRight(Button.SelectNone, SboTranslation.SelectNone);

                var selectAllButton = eventForm.Buttons.Add(Button.SelectAll, SboTranslation.SelectAll);
                selectAllButton.PlaceLeftTo(Button.SelectNone);

                // Line search controls are placed by LineSearchController using this set of ids
                // and sizes. The search button and edit text ids here are the ones EventItem
                // reacts to.
                var lineSearchFields = new LineSearchFields(StaticText.LineSearch, EditText.LineSearch, Button.LineSearch, Userdatasource.LineSearch, Grid.Result, 100, 88, 0);
                var lineSearchController = new LineSearchController();
                lineSearchController.DesignLineSearch(eventForm, lineSearchFields, 0, 0);

                eventForm.AddSupportForHebrewLanguage();

                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Adds one data table column for each reader column named in the additional columns list,
        /// and records its name, type and position. Positions run from 1 in reader column order,
        /// not in list order. For example, with the list [Price, U_Color] and reader order U_Color,
        /// Price, U_Color becomes BOY_2A1 and Price becomes BOY_2A2. A name listed but absent from
        /// the query adds nothing.
        /// </summary>
        private static void DesignAdditionalColumns(List<string> addtionalColumns, Dictionary<string, AdditionalColumn> additonalColumnInformation, IDataLayerReaderRow row, int columnCount, B1DataTable dt)
        {
            var dbRow = row;
            int addtionalColumnCount = 1;

            for (int i = 0; i < columnCount; i++)
            {
                DataLayerColumnType type = dbRow.GetColumnType(i);
                string columnName = dbRow.GetColumnName(i);

                BoFieldsType fieldType;

                // Maps reader column types to grid field types; any type not listed is shown as
                // alphanumeric.
                switch (type)
                {
                    case DataLayerColumnType.String:
                        fieldType = BoFieldsType.ft_AlphaNumeric;
                        break;
                    case DataLayerColumnType.Integer:
                        fieldType = BoFieldsType.ft_Integer;
                        break;
                    case DataLayerColumnType.Double:
                        fieldType = BoFieldsType.ft_Sum;
                        break;
                    case DataLayerColumnType.DateTime:
                        fieldType = BoFieldsType.ft_Date;
                        break;
                    default:
                        fieldType = BoFieldsType.ft_AlphaNumeric;
                        break;
                }

                if (addtionalColumns.Contains(columnName))
                {
                    var columnUniqueId = GenerateAdditionColumnId(addtionalColumnCount);

                    dt.Columns.Add(columnUniqueId, fieldType);

                    additonalColumnInformation.Add(columnUniqueId, new AdditionalColumn(columnName, fieldType, addtionalColumnCount));

                    // The counter advances only for matched columns, so the generated ids stay
                    // consecutive.
                    addtionalColumnCount++;
                }
            }
        }

        /// <summary>
        /// Toggles the whole selection from the header. If any row is checked, every row is
        /// unchecked. Only when no row is checked does every row become checked. The first loop
        /// stops at the first "Y" it finds.
        /// </summary>
        private static void SelectOrdeselctAll(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                var dataTable = eventForm.DataTables[DataTable.Result.Uid];

                bool selected = false;

                for (int i = 0; selected == false && i < dataTable.Rows.Count; i++)
                {
                    if (dataTable.GetValueAsString(DataTable.Result.Columns.Checked, i) == "Y")
                    {
                        selected = true;
                    }
                }

                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // Writes "Y" or "N" into the one character Checked column for every row.
                    dataTable.SetValue(DataTable.Result.Columns.Checked, i, selected ? "N" : "Y");
                }
            }
        }

        /// <summary>
        /// Uses the MassDelivery help topic for this form after the base help handling.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "MassDelivery";
        }

        /// <summary>
        /// Item uids of the form's buttons; they must match the ids used in DesignForm and in the
        /// EventItem checks.
        /// </summary>
        private struct Button
        {
            public const string Ok = "BOY_7";
            public const string SelectAll = "BOY_13";
            public const string SelectNone = "BOY_14";
            public const string LineSearch = "BOY_B1";
        }

        private struct DataTable
        {
            /// <summary>
            /// The result data table uid; the additional columns added at runtime use this uid
            /// followed by "A" and their position.
            /// </summary>
            public struct Result
            {
                public const string Uid = "BOY_2";

                /// <summary>
                /// Data table column uids, which are also the grid column keys. Renaming one
                /// changes the form design, so a form design saved with SaveToXML and loaded by
                /// GetFromXml may no longer match.
                /// </summary>
                public struct Columns
                {
                    public const string Checked = "a";
                    public const string BpCode = "b";
                    public const string DocEntry = "c";
                    public const string DocNum = "d";
                    public const string BpName = "e";
                    public const string DocumentsDocDate = "f";
                    public const string DocumentsDocDueDate = "g";
                    public const string DocumentsDocTotal = "h";
                    public const string SalesOpportunityName = "i";
                    public const string SalesOpportunityOpenDate = "j";
                    public const string ServiceCallSubject = "k";
                    public const string ServiceContractDescription = "l";
                    public const string KnowledgeBaseSymptom = "m";
                    public const string KnowledgeBaseSolution = "n";
                    public const string ActivityRemarks = "o";
                    public const string PickListDate = "p";
                    public const string PickListPicker = "q";
                    public const string PickListStatus = "r";
                    public const string ProductionPostDate = "s";
                    public const string BoMItemCode = "t";
                    public const string BoMItemName = "u";
                    public const string BoMType = "v";
                }
            }
        }

        private struct EditText
        {
            public const string LineSearch = "BOY_E1";
        }

        private struct Grid
        {
            public const string Result = "BOY_1";

        }

        private struct StaticText
        {
            public const string LineSearch = "BOY_S1";
            public const string NumberOfEntries = "BOY_S2";
        }

        /// <summary>
        /// User data source ids through which OpenForm passes state to the event handlers and to
        /// the worker thread.
        /// </summary>
        private struct Userdatasource
        {
            public const string ReportConfiguration = "BOY_13";
            public const string ReportEvent = "BOY_8";
            public const string IsCurrentlyExecuting = "BOY_9";
            public const string Table = "BOY_12";
            public const string LineSearch = "BOY_U1";
        }
    }
}
