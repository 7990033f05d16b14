/*
 * Implements the B1 Search window as a module form adapter. DesignForm builds the form once and
 * caches it as XML, and OpenForm fills it and starts the first search. The event overrides handle
 * button presses, search-type combo picks, grid link arrows, right-click menus and resizing. Each
 * search runs on a background thread in WorkerClass, which disables the inputs, writes rows into
 * the grid's data table and re-enables them. A right-click on a result row is stored in
 * _rightClickedSearchResult during the before pass, and EventMenu later reads that record to open
 * or prefill the matching business form.
 */
using B1Search.Control;
using B1Search.LRF;
using B1Search.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using UniversalFunctions;
using Elderix.Utilities;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;
using BusinessPartnerController = B1Search.Control.BusinessPartnerController;

namespace B1Search.View
{
    /// <summary>
    /// Form adapter for the search window. Its only instance state is the add-on data and the last
    /// right-clicked result. Most helpers are static and take the B1Form they act on as a
    /// parameter, so the counters and the SearchCanceled flag are shared rather than held per form.
    /// </summary>
    public class SearchForm : ModuleFormAdapter
    {
        #region Fields and constants

        /// <summary>
        /// Result row the user last right-clicked. It is written only in the before pass of
        /// EventRightClick and read by EventMenu, OpenDocument, OpenBusinessPartnerForm and
        /// NewDocumentWithProvidedRightClickCardCode. The menu entries those handlers serve are
        /// only added once a row has been recorded.
        /// </summary>
        private SearchResultLine _rightClickedSearchResult;
        private readonly AddonData _addonData;

        /// <summary>
        /// Usage counters. They are bumped once per started search, once per link-arrow press and
        /// once per handled context-menu entry. Being static, they total across every form this
        /// adapter handles in the process.
        /// </summary>
        public static int FeedbackSearches;
        public static int FeedbackLinkButtonClicks;
        public static int FeedbackRightClicks;

        //Forms
        public const string FormType = "BOY_63_02";
        /// <summary>
        /// Prefix for the folder tabs and for the rectangle looked up in
        /// ResizeComponentsOnSearchForm. Folder ids are the prefix, an underscore and a number:
        /// EventItem treats BOY_63P_1 as the Main pane and BOY_63P_0 as the Advanced pane.
        /// </summary>
        private const string FolderPrefix = "BOY_63P";

        /// <summary>
        /// Object-type prefix marking a result row that came from a custom search. Its length of 3
        /// matches the Remove(0, 3) in EventItem that strips it, so an object type of CS-ABC yields
        /// the customization code ABC.
        /// </summary>
        public const string CustomSearchObjectType = "CS-";

        #endregion

        #region Constructors

        /// <summary>
        /// Keeps the add-on data for later universal-function calls. It sets DefinedFormType to the
        /// same constant that EventItem compares pVal.FormTypeEx against.
        /// </summary>
        public SearchForm(AddonData addonData)
            : base(addonData)
        {
            _addonData = addonData;
            _rightClickedSearchResult = null;
            DefinedFormType = FormType;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Single dispatcher for item events on this form. The checks run in this order: close
        /// item, expand, collapse, search, the configuration link, the search-type combo, grid link
        /// arrows, save-as-default, folder clicks and resize. Only the first match runs. The base
        /// handler runs first, and column selection on the result grid is switched off before the
        /// form type is even checked.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.Result);

            if (pVal.FormTypeEx == FormType)
            {
                #region Pressed events
                // The close item is caught in its before pass so BubbleEvent can still veto it.
                // The Search button is disabled only while WorkerClass runs, which is how a
                // running search is recognised here.
                if (pVal.IsItemPressed("2", EventState.Before))
                {
                    //Check if the form is in process. If so, toggle the SearchCanceled value and cancel the close-event.
                    //The form will then close when the running process notices SearchCanceled has been set to true.
                    if (!eventForm.ButtonComboboxes[Buttons.Search].Enabled)
                    {
                        // SearchCanceled is static and shared with the worker, which checks it
                        // after DoSearch returns and resets it to false in its finally block.
                        SearchController.SearchCanceled = true;
                        pVal.BubbleEvent = false;
                    }
                }
                else if (pVal.IsItemPressed(Buttons.Expand))
                {
                    // Expand and Collapse act on every group of the result grid at once.
                    ExpandGridOn(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Collapse))
                {
                    CollapseGridOn(eventForm);
                }
                else if (pVal.IsItemPressed(Buttons.Search))
                {
                    // A plain Search press always runs a Normal search with fillWithValues false,
                    // so the checkboxes and dates keep whatever the user set on the form.
                    ExecuteSearch(eventForm, SearchType.Normal, false);
                }
                else if (pVal.IsItemPressed(StaticText.AdvancedTipCustomSearchLink))
                {
                    // The configuration menu is activated only if it exists. When that menu has
                    // not been added, the link press does nothing.
                    if (B1MenuItem.ExistMenuItem("BOY_63_CONFIG"))
                    {
                        B1MenuItem.ActivateMenuItem("BOY_63_CONFIG");
                    }
                }
                #endregion

                #region Combobox selected events
                else if (pVal.IsComboSelect(Buttons.Search))
                {
                    // Combo values come in two forms: a number that is cast to SearchType, or 999_
                    // followed by a custom search code. For 999_ABC, the code ABC is stored in the
                    // CustomSearchCode data source, where ExecuteSearch reads it back, and the
                    // type becomes Custom.
                    var dataSource = eventForm.UserDatasources[Userdatasource.SearchType];

                    var valueAsString = dataSource.ValueAsString;

                    SearchType searchType;

                    if (valueAsString.StartsWith("999_"))
                    {
                        eventForm.UserDatasources[Userdatasource.CustomSearchCode].ValueAsString = valueAsString.Remove(0, 4);
                        searchType = SearchType.Custom;
                    }
                    else
                    {
                        // Convert.ToInt32 throws for a value that is neither numeric nor
                        // 999_-prefixed. The combo's valid values are loaded in OpenForm from
                        // SearchOptionsController.GetSingleSearchValidValues.
                        searchType = (SearchType) Convert.ToInt32(valueAsString);
                    }

                    // fillWithValues is true here, so the checkboxes and dates are first
                    // overwritten with the stored options of the chosen search type before the
                    // search starts.
                    ExecuteSearch(eventForm, searchType, true);

                    // Resets the selection to the Normal value that OpenForm also writes, so the
                    // combo does not keep the last chosen search type.
                    dataSource.ValueAsString = Convert.ToInt32(SearchType.Normal).ToString();
                }
                #endregion

                #region Linkbutton Clicked event
                else
                {
                    // Link arrow in the Result column. OpenForm set that column's linked object
                    // type to "1", and BubbleEvent is cleared so the platform's own link handling
                    // does not run. The form to open is then decided below from the hidden
                    // ObjectType column.
                    if (pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED)
                    {
                        FeedbackLinkButtonClicks++;

                        var resultDataTable = eventForm.DataTables[Datatable.Result.Uid];

                        // After a search the grid groups its rows (CollapseLevel 1), so the
                        // visible row number is translated to a data-table row before the hidden
                        // ObjectType and Key columns are read.
                        var rowIndex = eventForm.Grids[Grid.Result].GetDataTableRowIndex(pVal.Row);
                        pVal.BubbleEvent = false;

                        var objecttype = resultDataTable.GetValueAsString(Datatable.Result.Columns.ObjectType, rowIndex);
                        var key = resultDataTable.GetValueAsString(Datatable.Result.Columns.Key, rowIndex);

                        // Custom-search rows open nothing directly. The key is written to a shared
                        // static before the customization's universal function is started, so it
                        // is in place when that call begins. A customization whose
                        // UniversalFunction is null or empty makes the press do nothing.
                        if (objecttype.StartsWith(CustomSearchObjectType))
                        {
                            UniversalFunctions.Module.B1SearchLoopResultAsString = key;

                            var customSearchCode = objecttype.Remove(0, 3);
                            // The prefix is stripped to get the customization code. For example,
                            // CS-ABC becomes ABC, which is then passed to GetConfiguration.
                            var searchCustomization = SearchCustomizationController.Instance.GetConfiguration(customSearchCode);

                            if (!string.IsNullOrEmpty(searchCustomization.UniversalFunction))
                            {
                                try
                                {
                                    // Any exception from the universal function is shown in the
                                    // status bar rather than rethrown, so the event handler itself
                                    // completes.
                                    UniversalFunctions.Module.ActivateUniversalFunction(_addonData, pVal, eventForm, searchCustomization.UniversalFunction);
                                }
                                catch (Exception exception)
                                {
                                    Notification.StatusbarError("Error executing universal funcion on golden arrow press: {0}", exception.Message);
                                }
                            }
                        }
                        else
                        {
                            // Object types 203 and 204 go to the down-payment helpers, which pick
                            // the menu from the document's closed state. Every other object type
                            // is passed straight to SboApplication.OpenForm together with the key.
                            switch (objecttype)
                            {
                                case "203":
                                    OpenSalesDownPayment(key);
                                    break;

                                case "204":
                                    OpenPurchaseDownPayment(key);
                                    break;

                                default:
                                    Connection.SboApplication.OpenForm(objecttype, key);
                                    break;
                            }
                        }
                    }
                        #endregion

                        #region Button pressed events
                    else if (pVal.IsItemPressed(Buttons.SaveAsDefault))
                    {
                        try
                        {
                            // Saves the options currently on the form, read through
                            // GetSearchOptions, as the default that a Normal search later loads
                            // via GetUserDefault. Only ApplicationException is caught and logged;
                            // any other exception leaves the handler.
                            SearchOptionsController.SaveAsDefault(GetSearchOptions(eventForm));
                            Notification.StatusbarSuccess(SboTranslation.OperationCompletedSuccessfully);
                        }
                        catch (ApplicationException ex)
                        {
                            Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Error);
                            Notification.MessageBox(B1Search.LRF.Translation.CouldNotSaveCurrentSearchCriteriaAsDefault);
                        }
                    }
                        #endregion

                        #region Folder Selected
                    else if (pVal.IsItemPressed($"{FolderPrefix}_{PaneLevel.Main}", EventState.Before))
                    {
                        // Folder clicks are handled in their before pass and only set PaneLevel:
                        // folder BOY_63P_1 selects pane 1 (Main) and BOY_63P_0 selects pane 2
                        // (Advanced).
                        eventForm.PaneLevel = PaneLevel.Main;
                    }
                    else if (pVal.IsItemPressed($"{FolderPrefix}_0", EventState.Before))
                    {
                        eventForm.PaneLevel = PaneLevel.Advanced;
                    }
                        #endregion

                        #region Resize
                    else if (pVal.EventType == BoEventTypes.et_FORM_RESIZE)
                    {
                        // ResizeComponentsOnSearchForm derives sizes from the form's current width
                        // and height. It therefore runs only once the resize has succeeded and the
                        // form is visible and not minimized.
                        if (pVal.ActionSuccess && eventForm.Visible && eventForm.State != BoFormStateEnum.fs_Minimized)
                        {
                            ResizeComponentsOnSearchForm(eventForm);
                        }
                    }

                    #endregion
                }
            }
        }

        /// <summary>
        /// Handles the context-menu entries that EventRightClick adds, acting only in the before
        /// pass. Each branch counts a right-click and acts on _rightClickedSearchResult.
        /// OpenCustomWindow finds an existing record by key, while NewCustomWindow and
        /// NewDocumentWithProvidedRightClickCardCode prefill a new one. Some branches first turn
        /// the key into a card code, document number or item code through the controllers. Menu ids
        /// not listed here fall through untouched.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            if (pVal.BeforeAction)
            {
                if (pVal.MenuUID == "BOY_63_18")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("2563", true, "5", _rightClickedSearchResult.ObjectKey, "1");
                }
                else if (pVal.MenuUID == "BOY_63_17")
                {
                    FeedbackRightClicks++;
                    // For these Open Business Partner entries, the row key is first turned into a
                    // card code by the matching controller lookup (activity, payment, sales
                    // opportunity or service call). BOY_63_16, which is only added for rows of
                    // type 2, passes the key unchanged.
                    OpenCustomWindow("2561", false, "5", BusinessPartnerController.GetCardCodeFromActivity(_rightClickedSearchResult.ObjectKey), "1");
                }
                else if (pVal.MenuUID == FormType)
                {
                    FeedbackRightClicks++;
                    // FormType also serves as the menu id of the New Activity entry that
                    // EventRightClick adds for type 2 rows. The row key is written to item 9 of
                    // the new form, and no secondary field is visited.
                    NewCustomWindow("2563", "9", _rightClickedSearchResult.ObjectKey, null);
                }
                else if (pVal.MenuUID == "BOY_63_11")
                {
                    FeedbackRightClicks++;
                    // New-document entries belong to type 2 rows, whose key is passed as the card
                    // code. Each branch only supplies the menu id of the document form to open.
                    NewDocumentWithProvidedRightClickCardCode("2055");
                }
                else if (pVal.MenuUID == "BOY_63_04")
                {
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2053");
                }
                else if (pVal.MenuUID == "BOY_63_09")
                {
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2051");
                }
                else if (pVal.MenuUID == "BOY_63_06")
                {
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2049");
                }
                else if (pVal.MenuUID == "BOY_63_07")
                {
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2050");
                }
                else if (pVal.MenuUID == "BOY_63_14")
                {
                    FeedbackRightClicks++;
                    // New payment entries write the key into item 5, then pass focus through item
                    // 32 before it returns to the item that was active when the form opened.
                    NewCustomWindow("2817", "5", _rightClickedSearchResult.ObjectKey, "32");
                }
                else if (pVal.MenuUID == "BOY_63_13")
                {
                    FeedbackRightClicks++;
                    NewCustomWindow("2818", "5", _rightClickedSearchResult.ObjectKey, "32");
                }
                else if (pVal.MenuUID == "BOY_63_12")
                {
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2309");
                }
                else if (pVal.MenuUID == "BOY_63_05")
                {
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2308");
                }
                else if (pVal.MenuUID == "BOY_63_08")
                {
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2305");
                }
                else if (pVal.MenuUID == "BOY_63_10")
                {
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("2306");
                }
                else if (pVal.MenuUID == "BOY_63_33")
                {
                    FeedbackRightClicks++;
                    NewDocumentWithProvidedRightClickCardCode("39698");
                }
                else if (pVal.MenuUID == "BOY_63_15")
                {
                    FeedbackRightClicks++;
                    NewCustomWindow("2566", "9", _rightClickedSearchResult.ObjectKey, "11");
                }
                else if (pVal.MenuUID == "BOY_63_03")
                {
                    FeedbackRightClicks++;
                    NewCustomWindow("3587", "14", _rightClickedSearchResult.ObjectKey, "79");
                }
                else if (pVal.MenuUID == "BOY_63_23")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("2561", false, "5", BusinessPartnerController.GetCardCodeFromIncomingPayment(_rightClickedSearchResult.ObjectKey), "1");
                }
                else if (pVal.MenuUID == "BOY_63_16")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("2561", false, "5", _rightClickedSearchResult.ObjectKey, "1");
                }
                else if (pVal.MenuUID == "BOY_63_32")
                {
                    FeedbackRightClicks++;
                    // BOY_63_32 and BOY_63_31 are the entries added for document rows. The helpers
                    // they call switch on the stored object type to resolve the partner or the
                    // document number.
                    OpenBusinessPartnerForm();
                }
                else if (pVal.MenuUID == "BOY_63_31")
                {
                    FeedbackRightClicks++;
                    OpenDocument();
                }
                else if (pVal.MenuUID == "BOY_63_30")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("3590", false, "33", _rightClickedSearchResult.ObjectKey, "2");
                }
                else if (pVal.MenuUID == "BOY_63_22")
                {
                    FeedbackRightClicks++;
                    // Payment and production-order rows are searched by document number, so the
                    // row key is converted first. The true flag puts the opened form into find
                    // mode before the number is entered.
                    OpenCustomWindow("2817", true, "3", DocumentController.GetDocNumFromIncomingPayment(_rightClickedSearchResult.ObjectKey), "1");
                }
                else if (pVal.MenuUID == "BOY_63_19")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("3073", false, "5", _rightClickedSearchResult.ObjectKey, "1");
                }
                else if (pVal.MenuUID == "BOY_63_25")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("2561", false, "5", BusinessPartnerController.GetCardCodeFromOutgoingPayment(_rightClickedSearchResult.ObjectKey), "1");
                }
                else if (pVal.MenuUID == "BOY_63_24")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("2818", true, "3", DocumentController.GetDocNumFromOutgoingPayment(_rightClickedSearchResult.ObjectKey), "1");
                }
                else if (pVal.MenuUID == "BOY_63_27")
                {
                    FeedbackRightClicks++;
                    // For a production row, the item card is opened with an item code that
                    // ItemController derives from the production key, not with the key itself.
                    OpenCustomWindow("3073", false, "5", ItemController.GetItemCodeFromProduction(_rightClickedSearchResult.ObjectKey), "1");
                }
                else if (pVal.MenuUID == "BOY_63_26")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("4369", true, "18", DocumentController.GetDocNumFromProduction(_rightClickedSearchResult.ObjectKey), "1");
                }
                else if (pVal.MenuUID == "BOY_63_21")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("2561", false, "5", BusinessPartnerController.GetCardCodeFromSalesOpportunity(_rightClickedSearchResult.ObjectKey), "1");
                }
                else if (pVal.MenuUID == "BOY_63_20")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("2566", true, "74", _rightClickedSearchResult.ObjectKey, "1");
                }
                else if (pVal.MenuUID == "BOY_63_29")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("2561", false, "5", BusinessPartnerController.GetCardCodeFromServiceCall(_rightClickedSearchResult.ObjectKey), "1");
                }
                else if (pVal.MenuUID == "BOY_63_28")
                {
                    FeedbackRightClicks++;
                    OpenCustomWindow("3587", true, "12", _rightClickedSearchResult.ObjectKey, "9");
                }
            }
        }

        /// <summary>
        /// Checks the table for information about the document and opens the proper form
        /// </summary>
        private void OpenDocument()
        {
            string docNum, docTypeMenuUid;
            // Object types 203 and 204 use their own document-number lookup and a fixed menu. Any
            // other type must be numeric, because it is converted to an int and cast to
            // SAPbobsCOM.BoObjectTypes to find its menu. This holds for types 13 to 23, the only
            // other types for which EventRightClick offers this entry.
            switch (_rightClickedSearchResult.ObjectType)
            {
                case "204":
                    docNum = DocumentController.GetDocNumFromPurchaseDownPayment(_rightClickedSearchResult.ObjectKey);
                    docTypeMenuUid = "2330";
                    break;

                case "203":
                    docNum = DocumentController.GetDocNumFromSalesDownPayment(_rightClickedSearchResult.ObjectKey);
                    docTypeMenuUid = "2079";
                    break;

                default:
                    docNum = DocumentController.GetDocNumFromDocument(_rightClickedSearchResult.ObjectType, _rightClickedSearchResult.ObjectKey);
                    docTypeMenuUid = B1MenuItem.GetMenuUidFromObjectType((SAPbobsCOM.BoObjectTypes)Convert.ToInt32(_rightClickedSearchResult.ObjectType));
                    break;
            }

            // Every path ends the same way: find mode, the document number in item 8, and a click
            // on item 1.
            OpenCustomWindow(docTypeMenuUid, true, "8", docNum, "1");
        }

        /// <summary>
        /// Gets the card code of the business partner behind the right-clicked result and opens the business partner
        /// </summary>
        private void OpenBusinessPartnerForm()
        {
            string cardCode;
            // Object types 203 and 204 read the card code through dedicated
            // BusinessPartnerController calls. Every other document type uses DocumentController's
            // generic lookup by object type and key. The result is then searched on the partner
            // form, which is not switched to find mode.
            switch (_rightClickedSearchResult.ObjectType)
            {
                case "204":
                    cardCode = BusinessPartnerController.GetCardCodeFromPurchaseDownPayment(_rightClickedSearchResult.ObjectKey);
                    break;

                case "203":
                    cardCode = BusinessPartnerController.GetCardCodeFromSalesDownPayment(_rightClickedSearchResult.ObjectKey);
                    break;

                default:
                    cardCode = DocumentController.GetCardCodeFromDocument(_rightClickedSearchResult.ObjectType, _rightClickedSearchResult.ObjectKey);
                    break;
            }

            OpenCustomWindow("2561", false, "5", cardCode, "1");
        }

        /// <summary>
        /// Activates window by menu uid, fills in objectKey in the given field, and activates the find button
        /// </summary>
        /// <param name="menuUid"></param>
        /// <param name="needSwitchToFind"></param>
        /// <param name="objectKeyTarget"></param>
        /// <param name="objectKey"></param>
        /// <param name="findButtonUid"></param>
        private static void OpenCustomWindow(string menuUid, bool needSwitchToFind, string objectKeyTarget, string objectKey, string findButtonUid)
        {
            // B1Form.ActiveForm is read immediately after the menu is activated, so this relies on
            // the form opened by that menu being the active one at that moment.
            B1MenuItem.ActivateMenuItem(menuUid);

            var formToOpen = B1Form.ActiveForm;

            if (needSwitchToFind)
            {
                // The mode changes only when the caller passes true. It is set before the key is
                // written, so the value goes into a form that is already in find mode.
                formToOpen.Mode = BoFormMode.fm_FIND_MODE;
            }

            // objectKeyTarget is the item id of the edit text that receives the key, for example
            // "5" for the partner and item forms, "8" for documents and "3" for payments.
            formToOpen.EditTexts[objectKeyTarget].ValueAsString = objectKey;

            // Clicking the given button, item "1" in most calls here, runs the lookup with the
            // entered key.
            formToOpen.Buttons[findButtonUid].Click();
        }

        /// <summary>
        /// Activates window by menu uid, fills in objectKey in the needed field and deactivates it to execute required validation events
        /// </summary>
        /// <param name="menuUid"></param>
        /// <param name="objectKeyTargetUid"></param>
        /// <param name="objectKey"></param>
        private static void NewCustomWindow(string menuUid, string objectKeyTargetUid, string objectKey, string secondaryField)
        {
            B1MenuItem.ActivateMenuItem(menuUid);

            var objectViewForm = B1Form.ActiveForm;

            // The active item is remembered before the key is written and restored afterwards.
            string activeItemBeforeOpeningOrder = objectViewForm.ActiveItem;
            objectViewForm.EditTexts[objectKeyTargetUid].ValueAsString = objectKey;
            if (secondaryField != null)
            {
                // With a secondaryField, focus passes through that item before returning. With
                // null, as in the New Activity branch, only the return step runs.
                objectViewForm.ActiveItem = secondaryField;
            }
            objectViewForm.ActiveItem = activeItemBeforeOpeningOrder;
        }

        /// <summary>
        /// Activates the window in "Find Mode", enters the doc number of the provided object key and clicks the find button hence opening the searched object
        /// </summary>
        /// <param name="objectKey"></param>
        private static void OpenSalesDownPayment(string objectKey)
        {
            bool isClosed;
            // The out flag picks the menu: 2071 when the down payment is closed, 2079 otherwise.
            // The form is then switched to find mode, the integer document number goes into item
            // 8, and item 1 is clicked.
            var docnum = DocumentController.GetDocNumFromSalesDownPayment(objectKey, out isClosed);

            if (isClosed)
            {
                B1MenuItem.ActivateMenuItem("2071");
            }

            else
            {
                B1MenuItem.ActivateMenuItem("2079");
            }

            var formToOpen = B1Form.ActiveForm;
            formToOpen.SwitchToFind();
            formToOpen.EditTexts["8"].ValueAsInteger = docnum;
            formToOpen.Buttons["1"].Click();
        }

        /// <summary>
        /// Activates the window in "Find Mode", enters the doc number of the provided object key and clicks the find button hence opening the searched object
        /// </summary>
        /// <param name="objectKey"></param>
        private static void OpenPurchaseDownPayment(string objectKey)
        {
            bool isClosed;
            // Works like the sales variant but uses the purchase-side lookup: 2317 when closed,
            // 2330 otherwise. 2330 is also the menu OpenDocument uses for type 204.
            var docnum = DocumentController.GetDocNumFromPurchaseDownPayment(objectKey, out isClosed);

            if (isClosed)
            {
                B1MenuItem.ActivateMenuItem("2317");
            }

            else
            {
                B1MenuItem.ActivateMenuItem("2330");
            }

            var formToOpen = B1Form.ActiveForm;
            formToOpen.SwitchToFind();
            formToOpen.EditTexts["8"].ValueAsInteger = docnum;
            formToOpen.Buttons["1"].Click();
        }

        #endregion

        #region Form setup
        /// <summary>
        /// Builds the form layout once. If a saved XML definition exists, it is loaded and returned
        /// unchanged. Otherwise every data source and item is created, placed and saved with
        /// SaveToXML, so later calls take the XML path. Layout changes made in this method
        /// therefore only appear when no saved definition is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            var searchForm = B1Form.GetFromXml(FormType);

            if (searchForm == null)
            {
                // 500 by 500 is only the starting size. ResizeComponentsOnSearchForm later sizes
                // the search box, grid and rectangle from the form's actual width and height.
                searchForm = new B1Form("B1 Search", FormType, BoFormBorderStyle.fbs_Fixed, 500, 500, false);
                // The Advanced caption is listed before General. EventItem maps folder BOY_63P_0
                // to the Advanced pane and BOY_63P_1 to the Main pane.
                var tabNames = new TabNames { SboTranslation.Advanced, SboTranslation.General };

                #region Datasources

                // Search term, custom search code and search type use long text. The option flags
                // added later are one-character short texts that are read and written as booleans.
                searchForm.UserDatasources.Add(Userdatasource.Search, BoDataType.dt_LONG_TEXT);
                searchForm.UserDatasources.Add(Userdatasource.CustomSearchCode, BoDataType.dt_LONG_TEXT);
                searchForm.UserDatasources.Add(Userdatasource.SearchType, BoDataType.dt_LONG_TEXT);
                // One-character flag that FillWithValuesFrom sets once it has created the data
                // sources and checkboxes for custom searches. Later fills reuse those instead of
                // adding them again.
                searchForm.UserDatasources.Add(Userdatasource.HasLoadedCustomSearches, BoDataType.dt_SHORT_TEXT, 1);

                #endregion

                #region Main Pane

                // Items are created first and positioned near the end of this method, because
                // placement calls such as PlaceBelow and PlaceRightTo need the items they refer
                // to.
                var staticTextSearch = searchForm.StaticTexts.AddToPane(PaneLevel.Main, StaticText.Search, SboTranslation.Search, 60);
                var searchTextBox = searchForm.EditTexts.AddToPane(
                    PaneLevel.Main,
                    EditText.Search,
                    SboTranslation.Search,
                    Userdatasource.Search);

                var tipLabel = searchForm.StaticTexts.AddToPane(PaneLevel.Main, StaticText.Tip, Translation.TipRightClickResultsForMoreOptions, 200);
                tipLabel.ForeColorEx = System.Drawing.Color.Maroon;

                #region Also search closed data

                searchForm.UserDatasources.Add(Userdatasource.AlsoSearchClosedData, BoDataType.dt_SHORT_TEXT, 1);
                // The two main-pane checkboxes are bound to one-character data sources.
                // GetSearchOptions and FillWithValuesFrom go through these data sources, not
                // through the checkboxes themselves.
                var alsoClosedDataCheckbox = searchForm.CheckBoxes.AddToPane(
                    PaneLevel.Main,
                    Checkbox.AlsoSearchClosedData,
                    Translation.AlsoClosedData,
                    Userdatasource.AlsoSearchClosedData,
                    110);
                #endregion

                #region Only search my data

                searchForm.UserDatasources.Add(Userdatasource.OnlySearchMyData, BoDataType.dt_SHORT_TEXT, 1);
                var onlyMyDataCheckbox = searchForm.CheckBoxes.AddToPane(
                    PaneLevel.Main,
                    Checkbox.OnlySearchMyData,
                    Translation.OnlySearchMyData,
                    Userdatasource.OnlySearchMyData,
                    125);
                #endregion

                #region Search Results

                #region Date Range

                #region Static texts
                var dateFrom = searchForm.StaticTexts.AddToPane(
                    PaneLevel.Main,
                    StaticText.DateFrom,
                    SboTranslation.From,
                    45);

                var dateTo = searchForm.StaticTexts.AddToPane(
                    PaneLevel.Main,
                    StaticText.DateTo,
                    SboTranslation.To,
                    45);
                #endregion

                #region EditTexts

                #region Datasources
                // Date data sources read as DateTime.MinValue when empty. GetSearchOptions relies
                // on this to detect an unset To date.
                searchForm.UserDatasources.Add(Userdatasource.DateFrom, BoDataType.dt_DATE);
                searchForm.UserDatasources.Add(Userdatasource.DateTo, BoDataType.dt_DATE);
                #endregion

                var fromTextBox = searchForm.EditTexts.AddToPane(
                    PaneLevel.Main,
                    EditText.DateFrom,
                    SboTranslation.From,
                    Userdatasource.DateFrom,
                    60);

                var toTextBox = searchForm.EditTexts.AddToPane(
                    PaneLevel.Main,
                    EditText.DateTo,
                    SboTranslation.To,
                    Userdatasource.DateTo,
                    60);
                #endregion

                // FromPane is raised to 999 for the date labels and boxes. This class only
                // switches the form between panes 1 and 2. Their data sources are still read by
                // GetSearchOptions and written by FillWithValuesFrom.
                dateFrom.FromPane = 999;
                dateTo.FromPane = 999;
                fromTextBox.FromPane = 999;
                toTextBox.FromPane = 999;
                #endregion

                #region Searchresult grid
                // Type (100 characters) and Result (ft_Text, size -1) are shown. ObjectType (20)
                // and Key (254) are hidden and read by the link-arrow and right-click handlers.
                // Type is added first, so it is the column the grid groups by when WorkerClass
                // sets CollapseLevel to 1.
                var dataTable = searchForm.DataTables.Add(Datatable.Result.Uid);
                dataTable.Columns.Add(Datatable.Result.Columns.Type, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(Datatable.Result.Columns.Result, BoFieldsType.ft_Text, -1);
                dataTable.Columns.Add(Datatable.Result.Columns.ObjectType, BoFieldsType.ft_AlphaNumeric, 20);
                dataTable.Columns.Add(Datatable.Result.Columns.Key, BoFieldsType.ft_Text, 254);

                var resultGrid = searchForm.Grids.Add(Grid.Result, dataTable, 0, 0, BoMatrixSelect.ms_Auto);
                // The grid is made read-only; rows are only written through its data table by
                // WorkerClass.
                resultGrid.Enabled = false;
                resultGrid.Panelevel(PaneLevel.Main);
                resultGrid.Columns[Datatable.Result.Columns.Key].Visible = false;
                resultGrid.Columns[Datatable.Result.Columns.ObjectType].Visible = false;
                #endregion
                #endregion

                #region Bottom Buttons

                #region Expand / Collapse
                // The collapse and expand buttons are only created here. Their position is set
                // after ResizeComponentsOnSearchForm, because it depends on the grid's final size.
                var collapseButton = searchForm.Buttons.Add(Buttons.Collapse, SboTranslation.Collapse);
                collapseButton.Panelevel(PaneLevel.Main);

                var expandButton = searchForm.Buttons.Add(Buttons.Expand, SboTranslation.Expand);
                expandButton.Panelevel(PaneLevel.Main);
                #endregion

                #region Save as default
                // The save-as-default button goes to the bottom right with width 250. Its press is
                // handled in EventItem through GetSearchOptions and
                // SearchOptionsController.SaveAsDefault.
                searchForm.Buttons.AddBottomRight(Buttons.SaveAsDefault, Translation.SaveAsDefaultSearch, 250);
                #endregion

                #endregion

                #endregion

                #region Advanced Pane

                #region Search Options

                #region Datasources

                // One data source per fixed search area, each read as a boolean. Custom searches
                // get their own data sources at run time in FillWithValuesFrom.
                searchForm.UserDatasources.Add(Userdatasource.BusinessPartners, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.Items, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.Activities, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.ApDocuments, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.ArDocuments, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.ApDocumentLines, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.ArDocumentLines, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.Employees, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.Production, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.SalesOpportunities, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.ServiceCalls, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.IncomingPayments, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.OutgoingPayments, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.ServiceContract, BoDataType.dt_SHORT_TEXT, 1);
                searchForm.UserDatasources.Add(Userdatasource.CustomerEquipmentCard, BoDataType.dt_SHORT_TEXT, 1);

                #endregion

                #region Checkboxes

                var businessPartners = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.BusinessPartners, SboTranslation.BusinessPartners, Userdatasource.BusinessPartners);
                var items = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.Items, SboTranslation.Items, Userdatasource.Items);
                var activities = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.Activities, SboTranslation.Activities, Userdatasource.Activities);
                var salesOpportunities = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.SalesOpportunities, SboTranslation.SalesOpportunities, Userdatasource.SalesOpportunities);
                var arDocuments = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.ArDocuments, SboTranslation.ArDocuments, Userdatasource.ArDocuments);
                var arDocumentLines = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.ArDocumentLines, Translation.ArDocumentLines, Userdatasource.ArDocumentLines);
                var apDocuments = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.ApDocuments, SboTranslation.ApDocuments, Userdatasource.ApDocuments);
                var apDocumentLines = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.ApDocumentLines, Translation.ApDocumentLines, Userdatasource.ApDocumentLines);
                var production = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.Production, SboTranslation.Production, Userdatasource.Production);
                var incomingPayments = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.IncomingPayments, SboTranslation.IncomingPayments, Userdatasource.IncomingPayments);
                var outgoingPayments = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.OutgoingPayments, SboTranslation.OutgoingPayments, Userdatasource.OutgoingPayments);
                var serviceCalls = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.ServiceCalls, SboTranslation.ServiceCalls, Userdatasource.ServiceCalls);
                var serviceContract = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.ServiceContract, SboTranslation.ServiceContract, Userdatasource.ServiceContract);
                var customerEquipmentCard = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.CustomerEquipmentCard, SboTranslation.CustomerEquipmentCard, Userdatasource.CustomerEquipmentCard);
                var employees = searchForm.CheckBoxes.AddToPane(PaneLevel.Advanced, Checkbox.Employees, SboTranslation.Employees, Userdatasource.Employees);

                // Every fixed checkbox gets width 150 and is moved to -50, -50. FillWithValuesFrom
                // later places only those whose code GetDefaultSearches returns, so any other
                // checkbox keeps this position.
                var checkboxes = new List<B1CheckBox>
                {
                    businessPartners,
                    items,
                    activities,
                    salesOpportunities,
                    arDocuments,
                    arDocumentLines,
                    apDocuments,
                    apDocumentLines,
                    production,
                    incomingPayments,
                    outgoingPayments,
                    serviceCalls,
                    serviceContract,
                    customerEquipmentCard,
                    employees,
                };

                foreach (var checkbox in checkboxes)
                {
                    checkbox.Width = 150;
                    checkbox.Move(-50, -50);
                }

                #endregion

                #endregion

                #region Tip
                // The underlined Search criteria label is the anchor below which
                // FillWithValuesFrom stacks the checkboxes.
                var searchCriteriaLabel = searchForm.StaticTexts.AddToPane(PaneLevel.Advanced, StaticText.SearchCriteria, Translation.SearchCriteria);
                searchCriteriaLabel.TextStyle = BoTextStyle.ts_UNDERLINE;

                var tipLabelLine1 = searchForm.StaticTexts.AddToPane(PaneLevel.Advanced, StaticText.AdvancedTipLine1, "NB: Search automatically include UDFs in the search,", 400);
                tipLabelLine1.ForeColorEx = System.Drawing.Color.Maroon;

                var tipLabelLine2 = searchForm.StaticTexts.AddToPane(PaneLevel.Advanced, StaticText.AdvancedTipLine2, "but only UDFs of type Alpha-Regular and Numeric (Text fields are not searchable).", 450);
                tipLabelLine2.ForeColorEx = System.Drawing.Color.Maroon;

                // This label works as a link: EventItem reacts to presses on it by activating the
                // configuration menu when that menu exists.
                var tipLabelLine3 = searchForm.StaticTexts.AddToPane(PaneLevel.Advanced, StaticText.AdvancedTipCustomSearchLink, "If you wish to search other things please create a custom search.", 300);
                tipLabelLine3.ForeColorEx = System.Drawing.Color.Blue;
                tipLabelLine3.TextStyle = BoTextStyle.ts_UNDERLINE;
                #endregion

                #region Search options

                // The Search button combo is bound to the SearchType data source. That is how
                // EventItem reads the chosen search type on a combo select.
                var searchOptions = searchForm.ButtonComboboxes.AddOk(Buttons.Search, true, Userdatasource.SearchType);

                searchForm.Buttons.AddCancel();

                #endregion

                #endregion

                // The folders are added after all pane items exist. On the Main pane, the search
                // label is moved to 15, 35 and the box, checkboxes and grid are chained from it.
                searchForm.Folders.AddRange(FolderPrefix, tabNames, 400, 0, 5, 5);

                searchForm.StaticTexts[StaticText.Search].Move(15, 35);

                searchForm.EditTexts[EditText.Search].PlaceRightTo(staticTextSearch);
                searchForm.StaticTexts[StaticText.Search].LinkTo(searchTextBox);

                onlyMyDataCheckbox.PlaceBelow(staticTextSearch, 5);

                alsoClosedDataCheckbox.PlaceRightTo(onlyMyDataCheckbox);

                resultGrid.PlaceBelow(onlyMyDataCheckbox, 5);

                // The tip sits 17 above the Search button and is shifted 10 to the right. On the
                // Advanced pane, the three tip lines are stacked upward from the custom-search
                // link, which sits 20 above the same button.
                tipLabel.PlaceAboveEx(Buttons.Search, 17);
                tipLabel.Move(10, 0);

                searchCriteriaLabel.Move(15, 35);
                tipLabelLine3.PlaceAboveEx(searchOptions, 20);
                tipLabelLine3.Left = searchCriteriaLabel.Left;
                tipLabelLine2.PlaceAboveEx(tipLabelLine3);
                tipLabelLine1.PlaceAboveEx(tipLabelLine2);

                // Resize runs before the collapse button is placed, because that position comes
                // from the grid's final left, width, top and height. With the 500 by 500 form and
                // scale 1, the grid becomes 460 wide and 330 high. The collapse button then ends 5
                // short of the grid's right edge and sits 5 below its bottom.
                ResizeComponentsOnSearchForm(searchForm);

                collapseButton.Move(
                    resultGrid.Left + resultGrid.Width - collapseButton.Width - 5,
                    resultGrid.Top + resultGrid.Height + 5);

                expandButton.PlaceLeftTo(collapseButton);

                // The date controls are laid out right to left. The To box ends at the search
                // box's right edge, on the checkbox row, and each item to its left is placed
                // against the previous one.
                toTextBox.Move(searchTextBox.Left + searchTextBox.Width - toTextBox.Width, alsoClosedDataCheckbox.Top);
                dateTo.PlaceLeftTo(toTextBox);
                fromTextBox.PlaceLeftTo(dateTo);
                dateFrom.PlaceLeftTo(fromTextBox);

                dateFrom.LinkTo(fromTextBox);
                dateTo.LinkTo(toTextBox);

                searchForm.AddSupportForHebrewLanguage();

                // Saved only after every item exists and is placed, so later opens load this exact
                // layout from XML.
                searchForm.SaveToXML();
            }

            return searchForm;
        }
        #endregion

        #region Form actions

        /// <summary>
        /// Entry point that shows the form with a given term and search type. code is written to
        /// CustomSearchCode before ExecuteSearch, which reads it back for SearchType.Custom. Grid
        /// setup, the switch to the Main folder and the first search all run inside Freeze, and
        /// focus moves to the search box only after the freeze ends.
        /// </summary>
        public static void OpenForm(string searchString, SearchType searchType, string code)
        {
            var formToOpen = DesignForm();

            var searchComboBoxButton = formToOpen.ButtonComboboxes[Buttons.Search];
            searchComboBoxButton.ExpandType = BoExpandType.et_DescriptionOnly;

            // The combo shows descriptions only. Its valid values are reloaded on every open, so
            // changes to the available searches appear the next time the form opens.
            var search = SearchOptionsController.GetSingleSearchValidValues();
            searchComboBoxButton.SetValidValues(search);

            formToOpen.UserDatasources[Userdatasource.SearchType].ValueAsString = Convert.ToInt32(SearchType.Normal).ToString();
            formToOpen.UserDatasources[Userdatasource.CustomSearchCode].ValueAsString = code;

            using (formToOpen.Freeze())
            {
                ResizeComponentsOnSearchForm(formToOpen);

                //Setup grid
                var searchResultGrid = formToOpen.Grids[Grid.Result];
                searchResultGrid.Columns[Datatable.Result.Columns.Type].Title = SboTranslation.Type;
                searchResultGrid.Columns[Datatable.Result.Columns.Result].Title = string.Empty;
                // Linked object type "1" gives the Result column its link arrows. Which form
                // actually opens is decided in EventItem from the hidden ObjectType column.
                searchResultGrid.EditTextColumns[Datatable.Result.Columns.Result].LinkedObjectType = "1";

                formToOpen.Folders[$"{FolderPrefix}_{PaneLevel.Main}"].Click();
                searchResultGrid.AutoResizeColumns();

                // The term is set through the data source just before ExecuteSearch, which reads
                // it back through the edit text's data-source value.
                formToOpen.UserDatasources[Userdatasource.Search].ValueAsString = searchString;

                ExecuteSearch(formToOpen, searchType, true);
            }
            formToOpen.EditTexts[EditText.Search].Focus();
        }

        /// <summary>
        /// Runs one search for the form. Web search types are handed off and return early.
        /// Otherwise the options may be refilled from stored values, the Main pane is shown, and a
        /// non-empty term starts a background thread. An empty term still refills the options and
        /// switches panes, but starts nothing.
        /// </summary>
        private static void ExecuteSearch(B1Form eventForm, SearchType searchType, bool fillWithValues)
        {
            // The term is passed through StringHelper.PrepareAsSqlValue before either the web
            // search or the database search uses it.
            var searchString = StringHelper.PrepareAsSqlValue(eventForm.EditTexts[EditText.Search].GetDataSourceValueAsString());

            if (WebSearchController.IsWebSearch(searchType))
            {
                WebSearchController.DoWebSearch(searchType, searchString);
                return;
            }

            // code stays empty for every type except Custom, so GetSingleSearchOption receives a
            // code only for custom searches.
            var code = string.Empty;
            if (searchType == SearchType.Custom)
            {
                code = eventForm.UserDatasources[Userdatasource.CustomSearchCode].ValueAsString;
            }

            if (fillWithValues)
            {
                #region Get search

                // Normal loads the user's default options, as saved by the save-as-default button.
                // Any other type loads that single search's stored options.
                var search = searchType == SearchType.Normal
                             ? SearchOptionsController.GetUserDefault()
                             : SearchOptionsController.GetSingleSearchOption(searchType, code);

                #endregion

                FillWithValuesFrom(eventForm, search);
            }

            // Results appear on the Main pane, so a search started from the Advanced pane clicks
            // the Main folder first.
            if (eventForm.PaneLevel != PaneLevel.Main)
            {
                eventForm.Folders[$"{FolderPrefix}_{PaneLevel.Main}"].Click();
            }

            if (!string.IsNullOrEmpty(searchString))
            {
                FeedbackSearches++;
                // GetSearchOptions runs here on the calling thread, so the worker gets the
                // checkbox and date values as they were at start. Changes made after the thread
                // starts do not affect this search.
                var thread = new Thread(new WorkerClass(eventForm, GetSearchOptions(eventForm), searchString).Search);
                thread.Start();
            }
        }

        /// <summary>
        /// Carries one search onto a background thread. The form, its unique id, the options and
        /// the term are fixed at construction. The id is kept separately so the worker can check
        /// with IsFormOpen whether the form was closed while the query ran.
        /// </summary>
        private class WorkerClass
        {
            private readonly string _formUid;
            private readonly B1Form _eventForm;
            private readonly SearchOptions _searchOptions;
            private readonly string _searchTerm;

            public WorkerClass(B1Form eventForm, SearchOptions searchOptions, string searchTerm)
            {
                _eventForm = eventForm;
                _formUid = eventForm.UniqueID;
                _eventForm = eventForm;
                _searchOptions = searchOptions;
                _searchTerm = searchTerm;
            }

            /// <summary>
            /// Disables the inputs and runs SearchController.DoSearch, with status updates routed
            /// through DisplayNotification. The rows are written into the grid only if the form is
            /// still open and the search was not cancelled. The finally block always clears
            /// SearchCanceled and re-enables the inputs, including the Search button that the close
            /// handler in EventItem checks.
            /// </summary>
            public void Search()
            {
                try
                {
                    EnableDisableData(false);

                    var search = new SearchController(_searchOptions, _searchTerm);
                    search.Notify += DisplayNotification;
                    var queryResult = search.DoSearch();

                    if (B1Form.IsFormOpen(_formUid, false) && !SearchController.SearchCanceled)
                    {
                        try
                        {
                            using (_eventForm.Freeze())
                            {
                                var searchResultGrid = _eventForm.Grids[Grid.Result];
                                var resultDataTable = searchResultGrid.DataTable;

                                // CollapseLevel is set to 0 before the table is cleared and
                                // refilled, so rows go into an ungrouped table. It is set to 1
                                // afterwards to regroup, and ExpandGridOn then opens every group.
                                searchResultGrid.CollapseLevel = 0;
                                resultDataTable.Rows.Clear();

                                // The result is turned into an array once, so Count and the loop
                                // do not enumerate the query twice. Rows.Add(n) appends n rows in
                                // one call; for example, 12 results give rows 0 to 11, filled by
                                // the running index.
                                var result = queryResult as SearchResultLine[] ??
                                             queryResult.ToArray();

                                resultDataTable.Rows.Add(result.Count());

                                var index = 0;
                                foreach (var searchResultLine in result)
                                {
                                    resultDataTable.SetValue(Datatable.Result.Columns.Key, index,
                                                             searchResultLine.ObjectKey);

                                    resultDataTable.SetValue(Datatable.Result.Columns.ObjectType, index,
                                                             searchResultLine.ObjectType);

                                    resultDataTable.SetValue(Datatable.Result.Columns.Result, index,
                                                             searchResultLine.ResultString);

                                    resultDataTable.SetValue(Datatable.Result.Columns.Type, index,
                                                             searchResultLine.TypeString);

                                    index++;
                                }

                                Notification.StatusbarClear();
                                searchResultGrid.CollapseLevel = 1;
                                searchResultGrid.AutoResizeColumns();
                                ExpandGridOn(_eventForm);
                            }

                            Notification.StatusbarSuccess(Translation.ExecutingSearch + " " + Translation.OkBoxed);
                        }
                        catch (Exception exception)
                        {
                            // Errors while filling the grid are caught here and logged, so they
                            // show a display-error message rather than the generic search-error
                            // message from the outer catch.
                            Log.WriteDefaultLogEntry($"Error displaying B1 Search data: {exception}");
                            Notification.MessageBox(Translation.ErrorDisplayingSearchResult);
                        }
                    }
                    else
                    {
                        // Reached when the form has been closed or the search was cancelled; only
                        // the cancelled case shows a warning.
                        Notification.StatusbarClear();

                        if (SearchController.SearchCanceled)
                        {
                            Notification.StatusbarWarning(Translation.SearchCanceled);
                        }
                    }
                }
                catch (SqlErrorException sqlException)
                {
                    // SQL errors raised by the search open SqlErrorForm. Any other exception is
                    // reported in a message box.
                    SqlErrorForm.OpenForm(sqlException);
                }
                catch (Exception exception)
                {
                    Notification.MessageBox($"Error executing search: {exception.Message}");
                }
                finally
                {
                    SearchController.SearchCanceled = false;
                    EnableDisableData(true);
                }
            }

            /// <summary>
            /// Toggles every input that changes the search options, plus the collapse, expand, save
            /// and Search buttons. The Search button's Enabled state is what EventItem reads to
            /// tell that a search is running. Nothing is toggled once the form is closed.
            /// </summary>
            private void EnableDisableData(bool enabled)
            {
                if (B1Form.IsFormOpen(_formUid, false))
                {
                    _eventForm.EditTexts[EditText.DateFrom].Enabled = enabled;
                    _eventForm.EditTexts[EditText.DateTo].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.Activities].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.AlsoSearchClosedData].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ApDocumentLines].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ApDocuments].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ArDocuments].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ArDocumentLines].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.BusinessPartners].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.Employees].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.IncomingPayments].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.Items].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.OnlySearchMyData].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.OutgoingPayments].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.Production].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.SalesOpportunities].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ServiceCalls].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.ServiceContract].Enabled = enabled;
                    _eventForm.CheckBoxes[Checkbox.CustomerEquipmentCard].Enabled = enabled;
                    _eventForm.Buttons[Buttons.Collapse].Enabled = enabled;
                    _eventForm.Buttons[Buttons.Expand].Enabled = enabled;
                    _eventForm.Buttons[Buttons.SaveAsDefault].Enabled = enabled;
                    _eventForm.Buttons[Buttons.Search].Enabled = enabled;
                    
                    // Custom-search checkboxes use the id C followed by the customization code,
                    // the same id FillWithValuesFrom gives them when it creates them.
                    foreach (var searchCustomization in SearchOptionsController.GetCustomSearches())
                    {
                        _eventForm.CheckBoxes[$"C{searchCustomization.Code}"].Enabled = enabled;
                    }
                }
            }

            /// <summary>
            /// Maps SearchController notifications to the status bar. A NotificationType other than
            /// these four throws ArgumentOutOfRangeException; it is raised during DoSearch and so
            /// lands in the outer catch of Search.
            /// </summary>
            private static void DisplayNotification(object sender, NotificationEventArgs e)
            {
                switch (e.Type)
                {
                    case NotificationType.Success:
                        Notification.StatusbarSuccess(e.Message);
                        break;

                    case NotificationType.Warning:
                        Notification.StatusbarWarning(e.Message);
                        break;

                    case NotificationType.Error:
                        Notification.StatusbarError(e.Message);
                        break;

                    case NotificationType.Clear:
                        Notification.StatusbarClear();
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Item ids of the form's buttons. Search is the button combo bound to the SearchType data
        /// source.
        /// </summary>
        private struct Buttons
        {
            public const string Search = "BOY_3";
            public const string Expand = "BOY_7";
            public const string Collapse = "BOY_8";
            public const string SaveAsDefault = "BOY_63_32";
        }

        /// <summary>
        /// Item ids of the fixed option checkboxes. Each is bound to the Userdatasource entry of
        /// the same name, which is where values are read and written.
        /// </summary>
        private struct Checkbox
        {
            public const string BusinessPartners = "BOY_63_02";
            public const string Items = "BOY_63_03";
            public const string Employees = "BOY_63_04";
            public const string Production = "BOY_63_05";
            public const string ArDocuments = "BOY_63_06";
            public const string ApDocuments = "BOY_63_07";
            public const string SalesOpportunities = "BOY_63_08";
            public const string ServiceCalls = "BOY_63_09";
            public const string Activities = "BOY_63_10";
            public const string IncomingPayments = "BOY_63_11";
            public const string OutgoingPayments = "BOY_63_12";
            public const string AlsoSearchClosedData = "BOY_63_24";
            public const string OnlySearchMyData = "BOY_63_25";
            public const string ArDocumentLines = "BOY_63_37";
            public const string ApDocumentLines = "BOY_63_38";
            public const string ServiceContract = "BOY_63_42";
            public const string CustomerEquipmentCard = "BOY_63_43";
        }

        /// <summary>
        /// Id of the result data table and its four columns in creation order: Type, Result,
        /// ObjectType and Key.
        /// </summary>
        private struct Datatable
        {
            public struct Result
            {
                public const string Uid = "BOY_6";

                public struct Columns
                {
                    public const string Type = "BOY_6a";
                    public const string Result = "BOY_6b";
                    public const string ObjectType = "BOY_6c";
                    public const string Key = "BOY_6d";
                }
            }
        }

        private struct EditText
        {
            public const string Search = "BOY_2";
            public const string DateFrom = "BOY_63_30";
            public const string DateTo = "BOY_63_31";
        }

        private struct Grid
        {
            public const string Result = "BOY_5";
        }

        /// <summary>
        /// Pane numbers for the two folders. Items added with Main appear with the General tab's
        /// folder, and items added with Advanced with the Advanced tab's.
        /// </summary>
        private struct PaneLevel
        {
            public const int Main = 1;
            public const int Advanced = 2;
        }

        private struct StaticText
        {
            public const string Search = "BOY_1";
            public const string SearchCriteria = "BOY_63_00";
            public const string DateFrom = "BOY_63_28";
            public const string DateTo = "BOY_63_29";
            public const string Tip = "BOY_63_46";
            public const string AdvancedTipLine1 = "Boy_S1";
            public const string AdvancedTipLine2 = "Boy_S2";
            public const string AdvancedTipCustomSearchLink = "Boy_S3";
        }

        /// <summary>
        /// Data source ids bound to the inputs. Custom searches add more data sources at run time,
        /// each using its customization code as its id, and GetCustomSearches reads them by that
        /// code.
        /// </summary>
        private struct Userdatasource
        {
            public const string Search = "BOY_4";
            public const string BusinessPartners = "BOY_63_13";
            public const string Items = "BOY_63_14";
            public const string Employees = "BOY_63_15";
            public const string Production = "BOY_63_16";
            public const string ArDocuments = "BOY_63_17";
            public const string ApDocuments = "BOY_63_18";
            public const string SalesOpportunities = "BOY_63_19";
            public const string ServiceCalls = "BOY_63_20";
            public const string Activities = "BOY_63_21";
            public const string IncomingPayments = "BOY_63_22";
            public const string OutgoingPayments = "BOY_63_23";
            public const string AlsoSearchClosedData = "BOY_63_26";
            public const string OnlySearchMyData = "BOY_63_27";
            public const string DateFrom = "BOY_63_33";
            public const string DateTo = "BOY_63_34";
            public const string ArDocumentLines = "BOY_63_35";
            public const string ApDocumentLines = "BOY_63_36";
            public const string SearchType = "BOY_63_39";
            public const string ServiceContract = "BOY_63_40";
            public const string CustomerEquipmentCard = "BOY_63_41";
            public const string CustomSearchCode = "BOY_63_44";
            public const string HasLoadedCustomSearches = "BOY_63_45";
        }

        private static void CollapseGridOn(B1Form searchForm)
        {
            // Collapses every group of the result grid; it runs on the Collapse button.
            searchForm.Grids[Grid.Result].Rows.CollapseAll();
        }

        private static void ExpandGridOn(B1Form searchForm)
        {
            // Expands every group. It runs on the Expand button and after each successful search
            // in WorkerClass, so new results are shown open.
            searchForm.Grids[Grid.Result].Rows.ExpandAll();
        }

        /// <summary>
        /// Lays out the search label, search box, result grid and folder rectangle from the form's
        /// current size multiplied by the client's FormScalingFactor, truncating each scaled
        /// constant to an int. With factor 1.25 and width 600, the label moves to 18, the box to
        /// left 100 with width 450, and the grid to width 550. A form with no items returns at
        /// once, and any failure is logged at Info level instead of thrown.
        /// </summary>
        private static void ResizeComponentsOnSearchForm(B1Form searchForm)
        {
            if (searchForm.Items.Count == 0)
            {
                return;
            }

            try
            {
                using (searchForm.Freeze())
                {
                    double sizeMultiplier = ClientConfiguration.CurrentConfiguration.FormScalingFactor;
                    searchForm.StaticTexts[StaticText.Search].Left = (int) (15*sizeMultiplier);
                    var searchTextbox = searchForm.EditTexts[EditText.Search];
                    searchTextbox.Width = searchForm.Width - (int) (120*sizeMultiplier);
                    searchTextbox.Left = (int) (80*sizeMultiplier);

                    var resultGrid = searchForm.Grids[Grid.Result];
                    resultGrid.Width = searchForm.Width - (int) (40*sizeMultiplier);
                    // Height shrinks by the scaled 170. For example, at scale 1 a 500-high form
                    // gives a 330-high grid.
                    resultGrid.Height = searchForm.Height - (int) (170*sizeMultiplier);
                    resultGrid.AutoResizeColumns();

                    // The rectangle is found by the folder prefix and stretched to the form, 25
                    // narrower and 88 shorter after scaling.
                    var rectangock = searchForm.Rectangles[FolderPrefix];
                    rectangock.Left = (int) (5*sizeMultiplier);
                    rectangock.Width = searchForm.Width - (int) (25*sizeMultiplier);
                    rectangock.Height = searchForm.Height - (int) (88*sizeMultiplier);
                }
            }
            catch (Exception exception)
            {
                Log.WriteDefaultLogEntry("Issue resizeing B1 Search form: " + exception, LogEntryType.Info);
            }
        }
        
        /// <summary>
        /// Opens the document form for menuUid, focuses edit text "4" and writes the right-clicked
        /// key into it. Focus then moves to item "54" and back to the item that was active when the
        /// form opened, so item "4" loses focus after the value is set. It reads
        /// _rightClickedSearchResult, so the before pass of EventRightClick must already have run.
        /// </summary>
        private void NewDocumentWithProvidedRightClickCardCode(string menuUid)
        {
            B1MenuItem.ActivateMenuItem(menuUid);

            var objectViewForm = B1Form.ActiveForm;

            string activeItemBeforeOpeningOrder = objectViewForm.ActiveItem;

            objectViewForm.EditTexts["4"].Focus();
            objectViewForm.EditTexts["4"].ValueAsString = _rightClickedSearchResult.ObjectKey;

            objectViewForm.ActiveItem = "54";

            objectViewForm.ActiveItem = activeItemBeforeOpeningOrder;
        }
        #endregion

        /// <summary>
        /// Runs twice per right-click. The before pass records the row and adds the context-menu
        /// entries for its object type; the after pass runs the same switch to remove them again.
        /// Adding and removing therefore use the same object type and partner checks. The added
        /// entries are handled in EventMenu.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (eventForm.TypeEx == FormType)
            {
                if (pVal.ItemUid == Grid.Result && pVal.Row != -1)
                {
                    var rowIndex = -1;

                    try
                    {
                        rowIndex = eventForm.Grids[Grid.Result].GetDataTableRowIndex(pVal.Row);
                    }
                    catch (COMException)
                    {
                        //Some times the row id is -1, causing a COM exception. Catch and ignore it.
                    }

                    // A row index of -1 means no data-table row was found, so no menu entries are
                    // added or removed for that click.
                    if (rowIndex != -1)
                    {
                        var dataTable = eventForm.DataTables[Datatable.Result.Uid];

                        var objectType = dataTable.GetValueAsString(Datatable.Result.Columns.ObjectType, rowIndex);
                        var key = dataTable.GetValueAsString(Datatable.Result.Columns.Key, rowIndex);

                        if (pVal.BeforeAction)
                        {
                            // Only the object type and key are kept; the other two values are
                            // null. The record stays until the next right-click on a row replaces
                            // it.
                            _rightClickedSearchResult = new SearchResultLine(null, null, objectType, key);
                        }

                        // Type 2 entries depend on the partner. A customer that is not a supplier
                        // gets open partner, new activity, three non-supplier entries and five
                        // customer entries: 10 in all. A supplier that is not a customer gets the
                        // first two plus five purchase entries, or six when purchase quotations
                        // are supported: 7 or 8.
                        switch (objectType)
                        {
                            case "2":
                                AddOrRemoveRightClickMenuItem("BOY_63_16", $"{SboTranslation.Open} {SboTranslation.BusinessPartner}", pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem(FormType, $"{SboTranslation.New} {SboTranslation.Activity}", pVal.BeforeAction);
                                if (!BusinessPartnerController.IsSupplier(key))
                                {
                                    AddOrRemoveRightClickMenuItem("BOY_63_15", $"{SboTranslation.New} {SboTranslation.SalesOpportunity}", pVal.BeforeAction);
                                    AddOrRemoveRightClickMenuItem("BOY_63_06", $"{SboTranslation.New} {SboTranslation.SalesQuotation}", pVal.BeforeAction);
                                    AddOrRemoveRightClickMenuItem("BOY_63_07", $"{SboTranslation.New} {SboTranslation.SalesOrder}", pVal.BeforeAction);
                                }
                                if (BusinessPartnerController.IsCustomer(key))
                                {
                                    AddOrRemoveRightClickMenuItem("BOY_63_09", $"{SboTranslation.New} {SboTranslation.Delivery}", pVal.BeforeAction);
                                    AddOrRemoveRightClickMenuItem("BOY_63_04", $"{SboTranslation.New} {SboTranslation.ArInvoice}", pVal.BeforeAction);
                                    AddOrRemoveRightClickMenuItem("BOY_63_11", $"{SboTranslation.New} {SboTranslation.ArCreditMemo}", pVal.BeforeAction);
                                    AddOrRemoveRightClickMenuItem("BOY_63_14", $"{SboTranslation.New} {SboTranslation.IncomingPayment}", pVal.BeforeAction);
                                    AddOrRemoveRightClickMenuItem("BOY_63_03", $"{SboTranslation.New} {SboTranslation.ServiceCall}", pVal.BeforeAction);
                                }
                                if (BusinessPartnerController.IsSupplier(key))
                                {
                                    // The purchase quotation entry is offered only when SboVersion
                                    // reports support for it; the other supplier entries are
                                    // always offered.
                                    if (SboVersion.IsPurchaseQuotationSupported())
                                    {
                                        AddOrRemoveRightClickMenuItem("BOY_63_33", $"{SboTranslation.New} {SboTranslation.PurchaseQuotation}", pVal.BeforeAction);
                                    }

                                    AddOrRemoveRightClickMenuItem("BOY_63_08", $"{SboTranslation.New} {SboTranslation.PurchaseOrder}", pVal.BeforeAction);
                                    AddOrRemoveRightClickMenuItem("BOY_63_10", $"{SboTranslation.New} {SboTranslation.GoodsReceiptPo}", pVal.BeforeAction);
                                    AddOrRemoveRightClickMenuItem("BOY_63_05", $"{SboTranslation.New} {SboTranslation.ApInvoice}", pVal.BeforeAction);
                                    AddOrRemoveRightClickMenuItem("BOY_63_12", $"{SboTranslation.New} {SboTranslation.ApCreditMemo}", pVal.BeforeAction);
                                    AddOrRemoveRightClickMenuItem("BOY_63_13", $"{SboTranslation.New} {SboTranslation.OutgoingPayment}", pVal.BeforeAction);
                                }
                                break;

                            case "4":
                                AddOrRemoveRightClickMenuItem("BOY_63_19", $"{SboTranslation.Open} {SboTranslation.Item}", pVal.BeforeAction);
                                break;

                            case "171":
                                AddOrRemoveRightClickMenuItem("BOY_63_30", $"{SboTranslation.Open} {SboTranslation.Employee}", pVal.BeforeAction);
                                break;

                            case "202":
                                AddOrRemoveRightClickMenuItem("BOY_63_26", $"{SboTranslation.Open} {SboTranslation.ProductionOrder}", pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_27", $"{SboTranslation.Open} {SboTranslation.Item}", pVal.BeforeAction);
                                break;

                            case "97":
                                AddOrRemoveRightClickMenuItem("BOY_63_20", $"{SboTranslation.Open} {SboTranslation.SalesOpportunity}", pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_21", $"{SboTranslation.Open} {SboTranslation.BusinessPartner}", pVal.BeforeAction);
                                break;

                            // Types 13 to 23 and the down-payment types 203 and 204 share the Open
                            // Document and Open Business Partner entries. OpenDocument and
                            // OpenBusinessPartnerForm resolve those entries by the stored type.
                            case "13":
                            case "14":
                            case "15":
                            case "16":
                            case "17":
                            case "18":
                            case "19":
                            case "20":
                            case "21":
                            case "22":
                            case "23":
                            case "203":
                            case "204":
                                AddOrRemoveRightClickMenuItem("BOY_63_31", $"{SboTranslation.Open} {SboTranslation.Document}", pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_32", $"{SboTranslation.Open} {SboTranslation.BusinessPartner}", pVal.BeforeAction);
                                break;

                            case "33":
                                AddOrRemoveRightClickMenuItem("BOY_63_18", $"{SboTranslation.Open} {SboTranslation.Activity}", pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_17", $"{SboTranslation.Open} {SboTranslation.BusinessPartner}", pVal.BeforeAction);
                                break;

                            case "24":
                                AddOrRemoveRightClickMenuItem("BOY_63_22", $"{SboTranslation.Open} {SboTranslation.IncomingPayment}", pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_23", $"{SboTranslation.Open} {SboTranslation.BusinessPartner}", pVal.BeforeAction);
                                break;

                            case "46":
                                AddOrRemoveRightClickMenuItem("BOY_63_24", $"{SboTranslation.Open} {SboTranslation.OutgoingPayment}", pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_25", $"{SboTranslation.Open} {SboTranslation.BusinessPartner}", pVal.BeforeAction);
                                break;

                            case "191":
                                AddOrRemoveRightClickMenuItem("BOY_63_28", $"{SboTranslation.Open} {SboTranslation.ServiceCall}", pVal.BeforeAction);
                                AddOrRemoveRightClickMenuItem("BOY_63_29", $"{SboTranslation.Open} {SboTranslation.BusinessPartner}", pVal.BeforeAction);
                                break;
                        }
                    }

                }
                else
                {
                    // Right-clicks anywhere except a grid row offer the configuration entry only
                    // to users who pass the super-user check. The after pass removes it without
                    // checking whether it was added.
                    if (pVal.BeforeAction)
                    {
                        if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
                        {
                            RightClickController.GetRightClickMenuItemParent()
                                                .AddMenuItem("BOY_63_CONFIGR", Translation.B1SearchConfiguration, AddonData.GetAddonResourceFolder() + "\\search_configuration.bmp");
                        }
                    }
                    else
                    {
                        B1MenuItem.RemoveMenuItem("BOY_63_CONFIGR");
                    }
                }
            }
        }

        /// <summary>
        /// Adds the entry under the Data section of the top menus in the before pass, and removes
        /// it by id in the after pass.
        /// </summary>
        private static void AddOrRemoveRightClickMenuItem(string menuUid, string title, bool addMenuItem)
        {
            if (addMenuItem)
            {
                B1MenuItem.TopmenuSections.Data.AddMenuItem(menuUid, title);
            }
            else
            {
                B1MenuItem.RemoveMenuItem(menuUid);
            }
        }

        /// <summary>
        /// Builds a SearchOptions from the form's data sources. The boolean arguments are
        /// positional, so their order here must match the constructor's parameter order. An empty
        /// To date reads as MinValue and is widened to MaxValue, giving an open-ended range;
        /// FillWithValuesFrom maps MaxValue back to an empty field. From is passed as read, so an
        /// empty From stays MinValue.
        /// </summary>
        private static SearchOptions GetSearchOptions(B1Form eventForm)
        {
            var from = eventForm.UserDatasources[Userdatasource.DateFrom].ValueAsDateTime;
            var to = eventForm.UserDatasources[Userdatasource.DateTo].ValueAsDateTime;

            if (to == DateTime.MinValue)
            {
                to = DateTime.MaxValue;
            }

            return new SearchOptions(
                IsChecked(eventForm, Userdatasource.Activities),
                IsChecked(eventForm, Userdatasource.ServiceCalls),
                IsChecked(eventForm, Userdatasource.ServiceContract),
                IsChecked(eventForm, Userdatasource.CustomerEquipmentCard),
                IsChecked(eventForm, Userdatasource.SalesOpportunities),
                IsChecked(eventForm, Userdatasource.OutgoingPayments),
                IsChecked(eventForm, Userdatasource.ApDocuments),
                IsChecked(eventForm, Userdatasource.ArDocuments),
                IsChecked(eventForm, Userdatasource.ApDocumentLines),
                IsChecked(eventForm, Userdatasource.ArDocumentLines),
                IsChecked(eventForm, Userdatasource.Production),
                IsChecked(eventForm, Userdatasource.IncomingPayments),
                IsChecked(eventForm, Userdatasource.Employees),
                IsChecked(eventForm, Userdatasource.Items),
                IsChecked(eventForm, Userdatasource.BusinessPartners),
                IsChecked(eventForm, Userdatasource.AlsoSearchClosedData),
                IsChecked(eventForm, Userdatasource.OnlySearchMyData),
                new DateRange(from, to),
                GetCustomSearches(eventForm));
        }

        /// <summary>
        /// Returns the codes of custom searches whose checkbox is ticked. Each data source is
        /// looked up by customization code, so this needs the data sources FillWithValuesFrom
        /// creates on its first run.
        /// </summary>
        private static List<string> GetCustomSearches(B1Form f)
        {
            return SearchOptionsController.GetCustomSearches().Where(customSearch => f.UserDatasources[customSearch.Code].ValueAsBoolean).Select(customSearch => customSearch.Code).ToList();
        }

        private static bool IsChecked(B1Form eventForm, string userdataSourceUid)
        {
            // Reads the state through the bound data source, not through the checkbox item.
            return eventForm.UserDatasources[userdataSourceUid].ValueAsBoolean;
        }

        private static void SetCheckBoxValue(B1Form evenForm, string userdatasourceUid, bool value)
        {
            // Writes through the bound data source; the checkbox bound to it shows the new value.
            evenForm.UserDatasources[userdatasourceUid].ValueAsBoolean = value;
        }

        /// <summary>
        /// Copies stored options onto the form and lays out the option checkboxes. Fixed checkboxes
        /// listed by GetDefaultSearches get their caption and value. Custom searches get a data
        /// source and checkbox, created on the first call and reused afterwards. All of them are
        /// then stacked below the Search criteria label. Everything runs inside Freeze, and a null
        /// options object throws before anything changes.
        /// </summary>
        private static void FillWithValuesFrom(B1Form eventForm, SearchOptions search)
        {
            if (search == null)
            {
                throw new ArgumentNullException("search");
            }

            using (eventForm.Freeze())
            {
                SetCheckBoxValue(eventForm, Userdatasource.AlsoSearchClosedData, search.AlsoClosedData);
                SetCheckBoxValue(eventForm, Userdatasource.OnlySearchMyData, search.OnlyMyData);

                var customSearchCheckboxes = new List<B1CheckBox>();

                foreach (var searchCustomization in SearchOptionsController.GetDefaultSearches())
                {
                    B1CheckBox checkBox = null;

                    // Known codes SD-001 to SD-015 each map to one fixed checkbox and option. Any
                    // other default-search code is skipped and gets no place in the layout.
                    switch (searchCustomization.Code)
                    {
                        case "SD-001":
                            checkBox = eventForm.CheckBoxes[Checkbox.Activities];
                            SetCheckBoxValue(eventForm, Userdatasource.Activities, search.Activities);
                            break;
                        case "SD-002":
                            checkBox = eventForm.CheckBoxes[Checkbox.ApDocuments];
                            SetCheckBoxValue(eventForm, Userdatasource.ApDocuments, search.ApDocuments);
                            break;
                        case "SD-003":
                            checkBox = eventForm.CheckBoxes[Checkbox.ApDocumentLines];
                            SetCheckBoxValue(eventForm, Userdatasource.ApDocumentLines, search.ApDocumentLines);
                            break;
                        case "SD-004":
                            checkBox = eventForm.CheckBoxes[Checkbox.ArDocuments];
                            SetCheckBoxValue(eventForm, Userdatasource.ArDocuments, search.ArDocuments);
                            break;
                        case "SD-005":
                            checkBox = eventForm.CheckBoxes[Checkbox.ArDocumentLines];
                            SetCheckBoxValue(eventForm, Userdatasource.ArDocumentLines, search.ArDocumentLines);
                            break;
                        case "SD-006":
                            checkBox = eventForm.CheckBoxes[Checkbox.BusinessPartners];
                            SetCheckBoxValue(eventForm, Userdatasource.BusinessPartners, search.BusinessPartners);
                            break;
                        case "SD-007":
                            checkBox = eventForm.CheckBoxes[Checkbox.Employees];
                            SetCheckBoxValue(eventForm, Userdatasource.Employees, search.Employees);
                            break;
                        case "SD-008":
                            checkBox = eventForm.CheckBoxes[Checkbox.IncomingPayments];
                            SetCheckBoxValue(eventForm, Userdatasource.IncomingPayments, search.IncomingPayments);
                            break;
                        case "SD-009":
                            checkBox = eventForm.CheckBoxes[Checkbox.Items];
                            SetCheckBoxValue(eventForm, Userdatasource.Items, search.Items);
                            break;
                        case "SD-010":
                            checkBox = eventForm.CheckBoxes[Checkbox.OutgoingPayments];
                            SetCheckBoxValue(eventForm, Userdatasource.OutgoingPayments, search.OutgoingPayments);
                            break;
                        case "SD-011":
                            checkBox = eventForm.CheckBoxes[Checkbox.Production];
                            SetCheckBoxValue(eventForm, Userdatasource.Production, search.Production);
                            break;
                        case "SD-012":
                            checkBox = eventForm.CheckBoxes[Checkbox.SalesOpportunities];
                            SetCheckBoxValue(eventForm, Userdatasource.SalesOpportunities, search.SalesOpportunities);
                            break;
                        case "SD-013":
                            checkBox = eventForm.CheckBoxes[Checkbox.ServiceCalls];
                            SetCheckBoxValue(eventForm, Userdatasource.ServiceCalls, search.ServiceCalls);
                            break;
                        case "SD-014":
                            checkBox = eventForm.CheckBoxes[Checkbox.ServiceContract];
                            SetCheckBoxValue(eventForm, Userdatasource.ServiceContract, search.ServiceContract);
                            break;
                        case "SD-015":
                            checkBox = eventForm.CheckBoxes[Checkbox.CustomerEquipmentCard];
                            SetCheckBoxValue(eventForm, Userdatasource.CustomerEquipmentCard, search.CustomerEquipmentCard);
                            break;
                    }
                    if (checkBox != null)
                    {
                        // The checkbox caption comes from the customization's Name, replacing the
                        // caption set in DesignForm.
                        checkBox.Caption = searchCustomization.Name;
                        customSearchCheckboxes.Add(checkBox);
                    }
                }

                var loadedCusomSearches = eventForm.UserDatasources[Userdatasource.HasLoadedCustomSearches].ValueAsBoolean;

                foreach (var searchCustomization in SearchOptionsController.GetCustomSearches())
                {
                    B1UserDatasource dataSource;
                    B1CheckBox checkbox;
                    var customSearchCode = searchCustomization.Code;
                    // On the first call the data source and the C-prefixed checkbox are created at
                    // width 150. Later calls, with the flag set, look them up by the same ids.
                    if (!loadedCusomSearches)
                    {
                        dataSource = eventForm.UserDatasources.Add(customSearchCode, BoDataType.dt_SHORT_TEXT, 1);
                        checkbox = eventForm.CheckBoxes.AddToPane(PaneLevel.Advanced, $"C{customSearchCode}", searchCustomization.Name, customSearchCode, 150);
                    }
                    else
                    {
                        dataSource = eventForm.UserDatasources[customSearchCode];
                        checkbox = eventForm.CheckBoxes[$"C{customSearchCode}"];
                    }
                    // A custom search is ticked only if its code is in the options' CustomSearches
                    // list; every other custom search is cleared.
                    dataSource.ValueAsBoolean = search.CustomSearches.Contains(customSearchCode);
                    customSearchCheckboxes.Add(checkbox);
                }

                if (!loadedCusomSearches)
                {
                    eventForm.UserDatasources[Userdatasource.HasLoadedCustomSearches].ValueAsBoolean = true;
                }

                #region Layout

                // Layout starts below the Search criteria label. The first 25 checkboxes form one
                // column. The 26th (index 25) starts a second column to the right of the label at
                // offset 125, and later ones stack below it. With 30 checkboxes, 25 go in the
                // first column and 5 in the second.
                B1Item lastCheckbox = eventForm.Items[StaticText.SearchCriteria];
                var i = 0;
                foreach (var checkbox in customSearchCheckboxes)
                {
                    if (i == 25)
                    {
                        checkbox.PlaceRightTo(eventForm.Items[StaticText.SearchCriteria], 125);
                        lastCheckbox = checkbox;
                    }
                    else
                    {
                        checkbox.PlaceBelow(lastCheckbox);
                        lastCheckbox = checkbox;
                    }
                    i++;
                }

                // When the running language is Hebrew, every laid-out checkbox moves 70 to the
                // left.
                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    foreach (var checkbox in customSearchCheckboxes)
                    {
                        checkbox.Left = checkbox.Left - 70;
                    }                    
                }

                #endregion

                // MinValue for From and MaxValue for To mean no limit and are shown as empty
                // fields, matching how GetSearchOptions reads them back.
                if (search.DateRange.From == DateTime.MinValue)
                {
                    eventForm.UserDatasources[Userdatasource.DateFrom].ValueAsString = string.Empty;
                }
                else
                {
                    eventForm.UserDatasources[Userdatasource.DateFrom].ValueAsDateTime = search.DateRange.From;
                }

                if (search.DateRange.To == DateTime.MaxValue)
                {
                    eventForm.UserDatasources[Userdatasource.DateTo].ValueAsString = string.Empty;
                }
                else
                {
                    eventForm.UserDatasources[Userdatasource.DateTo].ValueAsDateTime = search.DateRange.To;
                }
            }
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // The help topic is set after the base handler runs, so this value is the one that
            // applies.
            e.TopicId = "B1SearchDailyUse";
        }
    }
}
