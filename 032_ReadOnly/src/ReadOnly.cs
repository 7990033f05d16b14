/*
 * Connects the read-only rules to the add-on's events. Item, data-load, menu and form-closed
 * events are handed to ReadOnlyPre92CheckController and ReadOnlyPost92CheckController, which
 * reapply the read-only state. A right-click entry opens the configuration form for the clicked
 * form. The module also creates the BOY_A2_READONLY table and its fields, reports usage counts as
 * feedback, and builds an event filter that passes only the events these handlers need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ReadOnly.Control;
using ReadOnly.View;
using SBO;
using SBO.QuariFen;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;
using SAPbouiCOM;
using Shared.Control;
using SAPbouiCOMBoFormMode = SAPbouiCOM.BoFormMode;

namespace ReadOnly {
    public class Module : ModuleAdapter {
        public const string DummyToFocus = "BOYX_A2_DU";

        public Module(AddonData addonData) : base(addonData) {
            OverwrittenHelpFileName = "B1UP.chm";
        }

        /// <summary>
        /// Builds a two-level tree: the module entry BOY_B1UP_MIRO has no form type of its own, and
        /// its one child BOY_B1UP_MIRO_CONFIG guards ConfigurationForm.FormType.
        /// </summary>
        public override PermissionTree SetupUserPermissionTree() {
            return new PermissionTree(null,
                                      new PermissionEntry("BOY_B1UP_MIRO",
                                                          LRF.Translation.MakeItemsReadOnly,
                                                          string.Empty,
                                                          false,
                                                          new PermissionEntry("BOY_B1UP_MIRO_CONFIG",
                                                                              SBO.QuariFen.LRF.SboTranslation.Configuration,
                                                                              ConfigurationForm.FormType,
                                                                              false)));
        }

        /// <summary>
        /// Each item event that passes the filter is checked by ReadOnlyPre92CheckController first
        /// and then by ReadOnlyPost92CheckController.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            ReadOnlyPre92CheckController.CheckReadOnlyFields(pVal, eventForm);
            ReadOnlyPost92CheckController.CheckReadOnlyFields(pVal, eventForm);
        }

        /// <summary>
        /// Counts configurations per form type in a dictionary, so dict.Count is the number of
        /// distinct form types, not of rows. Example: rows on form types A, A and B give {A:2,
        /// B:1}, so the count is 2 and the max is 2. The average of 1.5 is rounded by
        /// Convert.ToInt32 to the even value 2. With no configurations, all four entries are 0.
        /// </summary>
        public override FeedbackModule ReportFeedback() {
            int average = 0;
            int max = 0;
            int onAddOnWindow = 0;
            var dict = new Dictionary<string, int>();
            foreach (var config in ConfigurationController.GetConfigurations()) {
                if (!dict.ContainsKey(config.FormType)) {
                    // This test runs only the first time a form type is seen, so onAddOnWindow
                    // counts distinct form types for which IsSystemForm is false.
                    if (!SystemFormController.IsSystemForm(config.FormType)) {
                        onAddOnWindow++;
                    }
                    dict.Add(config.FormType, 1);
                } else {
                    dict[config.FormType]++;
                }
            }
            if (dict.Count > 0) {
                average = Convert.ToInt32(dict.Values.Average());
                max = dict.Values.Max();
            }
            var fm = new FeedbackModule("BOY_A2", "Make Items Read Only");
            fm.AddEntry(new ModuleEntry("Number of configurations", dict.Count, Operation.Add));

            fm.AddEntry(new ModuleEntry("Number of configurations on add-on windows", onAddOnWindow, Operation.Add));
            fm.AddEntry(new ModuleEntry("Average Item count", average, Operation.Add));
            fm.AddEntry(new ModuleEntry("Max Item count", max, Operation.Add));
            return fm;
        }

        /// <summary>
        /// The menu entry is added only before the right-click is handled and only for users who
        /// pass IsCurrentUserB1UPSuperUserAndIsNotBrowserMode. After the event the entry is removed
        /// again, so it does not stay on the menu.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm) {
            base.EventRightClick(pVal, eventForm);
            if (pVal.BeforeAction) {
                if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode()) {
                    // These form types get no entry; the method returns before adding one.
                    switch (eventForm.TypeEx) {
                        case "169":
                        case "0":
                        case "BOY_41_SQLCHART":
                        case "beas":
                            return;
                    }
                    // Form types that start with a minus sign are skipped as well.
                    if (!eventForm.TypeEx.StartsWith("-")) {
                        var folder = AddonData.GetAddonResourceFolder();
                        var path = string.Format("{0}\\make_read_only.bmp", folder);
                        RightClickController.GetRightClickMenuItemParent().AddMenuItem(MenuItems.MakeReadOnly, LRF.Translation.MakeItemsReadOnly, path);
                    }
                }
            } else {
                B1MenuItem.RemoveMenuItem(MenuItems.MakeReadOnly);
            }
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm) {
            base.EventFormData(pVal, eventForm);
            // The checks run only after a data load has succeeded, so they apply to the record
            // that was just loaded.
            if (pVal.IsDataLoad() && pVal.ActionSuccess) {
                ReadOnlyPre92CheckController.CheckReadOnlyOnModeChange(eventForm);
                ReadOnlyPost92CheckController.CheckReadOnlyOnModeChange(eventForm);
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm) {
            base.EventMenu(pVal, eventForm);
            // Every case acts only after the menu action (BeforeAction false), so the form is
            // already in its new state when the checks run.
            switch (pVal.MenuUID) {
                case MenuItems.MakeReadOnly:
                    if (!pVal.BeforeAction) {
                        ConfigurationForm.OpenForm(eventForm);
                    }
                    break;
                case "1282":
                case "1281":
                    if (!pVal.BeforeAction) {
                        ReadOnlyPre92CheckController.CheckReadOnlyOnModeChange(eventForm);
                        ReadOnlyPost92CheckController.CheckReadOnlyOnModeChange(eventForm);
                    }
                    break;
                // These six menu ids rerun only the ReadOnlyPost92CheckController check, unlike
                // the two ids above, which run both.
                case "1287":
                case "5907":
                case "1283":
                case "1284":
                case "1286":
                case "1285":
                    if (!pVal.BeforeAction) {
                        ReadOnlyPost92CheckController.CheckReadOnlyOnModeChange(eventForm);
                    }
                    break;
            }
        }

        public override void EventExternal(ExternalEvent pVal, B1Form eventForm) {
            base.EventExternal(pVal, eventForm);
            // When a form closes, DisableItems from both controllers is applied to eventForm again
            // if the current user has at least one configuration for its form type.
            if (pVal.EventType == ExternalEventType.B1FormClosed) {
                int count = ConfigurationController.GetConfigByFromType(eventForm.TypeEx, UserInformation.CurrentUser.Username).Count;
                if (count != 0) {
                    ReadOnlyPost92CheckController.DisableItems(eventForm);
                    ReadOnlyPre92CheckController.DisableItems(eventForm);
                }
            }
        }

        public override void SetupTables(ref bool metadataChanges) {
            base.SetupTables(ref metadataChanges);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_A2_READONLY", "Read Only Configurations", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
        }

        public override void SetupFields(ref bool metadataChanges) {
            base.SetupFields(ref metadataChanges);
            var udt = new SBO.DI.Metadata.UserDefinedTables("BOY_A2_READONLY");
            udt.AddFieldAlphaRegular("BOY_ITEMUID", "Item uid", 54, ref metadataChanges);
            udt.AddFieldAlphaRegular("BOY_FORMTYPE", "Form type", 100, ref metadataChanges);
            // The three mode flags are one-character fields that default to N. The user setting
            // below defaults to 0, which the grid shows as include users.
            udt.AddFieldAlphaRegular("BOY_ADD", "Use in add mode", 1, "N", false, ref metadataChanges);
            udt.AddFieldAlphaRegular("BOY_OK", "Use in ok mode", 1, "N", false, ref metadataChanges);
            udt.AddFieldAlphaRegular("BOY_FIND", "Use in find mode", 1, "N", false, ref metadataChanges);
            udt.AddFieldText("BOY_USR", "Users", ref metadataChanges);
            udt.AddFieldAlphaRegular("BOY_USRS", "User settings", 1, "0", true, ref metadataChanges);
            udt.AddFieldAlphaRegular("BOY_CATE", "Category", 50, ref metadataChanges);
        }

        /// <summary>
        /// Resets the filter and rebuilds it from scratch. Menu clicks pass for all forms.
        /// Right-clicks on any form pass only for users who pass
        /// IsCurrentUserB1UPSuperUserAndIsNotBrowserMode, while the configuration form always gets
        /// right-click, double-click, item-pressed and click events. The result depends on the user
        /// who is logged in when the filter is built.
        /// </summary>
        public override AddonEventFilter SetupEventFilter() {
            EventFilter.Reset();
            EventFilter.Add(B1EventTypes.ET_MENU_CLICK);
            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode()) {
                EventFilter.Add(B1EventTypes.ET_RIGHT_CLICK);
            }
            EventFilter.Add(B1EventTypes.ET_RIGHT_CLICK, new B1EventFilterForm(ConfigurationForm.FormType));
            EventFilter.Add(B1EventTypes.ET_DOUBLE_CLICK, new B1EventFilterForm(ConfigurationForm.FormType));
            EventFilter.Add(B1EventTypes.ET_ITEM_PRESSED, new B1EventFilterForm(ConfigurationForm.FormType));
            EventFilter.Add(B1EventTypes.ET_CLICK, new B1EventFilterForm(ConfigurationForm.FormType));

            // Form types configured for the current user add focus, click, combo-select,
            // item-pressed, form-load and data-load events. With none configured, none of these
            // are added.
            var configured = ConfigurationController.GetUsedEventFilter(UserInformation.CurrentUser.Username);
            if (configured.Count > 0) {
                var filters = configured.Select(x => new B1EventFilterForm(x.FormType)).ToArray();
                EventFilter.Add(B1EventTypes.ET_GOT_FOCUS, configured.ToArray());
                EventFilter.Add(B1EventTypes.ET_CLICK, configured.ToArray());
                EventFilter.Add(B1EventTypes.ET_COMBO_SELECT, configured.ToArray());
                EventFilter.Add(B1EventTypes.ET_ITEM_PRESSED, configured.ToArray());
                EventFilter.Add(B1EventTypes.ET_FORM_LOAD, filters);
                if (SboVersion.IsEventFormVisibleSupported()) {
                    // Form-visible events are added only where the running version supports them,
                    // and only for configured form types that start with UDO, in any letter case.
                    EventFilter.Add(B1EventTypes.ET_FORM_VISIBLE, filters.Where(x => x.FormType.ToUpperInvariant().StartsWith("UDO")).ToArray());
                }
                EventFilter.Add(B1EventTypes.ET_FORM_DATA_LOAD, filters);
            }
            return EventFilter;
        }
    }

    public class MenuItems {
        public const string MakeReadOnly = "BOY_A2_MENUREADONLY";
    }
}
