/*
 * Lays out the search header for the service call manager, reusing the items created by
 * BaseDesign. Its constructor takes the find action before the object type and passes them to the
 * base in the opposite order.
 */
using System;
using SBO.UI;
using SBO.UI.FormItems;
using MasterDataManager.SharedMasterData.View;

namespace MasterDataManager.ServiceCallDataManager.View
{
  public class ServiceCallHeaderUserControl : HeaderUserControl
  {
    public ServiceCallHeaderUserControl( B1Form form, Action find, string objectType ) : base( form,objectType, find )
    {
    }

    public override void Design( B1UserControlPlacement placement )
    {
      BaseDesign();

      //Positions
      PlaceFirstItem( StaticTextSavedCondition, placement );

      // Each item is placed relative to one already placed, so the saved-condition label has to be
      // positioned first.
      ComboboxSavedCondition.PlaceRightTo( StaticTextSavedCondition );
      EditTextConditionName.PlaceRightTo( ComboboxSavedCondition );
      ButtonSaveCondition.PlaceRightTo( EditTextConditionName );

      StaticTextConditionSql.PlaceBelow( StaticTextSavedCondition );
      EditTextConditionSql.PlaceRightTo( StaticTextConditionSql );
      ButtonDeleteCondition.PlaceBelow( ButtonSaveCondition );
      ButtonFind.PlaceRightTo( ButtonSaveCondition );

      Form.SetTabOrder(ComboboxSavedCondition, EditTextConditionName, EditTextConditionSql );
    }
  }
}
