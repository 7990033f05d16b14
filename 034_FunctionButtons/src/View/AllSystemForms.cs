/*
 * Adds configured function buttons to SAP Business One forms as they load, resizes those forms,
 * keeps the buttons' enabled state in line with the form mode, and runs a button's function when
 * it is pressed. On load, a configuration looked up by form type and current user drives
 * AddButtonsToForm, which builds every button and its off-screen companion edit text in one XML
 * batch. ReEnableButtons and, on some paths, the resizing helpers follow. A right-click adds
 * context menu entries and stores the clicked button's universal-function or multi-button code in
 * fields that EventMenu later reads and clears.
 */
using System;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.Businesslogic.FormInfo;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;
using Shared.Control;
using Shared.FunctionExecution;
using FunctionButtons.LRF;
using UniversalFunctions;
using UniversalFunctions.View;
using Notification = SBO.UI.Notification;

namespace FunctionButtons.View
{
    public class AllSystemForms : ModuleFormAdapter
    {
        /// <summary>
        /// Universal-function code of the last right-clicked button with function "036".
        /// ShowAddButtonsOnTheFlyOption sets it, and the BOY_BUTTONS_GT_UF branch of EventMenu
        /// reads it and resets it to null.
        /// </summary>
        private string _rightClickedButtonUfCode;
        /// <summary>
        /// Multi-button code of the last right-clicked button with function "042".
        /// ShowAddButtonsOnTheFlyOption sets it, and the BOY_BUTTONS_GT_MB branch of EventMenu
        /// reads it and resets it to null.
        /// </summary>
        private string _rightClickedButtonMultiButtonCode;
        /// <summary>
        /// Toggle for UDO forms. The first qualifying visible or load event only flips it to false
        /// and returns, and the next one flips it back and adds the buttons, so buttons are added
        /// on every second such event. All forms handled by this instance share it.
        /// </summary>
        private bool _firstEvent = true;


        /// <summary>
        /// Item UIDs starting with this prefix are treated as function buttons when pressed or
        /// right-clicked. Each such button has a companion edit text whose UID is the button UID
        /// plus "E".
        /// </summary>
        private const string FunctionButtionUidPrefix = "BOY_99";

        public AllSystemForms(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Form types "0", "169" and "198" skip the first switch entirely. On other non-UDO forms,
        /// buttons are added after data load, and system forms are resized before data load. UDO
        /// forms get their buttons on a visible or load event. Otherwise, after-action presses or
        /// combo selects on prefixed items run the button's function. The second switch runs
        /// independently of the first.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            switch (pVal.FormTypeEx)
            {
                case "0":
                case "169":
                case "198":
                    break;
                default:
                    // After data load on a non-UDO form, buttons are added, focus is restored and
                    // enabled states are set from the same configuration object, then the client
                    // height grows by one. Any exception becomes a status bar warning and the form
                    // is unfrozen.
                    if (pVal.FormTypeEx.StartsWith("UDO") == false && pVal.IsFormLoading(EventState.AfterDataLoad))
                    {
                        // Serializes configuration lookup and item creation with the other locked
                        // blocks of this instance.
                        lock (this)
                        {
                            try
                            {

                                var configuration = Control.ConfigurationController.GetConfigByFromType(pVal.FormTypeEx,
                                    UserInformation.CurrentUser.Username);
                                if (configuration != null)
                                {
                                    AddButtonsToForm(eventForm, configuration);
                                    Refocus.DoRefocus(eventForm);
                                    ReEnableButtons(eventForm, pVal.FormTypeEx, configuration);
                                    eventForm.ClientHeight++;
                                }
                            }
                            catch (Exception ex)
                            {
                                Notification.StatusbarWarning(ex.Message);
                                eventForm.UnFreeze();
                            }
                        }
                        // This break skips the before-load, UDO and press checks below for this
                        // event.
                        break;
                    }

                    // Before data load on a non-UDO system form, ChangeFormWidthAndHeight runs
                    // through the test method. ApplyNewWidthAndheight then sets the height again
                    // from a fresh configuration lookup.
                    if (pVal.FormTypeEx.StartsWith("UDO") == false && pVal.IsFormLoading(EventState.BeforeDataLoad)
                        && B1Form.IsSystemForm(pVal.FormTypeEx, eventForm))
                    {
                        TestForNeededChangeFormWidthAndHeight(eventForm, pVal.FormTypeEx);
                        ApplyNewWidthAndheight(eventForm, pVal.FormTypeEx);
                    }
                    else
                    {
                        if (pVal.FormTypeEx.StartsWith("UDO")
                            && (pVal.IsUdoFormVisible(EventState.VisibleAfter) || pVal.IsUdoFormVisible(EventState.BeforeDataLoad)))
                        {
                            // Ignores the first of each pair of qualifying UDO events; see
                            // _firstEvent.
                            if (_firstEvent)
                            {
                                _firstEvent = false;
                                return;
                            }
                            _firstEvent = true;
                            lock (this)
                            {
                                try
                                {

                                    var configuration = Control.ConfigurationController.GetConfigByFromType(pVal.FormTypeEx,
                                        UserInformation.CurrentUser.Username);
                                    if (configuration != null)
                                    {
                                        AddButtonsToForm(eventForm, configuration);
                                        Refocus.DoRefocus(eventForm);
                                        ReEnableButtons(eventForm, pVal.FormTypeEx, configuration);
                                        // Unlike the non-UDO path, UDO forms are resized right
                                        // after the buttons are added, inside the same lock. The
                                        // nested lock(this) in
                                        // TestForNeededChangeFormWidthAndHeight re-enters, because
                                        // C# locks are reentrant for the owning thread.
                                        TestForNeededChangeFormWidthAndHeight(eventForm, pVal.FormTypeEx);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Notification.StatusbarWarning(ex.Message);
                                    eventForm.UnFreeze();
                                }
                            }
                            break;
                        }

                        // Button actions run only after SAP has processed the press or combo
                        // selection.
                        if (pVal.BeforeAction == false)
                        {
                            if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED
                                || pVal.EventType == BoEventTypes.et_COMBO_SELECT)
                            {
                                // Plain buttons (pressed) and multi-button combos (combo select)
                                // share the prefix. The button is resolved by item UID, form type
                                // and user, and nothing happens if none matches.
                                if (pVal.ItemUID.StartsWith(FunctionButtionUidPrefix))
                                {
                                    var button = Control.ConfigurationController.GetButton(pVal.ItemUID, pVal.FormTypeEx,
                                        UserInformation.CurrentUser.Username);
                                    if (button != null)
                                    {
                                        // The companion edit text UID (item UID plus "E") is
                                        // passed as the formatted search field, so a formatted
                                        // search targets that off-screen edit text.
                                        PerformFunction(eventForm, button.Function, pVal.ItemUID + "E",
                                            button.FormattedSearchTarget, button.FormattedSearchTargetColumn,
                                            button.FormattedSearchTargetIdentifier, button.Arguments,
                                            button.UniversalFunction, pVal);
                                    }
                                }
                            }
                        }
                    }
                    break;
            }

            // Independent of the switch above: on form type "150", selecting combo "24" re-reads
            // the configuration and resets the buttons' enabled states.
            switch (pVal.FormTypeEx)
            {
                case "150":
                    if (pVal.IsComboSelect("24"))
                    {
                        ReEnableButtons(eventForm, pVal.FormTypeEx, null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Sets only the height, and only when a configuration exists for this form type and user
        /// and configures a height; the configured total height becomes the client height less the
        /// title bar and frame. The width is left unchanged.
        /// </summary>
        public static void ApplyNewWidthAndheight(B1Form eventForm, string formType)
        {
            // Example: FormHeight 600 on a form with Height 630 and ClientHeight 600 gives a
            // client height of 600 - 30 = 570.
            var configuration = Control.ConfigurationController.GetConfigByFromType(formType,
                UserInformation.CurrentUser.Username);
            if (configuration != null && configuration.FormHeight != 0)
            {
                eventForm.ClientHeight = configuration.FormHeight - (eventForm.Height - eventForm.ClientHeight);
            }
        }

        /// <summary>
        /// Returns true when a configuration exists for the form type and user, after
        /// ChangeFormWidthAndHeight has resized the form. Returns false when none exists or an
        /// exception occurred; in that case the message goes to the status bar and the form is
        /// unfrozen.
        /// </summary>
        private bool TestForNeededChangeFormWidthAndHeight(B1Form eventForm, string formType)
        {
            var ret = false;
            lock (this)
            {
                try
                {

                    var configuration = Control.ConfigurationController.GetConfigByFromType(formType,
                        UserInformation.CurrentUser.Username);
                    if (configuration != null)
                    {
                        ChangeFormWidthAndHeight(eventForm, configuration);
                        ret = true;
                    }
                }
                catch (Exception ex)
                {
                    Notification.StatusbarWarning(ex.Message);
                    eventForm.UnFreeze();
                }
            }
            return ret;
        }

        public override void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
            base.EventExternal(pVal, eventForm);
            // After a form layout import on a form that isn't minimized, the form is resized from
            // its configuration. The width increment only runs when a configuration was found.
            if (pVal.EventType == ExternalEventType.FormLayoutImported &&
                eventForm.State != BoFormStateEnum.fs_Minimized)
            {
                if (TestForNeededChangeFormWidthAndHeight(eventForm, eventForm.TypeEx))
                {
                    eventForm.Width++;
                }
            }
        }

        /// <summary>
        /// For width, FormWidth (if set) less 7 becomes the client width, then room for the button
        /// column is added: ButtonWidth if set, otherwise a font-scaled default of 100. For height,
        /// FormHeight (if set) less the non-client height is used. Example: font size 12 gives
        /// 100*12/10 = 120, so FormWidth 800 with ButtonWidth 0 yields a client width of 793 + 120
        /// = 913.
        /// </summary>
        private static void ChangeFormWidthAndHeight(B1Form eventForm, Model.Configuration configuration)
        {
            double fontSizeMultiplier = 100;
            var fontFactor = ClientConfiguration.CurrentConfiguration.FontSize;
            const double normalFontSize = 10;
            if (fontFactor != normalFontSize)
            {
                double multiplyFactor = Convert.ToDouble(fontFactor) /
                                        Convert.ToDouble(normalFontSize);
                fontSizeMultiplier = Convert.ToInt32(fontSizeMultiplier * multiplyFactor);
            }
            // Captured before any change, so the title bar and frame size come from the form's
            // dimensions as they were on entry.
            var noneClientDifferenceHeight = eventForm.Height - eventForm.ClientHeight;
            if (configuration.FormWidth != 0)
            {
                eventForm.ClientWidth = configuration.FormWidth - 7;
            }
            // When FormWidth is 0, the column width is added to the current client width, so each
            // call widens the form again.
            if (configuration.ButtonWidth != 0)
            {
                eventForm.ClientWidth += configuration.ButtonWidth;
            }
            else
            {
                eventForm.ClientWidth += Convert.ToInt32(fontSizeMultiplier);
            }
            if (configuration.FormHeight != 0)
            {
                eventForm.ClientHeight = configuration.FormHeight - noneClientDifferenceHeight;
                eventForm.ClientHeight = configuration.FormHeight - noneClientDifferenceHeight;
            }
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            if (pVal.EventType == BoEventTypes.et_FORM_DATA_LOAD && pVal.BeforeAction == false)
            {
                ReEnableButtons(eventForm, pVal.FormTypeEx, null);
            }
        }

        /// <summary>
        /// Sets each captioned button and its "E" edit text enabled according to the form mode. OK
        /// mode uses ActiveInOkMode, add mode uses ActiveInAddMode, and any other mode enables
        /// them. A null configuration is looked up by form type and user, and nothing happens if
        /// none exists. Failures such as a missing item are only written to the log.
        /// </summary>
        private static void ReEnableButtons(B1Form eventForm, string formType, Model.Configuration configuration)
        {
            try
            {
                if (configuration == null)
                {
                    configuration = Control.ConfigurationController.GetConfigByFromType(formType, UserInformation.CurrentUser.Username);
                }
                if (configuration != null)
                {
                    // Buttons with an empty caption are skipped; AddNormalButton creates those
                    // invisible.
                    foreach (var button in configuration.Buttons.Where(button => button.Caption != string.Empty))
                    {
                        var buttonShouldBeEnabled = true;
                        switch (eventForm.Mode)
                        {
                            case BoFormMode.fm_OK_MODE:
                                if (button.ActiveInOkMode == false)
                                {
                                    buttonShouldBeEnabled = false;
                                }
                                break;
                            case BoFormMode.fm_ADD_MODE:
                                if (button.ActiveInAddMode == false)
                                {
                                    buttonShouldBeEnabled = false;
                                }
                                break;
                        }
                        eventForm.Items[button.ButtonUid].Enabled = buttonShouldBeEnabled;
                        eventForm.Items[button.ButtonUid + "E"].Enabled = buttonShouldBeEnabled;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry("Unable to enable buttons of form: " + formType + " (" + ex.Message + ")", LogEntryType.Error);
            }
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);
            ShowAddButtonsOnTheFlyOption(pVal, eventForm);
        }

        /// <summary>
        /// Applies only to the B1UP super user outside browser mode, on system forms or forms
        /// supported for external events, excluding the listed types, types starting with "-" and
        /// widget forms. Before the right-click, an add or edit entry goes into the context menu,
        /// plus a go-to entry when a "036" or "042" button was clicked. After the right-click, all
        /// three entries are removed.
        /// </summary>
        private void ShowAddButtonsOnTheFlyOption(B1RightClickEvent pVal, B1Form eventForm)
        {
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                switch (eventForm.TypeEx)
                {
                    case "40005":
                    case "198":
                    case "820":
                    case "BOY_63_01":
                    case "BOY_63_02":
                    case "BOY_41_SQLCHART":
                    case "60500":
                    case "60550":
                    case "60551":
                    case "60401":
                    case "169":
                    case "0":
                        break;
                    default:
                        if (eventForm.TypeEx.StartsWith("-") == false)
                        {
                            if (B1Form.IsSystemForm(eventForm.TypeEx, eventForm)
                                || ExternalEventController.IsFormTypeSupportedForExternalEvents(eventForm.TypeEx))
                            {
                                if (eventForm.IsWidgetForm == false)
                                {
                                    if (pVal.BeforeAction)
                                    {
                                        string caption;
                                        string picturePath;
                                        var configurationForForm = Control.ConfigurationController.GetConfigByFromType(eventForm.TypeEx, UserInformation.CurrentUser.Username);
                                        var resourceDirectory = AddonData.GetAddonResourceFolder();
                                        // Caption and icon depend on whether this form type
                                        // already has a configuration for the current user.
                                        if (configurationForForm != null)
                                        {
                                            caption = Translation.EditFunctionButtonsOnThisWindow;
                                            picturePath = $@"{resourceDirectory}\edit_function_buttons.bmp";
                                        }
                                        else
                                        {
                                            caption = Translation.AddFunctionButtonsToThisWindow;
                                            picturePath = $@"{resourceDirectory}\add_function_buttons.bmp";
                                        }

                                        B1MenuItem menuItem = RightClickController.GetRightClickMenuItemParent();
                                        menuItem.AddMenuItem("BOY_BUTTONS_ADD", caption, picturePath);

                                        // The code stored here is consumed by EventMenu when the
                                        // matching go-to entry is chosen.
                                        if (configurationForForm != null && pVal.ItemUid.StartsWith(FunctionButtionUidPrefix))
                                        {
                                            var button =
                                                configurationForForm.Buttons.FirstOrDefault(x => x.ButtonUid == pVal.ItemUid);
                                            if (button != null)
                                            {
                                                switch (button.Function)
                                                {
                                                    case "036":
                                                        _rightClickedButtonUfCode = button.UniversalFunction;
                                                        menuItem.AddMenuItem("BOY_BUTTONS_GT_UF", Translation.GoToThisButtonsUniversalFunction, string.Format("{0}\\go_to.bmp", resourceDirectory));
                                                        break;
                                                    case "042":
                                                        _rightClickedButtonMultiButtonCode = button.MultiButton;
                                                        menuItem.AddMenuItem("BOY_BUTTONS_GT_MB", Translation.GoToThisButtonsMultiButton, string.Format("{0}\\go_to.bmp", resourceDirectory));
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // All three UIDs are removed, even if only some were
                                        // added.
                                        B1MenuItem.RemoveMenuItem("BOY_BUTTONS_ADD");
                                        B1MenuItem.RemoveMenuItem("BOY_BUTTONS_GT_UF");
                                        B1MenuItem.RemoveMenuItem("BOY_BUTTONS_GT_MB");
                                    }

                                }
                            }
                        }
                        break;
                }
            }

        }

        /// <summary>
        /// Builds all configured buttons in one XmlGuiGenerator batch applied to the form, stacking
        /// them top-down near the right edge. It then links each button to the first one and fills
        /// the multi-button combos. At least one button is required: Buttons[0] throws on an empty
        /// list, and the callers turn that into a status bar warning.
        /// </summary>
        private static void AddButtonsToForm(B1Form eventForm, Model.Configuration configuration)
        {
            // For a system form with no configured size, the current width plus 10 and the current
            // height are written into the configuration object passed in, and the layout below
            // then uses them.
            if (configuration.FormWidth == 0
                && configuration.FormHeight == 0
                && eventForm.IsSystem)
            {
                configuration.FormWidth = eventForm.Width + 10;
                configuration.FormHeight = eventForm.Height;
            }

            var buttonWidth = 100;
            var defTop = 5;
            var btnHeight = 19;
            var fontFactor = ClientConfiguration.CurrentConfiguration.FontSize;
            const double normalFontSize = 10;
            // Example: font size 12 gives factor 1.2, so defTop becomes 6, btnHeight 23 (22.8
            // rounded) and buttonWidth 120.
            if (fontFactor != normalFontSize)
            {
                var multiplyFactor = Convert.ToDouble(fontFactor) /
                                        Convert.ToDouble(normalFontSize);
                defTop = Convert.ToInt32(defTop * multiplyFactor);
                btnHeight = Convert.ToInt32(btnHeight * multiplyFactor);
                buttonWidth = Convert.ToInt32(buttonWidth * multiplyFactor);
            }
            // width is the right edge used for placing buttons: the base width plus the button
            // width plus 10. Example: FormWidth 810, ButtonWidth 0 and font size 10 give 810 + 100
            // + 10 = 920, so each button's left is 920 - 20 - 100 = 800.
            var width = eventForm.Width;
            if (configuration.FormWidth != 0)
            {
                width = configuration.FormWidth;
            }
            if (configuration.ButtonWidth != 0)
            {
                width += configuration.ButtonWidth + 10;
            }
            else
            {
                width += buttonWidth + 10;
            }

            var generator = new XmlGuiGenerator();

            // Every button, the first included, is linked to this UID in the XML. The second loop
            // repeats the link on the live items for all buttons but the first.
            var firstButton = configuration.Buttons[0].ButtonUid;
            foreach (var button in configuration.Buttons)
            {
                if (button.Function == "042")
                {
                    AddMultiButton(configuration, button, buttonWidth, width, ref defTop, btnHeight,
                        firstButton, generator);
                }
                else
                {
                    AddNormalButton(configuration, button, buttonWidth, width, ref defTop, btnHeight,
                        firstButton, generator);
                }
            }
            // Items only exist on the form after Apply, so LinkTo on live items and the combo
            // setup must come after it.
            generator.Apply(eventForm.UniqueID);

            foreach (var button in configuration.Buttons)
            {
                if (button.ButtonUid != firstButton)
                {
                    eventForm.Items[button.ButtonUid].LinkTo(firstButton);
                }

                if (button.Function == "042")
                {
                    // A multi-button combo gets its valid values from its multi-button code. The
                    // first key is written to the button's "U" user datasource so that a value is
                    // selected by default; an empty list leaves the datasource unset.
                    var values = Control.MultiButtonController.GetValidValuesForMultiButton(button.MultiButton);
                    var buttonCombo = eventForm.ButtonComboboxes[button.ButtonUid];
                    buttonCombo.InnerButtonCombo.ExpandType = BoExpandType.et_DescriptionOnly;
                    buttonCombo.SetValidValues(values);
                    if (values.Count > 0)
                    {
                        var datasourceName = button.ButtonUid + "U";
                        eventForm.UserDatasources[datasourceName].ValueAsString = values.Keys.First();
                    }
                }
            }
        }

        /// <summary>
        /// Adds a button combo bound to a 50-character user datasource named UID plus "U", and the
        /// "E" edit text at the same top, then advances y by the button height plus 5.
        /// AffectsFormMode is false, so choosing a value doesn't change the form mode.
        /// </summary>
        private static void AddMultiButton(Model.Configuration configuration, Model.ConfigurationButton button,
            int defaultButtonWidth, int width, ref int y, int buttonHeight, string firstButtonUid,
            XmlGuiGenerator guiGenerator)
        {
            var xmlButton = new XmlButtonComboBox(button.ButtonUid, button.Caption);

            var buttonWidth = defaultButtonWidth;
            if (configuration.ButtonWidth != 0)
            {
                buttonWidth = configuration.ButtonWidth;
            }

            var left = width - 20 - buttonWidth;
            var top = y;
            xmlButton.Left = left;
            xmlButton.Width = buttonWidth;
            xmlButton.Top = top;
            xmlButton.Height = buttonHeight;
            xmlButton.LinkTo = firstButtonUid;
            var userDatasourceString = button.ButtonUid + "U";
            xmlButton.DatabindAlias = userDatasourceString;
            xmlButton.EditableInFindMode = button.ActiveInFindMode;
            xmlButton.EditableInAddMode = button.ActiveInAddMode;
            xmlButton.EditableInOkMode = button.ActiveInOkMode;
            xmlButton.AffectsFormMode = false;

            var linkedEditText = new XmlEditText(button.ButtonUid + "E");
            // The edit text sits at left -200, outside the form's visible area, and is used as the
            // formatted search target passed to PerformFunction.
            linkedEditText.Left = -200;
            linkedEditText.Width = 25;
            linkedEditText.Top = top;
            linkedEditText.Height = 14;
            linkedEditText.TabOrder = -1;

            y += (buttonHeight + 5);

            var datasource = new XmlUserDatasource(userDatasourceString, BoDataType.dt_SHORT_TEXT, 50);

            guiGenerator.AddUserDatasource(datasource);
            guiGenerator.AddItem(xmlButton);
            guiGenerator.AddItem(linkedEditText);
        }

        /// <summary>
        /// Same layout as AddMultiButton but with a plain button and no user datasource. An empty
        /// caption makes the button invisible.
        /// </summary>
        private static void AddNormalButton(Model.Configuration configuration, Model.ConfigurationButton button,
            int defaultButtonWidth, int width, ref int y, int buttonHeight, string firstButtonUid,
            XmlGuiGenerator guiGenerator)
        {
            var xmlButton = new XmlButton(button.ButtonUid, button.Caption);
            if (button.Caption == string.Empty)
            {
                xmlButton.Visible = false;
            }
            var buttonWidth = defaultButtonWidth;
            if (configuration.ButtonWidth != 0)
            {
                buttonWidth = configuration.ButtonWidth;
            }
            var left = width - 20 - buttonWidth;
            var top = y;
            xmlButton.Left = left;
            xmlButton.Width = buttonWidth;
            xmlButton.Top = top;
            xmlButton.Height = buttonHeight;
            xmlButton.LinkTo = firstButtonUid;
            xmlButton.EditableInFindMode = button.ActiveInFindMode;
            xmlButton.EditableInAddMode = button.ActiveInAddMode;
            xmlButton.EditableInOkMode = button.ActiveInOkMode;

            var linkedEditText = new XmlEditText(button.ButtonUid + "E");
            linkedEditText.Left = -200;
            linkedEditText.Width = 25;
            linkedEditText.Top = top;
            linkedEditText.Height = 14;
            linkedEditText.TabOrder = -1;

            y += (buttonHeight + 5);

            guiGenerator.AddItem(xmlButton);
            guiGenerator.AddItem(linkedEditText);
        }

        /// <summary>
        /// Runs the action for a function code; codes not listed, and "037", do nothing. For a
        /// multi-button ("042"), the selected combo value is resolved to a multi-button line whose
        /// function and universal function replace the ones passed in. Any exception is shown as a
        /// status bar error with a translated prefix.
        /// </summary>
        private void PerformFunction(B1Form eventForm, string function, string formattedSearchField, string target,
            string targetColumn, string targetIdentifier, string targetMenuUidOrParam, string universalFunction,
            B1ItemEvent pVal)
        {
            try
            {
                if (function == "042")
                {
                    var selectedValue = eventForm.ButtonComboboxes[pVal.ItemUID].SelectedValue;
                    // Example: the selected value "12_3" gives button id 12 and valid-values id 3.
                    // A value without "_" or with non-numeric parts throws and ends in the status
                    // bar error.
                    var parts = selectedValue.Split(new[] {'_'});
                    var buttonUid = Convert.ToInt32(parts[0]);
                    var validValuesId = Convert.ToInt32(parts[1]);
                    var line =
                        Control.MultiButtonController.GetMultiButtonLine(buttonUid,
                            validValuesId);
                    function = line.Function;
                    universalFunction = line.UniversalFunction;
                }

                switch (function)
                {
                    case "000":
                        FunctionExecution.FormattedSearch.Execute(target, formattedSearchField, targetColumn,
                            targetIdentifier, eventForm);
                        break;
                    case "004":
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2053", "2308");
                        break;
                    case "005":
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2055", "2309");
                        break;
                    case "003":
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2051", "2306");
                        break;
                    case "012":
                        ActivateWindow.ExecuteDefaultDocument(eventForm, "2052", "2307");
                        break;
                    case "001":
                        ActivateWindow.ExecuteQuotation(eventForm);
                        break;
                    case "002":
                        ActivateWindow.ExecuteOrder(eventForm);
                        break;
                    case "033":
                        ActivateWindow.ExecuteOpportunity(eventForm);
                        break;
                    case "039":
                        ActivateWindow.ExecuteServiceCall(eventForm);
                        break;
                    case "006":
                        ActivateWindow.ExecuteBankIn(eventForm);
                        break;
                    case "007":
                        ActivateWindow.ExecuteBankOut(eventForm);
                        break;
                    case "009":
                        ActivateWindow.ExecutePostingPeriod();
                        break;
                    case "011":
                        ActivateWindow.ExecuteReconciliation(eventForm);
                        break;
                    case "018":
                        ActivateWindow.ExecuteGoodReceipt(eventForm);
                        break;
                    case "019":
                        ActivateWindow.ExecuteGoodsIssue(eventForm);
                        break;
                    case "040":
                        ActivateWindow.ExecuteInventoryTransfer(eventForm);
                        break;
                    case "024":
                        ActivateWindow.ExecuteLastPricesReport(eventForm);
                        break;
                    case "025":
                        FunctionExecution.UserDefinedMenu.Execute(targetMenuUidOrParam);
                        break;
                    case "038":
                        FunctionExecution.UserQuery.Execute(targetMenuUidOrParam);
                        break;
                    case "026":
                        ActivateWindow.ExecuteSpecialPrices(eventForm);
                        break;
                    case "027":
                        ActivateWindow.ExecuteDiscountGroups(eventForm);
                        break;
                    case "028":
                        ActivateWindow.ExecuteAgeing(eventForm);
                        break;
                    case "041":
                        ActivateWindow.ExecuteActivity(eventForm);
                        break;
                    case "034":
                        FunctionExecution.DataLauncher.Execute(eventForm);
                        break;
                    case "035":
                        // The event's row is passed along with the parameter string.
                        FunctionExecution.ExternalLauncher.Execute(targetMenuUidOrParam, pVal.Row, eventForm);
                        break;
                    case "036":
                        UniversalFunctions.Module.ActivateUniversalFunction(AddonData, pVal, eventForm, universalFunction);
                        break;
                    case "043":
                        ActivateWindow.ExecuteBlanketAgreement(eventForm);
                        break;
                    case "044":
                        ActivateWindow.ExecuteDownPayment(eventForm);
                        break;
                    case "037":
                        break;
                }
            }
            catch (Exception ex)
            {
                Notification.StatusbarError(string.Format("{0}: {1}", Translation.ErrorDuringActivationOfButton, ex.Message));
            }
        }

        /// <summary>
        /// Handles the go-to entries after the menu action. It removes the entry, opens the
        /// universal-function or multi-button configuration for the code stored on right-click, and
        /// clears that code even if opening fails.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_BUTTONS_GT_UF":
                    if (pVal.BeforeAction == false)
                    {
                        try
                        {
                            B1MenuItem.RemoveMenuItem("BOY_BUTTONS_GT_UF");
                            UniversalFunctions.View.ConfigurationForm.OpenForm(_rightClickedButtonUfCode);
                        }
                        finally
                        {
                            _rightClickedButtonUfCode = null;
                        }
                    }
                    break;
                case "BOY_BUTTONS_GT_MB":
                    if (pVal.BeforeAction == false)
                    {
                        try
                        {
                            B1MenuItem.RemoveMenuItem("BOY_BUTTONS_GT_MB");
                            MultiButtonForm.OpenForm(_rightClickedButtonMultiButtonCode);
                        }
                        finally
                        {
                            _rightClickedButtonMultiButtonCode = null;
                        }
                    }
                    break;
            }

        }
    }
}
