/*
 * Keeps configured form items read-only for the current user by disabling and colouring them
 * according to the form's mode, unless SboVersion.IsItemDisabledReallyDisabled returns true, in
 * which case every method returns at once. CheckReadOnlyFields is the item-event entry point. When
 * a configured item is pressed, clicked, combo-selected or focused in a matching mode, it moves
 * focus off that item, disables it and then calls DisableItems for the whole form. Load events on
 * standard forms add a dummy item or call DisableItems. UDO forms are handled only on every second
 * visibility event, using the shared _firstEvent flag. CheckReadOnlyOnModeChange reapplies
 * DisableItems after a mode switch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ReadOnly.Control;
using ReadOnly.Model;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace ReadOnly.Control
{
    using LRF = ReadOnly.LRF.Translation;

    public static class ReadOnlyPre92CheckController
    {
        /// <summary>
        /// Static and shared by all UDO forms, not kept per form. It flips on each matching UDO
        /// visibility event, so events 1, 2, 3 and 4 are skipped, handled, skipped and handled.
        /// </summary>
        private static bool _firstEvent = true;

        /// <summary>
        /// Rechecks the disabled fields, if they are still disabled
        /// </summary>
        /// <param name="pVal">ItemEvent</param>
        /// <param name="eventForm">The form, where the event was thrown</param>
        public static void CheckReadOnlyFields(B1ItemEvent pVal, B1Form eventForm)
        {
            if (SboVersion.IsItemDisabledReallyDisabled()) return;

            // Because && binds tighter than ||, GOT_FOCUS matches both before and after the
            // action, while press, combo select and click match only before it.
            if (pVal.BeforeAction &&
                (pVal.EventType == SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED ||
                 pVal.EventType == SAPbouiCOM.BoEventTypes.et_COMBO_SELECT ||
                 pVal.EventType == SAPbouiCOM.BoEventTypes.et_CLICK) ||
                pVal.EventType == SAPbouiCOM.BoEventTypes.et_GOT_FOCUS)
            {
                // This is a per-item lookup for this form type, item UID and user; a null result
                // means the item has no configuration and the event is ignored.
                Config formItem = ConfigurationController.GetConfigByFromType(pVal.FormTypeEx, pVal.ItemUID,
                                                                              UserInformation.CurrentUser.Username);
                // OkMode covers both OK and Update form modes, matching the mode switch in
                // DisableItems.
                if (formItem != null && ((formItem.AddMode && pVal.IsFormModeAdd) ||
                    (formItem.OkMode && (pVal.IsFormModeOK || pVal.IsFormModeUpdate)) ||
                    (formItem.FindMode && pVal.IsFormModeFind)))
                {
                    try
                    {
                        // Freeze is disposed by the using block, so the form is unfrozen even when
                        // disabling throws into the catch below.
                        using (eventForm.Freeze())
                        {
                            B1Item readOnlyItem = eventForm.Items[pVal.ItemUID];

                            bool setFocus = true;

                            if (pVal.EventType == SAPbouiCOM.BoEventTypes.et_GOT_FOCUS)
                            {
                                if (readOnlyItem.Type == SAPbouiCOM.BoFormItemTypes.it_EDIT)
                                {
                                    var editText = new B1EditText(readOnlyItem.InnerItem, eventForm);
                                    // An edit with a non-empty choose-from-list UID is not tabbed
                                    // away from; it is handled by RemoveFocus instead.
                                    string choosefromlistId = editText.ChooseFromListUid;
                                    if (!string.IsNullOrEmpty(choosefromlistId))
                                    {
                                        setFocus = false;
                                    }
                                }
                                if (setFocus)
                                {
                                    // ActiveItem is compared before and after the TAB; if it is
                                    // unchanged, the TAB did not move focus and RemoveFocus is
                                    // used as the fallback.
                                    string beforeTab = eventForm.ActiveItem;
                                    // Move the current focus to the next item
                                    Connection.SboApplication.SendKeys("{TAB}");
                                    string afterTab = eventForm.ActiveItem;
                                    // Check if the focus changed, if not, this is the last field and we shouldn't manually remove the focus.
                                    if (beforeTab == afterTab)
                                        setFocus = false;
                                }
                            }

                            // setFocus is false here when the item has a choose-from-list or the
                            // TAB left focus in place; non-focus events keep it true and skip
                            // this.
                            if (!setFocus)
                            {
                                HelperReadOnlyCheckController.RemoveFocus(eventForm);
                            }

                            readOnlyItem.Enabled = false;
                            if (HelperReadOnlyCheckController.ShouldColorItem(readOnlyItem))
                            {
                                HelperReadOnlyCheckController.SetBackgroundColor(readOnlyItem);
                            }

                            // After the triggering item, every configured item on the form is
                            // re-evaluated for the current mode.
                            DisableItems(eventForm);
                        }
                    }
                    catch (Exception e)
                    {
                        // The log gets the full exception text, while the status bar shows only
                        // its message.
                        Log.WriteDefaultLogEntry(string.Format(LRF.AnErrorCccuredDuringReadOnlyCouldNotLockTheFieldWithUid,
                                                               pVal.ItemUID, e));
                        SBO.UI.Notification.StatusbarError(
                            string.Format(LRF.AnErrorCccuredDuringReadOnlyCouldNotLockTheFieldWithUid,
                                          pVal.ItemUID, e.Message));
                    }
                }
            }
            else if (!pVal.FormTypeEx.StartsWith("UDO") && pVal.IsFormLoading(EventState.BeforeEvent))
            {
                // This handles non-UDO forms loading before the event; this branch is taken
                // whenever that check holds, even if the form has no configuration.
                List<Config> items = ConfigurationController.GetConfigByFromType(pVal.FormTypeEx,
                                                               UserInformation.CurrentUser.Username);

                // A dummy item is added only when configuration exists and the form is not in view
                // mode; items are not disabled in this branch.
                if (items.Count != 0 && (pVal.IsFormModeView == false))
                {
                    HelperReadOnlyCheckController.AddDummyItem(eventForm);
                    return;
                }
            }
            else if (!pVal.FormTypeEx.StartsWith("UDO") && pVal.IsFormLoading(EventState.BeforeEvent | EventState.AfterEvent))
            {
                // This is reached only when the before-event load check failed, and it tests the
                // combined before-and-after flags instead.
                List<Config> items = ConfigurationController.GetConfigByFromType(pVal.FormTypeEx,
                                                               UserInformation.CurrentUser.Username);

                // Only system forms with configuration get their items disabled here.
                if (items.Count != 0 && eventForm.IsSystem)
                {
                    DisableItems(eventForm);
                    return;
                }
            }
            else if (pVal.FormTypeEx.StartsWith("UDO"))
            {
                if (pVal.IsUdoFormVisible(EventState.AfterEvent) ||
                    pVal.IsUdoFormVisible(EventState.BeforeEvent | EventState.AfterEvent))
                {
                    // The first matching visibility event only arms the flag and returns; the next
                    // one resets it and does the work.
                    if (_firstEvent)
                    {
                        _firstEvent = false;
                        return;
                    }
                    _firstEvent = true;

                    List<Config> items = ConfigurationController.GetConfigByFromType(pVal.FormTypeEx,
                                                                   UserInformation.CurrentUser.Username);
                    if (items.Count != 0)
                    {
                        // In view mode the dummy item is skipped, but items are still disabled.
                        if (pVal.IsFormModeView == false)
                            HelperReadOnlyCheckController.AddDummyItem(eventForm);

                        DisableItems(eventForm);
                    }
                }
            }
        }

        /// <summary>
        /// This reapplies the configuration for whatever mode the form now has.
        /// </summary>
        public static void CheckReadOnlyOnModeChange(B1Form eventForm)
        {
            if (SboVersion.IsItemDisabledReallyDisabled()) return;

            DisableItems(eventForm);
        }

        /// <summary>
        /// This reads all configurations for the form type and user, then decides for each item
        /// whether to disable it from the form's current mode.
        /// </summary>
        internal static void DisableItems(B1Form eventForm)
        {
            if (SboVersion.IsItemDisabledReallyDisabled()) return;

            try
            {
                List<Config> items = ConfigurationController.GetConfigByFromType(eventForm.TypeEx,
                                                                                 UserInformation.CurrentUser.Username);
                // With no configuration the form is not frozen and no item is touched.
                if (items.Count == 0) return;

                using (eventForm.Freeze())
                {
                    foreach (Config item in items)
                    {
                        bool disable = false;

                        // Modes not listed, such as view mode, leave disable false, so every found
                        // item gets the white background.
                        switch (eventForm.Mode)
                        {
                            case SAPbouiCOM.BoFormMode.fm_FIND_MODE:
                                if (item.FindMode)
                                    disable = true;
                                break;
                            case SAPbouiCOM.BoFormMode.fm_ADD_MODE:
                                if (item.AddMode)
                                    disable = true;
                                break;
                            case SAPbouiCOM.BoFormMode.fm_OK_MODE:
                            case SAPbouiCOM.BoFormMode.fm_UPDATE_MODE:
                                if (item.OkMode)
                                    disable = true;
                                break;
                        }

                        B1Item frmItem = null;
                        try
                        {
                            // A configured UID missing from the form throws here; it is logged at
                            // debug level and that entry is skipped without stopping the loop.
                            frmItem = eventForm.Items[item.ItemUid];
                        }
                        catch (Exception ex)
                        {
                            Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Debug);
                        }
                        if (frmItem != null)
                        {
                            if (disable)
                            {
                                frmItem.Enabled = false;

                                if (HelperReadOnlyCheckController.ShouldColorItem(frmItem))
                                {
                                    HelperReadOnlyCheckController.SetBackgroundColor(frmItem);
                                }
                            }
                            else
                            {
                                // Items not read-only in the current mode get a white background;
                                // Enabled is not changed in this branch.
                                frmItem.BackColorEx = Color.White;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure ends the loop for the whole form, and items after the failing
                // one keep their previous state.
                Log.WriteDefaultLogEntry(string.Format(LRF.AnErrorOccuredDuringReadOnlyCouldNotLockItems, e));
                SBO.UI.Notification.StatusbarError(string.Format(LRF.AnErrorOccuredDuringReadOnlyCouldNotLockItems,
                                                                  e.Message));
            }
        }
    }
}
