/*
 * Adds two parts to the payment manager form: the Advanced pane, whose grid rows become property
 * overrides, and the saved-condition controls beside the result grid. Item events reach
 * HandleConditionEvents from the main event handler. Deleting or saving a condition goes through
 * ConditionController and then calls PopulateConditions, which reloads the combo for the current
 * payment type and blanks the name and SQL data sources. Choosing a saved condition copies its
 * name and SQL into those data sources, and Find later reads the SQL from there.
 */
using System;
using System.Collections.Generic;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Condition = MasterDataManager.SharedMasterData.Model.Condition;

namespace MasterDataManager.PaymentDataManager.View
{
    public partial class PaymentManagerForm : ModuleFormAdapter
    {
        /// <summary>
        /// The grid is placed in the folder rectangle first, and each tip is then placed relative
        /// to the item above it, so the grid, property tip and SQL tip stack in that order.
        /// </summary>
        private static void DesignAdvanced(B1Form f, B1Rectangle folderRectangle)
        {
            B1StaticText tip = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.TipAdvancedUseProperty,
                                              Translation.TipUseProperty, 525);
            tip.ForeColorEx = TipColor;
            B1StaticText tipSql = f.StaticTexts.AddToPane(Panelevel.Advanced, StaticText.TipAdvancedUseSql,
                                                    Translation.TipUseSql, 525);
            tipSql.ForeColorEx = TipColor;
            B1DataTable dataTable = DataTableAdvanced.Create(f);
            B1Grid advancedGrid = f.Grids.AddToPane(Panelevel.Advanced, Grid.Advanced, dataTable, FolderGridWidth, FolderGridHeight);
            folderRectangle.PlaceItems(1, false, advancedGrid);
            tip.PlaceBelow(advancedGrid);
            tipSql.PlaceBelow(tip);
        }

        private SettingsAdvanced GetAdvancedSettings(B1Form eventForm)
        {
            List<AdvancedProperty> advancedSettings = new List<AdvancedProperty>();
            // Only rows with the change column ticked become properties, so a table with no ticked
            // rows yields settings with an empty list.
            foreach (B1DataRow row in eventForm.DataTables[DataTable.Advanced.Uid].Rows)
            {
                if (!row.GetValueAsBoolean(DataTableAdvanced.ChangeColumn))
                {
                    continue;
                }
                string propertyReference = row.GetValueAsString(DataTableAdvanced.PropertyColumn);
                string newValue = row.GetValueAsString(DataTableAdvanced.ValueColumn);
                // Each property keeps the reference and value text exactly as typed in the grid;
                // nothing is validated here.
                AdvancedProperty setting = new AdvancedProperty(propertyReference, newValue);
                advancedSettings.Add(setting);
            }
            return new SettingsAdvanced(advancedSettings);
        }

        /// <summary>
        /// At most one branch runs per event, because a single event is either one button press or
        /// one combo selection.
        /// </summary>
        private void HandleConditionEvents(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsItemPressed(Button.DeleteCondition))
            {
                DeleteCondition(eventForm);
            }
            else if (pVal.IsItemPressed(Button.SaveCondition))
            {
                AddOrUpdateCondition(eventForm);
            }
            else if (pVal.IsComboSelect(ComboBox.SavedConditions))
            {
                ConditionSelected(eventForm);
            }
        }

        private void DeleteCondition(B1Form eventForm)
        {
            // Condition names are stored per document type, so the type from the payment-type
            // combo is part of the key being removed.
            string documentType = GetObjectType(eventForm);
            string conditionName = eventForm.UserDatasources[UserDataSource.SavedCondition].ValueAsString;
            if (string.IsNullOrEmpty(conditionName))
            {
                // The saved-condition data source is empty when nothing is selected in the combo.
                return; //no condition is selected
            }

            if (!Notification.Prompt(Translation.AreYouSureYouWishToRemoveTheSelectedCondition))
            {
                return;
            }
            // Only the name and document type identify the condition to remove; the other fields
            // are left null.
            ConditionController.RemoveCondition(new Condition(conditionName, null, documentType, null));
            PopulateConditions(eventForm);
        }

        private void AddOrUpdateCondition(B1Form eventForm)
        {
            string documentType = GetObjectType(eventForm);
            string conditionName = eventForm.UserDatasources[UserDataSource.SavedCondition].ValueAsString;
            // Update versus add is decided by comparing the edit box with the description of the
            // selected saved condition, ignoring case: selecting "Open items" and typing "open
            // items" updates that condition under its stored value, while typing "Open items 2"
            // adds a new one.
            string conditionNameNew = eventForm.ComboBoxes[ComboBox.SavedConditions].SelectedDescription;
            string conditionNameEdit = eventForm.EditTexts[EditText.ConditionName].ValueAsString;
            // A blank name saves nothing and gives no message.
            if (string.IsNullOrEmpty(conditionNameEdit))
            {
                return;
            }

            string sql = eventForm.UserDatasources[UserDataSource.ConditionSql].ValueAsString;
            bool update = string.Equals(conditionNameNew, conditionNameEdit, StringComparison.InvariantCultureIgnoreCase);
            // On an add, the first argument is null, so the new condition has no existing key yet.
            Condition condition = new Condition(update ? conditionName : null, conditionNameEdit, documentType, sql);
            if (update)
            {
                ConditionController.UpdateCondition(condition);
                Notification.StatusbarSuccess(Translation.ConditionUpdated);
            }
            else
            {
                // AddCondition takes the user table by reference; null is passed here and the
                // table is not used afterwards.
                B1UserTable unused = null;
                ConditionController.AddCondition(ref unused, condition);
                Notification.StatusbarSuccess(Translation.ConditionAdded);
            }
            PopulateConditions(eventForm);
        }

        /// <summary>
        /// Also called when the payment type changes, so the combo only lists conditions of the
        /// current document type.
        /// </summary>
        private static void PopulateConditions(B1Form eventForm)
        {
            string documentType = GetObjectType(eventForm);
            B1ComboBox conditionsCombo = eventForm.ComboBoxes[ComboBox.SavedConditions];
            conditionsCombo.ExpandType = BoExpandType.et_ValueDescription;
            // Existing entries are cleared first so values from another document type do not
            // remain alongside the new list.
            conditionsCombo.Clear();
            conditionsCombo.SetValidValues(ConditionController.GetConditionsAsValidValues(documentType));

            //set data sources to empty
            eventForm.UserDatasources[UserDataSource.ConditionName].ValueAsString = string.Empty;
            eventForm.UserDatasources[UserDataSource.ConditionSql].ValueAsString = string.Empty;
        }

        private void ConditionSelected(B1Form eventForm)
        {
            string conditionName = eventForm.UserDatasources[UserDataSource.SavedCondition].ValueAsString;
            // The lookup uses only the selected value, with no document type, and the name and SQL
            // are copied into the data sources that Find and Save read.
            Condition condition = ConditionController.GetCondition(conditionName);
            eventForm.UserDatasources[UserDataSource.ConditionName].ValueAsString = condition.Name;
            eventForm.UserDatasources[UserDataSource.ConditionSql].ValueAsString = condition.ConditionValue;
        }
    }
}
