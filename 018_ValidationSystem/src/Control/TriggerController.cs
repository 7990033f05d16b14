/*
 * Runs configured validations in response to SAP Business One UI events (item, form data, menu and
 * a startup event). Each handler loads the configs for the form type, or at startup for event type
 * 999, from ConfigurationController. It filters each config through a short-circuiting chain of
 * Proceed* checks: user, event type, event flags, item/column/row, form mode and key pressed. For
 * a config that passes, GetUniversalFunctionToActivate picks a function name from its condition
 * type, and UniversalFunctions.Module.ActivateUniversalFunction runs it; that call's exceptions
 * become message boxes, so the remaining configs still run. Static fields on Module hold the last
 * config tried and, per event kind, the config currently running, which PreventEventLooping
 * compares against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using ValidationSystem.Model;
using Shared.Control;
using UniversalFunctions;
using UniversalFunctions.Control;
using Module = ValidationSystem.Module;

namespace ValidationSystem.Control
{
    public class TriggerController
    {
        /// <summary>
        /// Re-entry guard for HandleFormDataEvent: while it is true, any form data event that
        /// arrives before the previous one has finished is ignored completely, not queued.
        /// </summary>
        private bool _formDataTriggerInProgress;
        /// <summary>
        /// Passed unchanged to every ActivateUniversalFunction call made by the handlers.
        /// </summary>
        private readonly SBO.QuariFen.AddonData _addonData;

        public TriggerController(SBO.QuariFen.AddonData addonData)
        {
            _addonData = addonData;
        }

        /// <summary>
        /// A config runs only if every check passes, tested left to right: user, exact EventType
        /// match, the five event flags, item/column/row, form mode, then key pressed; the first
        /// false skips the config.
        /// </summary>
        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm)
        {
            List<ValidationConfig> validationConfigs = ConfigurationController.GetConfigurations().GetConfigsByFromType(pVal.FormTypeEx);
            if (validationConfigs.Count > 0)
            {
                foreach (ValidationConfig validationConfig in validationConfigs)
                {
                    // Set before any filtering, so it holds the DocEntry of the last config
                    // examined even when that config is rejected.
                    Module.LastTriedB1ValidationNumber = validationConfig.DocEntry;

                    if (ProceedForCurrentUser(validationConfig)
                        && validationConfig.Trigger.EventType == pVal.EventType
                        && ProceedItemEventModifiers(pVal, validationConfig)
                        && ProceedItemEventItemColRow(pVal, validationConfig)
                        && ProceedForFormMode(validationConfig, eventForm)
                        && ProceedItemEventCharPressed(pVal, validationConfig))
                    {
                        // Only one running config per event kind is remembered, so this catches
                        // the case where the function of the config currently running raises the
                        // same item event again; break then skips this config and every later one
                        // for the nested event.
                        if (validationConfig.Trigger.PreventEventLooping && validationConfig.DocEntry == Module.LastLoopB1ValidationNumberItemEvent)
                        {
                            //We don't want that the same B1Validation is triggered in a loop, 
                            //because this calls the same function again and again...
                            break;
                        }

                        try
                        {
                            // Set before activation so that a nested item event raised during the
                            // function call can detect the loop above.
                            Module.LastLoopB1ValidationNumberItemEvent = validationConfig.DocEntry;

                            // The event row is passed so Simple and Advanced conditions can read a
                            // matrix row; item events carry no object key.
                            string universalFunctionToUse = GetUniversalFunctionToActivate(validationConfig, eventForm, pVal.Row,
                                                                                           null, pVal.RawEventInfo);
                            // An empty name means the condition selected no function, so nothing
                            // runs for this config.
                            if (universalFunctionToUse != string.Empty)
                            {
                                try
                                {
                                    UniversalFunctions.Module.ActivateUniversalFunction(_addonData, pVal, eventForm, universalFunctionToUse);
                                }
                                catch (Exception ex)
                                {
                                    // The message names the function and the config's DocEntry;
                                    // the exception is not rethrown, so the loop goes on with the
                                    // next config.
                                    Notification.MessageBox(string.Format(LRF.Translation.ErrorDuringUseOfUniversalFunction, universalFunctionToUse, validationConfig.DocEntry)
                                        + " (" + ex.Message + ")");
                                }
                            }
                        }
                        finally
                        {
                            // Reset in finally so that an exception, including one from
                            // GetUniversalFunctionToActivate, does not leave the marker set and
                            // block this config on later events; -1 marks that no item event
                            // config is running.
                            Module.LastLoopB1ValidationNumberItemEvent = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Form data configs are checked only for user, event type and the BeforeAction,
        /// ActionSuccess and BubbleEvent flags; item, row and form mode settings are not consulted
        /// here. The row passed to the condition is always -1, and the event's ObjectKey is passed
        /// instead.
        /// </summary>
        public void HandleFormDataEvent(B1FormDataEvent pVal, B1Form eventForm)
        {
            // No config runs for form data events while the form is in view mode, whatever its
            // FormMode setting says.
            if (eventForm.Mode == BoFormMode.fm_VIEW_MODE)
            {
                return;
            }

            // A nested call while this is true returns without doing anything; the flag is cleared
            // in the outer finally even when a config throws.
            if (!_formDataTriggerInProgress)
            {
                _formDataTriggerInProgress = true;
                try
                {
                    List<ValidationConfig> validationConfigs = ConfigurationController.GetConfigurations().GetConfigsByFromType(pVal.FormTypeEx);
                    if (validationConfigs.Count > 0)
                    {
                        foreach (ValidationConfig validationConfig in validationConfigs)
                        {
                            Module.LastTriedB1ValidationNumber = validationConfig.DocEntry;

                            if (ProceedForCurrentUser(validationConfig)
                                && validationConfig.Trigger.EventType == pVal.EventType
                                && ProceedFormDataEventModifiers(pVal, validationConfig))
                            {
                                // return ends handling of the whole event, not just this config;
                                // the finally blocks still reset the loop marker and the re-entry
                                // flag.
                                if (validationConfig.Trigger.PreventEventLooping && validationConfig.DocEntry == Module.LastLoopB1ValidationNumberFormDataEvent)
                                {
                                    //We don't want that the same B1Validation is triggered in a loop, 
                                    //because this calls the same function again and again...
                                    return;
                                }
                                
                                try
                                {
                                    Module.LastLoopB1ValidationNumberFormDataEvent = validationConfig.DocEntry;

                                    string universalFunctionToUse = GetUniversalFunctionToActivate(validationConfig, eventForm, -1,
                                                                                                   pVal.ObjectKey, pVal.RawEventInfo);
                                    if (universalFunctionToUse != string.Empty)
                                    {
                                        try
                                        {
                                            UniversalFunctions.Module.ActivateUniversalFunction(_addonData, pVal, eventForm, universalFunctionToUse);
                                        }
                                        catch (Exception ex)
                                        {
                                            Notification.MessageBox(string.Format(LRF.Translation.ErrorDuringUseOfUniversalFunction, universalFunctionToUse, validationConfig.DocEntry)
                                                + " (" + ex.Message + ")");
                                        }
                                    }
                                }
                                finally
                                {
                                    Module.LastLoopB1ValidationNumberFormDataEvent = -1;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    _formDataTriggerInProgress = false;
                }
            }
        }

        /// <summary>
        /// Configs are chosen by the form's TypeEx; EventType is not compared here, and the menu
        /// UID list decides instead. Event flags and form mode are checked as for item events.
        /// </summary>
        public void HandleMenuEvent(B1MenuEvent pVal, B1Form eventForm)
        {
            List<ValidationConfig> validationConfigs = ConfigurationController.GetConfigurations().GetConfigsByFromType(eventForm.TypeEx);
            if (validationConfigs.Count > 0)
            {
                foreach (ValidationConfig validationConfig in validationConfigs)
                {
                    Module.LastTriedB1ValidationNumber = validationConfig.DocEntry;

                    if (ProceedForCurrentUser(validationConfig)
                        && ProceedFormMenuEventMenuUid(validationConfig, pVal)
                        && ProceedMenuEventModifiers(validationConfig, pVal)
                        && ProceedForFormMode(validationConfig, eventForm))
                    {
                        // As in the item handler, a config re-entered while its own menu event is
                        // running stops the loop, here by returning.
                        if (validationConfig.Trigger.PreventEventLooping && validationConfig.DocEntry == Module.LastLoopB1ValidationNumberMenuEvent)
                        {
                            //We don't want that the same B1Validation is triggered in a loop, 
                            //because this calls the same function again and again...
                            return;
                        }

                        try
                        {
                            Module.LastLoopB1ValidationNumberMenuEvent = validationConfig.DocEntry;

                            // Menu events pass no row (-1) and no object key to the condition.
                            string universalFunctionToUse = GetUniversalFunctionToActivate(validationConfig, eventForm, -1, null, pVal.RawEventInfo);
                            if (universalFunctionToUse != string.Empty)
                            {
                                try
                                {
                                    UniversalFunctions.Module.ActivateUniversalFunction(_addonData, pVal, eventForm, universalFunctionToUse);
                                }
                                catch (Exception ex)
                                {
                                    Notification.MessageBox(string.Format(LRF.Translation.ErrorDuringUseOfUniversalFunction, universalFunctionToUse, validationConfig.DocEntry)
                                        + " (" + ex.Message + ")");
                                }
                            }
                        }
                        finally
                        {
                            Module.LastLoopB1ValidationNumberMenuEvent = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Configs are picked by the stored event type 999 rather than by form type. Only the user
        /// filter applies, there is no loop guard, and the condition gets no row, object key or
        /// event info. Activation uses the overload without an event argument.
        /// </summary>
        public void HandleStartupEvent(B1Form eventForm)
        {
            List<ValidationConfig> validationConfigs = ConfigurationController.GetConfigurations().GetConfigsByEvent((SAPbouiCOM.BoEventTypes)999);
            if (validationConfigs.Count > 0)
            {
                foreach (ValidationConfig validationConfig in validationConfigs)
                {
                    Module.LastTriedB1ValidationNumber = validationConfig.DocEntry;
                    if (ProceedForCurrentUser(validationConfig))
                    {
                        string universalFunctionToUse = GetUniversalFunctionToActivate(validationConfig, eventForm, -1, null, null);
                        if (universalFunctionToUse != string.Empty)
                        {
                            try
                            {
                                UniversalFunctions.Module.ActivateUniversalFunction(_addonData, eventForm, universalFunctionToUse);
                            }
                            catch (Exception ex)
                            {
                                Notification.MessageBox(string.Format(LRF.Translation.ErrorDuringUseOfUniversalFunction,
                                                                      universalFunctionToUse,
                                                                      validationConfig.DocEntry)
                                                        + " (" + ex.Message + ")");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks BeforeAction, InnerEvent and BubbleEvent in that order; each later check runs
        /// only while all earlier ones passed.
        /// </summary>
        private static bool ProceedMenuEventModifiers(ValidationConfig validationConfig, B1MenuEvent pVal)
        {
            // Starts true so the first check always runs; each following if skips the rest once
            // one flag fails.
            bool result = true;
            if (result)
            {
                //BeforeAction
                result = ProceedFrom3StateValidation(pVal.BeforeAction, validationConfig.Trigger.BeforeAction);
            }
            if (result)
            {
                //InnerEvent
                result = ProceedFrom3StateValidation(pVal.InnerEvent, validationConfig.Trigger.InnerEvent);
            }
            if (result)
            {
                //BubbleEvent
                result = ProceedFrom3StateValidation(pVal.BubbleEvent, validationConfig.Trigger.BubbleEvent);
            }
            return result;
        }

        /// <summary>
        /// MenuUid is a semicolon-separated list, and the event passes if any trimmed entry equals
        /// MenuUID exactly (case-sensitive). An empty or separators-only list gives false, so a
        /// menu config without a menu UID never fires. Example: "1282; 1281" with MenuUID "1281"
        /// fails on "1282", then matches on the trimmed "1281".
        /// </summary>
        private static bool ProceedFormMenuEventMenuUid(ValidationConfig validationConfig, B1MenuEvent pVal)
        {
            string[] menuUids = validationConfig.Trigger.MenuUid.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            bool result = false;
            if (menuUids.Length > 0)
            {
                foreach (string menuUid in menuUids)
                {
                    // Besides saving work, this break keeps a match: without it, a later entry
                    // that does not match would overwrite result back to false.
                    if (result)
                    {
                        //no need to scan more...
                        break;
                    }

                    string trimmedMenuUid = menuUid.Trim();
                    // Whitespace-only entries are skipped and leave result unchanged.
                    if (trimmedMenuUid != string.Empty)
                    {
                        result = pVal.MenuUID == trimmedMenuUid;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Form data events are tested on BeforeAction, ActionSuccess and BubbleEvent only;
        /// ItemChanged and InnerEvent settings are not consulted for them.
        /// </summary>
        private static bool ProceedFormDataEventModifiers(B1FormDataEvent pVal, ValidationConfig validationConfig)
        {
            bool result = true;
            if (result)
            {
                //BeforeAction
                result = ProceedFrom3StateValidation(pVal.BeforeAction, validationConfig.Trigger.BeforeAction);
            }
            if (result)
            {
                //ActionSuccess
                result = ProceedFrom3StateValidation(pVal.ActionSuccess, validationConfig.Trigger.ActionSuccess);
            }
            if (result)
            {
                //BubbleEvent
                result = ProceedFrom3StateValidation(pVal.BubbleEvent, validationConfig.Trigger.BubbleEvent);
            }
            return result;
        }

        /// <summary>
        /// Applies only when the config's event type is et_KEY_DOWN or et_FORM_KEY_DOWN; for any
        /// other type it returns true.
        /// </summary>
        private static bool ProceedItemEventCharPressed(B1ItemEvent pVal, ValidationConfig validationConfig)
        {
            bool result = true;
            if (result)
            {
                if (validationConfig.Trigger.EventType == SAPbouiCOM.BoEventTypes.et_KEY_DOWN
                    || validationConfig.Trigger.EventType == SAPbouiCOM.BoEventTypes.et_FORM_KEY_DOWN)
                {
                    // CharPressed 0 means any key, and then only the modifier test below decides.
                    if (validationConfig.Trigger.CharPressed != 0)
                    {
                        result = pVal.CharPressed == validationConfig.Trigger.CharPressed;
                    }
                }
            }
            if (result)
            {
                if (validationConfig.Trigger.EventType == SAPbouiCOM.BoEventTypes.et_KEY_DOWN
                    || validationConfig.Trigger.EventType == SAPbouiCOM.BoEventTypes.et_FORM_KEY_DOWN)
                {
                    // The modifier state must match exactly even when CharPressed is 0. Example:
                    // with CharPressed 0 and no modifiers configured, any plain key passes, but
                    // the same key with Ctrl held fails.
                    result = pVal.Modifiers == validationConfig.Trigger.CharPressedModifiers;
                }
            }
            return result;
        }

        /// <summary>
        /// Empty ItemUid, ColumnUid or RowIndex 0 means "any"; a non-empty list must contain the
        /// event's UID after trimming. Item is tested first, then column, then row, each only while
        /// the earlier ones passed.
        /// </summary>
        private static bool ProceedItemEventItemColRow(B1ItemEvent pVal, ValidationConfig validationConfig)
        {
            //ItemUid
            bool result = true;
            if (result && validationConfig.Trigger.ItemUid != string.Empty)
            {
                string[] itemUids = validationConfig.Trigger.ItemUid.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                // A value made only of separators, such as ";;", splits to no entries and is
                // treated like an empty value (any item). A value such as " ; " splits into blank
                // entries, which never match, so the config fails.
                if (itemUids.Length > 0)
                {
                    bool resultForItemUid = false;
                    foreach (string itemUid in itemUids)
                    {
                        // Same early exit as in the menu UID scan; it also keeps a later
                        // non-matching entry from overwriting a found match.
                        if (resultForItemUid)
                        {
                            //no need to scan more...
                            break;
                        }

                        string trimmedItemUid = itemUid.Trim();
                        if (trimmedItemUid != string.Empty)
                        {
                            resultForItemUid = pVal.ItemUID == trimmedItemUid;
                        }
                    }
                    result = resultForItemUid;
                }
            }

            //Column
            if (result && validationConfig.Trigger.ColumnUid != string.Empty)
            {
                string[] columnUids = validationConfig.Trigger.ColumnUid.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                if (columnUids.Length > 0)
                {
                    bool resultForColumn = false;
                    foreach (string colUid in columnUids)
                    {
                        if (resultForColumn)
                        {
                            //no need to scan more...
                            break;
                        }

                        string trimmedColumnUid = colUid.Trim();
                        if (trimmedColumnUid != string.Empty)
                        {
                            resultForColumn = pVal.ColUID == trimmedColumnUid;
                        }
                    }
                    result = resultForColumn;
                }
            }

            //Row
            if (result && validationConfig.Trigger.RowIndex != 0)
            {
                // An exact comparison with the event's row number, so RowIndex must use the same
                // row numbering the event reports.
                result = pVal.Row == validationConfig.Trigger.RowIndex;
            }

            return result;
        }

        /// <summary>
        /// All five flags (BeforeAction, ActionSuccess, ItemChanged, InnerEvent, BubbleEvent) must
        /// agree with the config; the first mismatch stops the remaining checks.
        /// </summary>
        private static bool ProceedItemEventModifiers(B1ItemEvent pVal, ValidationConfig validationConfig)
        {
            bool result = true;
            if (result)
            {
                //BeforeAction
                result = ProceedFrom3StateValidation(pVal.BeforeAction, validationConfig.Trigger.BeforeAction);
            }
            if (result)
            {
                //ActionSuccess
                result = ProceedFrom3StateValidation(pVal.ActionSuccess, validationConfig.Trigger.ActionSuccess);
            }
            if (result)
            {
                //ItemChanged
                result = ProceedFrom3StateValidation(pVal.ItemChanged, validationConfig.Trigger.ItemChanged);
            }
            if (result)
            {
                //InnerEvent
                result = ProceedFrom3StateValidation(pVal.InnerEvent, validationConfig.Trigger.InnerEvent);
            }
            if (result)
            {
                //BubbleEvent
                result = ProceedFrom3StateValidation(pVal.BubbleEvent, validationConfig.Trigger.BubbleEvent);
            }
            return result;
        }

        /// <summary>
        /// Maps one configured three-state setting onto a boolean event flag. Example: BeforeAction
        /// set to True with an event whose BeforeAction is false gives false; set to False it gives
        /// true; Ignore always gives true.
        /// </summary>
        private static bool ProceedFrom3StateValidation(bool eventValue, Validation3State validation3State)
        {
            switch (validation3State)
            {
                case Validation3State.Ignore:
                    //Always good. Ignore the event value
                    return true;
                case Validation3State.True:
                    //Must be true
                    return eventValue;
                case Validation3State.False:
                    //Must be false
                    return !eventValue;
                default:
                    // Any stored value outside 0..2 reaches here and throws, which propagates out
                    // of the calling handler.
                    throw new ArgumentException("Validation3State");
            }
        }

        /// <summary>
        /// All matches every form mode. A combined value matches each mode it names:
        /// AddAndOkAndUpdate passes in add, OK and update mode, and OkAndHistory passes in OK and
        /// view mode but not in update mode. Any form mode not listed below returns false.
        /// </summary>
        private static bool ProceedForFormMode(ValidationConfig validationConfig, B1Form eventForm)
        {
            if (validationConfig.Trigger.FormMode != ValidationFormMode.All)
            {
                switch (eventForm.Mode)
                {
                    case BoFormMode.fm_ADD_MODE:
                        return (validationConfig.Trigger.FormMode == ValidationFormMode.Add
                                || validationConfig.Trigger.FormMode == ValidationFormMode.AddAndUpdate
                                || validationConfig.Trigger.FormMode == ValidationFormMode.AddAndOkAndUpdate);
                    case BoFormMode.fm_FIND_MODE:
                        return validationConfig.Trigger.FormMode == ValidationFormMode.Find;
                    case BoFormMode.fm_OK_MODE:
                        return (validationConfig.Trigger.FormMode == ValidationFormMode.Ok
                                || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndUpdate
                                || validationConfig.Trigger.FormMode == ValidationFormMode.AddAndOkAndUpdate
                                || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndHistory
                                || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndHistoryAndReadOnly
                                || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndReadOnly);
                    case BoFormMode.fm_UPDATE_MODE:
                        return (validationConfig.Trigger.FormMode == ValidationFormMode.Update
                                || validationConfig.Trigger.FormMode == ValidationFormMode.AddAndUpdate
                                || validationConfig.Trigger.FormMode == ValidationFormMode.AddAndOkAndUpdate
                                || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndUpdate);
                    case BoFormMode.fm_VIEW_MODE:
                        return (validationConfig.Trigger.FormMode == ValidationFormMode.History
                                || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndHistory
                                || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndHistoryAndReadOnly);
                    case BoFormMode.fm_READ_ONLY_MODE:
                        return (validationConfig.Trigger.FormMode == ValidationFormMode.ReadOnly
                                || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndReadOnly
                                || validationConfig.Trigger.FormMode == ValidationFormMode.OkAndHistoryAndReadOnly);
                    default:
                        return false;
                }
            }
            return true;
        }

        private static bool ProceedForCurrentUser(ValidationConfig validationConfig)
        {
            // The current username is lowercased before UserController compares it with the
            // config's Users list and UserSetting.
            return UserController.IsRelevantForUser(SBO.Enviroment.UserInformation.CurrentUser.Username.ToLowerInvariant(), validationConfig.Users, validationConfig.UserSetting);
        }

        /// <summary>
        /// NoCondition returns the stored function name directly. Simple also evaluates the form at
        /// the given row. Advanced additionally receives the form data object key and the raw event
        /// info. The result is empty when nothing should run.
        /// </summary>
        private static string GetUniversalFunctionToActivate(ValidationConfig validationConfig, B1Form eventForm, int row, string formDataObjectKey, object extendedEventInformation)
        {
            string result;
            switch (validationConfig.ConditionType)
            {
                case ValidationConditionType.NoCondition:
                    result = validationConfig.NoCondition.UniversalFunction;
                    break;
                case ValidationConditionType.Simple:
                    result = ConditionController.GetUniversalFunctionToUseFromSimpleCondition(validationConfig, eventForm, row);
                    break;
                case ValidationConditionType.Advanced:
                    result = ConditionController.GetUniversalFunctionToUseFromAdvancedCondition(validationConfig, eventForm, row, formDataObjectKey, extendedEventInformation);
                    break;
                default:
                    // This throw happens outside the inner try/catch in the handlers, so an
                    // unknown condition type is not shown as a message box and leaves the handler;
                    // only the loop marker is reset.
                    throw new ArgumentException("ConditionType");
            }
            return result;
        }
    }
}
