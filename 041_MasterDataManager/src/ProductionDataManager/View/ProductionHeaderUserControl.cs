/*
 * Lays out the shared condition header for the production data manager. The saved-condition row
 * sits on top, the condition SQL row below it, with Find to the right of Save and Delete under
 * Save.
 */
using System;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.View;
using SBO.UI;
using SBO.UI.FormItems;


namespace MasterDataManager.ProductionDataManager.View
{
    public class ProductionHeaderUserControl : HeaderUserControl
    {
        public ProductionHeaderUserControl(B1Form form, Action find, string objectType)
            : base(form, objectType, find)
        {
        }

        public override void Design(B1UserControlPlacement placement)
        {
            // Creates the header items first; the placement calls below work on these items.
            BaseDesign();

            PlaceFirstItem(StaticTextSavedCondition, placement);
            ComboboxSavedCondition.PlaceRightTo(StaticTextSavedCondition);
            EditTextConditionName.PlaceRightTo(ComboboxSavedCondition);
            ButtonSaveCondition.PlaceRightTo(EditTextConditionName);

            StaticTextConditionSql.PlaceBelow(StaticTextSavedCondition);
            EditTextConditionSql.PlaceRightTo(StaticTextConditionSql);
            ButtonDeleteCondition.PlaceBelow(ButtonSaveCondition);
            ButtonFind.PlaceRightTo(ButtonSaveCondition);


            // Tab moves from the saved-condition combo to the name field to the SQL field.
            Form.SetTabOrder(new B1Item[]
                                 {
                                     ComboboxSavedCondition, EditTextConditionName, EditTextConditionSql
                                 });
        }

    }
}
