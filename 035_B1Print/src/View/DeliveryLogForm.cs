/*
 * Drives a log viewer form that filters logged report deliveries by object type, document,
 * business partner, action, user and date range, and lists the matches in a read-only grid.
 * OpenForm builds or reloads the layout, fills the filter combos and formats the grid, then
 * optionally copies the key of a source document into the filters and runs the search at once.
 * EventItem then routes user input: choose-from-list picks write a document's key and visible
 * number into two user data sources, a type change resets both and rebinds the number field, and
 * the Show button rebuilds the grid from DeliveryLogControllerHelper.GetDeliveries. Grid link
 * arrows open the logged document, its report configuration or its action, using hidden columns
 * filled alongside the visible ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Control;
using B1Print.Control.UI;
using B1Print.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Exception = System.Exception;

namespace B1Print.View
{
    /// <summary>
    /// Form adapter for the delivery log; all real work is done in static methods that receive the
    /// B1Form, so no state is kept on the instance between events.
    /// </summary>
    public class DeliveryLogForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type string used to load the saved XML layout, to create the form and to filter
        /// item events to this form in EventItem.
        /// </summary>
        public const string FormType = "BOY_85_DEL_LOG";

        /// <summary>
        /// Registers FormType as the defined form type, which the base adapter presumably uses to
        /// route events for this form to EventItem.
        /// </summary>
        public DeliveryLogForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Opens the log form; when sourceForm is given and its type maps to a log object type, the
        /// filters are preset from that document and the search runs immediately, otherwise the
        /// form opens with empty filters.
        /// </summary>
        public static void OpenForm(B1Form sourceForm = null)
        {
            // DesignForm either loads the stored layout or builds it from scratch, so the combo
            // contents below are applied on every open in both cases.
            B1Form f = DesignForm();
            // Freezing the form around all setup avoids redraws while combos, grid columns and
            // data sources are changed; it is released when the using block ends.
            using (f.Freeze())
            {
                #region Actiontype

                // Action combo shows descriptions only, so the stored value (the action type key)
                // differs from what the user sees.
                B1ComboBox cmbAction = f.ComboBoxes[Combobox.Action];
                cmbAction.ExpandType = BoExpandType.et_DescriptionOnly;
                var addValidValuesForActionTypes = ReportActionController.GetReportActionTypesAsValidValues();
                // An empty key captioned "All" is put first; an empty action filter is then passed
                // on to the search as the "no restriction" case.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, SboTranslation.All), ref addValidValuesForActionTypes);
                cmbAction.SetValidValues(addValidValuesForActionTypes);

                #endregion

                #region User

                // Users are offered the same way, with an empty "All" entry in front of the list
                // from ValidValuesHelper.Common.GetUsers.
                B1ComboBox cmbUser = f.ComboBoxes[Combobox.User];
                cmbUser.ExpandType = BoExpandType.et_DescriptionOnly;
                var addValidValuesForUsers = ValidValuesHelper.Common.GetUsers();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, SboTranslation.All), ref addValidValuesForUsers);
                cmbUser.SetValidValues(addValidValuesForUsers);

                #endregion
                #region ObjectType

                // Object type combo uses the same list as the grid's type column, so the keys
                // shown here match the ObjectType values stored in each log row.
                B1ComboBox cmbObjecttype = f.ComboBoxes[Combobox.Type];
                cmbObjecttype.ExpandType = BoExpandType.et_DescriptionOnly;
                var addValidValuesForObjecType = GetObjectTypesAsValidValues();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, SboTranslation.All), ref addValidValuesForObjecType);
                cmbObjecttype.SetValidValues(addValidValuesForObjecType);

                #endregion

                // Grid formatting must come after DesignForm because it addresses columns of the
                // result data table by their UIDs.
                FormatGrid(f);
                // Runs last so the combos already hold their valid values when the object type
                // filter is set from the source form.
                FillBasedOnSource(sourceForm, f);
            }
        }

        /// <summary>
        /// Presets the filters from the document shown in sourceForm: its log object type, its
        /// business partner, and its internal key and visible number, then runs the search; nothing
        /// happens when sourceForm is null or its form type has no log object type.
        /// </summary>
        private static void FillBasedOnSource(B1Form sourceForm, B1Form f)
        {
            if (sourceForm != null)
            {
                // TypeEx of the source form is its form type, which is mapped both to a log object
                // type and, below, to its header table.
                string sourceObjectType = sourceForm.TypeEx;
                // An empty result means the source form is not one the log supports, and the whole
                // preset is skipped.
                string DeliveryLogObjectType = ObjectType.GetFromFormType(sourceObjectType);
                if (!string.IsNullOrEmpty(DeliveryLogObjectType))
                {
                    B1Item inputNumber = f.EditTexts[EditText.Number];
                    // The number field is disabled in the designed layout and is enabled here
                    // because a concrete document is about to be filled in.
                    inputNumber.Enabled = true;
                    f.UserDatasources[UserDataSource.ObjectType].ValueAsString = DeliveryLogObjectType;
                    // ChangeSelectedType clears PrimaryKey and Number and rebinds the number
                    // field's choose-from-list, so it has to run before those two values are
                    // written below or they would be wiped.
                    ChangeSelectedType(f);
                    // Business partner code is read from the source form through the mapper, not
                    // from the header table, so it works the same for every supported source type.
                    BusinessPartnerModel business = UiBusinessPartnerMapper.GetBpModel(sourceForm);
                    f.UserDatasources[UserDataSource.BusinessPartner].ValueAsString = business.BpCode;
                    // The header table name selects the DB data source of the source form from
                    // which key fields are read.
                    string fromTable = Table.GetFromFormType(sourceObjectType);
                    B1DBDatasource originDbDataSource = sourceForm.DBDatasources[fromTable];
                    B1UserDatasource docEntryDataSource = f.UserDatasources[UserDataSource.PrimaryKey];
                    B1UserDatasource numberDataSource = f.UserDatasources[UserDataSource.Number];

                    // Sales and purchase documents all store the internal key in DocEntry and the
                    // user-visible number in DocNum.
                    if (SBO.ID.FormType.IsSalesOrPurchaseDocument(sourceObjectType))
                    {
                        docEntryDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocEntry");
                        numberDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocNum");
                    }
                    else
                    {
                        // For other sources each case names the fields that hold the key; where
                        // only one field is read, the same value is used for both the hidden key
                        // and the visible number. An unlisted type leaves both empty after
                        // ChangeSelectedType cleared them.
                        switch (sourceObjectType)
                        {
                            // For the "320" source, OpprId serves as key and number; e.g. OpprId
                            // 57 puts 57 into both data sources.
                            case "320":
                                int docEntry = originDbDataSource.GetValueAsInteger("OpprId");
                                docEntryDataSource.ValueAsInteger = docEntry;
                                numberDataSource.ValueAsInteger = docEntry;
                                break;
                            case "170":
                                docEntryDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocEntry");
                                numberDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocNum");
                                break;
                            case "426":
                                docEntryDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocEntry");
                                numberDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocNum");
                                break;
                            case "651":
                                // ClgCode is the single identifying field for this source, so the
                                // number field shows the same value as the key.
                                int value = originDbDataSource.GetValueAsInteger("ClgCode");
                                docEntryDataSource.ValueAsInteger = value;
                                numberDataSource.ValueAsInteger = value;
                                break;
                            case "60110":
                                int callId = originDbDataSource.GetValueAsInteger("callID");
                                docEntryDataSource.ValueAsInteger = callId;
                                numberDataSource.ValueAsInteger = callId;
                                break;
                            case "60150":
                                int insId = originDbDataSource.GetValueAsInteger("insID");
                                docEntryDataSource.ValueAsInteger = insId;
                                numberDataSource.ValueAsInteger = insId;
                                break;
                            case "60126":
                                int contractId = originDbDataSource.GetValueAsInteger("ContractId");
                                docEntryDataSource.ValueAsInteger = contractId;
                                numberDataSource.ValueAsInteger = contractId;
                                break;
                            case "60120":
                                int callAttAbsEntryId = originDbDataSource.GetValueAsInteger("SltCode");
                                docEntryDataSource.ValueAsInteger = callAttAbsEntryId;
                                numberDataSource.ValueAsInteger = callAttAbsEntryId;
                                break;
                            case "85":
                                int meetingAbsEntryId = originDbDataSource.GetValueAsInteger("AbsEntry");
                                docEntryDataSource.ValueAsInteger = meetingAbsEntryId;
                                numberDataSource.ValueAsInteger = meetingAbsEntryId;
                                break;
                            case "940":
                                docEntryDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocEntry");
                                numberDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocNum");
                                break;
                            case "1250000940":
                                docEntryDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocEntry");
                                numberDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocNum");
                                break;
                            case "720":
                                docEntryDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocEntry");
                                numberDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocNum");
                                break;
                            case "721":
                                docEntryDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocEntry");
                                numberDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocNum");
                                break;
                            // The only case read as a string: the Code field is not numeric, so it
                            // is copied through ValueAsString into both data sources.
                            case "672":
                                string absId = originDbDataSource.GetValueAsString("Code");
                                docEntryDataSource.ValueAsString = absId;
                                numberDataSource.ValueAsString = absId;
                                break;
                            // Here DocEntry fills both the key and the visible number; DocNum is
                            // not read for this source.
                            case "65211":
                                docEntryDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocEntry");
                                numberDataSource.ValueAsInteger = originDbDataSource.GetValueAsInteger("DocEntry");
                                break;
                        }
                    }

                    // Runs the search right away with the preset filters, so the grid opens
                    // already filtered to the source document.
                    ShowDeliveries(f);
                }
            }
        }

        /// <summary>
        /// Sets captions, sorting, combo display and link arrows on the result grid columns, and
        /// hides the three technical columns the link handlers read.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            var deliveryGrid = f.Grids[Grid.Result];
            // The grid is view-only; clicks on link arrows are still handled in EventItem.
            deliveryGrid.Enabled = false;
            // Action column gets a link arrow through LinkedObjectType; pressing it is intercepted
            // in EventItem and routed to GoToAction, which uses the hidden ActionCode column.
            var gridActionCol = deliveryGrid.EditTextColumns[DataTable.Result.Columns.Action];
            gridActionCol.TitleObject.Caption = LRF.Translation.Action;
            gridActionCol.TitleObject.Sortable = true;
            // The same LinkedObjectType value is set on the Id and configuration columns; it only
            // makes the arrow appear, since each arrow press is handled in EventItem.
            gridActionCol.LinkedObjectType = "143";

            var gridUserCol = deliveryGrid.ComboBoxColumns[DataTable.Result.Columns.User];
            gridUserCol.TitleObject.Caption = SboTranslation.User;
            gridUserCol.TitleObject.Sortable = true;
            // The user column stores the user value from the log entry and displays the matching
            // description from the valid values set next.
            gridUserCol.DisplayType = BoComboDisplayType.cdt_Description;
            // A user value with no matching valid value has no description to show in this column.
            gridUserCol.SetValidValues(ValidValuesHelper.Common.GetUsers());

            var gridObjectTypeCol = deliveryGrid.ComboBoxColumns[DataTable.Result.Columns.ObjectType];
            gridObjectTypeCol.TitleObject.Caption = SboTranslation.Type;
            gridObjectTypeCol.TitleObject.Sortable = true;
            gridObjectTypeCol.DisplayType = BoComboDisplayType.cdt_Description;
            // Same list as the type filter combo, so each stored ObjectType key is shown with its
            // translated caption.
            gridObjectTypeCol.SetValidValues(GetObjectTypesAsValidValues());

            var gridDateCol = deliveryGrid.EditTextColumns[DataTable.Result.Columns.Date];
            gridDateCol.TitleObject.Caption = SboTranslation.Date;
            gridDateCol.TitleObject.Sortable = true;

            var gridIdCol = deliveryGrid.EditTextColumns[DataTable.Result.Columns.Id];
            gridIdCol.TitleObject.Caption = SboTranslation.Id;
            gridIdCol.TitleObject.Sortable = true;
            gridIdCol.LinkedObjectType = "143";

            var gridBpCol = deliveryGrid.EditTextColumns[DataTable.Result.Columns.BusinessPartner];
            gridBpCol.TitleObject.Caption = SboTranslation.BusinessPartner;
            gridBpCol.TitleObject.Sortable = true;
            gridBpCol.LinkedObjectType = "2";

            var gridTimeCol = deliveryGrid.EditTextColumns[DataTable.Result.Columns.Time];
            gridTimeCol.TitleObject.Caption = SboTranslation.Time;
            gridTimeCol.TitleObject.Sortable = true;

            var gridRemarkCol = deliveryGrid.EditTextColumns[DataTable.Result.Columns.Remarks];
            gridRemarkCol.TitleObject.Caption = SboTranslation.Remarks;
            gridRemarkCol.TitleObject.Sortable = true;

            var gridConfigurationCol = deliveryGrid.EditTextColumns[DataTable.Result.Columns.ConfigurationDescription];
            gridConfigurationCol.TitleObject.Caption = LRF.Translation.ReportConfiguration;
            gridConfigurationCol.TitleObject.Sortable = true;
            gridConfigurationCol.LinkedObjectType = "143";

            // PrimaryKey, ActionCode and ConfigurationDocEntry are hidden but stay in the data
            // table; GoToLineDocument, GoToAction and GoToConfiguration read them by row index.
            deliveryGrid.EditTextColumns[DataTable.Result.Columns.PrimaryKey].Visible = false;
            deliveryGrid.EditTextColumns[DataTable.Result.Columns.ActionCode].Visible = false;
            deliveryGrid.EditTextColumns[DataTable.Result.Columns.ConfigurationDocEntry].Visible = false;

            // Column widths are fitted once after formatting; ShowDeliveries and form resize refit
            // them later.
            deliveryGrid.AutoResizeColumns();
        }

        /// <summary>
        ///     Gets all supported log object types with their captions
        /// </summary>
        private static Dictionary<string, string> GetObjectTypesAsValidValues()
        {
            // Keys are log object type codes and values are captions; the same dictionary feeds
            // the type filter combo and the grid's type column. Dictionary.Add throws on a
            // duplicate key, so every key added below must be distinct.
            var getFormTypesAsValidValues = new Dictionary<string, string>();

            // Sales documents come first, then purchase documents, then payments, CRM, inventory
            // and production types.
            getFormTypesAsValidValues.Add(ObjectType.SalesQuotation,
                SboTranslation.SalesQuotation);
            getFormTypesAsValidValues.Add(ObjectType.SalesOrder,
                SboTranslation.SalesOrder);
            getFormTypesAsValidValues.Add(ObjectType.Delivery,
                SboTranslation.Delivery);
            getFormTypesAsValidValues.Add(ObjectType.Return,
                SboTranslation.Return);
            getFormTypesAsValidValues.Add(ObjectType.Downpayment,
                SboTranslation.ArDownPayment);
            getFormTypesAsValidValues.Add(ObjectType.Invoice,
                SboTranslation.ArInvoice);
            getFormTypesAsValidValues.Add(ObjectType.CreditMemo,
                SboTranslation.ArCreditMemo);

            // Purchase quotation is added only when the connected version supports it, matching
            // the conditional choose-from-list in DesignForm.
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                getFormTypesAsValidValues.Add(ObjectType.PurchaseQuotation,
                    SboTranslation.PurchaseQuotation);
            }

            getFormTypesAsValidValues.Add(ObjectType.PurchaseOrder,
                SboTranslation.PurchaseOrder);
            getFormTypesAsValidValues.Add(ObjectType.PurchaseDelivery,
                SboTranslation.GoodsReceiptPo);
            getFormTypesAsValidValues.Add(ObjectType.PurchaseReturn,
                SboTranslation.GoodsReturns);
            getFormTypesAsValidValues.Add(ObjectType.ApDownPayment,
                SboTranslation.ApDownPayment);
            getFormTypesAsValidValues.Add(ObjectType.PurchaseInvoice,
                SboTranslation.ApInvoice);
            getFormTypesAsValidValues.Add(ObjectType.PurchaseCreditNote,
                SboTranslation.ApCreditMemo);

            getFormTypesAsValidValues.Add(ObjectType.IncomingPayment,
                SboTranslation.IncomingPayment);
            getFormTypesAsValidValues.Add(ObjectType.OutgoingPayment,
                SboTranslation.OutgoingPayment);
            getFormTypesAsValidValues.Add(ObjectType.BusinessPartner,
                LRF.Translation.AccountBalance);
            // A few keys are written as literals rather than ObjectType members; they must still
            // equal the ObjectType values the log entries carry, or such rows show no caption.
            getFormTypesAsValidValues.Add("33",
                SboTranslation.Activity);
            getFormTypesAsValidValues.Add(ObjectType.Opportunity,
                SboTranslation.SalesOpportunity);
            getFormTypesAsValidValues.Add("191",
                SboTranslation.ServiceCall);
            getFormTypesAsValidValues.Add("190",
                SboTranslation.ServiceContract);
            getFormTypesAsValidValues.Add(ObjectType.CustomerEquipmentCard,
                SboTranslation.CustomerEquipmentCard);
            getFormTypesAsValidValues.Add("189",
                 SboTranslation.SolutionKnowledgebase);
            // "BOY_DUN" is a non-numeric type; GoToLineDocument and ChangeSelectedType treat it
            // specially, opening a wizard and disabling the number field respectively.
            getFormTypesAsValidValues.Add("BOY_DUN",
                LRF.Translation.DunningWizard);
            getFormTypesAsValidValues.Add(ObjectType.PickList,
                 SboTranslation.PickList);
            getFormTypesAsValidValues.Add(ObjectType.InventoryTransfer,
                SboTranslation.InventoryTransfer);
            getFormTypesAsValidValues.Add(ObjectType.InventoryTransferRequest,
                 LRF.Translation.InventoryTransferRequest);
            getFormTypesAsValidValues.Add(ObjectType.GoodsIssue,
                SboTranslation.GoodsIssue);
            getFormTypesAsValidValues.Add(ObjectType.GoodsReceipt,
                SboTranslation.GoodsReceipt);
            getFormTypesAsValidValues.Add(ObjectType.BillOfMaterials,
                 SboTranslation.BillOfMaterials);
            getFormTypesAsValidValues.Add(ObjectType.ProductionOrder,
                SboTranslation.ProductionOrder);
            // These two literal keys are also in ChangeSelectedType's list of types that have no
            // document number to pick.
            getFormTypesAsValidValues.Add("00000035",
                LRF.Translation.Internal);
            getFormTypesAsValidValues.Add("00000036",
                 LRF.Translation.Custom);

            // Returns a new dictionary on each call, so callers may add to it (as OpenForm does
            // with the "All" entry) without affecting other callers.
            return getFormTypesAsValidValues;
        }

        /// <summary>
        /// Returns the form, loading the layout from stored XML when available; on the first call
        /// GetFromXml returns null and the full layout is built here and saved with SaveToXML at
        /// the end.
        /// </summary>
        private static B1Form DesignForm()
        {
            // A non-null result already has all data sources, choose-from-lists, data table and
            // items, so none of the code below runs for it.
            B1Form f = B1Form.GetFromXml(FormType);
            if (f == null)
            {
                // Fixed border, 900 by 500; the last argument is passed as false.
                f = new B1Form(LRF.Translation.DeliveryLog, FormType, BoFormBorderStyle.fbs_Fixed, 900, 500, false);

                // User data sources hold the filter values; PrimaryKey keeps the internal key of
                // the chosen document while Number holds what the user sees, and the two are kept
                // in step by ChooseDocument, ChangeSelectedType and
                // ClearDocEntryIfNumberIsCleared.
                f.UserDatasources.Add(UserDataSource.Action, BoDataType.dt_SHORT_TEXT, 50);
                f.UserDatasources.Add(UserDataSource.BusinessPartner, BoDataType.dt_SHORT_TEXT, 15);
                f.UserDatasources.Add(UserDataSource.PrimaryKey, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDataSource.FromDate, BoDataType.dt_DATE);
                f.UserDatasources.Add(UserDataSource.Number, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDataSource.ToDate, BoDataType.dt_DATE);
                f.UserDatasources.Add(UserDataSource.ObjectType, BoDataType.dt_SHORT_TEXT, 20);
                f.UserDatasources.Add(UserDataSource.User, BoDataType.dt_SHORT_TEXT, 25);

                // One choose-from-list per supported document type; ChangeSelectedType later binds
                // the number field to the list whose ObjectType equals the selected type, so the
                // object type strings here must match the filter combo's keys.
                f.ChooseFromLists.Add(ChooseFromList.BusinessPartner, "2");
                f.ChooseFromLists.Add(ChooseFromList.NumberActivity, "33");
                f.ChooseFromLists.Add(ChooseFromList.NumberCustomerEquipmentCard, "176");
                f.ChooseFromLists.Add(ChooseFromList.NumberIncomingPayment, "24");
                f.ChooseFromLists.Add(ChooseFromList.NumberOutgoingPayment, "46");
                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseCreditMemo, "19");
                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseDelivery, "20");
                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseDownPayment, "204");
                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseInvoice, "18");
                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseOrder, "22");
                // Only registered when purchase quotations are supported, so on older versions
                // that type has no list to bind to.
                if (SboVersion.IsPurchaseQuotationSupported())
                {
                    f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseQuotation, "540000006");
                }
                f.ChooseFromLists.Add(ChooseFromList.NumberPurchaseReturn, "21");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesCreditMemo, "14");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesDelivery, "15");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesDownPayment, "203");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesInvoice, "13");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesOpportunity, "97");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesOrder, "17");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesQuotation, "23");
                f.ChooseFromLists.Add(ChooseFromList.NumberSalesReturn, "16");
                f.ChooseFromLists.Add(ChooseFromList.NumberServiceCall, "191");
                f.ChooseFromLists.Add(ChooseFromList.NumberServiceContract, "190");
                f.ChooseFromLists.Add(ChooseFromList.NumberSolutionKnowledgeBase, "189");
                f.ChooseFromLists.Add(ChooseFromList.NumberPickList, "156");
                f.ChooseFromLists.Add(ChooseFromList.NumberProductionOrder, "202");
                f.ChooseFromLists.Add(ChooseFromList.BomCode, "66");
                f.ChooseFromLists.Add(ChooseFromList.NumberInventoryTransfer, "67");
                f.ChooseFromLists.Add(ChooseFromList.NumberInventoryTransferRequest, "1250000001");
                f.ChooseFromLists.Add(ChooseFromList.NumberGoodsIssue, "60");
                f.ChooseFromLists.Add(ChooseFromList.NumberGoodsReceipt, "59");

                // The result data table backs the grid; its column UIDs are the ones used in
                // FormatGrid and ShowDeliveries, and sizes limit stored text, e.g. 254 characters
                // for action, remarks and configuration text.
                B1DataTable resultTable = f.DataTables.Add(DataTable.Result.Uid);
                resultTable.Columns.Add(DataTable.Result.Columns.Action, BoFieldsType.ft_AlphaNumeric, 254);
                resultTable.Columns.Add(DataTable.Result.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 20);
                resultTable.Columns.Add(DataTable.Result.Columns.PrimaryKey, BoFieldsType.ft_AlphaNumeric, 50);
                resultTable.Columns.Add(DataTable.Result.Columns.Id, BoFieldsType.ft_AlphaNumeric, 50);
                // Date is a real date column so grid sorting on it is chronological; Time is kept
                // as text.
                resultTable.Columns.Add(DataTable.Result.Columns.Date, BoFieldsType.ft_Date, -1);
                resultTable.Columns.Add(DataTable.Result.Columns.Time, BoFieldsType.ft_AlphaNumeric, 20);
                resultTable.Columns.Add(DataTable.Result.Columns.BusinessPartner, BoFieldsType.ft_AlphaNumeric, 15);
                resultTable.Columns.Add(DataTable.Result.Columns.User, BoFieldsType.ft_AlphaNumeric, 25);
                resultTable.Columns.Add(DataTable.Result.Columns.Remarks, BoFieldsType.ft_AlphaNumeric, 254);
                resultTable.Columns.Add(DataTable.Result.Columns.ConfigurationDescription, BoFieldsType.ft_AlphaNumeric, 254);
                resultTable.Columns.Add(DataTable.Result.Columns.ConfigurationDocEntry, BoFieldsType.ft_AlphaNumeric, 50);
                resultTable.Columns.Add(DataTable.Result.Columns.ActionCode, BoFieldsType.ft_AlphaNumeric, 50);

                B1StaticText lblAction = f.StaticTexts.Add(StaticText.Action, LRF.Translation.Action, 50);
                B1StaticText lblBusinessPartner = f.StaticTexts.Add(StaticText.BusinessPartner, SboTranslation.BusinessPartner, 80);
                B1StaticText lblFromDate = f.StaticTexts.Add(StaticText.FromDate, SboTranslation.From, 80);
                B1StaticText lblNumber = f.StaticTexts.Add(StaticText.Number, SboTranslation.Number, 80);
                B1StaticText lblToDate = f.StaticTexts.Add(StaticText.ToDate, SboTranslation.To, 80);
                B1StaticText lblType = f.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 50);
                B1StaticText lblUser = f.StaticTexts.Add(StaticText.User, SboTranslation.User, 50);

                B1EditText txtBusinessPartner = f.EditTexts.Add(EditText.BusinessPartner, SboTranslation.BusinessPartner, UserDataSource.BusinessPartner, 80);
                txtBusinessPartner.SetChooseFromList(ChooseFromList.BusinessPartner, "CardCode");
                B1EditText txtFromDate = f.EditTexts.Add(EditText.FromDate, SboTranslation.From, UserDataSource.FromDate, 80);
                B1EditText txtNumber = f.EditTexts.Add(EditText.Number, SboTranslation.Number, UserDataSource.Number, 80);
                // Disabled until a concrete object type is chosen; ChangeSelectedType and
                // FillBasedOnSource toggle it.
                txtNumber.Enabled = false;
                B1EditText txtToDate = f.EditTexts.Add(EditText.ToDate, SboTranslation.To, UserDataSource.ToDate, 80);

                // Each combo is bound to its user data source, so reading the data source in
                // ShowDeliveries gives the selected key.
                B1ComboBox cmbAction = f.ComboBoxes.Add(Combobox.Action, true, UserDataSource.Action, 70);
                B1ComboBox cmbType = f.ComboBoxes.Add(Combobox.Type, true, UserDataSource.ObjectType, 200);
                B1ComboBox cmbUser = f.ComboBoxes.Add(Combobox.User, true, UserDataSource.User, 200);

                // The business partner arrow opens the partner card directly through the linked
                // object setting.
                B1LinkedButton lnkBusinessPartner = f.LinkedButtons.Add(LinkedButton.BusinessPartner, EditText.BusinessPartner, BoLinkedObject.lf_BusinessPartner);
                // No linked object is set for the number arrow; its press is handled in
                // GoToDocument using the stored key and type.
                B1LinkedButton lnkNumber = f.LinkedButtons.Add(LinkedButton.Number, EditText.Number, BoLinkedObject.lf_None);

                // Grid is placed at 870 by 385 and allows no row selection.
                B1Grid grdResult = f.Grids.Add(Grid.Result, resultTable, 0, 870, 385, BoMatrixSelect.ms_None);
                grdResult.Enabled = false;

                // Item "2" is the form's standard close button, captioned Cancel.
                f.Buttons.AddOk("2", SboTranslation.Cancel);
                B1Button btnShow = f.Buttons.Add(Button.Show, LRF.Translation.ShowDeliveries, 135);

                // Only the first label is positioned absolutely; PlaceItems lays out the rest
                // relative to it.
                lblType.Move(5, 5);
                f.PlaceItems(8, true, new B1Item[]
                {
                    lblType, cmbType, lblNumber, txtNumber, lblBusinessPartner, txtBusinessPartner, lblAction, cmbAction,
                    lblUser, cmbUser, lblFromDate, txtFromDate, lblToDate, txtToDate, btnShow
                });
                // The grid sits below the filter row with a 30 pixel gap.
                grdResult.PlaceBelow(lblType, 30);
                txtNumber.LinkToLinkButton(lnkNumber);
                txtBusinessPartner.LinkToLinkButton(lnkBusinessPartner);
                // Tab order follows the filters left to right; labels and the button are skipped.
                f.SetTabOrder(new B1Item[] { cmbType, txtNumber, txtBusinessPartner, cmbAction, cmbUser, txtFromDate, txtToDate });
                // Making Show the default button lets Enter run the search.
                f.DefButton = Button.Show;
                f.AddSupportForHebrewLanguage();
                // Saving the built layout means later OpenForm calls take the GetFromXml path and
                // skip this block.
                f.SaveToXML();
            }

            return f;
        }

        /// <summary>
        /// Dispatches item events for this form; only the first matching branch runs for a given
        /// event, so the order of the checks matters where conditions could overlap.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling runs first for every event, whether or not it belongs to this form.
            base.EventItem(pVal, eventForm);
            // Events for other form types are ignored here.
            if (pVal.FormTypeEx == FormType)
            {
                // Show rebuilds the grid from the current filter values.
                if (pVal.IsItemPressed(Button.Show))
                {
                    ShowDeliveries(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.BusinessPartner, ChooseFromList.BusinessPartner))
                {
                    // Stores the partner code from the first selected row; further selected rows
                    // are ignored.
                    eventForm.UserDatasources[UserDataSource.BusinessPartner].ValueAsString = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                }
                else if (pVal.IsComboSelect(Combobox.Type))
                {
                    // A new type invalidates any chosen document, so the key and number are reset
                    // and the number field is rebound.
                    ChangeSelectedType(eventForm);
                }
                else if (pVal.IsValidate(EditText.Number))
                {
                    // Validating the number field keeps PrimaryKey in step: a number erased by
                    // hand also erases the hidden key.
                    ClearDocEntryIfNumberIsCleared(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesQuotation) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesOrder) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesDelivery) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesReturn) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesDownPayment) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesInvoice) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesCreditMemo) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseCreditMemo) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseDelivery) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseDownPayment) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseInvoice) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseOrder) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseQuotation) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPurchaseReturn) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberInventoryTransferRequest) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberInventoryTransfer) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberGoodsReceipt) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberGoodsIssue))
                {
                    // All these document lists expose DocEntry as key and DocNum as visible
                    // number.
                    ChooseDocument(eventForm, pVal, "DocEntry", "DocNum");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberPickList))
                {
                    // Pick lists use AbsEntry for both key and number.
                    ChooseDocument(eventForm, pVal, "AbsEntry", "AbsEntry");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberActivity))
                {
                    // Single-field overload: the same field fills both the key and the number.
                    ChooseDocument(eventForm, pVal, "ClgCode");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberCustomerEquipmentCard))
                {
                    ChooseDocument(eventForm, pVal, "insID");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberIncomingPayment) ||
                         pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberOutgoingPayment))
                {
                    ChooseDocument(eventForm, pVal, "DocEntry", "DocNum");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSalesOpportunity))
                {
                    ChooseDocument(eventForm, pVal, "OpprId");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberServiceCall))
                {
                    ChooseDocument(eventForm, pVal, "callID");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberServiceContract))
                {
                    ChooseDocument(eventForm, pVal, "ContractId");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberSolutionKnowledgeBase))
                {
                    ChooseDocument(eventForm, pVal, "SltCode");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.NumberProductionOrder))
                {
                    ChooseDocument(eventForm, pVal, "DocEntry", "DocNum");
                }
                else if (pVal.IsChooseFromList(EditText.Number, ChooseFromList.BomCode))
                {
                    ChooseDocument(eventForm, pVal, "Code");
                }

                else if (pVal.IsItemPressed(LinkedButton.Number))
                {
                    // The number field's arrow opens the chosen document from the stored key and
                    // type.
                    GoToDocument(eventForm);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.Result, DataTable.Result.Columns.Id) && pVal.Row != -1)
                {
                    // Row -1 is excluded, so header clicks on the Id column do nothing here.
                    GoToLineDocument(eventForm, pVal);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.Result, DataTable.Result.Columns.ConfigurationDescription) && pVal.Row != -1)
                {
                    // Configuration and action links act only in the before-action phase; the
                    // after-action event for the same press is ignored.
                    if (pVal.BeforeAction)
                    {
                        GoToConfiguration(pVal, eventForm);
                    }
                }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.Result, DataTable.Result.Columns.Action) && pVal.Row != -1)
                {
                    if (pVal.BeforeAction)
                    {
                        GoToAction(pVal, eventForm);
                    }
                }
                else if (pVal.IsFormResized(eventForm))
                {
                    // Refits column widths after the user resizes the form.
                    eventForm.Grids[Grid.Result].AutoResizeColumns();
                }
            }
        }

        /// <summary>
        /// Opens the report action recorded for the clicked log row, or shows a status bar error
        /// when that row has no action code.
        /// </summary>
        private static void GoToAction(B1ItemEvent pVal, B1Form eventForm)
        {
            var g = eventForm.Grids[pVal.ItemUID];
            // The grid is sortable, so the visible row is mapped to its data table row before
            // reading hidden values.
            var index = g.GetDataTableRowIndex(pVal.Row);
            var actionCode = eventForm.DataTables[DataTable.Result.Uid].GetValueAsString(DataTable.Result.Columns.ActionCode, index);
            // Log rows without an action code cannot be opened; the message says no action was
            // recorded for them.
            if (!string.IsNullOrEmpty(actionCode))
            {
                ReportActionForm.OpenForm(actionCode);
            }
            else
            {
                Notification.StatusbarError(LRF.Translation.NoActionWasRecordedDueToNotImplementedAtTheTimeOfTheLog);
            }
        }

        /// <summary>
        /// Opens the report configuration referenced by the clicked row through its hidden
        /// ConfigurationDocEntry.
        /// </summary>
        private static void GoToConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            var g = eventForm.Grids[pVal.ItemUID];
            var index = g.GetDataTableRowIndex(pVal.Row);
            // The hidden column is text but read as an integer; rows with no configuration yield 0
            // here.
            var configurationId = eventForm.DataTables[DataTable.Result.Uid].GetValueAsInteger(DataTable.Result.Columns.ConfigurationDocEntry, index);
            // A configuration id of 0 opens nothing and shows no message.
            if (configurationId != 0)
            {
                ReportConfigurationForm.OpenForm(configurationId);
            }
        }

        /// <summary>
        /// Opens the logged object of the clicked grid row; how it is opened depends on the row's
        /// object type.
        /// </summary>
        private static void GoToLineDocument(B1Form eventForm, B1ItemEvent pVal)
        {
            // Cancels the default link handling so only the branches below decide what opens.
            pVal.BubbleEvent = false;

            var g = eventForm.Grids[Grid.Result];
            // Maps the sorted grid row back to the data table row, as in GoToAction.
            var index = g.GetDataTableRowIndex(pVal.Row);
            var type = g.DataTable.GetValueAsString(DataTable.Result.Columns.ObjectType, index);

            // Business partner rows are opened with the Id column, which holds the partner code,
            // not with PrimaryKey.
            if (type == ObjectType.BusinessPartner)
            {
                var id = g.DataTable.GetValueAsString(DataTable.Result.Columns.Id, index);
                Connection.SboApplication.OpenForm(type, id);
            }
            else if (type == "BOY_DUN")
            {
                // Dunning rows are opened through a menu item; if a form of the searched type then
                // exists, the logged Id is written into one of its items between two item clicks,
                // all while that form is frozen.
                B1MenuItem.ActivateMenuItem("2063");
                B1Form dunningWizardForm = B1Form.GetFirstFormOfType("60014");
                if (dunningWizardForm != null)
                {
                    string id = g.DataTable.GetValueAsString(DataTable.Result.Columns.Id, index);
                    using (dunningWizardForm.Freeze())
                    {
                        // The clicks and the value are applied in this order: click item "80", set
                        // item "9" to the Id, click item "7".
                        dunningWizardForm.Items["80"].Click();
                        dunningWizardForm.Items["9"].ItemValue = id;
                        dunningWizardForm.Items["7"].Click();
                    }
                }
            }
            else if (type == "BOY_INT")
            {
                // Rows of this type cannot be opened; only a warning is shown.
                Notification.StatusbarWarning(LRF.Translation.GoldenArrowNotEnabledForInternalDocuments);
                return;
            }
            else
            {
                // All other types open through the application with the hidden PrimaryKey and the
                // row's object type.
                string primaryKey = g.DataTable.GetValueAsString(DataTable.Result.Columns.PrimaryKey, index);
                Connection.SboApplication.OpenForm(type, primaryKey);
            }
        }

        /// <summary>
        /// Opens the document chosen in the filter fields, using the hidden key rather than the
        /// visible number.
        /// </summary>
        private static void GoToDocument(B1Form eventForm)
        {
            string docEntry = eventForm.UserDatasources[UserDataSource.PrimaryKey].ValueAsString;
            string formType = eventForm.UserDatasources[UserDataSource.ObjectType].ValueAsString;
            // The ObjectType filter value is passed as the type to open and the key as the record
            // to show.
            Connection.SboApplication.OpenForm(formType, docEntry);
        }

        /// <summary>
        /// Runs on validation of the number field: once the visible number is empty, the hidden key
        /// is cleared too, so a stale document cannot remain in the filter.
        /// </summary>
        private static void ClearDocEntryIfNumberIsCleared(B1Form eventForm)
        {
            if (string.IsNullOrEmpty(eventForm.UserDatasources[UserDataSource.Number].ValueAsString))
            {
                eventForm.UserDatasources[UserDataSource.PrimaryKey].ValueAsString = string.Empty;
            }
        }

        /// <summary>
        /// Shorthand for lists whose single field is both the key and the displayed number, e.g.
        /// "ClgCode" or "Code".
        /// </summary>
        private static void ChooseDocument(B1Form eventForm, B1ItemEvent pVal, string numberField)
        {
            ChooseDocument(eventForm, pVal, numberField, numberField);
        }

        /// <summary>
        /// Copies the key field and the display field of the first selected row into PrimaryKey and
        /// Number; e.g. DocEntry 512 and DocNum 1034 store 512 hidden and show 1034.
        /// </summary>
        private static void ChooseDocument(B1Form eventForm, B1ItemEvent pVal, string docEntryField, string numberField)
        {
            // Row 0 is the first selected object; further selected rows are ignored.
            string value = pVal.SelectedObjects.GetValueAsString(docEntryField, 0);
            string docNum = pVal.SelectedObjects.GetValueAsString(numberField, 0);
            
            eventForm.UserDatasources[UserDataSource.PrimaryKey].ValueAsString = value;
            eventForm.UserDatasources[UserDataSource.Number].ValueAsString = docNum;
        }

        /// <summary>
        /// Resets the chosen document whenever the type filter changes, then enables the number
        /// field and binds it to a choose-from-list for types that have numbers, or disables it for
        /// the rest; FillBasedOnSource relies on the same reset.
        /// </summary>
        private static void ChangeSelectedType(B1Form eventForm)
        {
            // Key and number are cleared first, for every type, so a document of the previous type
            // never survives a type change.
            eventForm.UserDatasources[UserDataSource.PrimaryKey].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserDataSource.Number].ValueAsString = string.Empty;
            string currentFormTypeEx = eventForm.UserDatasources[UserDataSource.ObjectType].ValueAsString;
            B1EditText inputNumber = eventForm.EditTexts[EditText.Number];
            // The empty "All" entry and these five types have no single document to pick, so for
            // them the number field is disabled.
            if (!string.IsNullOrEmpty(currentFormTypeEx) &&
                currentFormTypeEx != ObjectType.BusinessPartner &&
                currentFormTypeEx != "BOY_DUN" &&
                currentFormTypeEx != "BOY_INT" &&
                currentFormTypeEx != "00000035" &&
                currentFormTypeEx != "00000036")
            {
                // The field is enabled before binding; the loop below walks the form's
                // choose-from-lists by index and stops on the first whose ObjectType equals the
                // selected type.
                inputNumber.Enabled = true;
                var foundChooseFormList = false;
                int counter = 0;
                int count = eventForm.ChooseFromLists.Count;
                B1ChooseFormList chooseFormList = null;
                // The loop ends either on a match or after all Count lists have been visited.
                while (foundChooseFormList == false && counter < count)
                {
                    chooseFormList = eventForm.ChooseFromLists[counter];
                    if (chooseFormList.ObjectType == currentFormTypeEx)
                    {
                        foundChooseFormList = true;
                    }
                    counter++;
                }
                // When a list is held, the field is bound to it with the human-readable key of the
                // type's table as the alias.
                if (chooseFormList != null)
                {
                    // A type with no table mapping stops processing with an exception naming the
                    // type.
                    string fromObjectType = Table.GetFromObjectType(currentFormTypeEx);
                    if (string.IsNullOrEmpty(fromObjectType))
                    {
                        throw new Exception("Table.GetFromObjectType did not return a table for object type: " + currentFormTypeEx);
                    }
                    // The human key field is what the number field displays after a pick from the
                    // list; an empty result also throws.
                    string humanKeyFieldFromTable = TableFields.GetHumanKeyFieldFromTable(fromObjectType);
                    if (string.IsNullOrEmpty(humanKeyFieldFromTable))
                    {
                        throw new Exception("Table.GetHumanKeyFieldFromTable did not return a result for object type: " + currentFormTypeEx);
                    }
                    // Binds the list by its UID, so picks raise the IsChooseFromList events
                    // handled in EventItem.
                    inputNumber.SetChooseFromList(chooseFormList.UniqueID, humanKeyFieldFromTable);
                }
                else
                {
                    // With no list held, the number field's list binding and alias are set to
                    // empty strings.
                    inputNumber.InnerEditText.ChooseFromListUID = string.Empty;
                    inputNumber.InnerEditText.ChooseFromListAlias = string.Empty;
                }
            }
            else
            {
                // Types without a document number leave the field disabled; key and number were
                // already cleared above.
                inputNumber.Enabled = false;
            }

            // Refreshes the form so the enabled state and binding take effect on screen.
            eventForm.Update();
        }

        /// <summary>
        /// Builds search options from all filter data sources, fetches matching log entries and
        /// rewrites the grid's data table from scratch, sorted by date and then time.
        /// </summary>
        private static void ShowDeliveries(B1Form eventForm)
        {
            // Filter order passed to LogSearchOptions: object type, user, document key, business
            // partner, action type, from date, to date; the user and action type are read as
            // integers and the action is cast to ReportActionType.
            var options = new LogSearchOptions(eventForm.UserDatasources[UserDataSource.ObjectType].ValueAsString,
                eventForm.UserDatasources[UserDataSource.User].ValueAsInteger,
                eventForm.UserDatasources[UserDataSource.PrimaryKey].ValueAsString,
                eventForm.UserDatasources[UserDataSource.BusinessPartner].ValueAsString,
                (ReportActionType)eventForm.UserDatasources[UserDataSource.Action].ValueAsInteger,
                eventForm.UserDatasources[UserDataSource.FromDate].ValueAsDateTime,
                eventForm.UserDatasources[UserDataSource.ToDate].ValueAsDateTime);

            // The frozen form avoids a redraw for each cell written below.
            using (eventForm.Freeze())
            {
                List<DeliveryLogEntry> deliveries =
                    DeliveryLogControllerHelper.GetDeliveries(options);

                B1DataTable gridDataTable = eventForm.DataTables[DataTable.Result.Uid];
                // Fetched once per search and passed to SetAction, so captions are not rebuilt for
                // every row.
                Dictionary<string, string> actionTypeValidvalues = ReportActionController.GetReportActionTypesAsValidValues();
                // Clearing and then adding exactly deliveries.Count rows sizes the table once;
                // every row index below is then valid. With no results the grid is left empty.
                gridDataTable.Rows.Clear();
                // Rows are added up front, so the loop writes by index using counter, which runs
                // from 0 to Count minus 1.
                gridDataTable.Rows.Add(deliveries.Count);
                int counter = 0;
                // The sort happens in memory on the returned list; a second key on time orders
                // entries logged on the same date.
                foreach (var deliveryLogEntry in deliveries.OrderBy(x => x.Date).ThenBy(x => x.Time.GetAsDateTime()))
                {
                    // Action text and configuration text are composed by helpers; the other
                    // columns copy entry fields as they are.
                    SetAction(actionTypeValidvalues, deliveryLogEntry, gridDataTable, counter);
                    gridDataTable.SetValue(DataTable.Result.Columns.PrimaryKey, counter, deliveryLogEntry.Entry);
                    gridDataTable.SetValue(DataTable.Result.Columns.Date, counter, deliveryLogEntry.Date);
                    gridDataTable.SetValue(DataTable.Result.Columns.Id, counter, deliveryLogEntry.Id);
                    gridDataTable.SetValue(DataTable.Result.Columns.Time, counter, deliveryLogEntry.Time.ToString());
                    gridDataTable.SetValue(DataTable.Result.Columns.ObjectType, counter, deliveryLogEntry.ObjectId);
                    gridDataTable.SetValue(DataTable.Result.Columns.User, counter, deliveryLogEntry.UserSign);
                    gridDataTable.SetValue(DataTable.Result.Columns.Remarks, counter, deliveryLogEntry.Remarks);
                    gridDataTable.SetValue(DataTable.Result.Columns.BusinessPartner, counter, deliveryLogEntry.BusinessPartner);
                    gridDataTable.SetValue(DataTable.Result.Columns.ActionCode, counter, deliveryLogEntry.ActionCode);
                    // SetConfiguration fills both the visible description and the hidden doc entry
                    // that GoToConfiguration reads.
                    SetConfiguration(deliveryLogEntry, gridDataTable, counter);
                    counter++;
                }

                eventForm.Grids[Grid.Result].AutoResizeColumns();
            }
        }

        /// <summary>
        /// Writes the configuration text and the hidden configuration key for one row; when both
        /// key and description are present the text becomes "key - description", e.g. "12" and
        /// "Label A" give "12 - Label A".
        /// </summary>
        private static void SetConfiguration(DeliveryLogEntry deliveryLogEntry, B1DataTable dt, int index)
        {
            // If either part is empty, only the description is shown, which may itself be empty.
            if (!string.IsNullOrEmpty(deliveryLogEntry.ConfigurationDocEntry) &&
                !string.IsNullOrEmpty(deliveryLogEntry.ConfigurationDescription))
            {
                dt.SetValue(DataTable.Result.Columns.ConfigurationDescription, index,
                    deliveryLogEntry.ConfigurationDocEntry + " - " +
                    deliveryLogEntry.ConfigurationDescription);
            }
            else
            {
                dt.SetValue(DataTable.Result.Columns.ConfigurationDescription, index,
                    deliveryLogEntry.ConfigurationDescription);
            }

            // The hidden key is written in every case, so a row without a configuration gets an
            // empty key and its link opens nothing.
            dt.SetValue(DataTable.Result.Columns.ConfigurationDocEntry, index,
                deliveryLogEntry.ConfigurationDocEntry);
        }

        /// <summary>
        /// Builds the Action cell text: the caption of the entry's action type, followed by " : "
        /// and the action code when a code exists.
        /// </summary>
        private static void SetAction(Dictionary<string, string> reportActionTypesAsValidValues, DeliveryLogEntry deliveryLogEntry, B1DataTable dt, int index)
        {
            string actionText;
            // The enum is converted to its integer and then to a string to match the dictionary's
            // keys; e.g. a value of 3 looks up "3". An unknown key leaves actionText null.
            reportActionTypesAsValidValues.TryGetValue(Convert.ToInt32(deliveryLogEntry.ReportActionType).ToString(),
                out actionText);

            // A null caption concatenates as empty text, so an unknown type with code "A1" shows "
            // : A1", and with no code the cell is empty.
            if (!string.IsNullOrEmpty(deliveryLogEntry.ActionCode))
            {
                dt.SetValue(DataTable.Result.Columns.Action, index, actionText + " : " + deliveryLogEntry.ActionCode);
            }
            else
            {
                dt.SetValue(DataTable.Result.Columns.Action, index, actionText);
            }
        }

        /// <summary>
        /// Sets the help topic for this form after the base adapter has handled the help event.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Assigned after the base call, so this topic is what remains set on the event.
            e.TopicId = "B1PrintDeliveryLog";
        }

        #region Ui Constants

        /// <summary>
        /// Item UIDs follow; each must be unique on the form, and the same constants are used when
        /// building the layout and when matching events.
        /// </summary>
        private struct Button
        {
            public const string Show = "BOY_28";
        }

        /// <summary>
        /// Choose-from-list UIDs; ChangeSelectedType looks them up by their object type, not by
        /// these names.
        /// </summary>
        private struct ChooseFromList
        {
            public const string NumberSalesQuotation = "BOY_30";
            public const string NumberSalesOrder = "BOY_31";
            public const string NumberSalesDelivery = "BOY_32";
            public const string NumberSalesReturn = "BOY_33";
            public const string NumberSalesDownPayment = "BOY_34";
            public const string NumberSalesInvoice = "BOY_35";
            public const string NumberSalesCreditMemo = "BOY_36";
            public const string NumberPurchaseQuotation = "BOY_37";
            public const string NumberPurchaseOrder = "BOY_38";
            public const string NumberPurchaseDelivery = "BOY_39";
            public const string NumberPurchaseReturn = "BOY_40";
            public const string NumberPurchaseDownPayment = "BOY_41";
            public const string NumberPurchaseInvoice = "BOY_42";
            public const string NumberPurchaseCreditMemo = "BOY_43";
            public const string NumberIncomingPayment = "BOY_44";
            public const string NumberOutgoingPayment = "BOY_45";
            public const string NumberActivity = "BOY_46";
            public const string NumberSalesOpportunity = "BOY_47";
            public const string NumberServiceCall = "BOY_48";
            public const string NumberServiceContract = "BOY_49";
            public const string NumberCustomerEquipmentCard = "BOY_50";
            public const string NumberSolutionKnowledgeBase = "BOY_51";
            public const string BusinessPartner = "BOY_18";
            public const string NumberPickList = "BOY_52";
            public const string NumberProductionOrder = "BOY_53";
            public const string BomCode = "BOY_54";
            public const string NumberInventoryTransfer = "BOY_57";
            public const string NumberGoodsIssue = "BOY_55";
            public const string NumberGoodsReceipt = "BOY_56";
            public const string NumberInventoryTransferRequest = "BOY_58";
        }

        /// <summary>
        /// Combo UIDs; each combo is bound to the user data source of the same purpose.
        /// </summary>
        private struct Combobox
        {
            public const string Action = "BOY_12";
            public const string Type = "BOY_13";
            public const string User = "BOY_14";
        }

        /// <summary>
        /// Nested UIDs for the result data table and its columns, shared by DesignForm, FormatGrid,
        /// ShowDeliveries and the link handlers.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_27";

                /// <summary>
                /// Column UIDs are the table UID plus a letter; ActionCode, ConfigurationDocEntry
                /// and PrimaryKey are the hidden ones.
                /// </summary>
                public struct Columns
                {
                    public const string Action = "BOY_27a";
                    public const string ObjectType = "BOY_27b";
                    public const string Id = "BOY_27c";
                    public const string PrimaryKey = "BOY_27d";
                    public const string Remarks = "BOY_27e";
                    public const string User = "BOY_27f";
                    public const string Date = "BOY_27g";
                    public const string Time = "BOY_27h";
                    public const string BusinessPartner = "BOY_27i";
                    public const string ConfigurationDescription = "BOY_27j";
                    public const string ConfigurationDocEntry = "BOY_27k";
                    public const string ActionCode = "BOY_27l";
                }
            }
        }

        /// <summary>
        /// Edit text UIDs for the number, partner and date filters.
        /// </summary>
        private struct EditText
        {
            public const string Number = "BOY_8";
            public const string BusinessPartner = "BOY_9";
            public const string FromDate = "BOY_10";
            public const string ToDate = "BOY_11";
        }

        /// <summary>
        /// UID of the result grid bound to the result data table.
        /// </summary>
        private struct Grid
        {
            public const string Result = "BOY_29";
        }

        /// <summary>
        /// Linked button UIDs; the number button is handled in code, the partner button opens its
        /// object directly.
        /// </summary>
        private struct LinkedButton
        {
            public const string Number = "BOY_15";
            public const string BusinessPartner = "BOY_16";
        }

        /// <summary>
        /// Label UIDs; placement of the row starts from the Type label.
        /// </summary>
        private struct StaticText
        {
            public const string Action = "BOY_1";
            public const string Type = "BOY_2";
            public const string Number = "BOY_3";
            public const string BusinessPartner = "BOY_4";
            public const string User = "BOY_5";
            public const string FromDate = "BOY_6";
            public const string ToDate = "BOY_7";
        }

        /// <summary>
        /// User data source UIDs holding the filter values; PrimaryKey and Number together describe
        /// the chosen document.
        /// </summary>
        private struct UserDataSource
        {
            public const string Action = "BOY_19";
            public const string ObjectType = "BOY_20";
            public const string Number = "BOY_21";
            public const string PrimaryKey = "BOY_22";
            public const string BusinessPartner = "BOY_23";
            public const string User = "BOY_24";
            public const string FromDate = "BOY_25";
            public const string ToDate = "BOY_26";
        }

        #endregion
    }
}
