/*
 * Builds the Header tab: Status and Priority combo boxes bound to form user datasources, whose
 * values become a ServiceCallHeader for the update. Design adds the datasources and items, and
 * Fill loads the choice lists. Reset writes -999 to both fields, and GetOptions reads them back.
 * The getters resolve the datasources by UID on each access, so they need Design to have run.
 */
using MasterDataManager.LRF;
using MasterDataManager.ServiceCallDataManager.Model;
using MasterDataManager.SharedMasterData.Model;
using SAPbouiCOM;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.FormItems;
using Module = MasterDataManager.Module;

namespace MasterDataManager.ServiceCallDataManager.View
{
  public class HeaderTabUserControl : B1UserControl, IOptionsTab<ServiceCallHeader>
  {
    #region Structs

    struct ComboBox
    {
      public const string Priority = "BOY_U1_CB1";
      public const string Status = "BOY_U1_CB2";
    }

    struct StaticText
    {
      public const string Priority = "BOY_U1_S1";
      public const string Status = "BOY_U1_S2";
    }

    struct Userdatasource
    {
      public const string Priority = "BOY_U1_U1";
      public const string Status = "BOY_U1_U2";
    }

    #endregion

    B1UserDatasource UserdatasourcePriority { get { return Form.UserDatasources[ Userdatasource.Priority ]; } }
    B1UserDatasource UserdatasourceStatus { get { return Form.UserDatasources[ Userdatasource.Status ]; } }

    public HeaderTabUserControl( B1Form form )
      : base( form )
    {
    }

    public override void Design( B1UserControlPlacement placement )
    {
      Form.UserDatasources.Add( Userdatasource.Status, BoDataType.dt_LONG_NUMBER );
      // Status is a long number and Priority a short number, yet both are filled, reset and read
      // through integer calls.
      Form.UserDatasources.Add( Userdatasource.Priority, BoDataType.dt_SHORT_NUMBER );

      B1StaticText staticTextStatus = Form.StaticTexts.AddToPane( placement.Panelevel, StaticText.Status,
        SboTranslation.Status, 200 );
      B1StaticText staticTextPriority = Form.StaticTexts.AddToPane( placement.Panelevel, StaticText.Priority,
        Translation.Priority,
        200 );

      // Each combo box binds by UID to the datasource added just above, so the Add calls must come
      // first.
      B1ComboBox comboBoxStatus = Form.ComboBoxes.AddToPane( placement.Panelevel, ComboBox.Status, true,
        Userdatasource.Status, 300 );
      B1ComboBox comboBoxPriority = Form.ComboBoxes.AddToPane( placement.Panelevel, ComboBox.Priority, true,
        Userdatasource.Priority, 300 );

      // Status is placed first from placement and leads the label and combo box pairs passed to
      // PlaceItems.
      PlaceFirstItem( staticTextStatus, placement );

      Form.PlaceItems( 2, true, 15, 5, new B1Item[]
                                                                                                        {
                                                                                                          staticTextStatus, comboBoxStatus,
                                                                                                          staticTextPriority, comboBoxPriority
                                                                                                        } );

      // Tab numbering starts at 100, below the 200 used by the General tab.
      Form.SetTabOrder( 100, comboBoxStatus, comboBoxPriority );
    }

    public void Reset()
    {
      // Both values are set while the form is frozen, and the using block ends the freeze even if
      // a setter throws.
      using( Form.Freeze() )
      {
        UserdatasourcePriority.ValueAsInteger = -999;
        UserdatasourceStatus.ValueAsInteger = -999;
      }
    }

    public ServiceCallHeader GetOptions()
    {
      // Status comes first and Priority second, matching the ServiceCallHeader constructor. Both
      // are integers, so a swap would compile unnoticed.
      return new ServiceCallHeader( UserdatasourceStatus.ValueAsInteger, UserdatasourcePriority.ValueAsInteger );
    }

    public void Fill()
    {
      Module.PopulateComboBoxAsInteger( Form, ComboBox.Status, ValidValuesHelper.Common.ServiceCallStatus, true );
      Module.PopulateComboBoxAsInteger( Form, ComboBox.Priority, ValidValuesHelper.Common.ServiceCallPriority, true );
    }
  }
}
