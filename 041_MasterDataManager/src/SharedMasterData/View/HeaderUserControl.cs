/*
 * Provides an abstract header for managing saved SQL conditions scoped to one object type. It
 * offers a combobox of saved conditions, name and SQL edit boxes bound to user data sources, and
 * save, delete and find buttons. A subclass calls BaseDesign to create the items and then
 * positions them itself. Fill reloads the combobox from ConditionController and clears the edit
 * fields, and it runs again after every save or delete so the list matches the store. Find is
 * delegated to the constructor's action, while save, delete and selection are handled here through
 * ConditionController.
 */
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using SBO.QuariFen;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using LRFTranslation = MasterDataManager.LRF.Translation;
using Action = System.Action;

namespace MasterDataManager.SharedMasterData.View
{
    public abstract class HeaderUserControl : B1UserControl
    {
        private readonly Action _find;
        /// <summary>
        /// Scopes both the conditions that Fill lists and the object type stamped on conditions
        /// that are added or removed.
        /// </summary>
        public string ObjectType { get; set; }

        internal B1EditText EditTextConditionSql => Form.EditTexts[EditText.ConditionSql];
        internal B1EditText EditTextConditionName => Form.EditTexts[EditText.ConditionName];
        internal B1ComboBox ComboboxSavedCondition => Form.ComboBoxes[Combobox.SavedCondition];
        internal B1StaticText StaticTextSavedCondition => Form.StaticTexts[StaticText.SavedCondition];
        internal B1StaticText StaticTextConditionSql => Form.StaticTexts[StaticText.ConditionSql];
        internal B1UserDatasource UserDatasourceConditionSql => Form.UserDatasources[Userdatasource.ConditionSql];
        internal B1UserDatasource UserDatasourceConditionName => Form.UserDatasources[Userdatasource.ConditionName];
        internal B1UserDatasource UserDatasourceSavedCondition => Form.UserDatasources[Userdatasource.SavedCondition];
        internal B1Button ButtonSaveCondition => Form.Buttons[Button.SaveCondition];
        internal B1Button ButtonDeleteCondition => Form.Buttons[Button.DeleteCondition];
        internal B1Button ButtonFind => Form.Buttons[Button.Find];

        protected HeaderUserControl(B1Form form, string objectType, Action find) : base(form)
        {
            _find = find;
            ObjectType = objectType;
        }

        public void Fill()
        {
            // Selects value/description mode, so the combobox value is the condition id and its
            // description is the name that AddOrUpdateCondition compares against.
            ComboboxSavedCondition.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
            ComboboxSavedCondition.Clear();
            ComboboxSavedCondition.SetValidValues(ConditionController.GetConditionsAsValidValues(ObjectType));
            // The name is cleared through its edit text and the SQL through its data source, so
            // both boxes end up empty.
            EditTextConditionName.ValueAsString = string.Empty;
            UserDatasourceConditionSql.ValueAsString = string.Empty;
        }

        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);
            if (pVal.IsItemPressed(Button.DeleteCondition))
            {
                DeleteCondition();
            }
            else if (pVal.IsItemPressed(Button.SaveCondition))
            {
                AddOrUpdateCondition();
            }
            else if (pVal.IsComboSelect(Combobox.SavedCondition))
            {
                ConditionSelected();
            }
            else if (pVal.IsItemPressed(Button.Find))
            {
                _find();
            }
        }

        private void DeleteCondition()
        {
            // The combobox is bound to this data source, so its value is the selected condition's
            // id. When it is empty, nothing is prompted or removed.
            string conditionId =UserDatasourceSavedCondition.ValueAsString;
            if (!string.IsNullOrEmpty(conditionId) && Notification.Prompt(LRFTranslation.AreYouSureYouWishToRemoveTheSelectedCondition))
            {
                // Only the id and object type are filled in for the removal request; the name and
                // SQL are passed as null.
                ConditionController.RemoveCondition(new Condition(conditionId, null, ObjectType, null));
                Fill();
            }
        }

        /// <summary>
        /// Decides between update and add by comparing the typed name with the selected entry's
        /// description, ignoring case. For example, with "Active items" selected, typing "active
        /// ITEMS" updates that id, while typing "Inactive" adds a new condition with a null id even
        /// though one is selected. An empty name saves nothing and shows no message.
        /// </summary>
        private void AddOrUpdateCondition()
        {
            var id = UserDatasourceSavedCondition.ValueAsString;
            var existingDescription = ComboboxSavedCondition.SelectedDescription;
            var toBeSavedConditionName = EditTextConditionName.ValueAsString;
            if (!string.IsNullOrEmpty(toBeSavedConditionName))
            {
                var conditionSql = UserDatasourceConditionSql.ValueAsString;
                var isUpdate = string.Equals(existingDescription, toBeSavedConditionName, System.StringComparison.InvariantCultureIgnoreCase);
                var condition = new Condition(isUpdate ? id : null, toBeSavedConditionName, ObjectType, conditionSql);
                if (isUpdate)
                {
                    ConditionController.UpdateCondition(condition);
                    Notification.StatusbarSuccess(LRFTranslation.ConditionUpdated);
                }
                else
                {
                    // The record is passed by ref starting as null; its value afterwards is not
                    // used here.
                    B1UserTable rec = null;
                    ConditionController.AddCondition(ref rec, condition);
                    Notification.StatusbarSuccess(LRFTranslation.ConditionAdded);
                }
                // Refilling also clears the name and SQL boxes after a successful save.
                Fill();
            }
        }

        /// <summary>
        /// Copies the chosen condition's name and SQL into the bound data sources, which puts them
        /// into the edit boxes for editing or re-saving.
        /// </summary>
        private void ConditionSelected()
        {
            var condition = ConditionController.GetCondition(UserDatasourceSavedCondition.ValueAsString);
            UserDatasourceConditionName.ValueAsString = condition.Name;
            UserDatasourceConditionSql.ValueAsString = condition.ConditionValue;
        }

        /// <summary>
        /// Creates the header items without positioning them. It has to run before Fill, EventItem
        /// handling or the internal properties are used, since those resolve items by these IDs.
        /// </summary>
        protected void BaseDesign()
        {
            Form.UserDatasources.Add(Userdatasource.ConditionName, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 50);
            // The SQL uses long text with no length limit, while the name and the saved-condition
            // id are capped at 50 characters.
            Form.UserDatasources.Add(Userdatasource.ConditionSql, SAPbouiCOM.BoDataType.dt_LONG_TEXT);
            Form.UserDatasources.Add(Userdatasource.SavedCondition, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 50);

            Form.StaticTexts.Add(StaticText.SavedCondition, LRFTranslation.SavedConditions);
            Form.StaticTexts.Add(StaticText.ConditionSql, LRFTranslation.ConditionSql);

            Form.ComboBoxes.Add(Combobox.SavedCondition, true, Userdatasource.SavedCondition, 340);
            Form.EditTexts.Add(EditText.ConditionName, LRFTranslation.ConditionName, Userdatasource.ConditionName, 370);
            Form.EditTexts.Add(EditText.ConditionSql, LRFTranslation.ConditionSql, Userdatasource.ConditionSql, 725);

            Form.Buttons.Add(Button.SaveCondition, LRFTranslation.SaveCondition, 80, 14);
            Form.Buttons.Add(Button.DeleteCondition, LRFTranslation.DeleteCondition, 80, 14);
            Form.Buttons.Add(Button.Find, "&" + SBO.QuariFen.LRF.SboTranslation.Find, 60, 30);
        }

        /// <summary>
        /// Toggles only the three buttons; the combobox and edit boxes keep their state.
        /// </summary>
        public void EnableDisableItems(bool enabled)
        {
            using (Form.Freeze())
            {
                ButtonFind.Enabled = enabled;
                ButtonSaveCondition.Enabled = enabled;
                ButtonDeleteCondition.Enabled = enabled;
            }
        }

        /// <summary>
        /// The ID structs are protected so subclasses can place and reference the same items
        /// BaseDesign created.
        /// </summary>
        protected struct Button
        {
            public const string SaveCondition = "BOY_H_B1";
            public const string DeleteCondition = "BOY_H_B2";
            public const string Find = "BOY_H_B3";
        }

        protected struct Combobox
        {
            public const string SavedCondition = "BOY_H_CB1";
        }

        protected struct EditText
        {
            public const string ConditionName = "BOY_H_E1";
            public const string ConditionSql = "BOY_H_E2";
        }

        protected struct StaticText
        {
            public const string SavedCondition = "BOY_H_S1";
            public const string ConditionSql = "BOY_H_S2";
        }

        protected struct Userdatasource
        {
            public const string ConditionName = "BOY_H_U1";
            public const string ConditionSql = "BOY_H_U2";
            public const string SavedCondition = "BOY_H_U3";
        }
    }
}
