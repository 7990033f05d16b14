/*
 * Shows service call search results in a grid and lets the user open a call or select all rows.
 * Design creates the seven-column data table and the grid on it. Fill builds SQL from the where
 * condition through ServiceCallFinder, runs it into the table, formats the grid and updates the
 * count label. Format hides the DocEntry key column and makes every shown column except Include
 * read-only and sortable. EventItem handles a press on the Include header and a link press on the
 * number column.
 */
using System;
using MasterDataManager.LRF;
using MasterDataManager.ServiceCallDataManager.Control;
using MasterDataManager.SharedMasterData.Control;
using MasterDataManager.SharedMasterData.View;
using SAPbouiCOM;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace MasterDataManager.ServiceCallDataManager.View
{
  class ServiceCallManagerResultUserControl : ManagerResultUserControl
  {
    readonly IFinder _finder;

    #region Structs

    /// <summary>
    /// Hides the base's DataTable member. These UIDs name the result table and its columns for
    /// Design, Format, the finder and the event handlers.
    /// </summary>
    new struct DataTable
    {
      public struct Result
      {
        public const string Uid = "BOY_R_DT1";


        public struct Columns
        {
          public const string Include = "BOY_R_DT1A";
          public const string Number = "BOY_R_DT1B";
          public const string DocEntry = "BOY_R_DT1C";
          public const string Date = "BOY_R_DT1D";
          public const string CardCode = "BOY_R_DT1E";
          public const string CardName = "BOY_R_DT1F";
          public const string Remarks = "BOY_R_DT1G";
        }
      }
    }

    #endregion

    /// <summary>
    /// Looked up by UID on each access, so it needs Design to have added the table.
    /// </summary>
    B1DataTable DataTableResult { get { return Form.DataTables[ DataTable.Result.Uid ]; } }

    public override void Format()
    {
      GridResult.RowHeaders.Width = 0;
      // DocEntry stays hidden, but GoToServiceCall still reads it to open a call.
      GridResult.EditTextColumns[ DataTable.Result.Columns.DocEntry ].Visible = false;
      GridResult.CheckBoxColumns[ DataTable.Result.Columns.Include ].TitleObject.Caption = string.Empty;

      var number = GridResult.EditTextColumns[ DataTable.Result.Columns.Number ];
      number.TitleObject.Caption = "#";
      number.LinkedObjectType = "143";
      number.TitleObject.Sortable = true;
      number.Editable = false;

      var customerSupplierId = GridResult.EditTextColumns[ DataTable.Result.Columns.CardCode ];
      customerSupplierId.TitleObject.Caption = SboTranslation.BpCode;
      customerSupplierId.LinkedObjectType = "2";
      customerSupplierId.TitleObject.Sortable = true;
      customerSupplierId.Editable = false;

      var date = GridResult.EditTextColumns[ DataTable.Result.Columns.Date ];
      date.TitleObject.Caption = SboTranslation.Date;
      date.TitleObject.Sortable = true;
      date.Editable = false;

      var cardName = GridResult.EditTextColumns[ DataTable.Result.Columns.CardName ];
      cardName.TitleObject.Caption = SboTranslation.BpName;
      cardName.TitleObject.Sortable = true;
      cardName.Editable = false;

      var remarks = GridResult.EditTextColumns[ DataTable.Result.Columns.Remarks ];
      remarks.TitleObject.Caption = SboTranslation.Remarks;
      remarks.TitleObject.Sortable = true;
      remarks.Editable = false;

      // Columns are resized after every caption is set, so the widths fit the final titles.
      GridResult.AutoResizeColumns();
    }

    /// <summary>
    /// The base gets the table, the Include column and the DocEntry column. The finder gets all
    /// seven column UIDs, with DocEntry second instead of its third place in the table.
    /// </summary>
    public ServiceCallManagerResultUserControl( B1Form form )
      : base( form, DataTable.Result.Uid, DataTable.Result.Columns.Include, DataTable.Result.Columns.DocEntry  )
    {

      _finder = new ServiceCallFinder( DataTable.Result.Columns.Include,
              DataTable.Result.Columns.DocEntry,
              DataTable.Result.Columns.Number,
              DataTable.Result.Columns.Date,
              DataTable.Result.Columns.CardCode,
              DataTable.Result.Columns.CardName,
              DataTable.Result.Columns.Remarks );
    }

    public override void Design( B1UserControlPlacement placement )
    {
      // The label starts at zero results; Fill rewrites it with the row count after each search.
      B1StaticText staticTextXResults = Form.StaticTexts.Add( StaticText.Status, string.Format( Translation.XResults, 0 ), width: 350 );

      B1DataTable dataTable = Form.DataTables.Add( DataTable.Result.Uid );
      // Include is a one-character text column that Format treats as the grid's check box column.
      dataTable.Columns.Add( DataTable.Result.Columns.Include, BoFieldsType.ft_AlphaNumeric, 1 );
      dataTable.Columns.Add( DataTable.Result.Columns.Number, BoFieldsType.ft_Integer );
      dataTable.Columns.Add( DataTable.Result.Columns.DocEntry, BoFieldsType.ft_Integer );
      dataTable.Columns.Add( DataTable.Result.Columns.Date, BoFieldsType.ft_Date );
      dataTable.Columns.Add( DataTable.Result.Columns.CardCode, BoFieldsType.ft_AlphaNumeric, 15 );
      dataTable.Columns.Add( DataTable.Result.Columns.CardName, BoFieldsType.ft_AlphaNumeric, 100 );
      dataTable.Columns.Add( DataTable.Result.Columns.Remarks, BoFieldsType.ft_AlphaNumeric );


      B1Grid grid = Form.Grids.Add( Grid.Result, dataTable, 460, 415 );

      PlaceFirstItem( staticTextXResults, placement );
      // The grid goes under the count label, which is placed first from placement.
      grid.PlaceBelow( staticTextXResults );
    }

    public override void Fill( string whereCondition, Action resetAllSettings )
    {
      // Existing results trigger the reset prompt. The reset runs only on a yes with a non-null
      // callback, and the search continues either way.
      if( DataTableResult.Rows.Count > 0 && Notification.Prompt( string.Format( "{0}?", Translation.ResetAllSelectedSettings ) ) )
      {
        if( resetAllSettings != null ) resetAllSettings();
      }

      string sql = _finder.GetSql( whereCondition );

      using( Form.Freeze() )
      {
        B1DataTable dt = DataTableResult;
        try
        {
          // A failing query, such as one with a bad condition SQL, shows a message box with the
          // error text instead of throwing, and Format is skipped.
          dt.ExecuteQuery( sql, SBO.QueryParsingOptions.ParseQuery );
          Format();
        }
        catch( Exception ex )
        {
          Notification.MessageBox( Translation
                                     .AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine +
                                   ex.Message );
        }
      }
      // The count is read after the query, so after a failure it shows whatever rows the table
      // holds at that point.
      StaticTextStatus.Caption = string.Format( Translation.XResults, DataTableResult.Rows.Count );
    }

    public override void EventItem( B1ItemEvent pVal )
    {
      // Row -1 is the column title, so a press on the Include header runs select-all.
      if( pVal.IsItemPressed( Grid.Result, DataTable.Result.Columns.Include ) && pVal.Row == - 1 )
      {
        HandleSelectAll();
      }
      else if( pVal.IsColumnLinkedButtonPressed( Grid.Result, DataTable.Result.Columns.Number ) )
      {
        GoToServiceCall( pVal );
      }
    }
    void GoToServiceCall( B1ItemEvent pVal )
    {
      // The grid row is mapped to its data table row because sorting a column can reorder the
      // grid.
      int datatableRow = GridResult.GetDataTableRowIndex( pVal.Row );
      int docEntry = DataTableResult.GetValueAsInteger( DataTable.Result.Columns.DocEntry, datatableRow );
      // The DocEntry read from the hidden column is the key passed to OpenForm.
      Connection.SboApplication.OpenForm( "191", docEntry );
    }
  }
}
