/*
 * Builds and runs a search screen for logged report errors. OpenForm loads or builds the form
 * layout, fills the filter combos and grid columns, and can prefill the filters from a source form
 * and search at once. Filter values live in the form's user data sources. ShowErrors reads them
 * into LogSearchOptions, fetches the matching entries, sorts them by date and time and writes them
 * into the unbound data table behind the grid. EventItem sends each item event to one handler: the
 * search button, choose-from-list picks, type changes that re-wire the number field, and link
 * arrows in the grid that open a row's document, action or configuration through its hidden key
 * columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Control;
using B1Print.Control.UI;
using B1Print.IXVONIX;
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

namespace B1Print.View
{
    /// <summary>
    /// Form adapter whose EventItem and ShowHelp overrides serve the error log form. The form is
    /// built and filled by static methods, which share state only through the B1Form passed to them
    /// and its data sources and data table.
    /// </summary>
    public class ErrorLogForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used as the key for loading and saving the form's XML layout and, in EventItem, to
        /// ignore events from any other form type.
        /// </summary>
        public const string FormType = "BOY_85_ERR_LOG";

        /// <summary>
        /// Sets DefinedFormType to the same type string the form is built with, so the adapter and
        /// the form it creates use one identifier.
        /// </summary>
        public ErrorLogForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// With no source form the screen opens with empty filters and an empty grid. With a source
        /// form whose type maps to an object type, the filters are prefilled and a search runs
        /// before the user acts.
        /// </summary>
        public static void OpenForm(B1Form sourceForm = null)
        {
            var form = DesignForm();

            // The form stays frozen while combos, grid and prefill are set up. The using block
            // unfreezes it on exit, even when a step throws.
            using (form.Freeze())
            {
                var comboActionType = form.ComboBoxes["BOY_12"];
                comboActionType.ExpandType = BoExpandType.et_DescriptionOnly;
                var reportActions = ReportActionController.GetReportActionTypesAsValidValues();
                var all = SboTranslation.All;
                // Each filter combo gets a leading entry with an empty key, labelled with the All
                // text, so choosing it leaves the bound data source empty.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, all), ref reportActions);
                comboActionType.SetValidValues(reportActions);

                var comboTypes = form.ComboBoxes["BOY_13"];
                comboTypes.ExpandType = BoExpandType.et_DescriptionOnly;
                var objectTypes = GetObjectTypesAsValidValues();
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, all), ref objectTypes);
                comboTypes.SetValidValues(objectTypes);

                var comboUser = form.ComboBoxes["BOY_14"];
                comboUser.ExpandType = BoExpandType.et_DescriptionOnly;
                // These keys are stored in BOY_24, which ShowErrors reads back with
                // ValueAsInteger, so the user keys returned here are used as numbers in the
                // search.
                var validValues = ValidValuesHelper.Common.GetUsers(UserValidValueKeyOption.InternalKeyDescription, UserValidValueValueOption.EmployeeMasterData);
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, all), ref validValues);
                comboUser.SetValidValues(validValues);

                // FormatGrid must come before FillBasedOnSource, because the prefill can call
                // ShowErrors, which writes rows into grid columns whose combo values and captions
                // are set here.
                FormatGrid(form);
                FillBasedOnSource(sourceForm, form);
            }
        }

        /// <summary>
        /// Prefills the filters from the form the screen was opened from: object type, business
        /// partner, key and displayed number. It then runs the search. It returns early, without
        /// searching, when the source form's type has no known object type.
        /// </summary>
        private static void FillBasedOnSource(B1Form sourceForm, B1Form f)
        {
            if (sourceForm == null)
                return;

            var formTypeEx = sourceForm.TypeEx;
            var objectType = ObjectType.GetFromFormType(formTypeEx);
            if (string.IsNullOrEmpty(objectType))
                return;

            // ChangeSelectedType decides the final enabled state of the number field. It also
            // clears BOY_22 and BOY_21, so the key and number are written only after that call; in
            // the opposite order they would be wiped.
            f.EditTexts["BOY_8"].Enabled = true;
            f.UserDatasources["BOY_20"].ValueAsString = objectType;
            ChangeSelectedType(f);
            var bpModel = UiBusinessPartnerMapper.GetBpModel(sourceForm);
            f.UserDatasources["BOY_23"].ValueAsString = bpModel.BpCode;

            // Reads the key fields from the source form's header data source, taken from the table
            // that belongs to its form type.
            var sboTable = Table.GetFromFormType(formTypeEx);
            var sboDataSource = sourceForm.DBDatasources[sboTable];
            // BOY_22 holds the key the search filters on, and BOY_21 holds the number shown in the
            // BOY_8 field. The two differ only for objects that have separate entry and number
            // fields.
            var docEntryDatasource = f.UserDatasources["BOY_22"];
            var numberDatasource = f.UserDatasources["BOY_21"];
            // Sales and purchase documents have distinct DocEntry and DocNum values. For example,
            // DocEntry 510 with DocNum 1024 puts 510 into the key and 1024 into the shown number.
            if (SBO.ID.FormType.IsSalesOrPurchaseDocument(formTypeEx))
            {
                docEntryDatasource.ValueAsInteger = sboDataSource.GetValueAsInteger("DocEntry");
                numberDatasource.ValueAsInteger = sboDataSource.GetValueAsInteger("DocNum");
            }
            else
            {
                // Each remaining case reads the identifying field of that form's table. Where the
                // object has only one such field, the value goes into both data sources. A form
                // type with no case leaves both empty, and the search then filters by type and
                // business partner only.
                switch (formTypeEx)
                {
                    case "320":
                        var opportunityId = sboDataSource.GetValueAsInteger("OpprId");
                        docEntryDatasource.ValueAsInteger = opportunityId;
                        numberDatasource.ValueAsInteger = opportunityId;
                        break;
                    case "170":
                    case "426":
                    case "940":
                    case "1250000940":
                    case "720":
                    case "721":
                        docEntryDatasource.ValueAsInteger = sboDataSource.GetValueAsInteger("DocEntry");
                        numberDatasource.ValueAsInteger = sboDataSource.GetValueAsInteger("DocNum");
                        break;
                    case "651":
                        var clgCode = sboDataSource.GetValueAsInteger("ClgCode");
                        docEntryDatasource.ValueAsInteger = clgCode;
                        numberDatasource.ValueAsInteger = clgCode;
                        break;
                    case "60110":
                        var callId = sboDataSource.GetValueAsInteger("callID");
                        docEntryDatasource.ValueAsInteger = callId;
                        numberDatasource.ValueAsInteger = callId;
                        break;
                    case "60150":
                        var insId = sboDataSource.GetValueAsInteger("insID");
                        docEntryDatasource.ValueAsInteger = insId;
                        numberDatasource.ValueAsInteger = insId;
                        break;
                    case "60126":
                        var contractId = sboDataSource.GetValueAsInteger("ContractId");
                        docEntryDatasource.ValueAsInteger = contractId;
                        numberDatasource.ValueAsInteger = contractId;
                        break;
                    case "60120":
                        var sltCode = sboDataSource.GetValueAsInteger("SltCode");
                        docEntryDatasource.ValueAsInteger = sltCode;
                        numberDatasource.ValueAsInteger = sltCode;
                        break;
                    case "85":
                        var absEntry = sboDataSource.GetValueAsInteger("AbsEntry");
                        docEntryDatasource.ValueAsInteger = absEntry;
                        numberDatasource.ValueAsInteger = absEntry;
                        break;
                    // This case reads the identifier as text rather than an integer and writes it
                    // as a string into both data sources.
                    case "672":
                        var code = sboDataSource.GetValueAsString("Code");
                        docEntryDatasource.ValueAsString = code;
                        numberDatasource.ValueAsString = code;
                        break;
                    case "65211":
                        var prodDocEntry = sboDataSource.GetValueAsInteger("DocEntry");
                        docEntryDatasource.ValueAsInteger = prodDocEntry;
                        numberDatasource.ValueAsInteger = prodDocEntry;
                        break;
                }
            }

            // Searching right away means the grid opens already listing the log entries for the
            // record the user came from.
            ShowErrors(f);
        }

        /// <summary>
        /// Sets captions, sorting and display on the grid columns. The grid stays disabled, so rows
        /// are read-only, and the internal key columns are hidden. Presses on the link arrows of
        /// the action, id and configuration columns are handled in EventItem.
        /// </summary>
        private static void FormatGrid(B1Form f)
        {
            var grid = f.Grids["BOY_29"];
            grid.Enabled = false;

            var actionGridColumn = grid.EditTextColumns["BOY_27a"];
            actionGridColumn.TitleObject.Caption = Translation.Action;
            actionGridColumn.TitleObject.Sortable = true;
            actionGridColumn.LinkedObjectType = "143";

            var userColumn = grid.ComboBoxColumns["BOY_27f"];
            userColumn.TitleObject.Caption = SboTranslation.User;
            userColumn.TitleObject.Sortable = true;
            // The column stores the user key written by ShowErrors and shows the matching
            // description. The same user list feeds the filter combo.
            userColumn.DisplayType = BoComboDisplayType.cdt_Description;
            userColumn.SetValidValues(ValidValuesHelper.Common.GetUsers(UserValidValueKeyOption.InternalKeyDescription, UserValidValueValueOption.EmployeeMasterData));

            var objectColumn = grid.ComboBoxColumns["BOY_27b"];
            objectColumn.TitleObject.Caption = SboTranslation.Type;
            objectColumn.TitleObject.Sortable = true;
            objectColumn.DisplayType = BoComboDisplayType.cdt_Description;
            // Log entries store object type codes in this column. The display setting shows the
            // translated names from the same map the type filter uses.
            objectColumn.SetValidValues(GetObjectTypesAsValidValues());

            var dateColumn = grid.EditTextColumns["BOY_27g"];
            dateColumn.TitleObject.Caption = SboTranslation.Date;
            dateColumn.TitleObject.Sortable = true;

            var idColumn = grid.EditTextColumns["BOY_27c"];
            idColumn.TitleObject.Caption = SboTranslation.Id;
            idColumn.TitleObject.Sortable = true;
            idColumn.LinkedObjectType = "143";

            var businessPartnerColumn = grid.EditTextColumns["BOY_27i"];
            businessPartnerColumn.TitleObject.Caption = SboTranslation.BusinessPartner;
            businessPartnerColumn.TitleObject.Sortable = true;
            // The business partner column uses the platform's business partner link type.
            // EventItem has no handler of its own for this column's arrow.
            businessPartnerColumn.LinkedObjectType = ((int)SAPbouiCOM.BoLinkedObject.lf_BusinessPartner).ToString();

            var timeColumn = grid.EditTextColumns["BOY_27h"];
            timeColumn.TitleObject.Caption = SboTranslation.Time;
            timeColumn.TitleObject.Sortable = true;

            var remarksColumn = grid.EditTextColumns["BOY_27e"];
            remarksColumn.TitleObject.Caption = SboTranslation.Remarks;
            remarksColumn.TitleObject.Sortable = true;

            var configurationColumn = grid.EditTextColumns["BOY_27j"];
            configurationColumn.TitleObject.Caption = Translation.ReportConfiguration;
            configurationColumn.TitleObject.Sortable = true;
            configurationColumn.LinkedObjectType = "143";

            // These hidden columns carry the values the navigation handlers read for a row:
            // GoToLineDocument reads the key, GoToAction the action code, and GoToConfiguration
            // the configuration entry.
            grid.EditTextColumns["BOY_27d"].Visible = false; //PK
            grid.EditTextColumns["BOY_27l"].Visible = false; //Action code
            grid.EditTextColumns["BOY_27k"].Visible = false; //Configuration doc entry

            // Resizing runs after the captions are set, so widths fit the translated titles.
            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Maps each object type code to a translated name, for both the type filter combo and the
        /// grid's type column. Dictionary.Add throws on a repeated key, so each code may appear
        /// only once.
        /// </summary>
        private static Dictionary<string, string> GetObjectTypesAsValidValues()
        {
            var objectTypes = new Dictionary<string, string>();
            
            objectTypes.Add("23", SboTranslation.SalesQuotation);
            objectTypes.Add("17", SboTranslation.SalesOrder);
            objectTypes.Add("15", SboTranslation.Delivery);
            objectTypes.Add("16", SboTranslation.Return);
            objectTypes.Add("203", SboTranslation.ArDownPayment);
            objectTypes.Add("13", SboTranslation.ArInvoice);
            objectTypes.Add("14", SboTranslation.ArCreditMemo);
            // Purchase quotation is listed only when the platform version supports it. The
            // matching choose-from-list in DesignForm is guarded by the same check, so the two
            // stay in step.
            if (SboVersion.IsPurchaseQuotationSupported())
                objectTypes.Add("540000006", SboTranslation.PurchaseQuotation);
            objectTypes.Add("22", SboTranslation.PurchaseOrder);
            objectTypes.Add("20", SboTranslation.GoodsReceiptPo);
            objectTypes.Add("21", SboTranslation.GoodsReturns);
            objectTypes.Add("204", SboTranslation.ApDownPayment);
            objectTypes.Add("18", SboTranslation.ApInvoice);
            objectTypes.Add("19", SboTranslation.ApCreditMemo);
            objectTypes.Add("24", SboTranslation.IncomingPayment);
            objectTypes.Add("46", SboTranslation.OutgoingPayment);
            objectTypes.Add("2", LRF.Translation.AccountBalance);
            objectTypes.Add("33", SboTranslation.Activity);
            objectTypes.Add("97", SboTranslation.SalesOpportunity);
            objectTypes.Add("191", SboTranslation.ServiceCall);
            objectTypes.Add("190", SboTranslation.ServiceContract);
            objectTypes.Add("176", SboTranslation.CustomerEquipmentCard);
            objectTypes.Add("189", SboTranslation.SolutionKnowledgebase);
            // BOY_DUN is a code of this add-on, not a platform object type. ChangeSelectedType
            // disables the number field for it, and GoToLineDocument opens a wizard for it instead
            // of a document.
            objectTypes.Add("BOY_DUN", LRF.Translation.DunningWizard);
            objectTypes.Add("156", SboTranslation.PickList);
            objectTypes.Add("67", SboTranslation.InventoryTransfer);
            objectTypes.Add("1250000001", LRF.Translation.InventoryTransferRequest);
            objectTypes.Add("60", SboTranslation.GoodsIssue);
            objectTypes.Add("59", SboTranslation.GoodsReceipt);
            objectTypes.Add("66", SboTranslation.BillOfMaterials);
            objectTypes.Add("202", SboTranslation.ProductionOrder);

            return objectTypes;
        }

        /// <summary>
        /// Loads the form from a saved XML layout for FormType when one exists. Otherwise it builds
        /// the form in code and saves it, so later opens reuse that XML. Because of this, layout
        /// changes made here take effect only when no saved layout exists for the type.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.ErrorLog, FormType, BoFormBorderStyle.fbs_Fixed, width: 900, height: 500);
                #region Data

                // User data sources hold the filter values: BOY_19 action, BOY_20 object type,
                // BOY_21 shown number, BOY_22 key, BOY_23 business partner, BOY_24 user, and
                // BOY_25 and BOY_26 the date range.
                form.UserDatasources.Add("BOY_19", BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add("BOY_23", BoDataType.dt_SHORT_TEXT, 15);
                form.UserDatasources.Add("BOY_22", BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add("BOY_25", BoDataType.dt_DATE);
                form.UserDatasources.Add("BOY_21", BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add("BOY_26", BoDataType.dt_DATE);
                form.UserDatasources.Add("BOY_20", BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add("BOY_24", BoDataType.dt_SHORT_TEXT, 25);

                // There is one choose-from-list per object type. ChangeSelectedType searches this
                // collection by ObjectType to attach the right list to the number field, and
                // EventItem recognises each list UID. BOY_18 serves the business partner field.
                form.ChooseFromLists.Add("BOY_18", "2");
                form.ChooseFromLists.Add("BOY_46", "33");
                form.ChooseFromLists.Add("BOY_50", "176");
                form.ChooseFromLists.Add("BOY_44", "24");
                form.ChooseFromLists.Add("BOY_45", "46");
                form.ChooseFromLists.Add("BOY_43", "19");
                form.ChooseFromLists.Add("BOY_39", "20");
                form.ChooseFromLists.Add("BOY_41", "204");
                form.ChooseFromLists.Add("BOY_42", "18");
                form.ChooseFromLists.Add("BOY_38", "22");
                if (SboVersion.IsPurchaseQuotationSupported())
                    form.ChooseFromLists.Add("BOY_37", "540000006");
                form.ChooseFromLists.Add("BOY_40", "21");
                form.ChooseFromLists.Add("BOY_36", "14");
                form.ChooseFromLists.Add("BOY_32", "15");
                form.ChooseFromLists.Add("BOY_34", "203");
                form.ChooseFromLists.Add("BOY_35", "13");
                form.ChooseFromLists.Add("BOY_47", "97");
                form.ChooseFromLists.Add("BOY_31", "17");
                form.ChooseFromLists.Add("BOY_30", "23");
                form.ChooseFromLists.Add("BOY_33", "16");
                form.ChooseFromLists.Add("BOY_48", "191");
                form.ChooseFromLists.Add("BOY_49", "190");
                form.ChooseFromLists.Add("BOY_51", "189");
                form.ChooseFromLists.Add("BOY_52", "156");
                form.ChooseFromLists.Add("BOY_53", "202");
                form.ChooseFromLists.Add("BOY_54", "66");
                form.ChooseFromLists.Add("BOY_57", "67");
                form.ChooseFromLists.Add("BOY_58", "1250000001");
                form.ChooseFromLists.Add("BOY_55", "60");
                form.ChooseFromLists.Add("BOY_56", "59");

                // The unbound table behind the grid holds one row per log entry. The date column
                // is a date field, while time and all keys are kept as text, and the configuration
                // text gets 254 characters for its combined entry and description.
                var resultUnboundDataTable = form.DataTables.Add("BOY_27");
                resultUnboundDataTable.Columns.Add("BOY_27a", BoFieldsType.ft_AlphaNumeric, 254);
                resultUnboundDataTable.Columns.Add("BOY_27b", BoFieldsType.ft_AlphaNumeric, 20);
                resultUnboundDataTable.Columns.Add("BOY_27d", BoFieldsType.ft_AlphaNumeric, 50);
                resultUnboundDataTable.Columns.Add("BOY_27c", BoFieldsType.ft_AlphaNumeric, 50);
                resultUnboundDataTable.Columns.Add("BOY_27g", BoFieldsType.ft_Date);
                resultUnboundDataTable.Columns.Add("BOY_27h", BoFieldsType.ft_AlphaNumeric, 20);
                resultUnboundDataTable.Columns.Add("BOY_27i", BoFieldsType.ft_AlphaNumeric, 15);
                resultUnboundDataTable.Columns.Add("BOY_27f", BoFieldsType.ft_AlphaNumeric, 25);
                resultUnboundDataTable.Columns.Add("BOY_27e", BoFieldsType.ft_AlphaNumeric, 254);
                resultUnboundDataTable.Columns.Add("BOY_27j", BoFieldsType.ft_AlphaNumeric, 254);
                resultUnboundDataTable.Columns.Add("BOY_27k", BoFieldsType.ft_AlphaNumeric, 50);
                resultUnboundDataTable.Columns.Add("BOY_27l", BoFieldsType.ft_AlphaNumeric, 50);
                #endregion Data

                #region Items
                var stActionType = form.StaticTexts.Add("BOY_1", Translation.Action, 50);
                var stBusinessPartner = form.StaticTexts.Add("BOY_4", SboTranslation.BusinessPartner, 80);
                var stFromDate = form.StaticTexts.Add("BOY_6", SboTranslation.From, 80);
                var stNumber = form.StaticTexts.Add("BOY_3", SboTranslation.Number, 80);
                var stToDate = form.StaticTexts.Add("BOY_7", SboTranslation.To, 80);
                var stType = form.StaticTexts.Add("BOY_2", SboTranslation.Type, 50);
                var stUser = form.StaticTexts.Add("BOY_5", SboTranslation.User, 50);

                // The business partner field writes into BOY_23. Its choose-from-list returns
                // CardCode, which EventItem copies into the same data source.
                var etBusinessPartner = form.EditTexts.Add("BOY_9", SboTranslation.BusinessPartner, "BOY_23", 80);
                etBusinessPartner.SetChooseFromList("BOY_18", "CardCode");
                var etFromDate = form.EditTexts.Add("BOY_10", SboTranslation.From, "BOY_25", 80);
                var etNumber = form.EditTexts.Add("BOY_8", SboTranslation.Number, "BOY_21", 80);
                // The number field starts disabled because no object type is chosen yet.
                // ChangeSelectedType enables it and attaches a list once a type with a
                // choose-from-list is selected.
                etNumber.Enabled = false;
                var etToDate = form.EditTexts.Add("BOY_11", SboTranslation.To, "BOY_26", 80);

                // The combos are bound to the action, type and user data sources that ShowErrors
                // reads.
                var cboAction = form.ComboBoxes.Add("BOY_12", true, "BOY_19", 70);
                var cboType = form.ComboBoxes.Add("BOY_13", true, "BOY_20", 200);
                var cboUser = form.ComboBoxes.Add("BOY_14", true, "BOY_24", 200);

                var lbBusinessPartner = form.LinkedButtons.Add("BOY_16", "BOY_9", BoLinkedObject.lf_BusinessPartner);
                // This link button has no platform target. EventItem catches its press and calls
                // GoToDocument, which opens the chosen type with the stored key.
                var lbNumber = form.LinkedButtons.Add("BOY_15", "BOY_8", BoLinkedObject.lf_None);

                // Rows cannot be selected. The grid is only for reading and for following its link
                // arrows.
                var grid = form.Grids.Add("BOY_29", resultUnboundDataTable, 0, width: 870, height: 385, selectionMode: BoMatrixSelect.ms_None);
                grid.Enabled = false;

                form.Buttons.AddOk("2", SboTranslation.Cancel);
                var btnShowErrors = form.Buttons.Add("BOY_28", Translation.ShowErrors, 135);
                #endregion Items

                #region Design
                stType.Move(5, 5);
                form.PlaceItems(8, true,
                    stType, cboType,
                    stNumber, etNumber,
                    stBusinessPartner, etBusinessPartner,
                    stActionType, cboAction,
                    stUser, cboUser,
                    stFromDate, etFromDate,
                    stToDate, etToDate, btnShowErrors);

                // Places the grid 30 units below the type label, under the filter row laid out
                // just before.
                grid.PlaceBelow(stType, 30);

                etNumber.LinkToLinkButton(lbNumber);
                etBusinessPartner.LinkToLinkButton(lbBusinessPartner);

                // Tab order runs through the filters in the order they are read for a search.
                form.SetTabOrder(cboType, etNumber, etBusinessPartner, cboAction, cboUser, etFromDate, etToDate);
                // Setting the search button as default makes Enter run ShowErrors.
                form.DefButton = "BOY_28";
                #endregion Design
                form.AddSupportForHebrewLanguage();
                // Saving the layout lets the next DesignForm call load this form from XML instead
                // of rebuilding it.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Calls the base handler first, then ignores events from other forms. Only one branch
        /// handles each event, and most branches return after acting. The grid link arrows for
        /// configuration and action are acted on only in the before phase.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
                return;

            if (pVal.IsItemPressed("BOY_28"))
            {
                ShowErrors(eventForm);
                return;
            }
            if (pVal.IsChooseFromList("BOY_9", "BOY_18"))
            {
                // Only the first selected row of the choose-from-list result is used.
                eventForm.UserDatasources["BOY_23"].ValueAsString = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
                return;
            }
            if (pVal.IsComboSelect("BOY_13", EventState.es_NonEditMode))
            {
                ChangeSelectedType(eventForm);
                return;
            }
            // When the user empties the number field, the key in BOY_22 is cleared too, so the
            // next search does not filter on an entry the field no longer shows.
            if (pVal.IsValidate("BOY_8"))
            {
                ClearDocEntryIfNumberIsCleared(eventForm);
                return;
            }
            // These lists cover document objects whose key and shown number are separate fields,
            // so the key comes from DocEntry and the shown number from DocNum.
            if (pVal.IsChooseFromList("BOY_8", "BOY_36") ||
                pVal.IsChooseFromList("BOY_8", "BOY_32") ||
                pVal.IsChooseFromList("BOY_8", "BOY_34") ||
                pVal.IsChooseFromList("BOY_8", "BOY_35") ||
                pVal.IsChooseFromList("BOY_8", "BOY_31") ||
                pVal.IsChooseFromList("BOY_8", "BOY_30") ||
                pVal.IsChooseFromList("BOY_8", "BOY_33") ||
                pVal.IsChooseFromList("BOY_8", "BOY_43") ||
                pVal.IsChooseFromList("BOY_8", "BOY_39") ||
                pVal.IsChooseFromList("BOY_8", "BOY_38") ||
                pVal.IsChooseFromList("BOY_8", "BOY_40") ||
                pVal.IsChooseFromList("BOY_8", "BOY_41") ||
                pVal.IsChooseFromList("BOY_8", "BOY_42") ||
                pVal.IsChooseFromList("BOY_8", "BOY_37") ||
                pVal.IsChooseFromList("BOY_8", "BOY_57") ||
                pVal.IsChooseFromList("BOY_8", "BOY_58") ||
                pVal.IsChooseFromList("BOY_8", "BOY_55") ||
                pVal.IsChooseFromList("BOY_8", "BOY_56"))
            {
                ChooseDocument(eventForm, pVal, "DocEntry", "DocNum");
                return;
            }
            // For single-identifier objects the one-field overload writes the same value as key
            // and shown number.
            if (pVal.IsChooseFromList("BOY_8", "BOY_50"))
            {
                ChooseDocument(eventForm, pVal, "insID");
                return;
            }
            if (pVal.IsChooseFromList("BOY_8", "BOY_44"))
            {
                ChooseDocument(eventForm, pVal, "DocEntry", "DocNum");
                return;
            }
            if (pVal.IsChooseFromList("BOY_8", "BOY_45"))
            {
                ChooseDocument(eventForm, pVal, "DocEntry", "DocNum");
                return;
            }
            if (pVal.IsChooseFromList("BOY_8", "BOY_47"))
            {
                ChooseDocument(eventForm, pVal, "OpprId");
                return;
            }
            if (pVal.IsChooseFromList("BOY_8", "BOY_48"))
            {
                ChooseDocument(eventForm, pVal, "callID");
                return;
            }
            if (pVal.IsChooseFromList("BOY_8", "BOY_49"))
            {
                ChooseDocument(eventForm, pVal, "ContractId");
                return;
            }
            if (pVal.IsChooseFromList("BOY_8", "BOY_51"))
            {
                ChooseDocument(eventForm, pVal, "SltCode");
                return;
            }
            if (pVal.IsChooseFromList("BOY_8", "BOY_46"))
            {
                ChooseDocument(eventForm, pVal, "ClgCode");
                return;
            }
            if (pVal.IsChooseFromList("BOY_8", "BOY_52"))
            {
                // The pick list uses AbsEntry for both the key and the shown number.
                ChooseDocument(eventForm, pVal, "AbsEntry", "AbsEntry");
                return;
            }
            if (pVal.IsChooseFromList("BOY_8", "BOY_53"))
            {
                ChooseDocument(eventForm, pVal, "DocEntry", "DocNum");
                return;
            }
            if (pVal.IsChooseFromList("BOY_8", "BOY_54"))
            {
                // Here the text field Code serves as both key and shown number.
                ChooseDocument(eventForm, pVal, "Code");
                return;
            }
            if (pVal.IsItemPressed("BOY_15"))
            {
                GoToDocument(eventForm);
                return;
            }
            // Row -1 means the press was not on a data row, so it is skipped.
            if (pVal.IsColumnLinkedButtonPressed("BOY_29", "BOY_27c") && pVal.Row != -1)
            {
                GoToLineDocument(eventForm, pVal);
                return;
            }
            if (pVal.IsColumnLinkedButtonPressed("BOY_29", "BOY_27j") && pVal.Row != -1)
            {
                if (pVal.BeforeAction)
                {
                    GoToConfiguration(pVal, eventForm);
                    return;
                }
            }
            else if (pVal.IsColumnLinkedButtonPressed("BOY_29", "BOY_27a") && pVal.Row != -1)
            {
                if (pVal.BeforeAction)
                {
                    GoToAction(pVal, eventForm);
                    return;
                }
            }
            else if (pVal.IsFormResized(eventForm))
            {
                eventForm.Grids["BOY_29"].AutoResizeColumns();
            }
        }

        /// <summary>
        /// Opens the report configuration linked to a grid row. GetDataTableRowIndex maps the
        /// visible row to the data table row, which matters once the user has sorted the grid. An
        /// empty or zero configuration entry opens nothing.
        /// </summary>
        private static void GoToConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids[pVal.ItemUID];
            var row = grid.GetDataTableRowIndex(pVal.Row);
            var configurationDocEntry = eventForm.DataTables["BOY_27"].GetValueAsInteger("BOY_27k", row);
            if (configurationDocEntry != 0)
                ReportConfigurationForm.OpenForm(configurationDocEntry);
        }

        /// <summary>
        /// Opens the report action whose code is stored in the row's hidden action code column.
        /// When that column is empty, it shows a status bar warning instead.
        /// </summary>
        private static void GoToAction(B1ItemEvent pVal, B1Form eventForm)
        {
            var grid = eventForm.Grids[pVal.ItemUID];
            var row = grid.GetDataTableRowIndex(pVal.Row);
            var code = eventForm.DataTables["BOY_27"].GetValueAsString("BOY_27l", row);
            var hasReportActionCodeInEntry = !string.IsNullOrEmpty(code);
            if (hasReportActionCodeInEntry)
            {
                ReportActionForm.OpenForm(code);
            }
            else
            {
                Notification.StatusbarWarning(Translation.NoActionWasRecordedDueToNotImplementedAtTheTimeOfTheLog);
            }
        }

        /// <summary>
        /// BubbleEvent is set to false so the platform's own link handling does not run. The row's
        /// object type then decides the target: a business partner opened by the code in the id
        /// column, the dunning wizard loaded with the run id, a warning for internal entries, or
        /// otherwise the object opened by the hidden key.
        /// </summary>
        private static void GoToLineDocument(B1Form eventForm, B1ItemEvent pVal)
        {
            pVal.BubbleEvent = false;
            var grid = eventForm.Grids["BOY_29"];
            var row = grid.GetDataTableRowIndex(pVal.Row);
            var objectType = grid.DataTable.GetValueAsString("BOY_27b", row);
            if (objectType == "2")
            {
                var businessPartnerCode = grid.DataTable.GetValueAsString("BOY_27c", row);
                Connection.SboApplication.OpenForm(objectType, businessPartnerCode);
                return;
            }
            if (objectType == "BOY_DUN")
            {
                // Activates a menu item and takes the first open form of the given type. While
                // that form is frozen, it clicks an item, writes the run id into an item and
                // clicks another. If no such form is found, nothing further happens.
                B1MenuItem.ActivateMenuItem("2063");
                var dunningWizard = SBO.UI.B1Form.GetFirstFormOfType("60014");
                if (dunningWizard != null)
                {
                    var runId = grid.DataTable.GetValueAsString("BOY_27c", row);
                    using (dunningWizard.Freeze())
                    {
                        dunningWizard.Items["80"].Click();
                        dunningWizard.Items["9"].ItemValue = runId;
                        dunningWizard.Items["7"].Click();
                    }
                }
                return;
            }
            if (objectType == "BOY_INT")
            {
                Notification.StatusbarWarning(Translation.GoldenArrowNotEnabledForInternalDocuments);
                return;
            }
            var primaryKey = grid.DataTable.GetValueAsString("BOY_27d", row);
            Connection.SboApplication.OpenForm(objectType, primaryKey);
        }

        /// <summary>
        /// Opens the object chosen in the filters, using the key in BOY_22 and the type in BOY_20,
        /// not the shown number.
        /// </summary>
        private static void GoToDocument(B1Form eventForm)
        {
            var primaryKey = eventForm.UserDatasources["BOY_22"].ValueAsString;
            var objectType = eventForm.UserDatasources["BOY_20"].ValueAsString;
            Connection.SboApplication.OpenForm(objectType, primaryKey);
        }

        private static void ClearDocEntryIfNumberIsCleared(B1Form eventForm)
        {
            var number = eventForm.UserDatasources["BOY_21"].ValueAsString;
            if (string.IsNullOrEmpty(number))
                eventForm.UserDatasources["BOY_22"].ValueAsString = string.Empty;
        }

        /// <summary>
        /// Overload for objects with one identifying field: it passes that field as both the key
        /// field and the number field.
        /// </summary>
        private static void ChooseDocument(B1Form eventForm, B1ItemEvent pVal, string numberField)
        {
            ChooseDocument(eventForm, pVal, numberField, numberField);
        }

        /// <summary>
        /// Copies the key and the shown number from the first selected row into BOY_22 and BOY_21
        /// as strings.
        /// </summary>
        private static void ChooseDocument(B1Form eventForm, B1ItemEvent pVal, string docEntryField, string numberField)
        {
            var docEntry = pVal.SelectedObjects.GetValueAsString(docEntryField, 0);
            var number = pVal.SelectedObjects.GetValueAsString(numberField, 0);
            eventForm.UserDatasources["BOY_22"].ValueAsString = docEntry;
            eventForm.UserDatasources["BOY_21"].ValueAsString = number;
        }

        /// <summary>
        /// Resets the key and number whenever the type changes, so a key from the previous type is
        /// never searched under the new one. The number field is disabled for an empty type and for
        /// "2", "BOY_DUN" and "BOY_INT". For any other type it is enabled and given the
        /// choose-from-list for that type, returning the table's human key field. For example, type
        /// "17" finds list BOY_31.
        /// </summary>
        private static void ChangeSelectedType(B1Form eventForm)
        {
            eventForm.UserDatasources["BOY_22"].ValueAsString = string.Empty;
            eventForm.UserDatasources["BOY_21"].ValueAsString = string.Empty;
            var objectType = eventForm.UserDatasources["BOY_20"].ValueAsString;
            var etNumber = eventForm.EditTexts["BOY_8"];
            if (string.IsNullOrEmpty(objectType) || objectType == "2" || objectType == "BOY_DUN" || objectType == "BOY_INT")
            {
                etNumber.Enabled = false;
            }
            else
            {
                etNumber.Enabled = true;
                var found = false;
                var index = 0;
                var max = eventForm.ChooseFromLists.Count;
                B1ChooseFormList choose = null;
                while (!found && index < max)
                {
                    choose = eventForm.ChooseFromLists[index];
                    if (choose.ObjectType == objectType)
                        found = true;
                    index++;
                }
                if (choose != null)
                {
                    var table = Table.GetFromObjectType(objectType);
                    // A type whose table or human key field cannot be resolved stops the selection
                    // with an exception naming that object type.
                    if (string.IsNullOrEmpty(table))
                        throw new Exception("Table.GetFromObjectType did not return a table for object type: " + objectType);
                    var keyField = TableFields.GetHumanKeyFieldFromTable(table);
                    if (string.IsNullOrEmpty(keyField))
                        throw new Exception("Table.GetHumanKeyFieldFromTable did not return a result for object type: " + objectType);
                    etNumber.SetChooseFromList(choose.UniqueID, keyField);
                }
                else
                {
                    etNumber.InnerEditText.ChooseFromListUID = string.Empty;
                    etNumber.InnerEditText.ChooseFromListAlias = string.Empty;
                }
            }
            // Update makes the cleared values and the changed field state appear on screen.
            eventForm.Update();
        }

        /// <summary>
        /// Runs the search from the current filter values. The key in BOY_22 is the document
        /// filter, while the shown number in BOY_21 is not passed, and the action value is cast to
        /// ReportActionType. All earlier rows are replaced by the sorted results.
        /// </summary>
        private static void ShowErrors(B1Form eventForm)
        {
            var searchOptions = new LogSearchOptions(eventForm.UserDatasources["BOY_20"].ValueAsString,
                eventForm.UserDatasources["BOY_24"].ValueAsInteger,
                eventForm.UserDatasources["BOY_22"].ValueAsString,
                eventForm.UserDatasources["BOY_23"].ValueAsString,
                (ReportActionType)eventForm.UserDatasources["BOY_19"].ValueAsInteger,
                eventForm.UserDatasources["BOY_25"].ValueAsDateTime,
                eventForm.UserDatasources["BOY_26"].ValueAsDateTime);
            using (eventForm.Freeze())
            {
                var errorList = ErrorLogControllerHelper.GetErrors(searchOptions);
                var resultDataTable = eventForm.DataTables["BOY_27"];
                // The action type names are loaded once per search and passed to SetAction for
                // each row, rather than fetched again for every row.
                var reportActionTypesAsValidValues = ReportActionController.GetReportActionTypesAsValidValues();
                resultDataTable.Rows.Clear();
                // Adds all rows up front, one per entry, then fills them by index. An empty result
                // leaves the table with no rows.
                resultDataTable.Rows.Add(errorList.Count);
                var index = 0;
                // Sorts by date, then by time. For example, entries on one day at 10:05 and 09:30
                // end up with 09:30 in row 0.
                foreach (var errorLogEntry in errorList.OrderBy(x => x.Date).ThenBy(x => x.Time.GetAsDateTime()))
                {
                    SetAction(reportActionTypesAsValidValues, errorLogEntry, resultDataTable, index);
                    resultDataTable.SetValue("BOY_27d", index, errorLogEntry.Entry);
                    resultDataTable.SetValue("BOY_27g", index, errorLogEntry.Date);
                    resultDataTable.SetValue("BOY_27c", index, errorLogEntry.Id);
                    resultDataTable.SetValue("BOY_27h", index, errorLogEntry.Time.ToString());
                    resultDataTable.SetValue("BOY_27b", index, errorLogEntry.ObjectId);
                    resultDataTable.SetValue("BOY_27f", index, errorLogEntry.UserSign);
                    resultDataTable.SetValue("BOY_27e", index, errorLogEntry.Remarks);
                    resultDataTable.SetValue("BOY_27i", index, errorLogEntry.BusinessPartner);
                    resultDataTable.SetValue("BOY_27l", index, errorLogEntry.ActionCode);
                    SetConfiguration(errorLogEntry, resultDataTable, index);
                    
                    index++;
                }
                eventForm.Grids["BOY_29"].AutoResizeColumns();
            }
        }

        /// <summary>
        /// Shows "entry - description" when both parts are present, for example "12 - Invoice", and
        /// the description alone otherwise, which can be empty. The hidden column always gets the
        /// raw entry for GoToConfiguration.
        /// </summary>
        private static void SetConfiguration(ErrorLogEntry errorLogEntry, B1DataTable dt, int index)
        {
            if (!string.IsNullOrEmpty(errorLogEntry.ConfigurationDocEntry) && !string.IsNullOrEmpty(errorLogEntry.ConfigurationDescription))
            {
                dt.SetValue("BOY_27j", index, errorLogEntry.ConfigurationDocEntry + " - " + errorLogEntry.ConfigurationDescription);
            }
            else
            {
                dt.SetValue("BOY_27j", index, errorLogEntry.ConfigurationDescription);
            }
            dt.SetValue("BOY_27k", index, errorLogEntry.ConfigurationDocEntry);
        }

        /// <summary>
        /// Builds the action text for a row. The entry's action type is turned into its integer
        /// string and looked up in the translated names, and a missing key leaves the name null.
        /// With an action code the text is "name : code". Without a code, type None gives a fixed
        /// text and any other type gives the name alone.
        /// </summary>
        private static void SetAction(Dictionary<string, string> reportActionTypesAsValidValues, ErrorLogEntry errorLogEntry, B1DataTable dt, int index)
        {
            string reportActionTypeValidValue;
            reportActionTypesAsValidValues.TryGetValue(Convert.ToInt32(errorLogEntry.ReportActionType).ToString(), out reportActionTypeValidValue);
            if (!string.IsNullOrEmpty(errorLogEntry.ActionCode))
            {
                dt.SetValue("BOY_27a", index, reportActionTypeValidValue + " : " + errorLogEntry.ActionCode);
            }
            else
            {
                if (errorLogEntry.ReportActionType == ReportActionType.None)
                {
                    dt.SetValue("BOY_27a", index, "Action not defined");
                }
                else
                {
                    dt.SetValue("BOY_27a", index, reportActionTypeValidValue);
                }
            }
        }

        /// <summary>
        /// Lets the base handler run, then points help to the error log topic.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "B1PrintErrorLog";
        }

        /// <summary>
        /// Named constants for the form's item UIDs. The methods above use the literal strings, so
        /// a UID change has to be made in both places.
        /// </summary>
        private struct Button
        {
            public const string Show = "BOY_28";
        }

        /// <summary>
        /// List UIDs per object type. They match the collection built in DesignForm and the UIDs
        /// EventItem checks.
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

        private struct Combobox
        {
            public const string Action = "BOY_12";
            public const string Type = "BOY_13";
            public const string User = "BOY_14";
        }

        /// <summary>
        /// UIDs of the result table and its columns. The PrimaryKey, ConfigurationDocEntry and
        /// ActionCode columns are the hidden ones that navigation reads.
        /// </summary>
        private struct DataTable
        {
            public struct Result
            {
                public const string Uid = "BOY_27";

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

        private struct EditText
        {
            public const string Number = "BOY_8";
            public const string BusinessPartner = "BOY_9";
            public const string FromDate = "BOY_10";
            public const string ToDate = "BOY_11";
        }

        private struct Grid
        {
            public const string Result = "BOY_29";
        }

        private struct LinkedButton
        {
            public const string Number = "BOY_15";
            public const string BusinessPartner = "BOY_16";
        }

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
        /// PrimaryKey is the key the search and GoToDocument use, while Number is only what the
        /// number field displays.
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
    }
}
