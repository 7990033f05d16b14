/*
 * Applies stored per-form, per-user layout configurations to client forms. It declares the
 * user-defined tables, fields and master-data object that hold those configurations, and builds an
 * event filter from them so that only the configured forms raise events. When a matching form
 * loads or becomes visible, the module applies the configuration to it. Item events pass through
 * the module's own checks and then through a fixed chain of helper handlers. Right-click and menu
 * events add and remove tabs. A small state machine spread over combo-select, item-pressed and
 * form-close events lets a "define new" choice in a configured combobox open the related table's
 * form and then select the new code back in the original combobox.
 */
using SBO.UI.FormItems;
using Shared.Control;
using ItemPlacementTool.Control;
using SBO.QuariFen;
using SBO.UI;
using SBO.Businesslogic;
using SBO.UI.Events;
using SAPbouiCOM;
using SBO.Logging;
using ItemPlacementTool.Function;
using SBO.DI.Metadata;
using ItemPlacementTool.LRF;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.Enviroment;
using ItemPlacementTool.Model;
using SBO.QuariFen.Model;
using ItemPlacementTool.View;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace ItemPlacementTool
{
    /// <summary>
    ///     Main module with event handlers
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        ///     Identifies the current item clicked
        /// </summary>
        public static string OnTheFlyItem = string.Empty;

        /// <summary>
        ///     Identifies the current form type clicked
        /// </summary>
        public static string OnTheFlyFormType = string.Empty;

        /// <summary>
        ///     The type at which we should handle data
        /// </summary>
        public static OnTheFlyType OnTheFlyType = OnTheFlyType.MoveField;

        /// <summary>
        ///     The type of placement for how the items should be placed
        /// </summary>
        public static OnTheFlyPlacementType OnTheFlyPlacementType = OnTheFlyPlacementType.Below;

        /// <summary>
        /// Should handle on the fly actions?
        /// </summary>
        public static bool OnTheFly;

        /// <summary>
        /// Stays null until SetupData assigns its fixed list of form type strings, so any code that
        /// reads it before SetupData has run sees null. Being static, the list is shared by every
        /// module instance.
        /// </summary>
        public static List<string> OnTheFlyExceptions;

        /// <summary>
        /// Toggle for the UDO visibility branch in EventItem. While it is true, the next matching
        /// event only sets it to false and returns. The event after that runs the setup and sets it
        /// back to true. There is one flag per module instance, and it is shared by every UDO form
        /// type this instance handles.
        /// </summary>
        private bool _firstEvent = true;

        /// <summary>
        /// The form type that is currently selecting a combobox from
        /// </summary>
        private string _currentUdtFormTypeThatIsSelectingCombobox;

        /// <summary>
        /// The value to select in the combobox
        /// </summary>
        private string _currentUdtFormTypeThatIsSelectingComboboxValue;

        /// <summary>
        /// Gets the previously selected value
        /// </summary>
        private string _previouslySelectedValue;

        #region Constants
        /// <summary>
        /// This user data source remembers the last item uid of the UDT combobox before we redirect
        /// to the UDT form
        /// </summary>
        private const string CurrentUdtUdsParentComboUid = "BOY_PCOMBO";

        /// <summary>
        /// This user data source remembers the form uid of the UDT combobox before we redirect 
        /// to the UDT form
        /// </summary>
        private const string CurrentUdtUdsParentFormUid = "BOY_PFORM";
        #endregion

        /// <summary>
        /// Constructor for the module
        /// </summary>
        /// <param name="addonData">The addon data</param>
        public Module(AddonData addonData)
            : base(addonData)
        {
            // Custom help file
            base.OverwrittenHelpFileName = "B1UP.chm";
        }

        /// <summary>
        /// Setups the permissions for the user permission tree
        /// </summary>
        public override PermissionTree SetupUserPermissionTree()
        {
            // The root has no parent entry and holds one top-level permission. Its single child
            // permission passes "BOY_IPT_CONFIG", the same string the configuration menu and form
            // use, as its third argument.
            return new PermissionTree(
                null,
                new PermissionEntry("BOY_B1UP_IPT", LRF.Translation.ItemPlacementTool, string.Empty, true,
                    new PermissionEntry("BOY_B1UP_IPT_CONFIG", SboTranslation.Customization, "BOY_IPT_CONFIG", true)));
        }

        /// <summary>
        /// Reports feedback on how customers configured the addon
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            // Builds usage statistics from every stored configuration plus the base configuration.
            // Each statistic becomes a named ModuleEntry on the returned module.
            FeedbackModule feedbackModule = new FeedbackModule("BOY_IPT", "Item Placement Tool");

            // Calculate statistics
            int averageSystemLineCount = 0;
            int averageUdfLineCount = 0;
            int maxSystemLines = 0;
            int maxUdfLines = 0;
            // Read up front only because the last entry added below depends on its
            // DefaultPlacementType.
            BaseConfiguration currentConfiguration = BaseConfigurationController.GetConfiguration();

            ConfigFormTypeCollection configCollection = ConfigurationController.Instance.GetConfigurations();

            // Enumerable.Average throws on an empty sequence. Any returning true for a nonzero
            // count implies at least one configuration exists, so the guard makes Average and Max
            // safe to call. When every configuration has zero system lines, including when there
            // are no configurations at all, both statistics stay 0.
            if (configCollection.Any(c => c.SystemLines.Count != 0))
            {
                // The average is taken over all configurations, including those with zero lines,
                // and Convert.ToInt32 rounds a double half to even. For example, counts of 2 and 3
                // average 2.5 and report 2, while counts of 3 and 4 average 3.5 and report 4.
                averageSystemLineCount = Convert.ToInt32(configCollection.Average(c => c.SystemLines.Count));
                maxSystemLines = configCollection.Select(config => config.SystemLines.Count).Max();
            }

            // Same guard as for system lines, applied independently, so one statistic can be
            // filled while the other stays 0.
            if (configCollection.Any(c => c.UdfLines.Count != 0))
            {
                averageUdfLineCount = Convert.ToInt32(configCollection.Average(c => c.UdfLines.Count));
                maxUdfLines = configCollection.Max(x => x.UdfLines.Count);
            }

            // Each of these is a plain count of configurations that meet the condition. A
            // configuration can be counted in several of them at once, for example in the
            // development-mode count and in the XML-mode count.
            int overridedDescription = configCollection.Count(c => c.UseDescriptionAsFormTitle);
            int codeModeCount = configCollection.Count(c => c.RenderMode == RenderMode.Code);
            int xmlModeCount = configCollection.Count(c => c.RenderMode == RenderMode.Xml);
            int devModeCount = configCollection.Count(c => c.DevelopmentMode);
            int ufCount = configCollection.Count(c => !string.IsNullOrEmpty(c.UniversalFunction));

            feedbackModule.AddEntry(new ModuleEntry("Number of configurations", configCollection.Count));
            // Counts configurations whose form type is not recognised as a system form, meaning
            // user-defined or add-on forms.
            feedbackModule.AddEntry(new ModuleEntry(
                "Number of configurations on add-on windows",
                configCollection.Count(c => !SystemFormController.IsSystemForm(c.FormType))));
            feedbackModule.AddEntry(new ModuleEntry("Override Description Count", overridedDescription));
            feedbackModule.AddEntry(new ModuleEntry("Code Mode Count", codeModeCount));
            feedbackModule.AddEntry(new ModuleEntry("Xml Mode Count", xmlModeCount));
            feedbackModule.AddEntry(new ModuleEntry("Uf Count", ufCount));
            feedbackModule.AddEntry(new ModuleEntry("Dev Mode Count", devModeCount));
            feedbackModule.AddEntry(new ModuleEntry("Average System Lines", averageSystemLineCount));
            feedbackModule.AddEntry(new ModuleEntry("Average Udf Lines", averageUdfLineCount));
            feedbackModule.AddEntry(new ModuleEntry("Max System Lines", maxSystemLines));
            feedbackModule.AddEntry(new ModuleEntry("Max Udf Lines", maxUdfLines));

            // Only the two listed placement types produce an entry. Any other value of
            // DefaultPlacementType leaves the "Default Placement Type" entry out of the feedback.
            switch (currentConfiguration.DefaultPlacementType)
            {
                case DefaultPlacementType.Pixel:
                    feedbackModule.AddEntry(new ModuleEntry("Default Placement Type", "Pixel"));
                    break;
                case DefaultPlacementType.RelativePlacement:
                    feedbackModule.AddEntry(new ModuleEntry("Default Placement Type", "Relative"));
                    break;
            }

            return feedbackModule;
        }

        /// <summary>
        /// Handles the item event
        /// </summary>
        /// <param name="pVal">The item event recieved</param>
        /// <param name="eventForm">The form from which the event was recieved</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs before any of this module's own logic on every item event.
            base.EventItem(pVal, eventForm);

            // For non-UDO forms, the form-load before-event builds the layout: tabs, configuration
            // and universal function. The form-load after-event only resizes the form. Both paths
            // are further restricted inside the called methods.
            if (!pVal.FormTypeEx.StartsWith(@"UDO") && pVal.IsFormLoading(EventState.Before))
            {
                InitiateItemPlacementToolBeforeAction(pVal, eventForm);
            }
            else if (!pVal.FormTypeEx.StartsWith(@"UDO") && pVal.IsFormLoading(EventState.After))
            {
                // Reached only for non-UDO form-load after-events. The combo-select and define-new
                // checks in the else branch are therefore skipped for form-load events on non-UDO
                // forms.
                InitiateItemPlacementToolActionSuccess(pVal, eventForm);
            }
            else
            {
                // UDO forms are configured on visibility rather than on load. All five setup steps
                // run here together, including the resize.
                if (pVal.FormTypeEx.StartsWith(@"UDO"))
                {
                    // Either the action-success or the after state of the visibility event
                    // qualifies. Together with _firstEvent, only every second qualifying event
                    // does the work.
                    if (pVal.IsUdoFormVisible(EventState.ActionSuccess) || pVal.IsUdoFormVisible(EventState.After))
                    {
                        // The first qualifying event only flips the flag and leaves EventItem
                        // early. Because of this early return, the helper handlers further down
                        // are not called for that event.
                        if (_firstEvent)
                        {
                            _firstEvent = false;
                            return;
                        }
                        _firstEvent = true;
                        // Serialises the setup against any other code that locks this same module
                        // instance.
                        lock (this)
                        {
                            string formType = pVal.FormTypeEx;
                            // Looks up the configuration for this form type and the current user.
                            // A null result means nothing is configured, and the event then falls
                            // through to the checks below.
                            IptConfiguration iptConfig = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType, UserInformation.CurrentUser.Username);
                            if (iptConfig != null)
                            {
                                try
                                {
                                    // Tabs are added first, then the configuration is applied,
                                    // then the universal function is activated. The width and
                                    // height are applied last, after every other change has been
                                    // made.
                                    ItemPlacementToolController.AddCustomTabs(eventForm, iptConfig);
                                    ItemPlacementToolController.AddSqlReportTabs(eventForm, iptConfig);
                                    ItemPlacementToolController.ApplyConfiguration(eventForm, iptConfig);
                                    ItemPlacementToolController.ActivateUniversalFunction(eventForm, iptConfig, AddonData, pVal);
                                    ItemPlacementToolController.ApplyNewWidthAndheight(eventForm, iptConfig);
                                }
                                catch (Exception exception)
                                {
                                    // Any exception from the setup is logged with its full text
                                    // and shown in short form on the status bar. It is not
                                    // rethrown, so the remaining handlers still run for this
                                    // event.
                                    Log.WriteDefaultLogEntry("Error adding IPT: " + exception);
                                    Notification.StatusbarError(
                                        string.Format("{0} ({1})",
                                        Translation.OneOrMoreErrorsOccuredDuringWorkSetupOfTheItemPlacementToolCheckYourSettings,
                                        exception.Message));

                                    // Unfreeze one last time to makes sure the view is not frozen
                                    eventForm.UnFreeze();
                                }
                            }
                        }
                    }
                }

                // Only header comboboxes are handled (no column UID), and only changes made by the
                // user: the item must have changed and the event must not be an inner event. The
                // before-event records the current value so it can be restored later.
                if (pVal.EventType == BoEventTypes.et_COMBO_SELECT && 
                    pVal.BeforeAction &&
                    string.IsNullOrEmpty(pVal.ColUID) &&
                    pVal.ItemChanged && 
                    !pVal.InnerEvent)
                {
                    // Stores the combobox's current value in _previouslySelectedValue. This is
                    // done only when the combobox is a configured UDF combobox linked to a related
                    // table.
                    CheckForEventBeingADefineNewEventBefore(pVal, eventForm);
                }
                else if (pVal.EventType == BoEventTypes.et_COMBO_SELECT && 
                   pVal.ActionSuccess &&
                    string.IsNullOrEmpty(pVal.ColUID) &&
                   pVal.ItemChanged && 
                   !pVal.InnerEvent)
                {
                    // The after-event checks whether the "-DefNew-" entry was picked. If so, it
                    // opens the related table's form and arms the return flow handled by the
                    // branches below.
                    CheckForEventBeingADefineNewEventAfter(pVal, eventForm);
                }
            }

            // Code is only relevant on AfterAction
            SqlReportTabsEventItem.Instance.HandleItemEvent(pVal, eventForm, AddonData);

            // Displays debug information on the alert bar
            if (pVal.EventType == BoEventTypes.et_CLICK && pVal.ActionSuccess)
            {
                // Shows item geometry on the status bar, but only when the form's configuration
                // has DevelopmentMode switched on.
                DisplayDebugInformation(pVal, eventForm);
            }

            // Return flow for "define new". This branch and the next two fire only on events from
            // the form type that was opened for that purpose. The before-press in update mode
            // captures the new code, the after-press in OK mode writes it back, and closing the
            // form ends the flow.
            if (_currentUdtFormTypeThatIsSelectingCombobox != null &&
                pVal.FormTypeEx == _currentUdtFormTypeThatIsSelectingCombobox && pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
            {
                // Caches the most recent Code from the opened form's matrix into
                // _currentUdtFormTypeThatIsSelectingComboboxValue.
                DefineNewSelectValueBackBefore(eventForm);
            }
            else if (_currentUdtFormTypeThatIsSelectingCombobox != null &&
                     _currentUdtFormTypeThatIsSelectingComboboxValue != null && 
                     pVal.FormTypeEx == _currentUdtFormTypeThatIsSelectingCombobox &&
                     pVal.IsItemPressed("1", BoFormMode.fm_OK_MODE, EventState.After))
            {
                // Requires a cached code from the before-press. Without one, this branch is
                // skipped and the press is ignored.
                DefineNewSelectValueBackAfter(eventForm);
            }
            else if (_currentUdtFormTypeThatIsSelectingCombobox != null &&
                     pVal.FormTypeEx == _currentUdtFormTypeThatIsSelectingCombobox &&
                     pVal.IsFormClosed())
            {
                // Closing the opened form clears the cached code, removes both event types that
                // CheckForEventBeingADefineNewEventAfter added for that form type, and clears the
                // form type. Any later event from that type no longer matches these branches.
                _currentUdtFormTypeThatIsSelectingComboboxValue = null;

                // We do not need it anymore. Just remove it
                AddonEventFilter.RemoveFromCurrentEventFilter(BoEventTypes.et_ITEM_PRESSED, _currentUdtFormTypeThatIsSelectingCombobox);
                AddonEventFilter.RemoveFromCurrentEventFilter(BoEventTypes.et_FORM_UNLOAD, _currentUdtFormTypeThatIsSelectingCombobox);
                // Cleared only after both filter removals, because those removals use this value
                // as the form type.
                _currentUdtFormTypeThatIsSelectingCombobox = null;
            }

            // Code is only relevant on AfterAction
            PlacedEventItemsEventItem.Instance.HandleItemEvent(pVal, eventForm, AddonData);
            // The placed-items and on-the-fly handlers run last, and they run for every item event
            // that gets this far, whichever branch above was taken.
            OnTheFlyEventItem.Instance.HandleItemEvent(pVal, eventForm, AddonData);
        }

        /// <summary>
        ///     Handles the form data event
        /// </summary>
        /// <param name="pVal">The form data event</param>
        /// <param name="eventForm">The form from which the event happened</param>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            // The base handler runs first. After it, the placed-items handler runs before the SQL
            // report tab handler.
            base.EventFormData(pVal, eventForm);

            PlacedItemsEventMenuAndFormData.Instance.HandleFormDataEvent(pVal, eventForm, AddonData);
            SqlReportTabsEventFormData.Instance.HandleFormDataEvent(pVal, eventForm, AddonData);
        }

        /// <summary>
        ///     Handles the right click event
        /// </summary>
        /// <param name="pVal">The right click event</param>
        /// <param name="eventForm">The form from which the event happened</param>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            // The on-the-fly right-click handler runs before this method adds or removes its own
            // tab menu entries.
            base.EventRightClick(pVal, eventForm);

            OnTheFlyRightClick.Instance.HandleRightClick(pVal, eventForm, AddonData);

            // Tab menu entries are added on the before-event and removed again on the after-event,
            // so they exist only while the context menu is open.
            if (pVal.BeforeAction)
            {
                string formType = eventForm.TypeEx;

                // Remembered so that the "BOY_40_REMOVE_TAB" menu event, which carries no item
                // UID, knows which tab was right-clicked. It may be empty when no item was under
                // the cursor.
                OnTheFlyItem = pVal.ItemUid;

                // "Create new tab" is offered outside browser access on forms that have window
                // data, and on UDO forms that already contain the "0_U_FD" folder. Even then, the
                // entry is added only for super users.
                if (!Addon.IsBrowserAccess() && 
                    (WindowDataController.IsActiveForForm(formType) ||
                    (formType.StartsWith(@"UDO") && eventForm.Items.ExistItem("0_U_FD"))))
                {
                    if (UserInformation.CurrentUser.IsSuperUser)
                    {
                        RightClickController.GetRightClickMenuItemParent()
                            .AddMenuItem("BOY_40_ADD_NEW_TAB", Translation.CreateNewTab, AddonData.GetAddonResourceFolder() + @"\tab_add.bmp");
                    }
                }

                // An item UID is needed because the removal check inspects the clicked item
                // itself. RemoveTabController decides from the form type and that item whether the
                // entry appears.
                if (!string.IsNullOrEmpty(pVal.ItemUid) && !Addon.IsBrowserAccess())
                {
                    B1Item item = eventForm.Items[pVal.ItemUid];
                    if (RemoveTabController.Instance.ShouldDisplayRightClick(formType, item))
                    {
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem(
                            "BOY_40_REMOVE_TAB", Translation.RemoveTab, AddonData.GetAddonResourceFolder() + @"\tab_delete.bmp");
                    }
                }
            }
            else
            {
                // Removing both entries on every after-event keeps a stale entry from staying in
                // the menu on a later right-click.
                B1MenuItem.RemoveMenuItem("BOY_40_ADD_NEW_TAB");
                B1MenuItem.RemoveMenuItem("BOY_40_REMOVE_TAB");
            }
        }

        /// <summary>
        ///     Handles the menu event
        /// </summary>
        /// <param name="pVal">The menu event recieved</param>
        /// <param name="eventForm">The form the event was recieved on</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The three helper handlers see every menu event before this method does its own
            // handling.
            base.EventMenu(pVal, eventForm);

            SqlreportTabsEventMenu.Instance.HandleMenuEvent(pVal, eventForm, AddonData);
            OnTheFlyEventMenu.Instance.HandleMenuEvent(pVal, eventForm, AddonData);
            PlacedItemsEventMenuAndFormData.Instance.HandleMenuEvent(pVal, eventForm, AddonData);

            // The configuration form opens on the before-event, with an empty argument passed to
            // OpenForm.
            if (pVal.BeforeAction && pVal.MenuUID == "BOY_IPT_CONFIG")
            {
                ConfigurationForm.OpenForm(string.Empty);
            }

            // Tab actions run on the after-event. They rely on OnTheFlyItem having been stored by
            // the preceding right-click.
            if (!pVal.BeforeAction)
            {
                switch (pVal.MenuUID)
                {
                    case "BOY_40_ADD_NEW_TAB":
                        CreateNewTabMenuPressed(eventForm);
                        break;
                    case "BOY_40_REMOVE_TAB":
                        // Removes the tab recorded at right-click time, then clears the stored UID
                        // so it cannot be reused by a later menu event.
                        RemoveTabController.Instance.RemoveTab(OnTheFlyItem, eventForm.TypeEx);
                        OnTheFlyItem = null;
                        break;
                }
            }
        }
        /// <summary>
        /// Checks for define new value being pressed.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private static void CreateNewTabMenuPressed(B1Form eventForm)
        {
            // Asks which kind of tab to add. Cancel, or any result other than the first two
            // buttons, falls through the switch and does nothing.
            MessageBoxButton result = Notification.Prompt(
                Translation.ChooseTypeOfTabToAdd,
                Translation.CustomTab,
                Translation.SqlReportTab,
                SboTranslation.Cancel);

            string formType = eventForm.TypeEx;
            switch (result)
            {
                case MessageBoxButton.Button1: // Custom Tab

                    // Holds the form type and the registered width used by the bound check below.
                    // A width of 0 turns that check off.
                    SBO.Businesslogic.FormInfo.TypeAndDescription typeAndDescription = new SBO.Businesslogic.FormInfo.TypeAndDescription(formType);
                    // Defaults used when no window data is found for a non-UDO form: pixel 0,
                    // eight items per tab and no table.
                    int firstPixelToPlaceTabAt = 0;
                    int numberOfItemsPerTab = 8;
                    string table = string.Empty;

                    if (!typeAndDescription.FormType.StartsWith("UDO"))
                    {
                        // For non-UDO forms, the window data supplies the row count, the bound
                        // table and the folder that the new tab is placed next to.
                        WindowData data = WindowDataController.GetWindowData(formType);

                        if (data != null)
                        {
                            numberOfItemsPerTab = data.DefaultnumberOfRowsInTab;
                            table = data.Table;
                            // The new tab's left edge comes from the folder named by
                            // data.LastTabUid, the last existing tab.
                            B1Folder btToGroupWith = eventForm.Folders[data.LastTabUid];

                            // When the client runs in Hebrew, the tab starts one pixel left of
                            // that folder's Left. Otherwise it starts one pixel to the right.
                            firstPixelToPlaceTabAt = Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew ? btToGroupWith.Left - 1 : btToGroupWith.Left + 1;
                        }
                    }
                    else
                    {
                        // UDO forms have no window data, so eight items per tab is fixed here.
                        numberOfItemsPerTab = 8;

                        // The table is taken from the first DB data source when there is one. A
                        // form without DB data sources keeps an empty table name.
                        if (eventForm.DBDatasources.Count > 0)
                        {
                            table = eventForm.DBDatasources[0].TableName;
                        }

                        // Scans "0_U_FD", "1_U_FD" and so on until a UID is missing. For example,
                        // if 0 and 1 exist, cpt ends at 2 and the tab is placed 5 pixels right of
                        // the Left of "1_U_FD".
                        int cpt = 0;

                        while (eventForm.Items.ExistItem(string.Format("{0}_U_FD", cpt)))
                        {
                            cpt++;
                        }

                        firstPixelToPlaceTabAt = eventForm.Folders[string.Format("{0}_U_FD", cpt - 1)].Left + 5;
                    }

                    // Keeps the tab inside the registered width. For example, with a width of 800
                    // and a computed pixel of 850, the tab is placed at 700.
                    if (typeAndDescription.Width != 0 && firstPixelToPlaceTabAt > typeAndDescription.Width)
                    {
                        firstPixelToPlaceTabAt = typeAndDescription.Width - 100;
                    }

                    // Constructing AddTabForm is the whole action here; the instance is not kept
                    // by this method.
                    new AddTabForm(formType, firstPixelToPlaceTabAt, table, numberOfItemsPerTab);
                    break;
                case MessageBoxButton.Button2: // SQL Report Tab
                    // The static OnTheFlyFormType carries the calling form's type into the
                    // configuration flow that opens next.
                    OnTheFlyFormType = formType;
                    // Opens the configuration for this form type. The true argument is passed
                    // through to OpenFormAndFindExitingConfiguration.
                    ConfigurationForm.OpenFormAndFindExitingConfiguration(eventForm.TypeEx, true);

                    // The steps below continue only if the form active right after opening has
                    // type "BOY_IPT_CONFIG". Otherwise they are skipped.
                    B1Form activeForm = B1Form.ActiveForm;
                    if (activeForm.TypeEx == "BOY_IPT_CONFIG")
                    {
                        // Clicks "BOY_B3" on the configuration form, then reads the active form
                        // again, because the click can change which form is active.
                        activeForm.Buttons["BOY_B3"].Click();

                        if (formType.StartsWith("UDO"))
                        {
                            activeForm = B1Form.ActiveForm;
                            B1EditText txtCode = activeForm.EditTexts["BOY_E1"];

                            // On UDO forms, a blank "BOY_E1" is prefilled with "0_U_FD". Per the
                            // help text, that field holds the leftmost existing tab UID. A value
                            // that is already present is left unchanged.
                            if (string.IsNullOrWhiteSpace(txtCode.GetDataSourceValueAsString()))
                            {
                                txtCode.SetDatasourceValue("0_U_FD");
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Defines the new select value back.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        private void DefineNewSelectValueBackBefore(B1Form eventForm)
        {
            // Runs on the opened table form before its "1" item is pressed in update mode. It
            // reads Code from the last visible row, the row numbered VisualRowCount.
            B1Matrix matrix = eventForm.Matrixes["3"];

            // Get the latest code inserted
            string code = matrix.Columns["Code"].GetValueAsString(matrix.VisualRowCount);

            // An empty code leaves any earlier cached value in place.
            if (!string.IsNullOrEmpty(code))
            {
                _currentUdtFormTypeThatIsSelectingComboboxValue = code;
            }
        }

        /// <summary>
        /// Runs after "1" is pressed in OK mode on the opened table form. It rebuilds the parent
        /// combobox's valid values and selects the cached code in it. Any exception only produces a
        /// status-bar warning.
        /// </summary>
        private void DefineNewSelectValueBackAfter(B1Form eventForm)
        {
            try
            {
                // Gets the select value
                string selectValueCached = _currentUdtFormTypeThatIsSelectingComboboxValue;
                // The cache is cleared before any lookup, so a failure further down cannot leave a
                // stale code for a later press.
                _currentUdtFormTypeThatIsSelectingComboboxValue = null;

                // eventForm is the opened table form. Its user data sources were added in
                // CheckForEventBeingADefineNewEventAfter and hold the parent combobox UID and the
                // parent form UID.
                string comboboxItemUid = eventForm.UserDatasources[CurrentUdtUdsParentComboUid].ValueAsString;
                B1Form openForm;
                // If the parent form has been closed in the meantime, nothing is rebuilt and the
                // cached code is simply dropped.
                if (B1Form.IsFormOpen(eventForm.UserDatasources[CurrentUdtUdsParentFormUid].ValueAsString, false, out openForm))
                {
                    B1ComboBox comboBox = openForm.ComboBoxes[comboboxItemUid];
                    string formType = openForm.TypeEx;

                    // Without a configuration for the parent's form type, the combobox is left
                    // exactly as it is.
                    IptConfiguration config = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType, UserInformation.CurrentUser.Username);

                    // The combobox's old values are cleared before the configured UDF line is
                    // looked up. If that lookup then finds no line, the combobox is left holding
                    // only its first value.
                    if (config != null)
                    {
                        // Remove all valid values
                        int count = comboBox.InnerComboBox.ValidValues.Count;

                        // Start from second item to avoid NO VALUE item
                        for (int i = 1; i < count; i++)
                        {
                            // Always removes index 1, count minus 1 times, which keeps index 0.
                            // For example, with a count of 5, the loop removes four entries and
                            // only the first value remains.
                            comboBox.InnerComboBox.ValidValues.Remove(1);
                        }

                        // Gets the old udf line
                        UdfLine selectUdfLine = config.UdfLines.FirstOrDefault(x => x.ItemUid == comboBox.UniqueID);

                        // The UDF line is matched on the combobox UID. When none is found, no
                        // values are added back.
                        if (selectUdfLine != null)
                        {
                            // Adds valid values
                            Dictionary<string, string> values =
                                UdfHelper.GetValidValuesFromUdf(selectUdfLine.Table, selectUdfLine.Field);

                            // Adds the fixed valid value in the end
                            ValidValuesHelper.AddFixedValidValueInTheEnd(
                                new KeyValuePair<string, string>("-DefNew-", Translation.DefineNew), ref values);

                            // The values are rebuilt from the UDF's related data, with "-DefNew-"
                            // appended last. The list therefore includes the newly added code, and
                            // "define new" stays available.
                            comboBox.SetValidValues(values);

                            // In add mode, the combobox is repopulated but no value is selected.
                            if (openForm.Mode != BoFormMode.fm_ADD_MODE)
                            {
                                comboBox.SelectByValue(selectValueCached);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures only produce a warning on the status bar and are not rethrown.
                Notification.StatusbarWarning("Could not select new value back: " + ex.Message);
            }
        }

        /// <summary>
        /// Some setup to handle define new from UDT combobox
        /// </summary>
        /// <param name="pVal">The Event</param>
        /// <param name="eventForm">The form from where the event is thrown</param>
        private void CheckForEventBeingADefineNewEventBefore(B1ItemEvent pVal, B1Form eventForm)
        {
            // Records the value shown before the user's selection. Only UDF combobox lines whose
            // field has a related table are considered.
            string formType = pVal.FormTypeEx;
            IptConfiguration config = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType, UserInformation.CurrentUser.Username);
            // A missing configuration yields a null line, which skips everything below.
            UdfLine udfLine = config == null ? null : config.UdfLines.FirstOrDefault(x => x.ItemUid == pVal.ItemUID);
            if (udfLine != null && udfLine.TypeEx == UdfOrCustomLineType.Combobox)
            {
                string relatedTable = UdfHelper.GetRelatedTableOfUdf(udfLine.Table, udfLine.Field);

                if (!string.IsNullOrEmpty(relatedTable))
                {
                    B1ComboBox comboBox = eventForm.ComboBoxes[pVal.ItemUID];
                    // Kept in a field so the after-event can restore it. It is not cleared here,
                    // so a stale value can remain when a later combobox is not eligible.
                    _previouslySelectedValue = comboBox.SelectedValue;
                }
            }
        }

        /// <summary>
        /// Event after selection have been made, check for Define new
        /// </summary>
        /// <param name="pVal">The Event</param>
        /// <param name="eventForm">The form from where the event is thrown</param>
        private void CheckForEventBeingADefineNewEventAfter(B1ItemEvent pVal, B1Form eventForm)
        {
            // Mirrors the before-check, then acts only when the selected value is "-DefNew-".
            string formType = pVal.FormTypeEx;
            IptConfiguration config = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType, UserInformation.CurrentUser.Username);
            UdfLine udfLine = config == null ? null : config.UdfLines.FirstOrDefault(x => x.ItemUid == pVal.ItemUID);
            if (udfLine != null && udfLine.TypeEx == UdfOrCustomLineType.Combobox)
            {
                string relatedTable = UdfHelper.GetRelatedTableOfUdf(udfLine.Table, udfLine.Field);

                if (!string.IsNullOrEmpty(relatedTable))
                {
                    B1ComboBox comboBox = eventForm.ComboBoxes[pVal.ItemUID];

                    if (comboBox.SelectedValue == "-DefNew-")
                    {
                        // A related table without a menu UID leaves "-DefNew-" selected, and no
                        // form is opened.
                        string menuUid = B1MenuItem.GetMenuUidFromUserdefinedTable(relatedTable);

                        if (!string.IsNullOrEmpty(menuUid))
                        {
                            // Activate Create New
                            B1MenuItem.ActivateMenuItem(menuUid);

                            // Reselect value
                            if (_previouslySelectedValue == null)
                            {
                                // A null previous value becomes an empty string, so SelectByValue
                                // always receives a string.
                                _previouslySelectedValue = string.Empty;
                            }

                            // The combobox is reset on the parent form right after the new form is
                            // opened, so "-DefNew-" does not remain selected.
                            comboBox.SelectByValue(_previouslySelectedValue);

                            // Whatever form is active right after the menu activation is treated
                            // as the table form. The stored form type and the data sources below
                            // all come from it.
                            B1Form formCreatingUnitOfMeasurement = B1Form.ActiveForm;

                            string typeExNewForm = formCreatingUnitOfMeasurement.TypeEx;

                            // Subscribes to item-pressed and unload events for that form type so
                            // that EventItem receives the save and close events of the return
                            // flow. Both are removed again when the form closes.
                            AddonEventFilter.AddToCurrentEventFilter(BoEventTypes.et_ITEM_PRESSED, typeExNewForm);
                            AddonEventFilter.AddToCurrentEventFilter(BoEventTypes.et_FORM_UNLOAD, typeExNewForm);

                            // Add two user data sources to remeber where we came from
                            B1UserDatasource combo = formCreatingUnitOfMeasurement.UserDatasources.Add(CurrentUdtUdsParentComboUid, BoDataType.dt_SHORT_TEXT, 100);
                            // Stored on the new form itself so DefineNewSelectValueBackAfter can
                            // find the parent combobox UID. Both data sources are short text of
                            // length 100.
                            combo.ValueAsString = udfLine.ItemUid;

                            B1UserDatasource form = formCreatingUnitOfMeasurement.UserDatasources.Add(CurrentUdtUdsParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
                            // The parent form's UID is stored, rather than its type, so the exact
                            // parent instance can be located later.
                            form.ValueAsString = eventForm.UniqueID;

                            // Set last. This arms the branches in EventItem that watch this form
                            // type.
                            _currentUdtFormTypeThatIsSelectingCombobox = typeExNewForm;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Full setup on the form-load before-event: tabs, configuration and universal function,
        /// but no resize, which runs on the after-event.
        /// </summary>
        private void InitiateItemPlacementToolBeforeAction(B1ItemEvent pVal, B1Form eventForm)
        {
            string formType = pVal.FormTypeEx;
            IptConfiguration iptConfig = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType, UserInformation.CurrentUser.Username);

            // Runs for system forms, and for form types that do not support external events. Other
            // form types are handled in EventExternal.
            if (iptConfig != null && (B1Form.IsSystemForm(formType, eventForm) || !ExternalEventController.IsFormTypeSupportedForExternalEvents(formType)))
            {
                // This is a system form or formtype does not support external events
                try
                {
                    ItemPlacementToolController.AddCustomTabs(eventForm, iptConfig);
                    ItemPlacementToolController.AddSqlReportTabs(eventForm, iptConfig);
                    ItemPlacementToolController.ApplyConfiguration(eventForm, iptConfig);
                    ItemPlacementToolController.ActivateUniversalFunction(eventForm, iptConfig, AddonData, pVal);
                }
                catch (Exception exception)
                {
                    Log.WriteDefaultLogEntry("Error adding IPT: " + exception);
                    Notification.StatusbarError(
                        string.Format("{0} ({1})",
                        Translation.OneOrMoreErrorsOccuredDuringWorkSetupOfTheItemPlacementToolCheckYourSettings,
                        exception.Message));

                    // Unfreeze one last time to makes sure the view is not frozen
                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Only the resize runs on the form-load after-event, and only under the same condition as
        /// the before-action path.
        /// </summary>
        private void InitiateItemPlacementToolActionSuccess(B1ItemEvent pVal, B1Form eventForm)
        {
            string formType = pVal.FormTypeEx;
            IptConfiguration iptConfig = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType, UserInformation.CurrentUser.Username);

            if (iptConfig != null && (B1Form.IsSystemForm(formType, eventForm) || !ExternalEventController.IsFormTypeSupportedForExternalEvents(formType)))
            {
                // This is a system form or formtype does not support external events
                try
                {
                    // The width and height are the only step of the setup that runs in this
                    // method.
                    ItemPlacementToolController.ApplyNewWidthAndheight(eventForm, iptConfig);
                }
                catch (Exception exception)
                {
                    Log.WriteDefaultLogEntry("Error adding IPT: " + exception);
                    Notification.StatusbarError(
                        string.Format("{0} ({1})",
                        Translation.OneOrMoreErrorsOccuredDuringWorkSetupOfTheItemPlacementToolCheckYourSettings,
                        exception.Message));

                    // Unfreeze one last time to makes sure the view is not frozen
                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Full setup for forms reported by an external visibility event. It uses the form's own
        /// type rather than the event's.
        /// </summary>
        private void InitiateItemPlacementToolExternal(ExternalEvent pVal, B1Form eventForm)
        {
            string formType = eventForm.TypeEx;
            IptConfiguration iptConfig = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(formType, UserInformation.CurrentUser.Username);

            // Only non-system forms qualify, which complements the system-form condition used on
            // the form-load paths.
            if (iptConfig != null && !B1Form.IsSystemForm(formType, eventForm))
            {
                // This is a non system form
                try
                {
                    ItemPlacementToolController.AddCustomTabs(eventForm, iptConfig);
                    ItemPlacementToolController.AddSqlReportTabs(eventForm, iptConfig);
                    ItemPlacementToolController.ApplyConfiguration(eventForm, iptConfig);
                    // Uses the external variant of universal-function activation, which needs no
                    // item event.
                    ItemPlacementToolController.ActivateUniversalFunctionExternal(eventForm, iptConfig, AddonData);
                    ItemPlacementToolController.ApplyNewWidthAndheight(eventForm, iptConfig);
                }
                catch (Exception exception)
                {
                    Log.WriteDefaultLogEntry("Error adding IPT: " + exception);
                    Notification.StatusbarError(
                        string.Format("{0} ({1})",
                        Translation.OneOrMoreErrorsOccuredDuringWorkSetupOfTheItemPlacementToolCheckYourSettings,
                        exception.Message));

                    // Unfreeze one last time to makes sure the view is not frozen
                    eventForm.UnFreeze();
                }
            }
        }

        /// <summary>
        ///     Handles external events
        /// </summary>
        /// <param name="pVal">The external event</param>
        /// <param name="eventForm">The form</param>
        public override void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
            base.EventExternal(pVal, eventForm);

            // Only OnFormVisible starts the setup. Other external event types reach only the base
            // handler.
            if (pVal.EventType == ExternalEventType.OnFormVisible)
            {
                InitiateItemPlacementToolExternal(pVal, eventForm);
            }
        }

        /// <summary>
        /// Displays the debug information.
        /// </summary>
        /// <param name="pVal">The pval.</param>
        /// <param name="eventForm">The event form.</param>
        private static void DisplayDebugInformation(B1ItemEvent pVal, B1Form eventForm)
        {
            // Clicks on the form itself carry an empty item UID and produce no output.
            if (pVal.ItemUID != string.Empty)
            {
                IptConfiguration config = ConfigurationController.Instance.GetConfigurations().GetConfigByFromType(pVal.FormTypeEx, UserInformation.CurrentUser.Username);

                // Output is shown only when the form's configuration has DevelopmentMode on.
                if (config != null && config.DevelopmentMode)
                {
                    B1Item item = eventForm.Items[pVal.ItemUID];

                    // Prints the form size, the form type, the item's pane level, its UID and the
                    // item geometry. The geometry labels are translated, while the other parts of
                    // the text are fixed.
                    Notification.StatusbarSuccess(
                        string.Format(
                        "Window size: {0}x{1} | Formtype: {2} | Panelevel: {3} | UID: {4} | {5}: {6} | {7}: {8} | {9}: {10} | {11}: {12}",
                        eventForm.Width,
                        eventForm.Height,
                        pVal.FormTypeEx,
                        item.FromPane,
                        item.UniqueID,
                        Translation.ItemWidth,
                        item.Width,
                        Translation.ItemHeight,
                        item.Height,
                        Translation.ItemLeft,
                        item.Left,
                        Translation.ItemTop,
                        item.Top));

                    // Forces a full garbage collection after every debug message.
                    GC.Collect();
                }
            }
        }

        /// <summary>
        /// Sets up the event filter
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            // The filter is rebuilt from scratch on every call, so it reflects the configurations
            // and the OnTheFly flag as they are at call time.
            EventFilter.Reset();

            // Menu clicks are filtered for every form, without a form restriction.
            EventFilter.Add(B1EventTypes.et_MENU_CLICK);
            // Right-click and global click events are added only for super users outside browser
            // mode. Global click is added only while OnTheFly is true.
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                EventFilter.Add(B1EventTypes.et_RIGHT_CLICK);
                if (OnTheFly)
                {
                    EventFilter.Add(B1EventTypes.et_CLICK);
                }
            }

            // Item presses on the two add-on forms named here are always received.
            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED,
            new B1EventFilterForm(@"BOY_IPT_IE"),
            new B1EventFilterForm(@"BOY_IPT_BASECONFIG")
            );

            ConfigFormTypeCollection configCollection = ConfigurationController.Instance.GetConfigurations();
            string currentUserName = UserInformation.CurrentUser.Username;

            // The form types used with false go to form load, and to form visible when the version
            // supports it. The set returned with true goes to click.
            IEnumerable<B1EventFilterForm> eventFilterCollection = configCollection.GetUsedEventFilter(currentUserName, false);
            // Reuses the sequence when it is already an array, so it is not enumerated twice.
            B1EventFilterForm[] eventFilters = eventFilterCollection as B1EventFilterForm[] ?? eventFilterCollection.ToArray();
            if (eventFilters.Any())
            {
                EventFilter.Add(B1EventTypes.et_FORM_LOAD, eventFilters.ToArray());
                if (SboVersion.IsEventFormVisibleSupported())
                {
                    // Form visible is restricted to UDO form types, compared after
                    // ToUpperInvariant, so "udo" matches too.
                    EventFilter.Add(B1EventTypes.et_FORM_VISIBLE, eventFilters.Where(x => x.FormType.ToUpperInvariant().StartsWith("UDO")).ToArray());
                }
            }

            // Builds the set that drives the click filter below, reusing the array conversion used
            // above.
            eventFilterCollection = configCollection.GetUsedEventFilter(currentUserName, true);
            eventFilters = eventFilterCollection as B1EventFilterForm[] ?? eventFilterCollection.ToArray();
            if (eventFilters.Any())
            {
                EventFilter.Add(B1EventTypes.et_CLICK, eventFilters.ToArray());
            }

            // SQL Reports
            IEnumerable<KeyValuePair<B1EventTypes, B1EventFilterForm>> eventFilterCollectionSql = configCollection.GetUsedEventFilterForSqlReports(currentUserName);
            // Each SQL report entry carries its own event type, so the entries are added one at a
            // time.
            KeyValuePair<B1EventTypes, B1EventFilterForm>[] eventFiltersSql = eventFilterCollectionSql as KeyValuePair<B1EventTypes, B1EventFilterForm>[] ?? eventFilterCollectionSql.ToArray();
            if (eventFiltersSql.Any())
            {
                foreach (KeyValuePair<B1EventTypes, B1EventFilterForm> keyValuePair in eventFiltersSql)
                {
                    EventFilter.Add(keyValuePair.Key, keyValuePair.Value);
                }
            }

            // Combobox
            IEnumerable<B1EventFilterForm> eventFilterCollectionCombo = configCollection.GetUsedEventFilterWithUdfComboboxes(currentUserName);
            B1EventFilterForm[] eventFiltersCombo = eventFilterCollectionCombo as B1EventFilterForm[] ?? eventFilterCollectionCombo.ToArray();
            if (eventFiltersCombo.Any())
            {
                // Combo-select events are needed only for forms with configured UDF comboboxes,
                // which feed the define-new checks in EventItem.
                EventFilter.Add(B1EventTypes.et_COMBO_SELECT, eventFiltersCombo.ToArray());
            }

            IEnumerable<B1EventFilterForm> eventFilterCollectionChoose = configCollection.GetUsedEventFilterWithUdfChooseFromList(currentUserName);
            B1EventFilterForm[] eventFiltersChoose = eventFilterCollectionChoose as B1EventFilterForm[] ?? eventFilterCollectionChoose.ToArray();
            if (eventFiltersChoose.Any())
            {
                // Choose-from-list events are received only for forms whose configuration has UDF
                // choose-from-list fields.
                EventFilter.Add(B1EventTypes.et_CHOOSE_FROM_LIST, eventFiltersChoose.ToArray());
            }

            // Link button
            IEnumerable<B1EventFilterForm> eventFilterCollectionLb = configCollection.GetUsedEventFilterWithUdfLinkedButton(currentUserName);
            B1EventFilterForm[] eventFiltersLb = eventFilterCollectionLb as B1EventFilterForm[] ?? eventFilterCollectionLb.ToArray();
            if (eventFiltersLb.Any())
            {
                // Item-pressed events are also added for forms whose configuration has UDF link
                // buttons.
                EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, eventFiltersLb.ToArray());
            }

            // Custom Tabs
            IEnumerable<B1EventFilterForm> eventFilterCollectionCusstom = configCollection.GetUsedEventFilterForCustomTabs(currentUserName);
            B1EventFilterForm[] eventFiltersCustom = eventFilterCollectionCusstom as B1EventFilterForm[] ?? eventFilterCollectionCusstom.ToArray();
            if (eventFiltersCustom.Any())
            {
                // Custom tabs add item-pressed events for their forms as well, on top of the sets
                // added above.
                EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, eventFiltersCustom.ToArray());
            }

            IEnumerable<B1EventFilterForm> eventFilterCollectionNumeric = configCollection.GetUsedEventFilterNumericUserDataSources(currentUserName);
            B1EventFilterForm[] eventFiltersNumeric = eventFilterCollectionNumeric as B1EventFilterForm[] ?? eventFilterCollectionNumeric.ToArray();
            if (eventFiltersNumeric.Any())
            {
                // The three form-data events are added for all forms, while validate is restricted
                // to the forms returned for numeric user data sources.
                EventFilter.Add(B1EventTypes.et_FORM_DATA_LOAD);
                EventFilter.Add(B1EventTypes.et_FORM_DATA_ADD);
                EventFilter.Add(B1EventTypes.et_FORM_DATA_DELETE);
                EventFilter.Add(B1EventTypes.et_VALIDATE, eventFiltersNumeric.ToArray());
            }

            // The returned filter is the module's own EventFilter instance.
            return EventFilter;
        }

        /// <summary>
        ///     Setups the required tables
        /// </summary>
        /// <param name="metadataChanges">Should determine whether metadata has been changed</param>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // The header is master data. The four line tables that follow are master-data lines
            // and become the children of the UDO declared in SetupUDO.
            UserDefinedTables.Add(
                "BOY_IPT",
                "IPT: Header",
                SAPbobsCOM.BoUTBTableType.bott_MasterData,
                ref metadataChanges,
                true);

            UserDefinedTables.Add(
                "BOY_IPT_SYS",
                "IPT: System Lines",
                SAPbobsCOM.BoUTBTableType.bott_MasterDataLines,
                ref metadataChanges,
                true);

            UserDefinedTables.Add(
                "BOY_IPT_UDF",
                "IPT: UDF Lines",
                SAPbobsCOM.BoUTBTableType.bott_MasterDataLines,
                ref metadataChanges,
                true);

            UserDefinedTables.Add(
                "BOY_IPT_SQLR",
                "IPT: SQL Reports",
                SAPbobsCOM.BoUTBTableType.bott_MasterDataLines,
                ref metadataChanges,
                true);

            UserDefinedTables.Add(
                "BOY_IPT_CUST",
                "IPT: Custom Tabs",
                SAPbobsCOM.BoUTBTableType.bott_MasterDataLines,
                ref metadataChanges,
                true);

            // The base configuration table is not tied to an object type.
            UserDefinedTables.Add(
                "BOY_IPT_CONFIG",
                "IPT: Config",
                SAPbobsCOM.BoUTBTableType.bott_NoObject,
                ref metadataChanges,
                true);
        }

        /// <summary>
        ///     Setups the required fields
        /// </summary>
        /// <param name="metadataChanges">Should determine whether metadata has been changed</param>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            #region IPT: Header
            // Header fields hold the description, the flags, the form size, the universal
            // function, the form type and the users.
            UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_DESC", "Description", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_CATEGORY", "Category", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_BUG", "Debug Mode", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_UDFT", "Use desc. as form title", 1, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT", "BOY_WDT", "Form Width", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT", "BOY_HGT", "Form Height", 11, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_UF", "Universal Functions", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_FTEX", "Formtype Ex", 100, ref metadataChanges);
            UserDefinedFields.AddText("BOY_IPT", "BOY_USR", "Users", ref metadataChanges);
            // Fields added with a default pass it as a string. Here the default is "0".
            UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_USRS", "Usersettings", 1, 0.ToString(), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_ISAC", "Active", 1, "Y", true, ref metadataChanges);
            // New configurations default to XML rendering; the enum value is stored as an integer
            // string.
            UserDefinedFields.AddNumeric("BOY_IPT", "BOY_RENMODE", "Render Mode", 1, Convert.ToInt32(RenderMode.Xml).ToString(), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT", "BOY_TABGROUP", "Tab To Group With", 10, ref metadataChanges);
            #endregion

            #region IPT Systemline: Header
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_UID", "Item UID", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_DESC", "Description", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_X", "X-Value", 11, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_Y", "Y-Value", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_WDT", "Width", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_HGT", "Height", 11, ref metadataChanges);
            // Pane levels default to "-1" in both line tables.
            UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_PANE", "From Panelevel", 11, "-1", false, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_PAN2", "To Panelevel", 11, "-1", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_UON", "Use Optional name", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_ACT", "Active", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_HID", "Hide", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_LNKT", "Link To", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_CATEGORY", "Category", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_RJ", "RightJustified", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_SZ", "SuppressZeroes", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_TS", "TextStyle", 8, "0", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_FC", "ForeColor", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_BC", "BackColor", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_FS", "FontSize", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SYS", "BOY_PFS", "Placement spacing", ref metadataChanges);
            // The default placement is the integer value of PixelPlacement, formatted with the
            // invariant culture.
            UserDefinedFields.AddNumeric(
                "BOY_IPT_SYS",
                "BOY_PPT",
                "Placement type",
                11,
                Convert.ToInt32(PlacementType.PixelPlacement).ToString(CultureInfo.InvariantCulture),
                true,
                ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SYS", "BOY_PPI", "Placement Item", 10, ref metadataChanges);
            #endregion

            #region IPT UDF
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_UID", "Item UID", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_FLD", "Field", 52, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_DESC", "Description", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_LBL", "Label", 1, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_LBLW", "Label Width", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_X", "X-Value", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_Y", "Y-Value", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_WDT", "Width", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_HGT", "Height", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_PANE", "From Panelevel", 11, "-1", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_PAN2", "To Panelevel", 11, "-1", true, ref metadataChanges);
            // UDF lines default to type "ET".
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_TYPE", "Type", 3, "ET", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_TBL", "Table", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_ACT", "Active", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_LNKT", "Link To", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_EADD", "Edit Add", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_EOK", "Edit OK", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_EFIN", "Edit Find", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_ISPASS", "Password", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_LB", "LinkButton", 30, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_CFL", "ChooseFromList", 30, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_GW", "Group with", 30, ref metadataChanges);
            // The object type defaults to the string "-1".
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_OT", "Object Type", 30, (-1).ToString(), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_CATEGORY", "Category", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_VV", "ValidValues", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_AFM", "AffectsFormMode", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_RJ", "RightJustified", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_SZ", "SuppressZeroes", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_TS", "TextStyle", 8, "0", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_FC", "ForeColor", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_BC", "BackColor", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_FS", "FontSize", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_VOFF", "ValOff", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_VON", "ValOn", 254, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_PFS", "Placement spacing", ref metadataChanges);
            UserDefinedFields.AddNumeric(
                "BOY_IPT_UDF",
                "BOY_PPT",
                "Placement type",
                11,
                Convert.ToInt32(PlacementType.PixelPlacement).ToString(CultureInfo.InvariantCulture),
                true,
                ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_PPI", "Placement Item", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_PPL", "Placement Label", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_PATH", "Picture path", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_SHA", "SameHeightAs", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_UDF", "BOY_SWA", "SameWidthAs", 10, ref metadataChanges);
            // Conditions default to the integer value of NoCondition.
            UserDefinedFields.AddNumeric(
                "BOY_IPT_UDF",
                "BOY_CONDTYP",
                "ConditionType",
                11,
                Convert.ToInt32(ConditionType.NoCondition).ToString(),
                true,
                ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_UDF", "BOY_COMCOND", "CommenCondition", 11, ref metadataChanges);
            UserDefinedFields.AddText("BOY_IPT_UDF", "BOY_CUSCOND", "CustomCondition", ref metadataChanges);
            UserDefinedFields.AddText("BOY_IPT_UDF", "BOY_XMLCOND", "XmlCondition", ref metadataChanges);
            #endregion

            #region IPT: SQL Reports
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SQLR", "BOY_UFCODE", "UF Code", 50, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SQLR", "BOY_TABPOS", "Tab position", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SQLR", "BOY_PANELEVEL", "Panelevel", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SQLR", "BOY_GUID", "Guid", 254, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SQLR", "BOY_LEFT", "Left", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SQLR", "BOY_TOP", "Top", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SQLR", "BOY_WIDTH", "Width", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_SQLR", "BOY_HEIGHT", "Height", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_SQLR", "BOY_ACT", "Active", 1, "Y", true, ref metadataChanges);
            #endregion

            #region IPT: Custom Tabs
            UserDefinedFields.AddAlphaRegular("BOY_IPT_CUST", "BOY_IUID", "Item Uid", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_CUST", "BOY_DESC", "Description", 254, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_CUST", "BOY_TABPOS", "Tab position", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_IPT_CUST", "BOY_PANELEVEL", "Panelevel", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_CUST", "BOY_GUID", "Guid", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_IPT_CUST", "BOY_ACT", "Active", 1, "Y", true, ref metadataChanges);
            #endregion

            #region IPT: Config
            // The configuration table has a single field, the default placement type.
            UserDefinedFields.AddNumeric("BOY_IPT_CONFIG", "BOY_PLAT", "Placement Type", 11, ref metadataChanges);
            #endregion
        }

        /// <summary>
        ///     Setups the UDO's
        /// </summary>
        /// <param name="metadataChanges">Should determine whether metadata has been changed</param>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            // Code, form type and description are the fields offered when searching the UDO.
            UserDefinedObjectsSearchFields searchUserDefinedObjectsCollection = new UserDefinedObjectsSearchFields
            {
                {"Code", "Code"},
                {"U_BOY_FTEX", "FormType"},
                {"U_BOY_DESC", "Description"}
            };

            // Each child table is listed with a null value.
            UserDefinedObjectsLines linesToAdd = new UserDefinedObjectsLines
            {
                {"BOY_IPT_SYS", null},
                {"BOY_IPT_UDF", null},
                {"BOY_IPT_SQLR", null},
                {"BOY_IPT_CUST", null}
            };

            // Registers the header table "BOY_IPT" as a master-data UDO with the four child tables
            // above. The three boolean flags are passed through as shown.
            UserDefinedObjects.AddMasterDataUdo(
                "BOY_IPT",
                "IPT: Config",
                "BOY_IPT",
                false,
                true,
                false,
                searchUserDefinedObjectsCollection,
                linesToAdd,
                ref metadataChanges);
        }

        /// <summary>
        /// Called during setup. It fills the static exception list and reads the base
        /// configuration.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();

            // Replaces the list on every call, so the static field holds only these seven entries
            // afterwards.
            OnTheFlyExceptions = new List<string>() {"169", "820", "115", "60500", "60550", "60551", "60401"};

            // The returned configuration is discarded here.
            BaseConfigurationController.GetConfiguration();
        }

        /// <summary>
        ///     Tries to upgrade from an older version to the current version
        /// </summary>
        /// <param name="previousVersion">Version from addon table</param>
        /// <param name="runningVersion">Version of this dll</param>
        /// <param name="metadataChanges">Determines whether any metadata has been changed</param>
        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);

            // Each migration runs only when ShouldDoUpgradeLogic approves it for the stored and
            // running versions. The user-specific conversion always comes before the panel-level
            // migration.
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2014, 0, 7, 0)))
            {
                MigrationController.ConvertOldSettingsToUserSpecific();
            }

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2015, 0, 8, 0)))
            {
                MigrationController.MigrateOver1000Panelevels();
            }
        }

        /// <summary>
        /// Setup the configuration menu
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // In browser access no menus are added, so the configuration forms cannot be opened
            // from the menu.
            if (!Addon.IsBrowserAccess())
            {
                // Adds all the menu items
                B1MenuItem mainMenu = AddonData.AddonMenuItemHeader.AddMenuHeader("BOY_IPT_MAIN", LRF.Translation.ItemPlacementTool);

                // Both menu entries hang under one header, and their UIDs double as form types
                // elsewhere.
                mainMenu.AddMenuItem("BOY_IPT_CONFIG", LRF.Translation.ItemPlacementToolConfiguration);
                mainMenu.AddMenuItem("BOY_IPT_BASECONFIG", LRF.Translation.ItemPlacmentToolBaseConfiguration);
            }
        }

        /// <summary>
        /// Setups the help buttons entries for the form types that B1UP offers forms for
        /// </summary>
        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            // Help entries are keyed by form type, and each item within an entry by item UID.
            HelpButtonEntry configurationEntry = new HelpButtonEntry("BOY_IPT_CONFIG");

            StringBuilder renderModeMessage = new StringBuilder();
            renderModeMessage.AppendLine("This option determines how the B1UP should apply the configuration to the window affected.");
            renderModeMessage.AppendLine(); // Empty line
            renderModeMessage.AppendLine("XML");
            renderModeMessage.AppendLine("This is the recommended render mode as it is significantly faster than the code. Drawback of it is that should there be any misconfigurations, it will not give very specific errors.");
            renderModeMessage.AppendLine(); // Empty line
            renderModeMessage.AppendLine("Code");
            renderModeMessage.AppendLine("This mode is the legacy mode of adding items. It is slower than XML Mode but is great during debugging of a configuration. You should only really change to Code mode if you experience problems in XML Mode.");

            // Explains the render mode on item "BOY_60".
            configurationEntry.HelpButtonItems.Add(
                new HelpButtonItem(
                    "BOY_60",
                    "Render Mode",
                    renderModeMessage.ToString(),
                    "http://www.addon-vendor.example/Link/ELearning/ItemPlacementTool",
                    string.Empty));

            StringBuilder widthAndHeightToolTip = new StringBuilder();
            widthAndHeightToolTip.AppendLine("Set a value to change the forms width. Leave blank if you do not want to change forms width and height.");
            widthAndHeightToolTip.AppendLine(); // Empty line
            widthAndHeightToolTip.AppendLine("SPECIAL NOTE: IF YOU USE FUNCTION BUTTONS AND ITEM PLACEMENT TOOL ON THE SAME FORM TYPE, PLEASE CLEAR THE WIDTH AND HEIGHT OF THE ITEM PLACEMENT TOOL CONFIGURATION TO ALLOW THE SIZING FOR THE BUTTONS. ");

            // "BOY_16" and "BOY_17" receive the same width/height text.
            configurationEntry.HelpButtonItems.Add(
                new HelpButtonItem(
                    "BOY_16",
                    "Width/Height",
                    widthAndHeightToolTip.ToString(),
                    "http://www.addon-vendor.example/Link/ELearning/ItemPlacementTool",
                    string.Empty));

            configurationEntry.HelpButtonItems.Add(
                new HelpButtonItem(
                    "BOY_17",
                    "Width/Height",
                    widthAndHeightToolTip.ToString(),
                    "http://www.addon-vendor.example/Link/ELearning/ItemPlacementTool",
                    string.Empty));

            StringBuilder universalFunctionToolTip = new StringBuilder();
            universalFunctionToolTip.AppendLine("Gives you the option to activate a Universal Function along with the changes made with the IPT. This option is included to make it easy to work with the function type Content Creator, but any universal function can be activated, but please note that some function types can have some rather negative effects that might lock the client.");

            configurationEntry.HelpButtonItems.Add(
                new HelpButtonItem(
                    "BOY_20",
                    "Universal Function",
                    universalFunctionToolTip.ToString(),
                    "http://www.addon-vendor.example/Link/ELearning/ItemPlacementTool",
                    string.Empty));

            // SQL Reports
            HelpButtonEntry sqlReportEntry = new HelpButtonEntry("BOY_IPT_SQLREPORTS");

            StringBuilder sqlReportTabsStringBuilder = new StringBuilder();
            sqlReportTabsStringBuilder.AppendLine("Here you need to define the item UID of the first tab on the screen you wish to place the SQL report Tab on. It need to be the UID of the tab to the far left (you use the Tab-position below for placement. On the most common windows we prefill this field for you but if it is empty you need to manually provide it)");
            sqlReportEntry.HelpButtonItems.Add(new HelpButtonItem(
                "BOY_E1",
                Translation.FirstExistingTabUidToGroupWith,
                sqlReportTabsStringBuilder.ToString(),
                "http://www.addon-vendor.example/Link/ELearning/ItemPlacementTool",
                string.Empty));

            // Tab positioning
            HelpButtonEntry tabPositionEntry = new HelpButtonEntry("BOY_40_ADDTAB");

            // The tab form gets two help items, "BOY_E1" and "BOY_E2", without the link and
            // trailing arguments.
            StringBuilder tabPostitionItemsStringBuilder = new StringBuilder();
            tabPostitionItemsStringBuilder.AppendLine("Here you can define the number of items there is placed beneath each other on the tab before a new column is made.");
            tabPositionEntry.HelpButtonItems.Add(new HelpButtonItem(
                    "BOY_E1", Translation.NumberOfItemsPerColumn,
                    tabPostitionItemsStringBuilder.ToString()));

            StringBuilder firstPixelPositionStringBuilder = new StringBuilder();
            firstPixelPositionStringBuilder.AppendLine("Here you can define where on the window the tab is to be placed by specifying the left most pixel of the tab ");
            tabPositionEntry.HelpButtonItems.Add(new HelpButtonItem(
                    "BOY_E2", Translation.TabLeftPixelPosition,
                    firstPixelPositionStringBuilder.ToString()));

            // All three entries are returned together, in this order.
            return new List<HelpButtonEntry>()
            {
                configurationEntry,
                sqlReportEntry,
                tabPositionEntry
            };
        }

        /// <summary>
        /// Setups the dead form actions
        /// </summary>
        public override List<DeadFormAction> SetupDebugDeadFormActions()
        {
            // Reopens the configuration form. In OK or update mode it passes the value of "BOY_9";
            // in any other mode it passes an empty string.
            return new List<DeadFormAction>()
            {
                new DeadFormAction("BOY_IPT_CONFIG", deadForm => 
                    ConfigurationForm.OpenForm(deadForm.Mode == BoFormMode.fm_OK_MODE || deadForm.Mode == BoFormMode.fm_UPDATE_MODE ? deadForm.EditTexts["BOY_9"].ValueAsString : string.Empty))
            };
        }
    }
}
