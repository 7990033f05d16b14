/*
 * Hosts the service call data manager. It finds service calls by a condition SQL, lets the user
 * select rows in a result grid, and updates every selected call with the values set on four tabs.
 * The constructor creates and registers seven user controls, designs the form, then fills and
 * formats them and opens the Header tab. The header's find action calls Find, which reloads the
 * grid; the footer's actions call Execute and ResetAllSettings. Execute gathers the tab options,
 * disables the header and footer, and runs ServiceCallUpdater asynchronously. It reports progress
 * on the status bar and opens a result form when the update ends.
 */
using MasterDataManager.LRF;
using MasterDataManager.ServiceCallDataManager.Control;
using MasterDataManager.ServiceCallDataManager.Model;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.Model;
using MasterDataManager.SharedMasterData.View;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Feedback.Control;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.ServiceCallDataManager.View
{
  [B1Form( FormType,
    B1EventTypes.Load
    , B1EventTypes.FormSearch
    , B1EventTypes.ModalResult
    , B1EventTypes.LayOut
    , B1EventTypes.Activate
    )]
  public class ServiceCallDataManagerForm : ModuleFormAdapterEx
  {
    #region Structs

    /// <summary>
    /// A folder UID is this prefix, an underscore and the pane level, e.g. "BOY_F1_1" for the
    /// Header folder, as the constructor builds it.
    /// </summary>
    struct Folder
    {
      public const string Prefix = "BOY_F1";
    }

    #endregion

    #region Const

    public const string FormType = "BOY_81_SCLDM";

    /// <summary>
    /// Pane levels for the four tabs. Each tab control is designed onto one, and the folder for
    /// that tab is keyed by the same number.
    /// </summary>
    struct Panelevel
    {
      public const int Header = 1;
      public const int General = 2;
      public const int Udf = 7;
      public const int Advanced = 9;
    }

    #endregion

    #region Fields

    readonly ManagerResultUserControl _resultUserControl;
    readonly UdfTabUserControl _udfTabUserControl;
    readonly HeaderUserControl _headerUserControl;
    readonly FooterUserControl _footerUserControl;
    readonly AdvancedTabUserControl _advancedTabUserControl;
    readonly HeaderTabUserControl _headerTabUserControl;
    private readonly GeneralTabUserControl _generalTabUserControl;
    readonly string _objectType;

    #endregion

    public ServiceCallDataManagerForm()
      : base( Translation.ServiceCallDataManager, BoFormBorderStyle.fbs_FixedNoTitle, 1028, 540,
              null )
    {
      ConditionController.AddDefaultConditions();
      // The same object type string goes to the header and UDF controls and later to the update
      // result form.
      _objectType = "191";
      _resultUserControl = new ServiceCallManagerResultUserControl( this );
      _headerUserControl = new ServiceCallHeaderUserControl( this, Find, _objectType );
      _udfTabUserControl = new UdfTabUserControl( this, _objectType );
      _headerTabUserControl = new HeaderTabUserControl( this );
      _generalTabUserControl = new GeneralTabUserControl( this );
      _advancedTabUserControl = new AdvancedTabUserControl( this );
      _footerUserControl = new FooterUserControl( this, Execute, ResetAllSettings );

      B1UserControls.Add( _resultUserControl );
      B1UserControls.Add( _udfTabUserControl );
      B1UserControls.Add( _generalTabUserControl );
      B1UserControls.Add( _headerTabUserControl );
      B1UserControls.Add( _advancedTabUserControl );
      B1UserControls.Add( _headerUserControl );
      B1UserControls.Add( _footerUserControl );

      // DesignForm must run before the Fill and Format calls below, which need the form's items to
      // exist.
      DesignForm();

      using( Freeze() )
      {
        AddEnviromentInformationToTitle();

        _headerUserControl.Fill();
        _resultUserControl.Format();

        _udfTabUserControl.Fill();
        _udfTabUserControl.Format();

        _advancedTabUserControl.Fill<IServiceCalls>();
        _advancedTabUserControl.Format();

        _generalTabUserControl.Fill();
        _headerTabUserControl.Fill();

        // Clicking the Header folder and setting PaneLevel to its level opens the form on the
        // Header tab.
        Folders[ Folder.Prefix + "_" + Panelevel.Header ].Click();
        PaneLevel = Panelevel.Header;
      }
    }

    public override void EventItem( B1ItemEvent pVal )
    {
      base.EventItem( pVal );

      pVal.HandleFolderPaneSwitch( this, Folder.Prefix );
    }

    void Find()
    {
      // The condition SQL typed in the header becomes the where condition. ResetAllSettings is
      // passed so the result control can clear the tabs if the user agrees.
      _resultUserControl.Fill( _headerUserControl.EditTextConditionSql.ValueAsString, ResetAllSettings );
    }

    void ResetAllSettings()
    {
      // Only the four tabs are reset; the header, results and footer keep their state.
      using( Freeze() )
      {
        _udfTabUserControl.Reset();
        _advancedTabUserControl.Reset();
        _headerTabUserControl.Reset();
        _generalTabUserControl.Reset();
      }
    }

    void Execute()
    {
      var selectedPrimaryKeys = _resultUserControl.GetSelectedPrimaryKeys<int>();

      // With nothing selected, a warning is shown and the method returns before the confirmation
      // prompt.
      if( selectedPrimaryKeys.Count == 0 )
      {
        Notification.StatusbarWarning( Translation.NothingSelected );
        return;
      }

      if( !Notification.Prompt(
                             string.Format( Translation.AreYouSureYouWishToUpdateXSelectedServiceSalls,
                               selectedPrimaryKeys.Count ) ) )
        return;

      // The usage counter rises once per confirmed run, before any option is read or the update
      // starts.
      FeedbackController.UsageOfServiceCallsDataManager += 1;

      // All options are read before the controls are disabled and the update starts.
      var advancedProperties = _advancedTabUserControl.GetOptions();
      var udfs = _udfTabUserControl.GetOptions();
      var useTansactions = _footerUserControl.UseTansactions;
      var serviceCallHeader = _headerTabUserControl.GetOptions();
      var serviceCallGeneral = _generalTabUserControl.GetOptions();

      // Only the header and footer are disabled during the update; the tabs and result grid stay
      // enabled.
      EnableDisableItems( false );

      ServiceCallUpdater updater = new ServiceCallUpdater( selectedPrimaryKeys, serviceCallHeader, serviceCallGeneral,
        advancedProperties,
        udfs, useTansactions );
      updater.NotifyProgress += ActivitynotifyProgress;
      // The second continuation runs whether or not the first one succeeded or reported a fault,
      // so the header and footer are enabled again and the status bar cleared in every case.
      updater.UpdateAsync( )
        .ContinueWith( OperationCompleted )
        .ContinueWith( x =>
                       {
                         EnableDisableItems( true );
                         Notification.StatusbarClear();
                       } );
    }

    void OperationCompleted( System.Threading.Tasks.Task<ResultEntryCollection> task )
    {
      // On a fault the error is shown and no result form opens; the next continuation still
      // re-enables the controls.
      if( task.IsFaulted )
      {
        Addon.ShowError( task.Exception, ErrorSource.Self, SendErrorCategory.Error );
        return;
      }
      UpdateResultForm.OpenForm( task.Result, _objectType );
      Notification.StatusbarClear();
    }

    void ActivitynotifyProgress( ProgressEventArgs obj )
    {
      // Only counts divisible by ten raise a message, e.g. a count of 30 shows one and 25 does
      // not.
      if( obj.ProgressCurrentCount % 10 == 0 )
      {
        string message;
        if(
          obj.ProgressType == ProgressEventArgsType.Item1 )
        {
                                                                message =
                    string.Format( Translation.UpdateServiceCallXofYPleaseWait, obj.ProgressCurrentCount,
                      obj.ProgressTotalCount );
        }
        else
        {
          // Only the Item1 progress type has a message; any other type reaching this branch
          // throws.
          throw new System.ArgumentException( "Not supported progresstype", "obj" );
        }

        Notification.StatusbarWarning( message );
      }
    }

    void EnableDisableItems( bool enabled )
    {
      _headerUserControl.EnableDisableItems( enabled );
      _footerUserControl.EnableDisableItems( enabled );
    }

    void DesignForm()
    {
      // When LoadedFromXml returns true, none of the design steps below run.
      if( LoadedFromXml() )
        return;

      _headerUserControl.Design( new B1UserControlPlacement( left: 5, top: 5 ) );
      _resultUserControl.Design( new B1UserControlPlacement( left: 5, top: 40 ) );

      // Maps each pane level to its folder caption.
      var dic = new System.Collections.Generic.Dictionary<int, string>
                {
                  { Panelevel.Header, Translation.Header },
                  { Panelevel.General, SboTranslation.General },
                  { Panelevel.Udf, SboTranslation.Udf },
                  { Panelevel.Advanced, SboTranslation.Advanced }
                };

      Folders.AddRangeEx( Folder.Prefix, dic,
        left: 535, top: 400, width: 470, height: 47 );

      // All four tabs share the same position and size, and only their pane levels decide which
      // one is visible.
      _udfTabUserControl
        .Design( new B1UserControlPlacement( top: 75, left: 480, panelevel: Panelevel.Udf, width: 510,
                                             height: 360 ) );
      _advancedTabUserControl
        .Design( new B1UserControlPlacement( top: 75, left: 480, panelevel: Panelevel.Advanced, width: 510,
                                             height: 360 ) );
      _headerTabUserControl
        .Design( new B1UserControlPlacement( top: 75, left: 480, panelevel: Panelevel.Header, width: 510,
                                             height: 360 ) );
      _generalTabUserControl
        .Design( new B1UserControlPlacement( top: 75, left: 480, panelevel: Panelevel.General, width: 510,
                                             height: 360 ) );
      _footerUserControl.Design();

      AddSupportForHebrewLanguage();
      // SaveToXML comes last, after every control and the Hebrew language support have been added.
      SaveToXML();
    }

    public override void ShowHelp( HelpEventArgs e )
    {
      base.ShowHelp( e );
      // TopicId is set after the base call, so this topic replaces whatever the base set.
      e.TopicId = "MasterDataManagers";
    }
  }
}
