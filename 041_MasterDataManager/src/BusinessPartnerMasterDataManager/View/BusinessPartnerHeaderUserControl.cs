using MasterDataManager.SharedMasterData.View;
using SBO.UI;

namespace MasterDataManager.BusinessPartnerMasterDataManager.View
{
    /// <summary>
    /// Header with the saved-condition picker, the condition name and SQL fields, and the save,
    /// delete and find buttons.
    /// </summary>
    public class BusinessPartnerHeaderUserControl : HeaderUserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessPartnerHeaderUserControl"/> class.
        /// </summary>
        /// <param name="form">The form in which the control is placed.</param>
        /// <param name="find">The find action.</param>
        /// <param name="objectType">The BO object type that the reference to the DB Object Search for Form Title lies.</param>
        public BusinessPartnerHeaderUserControl(B1Form form, System.Action find, string objectType)
            : base(form, objectType, find)
        {
        }

        /// <summary>
        /// Method to place the different items onto the form in design mode.
        /// </summary>
        /// <param name="placement">The placement instructions where the controls should be placed on the form.</param>
        public override void Design(B1UserControlPlacement placement)
        {
            // BaseDesign creates the items, so it must run before any of them is placed.
            BaseDesign();

            PlaceFirstItem(StaticTextSavedCondition, placement);
            ComboboxSavedCondition.PlaceRightTo(StaticTextSavedCondition);
            EditTextConditionName.PlaceRightTo(ComboboxSavedCondition);
            ButtonSaveCondition.PlaceRightTo(EditTextConditionName);

            // The SQL edit text sits on its own row below the saved-condition row so it can use
            // the full width.
            StaticTextConditionSql.PlaceBelow(StaticTextSavedCondition);
            EditTextConditionSql.PlaceRightTo(StaticTextConditionSql);

            // Delete is placed under Save, and Find to the right of Save, so the buttons form a
            // column beside the inputs.
            ButtonDeleteCondition.PlaceBelow(ButtonSaveCondition);
            ButtonFind.PlaceRightTo(ButtonSaveCondition);

            // Tab order skips the buttons and goes from saved condition to name to SQL.
            Form.SetTabOrder(ComboboxSavedCondition, EditTextConditionName, EditTextConditionSql);
        }
    }
}
