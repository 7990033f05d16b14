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
        private static void DesignAdvanced(B1Form f, B1Rectangle folderRectangle)
        {
            B1StaticText tip = f.StaticTexts.AddToPane(Panelevel.Advanced, "BOY_S10",
                                              Translation.TipUseProperty, 525);
            tip.ForeColorEx = TipColor;
            B1StaticText tipSql = f.StaticTexts.AddToPane(Panelevel.Advanced, "BOY_S11",
                                                    Translation.TipUseSql, 525);
            tipSql.ForeColorEx = TipColor;
            B1DataTable dataTable = DataTableAdvanced.Create(f);
            B1Grid userJournalEntries = f.Grids.AddToPane(Panelevel.Advanced, "BOY_G3", dataTable, FolderGridWidth, FolderGridHeight);
            folderRectangle.PlaceItems(1, false, userJournalEntries);
            tip.PlaceBelow(userJournalEntries);
            tipSql.PlaceBelow(tip);
        }

        private SettingsAdvanced GetAdvancedSettings(B1Form eventForm)
        {
            List<AdvancedProperty> advancedSettings = new List<AdvancedProperty>();
            foreach (B1DataRow row in eventForm.DataTables["BOY_DT3"].Rows)
            {
                if (!row.GetValueAsBoolean(DataTableAdvanced.ChangeColumn))
                {
                    continue;
                }
                string propertyReference = row.GetValueAsString(DataTableAdvanced.PropertyColumn);
                string newValue = row.GetValueAsString(DataTableAdvanced.ValueColumn);
                AdvancedProperty setting = new AdvancedProperty(propertyReference, newValue);
                advancedSettings.Add(setting);
            }
            return new SettingsAdvanced(advancedSettings);
        }

        private void HandleConditionEvents(B1ItemEvent pVal, B1Form eventForm)
        {
            if (pVal.IsItemPressed("BOY_B2"))
            {
                DeleteCondition(eventForm);
            }
            else if (pVal.IsItemPressed("BOY_B1"))
            {
                AddOrUpdateCondition(eventForm);
            }
            else if (pVal.IsComboSelect("BOY_CB2"))
            {
                ConditionSelected(eventForm);
            }
        }

        private void DeleteCondition(B1Form eventForm)
        {
            string documentType = GetObjectType(eventForm);
            string conditionName = eventForm.UserDatasources["BOY_U2"].ValueAsString;
            if (string.IsNullOrEmpty(conditionName))
            {
                return; //no condition is selected
            }

            if (!Notification.Prompt(Translation.AreYouSureYouWishToRemoveTheSelectedCondition))
            {
                return;
            }
            ConditionController.RemoveCondition(new Condition(conditionName, null, documentType, null));
            PopulateConditions(eventForm);
        }

        private void AddOrUpdateCondition(B1Form eventForm)
        {
            string documentType = GetObjectType(eventForm);
            string conditionName = eventForm.UserDatasources["BOY_U2"].ValueAsString;
            string conditionNameNew = eventForm.ComboBoxes["BOY_CB2"].SelectedDescription;
            string conditionNameEdit = eventForm.EditTexts["BOY_E1"].ValueAsString;
            if (string.IsNullOrEmpty(conditionNameEdit))
            {
                return;
            }

            string sql = eventForm.UserDatasources["BOY_U4"].ValueAsString;
            bool update = string.Equals(conditionNameNew, conditionNameEdit, StringComparison.InvariantCultureIgnoreCase);
            Condition condition = new Condition(update ? conditionName : null, conditionNameEdit, documentType, sql);
            if (update)
            {
                ConditionController.UpdateCondition(condition);
                Notification.StatusbarSuccess(Translation.ConditionUpdated);
            }
            else
            {
                B1UserTable unused = null;
                ConditionController.AddCondition(ref unused, condition);
                Notification.StatusbarSuccess(Translation.ConditionAdded);
            }
            PopulateConditions(eventForm);
        }

        private static void PopulateConditions(B1Form eventForm)
        {
            string documentType = GetObjectType(eventForm);
            B1ComboBox conditionsCombo = eventForm.ComboBoxes["BOY_CB2"];
            conditionsCombo.ExpandType = BoExpandType.et_ValueDescription;
            conditionsCombo.Clear();
            conditionsCombo.SetValidValues(ConditionController.GetConditionsAsValidValues(documentType));

            //set data sources to empty
            eventForm.UserDatasources["BOY_U3"].ValueAsString = string.Empty;
            eventForm.UserDatasources["BOY_U4"].ValueAsString = string.Empty;
        }

        private void ConditionSelected(B1Form eventForm)
        {
            string conditionName = eventForm.UserDatasources["BOY_U2"].ValueAsString;
            Condition condition = ConditionController.GetCondition(conditionName);
            eventForm.UserDatasources["BOY_U3"].ValueAsString = condition.Name;
            eventForm.UserDatasources["BOY_U4"].ValueAsString = condition.ConditionValue;
        }
    }
}
