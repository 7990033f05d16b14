/*
 * Hooks a mandatory-field feature into the add-on framework: it declares the storage tables,
 * fields and configuration object, the permissions, the menu entry and the event filter, then
 * reacts to form events. Item events colour the configured fields when a form loads or becomes
 * visible, and they run the field check. Form-data add and update events in the before phase run
 * the add/update check. The configurations loaded through ConfigurationController drive the event
 * filter, so forms only raise these events when the current user has a configuration for them.
 * ReportFeedback summarises the same configurations as usage counts.
 */
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;
using MandatoryFields.Control;
using MandatoryFields.Model;
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Shared.Control;

namespace MandatoryFields
{
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Shared by every UDO form, not kept per form: a qualifying UDO visibility event flips it,
        /// so only every second such event colours the form, and the skipped event also skips the
        /// field check.
        /// </summary>
        private bool _firstEvent = true;

        public Module(AddonData addonData)
            : base(addonData)
        {
            // Replaces the framework's default help file for this module.
            OverwrittenHelpFileName = "B1UP.chm";
        }

        /// <summary>
        /// Builds one root permission for the feature, with a single child permission for the
        /// configuration window that is tied to the same "BOY_MANDATORY_CONFIG" id used by the menu
        /// item and the event filter.
        /// </summary>
        public override PermissionTree SetupUserPermissionTree()
        {
            return new PermissionTree(null, new[]
            {
                new PermissionEntry("BOY_B1UP_MF",
                    MandatoryFields.LRF.Translation.MandatoryFields,
                    string.Empty,
                    true,
                    new[]
                    {
                        new PermissionEntry("BOY_B1UP_MF_CONFIG", SBO.QuariFen.LRF.SboTranslation.Configuration, "BOY_MANDATORY_CONFIG", true, new PermissionEntry[0])
                    })
            });
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // These form types leave before any colouring or checking, including
            // MandatoryFieldCheckController.CheckMandatoryFields.
            switch (pVal.FormTypeEx)
            {
                case "0":
                case "169":
                case "198":
                    return;
            }

            // Non-UDO system forms are coloured when loading starts. Add-on forms that are not
            // system forms are coloured later in EventExternal, once their document has loaded.
            // UDO forms are coloured when they become visible.
            if (!pVal.FormTypeEx.StartsWith("UDO")
                && pVal.IsFormLoading(EventState.EventAdd)
                && B1Form.IsSystemForm(pVal.FormTypeEx, eventForm))
                MandatoryFieldColorController.AddColorToMandatoryFields(eventForm, pVal.FormTypeEx);
            else if (pVal.FormTypeEx.StartsWith("UDO"))
                if (pVal.IsUdoFormVisible(EventState.EventNotLoaded) || pVal.IsUdoFormVisible(EventState.EventAdd))
                {
                    //Format ist zu den Item events versetzt
                    if (_firstEvent)
                    {
                        // Trace: the first qualifying event sets the flag to false and returns
                        // without colouring or checking. The next one resets it to true and
                        // colours the form.
                        _firstEvent = false;
                        return;
                    }

                    _firstEvent = true;
                    MandatoryFieldColorController.AddColorToMandatoryFields(eventForm, pVal.FormTypeEx);
                }

            // Reached by every event that passes the early type filter and the UDO skip above,
            // whether or not the form was coloured.
            MandatoryFieldCheckController.CheckMandatoryFields(pVal, eventForm);
        }

        public override FeedbackModule ReportFeedback()
        {
            var result = new FeedbackModule("BOY_MANDATORY", "Mandatory Fields");
            var configurations = ConfigurationController.GetConfigurations();
            // A BackColor of zero counts as no colour set.
            var countUsingColor = configurations.Count(c => c.BackColor != 0);

            var maxLines = 0;
            var averageLines = 0;
            // Guards Average and Max, which throw on an empty sequence. With no configurations, or
            // only configurations with no lines, both values stay 0.
            if (configurations.Any(c => c.MandatoryFields.Count != 0))
            {
                // The average includes configurations with zero lines. Convert.ToInt32 rounds
                // halves to even: counts 1 and 2 give 1.5, which becomes 2, while counts 0 and 1
                // give 0.5, which becomes 0.
                averageLines = Convert.ToInt32(configurations.Average(c => c.MandatoryFields.Count()));
                maxLines = configurations.Max(x => x.MandatoryFields.Count);
            }

            result.AddEntry(new ModuleEntry("Number of configurations", configurations.Count()));
            // Counts configurations whose form type is not a system form.
            result.AddEntry(new ModuleEntry("Number of configurations on add-on windows", configurations.Count(c => !SystemFormController.IsSystemForm(c.FormType))));
            result.AddEntry(new ModuleEntry("Average Lines", averageLines));
            result.AddEntry(new ModuleEntry("Max Lines", maxLines));

            result.AddEntry(new ModuleEntry("Using Color Count", countUsingColor));

            return result;
        }

        public override void EventExternal(ExternalEvent pVal, B1Form eventForm)
        {
            base.EventExternal(pVal, eventForm);

            var formType = eventForm.TypeEx;
            // Complements EventItem, which colours only system forms on load. Here only non-system
            // forms are coloured, once the external DocumentLoaded event arrives.
            if (pVal.EventType == ExternalEventType.DocumentLoaded && !B1Form.IsSystemForm(formType, eventForm))
            {
                MandatoryFieldColorController.AddColorToMandatoryFields(eventForm, formType);
            }
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // The event filter registers global right-clicks only for add-on super users outside
            // browser mode. Other users reach this through the configuration form's own
            // right-click filter.
            RightClickOnTheFlyController.ShowMakeMandatoryOnTheFlyOption(pVal, eventForm, AddonData);
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            switch (pVal.FormTypeEx)
            {
                case "60110":
                    //new Leasing Contract triggers FormData BeforeAction and AfterAction while SBO dialogboxes are open --> Check deactivated
                    break;
                default:
                    // Delete and load events are ignored here. Only the before phase of add and
                    // update runs the check.
                    if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_DATA_ADD
                        || pVal.EventType == SAPbouiCOM.BoEventTypes.et_FORM_DATA_UPDATE)
                    {
                        //BeforeAction works on all Forms but AfterAction does not work on some SAP Business One Forms
                        if (pVal.BeforeAction)
                        {
                            MandatoryFieldCheckController.DoCheckOnDataAddAndUpdate(pVal, eventForm);
                        }
                    }
                    break;
            }
        }

        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            var findField = new UserDefinedObjectsSearchFields
            {
                {"Code", "Code"},
                {"U_BOY_FTEX", "FormType"},
                {"U_BOY_DESC", "Description"}
            };

            var linesTables = new UserDefinedObjectsLines
            {
                {"BOY_MANDATORY_LINES", "ABOY_MANDATORY_LINE"}
            };

            // The header and lines tables named here must match those created in SetupTables.
            // Code, form type and description are the columns offered when searching
            // configurations.
            UserDefinedObjects.AddMasterDataUdo("BOY_MANDATORY", "Mandatory Fields: Config", "BOY_MANDATORY",
                false, true, false,
                findField, "ABOY_MANDATORY", linesTables, ref metadataChanges);

            System.GC.Collect();
        }

        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);
            // Each migration runs only when ShouldDoUpgradeLogic accepts the version pair for its
            // threshold version. The 5.2 conversion is called before the 6.3 conversion when both
            // apply.
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(5, 2, 0, 0)))
            {
                MigrationController.ConvertOldSettingsToUserSpecific();
            }

            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(6, 3,0,0)))
            {
                MigrationController.ConvertHeaderLevelWarningToLineLevelWarning();
            }
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_DESC", "Description", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_CATE", "Category", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_ADD", "Check Add", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_UPD", "Check Update", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_OK", "Check Ok", 1, "N", true, ref metadataChanges);
            // The default "1" is the item id of the Add/Update button on most forms. The help text
            // in SetupHelpButtons explains when it has to change.
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_AUID", "Add/Update Uid", 10, "1", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_FTEX", "Formtype Ex", 100, ref metadataChanges);
            UserDefinedFields.AddText("BOY_MANDATORY", "BOY_USR", "Users", ref metadataChanges);
            // The default is the character "0", formatted with the invariant culture.
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_USRS", "Usersettings", 1, 0.ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_ISAC", "Active", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_MANDATORY", "BOY_COL", "Indicator Color", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_MANDATORY", "BOY_FCOL", "Indicator Fore Color", ref metadataChanges);

            // The default is the enum's numeric value as a decimal string. Because the field holds
            // one character, ShowMessageAsEnum values must stay single digits.
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_SMB", "Show Message As", 1,
                ((int)ShowMessageAsEnum.StatusBar).ToString("d"), true, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY", "BOY_CUSM", "Message prefix", 254, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_UID", "Item UID", 100, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_COL", "Column UID", 52, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_DESC", "Description", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_EMPT", "Empty value", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_ILR", "Ignore last row", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_CATE", "Category", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_MANDATORY_LINES", "BOY_WARL", "Warning only", 1, "N", true, ref metadataChanges);
        }

        /// <summary>
        /// No configuration menu entry is added in browser access.
        /// </summary>
        public override void SetupMenuItems()
        {
            if (!Addon.IsBrowserAccess())
                AddonData.AddonMenuItemHeader.AddMenuItem("BOY_MANDATORY_CONFIG",
                    LRF.Translation.MandatoryFieldsConfiguration);
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            UserDefinedTables.Add("BOY_MANDATORY", "Mandatory Fields: Header", SAPbobsCOM.BoUTBTableType.bott_MasterData, ref metadataChanges);
            UserDefinedTables.Add("BOY_MANDATORY_LINES", "Mandatory Fields: Lines", SAPbobsCOM.BoUTBTableType.bott_MasterDataLines, ref metadataChanges);
        }

        /// <summary>
        /// Rebuilds the filter from scratch on each call, so it reflects the current user's
        /// configurations at the time it is built.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Reset();
            EventFilter.Add(B1EventTypes.et_MENU_CLICK);

            // Global right-click events are needed for the on-the-fly option handled in
            // EventRightClick, and are limited to super users outside browser mode.
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode())
            {
                EventFilter.Add(B1EventTypes.et_RIGHT_CLICK);
            }

            // This block registers the configuration form's own events, whatever configurations
            // exist.
            EventFilter.Add(B1EventTypes.et_MATRIX_LOAD, "BOY_MANDATORY_CONFIG");
            EventFilter.Add(B1EventTypes.et_CLICK, "BOY_MANDATORY_CONFIG");

            EventFilter.Add(B1EventTypes.et_VALIDATE,
                "BOY_MANDATORY_CONFIG", "BOY_MANDATORY_IE");
            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED,
                "BOY_MANDATORY_CONFIG", "BOY_MANDATORY_IE");
            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK, "BOY_MANDATORY_CONFIG");
            EventFilter.Add(B1EventTypes.et_FORM_DATA_LOAD, "BOY_MANDATORY_CONFIG");
            EventFilter.Add(B1EventTypes.et_FORM_DATA_DELETE, "BOY_MANDATORY_CONFIG");
            EventFilter.Add(B1EventTypes.et_FORM_DATA_UPDATE, "BOY_MANDATORY_CONFIG");
            EventFilter.Add(B1EventTypes.et_FORM_DATA_ADD, "BOY_MANDATORY_CONFIG");
            EventFilter.Add(B1EventTypes.et_FORM_CLOSE, "BOY_MANDATORY_CONFIG");

            // Only configurations selected for the current username by GetUsedEventFilter add form
            // filters. If none apply, the configured forms raise no load, visible or data events
            // for this module.
            var mandatoryFieldConfigurations = ConfigurationController.GetConfigurations();
            var withSettings = mandatoryFieldConfigurations.GetUsedEventFilter(UserInformation.CurrentUser.Username);
            if (withSettings.Count > 0)
            {
                var filterForms = withSettings.Select(x => new B1EventFilterForm(x.FormType)).ToArray();
                EventFilter.Add(B1EventTypes.et_FORM_LOAD, filterForms);
                if (SboVersion.IsEventFormVisibleSupported())
                {
                    // Visible events are registered only for UDO forms, matched here without
                    // regard to case, and only on versions that support the visible event.
                    EventFilter.Add(B1EventTypes.et_FORM_VISIBLE, filterForms.Where(x=> x.FormType.ToUpperInvariant().StartsWith("UDO")).ToArray());
                }

                // Item-pressed events use the selected settings themselves as filter entries
                // rather than the plain form filters built above.
                EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, withSettings.ToArray());
                EventFilter.Add(B1EventTypes.et_FORM_DATA_ADD, filterForms);
                EventFilter.Add(B1EventTypes.et_FORM_DATA_UPDATE, filterForms);
            }

            return EventFilter;
        }

        public override List<HelpButtonEntry> SetupHelpButtons()
        {
            var addWindowHelpEntry = new HelpButtonEntry("BOY_MANDATORY_CONFIG");

            var itemUidHelpText = new StringBuilder();
            itemUidHelpText.AppendLine("This field allows you to define which item is the Add / Update button of the configured form.");
            itemUidHelpText.AppendLine("");
            itemUidHelpText.AppendLine("Throughout SAP Business One almost every Add/Update is '1', but in a few special cases (Employee Master Data, Service Calls, Customer Equipment Card and Service Contract among other) the Add/Update button have special item Uids.");
            itemUidHelpText.AppendLine("");
            itemUidHelpText.AppendLine("If you use mandatory fields on an other add-on window it is likely that you need to change the UID");

            // Attaches the Add/Update Uid explanation to item "BOY_16" of the configuration
            // window.
            addWindowHelpEntry.HelpButtonItems.Add(new HelpButtonItem("BOY_16", "Add / Update Uid", itemUidHelpText.ToString(), "https://youtu.be/o4h7k9BTTXc", null));

            return new List<HelpButtonEntry> { addWindowHelpEntry };
        }
    }
}
