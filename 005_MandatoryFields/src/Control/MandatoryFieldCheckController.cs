/*
 * Decides whether a save on a configured form may go ahead by checking the form's fields and
 * matrix columns against each field's configured empty values. CheckMandatoryFields runs before
 * the configured add/update button is pressed, and DoCheckOnDataAddAndUpdate runs on the form data
 * add and update events. Both look up the active configuration for the form type and current user,
 * check its mode flags and set BubbleEvent from CheckForMissingData. CheckForMissingData gets the
 * missing hard and warning-only fields from FindMissingMandatoryFields, blocks with a message when
 * hard fields are missing and asks the user when only warning fields are missing. The static
 * _allreadyAskedForWarning is shared by all calls, so two checks in a row that find the same
 * warnings prompt only on the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO.ID;
using Shared.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using MandatoryFields.LRF;
using SBO.QuariFen.LRF;
using MandatoryFields.Model;
using SBO.Enviroment;

namespace MandatoryFields.Control
{
    /// <summary>
    /// Some business is used in B1 for the warning message, which applies to the 'Execute' button. For this reason
    /// we need to trigger a 'fake' event of type 'B1FormDataEvent', which is the action
    /// that must be taken when the 'Ok' button is clicked
    /// </summary>
    public static class MandatoryFieldCheckController
    {
        /// <summary>
        /// When true, the next call to DoCheckOnDataAddAndUpdate skips the check; that call always
        /// resets it to false, so setting it suppresses exactly one data event.
        /// </summary>
        public static bool TriggerWarningHaveTakenCareOfBusiness = false;
        /// <summary>
        /// Set after the user accepts a warning prompt; the next check that finds warnings clears
        /// it instead of prompting again and lets the save pass. CheckMandatoryFields clears it
        /// before each check.
        /// </summary>
        private static bool _allreadyAskedForWarning = false;
        
        /// <summary>
        /// Method used to take care of the event B1FormDataEvent
        /// </summary>
        /// <param name="pVal">The event being triggered</param>
        public static void DoCheckOnDataAddAndUpdate(B1FormDataEvent pVal, B1Form eventForm)
        {
            if (!TriggerWarningHaveTakenCareOfBusiness)
            {
                // Null when no active configuration for this form type applies to the current
                // user, in which case nothing is checked.
                var configuration = ConfigurationController.GetConfigurations().GetConfigByFromType(pVal.FormTypeEx, UserInformation.CurrentUser.Username);
                if (configuration != null)
                {
                    // Add and update data events are checked only when the configuration enables
                    // the matching mode; any other event type passes untouched.
                    if ((configuration.CheckInAddMode && pVal.EventType == BoEventTypes.et_FORM_DATA_ADD) || 
                        (configuration.CheckInUpdateMode && pVal.EventType == BoEventTypes.et_FORM_DATA_UPDATE))
                    {
                        // False cancels the data event, so the record is not added or updated.
                        pVal.BubbleEvent = CheckForMissingData(pVal.FormTypeEx, eventForm, configuration);
                    }
                }
            }
            // Reset on every call, checked or not, so the suppression flag only ever covers one
            // event.
            TriggerWarningHaveTakenCareOfBusiness = false;
        }
        
        /// <summary>
        /// Main method in the addon. Checks if the form trying the data event is in the configuration, and if
        /// the configuration is active. If that is the case, we check if the configuration has forms in it.
        /// If that is all good we loop trough the configuration and check the individual fields/columns
        /// </summary>
        /// <param name="pVal">The event</param>
        public static void CheckMandatoryFields(B1ItemEvent pVal, B1Form eventForm)
        {
            // Only the before-action item press is handled; the after-action press and other item
            // events pass untouched.
            if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_ITEM_PRESSED)
            {
                var configuration = ConfigurationController.GetConfigurations().GetConfigByFromType(pVal.FormTypeEx, UserInformation.CurrentUser.Username);

                if (configuration != null)
                {
                    // Unlike the data-event path, the OK mode can also be checked here through
                    // CheckInOkMode.
                    if ((configuration.CheckInAddMode && pVal.IsFormModeAdd) ||
                        (configuration.CheckInUpdateMode && pVal.IsFormModeUpdate) ||
                        (configuration.CheckInOkMode && pVal.IsFormModeOK))
                    {
                        // Only a press on the configured add/update button triggers the check;
                        // other buttons on the same form are ignored.
                        if (pVal.ItemUID == configuration.AddUpdateItemUid)
                        {
                            // Cleared first so that a fresh button press always shows the warning
                            // prompt, even if an earlier check left the flag set.
                            _allreadyAskedForWarning = false;
                            pVal.BubbleEvent = CheckForMissingData(pVal.FormTypeEx, eventForm, configuration);
                        }
                    }
                }
            }
              
        }
        
        /// <summary>
        /// Checks if there is any missing data in the current document, it classifies
        /// the different mandatory fields and checks for the included ones in the user's
        /// document by its type
        /// </summary>
        /// <param name="formType">The form type being compared to what is defined in the configurations</param>
        /// <param name="eventForm">The form on which to operate</param>
        /// <returns>True if none of the relevant data is missing</returns>
        public static bool CheckForMissingData(string formType, B1Form eventForm, MandatoryFieldConfiguration mandatoryFieldConfiguration, bool forceWarningOnly = false)
        {
            try
            {
                // Can throw MandatoryFieldException, which the catch below handles; any other
                // exception propagates to the caller.
                var result = FindMissingMandatoryFields(formType, eventForm, mandatoryFieldConfiguration.MandatoryFields);

                // With forceWarningOnly, hard and warning-only fields are treated alike: the user
                // is asked once and may continue, and nothing is blocked outright.
                if (forceWarningOnly)
                {
                    if (result.MissingFields != string.Empty || result.MissingFieldsWithWarningOnly != string.Empty)
                    {
                        if (!_allreadyAskedForWarning)
                        {
                            // Joins both lists, then trims the separator when one side is empty;
                            // for example MissingFields " Name " and no warnings gives " Name  |
                            // ", which is cut back to " Name ".
                            var missingFields = (result.MissingFields + " | " + result.MissingFieldsWithWarningOnly);
                            if (missingFields.EndsWith(" | ")) missingFields = missingFields.Substring(0, missingFields.Length - 3);
                            if (missingFields.StartsWith(" | ")) missingFields = missingFields.Substring(3);
                            
                            // Declining returns false and leaves the flag unset, so the next check
                            // asks again.
                            if (!Notification.Prompt(Translation.TheFollowingWasNotSet + ": " + missingFields + Environment.NewLine + SboTranslation.ContinueAnyway))
                            {
                                return false;
                            }

                            _allreadyAskedForWarning = true;
                        }
                        else
                        {
                            // Second check in a row with missing fields: no prompt, the flag is
                            // cleared and the save passes.
                            _allreadyAskedForWarning = false;
                        }
                        return true;
                    }

                    return true;
                }

                // Hard mandatory fields missing: a message is shown and the save is always
                // blocked, whatever the warning-only fields are.
                if (result.MissingFields != string.Empty)
                {
                    var messagePrefix = mandatoryFieldConfiguration.CustomMessagePrefix;
                    // Falls back to the translated default when the configuration has no prefix or
                    // only whitespace.
                    if (string.IsNullOrWhiteSpace(messagePrefix)) messagePrefix = Translation.TheFollowingFieldsAreMandatory;

                    if (result.MissingFieldsWithWarningOnly != string.Empty)
                    {
                        //there are both soft and hard warnings messages
                        switch (mandatoryFieldConfiguration.ShowMessageAs)
                        {
                            case ShowMessageAsEnum.StatusBar:
                                // Warning-only fields follow in parentheses; with MissingFields "
                                // Name | Date " and warnings " Ref " the text is the prefix
                                // followed by " | Name | Date | ( Ref )".
                                Notification.StatusbarError(messagePrefix + " |" + result.MissingFields + "| (" + result.MissingFieldsWithWarningOnly + ")");
                                break;
                            case ShowMessageAsEnum.MessageBox:
                                Notification.MessageBox(string.Format("{0} |{1} | ({2})", messagePrefix, result.MissingFields, result.MissingFieldsWithWarningOnly));
                                break;  
                            default:
                                // Any ShowMessageAs value other than the two handled ones throws,
                                // and the MandatoryFieldException handler below does not catch it.
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else
                    {
                        //there is ONLY hard warning messages
                        switch (mandatoryFieldConfiguration.ShowMessageAs)
                        {
                            case ShowMessageAsEnum.StatusBar:
                                Notification.StatusbarError(messagePrefix + " |" + result.MissingFields);
                                break;
                            case ShowMessageAsEnum.MessageBox:
                                Notification.MessageBox(string.Format("{0} |{1}", messagePrefix, result.MissingFields));
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    return false;
                }

                // Only warning-only fields are missing, so the user decides whether to continue.
                if (result.MissingFieldsWithWarningOnly != string.Empty)
                {
                    if (!_allreadyAskedForWarning)
                    {
                        if (!Notification.Prompt(Translation.TheFollowingWasNotSet + ": " + result.MissingFieldsWithWarningOnly + Environment.NewLine + SboTranslation.ContinueAnyway))
                        {
                            return false;
                        }

                        // Remembered so the next check that finds warning fields passes without
                        // asking again.
                        _allreadyAskedForWarning = true;
                    }
                    else
                    {
                        // Reaching here means the user already agreed in the previous check; the
                        // flag is cleared so the following save asks afresh.
                        _allreadyAskedForWarning = false;
                    }
                }

                return true;
            }
            catch (MandatoryFieldException exception)
            {
                // A failing field check is reported and the user chooses whether to continue; the
                // prompt's answer becomes the result.
                Notification.StatusbarError(exception.Message);
                return Notification.Prompt(Translation.ErrorDuringCheckOfMandatoryFields);
            }
        }

        /// <summary>
        /// Builds two strings of descriptions, one for hard and one for warning-only fields, each
        /// entry written as " Description |". Fields are checked in configuration order; a field
        /// counts as missing when its value, or the value in any checked matrix row, is one of its
        /// EmptyValues.
        /// </summary>
        private static MissingMandatoryFieldsResult FindMissingMandatoryFields(string formtype, B1Form eventForm, IEnumerable<MandatoryFieldConfigurationField> mandatoryFields)
        {
            var missingData = string.Empty;
            var missingDataWithWarning = string.Empty;
            // Ensures focus moves only to the first missing edit field, not to each one found.
            var firstTimeItemIsSetFocusOn = true;

            foreach (var line in mandatoryFields)
            {
                var itemUid = line.ItemUid;
                var columnUid = line.ColumnUid;
                var description = line.Description;
                var warning = line.WarningOnly;

                // Configuration lines without an item UID are skipped.
                if (itemUid != string.Empty)
                {
                    try
                    {
                        // Some fixed combinations of form type, item and form state are exempt
                        // from checking.
                        if (IsItemASpecialException(formtype, eventForm, itemUid)) continue;

                        var ignoreLastLine = line.IgnoreLastLine;
                        var valuesToCheckForList = line.EmptyValues;

                        // A column UID means the item is read as a matrix and its rows are
                        // checked; otherwise the item itself is checked.
                        if (columnUid != string.Empty)
                        {
                            //We should check it has any indata on matrix items
                            if (FormType.IsSalesOrPurchaseDocument(formtype))
                            {
                                var matrix = eventForm.Matrixes[itemUid];
                                var matrixColumn = matrix.Columns[columnUid];

                                B1Column matrixItemCodeColumn = null;
                                // For item "39" no item code column is read, so every row is
                                // checked.
                                if (itemUid != "39") //services
                                {
                                    matrixItemCodeColumn = matrix.Columns["257"];
                                }                                

                                // Matrix rows are numbered from 1.
                                var count = 1;
                                var foundMissingMandatoryData = false;

                                var rowCount = GetMatrixRowCount(matrix, eventForm);

                                // With five rows and IgnoreLastLine, only rows 1 to 4 are checked.
                                if (ignoreLastLine) rowCount--;
                                
                                // Stops at the first empty row, so a column is listed at most once
                                // however many of its rows are empty.
                                while (!foundMissingMandatoryData && (count <= rowCount))
                                {
                                    // A row is checked only when its column "257" value is blank
                                    // or "A", or when that column is not read; other rows are
                                    // passed over.
                                    if (matrixItemCodeColumn == null || matrixItemCodeColumn.GetValueAsString(count).Trim() == string.Empty || matrixItemCodeColumn.GetValueAsString(count) == "A")
                                    {
                                        var itemValue = matrixColumn.GetValueAsString(count);

                                        if (valuesToCheckForList.Contains(itemValue))
                                        {
                                            if (warning)
                                            {
                                                missingDataWithWarning = missingDataWithWarning + " " + description + " |";
                                            }
                                            else
                                            {
                                                missingData = missingData + " " + description + " |";
                                            }

                                            foundMissingMandatoryData = true;
                                        }
                                        else
                                        {
                                            count++;
                                        }                                        
                                    }
                                    else
                                    {
                                        count++;
                                    }                                    
                                }

                                GC.Collect();
                            }
                            else
                            {
                                // Outside sales and purchase documents every row up to the row
                                // count is checked.
                                var matrix = eventForm.Matrixes[itemUid];
                                var matrixColumn = matrix.Columns[columnUid];

                                var count = 1;
                                var foundMissingMandatoryData = false;

                                var rowCount = GetMatrixRowCount(matrix, eventForm);

                                if (ignoreLastLine) rowCount--;

                                while (!foundMissingMandatoryData && (count <= rowCount))
                                {
                                    var itemValue = matrixColumn.GetValueAsString(count);

                                    if (valuesToCheckForList.Contains(itemValue))
                                    {
                                        if (warning)
                                        {
                                            missingDataWithWarning = missingDataWithWarning + " " + description + " |";
                                        }
                                        else
                                        {
                                            missingData = missingData + " " + description + " |";
                                        }

                                        foundMissingMandatoryData = true;
                                    }
                                    else
                                    {
                                        count++;
                                    }
                                }

                                GC.Collect();
                            }
                        }
                        else
                        {
                            // A check box counts as missing when the value of its current state,
                            // ValOn when checked and ValOff when not, is in EmptyValues.
                            if (eventForm.Items[itemUid].Type == BoFormItemTypes.it_CHECK_BOX)
                            {
                                var checkbox = eventForm.CheckBoxes[itemUid];
                                if (checkbox.Checked)
                                {
                                    if (valuesToCheckForList.Contains(checkbox.ValOn))
                                    {
                                        if (warning)
                                        {
                                            missingDataWithWarning = missingDataWithWarning + " " + description + " |";
                                        }
                                        else
                                        {
                                            missingData = missingData + " " + description + " |";
                                        }

                                        if (firstTimeItemIsSetFocusOn)
                                        {
                                            if(eventForm.Items[itemUid].Type == BoFormItemTypes.it_EDIT)
                                            {
                                                eventForm.Items[itemUid].Focus();
                                                firstTimeItemIsSetFocusOn = false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (valuesToCheckForList.Contains(checkbox.ValOff))
                                    {
                                        if (warning)
                                        {
                                            missingDataWithWarning = missingDataWithWarning + " " + description + " |";
                                        }
                                        else
                                        {
                                            missingData = missingData + " " + description + " |";
                                        }

                                        if (firstTimeItemIsSetFocusOn)
                                        {
                                            if (eventForm.Items[itemUid].Type == BoFormItemTypes.it_EDIT)
                                            {
                                                eventForm.Items[itemUid].Focus();
                                                firstTimeItemIsSetFocusOn = false;
                                            }
                                        }
                                    }
                                }
                                GC.Collect();
                            }
                            else
                            {
                                // Any other item is compared by its ItemValue.
                                if (valuesToCheckForList.Contains(eventForm.Items[itemUid].ItemValue))
                                {
                                    if (warning)
                                    {
                                        missingDataWithWarning = missingDataWithWarning + " " + description + " |";
                                    }
                                    else
                                    {
                                        missingData = missingData + " " + description + " |";
                                    }

                                    if (firstTimeItemIsSetFocusOn)
                                    {
                                        // Only edit items are given focus.
                                        if (eventForm.Items[itemUid].Type == BoFormItemTypes.it_EDIT)
                                        {
                                            eventForm.Items[itemUid].Focus();
                                            firstTimeItemIsSetFocusOn = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any failure while reading a field is rethrown with the field's
                        // description, item and column, and the whole check stops there.
                        throw new MandatoryFieldException(Translation.ErrorDuringCheckOf + " " + description + " (Item: " + itemUid + " - Col: " + columnUid + ") " + exception.Message);
                    }
                }
            }

            if (missingData != string.Empty)
            {
                // Drops the trailing "|": " Name | Date |" becomes " Name | Date ".
                missingData = missingData.Substring(0, missingData.Length - 1);
            }

            if (missingDataWithWarning != string.Empty)
            {
                missingDataWithWarning = missingDataWithWarning.Substring(0, missingDataWithWarning.Length - 1);
            }

            return new MissingMandatoryFieldsResult(missingData, missingDataWithWarning);
        }

        /// <summary>
        /// True makes the caller skip the field entirely; the only case is this fixed combination
        /// of form type, item and combo box selection.
        /// </summary>
        private static bool IsItemASpecialException(string formType, B1Form eventForm, string itemUid)
        {
            if (formType == "134" && itemUid == "345" && eventForm.ComboBoxes["40"].SelectedValue == "S")
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Returns the number of rows to check: RowCount by default, but VisualRowCount for the
        /// specific form type and matrix pairs in the switch.
        /// </summary>
        private static int GetMatrixRowCount(B1Matrix matrix, B1Form formToUse)
        {
            //At least on 8.82 the Visual Row Count seems to be working better
            var row = matrix.RowCount;

            var itemUid = matrix.UniqueID;

            switch (formToUse.TypeEx)
            {
                case "42":
                    if (itemUid == "4" || itemUid == "5") row = matrix.VisualRowCount;
                    break;
                case "25":
                    if (itemUid == "5" || itemUid == "55") row = matrix.VisualRowCount;
                    break;
                case "672":
                    if (itemUid == "3") row = matrix.VisualRowCount;
                    break;
            }
            
            return row;
        }
    }
}
