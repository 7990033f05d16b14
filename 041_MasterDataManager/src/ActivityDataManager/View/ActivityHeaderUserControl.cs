/*
 * Lays out the activity header: the saved-condition row on top with the find button at its end,
 * the condition SQL row below, and the delete button under the save button.
 */
using MasterDataManager.SharedMasterData.View;
using SBO.UI;

namespace MasterDataManager.ActivityDataManager.View
{
    public class ActivityHeaderUserControl : HeaderUserControl
    {
      
        /// <summary>
        /// This constructor takes find before objectType, but it hands them to the base in the
        /// base's order, objectType first.
        /// </summary>
        public ActivityHeaderUserControl(B1Form form, System.Action find, string objectType) : base(form, objectType, find)
        {
        }

        public override void Design(B1UserControlPlacement placement)
        {
            BaseDesign();
            PlaceFirstItem(StaticTextSavedCondition, placement);
            ComboboxSavedCondition.PlaceRightTo(StaticTextSavedCondition);
            EditTextConditionName.PlaceRightTo(ComboboxSavedCondition);
            ButtonSaveCondition.PlaceRightTo(EditTextConditionName);
            StaticTextConditionSql.PlaceBelow(StaticTextSavedCondition);
            EditTextConditionSql.PlaceRightTo(StaticTextConditionSql);
            ButtonDeleteCondition.PlaceBelow(ButtonSaveCondition);
            ButtonFind.PlaceRightTo(ButtonSaveCondition);
            // Tab order runs combo, condition name, condition SQL; the buttons are left out.
            Form.SetTabOrder(ComboboxSavedCondition, EditTextConditionName, EditTextConditionSql);
            
        }
    }
}
