/*
 * Positions, for the item-group screen, the header items of HeaderUserControl: a saved-condition
 * drop-down, a name box, a condition SQL box and the save, delete and find buttons. The items
 * themselves are created by the base class's BaseDesign.
 */
using System;
using SBO.UI;

namespace MasterDataManager.ItemGroupMasterDataManager.View
{
    public class ItemGroupHeaderUserControl : SharedMasterData.View.HeaderUserControl
    {
        public ItemGroupHeaderUserControl(B1Form form, string objectType, Action find) : base(form, objectType, find)
        {
        }

        public override void Design(B1UserControlPlacement placement)
        {
            // BaseDesign runs first because every placement call below refers to items it creates.
            base.BaseDesign();

            PlaceFirstItem(StaticTextSavedCondition, placement);
            //line 1
            ComboboxSavedCondition.PlaceRightTo(StaticTextSavedCondition);
            EditTextConditionName.PlaceRightTo(ComboboxSavedCondition);
            ButtonSaveCondition.PlaceRightTo(EditTextConditionName);
            //line 2
            StaticTextConditionSql.PlaceBelow(StaticTextSavedCondition);
            EditTextConditionSql.PlaceRightTo(StaticTextConditionSql);
            //down
            ButtonDeleteCondition.PlaceBelow(ButtonSaveCondition);
            ButtonFind.PlaceRightTo(ButtonSaveCondition);

            // Only the three input fields are in the tab order; the buttons are not.
            Form.SetTabOrder(ComboboxSavedCondition, EditTextConditionName, EditTextConditionSql);
        }
    }
}
