/*
 * Runs the add-on's document search window. It builds the form, or reuses a saved XML layout, and
 * fills its defaults from the folder and default configuration. It then turns the filter inputs
 * into SearchOptions, runs SearchController and shows the results grouped by object type in a
 * grid. Item, menu and right-click events reach EventItem, EventMenu and EventRightClick, which
 * branch on fixed item and menu IDs. Keyword filters, SAP object-type filters and results are kept
 * in hidden form data tables. The Search handler reads those tables back, and
 * UpdateSelectedKeywords and UpdateSelectedObjectTypes rewrite them. The search-type combo stores
 * a RootType value that also serves as the pane level, so the business-partner controls and the
 * item controls swap with it. A static field carries a file path from a right-click to the delete
 * menu action.
 */
using B1DocumentManager.Control.Caches;
using System;
using System.Collections.Generic;
using System.Linq;
using B1DocumentManager.Control;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using Elderix.Utilities;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1DocumentManager.View
{
    /// <summary>
    /// Overrides EventItem, EventMenu, EventRightClick and ShowHelp from ModuleFormAdapter, and
    /// each of those overrides calls the base version before doing its own work.
    /// </summary>
    public class SearchForm : ModuleFormAdapter
    {
        /// <summary>
        /// EventItem compares pVal.FormTypeEx with this value and EventRightClick compares
        /// eventForm.TypeEx with it, so their branches only act on this form. DesignForm passes the
        /// same value to GetFromXml and to the B1Form constructor.
        /// </summary>
        public const string FormType = "BOY_95_SEARCH";

        /// <summary>
        /// These ID groups must stay in step in two places: DesignForm creates the items under
        /// these IDs, and the event handlers match incoming events by the same strings. Changing an
        /// ID on one side only makes the matching handler stop firing without any error.
        /// </summary>
        private struct Button
        {
            public const string Search = "BOY_31";
            public const string NewDocument = "BOY_32";
            public const string BusinessPartnerFilter = "BOY_33";
            public const string ItemFilter = "BOY_34";
            public const string SearchInSapFilter = "BOY_49";
        }

        /// <summary>
        /// Each checkbox is bound in DesignForm to a UserDatasource entry of the same meaning. The
        /// search code reads the datasource values, never the checkbox items themselves.
        /// </summary>
        private struct Checkbox
        {
            public const string SearchInFiles = "BOY_29";
            public const string SearchInSap = "BOY_48";
			public const string CurrentUseDataOnly = "BOY_69";
			public const string IncludeClosedAndFrozenData = "BOY_70";
        }

        /// <summary>
        /// There are two lists per object: one opened from the code field and one from the name or
        /// description field. Both lists of a pair lead to the same setter in EventItem, which
        /// fills the code and the name together.
        /// </summary>
        private struct ChooseFromList
        {
            public const string BusinessPartner = "BOY_27";
            public const string Item = "BOY_28";
            public const string BusinessPartnerName = "BOY_43";
            public const string ItemDescription = "BOY_44";
        }

        /// <summary>
        /// SearchType picks the pane. Each category combo is added to one pane only, so just the
        /// one for the current search type is visible.
        /// </summary>
        private struct Combobox
        {
            public const string SearchType = "BOY_59";
            public const string CategoryBusinessPartner = "BOY_65";
            public const string CategoryItem = "BOY_66";
        }

        /// <summary>
        /// Hidden form data tables used as storage. Only SearchResult is bound to a grid. The
        /// others hold filter state between the filter forms and the Search handler.
        /// </summary>
        private struct DataTable
        {
            /// <summary>
            /// Each row holds a keyword name, its value and an integer Index column.
            /// GetKeywordValuesWithIndex uses the Index column as the dictionary key.
            /// </summary>
            public struct KeywordFilterBusinessPartner
            {
                public const string Uid = "BOY_21";

                public struct Columns
                {
                    public const string Keyword = "BOY_23";
                    public const string Value = "BOY_24";
                    public const string Index = "BOY_52";
                }
            }

            public struct KeywordFilterItem
            {
                public const string Uid = "BOY_53";

                public struct Columns
                {
                    public const string Keyword = "BOY_55";
                    public const string Value = "BOY_56";
                    public const string Index = "BOY_57";
                }
            }

            /// <summary>
            /// A single column listing the object types to search in SAP. GetSearchInSapObjectTypes
            /// reads it with duplicates removed.
            /// </summary>
            public struct SapBusinessOneDocumentFilter
            {
                public const string Uid = "BOY_50";

                public struct Columns
                {
                    public const string Type = "BOY_51";
                }
            }

            /// <summary>
            /// DesignForm adds Group as the first column, and FormatResultGrid sets CollapseLevel 1
            /// so the grid collapses on that leading column. ObjectType, FilePath and ObjectKey are
            /// hidden but are read for navigation and deletion.
            /// </summary>
            public struct SearchResult
            {
                public const string Uid = "BOY_16";

                public struct Columns
                {
                    public const string Group = "BOY_54";
                    public const string ObjectType = "BOY_17";
                    public const string Details = "BOY_18";
                    public const string FilePath = "BOY_45";
                    public const string ObjectKey = "BOY_46";
                    public const string Id = "BOY_61";
                    public const string Date = "BOY_62";
                }
            }
        }

        /// <summary>
        /// Edit text IDs. DesignForm binds each of them to the UserDatasource entry of the same
        /// meaning.
        /// </summary>
        public struct EditText
        {
            public const string Search = "BOY_9";
            public const string BusinessPartner = "BOY_10";
            public const string BusinessPartnerName = "BOY_11";
            public const string Item = "BOY_12";
            public const string ItemDescription = "BOY_13";
            public const string DateFrom = "BOY_14";
            public const string DateTo = "BOY_15";
        }

        private struct Grid
        {
            public const string SearchResult = "BOY_30";
        }

        private struct LinkedButton
        {
            public const string BusinessPartner = "BOY_25";
            public const string Item = "BOY_26";
        }

        private struct StaticText
        {
            public const string Search = "BOY_1";
            public const string DateFrom = "BOY_6";
            public const string DateTo = "BOY_7";
            public const string SearchOptions = "BOY_8";
            public const string SearchType = "BOY_60";
        }

        /// <summary>
        /// Form-level values bound to the input items. The three Y/N flags are one-character
        /// strings compared against Constant.Yes. SearchType is a long number that holds a RootType
        /// value.
        /// </summary>
        private struct UserDatasource
        {
            public const string Search = "BOY_35";
            public const string BusinessPartner = "BOY_36";
            public const string BusinessPartnerName = "BOY_37";
            public const string Item = "BOY_38";
            public const string ItemDescription = "BOY_39";
            public const string DateFrom = "BOY_40";
            public const string DateTo = "BOY_41";
            public const string SearchInFiles = "BOY_42";
            public const string SearchInSap = "BOY_47";
            public const string SearchType = "BOY_58";
            public const string CategoryFolderBusinessPartner = "BOY_63";
            public const string CategoryFolderItem = "BOY_64";
			public const string CurrentUseDataOnly = "BOY_67";
			public const string IncludeClosedAndFrozenData = "BOY_68";
        }

        /// <summary>
        /// Path of the file picked for deletion by the last qualifying right-click on a result row.
        /// The field is static, so every open search form shares it. EventRightClick sets it, the
        /// BOY_95_REM_FILE menu branch requires it to be non-empty, and RemoveFile takes it and
        /// clears it before asking the user.
        /// </summary>
        private static string _rightClickFileForDeletion = string.Empty;
        /// <summary>
        /// Pane numbers are the integer values of RootType. That lets the SearchType datasource
        /// value be assigned directly to eventForm.PaneLevel and cast back to RootType in
        /// GetSearchOptions. If RootType values change, both uses change with them.
        /// </summary>
        private struct PaneLevels
        {
            public static readonly int BusinessPartner = Convert.ToInt32(RootType.BusinessPartner);
            public static readonly int Items = Convert.ToInt32(RootType.Items);
        }

        /// <summary>
        /// Only records the form type here. The window itself is created later by the static
        /// OpenForm through DesignForm.
        /// </summary>
        public SearchForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Of the else-if chain below, only the first matching test runs for a given event. Each
        /// test names a specific item or column, so the order matters only if two tests ever match
        /// the same event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.SearchResult);

            // These two calls run for every event passed in, before the FormTypeEx check, and both
            // are given FormType. The dynamic favourite keyword items that AddFavoriteKeywords
            // creates through the same controller get their events handled here.
            DynamicKeywordItemController.HandleEvents(FormType, pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                // DesignForm also makes this button the form's default button, so Enter starts a
                // search too.
                if (pVal.IsItemPressed(Button.Search))
                {
                    Search(eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.BusinessPartner, ChooseFromList.BusinessPartner))
                {
                    // Choosing a business partner from the code field or from the name field has
                    // the same effect: both datasource values are filled from the first selected
                    // row.
                    SetBusinessPartnerChooseFromList(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.BusinessPartnerName, ChooseFromList.BusinessPartnerName))
                {
                    SetBusinessPartnerChooseFromList(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.Item, ChooseFromList.Item))
                {
                    // Like the business partner case: the item code list and the description list
                    // both fill item code and description.
                    SetItemChooseFromList(pVal, eventForm);
                }
                else if (pVal.IsChooseFromList(EditText.ItemDescription, ChooseFromList.ItemDescription))
                {
                    SetItemChooseFromList(pVal, eventForm);
                }
                else if (pVal.IsColumnLinkedButtonPressed(Grid.SearchResult, DataTable.SearchResult.Columns.Id))
                {
                    // A click on the link arrow in the Id column opens the file or the SAP object
                    // behind that row, instead of using the grid's own link handling.
                    NavigateToSearchResult(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Button.NewDocument))
                {
                    // The attach form receives the root type and key that FormDataController reads
                    // from the current contents of this form.
                    AttachDocumentForm.OpenForm(FormDataController.GetRootTypeAndKeyFromString(eventForm));
                }
                else if (pVal.IsItemPressed(Button.SearchInSapFilter))
                {
                    // The filter form receives this form's UniqueID and the distinct object types
                    // now in the hidden filter table as its starting selection.
                    SearchInSapFilterForm.OpenForm(eventForm.UniqueID, GetSearchInSapObjectTypes(eventForm));
                }
                else if (pVal.IsItemPressed(Button.BusinessPartnerFilter))
                {
                    // The current business partner keyword rows, keyed by their Index column,
                    // become the preselection for the keyword filter form. UpdateSelectedKeywords
                    // writes a dictionary of the same shape back into the table.
                    var selectedKeywords = GetKeywordValuesWithIndex(eventForm, RootType.BusinessPartner);

                    KeywordFilterForm.OpenForm(RootType.BusinessPartner, eventForm.UniqueID, selectedKeywords);
                }
                else if (pVal.IsItemPressed(Button.ItemFilter))
                {
                    var selectedKeywords = GetKeywordValuesWithIndex(eventForm, RootType.Items);

                    KeywordFilterForm.OpenForm(RootType.Items, eventForm.UniqueID, selectedKeywords);
                }
                else if (pVal.IsValidate(EditText.BusinessPartner))
                {
                    // Emptying the code also empties the name, so no name is left standing beside
                    // a blank code. Typing a new code does not refresh the name here; only the
                    // choose-from-list path sets both.
                    if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.BusinessPartner].ValueAsString))
                    {
                        eventForm.EditTexts[EditText.BusinessPartnerName].SetDatasourceValue(string.Empty);
                    }
                }
                else if (pVal.IsValidate(EditText.Item))
                {
                    // Same rule for items: an empty item code clears the description datasource
                    // value.
                    if (string.IsNullOrEmpty(eventForm.EditTexts[EditText.Item].ValueAsString))
                    {
                        eventForm.EditTexts[EditText.ItemDescription].SetDatasourceValue(string.Empty);
                    }
                }
                else if (pVal.IsComboSelect(Combobox.SearchType))
                {
                    // The combo's datasource holds a RootType value, which PaneLevels makes equal
                    // to the pane number. For example, picking the item entry shows the pane with
                    // item code, description, item category and the item filter button.
                    eventForm.PaneLevel = eventForm.UserDatasources[UserDatasource.SearchType].ValueAsInteger;
                }
            }
        }

        /// <summary>
        /// Opens whatever a result row points at. A file row is launched through ExternalLauncher
        /// with its stored path. Any other row is opened as an SAP form using the hidden ObjectType
        /// and ObjectKey columns.
        /// </summary>
        private static void NavigateToSearchResult(B1ItemEvent pVal, B1Form eventForm)
        {
            // Turns off SAP's own handling of this link click. FormatResultGrid gives the Id
            // column a LinkedObjectType, and the opening is done below instead.
            pVal.BubbleEvent = false;

            // The grid is grouped on the Group column, so grid row numbers include group header
            // rows. The clicked row is therefore mapped to its data table row before the hidden
            // columns are read.
            int dataTableRowIndex = eventForm.Grids[pVal.ItemUID].GetDataTableRowIndex(pVal.Row);
            B1DataTable dataTable = eventForm.DataTables[DataTable.SearchResult.Uid];

            string objectType = dataTable.GetValueAsString(DataTable.SearchResult.Columns.ObjectType, dataTableRowIndex);

            // "FILE" is the object-type value this form treats as a file result, and
            // GetNameFromObjecType and EventRightClick test the same literal. A file row's path is
            // launched; every other row's type and key go to OpenForm.
            if (objectType == "FILE")
            {
                string filePath = dataTable.GetValueAsString(DataTable.SearchResult.Columns.FilePath, dataTableRowIndex);
                ExternalLauncher.Run(filePath);
            }
            else
            {
                string objectKey = dataTable.GetValueAsString(DataTable.SearchResult.Columns.ObjectKey, dataTableRowIndex);
                Connection.SboApplication.OpenForm(objectType, objectKey);
            }
        }

        /// <summary>
        /// Builds the options from the form, checks them, runs the search and shows the results. If
        /// the check fails, the grid keeps the previous results unchanged.
        /// </summary>
        private static void Search(B1Form eventForm)
        {
            // This can throw ArgumentOutOfRangeException when the SearchType datasource holds
            // neither business partner nor items.
            SearchOptions searchOptions = GetSearchOptions(eventForm);

            string errorMessage;

            // On failure, only a status-bar error appears. It combines the translated prefix with
            // the validator's message in the form "prefix: message".
            if (SearchOptionValidator.Validate(searchOptions, out errorMessage))
            {
                var searchController = new SearchController(searchOptions);
                // The handler is attached before Search runs, so notifications raised during the
                // search reach Module.HandleNotification.
                searchController.Notify += Module.HandleNotification;
                List<SearchResult> result = searchController.Search();

                DisplaySearchResult(eventForm, result);
            }
            else
            {
                Notification.StatusbarError(string.Format("{0}: {1}", Translation.SearchCouldNotBeExecuted, errorMessage));
            }
        }

        /// <summary>
        /// Refills the result data table from the list in two passes. The first pass counts results
        /// per object type. The second writes one row per result, with a group label carrying that
        /// type's total, and then reapplies the grid formatting.
        /// </summary>
        private static void DisplaySearchResult(B1Form eventForm, List<SearchResult> searchResultCollection)
        {
            // Freeze wraps the whole rebuild, including FormatResultGrid, so the form is released
            // only when the using block disposes.
            using (eventForm.Freeze())
            {
                // For example, 3 file results and 2 results of another type give each file row a
                // Group value of the translated files name followed by " (3)", and each of the
                // other rows their type name followed by " (2)".
                var numberOfResultsPerType = new Dictionary<string, int>();

                foreach (SearchResult searchResult in searchResultCollection)
                {
                    if (!numberOfResultsPerType.ContainsKey(searchResult.ObjectType))
                    {
                        numberOfResultsPerType.Add(searchResult.ObjectType, 1);
                    }
                    else
                    {
                        numberOfResultsPerType[searchResult.ObjectType]++;
                    }
                }

                B1DataTable dataTable = eventForm.DataTables[DataTable.SearchResult.Uid];
                // Old rows are removed first. An empty result therefore still clears the previous
                // results, and then shows the no-data warning instead of adding rows.
                dataTable.Rows.Clear();

                if (searchResultCollection.Count == 0)
                {
                    Notification.StatusbarWarning(SboTranslation.NoData);
                }
                else
                {
                    // All rows are added in one call, then filled by index, so the row index and
                    // the list index match.
                    dataTable.Rows.Add(searchResultCollection.Count);

                    for (int rowIndex = 0; rowIndex < searchResultCollection.Count; rowIndex++)
                    {
                        // A progress message appears every 25 rows, for example at rowIndex 0, 25
                        // and 50 for 60 results. StatusbarClear after the loop removes the last
                        // one.
                        if (rowIndex % 25 == 0)
                        {
                            Notification.StatusbarWarning(string.Format(Translation.DisplayingSearchResult, rowIndex, searchResultCollection.Count));
                        }

                        SearchResult searchResult = searchResultCollection[rowIndex];

                        // 254 is the width DesignForm gives the Details column.
                        dataTable.SetValue(DataTable.SearchResult.Columns.Details, rowIndex, searchResult.Details.ShortenString(254));
                        dataTable.SetValue(DataTable.SearchResult.Columns.Date, rowIndex, searchResult.Date);
                        dataTable.SetValue(DataTable.SearchResult.Columns.Id, rowIndex, searchResult.Id);
                        // For an object type GetNameFromObjecType does not list, the name part is
                        // empty and the label becomes just " (n)".
                        dataTable.SetValue(DataTable.SearchResult.Columns.Group, rowIndex, GetNameFromObjecType(searchResult.ObjectType) + " (" + numberOfResultsPerType[searchResult.ObjectType] + ")");
                        dataTable.SetValue(DataTable.SearchResult.Columns.ObjectType, rowIndex, searchResult.ObjectType);
                        dataTable.SetValue(DataTable.SearchResult.Columns.FilePath, rowIndex, searchResult.FilePath);
                        dataTable.SetValue(DataTable.SearchResult.Columns.ObjectKey, rowIndex, searchResult.ObjectKey);
                    }
                }

                Notification.StatusbarClear();

                // Reapplies captions, hidden columns, editability and grouping after each refill
                // of the data table.
                FormatResultGrid(eventForm);
            }
        }

        /// <summary>
        /// Maps an object-type string to the translated name shown in the Group column. The cases
        /// are the "FILE" literal and BoObjectType constants. Any other value returns an empty
        /// string.
        /// </summary>
        private static string GetNameFromObjecType(string objectType)
        {
            string objectTypeName = string.Empty;

            switch (objectType)
            {
                case "FILE":
                    objectTypeName = SboTranslation.Files;
                    break;

                case BoObjectType.Quotation:
                    objectTypeName = SboTranslation.Quotation;
                    break;

                case BoObjectType.SalesOrder:
                    objectTypeName = SboTranslation.SalesOrder;
                    break;

                case BoObjectType.Delivery:
                    objectTypeName = SboTranslation.Delivery;
                    break;

                case BoObjectType.Return:
                    objectTypeName = SboTranslation.Return;
                    break;

                case BoObjectType.ArDownPayment:
                    objectTypeName = SboTranslation.ArDownPayment;
                    break;

                case BoObjectType.ArInvoice:
                    objectTypeName = SboTranslation.ArInvoice;
                    break;

                case BoObjectType.ArCreditMemo:
                    objectTypeName = SboTranslation.ArCreditMemo;
                    break;

                case BoObjectType.ApCreditMemo:
                    objectTypeName = SboTranslation.ApCreditMemo;
                    break;

                case BoObjectType.ApDownPayment:
                    objectTypeName = SboTranslation.ApDownPayment;
                    break;

                case BoObjectType.GoodsReceiptPo:
                    objectTypeName = SboTranslation.GoodsReceiptPo;
                    break;

                case BoObjectType.ApInvoice:
                    objectTypeName = SboTranslation.ApInvoice;
                    break;

                case BoObjectType.PurchaseQuotation:
                    objectTypeName = SboTranslation.PurchaseQuotation;
                    break;

                case BoObjectType.PurchaseOrder:
                    objectTypeName = SboTranslation.PurchaseOrder;
                    break;

                case BoObjectType.GoodsReturns:
                    objectTypeName = SboTranslation.GoodsReturns;
                    break;

                case BoObjectType.Activity:
                    objectTypeName = SboTranslation.Activity;
                    break;

                case BoObjectType.BusinessPartner:
                    objectTypeName = SboTranslation.BusinessPartner;
                    break;

                case BoObjectType.Item:
                    objectTypeName = SboTranslation.Item;
                    break;

                case BoObjectType.SalesOpportunity:
                    objectTypeName = SboTranslation.SalesOpportunity;
                    break;

                case BoObjectType.ServiceCall:
                    objectTypeName = SboTranslation.ServiceCall;
                    break;

                case BoObjectType.PaymentIn:
                    objectTypeName = SboTranslation.IncomingPayment;
                    break;

                case BoObjectType.PaymentOut:
                    objectTypeName = SboTranslation.OutgoingPayment;
                    break;

                case BoObjectType.ProductionOrder:
                    objectTypeName = SboTranslation.ProductionOrder;
                    break;

                case BoObjectType.Employee:
                    objectTypeName = SboTranslation.Employee;
                    break;
            }

            return objectTypeName;
        }

        /// <summary>
        /// Runs once in OpenForm while the grid is still empty, and again at the end of every
        /// DisplaySearchResult.
        /// </summary>
        private static void FormatResultGrid(B1Form eventForm)
        {
            B1Grid resultGrid = eventForm.Grids[Grid.SearchResult];
            // Disables the grid as a whole and also marks each visible column as not editable.
            resultGrid.Enabled = false;

            // FilePath, ObjectKey and ObjectType stay in the data table but are hidden, because
            // NavigateToSearchResult and EventRightClick read them from the row.
            resultGrid.EditTextColumns[DataTable.SearchResult.Columns.FilePath].Visible = false;

            // Group is the column the results are collapsed on. Its title becomes the translated
            // "Type".
            B1GridColumnEditText groupColumn = resultGrid.EditTextColumns[DataTable.SearchResult.Columns.Group];
            groupColumn.TitleObject.Caption = SboTranslation.Type;
            groupColumn.Editable = false;

            B1GridColumnEditText idColumn = resultGrid.EditTextColumns[DataTable.SearchResult.Columns.Id];
            idColumn.TitleObject.Caption = Translation.Id;
            idColumn.LinkedObjectType = "143";
            idColumn.Editable = false;

            B1GridColumnEditText detailsColumn = resultGrid.EditTextColumns[DataTable.SearchResult.Columns.Details];
            detailsColumn.TitleObject.Caption = SboTranslation.Details;
            detailsColumn.Editable = false;

            B1GridColumnEditText dateColumn = resultGrid.EditTextColumns[DataTable.SearchResult.Columns.Date];
            dateColumn.TitleObject.Caption = SboTranslation.Date;
            dateColumn.Editable = false;

            resultGrid.EditTextColumns[DataTable.SearchResult.Columns.ObjectKey].Visible = false;
            resultGrid.ComboBoxColumns[DataTable.SearchResult.Columns.ObjectType].Visible = false;

            // Level 1 groups rows by the leading Group column. The BOY_95_06 and BOY_95_07 menu
            // entries then collapse or expand every group at once.
            resultGrid.CollapseLevel = 1;
            resultGrid.AutoResizeColumns();
        }

        /// <summary>
        /// Collects every filter into one SearchOptions. Only the selected root type's code,
        /// keywords and category are filled. The other side keeps an empty code string, an empty
        /// KeywordCollection and a null category.
        /// </summary>
        private static SearchOptions GetSearchOptions(B1Form eventForm)
        {
            var businessPartnerKeywords = new KeywordCollection();
            var itemKeywords = new KeywordCollection();

            string itemCategory = null;
            string businessPartnerCategory = null;

            // This value was set by OpenForm or by the search-type combo. Any value other than the
            // two root types ends in the default branch, which throws.
            RootType searchType = (RootType)eventForm.UserDatasources[UserDatasource.SearchType].ValueAsInteger;

            string itemCode = string.Empty;
            string businessPartnerCode = string.Empty;

            switch (searchType)
            {
                case RootType.BusinessPartner:
                    // Values typed into the favourite keyword fields are added first, then the
                    // rows chosen through the "More" keyword filter table.
                    businessPartnerKeywords.AddRange(GetKeywordValuesFromFavorites(eventForm, RootType.BusinessPartner));
                    businessPartnerKeywords.AddRange(GetKeywordValues(eventForm, RootType.BusinessPartner));
                    businessPartnerCode = eventForm.UserDatasources[UserDatasource.BusinessPartner].ValueAsString;

                    // The combo's category code is resolved through CategoryController, and the
                    // category's FolderName is what is passed on. When no category comes back, the
                    // category stays null.
                    Category category = CategoryController.GetCategoryByCode(eventForm.UserDatasources[UserDatasource.CategoryFolderBusinessPartner].ValueAsString);

                    if (category != null)
                    {
                        businessPartnerCategory = category.FolderName;
                    }

                    break;

                case RootType.Items:
                    itemKeywords.AddRange(GetKeywordValuesFromFavorites(eventForm, RootType.Items));
                    itemKeywords.AddRange(GetKeywordValues(eventForm, RootType.Items));
                    // The item code comes from the datasource, so it reflects what the
                    // choose-from-list or the user put in the field.
                    itemCode = eventForm.UserDatasources[UserDatasource.Item].ValueAsString;

                    Category itemFolder = CategoryController.GetCategoryByCode(eventForm.UserDatasources[UserDatasource.CategoryFolderItem].ValueAsString);

                    if (itemFolder != null)
                    {
                        itemCategory = itemFolder.FolderName;
                    }
                    
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // These filters apply whatever root type is selected.
            string quickSearch = eventForm.UserDatasources[UserDatasource.Search].ValueAsString;
            DateTime dateFrom = eventForm.UserDatasources[UserDatasource.DateFrom].ValueAsDateTime;
            DateTime dateTo = eventForm.UserDatasources[UserDatasource.DateTo].ValueAsDateTime;
            // A flag counts as set only when its string equals Constant.Yes. Any other value,
            // blank included, means false.
            bool searchInFiles = eventForm.UserDatasources[UserDatasource.SearchInFiles].ValueAsString == Constant.Yes;
            bool searchInSap = eventForm.UserDatasources[UserDatasource.SearchInSap].ValueAsString == Constant.Yes;
            // The object types are read from the hidden filter table, not from the checkbox. The
            // searchInSap flag is passed on separately beside them.
            List<string> searchInSapObjectTypes = GetSearchInSapObjectTypes(eventForm);
	        bool currentUserDataOnly = eventForm.UserDatasources[UserDatasource.CurrentUseDataOnly].ValueAsBoolean;
			bool includeClosedAndFrozenData = eventForm.UserDatasources[UserDatasource.IncludeClosedAndFrozenData].ValueAsBoolean;
            
            return new SearchOptions(searchType, quickSearch, dateFrom, dateTo, businessPartnerCode, businessPartnerKeywords, itemCode, itemKeywords, searchInFiles, searchInSapObjectTypes, searchInSap, itemCategory, businessPartnerCategory, currentUserDataOnly, includeClosedAndFrozenData);
        }

        /// <summary>
        /// Returns the object types in the filter table with duplicates removed, in first-seen
        /// order. For example, rows A, B, A give [A, B].
        /// </summary>
        private static List<string> GetSearchInSapObjectTypes(B1Form eventForm)
        {
            var result = new List<string>();

            B1DataTable filterDataTable = eventForm.DataTables[DataTable.SapBusinessOneDocumentFilter.Uid];

            for (int rowIndex = 0; rowIndex < filterDataTable.Rows.Count; rowIndex++)
            {
                string objectType = filterDataTable.GetValueAsString(DataTable.SapBusinessOneDocumentFilter.Columns.Type, rowIndex);

                if (!result.Contains(objectType))
                {
                    result.Add(objectType);
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces every row of the object-type filter table with the given list, in list order.
        /// An empty list leaves the table with no rows.
        /// </summary>
        private static void SetSearchInSapObjectTypes(B1Form eventForm, List<string> objectTypes)
        {
            B1DataTable keywordTable = eventForm.DataTables[DataTable.SapBusinessOneDocumentFilter.Uid];
            keywordTable.Rows.Clear();
            keywordTable.Rows.Add(objectTypes.Count);

            for (int index = 0; index < objectTypes.Count; index++)
            {
                keywordTable.SetValue(DataTable.SapBusinessOneDocumentFilter.Columns.Type, index, objectTypes[index]);
            }
        }

        /// <summary>
        /// Flattens the indexed keyword rows into a KeywordCollection of keyword and value pairs,
        /// dropping the Index. Pairs are added in the dictionary's enumeration order.
        /// </summary>
        private static KeywordCollection GetKeywordValues(B1Form eventForm, RootType rootType)
        {
            var result = new KeywordCollection();

            var keywordValues = GetKeywordValuesWithIndex(eventForm, rootType);

            foreach (var keywordValue in keywordValues)
            {
                result.Add(keywordValue.Value.Key, keywordValue.Value.Value);
            }

            return result;
        }

        /// <summary>
        /// Reads the root type's keyword filter table into a dictionary keyed by its Index column,
        /// with keyword and value as the entry. Index values must be distinct within a table,
        /// because Dictionary.Add throws ArgumentException on a repeated key. A root type other
        /// than the two handled throws ArgumentOutOfRangeException.
        /// </summary>
        private static Dictionary<int, KeyValuePair<string, string>> GetKeywordValuesWithIndex(B1Form eventForm, RootType rootType)
        {
            var result = new Dictionary<int, KeyValuePair<string, string>>();

            string tableUid;
            string keywordColumnUid;
            string valueColumnUid;
            string indexColumnUid;

            switch (rootType)
            {
                case RootType.BusinessPartner:
                    tableUid = DataTable.KeywordFilterBusinessPartner.Uid;
                    keywordColumnUid = DataTable.KeywordFilterBusinessPartner.Columns.Keyword;
                    valueColumnUid = DataTable.KeywordFilterBusinessPartner.Columns.Value;
                    indexColumnUid = DataTable.KeywordFilterBusinessPartner.Columns.Index;
                    break;

                case RootType.Items:
                    tableUid = DataTable.KeywordFilterItem.Uid;
                    keywordColumnUid = DataTable.KeywordFilterItem.Columns.Keyword;
                    valueColumnUid = DataTable.KeywordFilterItem.Columns.Value;
                    indexColumnUid = DataTable.KeywordFilterItem.Columns.Index;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("rootType");
            }

            // Uses the same table and column IDs as UpdateSelectedKeywords, so what that method
            // writes is read back here unchanged.
            B1DataTable keywordTable = eventForm.DataTables[tableUid];

            for (int index = 0; index < keywordTable.Rows.Count; index++)
            {
                int keywordConfigurationIndex = keywordTable.GetValueAsInteger(indexColumnUid, index);
                string keyword = keywordTable.GetValueAsString(keywordColumnUid, index);
                string value = keywordTable.GetValueAsString(valueColumnUid, index);
                result.Add(keywordConfigurationIndex, new KeyValuePair<string, string>(keyword, value));
            }

            return result;
        }

        /// <summary>
        /// Reads the values typed into the favourite keyword fields. The loop uses the same
        /// favourites count as AddFavoriteKeywords, and the same zero-based index it passed to
        /// DynamicKeywordItemController.Create. Both methods call GetFavoriteKeywords for the root
        /// type, and they have to get the favourites in the same order. Fields left blank are
        /// skipped, so they add no filter.
        /// </summary>
        private static KeywordCollection GetKeywordValuesFromFavorites(B1Form eventForm, RootType rootType)
        {
            var result = new KeywordCollection();

            List<KeywordConfiguration> favoriteKeywords = KeywordController.GetFavoriteKeywords(rootType);

            for (int index = 0; index < favoriteKeywords.Count; index++)
            {
                KeyValuePair<string, string> keywordValue = DynamicKeywordItemController.GetDynamicKeywordValue(eventForm, rootType, index);

                if (!string.IsNullOrEmpty(keywordValue.Value))
                {
                    result.Add(keywordValue.Key, keywordValue.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Takes only the first selected row (index 0) and fills both the item code and the item
        /// name datasources, whichever field opened the list.
        /// </summary>
        private static void SetItemChooseFromList(B1ItemEvent pVal, B1Form eventForm)
        {
            eventForm.UserDatasources[UserDatasource.Item].ValueAsString = pVal.SelectedObjects.GetValueAsString(OitmProperty.ItemCode, 0);
            eventForm.UserDatasources[UserDatasource.ItemDescription].ValueAsString = pVal.SelectedObjects.GetValueAsString(OitmProperty.ItemName, 0);
        }

        /// <summary>
        /// Takes only the first selected row and fills both the card code and the card name,
        /// whichever of the two fields opened the list.
        /// </summary>
        private static void SetBusinessPartnerChooseFromList(B1ItemEvent pVal, B1Form eventForm)
        {
            eventForm.UserDatasources[UserDatasource.BusinessPartner].ValueAsString = pVal.SelectedObjects.GetValueAsString(OcrdProperty.CardCode, 0);
            eventForm.UserDatasources[UserDatasource.BusinessPartnerName].ValueAsString = pVal.SelectedObjects.GetValueAsString(OcrdProperty.CardName, 0);
        }

        /// <summary>
        /// Handles this form's menu IDs. The BeforeAction test decides which phase each entry acts
        /// in: opening a new form acts before the action, the others after it.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                // Before the action, a fresh search form opens, prefilled from the root type and
                // key that FormDataController reads from the current form.
                case "BOY_95_03":
                    if (pVal.BeforeAction)
                    {
                        OpenForm(FormDataController.GetRootTypeAndKeyFromString(eventForm));
                    }
                    break;

                // Collapse and expand act on the result grid once the action has gone through.
                // EventRightClick adds both entries.
                case "BOY_95_06":
                    if (!pVal.BeforeAction)
                    {
                        eventForm.Grids[Grid.SearchResult].Rows.CollapseAll();
                    }
                    break;

                case "BOY_95_07":
                    if (!pVal.BeforeAction)
                    {
                        eventForm.Grids[Grid.SearchResult].Rows.ExpandAll();
                    }
                    break;

                // Deletion runs only after the action, and only while a path is pending from the
                // last right-click.
                case "BOY_95_REM_FILE":
                    if (!pVal.BeforeAction && !string.IsNullOrEmpty(_rightClickFileForDeletion))
                    {
                        RemoveFile(eventForm);
                    }
                    break;
            }
        }

        /// <summary>
        /// Asks the user to confirm deleting the pending file from disk, deletes it if confirmed,
        /// and refreshes the results.
        /// </summary>
        private static void RemoveFile(B1Form eventForm)
        {
            string filePathCopy = _rightClickFileForDeletion;
            // The path is cleared before the prompt, so a declined prompt also drops it. Another
            // right-click on a file row is then needed to offer the delete entry again.
            _rightClickFileForDeletion = null;

            if (Notification.Prompt(string.Format("Are you sure you wish to remove this file: {0}{1}{0}THIS CAN NOT BE UNDONE!", Environment.NewLine, filePathCopy)))
            {
                // The file's existence was checked at right-click time. File.Delete does not throw
                // when the file is already gone, but it throws on access problems, and then the
                // refresh below does not run.
                System.IO.File.Delete(filePathCopy);
                // Clicking the Search button re-runs the search with the current filters through
                // EventItem, so the grid stops listing the deleted file.
                eventForm.Buttons[Button.Search].Click();
            }
        }

        /// <summary>
        /// Adds context menu entries before the menu appears and removes them once the right-click
        /// has been handled, so the entries exist only while this form's context menu is open.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (eventForm.TypeEx == FormType)
            {
                if (pVal.BeforeAction)
                {
                    // Collapse and expand are offered for any right-click on this form, not just
                    // on the grid.
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_95_06", SboTranslation.Collapse);
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_95_07", SboTranslation.Expand);

                    // Row -1 is the column header. Only clicks on the Date, Details or Id column
                    // of a real row can offer deletion.
                    if (pVal.ItemUid == Grid.SearchResult && pVal.Row != -1 && (pVal.ColUid == DataTable.SearchResult.Columns.Date || pVal.ColUid == DataTable.SearchResult.Columns.Details || pVal.ColUid == DataTable.SearchResult.Columns.Id))
                    {
                        B1GridRow gridRow = eventForm.Grids[Grid.SearchResult].Rows[pVal.Row];

                        // IsLeaf excludes the group header rows that the CollapseLevel grouping
                        // creates. Only file rows are eligible.
                        if (gridRow.IsLeaf() && gridRow.GetValueAsString(DataTable.SearchResult.Columns.ObjectType) == "FILE")
                        {
                            string filePath = gridRow.GetValueAsString(DataTable.SearchResult.Columns.FilePath);

                            // The file must exist at right-click time. Otherwise no delete entry
                            // is added and the pending path is left as it was.
                            if (System.IO.File.Exists(filePath))
                            {
                                _rightClickFileForDeletion = filePath;

                                // The Id column text goes into the menu caption, so the user can
                                // see which file the entry refers to.
                                string details = gridRow.GetValueAsString(DataTable.SearchResult.Columns.Id);

                                B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_95_REM_FILE", Translation.DeleteFile + " - " + details);
                            }
                        }
                    }
                }
                else
                {
                    // All three entries are removed after the action, even when no delete entry
                    // was added. The pending path is not touched here.
                    B1MenuItem.RemoveMenuItem("BOY_95_06");
                    B1MenuItem.RemoveMenuItem("BOY_95_07");
                    B1MenuItem.RemoveMenuItem("BOY_95_REM_FILE");
                }
            }
        }

        /// <summary>
        /// Opens a new search window. The folder configuration is checked first; the form is then
        /// designed or loaded, its panes, combos and keyword fields are set up, and it is filled
        /// from formData and the defaults. When the configuration check fails, only a status-bar
        /// error appears and no form is created.
        /// </summary>
        private static void OpenForm(FormData formData)
        {
            FolderConfig config = FolderConfigurationController.GetConfiguration();

            ConfigurationValidationResult validationResult = FolderConfigurationController.IsConfigurationValid(config);

            if (validationResult.Success)
            {
                B1Form eventForm = DesignForm();
                // Focus goes to the quick search field before the form is frozen for the setup
                // below.
                eventForm.EditTexts[EditText.Search].Focus();

                using (eventForm.Freeze())
                {
                    B1ComboBox typeCombobox = eventForm.ComboBoxes[Combobox.SearchType];
                    typeCombobox.ExpandType = BoExpandType.et_ValueDescription;

                    FormatResultGrid(eventForm);

                    var validValues = new Dictionary<string, string>();

                    // Items
                    if (config.ItemsActive)
                    {
                        // Items are set up before business partners. When both are active, the
                        // business partner block runs last, so business partner becomes the
                        // default pane and search type. The combo still lists the item entry
                        // first.
                        var itemFilterKeywords = KeywordController.GetKeywords(RootType.Items, false);
                        // The item "More" filter button is shown only when GetKeywords returns at
                        // least one item keyword.
                        eventForm.Buttons[Button.ItemFilter].Visible = itemFilterKeywords.Count != 0;
                        eventForm.PaneLevel = PaneLevels.Items;
                        eventForm.UserDatasources[UserDatasource.SearchType].ValueAsInteger = PaneLevels.Items;
                        validValues.Add(PaneLevels.Items.ToString(), SboTranslation.Item);
                    }
                    else
                    {
                        // For an inactive root type, its code and name fields and its filter
                        // button are hidden, and it gets no combo entry.
                        eventForm.EditTexts[EditText.Item].Visible = false;
                        eventForm.EditTexts[EditText.ItemDescription].Visible = false;
                        eventForm.Buttons[Button.ItemFilter].Visible = false;
                    }

                    // Business partners
                    if (config.BpActive)
                    {
                        var businessPartnerFilterKeywords = KeywordController.GetKeywords(RootType.BusinessPartner, false);
                        eventForm.Buttons[Button.BusinessPartnerFilter].Visible = businessPartnerFilterKeywords.Count != 0;
                        eventForm.PaneLevel = PaneLevels.BusinessPartner;
                        eventForm.UserDatasources[UserDatasource.SearchType].ValueAsInteger = PaneLevels.BusinessPartner;
                        validValues.Add(PaneLevels.BusinessPartner.ToString(), SboTranslation.BusinessPartner);
                    }
                    else
                    {
                        eventForm.EditTexts[EditText.BusinessPartner].Visible = false;
                        eventForm.EditTexts[EditText.BusinessPartnerName].Visible = false;
                        eventForm.Buttons[Button.BusinessPartnerFilter].Visible = false;
                    }

                    // The search-type combo lists only the active root types, keyed by their pane
                    // numbers as strings.
                    typeCombobox.SetValidValues(validValues);
                    
                    // Business partner keywords
                    B1EditText bpItem = eventForm.EditTexts[EditText.BusinessPartner];
                    // Business partner favourite keyword fields are stacked downward from one unit
                    // below the business partner code field, starting at its left edge.
                    int startLeft = bpItem.Left;
                    int startTop = (bpItem.Top + bpItem.Height) + 1;
                    AddFavoriteKeywords(eventForm, startLeft, startTop, RootType.BusinessPartner, config.BpActive, PaneLevels.BusinessPartner, formData);

                    // Item category
                    B1ComboBox itemCategoryCombobox = eventForm.ComboBoxes[Combobox.CategoryItem];
                    itemCategoryCombobox.ExpandType = BoExpandType.et_ValueDescription;
                    // Both category combos list every category of their root type and are reset to
                    // an empty value, so no category is preselected.
                    itemCategoryCombobox.SetValidValues(CategoryController.GetAllCategorysAsValidValues(RootType.Items, CategoryValidValueType.All));
                    itemCategoryCombobox.SetDatasourceValue(string.Empty);

                    // Business partner category
                    B1ComboBox bpCategoryCombobox = eventForm.ComboBoxes[Combobox.CategoryBusinessPartner];
                    bpCategoryCombobox.ExpandType = BoExpandType.et_ValueDescription;
                    bpCategoryCombobox.SetValidValues(CategoryController.GetAllCategorysAsValidValues(RootType.BusinessPartner, CategoryValidValueType.All));
                    bpCategoryCombobox.SetDatasourceValue(string.Empty);

                    // Item keywords
                    B1EditText itemItem = eventForm.EditTexts[EditText.Item];
                    // Item favourite keyword fields start one unit below the item code field. They
                    // sit on the item pane, so they occupy the same area as the business partner
                    // ones.
                    startLeft = itemItem.Left;
                    startTop = (itemItem.Top + itemItem.Height) + 1;
                    AddFavoriteKeywords(eventForm, startLeft, startTop, RootType.Items, config.ItemsActive, PaneLevels.Items, formData);

                    // When the form is opened with a key, the matching code field is filled and
                    // that pane and search type are selected, overriding the default chosen above.
                    // A key with a root type other than the two handled throws.
                    if (formData != null && !string.IsNullOrEmpty(formData.Key))
                    {
                        switch (formData.RootType)
                        {
                            case RootType.BusinessPartner:
                                eventForm.EditTexts[EditText.BusinessPartner].ValueAsString = formData.Key;
                                eventForm.PaneLevel = PaneLevels.BusinessPartner;
                                eventForm.UserDatasources[UserDatasource.SearchType].ValueAsInteger = PaneLevels.BusinessPartner;
                                break;

                            case RootType.Items:
                                eventForm.EditTexts[EditText.Item].ValueAsString = formData.Key;
                                eventForm.PaneLevel = PaneLevels.Items;
                                eventForm.UserDatasources[UserDatasource.SearchType].ValueAsInteger = PaneLevels.Items;
                                break;

                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }

                    // The four flag checkboxes start from the default configuration, written as
                    // Constant.Yes or Constant.No.
                    DefaultConfig defaultConfig = DefaultConfigurationController.GetDefaultConfig();
                    
                    eventForm.UserDatasources[UserDatasource.SearchInFiles].ValueAsString = defaultConfig.SearchInFiles ? Constant.Yes : Constant.No;
					eventForm.UserDatasources[UserDatasource.IncludeClosedAndFrozenData].ValueAsString = defaultConfig.IncludeClosedAndFrozenData ? Constant.Yes : Constant.No;
					eventForm.UserDatasources[UserDatasource.CurrentUseDataOnly].ValueAsString = defaultConfig.CurrentUseDataOnly ? Constant.Yes : Constant.No;
                    eventForm.UserDatasources[UserDatasource.SearchInSap].ValueAsString = defaultConfig.SearchInDocuments ? Constant.Yes : Constant.No;

                    // The object types to search in SAP come from
                    // SearchableBusinessObjectController. When it returns none, the built-in list
                    // from SetDefaultSearchObjectTypes is used.
                    List<string> searchableObjectTypes = SearchableBusinessObjectController.GetObjects();

                    if (searchableObjectTypes.Count != 0)
                    {
                        SetSearchInSapObjectTypes(eventForm, searchableObjectTypes);
                    }
                    else
                    {
                        SetDefaultSearchObjectTypes(eventForm);
                    }
                }
            }
            else
            {
                Notification.StatusbarError(validationResult.ErrorMessage);
            }
        }

        /// <summary>
        /// Builds the fallback list of object types to search in SAP: seven sales types, then the
        /// purchase quotation only when SboVersion supports it, then six purchase types. That gives
        /// 13 or 14 entries in this fixed order.
        /// </summary>
        private static void SetDefaultSearchObjectTypes(B1Form eventForm)
        {
            var searchableObjectTypes = new List<string>
                {
                    BoObjectType.Quotation,
                    BoObjectType.SalesOrder,
                    BoObjectType.Delivery,
                    BoObjectType.Return,
                    BoObjectType.ArInvoice,
                    BoObjectType.ArCreditMemo,
                    BoObjectType.ArDownPayment
                };

            if (SboVersion.IsPurchaseQuotationSupported())
            {
                searchableObjectTypes.Add(BoObjectType.PurchaseQuotation);
            }

            searchableObjectTypes.Add(BoObjectType.PurchaseOrder);
            searchableObjectTypes.Add(BoObjectType.GoodsReceiptPo);
            searchableObjectTypes.Add(BoObjectType.GoodsReturns);
            searchableObjectTypes.Add(BoObjectType.ApInvoice);
            searchableObjectTypes.Add(BoObjectType.ApCreditMemo);
            searchableObjectTypes.Add(BoObjectType.ApDownPayment);

            SetSearchInSapObjectTypes(eventForm, searchableObjectTypes);
        }

        /// <summary>
        /// Creates one labelled input row per favourite keyword of the root type and stacks the
        /// rows downward from the given position, all on the given pane. When formData matches a
        /// keyword's type, that row is prefilled with the object key.
        /// </summary>
        private static void AddFavoriteKeywords(B1Form eventForm, int initialLeft, int initialTop, RootType rootType, bool visible, int panelevel, FormData formData)
        {
            List<KeywordConfiguration> keywords = KeywordController.GetFavoriteKeywords(rootType);

            int index = 0;

            foreach (KeywordConfiguration keyword in keywords)
            {
                // The position index passed here is the one GetKeywordValuesFromFavorites later
                // uses to read this row's value, so both must count favourites in the same order.
                DynamicKeywordItem keywordItem = DynamicKeywordItemController.Create(eventForm, index, keyword, 0);
                keywordItem.StaticText.Left = initialLeft;
                keywordItem.StaticText.Top = initialTop;
                keywordItem.StaticText.Width = 100;
                keywordItem.StaticText.Visible = visible;
                keywordItem.StaticText.Panelevel(panelevel);

                if (keywordItem.DocumentTypeCombobox != null)
                {
                    // With a document-type combo, the row is label 100 + gap 1 + combo 100 + gap 1
                    // + field 99 = 301 units wide. Without one it is label 100 + gap 1 + field 200
                    // = 301, so both kinds of row line up on the right.
                    keywordItem.DocumentTypeCombobox.Width = 100;
                    keywordItem.DataItem.Width = 99;
                    keywordItem.DocumentTypeCombobox.PlaceRightTo(keywordItem.StaticText, 1);
                    keywordItem.DataItem.PlaceRightTo(keywordItem.DocumentTypeCombobox, 1);
                    keywordItem.DataItem.Visible = visible;
                    keywordItem.DataItem.Panelevel(panelevel);
                    keywordItem.DocumentTypeCombobox.Visible = visible;
                    // The combo is linked to the label here. The data item is linked to the label
                    // after the branch, in both cases.
                    keywordItem.DocumentTypeCombobox.LinkTo(keywordItem.StaticText);
                    keywordItem.DocumentTypeCombobox.Panelevel(panelevel);

                    if (keywordItem.LinkedButton != null)
                    {
                        keywordItem.DocumentTypeCombobox.LinkToLinkButton(keywordItem.LinkedButton);
                        keywordItem.LinkedButton.Panelevel(panelevel);
                    }
                }
                else
                {
                    keywordItem.DataItem.Width = 200;
                    keywordItem.DataItem.PlaceRightTo(keywordItem.StaticText, 1);
                    keywordItem.DataItem.Visible = visible;
                    keywordItem.DataItem.Panelevel(panelevel);

                    if (keywordItem.LinkedButton != null)
                    {
                        keywordItem.DataItem.LinkToLinkButton(keywordItem.LinkedButton);
                        keywordItem.LinkedButton.Panelevel(panelevel);
                    }
                }

                keywordItem.DataItem.LinkTo(keywordItem.StaticText);

                // The next row starts one unit below this label. For example, a label at top 40
                // with height 14 puts the next row at 55.
                initialTop = (keywordItem.StaticText.Top + keywordItem.StaticText.Height) + 1;

                // Prefilling depends only on formData's ObjectType, not on whether formData has a
                // Key. Each keyword type accepts only its own object types, and any other
                // combination leaves the field empty.
                if (formData != null)
                {
                    switch (keyword.Type)
                    {
                        // Document keywords accept the fourteen document types listed. The type
                        // goes into the document-type combo when the row has one, and the object
                        // key goes into the data field.
                        case KeywordType.Document:
                            switch (formData.ObjectType)
                            {
                                case BoObjectType.ArDownPayment:
                                case BoObjectType.ArInvoice:
                                case BoObjectType.ArCreditMemo:
                                case BoObjectType.ApCreditMemo:
                                case BoObjectType.ApDownPayment:
                                case BoObjectType.GoodsReceiptPo:
                                case BoObjectType.ApInvoice:
                                case BoObjectType.PurchaseQuotation:
                                case BoObjectType.PurchaseOrder:
                                case BoObjectType.GoodsReturns:
                                case BoObjectType.Quotation:
                                case BoObjectType.SalesOrder:
                                case BoObjectType.Delivery:
                                case BoObjectType.Return:

                                    if (keywordItem.DocumentTypeCombobox != null)
                                    {
                                        keywordItem.DocumentTypeCombobox.SetDatasourceValue(formData.ObjectType);
                                    }

                                    // The data item is wrapped in a B1EditText so its datasource
                                    // value can be set to the object key.
                                    new B1EditText(keywordItem.DataItem.InnerItem, eventForm).SetDatasourceValue(formData.ObjectKey);
                                    break;
                            }

                            break;

                        case KeywordType.SalesOpportunity:
                            if (formData.ObjectType == BoObjectType.SalesOpportunity)
                            {
                                new B1EditText(keywordItem.DataItem.InnerItem, eventForm).SetDatasourceValue(formData.ObjectKey);
                            }
                            break;

                        case KeywordType.JournalEntry:
                            if (formData.ObjectType == "30")
                            {
                                new B1EditText(keywordItem.DataItem.InnerItem, eventForm).SetDatasourceValue(formData.ObjectKey);
                            }
                            break;

                        case KeywordType.ProductionOrder:
                            if (formData.ObjectType == BoObjectType.ProductionOrder)
                            {
                                new B1EditText(keywordItem.DataItem.InnerItem, eventForm).SetDatasourceValue(formData.ObjectKey);
                            }
                            break;

                        case KeywordType.ServiceCall:
                            if (formData.ObjectType == BoObjectType.ServiceCall)
                            {
                                new B1EditText(keywordItem.DataItem.InnerItem, eventForm).SetDatasourceValue(formData.ObjectKey);
                            }
                            break;

                        case KeywordType.PaymentIn:
                            if (formData.ObjectType == BoObjectType.PaymentIn)
                            {
                                new B1EditText(keywordItem.DataItem.InnerItem, eventForm).SetDatasourceValue(formData.ObjectKey);
                            }
                            break;

                        case KeywordType.PaymentOut:
                            if (formData.ObjectType == BoObjectType.PaymentOut)
                            {
                                new B1EditText(keywordItem.DataItem.InnerItem, eventForm).SetDatasourceValue(formData.ObjectKey);
                            }
                            break;
                    }
                }

                index++;
            }
        }

        /// <summary>
        /// Returns the search form. The layout saved under FormType is used when GetFromXml finds
        /// it; otherwise every datasource, list, table and item is built and positioned, and the
        /// result is saved, so later opens skip the construction.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);

            if (eventForm == null)
            {
                // Fixed-border form, 600 by 455.
                eventForm = new B1Form(Translation.SearchDocuments, FormType, BoFormBorderStyle.fbs_Fixed, 600, 455, false);

                // Datasource widths set the input limits: 15 for the business partner code, 50 for
                // item and category codes, 100 for names and 254 for the quick search. The Y/N
                // flags are 1 character wide.
                eventForm.UserDatasources.Add(UserDatasource.BusinessPartner, BoDataType.dt_SHORT_TEXT, 15);
                eventForm.UserDatasources.Add(UserDatasource.BusinessPartnerName, BoDataType.dt_SHORT_TEXT, 100);
                eventForm.UserDatasources.Add(UserDatasource.DateFrom, BoDataType.dt_DATE);
                eventForm.UserDatasources.Add(UserDatasource.DateTo, BoDataType.dt_DATE);
                eventForm.UserDatasources.Add(UserDatasource.Item, BoDataType.dt_SHORT_TEXT, 50);
                eventForm.UserDatasources.Add(UserDatasource.ItemDescription, BoDataType.dt_SHORT_TEXT, 100);
                eventForm.UserDatasources.Add(UserDatasource.Search, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(UserDatasource.SearchInFiles, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(UserDatasource.SearchInSap, BoDataType.dt_SHORT_TEXT, 1);
                // A long number, because it holds a RootType value that doubles as the pane
                // number.
                eventForm.UserDatasources.Add(UserDatasource.SearchType, BoDataType.dt_LONG_NUMBER, 1);
                eventForm.UserDatasources.Add(UserDatasource.CategoryFolderBusinessPartner, BoDataType.dt_SHORT_TEXT, 50);
                eventForm.UserDatasources.Add(UserDatasource.CategoryFolderItem, BoDataType.dt_SHORT_TEXT, 50);
				eventForm.UserDatasources.Add(UserDatasource.CurrentUseDataOnly, BoDataType.dt_SHORT_TEXT, 1);
				eventForm.UserDatasources.Add(UserDatasource.IncludeClosedAndFrozenData, BoDataType.dt_SHORT_TEXT, 1);

                // Two lists per object type, so the code field and the name field each have their
                // own list of the same object.
                eventForm.ChooseFromLists.Add(ChooseFromList.BusinessPartner, BoObjectType.BusinessPartner);
                eventForm.ChooseFromLists.Add(ChooseFromList.BusinessPartnerName, BoObjectType.BusinessPartner);
                eventForm.ChooseFromLists.Add(ChooseFromList.Item, BoObjectType.Item);
                eventForm.ChooseFromLists.Add(ChooseFromList.ItemDescription, BoObjectType.Item);

                //--- Data tables START
                B1DataTable searchResultDataTable = eventForm.DataTables.Add(DataTable.SearchResult.Uid);
                // Group is added first, so CollapseLevel 1 in FormatResultGrid groups on it. Text
                // columns are 254 wide, except ObjectType at 20, and Date is a date column.
                searchResultDataTable.Columns.Add(DataTable.SearchResult.Columns.Group, BoFieldsType.ft_AlphaNumeric, 254);
                searchResultDataTable.Columns.Add(DataTable.SearchResult.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 20);
                searchResultDataTable.Columns.Add(DataTable.SearchResult.Columns.Id, BoFieldsType.ft_AlphaNumeric, 254);
                searchResultDataTable.Columns.Add(DataTable.SearchResult.Columns.Details, BoFieldsType.ft_AlphaNumeric, 254);
                searchResultDataTable.Columns.Add(DataTable.SearchResult.Columns.Date, BoFieldsType.ft_Date, -1);
                searchResultDataTable.Columns.Add(DataTable.SearchResult.Columns.ObjectKey, BoFieldsType.ft_AlphaNumeric, 254);
                searchResultDataTable.Columns.Add(DataTable.SearchResult.Columns.FilePath, BoFieldsType.ft_AlphaNumeric, 254);

                // Both keyword filter tables share the keyword, value and integer Index layout
                // that GetKeywordValuesWithIndex and UpdateSelectedKeywords expect.
                B1DataTable filterDataTableBusinessPartner = eventForm.DataTables.Add(DataTable.KeywordFilterBusinessPartner.Uid);
                filterDataTableBusinessPartner.Columns.Add(DataTable.KeywordFilterBusinessPartner.Columns.Keyword, BoFieldsType.ft_AlphaNumeric, 50);
                filterDataTableBusinessPartner.Columns.Add(DataTable.KeywordFilterBusinessPartner.Columns.Value, BoFieldsType.ft_AlphaNumeric, 254);
                filterDataTableBusinessPartner.Columns.Add(DataTable.KeywordFilterBusinessPartner.Columns.Index, BoFieldsType.ft_Integer, 11);

                B1DataTable filterDataTableItem = eventForm.DataTables.Add(DataTable.KeywordFilterItem.Uid);
                filterDataTableItem.Columns.Add(DataTable.KeywordFilterItem.Columns.Keyword, BoFieldsType.ft_AlphaNumeric, 50);
                filterDataTableItem.Columns.Add(DataTable.KeywordFilterItem.Columns.Value, BoFieldsType.ft_AlphaNumeric, 254);
                filterDataTableItem.Columns.Add(DataTable.KeywordFilterItem.Columns.Index, BoFieldsType.ft_Integer, 11);

                B1DataTable sapBusinessOneDocumentFilter = eventForm.DataTables.Add(DataTable.SapBusinessOneDocumentFilter.Uid);
                sapBusinessOneDocumentFilter.Columns.Add(DataTable.SapBusinessOneDocumentFilter.Columns.Type, BoFieldsType.ft_AlphaNumeric, 254);
                //--- Data tables END

                //--- Items START
                B1StaticText dateFromLabel = eventForm.StaticTexts.Add(StaticText.DateFrom, SboTranslation.Date + " - " + SboTranslation.From, 100);
                B1StaticText dateToLabel = eventForm.StaticTexts.Add(StaticText.DateTo, SboTranslation.Date + " - " + SboTranslation.To, 100);
                B1StaticText searchLabel = eventForm.StaticTexts.Add(StaticText.Search, SboTranslation.Search);
                B1StaticText searchOptionsLabel = eventForm.StaticTexts.Add(StaticText.SearchOptions, Translation.SearchOptions);
                B1StaticText searchTypeLabel = eventForm.StaticTexts.Add(StaticText.SearchType, Translation.SearchType);

                // The search-type combo sits on every pane. The category combos, code fields, link
                // buttons and filter buttons are added to one pane each, matching their root type.
                B1ComboBox searchTypeCombobox = eventForm.ComboBoxes.Add(Combobox.SearchType, true, UserDatasource.SearchType, 95);
                B1ComboBox bpCategoryCombobox = eventForm.ComboBoxes.AddToPane(PaneLevels.BusinessPartner, Combobox.CategoryBusinessPartner, true, UserDatasource.CategoryFolderBusinessPartner, 95);
                B1ComboBox itemCategoryCombobox = eventForm.ComboBoxes.AddToPane(PaneLevels.Items, Combobox.CategoryItem, true, UserDatasource.CategoryFolderItem, 95);
                
                B1EditText bpItem = eventForm.EditTexts.AddToPane(PaneLevels.BusinessPartner, EditText.BusinessPartner, SboTranslation.BusinessPartner, UserDatasource.BusinessPartner, 100);
                bpItem.SetChooseFromList(ChooseFromList.BusinessPartner, OcrdProperty.CardCode);

                B1EditText bpNameItem = eventForm.EditTexts.AddToPane(PaneLevels.BusinessPartner, EditText.BusinessPartnerName, SboTranslation.BusinessPartnerName, UserDatasource.BusinessPartnerName, 200);
                bpNameItem.SetChooseFromList(ChooseFromList.BusinessPartnerName, OcrdProperty.CardName);
                bpNameItem.LinkTo(bpItem);

                B1EditText dateFromItem = eventForm.EditTexts.Add(EditText.DateFrom, SboTranslation.From, UserDatasource.DateFrom, 100);
                B1EditText dateToItem = eventForm.EditTexts.Add(EditText.DateTo, SboTranslation.To, UserDatasource.DateTo, 100);

                B1EditText itemItem = eventForm.EditTexts.AddToPane(PaneLevels.Items, EditText.Item, SboTranslation.Item, UserDatasource.Item, 100);
                itemItem.SetChooseFromList(ChooseFromList.Item, OitmProperty.ItemCode);

                B1EditText itemDescriptionItem = eventForm.EditTexts.AddToPane(PaneLevels.Items, EditText.ItemDescription, Translation.ItemDescription, UserDatasource.ItemDescription, 200);
                itemDescriptionItem.SetChooseFromList(ChooseFromList.ItemDescription, OitmProperty.ItemName);
                itemDescriptionItem.LinkTo(itemItem);

                B1EditText searchItem = eventForm.EditTexts.Add(EditText.Search, SboTranslation.Search, UserDatasource.Search, 416);

                B1LinkedButton bpLinkButton = eventForm.LinkedButtons.AddToPane(PaneLevels.BusinessPartner, LinkedButton.BusinessPartner, EditText.BusinessPartner, BoLinkedObject.lf_BusinessPartner);
                B1LinkedButton itemLinkButton = eventForm.LinkedButtons.AddToPane(PaneLevels.Items, LinkedButton.Item, EditText.Item, BoLinkedObject.lf_Items);

                B1CheckBox searchInFilesCheckbox = eventForm.CheckBoxes.Add(Checkbox.SearchInFiles, Translation.SearchInFiles, UserDatasource.SearchInFiles, 90);
                searchInFilesCheckbox.LinkTo(searchOptionsLabel);

                B1CheckBox searchInSapCheckbox = eventForm.CheckBoxes.Add(Checkbox.SearchInSap, Translation.SearchInSap, UserDatasource.SearchInSap, 90);
                searchInSapCheckbox.LinkTo(searchOptionsLabel);

                var includeClosedCheckbox = eventForm.CheckBoxes.Add(Checkbox.IncludeClosedAndFrozenData, Translation.IncludeClosedData, UserDatasource.IncludeClosedAndFrozenData, 150);

                var onlyCurrentUsersDataCheckbox = eventForm.CheckBoxes.Add(Checkbox.CurrentUseDataOnly, Translation.OnlyCurrentUsersData, UserDatasource.CurrentUseDataOnly, 150);

                // The grid is bound to the result data table, so DisplaySearchResult only has to
                // fill the table.
                B1Grid resultGrid = eventForm.Grids.Add(Grid.SearchResult, searchResultDataTable, 1, 570, 250, BoMatrixSelect.ms_Auto);

                B1Button searchButton = eventForm.Buttons.Add(Button.Search, SboTranslation.Search, 59);
                searchButton.LinkTo(searchLabel);

                B1Button bpKeywordFilterButton = eventForm.Buttons.AddToPane(PaneLevels.BusinessPartner, Button.BusinessPartnerFilter, Translation.More, 59);
                bpKeywordFilterButton.LinkTo(searchTypeLabel);

                B1Button itemKeywordFilterButton = eventForm.Buttons.AddToPane(PaneLevels.Items, Button.ItemFilter, Translation.More, 59);
                itemKeywordFilterButton.LinkTo(searchTypeLabel);

                var searchInSapFilterButton = eventForm.Buttons.Add(Button.SearchInSapFilter, Translation.SelectTypes, 95, 14);
                searchInSapFilterButton.LinkTo(searchOptionsLabel);

                eventForm.Buttons.AddBottomRight(Button.NewDocument, Translation.NewDocument, 150);
                eventForm.Buttons.AddOk("2", SboTranslation.Cancel);

                // Labels
                searchLabel.Move(5, 5);
                searchItem.PlaceRightTo(searchLabel);
                searchButton.PlaceRightTo(searchItem, 5);

                searchTypeLabel.PlaceBelow(searchLabel, 5);
                searchTypeCombobox.PlaceRightTo(searchTypeLabel);
                // The business partner and item fields take the same spot right of the combo. Only
                // the pane decides which of the two sets is visible.
                bpItem.PlaceRightTo(searchTypeCombobox, 20);
                bpNameItem.PlaceRightTo(bpItem, 1);
                bpKeywordFilterButton.PlaceRightTo(bpNameItem, 5);
                // Shifts the filter button 15 units down from its place beside the name field.
                bpKeywordFilterButton.Move(0, 15);
                itemItem.PlaceRightTo(searchTypeCombobox, 20);
                itemDescriptionItem.PlaceRightTo(itemItem, 1);
                itemKeywordFilterButton.PlaceRightTo(itemDescriptionItem, 5);
                itemKeywordFilterButton.Move(0, 15);
                searchOptionsLabel.PlaceBelow(searchLabel, 60);
                dateFromLabel.PlaceRightTo(searchOptionsLabel);
                dateFromItem.PlaceRightTo(dateFromLabel);
                dateToLabel.PlaceBelow(dateFromLabel);
                dateToItem.PlaceRightTo(dateToLabel);
                searchInFilesCheckbox.PlaceRightTo(dateFromItem);
                // Both category combos take the same spot right of the search-in-files checkbox,
                // on different panes.
                bpCategoryCombobox.PlaceRightTo(searchInFilesCheckbox, 1);
                itemCategoryCombobox.PlaceRightTo(searchInFilesCheckbox, 1);
                searchInSapCheckbox.PlaceBelow(searchInFilesCheckbox);
                searchInSapFilterButton.PlaceRightTo(searchInSapCheckbox, 1);
                includeClosedCheckbox.PlaceBelow(searchInSapCheckbox);
                onlyCurrentUsersDataCheckbox.PlaceBelow(includeClosedCheckbox);
                // Both lower checkboxes are moved 14 units right of the search-in-SAP checkbox
                // they are placed below.
                onlyCurrentUsersDataCheckbox.Move(14, 0);
                includeClosedCheckbox.Move(14, 0);
                resultGrid.PlaceBelow(searchOptionsLabel, 50);

                bpItem.LinkToLinkButton(bpLinkButton);
                itemItem.LinkToLinkButton(itemLinkButton);

                // Tab order runs quick search, business partner code and name, item code and
                // description, then the two dates.
                eventForm.SetTabOrder(new[] { EditText.Search, EditText.BusinessPartner, EditText.BusinessPartnerName, EditText.Item, EditText.ItemDescription, EditText.DateFrom, EditText.DateTo });

                eventForm.DefButton = Button.Search;

                eventForm.AddSupportForHebrewLanguage();

                // Saved only after the whole layout is built, so the next GetFromXml returns the
                // finished form.
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Replaces the root type's keyword filter table with the given dictionary. Rows are
        /// written in the dictionary's enumeration order, and each key is stored in the Index
        /// column, so GetKeywordValuesWithIndex rebuilds the same dictionary. An empty dictionary
        /// clears that root type's keyword filters.
        /// </summary>
        public static void UpdateSelectedKeywords(B1Form eventForm, RootType rootType, Dictionary<int, KeyValuePair<string, string>> keywordValuesWithIndex)
        {
            string tableUid;
            string keywordColumnUid;
            string valueColumnUid;
            string indexColumnUid;

            switch (rootType)
            {
                case RootType.BusinessPartner:
                    tableUid = DataTable.KeywordFilterBusinessPartner.Uid;
                    keywordColumnUid = DataTable.KeywordFilterBusinessPartner.Columns.Keyword;
                    valueColumnUid = DataTable.KeywordFilterBusinessPartner.Columns.Value;
                    indexColumnUid = DataTable.KeywordFilterBusinessPartner.Columns.Index;
                    break;

                case RootType.Items:
                    tableUid = DataTable.KeywordFilterItem.Uid;
                    keywordColumnUid = DataTable.KeywordFilterItem.Columns.Keyword;
                    valueColumnUid = DataTable.KeywordFilterItem.Columns.Value;
                    indexColumnUid = DataTable.KeywordFilterItem.Columns.Index;
                    break;

                default:
                    throw new ArgumentOutOfRangeException("rootType");
            }

            B1DataTable keywordTable = eventForm.DataTables[tableUid];
            keywordTable.Rows.Clear();
            keywordTable.Rows.Add(keywordValuesWithIndex.Count);

            int rowIndex = 0;

            foreach (var keyword in keywordValuesWithIndex)
            {
                keywordTable.SetValue(keywordColumnUid, rowIndex, keyword.Value.Key);
                keywordTable.SetValue(valueColumnUid, rowIndex, keyword.Value.Value);
                keywordTable.SetValue(indexColumnUid, rowIndex, keyword.Key);
                rowIndex++;
            }
        }

        /// <summary>
        /// Sets the search-in-SAP flag to Yes when at least one object type is chosen and to No
        /// when the list is empty, then replaces the object-type filter table with the list.
        /// </summary>
        public static void UpdateSelectedObjectTypes(B1Form eventForm, List<string> selectedObjectTypes)
        {
            if (selectedObjectTypes.Count != 0)
            {
                eventForm.UserDatasources[UserDatasource.SearchInSap].ValueAsString = Constant.Yes;
            }
            else
            {
                eventForm.UserDatasources[UserDatasource.SearchInSap].ValueAsString = Constant.No;
            }

            SetSearchInSapObjectTypes(eventForm, selectedObjectTypes);
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            // Help requests from this form open the B1DMSearch topic, set after the base handler
            // has run.
            e.TopicId = "B1DMSearch";
        }
    }
}
