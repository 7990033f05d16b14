/*
 * Adds a search box with a button to a set of configured form types and runs a search on one of
 * the form's items when the button is pressed. SetupEventFilter registers, for each configured
 * form type, form load, a press on the search button and key-down in the search box, plus data
 * load for "65211". HandleItemEvent routes by form type to one Handle method per form family. On
 * form load, each Handle method builds a LineSearchFields and calls
 * LineSearchController.DesignLineSearch to place the controls. On a press, it builds
 * LineSearchParameters and calls DoLineSearch. Enter in the box becomes a button click, so both
 * inputs share one search path.
 */
namespace Toolbox.Functions
{
    using System;
    using System.Collections.Generic;
    using SAPbobsCOM;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.Businesslogic;
    using SBO.Enviroment;
    using SBO.UI;
    using SBO.UI.Events;
    using Shared.Control;
    using Shared.Model;
    using Toolbox.LRF;
    using Toolbox.Model;

    /// <summary>
    /// Singleton with no instance state. Every Handle method creates a fresh LineSearchController,
    /// so nothing carries over between events.
    /// </summary>
    public class LineSearch : IFunction, IFunctionItemEvent
    {
        private void HandleBillOfMaterials(B1ItemEvent pVal, B1Form eventForm)
        {
            // The search controls are placed only when SboVersion.Raw is at least 920003. On older
            // versions this form gets no search box at load.
            if (pVal.IsFormLoading() && SboVersion.Raw >= 920003)
            {
                // The first four arguments are the item UIDs of the controls to create. "3" is the
                // target item, and 90, 88, 0 are passed through to LineSearchFields. Each form
                // family uses its own target item and first number, for example 60 for documents
                // and 162 for inventory counting.
                LineSearchFields lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search, Button.Search, Userdatasource.Search, "3", 90, 88, 0);
                // The offsets -3 and 0 are passed as given. Every Handle method uses its own pair,
                // and these must stay in step with the form's layout.
                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields, -3, 0);
            }

            // Enter
            if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                // Enter (character 13) in the search box, checked before the action, is turned
                // into a button click. The search then runs through the IsItemPressed branch
                // below, the same as a mouse press.
                eventForm.Buttons[Button.Search].Click();
                // Setting BubbleEvent to false stops the platform from processing the original
                // Enter keypress.
                pVal.BubbleEvent = false;
            }

            if (pVal.IsItemPressed(Button.Search))
            {
                // The search covers columns "1" and "44" of item "3". An exclusion pairing
                // "1880000002" with the value "-18" is added, and the production order form uses
                // the same exclusion.
                List<String> lineSearchFieldsInclude = new List<string>() { "1", "44" };
                List<LineSearchExcludeParameters> lineSearchExlude = new List<LineSearchExcludeParameters>() { new LineSearchExcludeParameters("1880000002", new List<string>() { "-18" }) };
                LineSearchParameters lineSearchParameters = new LineSearchParameters("3", EditText.Search, "0", lineSearchFieldsInclude, lineSearchExlude);
                new LineSearchController().DoLineSearch(eventForm, lineSearchParameters);
            }
        }

        /// <summary>
        /// Shared by all document form types listed in HandleItemEvent. Here the target item
        /// depends on the document type chosen in combo box "3".
        /// </summary>
        private void HandleDocuments(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormLoading())
            {
                LineSearchFields lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search, Button.Search, Userdatasource.Search, "38", 60, 88, 0);
                // Controls are anchored to "38" with offsets -45 and 6. The search itself may
                // target "38" or "39", depending on the combo box.
                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields, -45, 6);
            }

            // Enter
            if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                eventForm.Buttons[Button.Search].Click();
                pVal.BubbleEvent = false;
            }

            if (pVal.IsItemPressed(Button.Search))
            {
                // "I" searches item "38" over columns "1", "3", "4", "2", and "S" searches item
                // "39" over column "1". Both use no exclusions.
                string documentType = eventForm.ComboBoxes["3"].GetDataSourceValueAsString();
                List<String> lineSearchFieldsInclude;
                // Starts as a default-constructed object. That object is what DoLineSearch
                // receives when the combo value is neither "I" nor "S".
                LineSearchParameters lineSearchParameters = new LineSearchParameters();
                switch (documentType)
                {
                    case "I":
                        lineSearchFieldsInclude = new List<string>() { "1", "3", "4", "2" };
                        lineSearchParameters = new LineSearchParameters("38", EditText.Search, "0", lineSearchFieldsInclude, null);
                        break;

                    case "S":
                        lineSearchFieldsInclude = new List<string>() { "1" };
                        lineSearchParameters = new LineSearchParameters("39", EditText.Search, "0", lineSearchFieldsInclude, null);
                        break;
                }

                new LineSearchController().DoLineSearch(eventForm, lineSearchParameters);
            }
        }

        /// <summary>
        /// Used for both "720" and "721", which share target item "13" and columns "1" and "2".
        /// </summary>
        private void HandleGoodsReceiptIssue(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormLoading())
            {
                LineSearchFields lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search, Button.Search, Userdatasource.Search, "13", 60, 88, 0);
                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields, -2, 0);
            }

            // Enter
            if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                eventForm.Buttons[Button.Search].Click();
                pVal.BubbleEvent = false;
            }

            if (pVal.IsItemPressed(Button.Search))
            {
                List<String> lineSearchFieldsInclude = new List<string>() { "1", "2" };
                LineSearchParameters lineSearchParameters = new LineSearchParameters("13", EditText.Search, "0", lineSearchFieldsInclude, null);
                new LineSearchController().DoLineSearch(eventForm, lineSearchParameters);
            }
        }

        private void HandleInventoryPosting(B1ItemEvent pVal, B1Form eventForm)
        {
            // Company info is read on every event. When multi-branch is enabled, this form gets no
            // search controls and no search handling at all.
            if (B1CompanyInfo.GetCompanyInfo().MultiBranchEnabled)
            {
                return;
            }

            if (pVal.IsFormLoading())
            {
                LineSearchFields lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search, Button.Search, Userdatasource.Search, "1470000022", 162, 88, 0);
                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields, -30, 5);
            }

            // Enter
            if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                eventForm.Buttons[Button.Search].Click();
                pVal.BubbleEvent = false;
            }

            if (pVal.IsItemPressed(Button.Search))
            {
                List<String> lineSearchFieldsInclude = new List<string>() { "1470000001", "1470000003" };
                // Unlike most forms, the third argument is "1470000000" rather than "0", both here
                // and for inventory counting.
                LineSearchParameters lineSearchParameters = new LineSearchParameters("1470000022", EditText.Search, "1470000000", lineSearchFieldsInclude, null);
                new LineSearchController().DoLineSearch(eventForm, lineSearchParameters);
            }
        }

        /// <summary>
        /// Same layout values, columns and third argument as HandleInventoryPosting, but with
        /// target "1470000021" and no multi-branch check.
        /// </summary>
        private void HandleInventoryCounting(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormLoading())
            {
                LineSearchFields lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search, Button.Search, Userdatasource.Search, "1470000021", 162, 88, 0);
                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields, -30, 5);
            }

            // Enter
            if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                eventForm.Buttons[Button.Search].Click();
                pVal.BubbleEvent = false;
            }

            if (pVal.IsItemPressed(Button.Search))
            {
                List<String> lineSearchFieldsInclude = new List<string>() { "1470000001", "1470000003" };
                LineSearchParameters lineSearchParameters = new LineSearchParameters("1470000021", EditText.Search, "1470000000", lineSearchFieldsInclude, null);
                new LineSearchController().DoLineSearch(eventForm, lineSearchParameters);
            }
        }

        /// <summary>
        /// Used for both "940" and "1250000940", with target item "23" and offsets -2 and 2.
        /// </summary>
        private void HandleInventoryTransfer(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormLoading())
            {
                LineSearchFields lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search, Button.Search, Userdatasource.Search, "23", 105, 88, 0);
                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields, -2, 2);
            }

            // Enter
            if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                eventForm.Buttons[Button.Search].Click();
                pVal.BubbleEvent = false;
            }

            if (pVal.IsItemPressed(Button.Search))
            {
                List<String> lineSearchFieldsInclude = new List<string>() { "1", "2" };
                LineSearchParameters lineSearchParameters = new LineSearchParameters("23", EditText.Search, "0", lineSearchFieldsInclude, null);
                new LineSearchController().DoLineSearch(eventForm, lineSearchParameters);
            }
        }

        /// <summary>
        /// Unlike the other forms, this one chooses its search target at press time from the active
        /// pane, through DoPickAndPackManagerSearch.
        /// </summary>
        private void HandlePickAndPackManager(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormLoading())
            {
                LineSearchFields lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search, Button.Search, Userdatasource.Search, "10", 162, 88, 0);
                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields, -8, 0);
            }

            // Enter
            if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                eventForm.Buttons[Button.Search].Click();
                pVal.BubbleEvent = false;
            }

            if (pVal.IsItemPressed(Button.Search))
            {
                // The whole decision is delegated so it can depend on eventForm.PaneLevel.
                this.DoPickAndPackManagerSearch(eventForm);
            }
        }

        /// <summary>
        /// Each supported pane has its own target item and four columns. For example, pane 2
        /// searches item "17" over "10", "9", "1320000094" and "1320000096".
        /// </summary>
        private void DoPickAndPackManagerSearch(B1Form eventForm)
        {
            LineSearchParameters lineSearchParameters = null;
            List<String> lineSearchFieldsInclude;

            // Panes 3 and 5 show a status bar error and leave the parameters null. Any pane level
            // not listed also leaves them null, with no message.
            switch (eventForm.PaneLevel)
            {
                case 1:
                    lineSearchFieldsInclude = new List<string>() { "8", "7", "1320000108", "1320000110" };
                    lineSearchParameters = new LineSearchParameters("10", EditText.Search, "0", lineSearchFieldsInclude, null);
                    break;

                case 2:
                    lineSearchFieldsInclude = new List<string>() { "10", "9", "1320000094", "1320000096" };
                    lineSearchParameters = new LineSearchParameters("17", EditText.Search, "0", lineSearchFieldsInclude, null);
                    break;

                case 3:
                    Notification.StatusbarError(Translation.LineSearchDoNotSupportSummaryMode);
                    break;

                case 4:
                    lineSearchFieldsInclude = new List<string>() { "9", "8", "1320000098", "1320000100" };
                    lineSearchParameters = new LineSearchParameters("19", EditText.Search, "0", lineSearchFieldsInclude, null);
                    break;
                case 5:
                    Notification.StatusbarError(Translation.LineSearchDoNotSupportSummaryMode);
                    break;
            }

            // A null value here means an unsupported pane, so no search is started.
            if (lineSearchParameters != null)
            {
                new LineSearchController().DoLineSearch(eventForm, lineSearchParameters);
            }
        }

        /// <summary>
        /// Pick list form "85": target item "11", columns "12" and "11".
        /// </summary>
        private void HandlePickList(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormLoading())
            {
                LineSearchFields lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search, Button.Search, Userdatasource.Search, "11", 90, 88, 0);
                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields, -22, 0);
            }

            // Enter
            if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                eventForm.Buttons[Button.Search].Click();
                pVal.BubbleEvent = false;
            }

            if (pVal.IsItemPressed(Button.Search))
            {
                List<String> lineSearchFieldsInclude = new List<string>() { "12", "11" };
                LineSearchParameters lineSearchParameters = new LineSearchParameters("11", EditText.Search, "0", lineSearchFieldsInclude, null);
                new LineSearchController().DoLineSearch(eventForm, lineSearchParameters);
            }
        }

        /// <summary>
        /// Production order form "65211": target "37", columns "4" and "3", with the same exclusion
        /// as the bill of materials.
        /// </summary>
        private void HandleProductionOrder(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormLoading())
            {
                LineSearchFields lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search, Button.Search, Userdatasource.Search, "37", 90, 88, 0);
                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields, -3, 0);
            }

            // Enter
            if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                eventForm.Buttons[Button.Search].Click();
                pVal.BubbleEvent = false;
            }

            if (pVal.IsItemPressed(Button.Search))
            {
                List<String> lineSearchFieldsInclude = new List<string>() { "4", "3" };
                List<LineSearchExcludeParameters> lineSearchExlude = new List<LineSearchExcludeParameters>() { new LineSearchExcludeParameters("1880000002", new List<string>() { "-18" }) };
                LineSearchParameters lineSearchParameters = new LineSearchParameters("37", EditText.Search, "0", lineSearchFieldsInclude, lineSearchExlude);
                new LineSearchController().DoLineSearch(eventForm, lineSearchParameters);
            }
        }

        /// <summary>
        /// Reached from HandleFormDataEvent. Only a data load whose ActionSuccess is true leads to
        /// the unlock.
        /// </summary>
        private void HandleDataEventsProductionOrder(B1FormDataEvent pVal, B1Form eventForm)
        {
            if (pVal.IsDataLoad() && pVal.ActionSuccess)
            {
                this.UnlockProductionOrderSearchFields(eventForm);
            }
        }

        private void UnlockProductionOrderSearchFields(B1Form eventForm)
        {
            // Combo box "10" holds the status as a database value, and DiValueConverter maps it to
            // BoProductionOrderStatusEnum. Only a closed order sets the search box and button to
            // enabled; other statuses leave them unchanged.
            string productionOrderStatusValue = eventForm.ComboBoxes["10"].GetDataSourceValueAsString();
            if (DiValueConverter.ProductionOrder.ConvertStatusDatabaseValueToBoProductionOrderStatusEnum(productionOrderStatusValue) == BoProductionOrderStatusEnum.boposClosed)
            {
                eventForm.EditTexts[EditText.Search].Enabled = true;
                eventForm.Buttons[Button.Search].Enabled = true;
            }
        }

        /// <summary>
        /// Form "668": target item "14", columns "1" and "2", offsets -9 and 0.
        /// </summary>
        private void HandleSpecialPricesForBusinessPartner(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsFormLoading())
            {
                LineSearchFields lineSearchFields = new LineSearchFields(StaticText.Search, EditText.Search, Button.Search, Userdatasource.Search, "14", 90, 88, 0);
                new LineSearchController().DesignLineSearch(eventForm, lineSearchFields, -9, 0);
            }

            // Enter
            if (pVal.BeforeAction && pVal.ItemUID == EditText.Search && pVal.EventType == BoEventTypes.et_KEY_DOWN && pVal.CharPressed == 13)
            {
                eventForm.Buttons[Button.Search].Click();
                pVal.BubbleEvent = false;
            }

            if (pVal.IsItemPressed(Button.Search))
            {
                List<String> lineSearchFieldsInclude = new List<string>() { "1", "2" };
                LineSearchParameters lineSearchParameters = new LineSearchParameters("14", EditText.Search, "0", lineSearchFieldsInclude, null);
                new LineSearchController().DoLineSearch(eventForm, lineSearchParameters);
            }
        }

        /// <summary>
        /// Button.Search and EditText.Search are also the item filters in SetupEventFilter. They
        /// must equal the UIDs that DesignLineSearch gives the created controls, or presses and
        /// key-downs are never delivered.
        /// </summary>
        private struct Button
        {
            public const string Search = "BOY_97_2";
        }

        /// <summary>
        /// The only public constant holder among the four.
        /// </summary>
        public struct EditText
        {
            public const string Search = "BOY_97_4";
        }

        private struct Userdatasource
        {
            public const string Search = "BOY_97_5";
        }

        private struct StaticText
        {
            public const string Search = "BOY_97_1";
        }

        /// <summary>
        /// Instance of singelton
        /// </summary>
        public static LineSearch Instance
        {
            get
            {
                return Lazy.Value;
            }
        }

        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode, so Instance always returns the same
        /// object.
        /// </summary>
        private static readonly Lazy<LineSearch> Lazy = new Lazy<LineSearch>(() => { return new LineSearch(); });

        /// <summary>
        /// Constructor must be private in a singelton
        /// </summary>
        private LineSearch()
        {
        }

        /// <summary>
        /// This method handles an ItemEvent
        /// </summary>
        /// <param name="pVal">Specifies the event settings you are catching</param>
        /// <param name="eventForm">Instance of the form where the event is catched</param>
        /// <param name="addonData">Data structure which contains some basis methods and properties for the AddOn</param>
        /// <param name="config">Data structure to access configuration in the registry</param>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            // Both the global UseLineSearch switch and the per-form configuration must be true. A
            // configured form type with no case below receives events but does nothing.
            if (config.Documents.UseLineSearch && config.Documents.FormUsesLineSearch(pVal.FormTypeEx))
            {
                // Each case group selects one Handle method. Form load, Enter and button press are
                // all decided inside that method.
                switch (pVal.FormTypeEx)
                {
                    // Documents
                    case "149":
                    case "139":
                    case "60091":
                    case "65300":
                    case "65308":
                    case "140":
                    case "180":
                    case "179":
                    case "133":
                    case "60090":
                    case "60092":
                    case "65309":
                    case "65301":
                    case "141":
                    case "540000988":
                    case "142":
                    case "181":
                    case "182":
                    case "143":
                        this.HandleDocuments(pVal, eventForm);
                        break;

                    case "85":
                        this.HandlePickList(pVal, eventForm);
                        break;

                    case "720":
                    case "721":
                        this.HandleGoodsReceiptIssue(pVal, eventForm);
                        break;

                    case "940":
                    case "1250000940":
                        this.HandleInventoryTransfer(pVal, eventForm);
                        break;

                    case "1474000001":
                        this.HandleInventoryCounting(pVal, eventForm);
                        break;

                    case "1474000006":
                        this.HandleInventoryPosting(pVal, eventForm);
                        break;

                    case "81":
                        this.HandlePickAndPackManager(pVal, eventForm);
                        break;

                    case "668":
                        this.HandleSpecialPricesForBusinessPartner(pVal, eventForm);
                        break;

                    case "672":
                        this.HandleBillOfMaterials(pVal, eventForm);
                        break;

                    case "65211":
                        this.HandleProductionOrder(pVal, eventForm);
                        break;
                }
            }
        }

        /// <summary>
        /// Only production order "65211" reacts to data events, and only when line search is on and
        /// configured for that form.
        /// </summary>
        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (!config.Documents.UseLineSearch)
            {
                return;
            }

            switch (pVal.FormTypeEx)
            {
                case "65211":
                    if (config.Documents.FormUsesLineSearch(pVal.FormTypeEx))
                    {
                        this.HandleDataEventsProductionOrder(pVal, eventForm);
                    }

                    break;
            }
        }

        /// <summary>
        /// This methods specifies which events and forms to catch
        /// </summary>
        /// <param name="eventFilter">The EventFilter object</param>
        /// <param name="config">Data structure to access configuration in the registry</param>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            // With line search off, no filters are added, so this class receives none of its
            // events.
            if (!config.Documents.UseLineSearch)
            {
                return;
            }

            // The configured form types drive the whole filter. A type added to the configuration
            // gets form-load, button-press and key-down events without any change here.
            string[] formTypes = config.Documents.GetLineSearchFormTypesAsList().ToArray();

            foreach (string formType in formTypes)
            {
                // Form load is registered with the BoEventTypes overload taking plain form type
                // strings. The other events use B1EventTypes with per-item filters.
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, new string[] { formType });

                eventFilter.Add(B1EventTypes.ITEM_PRESSED, new B1EventFilterForm[]
                {
                    new B1EventFilterForm(formType, new B1EventFilterItem[]
                    {
                        new B1EventFilterItem(Button.Search)
                    })
                });

                // Key-down is limited to the search box, which is all the Enter handling in the
                // Handle methods needs.
                eventFilter.Add(B1EventTypes.KEY_DOWN, new B1EventFilterForm[]
                {
                    new B1EventFilterForm(formType, new B1EventFilterItem[]
                    {
                        new B1EventFilterItem(EditText.Search)
                    })
                });

                // Only "65211" also gets FORM_DATA_LOAD, filtered to the search box and button, to
                // feed HandleFormDataEvent.
                if (formType == "65211")
                {
                    eventFilter.Add(B1EventTypes.FORM_DATA_LOAD, new B1EventFilterForm[]
                    {
                        new B1EventFilterForm(formType, new B1EventFilterItem[]
                        {
                           new B1EventFilterItem(EditText.Search),
                           new B1EventFilterItem(Button.Search)
                        })
                    });
                }
            }
        }
    }
}
