/*
 * Builds and runs the General tab of the service call data manager. The tab has six combo boxes,
 * each bound to its own form user datasource, and their values become a ServiceCallGeneral for the
 * update. Design must run first, because it adds the datasources that the property getters look up
 * by UID on every access. Fill then loads the choice lists, Reset writes -999 to the five numeric
 * fields and "X" to Queue, and GetOptions reads all six back. EventItem stops Assignee and Queue
 * from both holding a chosen value: selecting one resets the other.
 */
using MasterDataManager.LRF;
using MasterDataManager.ServiceCallDataManager.Model;
using MasterDataManager.SharedMasterData.Model;
using Module = MasterDataManager.Module;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.ServiceCallDataManager.View
{
  public class GeneralTabUserControl : B1UserControl, IOptionsTab<ServiceCallGeneral>
  {
    #region Structs

    /// <summary>
    /// UIDs of the combo boxes. Each one pairs by its number with the label and datasource of the
    /// same field, e.g. CB2, S2 and U2 for ProblemType.
    /// </summary>
    public struct ComboBox
    {
      public const string Origin = "BOY_U2_CB1";
      public const string ProblemType = "BOY_U2_CB2";
      public const string CallType = "BOY_U2_CB3";
      public const string Technician = "BOY_U2_CB4";
      public const string Assignee = "BOY_U2_CB5";
      public const string Queue = "BOY_U2_CB6";
    }

    struct StaticText
    {
      public const string Origin = "BOY_U2_S1";
      public const string ProblemType = "BOY_U2_S2";
      public const string CallType = "BOY_U2_S3";
      public const string Technician = "BOY_U2_S4";
      public const string Assignee = "BOY_U2_S5";
      public const string Queue = "BOY_U2_S6";
    }

    /// <summary>
    /// Only Queue is stored as text; the other five are long numbers. That type decides whether
    /// each field is filled, reset and read as a string or as an integer.
    /// </summary>
    public struct Userdatasource
    {
      public const string Origin = "BOY_U2_U1";
      public const string ProblemType = "BOY_U2_U2";
      public const string CallType = "BOY_U2_U3";
      public const string Technician = "BOY_U2_U4";
      public const string Assignee = "BOY_U2_U5";
      public const string Queue = "BOY_U2_U6";
    }

    #endregion

    /// <summary>
    /// Each getter looks the datasource up on the form at every access, so none of them works
    /// before Design has added it.
    /// </summary>
    B1UserDatasource UserDatasourceQueue { get { return Form.UserDatasources[ Userdatasource.Queue ]; } }
    B1UserDatasource UserDatasourceTechnician { get { return Form.UserDatasources[ Userdatasource.Technician ]; } }
    B1UserDatasource UserDatasourceProblemType { get { return Form.UserDatasources[ Userdatasource.ProblemType ]; } }
    B1UserDatasource UserDatasourceCallType { get { return Form.UserDatasources[ Userdatasource.CallType ]; } }
    B1UserDatasource UserDatasourceAssignee { get { return Form.UserDatasources[ Userdatasource.Assignee ]; } }
    B1UserDatasource UserDatasourceOrigin { get { return Form.UserDatasources[ Userdatasource.Origin ]; } }


    public GeneralTabUserControl( B1Form form )
      : base( form )
    {
    }

    public override void Design( B1UserControlPlacement placement )
    {
      // The datasources are added before the combo boxes, which bind to them by UID in the
      // AddToPane calls below.
      Form.UserDatasources.Add( Userdatasource.CallType, BoDataType.dt_LONG_NUMBER );
      Form.UserDatasources.Add( Userdatasource.Assignee, BoDataType.dt_LONG_NUMBER );
      Form.UserDatasources.Add( Userdatasource.Origin, BoDataType.dt_LONG_NUMBER );
      Form.UserDatasources.Add( Userdatasource.ProblemType, BoDataType.dt_LONG_NUMBER );
      Form.UserDatasources.Add( Userdatasource.Technician, BoDataType.dt_LONG_NUMBER );
      // Queue is the only text field, with length 254, matching the string values that Fill loads
      // into its combo box.
      Form.UserDatasources.Add( Userdatasource.Queue, BoDataType.dt_SHORT_TEXT, 254 );

      // Every label and combo box goes on the pane level taken from placement, so the whole tab
      // shows only when that pane is active.
      B1StaticText staticTextCallType = Form.StaticTexts.AddToPane( placement.Panelevel, StaticText.CallType,
        Translation
          .CallType,
        200 );
      B1StaticText staticTextAssignee = Form.StaticTexts.AddToPane( placement.Panelevel, StaticText.Assignee,
        Translation
          .Assignee,
        200 );
      B1StaticText staticTextOrigin = Form.StaticTexts.AddToPane( placement.Panelevel, StaticText.Origin,
        Translation
          .Origin, 200 );
      B1StaticText staticTextProblemType = Form.StaticTexts.AddToPane( placement.Panelevel, StaticText.ProblemType,
        Translation
          .ProblemType,
        200 );
      B1StaticText staticTextTechnician = Form.StaticTexts.AddToPane( placement.Panelevel, StaticText.Technician,
        Translation
          .Technician,
        200 );
      B1StaticText staticTextQueue = Form.StaticTexts.AddToPane( placement.Panelevel, StaticText.Queue,
        Translation.Queue,
        200 );


      B1ComboBox comboBoxCallType = Form.ComboBoxes.AddToPane( placement.Panelevel, ComboBox.CallType, true,
        Userdatasource.CallType, 300 );
      B1ComboBox comboBoxAssignee = Form.ComboBoxes.AddToPane( placement.Panelevel, ComboBox.Assignee, true,
        Userdatasource.Assignee, 300 );
      B1ComboBox comboBoxOrigin = Form.ComboBoxes.AddToPane( placement.Panelevel, ComboBox.Origin, true,
        Userdatasource.Origin, 300 );
      B1ComboBox comboBoxProblemType = Form.ComboBoxes.AddToPane( placement.Panelevel, ComboBox.ProblemType, true,
        Userdatasource.ProblemType, 300 );
      B1ComboBox comboBoxTechnician = Form.ComboBoxes.AddToPane( placement.Panelevel, ComboBox.Technician, true,
        Userdatasource.Technician, 300 );
      B1ComboBox comboBoxQueue = Form.ComboBoxes.AddToPane( placement.Panelevel, ComboBox.Queue, true,
        Userdatasource.Queue, 300 );

      // The Origin label is positioned from placement and heads the list handed to PlaceItems.
      PlaceFirstItem( staticTextOrigin, placement );

      // The array lists each label directly before its combo box, from Origin down to Queue. This
      // order differs from the order of the creation calls above.
      Form.PlaceItems( 2, true, 15, 5,
        new B1Item[]
                      {
                        staticTextOrigin, comboBoxOrigin,
                        staticTextProblemType, comboBoxProblemType,
                        staticTextCallType, comboBoxCallType,
                        staticTextTechnician, comboBoxTechnician,
                        staticTextAssignee, comboBoxAssignee,
                        staticTextQueue, comboBoxQueue
                      } );

      // Tab numbering starts at 200, while the header tab starts at 100, and follows the same
      // field order as the PlaceItems list.
      Form.SetTabOrder( 200, new[]
                                                  {
                                                    comboBoxOrigin,
                                                    comboBoxProblemType,
                                                    comboBoxCallType,
                                                    comboBoxTechnician,
                                                    comboBoxAssignee,
                                                    comboBoxQueue
                                                  } );
    }

    /// <summary>
    /// These are the same values EventItem writes when it clears Assignee or Queue, so a reset
    /// field and a cleared field hold the same state.
    /// </summary>
    public void Reset()
    {
      UserDatasourceOrigin.ValueAsInteger = -999;
      UserDatasourceAssignee.ValueAsInteger = -999;
      UserDatasourceCallType.ValueAsInteger = -999;
      UserDatasourceProblemType.ValueAsInteger = -999;
      UserDatasourceTechnician.ValueAsInteger = -999;
      UserDatasourceQueue.ValueAsString = "X";
    }

    /// <summary>
    /// Arguments follow the constructor's order: Assignee, CallType, Origin, ProblemType, Queue,
    /// Technician, not the screen order. Five of them are integers, so swapping two would still
    /// compile.
    /// </summary>
    public ServiceCallGeneral GetOptions()
    {
      return new ServiceCallGeneral( UserDatasourceAssignee.ValueAsInteger, UserDatasourceCallType.ValueAsInteger,
        UserDatasourceOrigin.ValueAsInteger,
        UserDatasourceProblemType.ValueAsInteger, UserDatasourceQueue.ValueAsString,
        UserDatasourceTechnician.ValueAsInteger );
    }

    /// <summary>
    /// Five lists are loaded as integer keys and Queue as strings, matching the datasource types
    /// set in Design.
    /// </summary>
    public void Fill()
    {
      Module.PopulateComboBoxAsInteger( Form, ComboBox.Origin, ValidValuesHelper.Common.ServiceCallOrigin, true );
      // Assignee entries come from the user list, keyed by internal key and shown by user name.
      Module.PopulateComboBoxAsInteger( Form, ComboBox.Assignee,
        ValidValuesHelper.Common.GetUsersEx( UserValidValueKeyOption.InternalKey, UserValidValueValueOption.UserName,
          false ), true );
      Module.PopulateComboBoxAsInteger( Form, ComboBox.CallType, ValidValuesHelper.Common.ServiceCallCallType, true );
      Module.PopulateComboBoxAsInteger( Form, ComboBox.ProblemType, ValidValuesHelper.Common.ServiceCallProblemType,
        true );
      Module.PopulateComboBoxAsInteger( Form, ComboBox.Technician, ValidValuesHelper.Common.Technician, true );
      Module.PopulateComboBoxAsString( Form, ComboBox.Queue, ValidValuesHelper.Common.ServiceCallQueue, true );
    }

    /// <summary>
    /// The base handler runs first. Then a selection in Assignee or Queue resets the other to its
    /// Reset value, e.g. choosing an assignee sets Queue back to "X".
    /// </summary>
    public override void EventItem( B1ItemEvent pVal )
    {
      base.EventItem( pVal );

      if( pVal.IsComboSelect( ComboBox.Assignee ) )
        UserDatasourceQueue.ValueAsString = "X";

      else if( pVal.IsComboSelect( ComboBox.Queue ) )
        UserDatasourceAssignee.ValueAsInteger = -999;
    }
  }
}
