/*
 * Drives the what-if recommendations form: it follows document and item links from the
 * recommendation matrix, keeps the form in OK mode on combo picks, loads the matrix from a
 * stored-procedure result, builds WHERE and ORDER BY text from filter fields, and adds row context
 * menus. The link handler runs twice per click and shares the field _itemCode between its
 * before-action and after-action passes. LoadMatrix checks the inputs, fills the "OrdRec" data
 * table, binds every matrix column to that table and then loads the rows. The right-click handler
 * stores the clicked row in _rowSelected for the menu entries it adds.
 */
using System;
using CalsaZo;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using SAPbouiCOM;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanWhatIfRec
    {
        #region HandleMatrixLinkPressedEvent
        //*****************************************************************************
        // Copy Item Code on cell click event - Link on click or details on clcik
        // New on 5.2.5: 1-18-13
        //*****************************************************************************        
        private void HandleMatrixLinkPressedEvent(String FormUID, ref SAPbouiCOM.ItemEvent pVal, ref Boolean BubbleEvent)
        {
            try
            {
                if (pVal.BeforeAction == true)
                {
                    // Both branches freeze the form, and the finally block always unfreezes it,
                    // even when the column matches neither case or an exception is logged.
                    _form.Freeze(true);
                    // Before the link is followed, the shown cell text is saved in _itemCode and
                    // the cell is overwritten with the same row's clItemCd value. The after-action
                    // branch writes _itemCode back. If that pass never runs, the cell keeps
                    // showing the code.
                    if (pVal.ColUID == "clItem")
                    {
                        _itemCode = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value;                      
                        ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clItemCd").Cells.Item(pVal.Row).Specific).Value.ToString();
                    }
                }
                else
                {                   
                    // The after-action pass runs once the link press has been processed.
                    _form.Freeze(true);
                    // For document numbers, the row's supply-type combo selects which hidden link
                    // to drive. Supply types other than "PO" and "PRD" do nothing.
                    if (pVal.ColUID == "clDocNum")
                    {    string sel = ((SAPbouiCOM.ComboBox)((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clSupType").Cells.Item(pVal.Row).Specific).Selected.Value;
                        // The hidden text box and link button are shown only for the click. The
                        // row's DocEntry (clDocId) is copied into the U_PO data source that backs
                        // the text box, the link is clicked, and both items are hidden again.
                        if (sel == "PO")
                        {
                            _form.Items.Item("txtPO").Visible = true;
                            _form.Items.Item("lnkPO").Visible = true;

                            _form.DataSources.UserDataSources.Item("U_PO").ValueEx = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clDocId").Cells.Item(pVal.Row).Specific).Value.ToString();
                            _form.Items.Item("lnkPO").Click();

                            _form.Items.Item("txtPO").Visible = false;
                            _form.Items.Item("lnkPO").Visible = false;
                        }
                        else if (sel == "PRD")
                        {
                            // This is the same sequence as the PO case, using the production-order
                            // text box, link and U_PrdOrd data source.
                            _form.Items.Item("txtPrdOrd").Visible = true;
                            _form.Items.Item("lnkPrdOrd").Visible = true;

                            _form.DataSources.UserDataSources.Item("U_PrdOrd").ValueEx = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clDocId").Cells.Item(pVal.Row).Specific).Value.ToString();
                            _form.Items.Item("lnkPrdOrd").Click();

                            _form.Items.Item("txtPrdOrd").Visible = false;
                            _form.Items.Item("lnkPrdOrd").Visible = false;
                        }
                    }
                    else if (pVal.ColUID == "clItem")
                    {
                        ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).Cells.Item(pVal.Row).Specific).Value = _itemCode;
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is reported under "ClassName.HandleMatrixLinkPressedEvent". The
                // finally block still unfreezes the form.
                _calsaZo.HandleException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, ex);
            }
            finally
            {
                _form.Freeze(false);
            }
        }
        #endregion

        #region HandleComboSelectEvent
        //*******************************************************************************
        // Handles selected item event for combo. Keeps the form in OK mode.
        // New on 5.2.2: 1-13-13
        //*******************************************************************************
        private void HandleComboSelectEvent(String FormUID, ref SAPbouiCOM.ItemEvent pVal, ref Boolean BubbleEvent)
        {
            try
            {
                // A combo pick would otherwise leave the form out of OK mode, so the mode is reset
                // only when it differs.
                if (this._form.Mode != SAPbouiCOM.BoFormMode.fm_OK_MODE)
                    this._form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                //5.6.6: Eliminate duplicate actions for each combo selection
                BubbleEvent = false;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, ex);
            }
        }
        #endregion

        #region LoadMatrix
        //*******************************************************************************
        // Loads the what-if order recommendations into the matrix
        //*******************************************************************************
        private void LoadMatrix()
        {
            // The matrix starts as null so the finally block can pass it to the release helper
            // even when the failure comes before it is fetched.
            SAPbouiCOM.Matrix oMatrix = null;
            double dblItemQty = 0;
            string sItemCd;
            string sWhsCd;
            string sDueDate = "";
            string sQry = "";

            try
            {
                _form.Freeze(true);

                oMatrix = ((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific);
                // The matrix is cleared first, so a validation failure below leaves it empty
                // rather than showing stale rows.
                oMatrix.Clear();

                // Values are placed into SQL text, so single quotes are doubled. For example,
                // O'Ring becomes O''Ring.
                sItemCd = _form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx.Replace("'", "''");
                sWhsCd = "";
                // The warehouse is passed only when the warehouse combo has a non-empty selection.
                // Otherwise an empty string is sent.
                if (((SAPbouiCOM.ComboBox)_form.Items.Item("cmbWhse").Specific).Selected.Value != "")
                    sWhsCd = _form.DataSources.UserDataSources.Item("U_Whse").ValueEx.Replace("'", "''"); 
                // Text that does not parse leaves dblItemQty at 0, which the check below rejects.
                // Parsing uses the current culture.
                double.TryParse(_form.DataSources.UserDataSources.Item("U_Qty").ValueEx.ToString(), out dblItemQty);

                // These early returns are inside the try block, so the finally block still
                // unfreezes the form and releases the matrix.
                if (sItemCd == "")
                {
                    _calsaZo.UpdateStatus("Enter an Item", BoStatusBarMessageType.smt_Error);
                    _form.ActiveItem = "txtItemCd";
                    return;
                }
                if (dblItemQty <= 0)
                {
                    _calsaZo.UpdateStatus("Enter a quantity > 0", BoStatusBarMessageType.smt_Error);
                    _form.ActiveItem = "txtQty";
                    return;
                }

                // A null due date becomes an empty string before quoting.
                sDueDate = (_form.DataSources.UserDataSources.Item("U_DueDate").ValueEx ?? "").Replace("'", "''");

				//5.8.1: Added WhsCode & LeadTime
                sQry = "LBSIQ_MatlPlanWhatIf '{0}','{1}',{2},'{3}','{4}','{5}'";
                // The quantity is placed unquoted and formatted with the invariant culture. For
                // example, 12.5 always becomes "12.5", so it stays a single argument in any
                // culture.
                sQry = string.Format(sQry, sItemCd, sWhsCd, dblItemQty.ToString(System.Globalization.CultureInfo.InvariantCulture), sDueDate, (_planByWhs ?? "").Replace("'", "''"), (_form.DataSources.UserDataSources.Item("U_Short").ValueEx ?? "").Replace("'", "''"));
                // The result replaces the contents of the "OrdRec" data table. Its column names
                // must match the names bound below.
                _form.DataSources.DataTables.Item("OrdRec").ExecuteQuery(sQry);

                //select and fill matrix
                oMatrix = ((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific);
                SAPbouiCOM.Columns clns = oMatrix.Columns;

                // Each call maps a matrix column to a result column by name. All bindings must be
                // set before LoadFromDataSource.
                clns.Item("clHash").DataBind.Bind("OrdRec", "RowNum");
                clns.Item("clSelect").DataBind.Bind("OrdRec", "Select");
                clns.Item("clSupType").DataBind.Bind("OrdRec", "SupType");
                clns.Item("clItem").DataBind.Bind("OrdRec", "Item");
                clns.Item("clItemCd").DataBind.Bind("OrdRec", "ItemCode");
                clns.Item("clItemD").DataBind.Bind("OrdRec", "ItemName");
                clns.Item("clUom").DataBind.Bind("OrdRec", "UOM");
                clns.Item("clQty").DataBind.Bind("OrdRec", "QtyReq");
                clns.Item("clOrdQty").DataBind.Bind("OrdRec", "OrdQty");
                clns.Item("clWhse").DataBind.Bind("OrdRec", "WhsCode");
                clns.Item("clOrdByDt").DataBind.Bind("OrdRec", "OrdByDate");
                clns.Item("clDueDate").DataBind.Bind("OrdRec", "DueDate");
                clns.Item("clLeadT").DataBind.Bind("OrdRec", "LeadTime");                
                clns.Item("clTotLeadT").DataBind.Bind("OrdRec", "TotLeadTime");
                clns.Item("clUsePSup").DataBind.Bind("OrdRec", "UsePrefSup");
                clns.Item("clCardCd").DataBind.Bind("OrdRec", "CardCode");

                //CardCode - lookup
                SAPbouiCOM.Column col = clns.Item("clCardCd");
                // Besides the binding, the card-code column gets choose-from-list "CFLOCRD" keyed
                // on the CardCode alias, so users can pick a business partner in the cell.
                col.DataBind.Bind("OrdRec", "CardCode");
                col.ChooseFromListUID = "CFLOCRD";
                col.ChooseFromListAlias = "CardCode";
                col = null;

                clns.Item("clCardNm").DataBind.Bind("OrdRec", "CardName");
                clns.Item("clSrcWhs").DataBind.Bind("OrdRec", "U_SourceWhs");
                clns.Item("clSource").DataBind.Bind("OrdRec", "Source");
                clns.Item("clInvntItm").DataBind.Bind("OrdRec", "InvntItem");
                clns.Item("clDocNum").DataBind.Bind("OrdRec", "DocNum");
                clns.Item("clDocId").DataBind.Bind("OrdRec", "DocEntry");
                clns.Item("clShort").DataBind.Bind("OrdRec", "Shortage");
                clns.Item("clOnHand").DataBind.Bind("OrdRec", "OnHand");
                clns.Item("clCommit").DataBind.Bind("OrdRec", "Committed");
                clns.Item("clOnOrder").DataBind.Bind("OrdRec", "OnOrder");
                clns.Item("clOrdMin").DataBind.Bind("OrdRec", "MinOrdrQty");
                clns.Item("clOrdMult").DataBind.Bind("OrdRec", "OrdrMulti");
                clns.Item("clEOQ").DataBind.Bind("OrdRec", "EOQ");
                clns.Item("clUseMin").DataBind.Bind("OrdRec", "U_UseMin");
                clns.Item("clNumInBuy").DataBind.Bind("OrdRec", "NumInBuy");
                clns.Item("clSort").DataBind.Bind("OrdRec", "Sort");
                clns = null;

                // This copies the "OrdRec" rows into the matrix using the bindings above.
                oMatrix.LoadFromDataSource();
                oMatrix.AutoResizeColumns();
                // Focus returns to the item field, ready for the next what-if entry.
                _form.ActiveItem = "txtItemCd";
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, ex);
            }
            finally
            {
                _form.Freeze(false);
                // The matrix COM reference is released through the helper. It can still be null
                // here if fetching the matrix failed.
                object oRelease = oMatrix;
                _calsaZo.ReleaseComObject(ref oRelease, false);
            }
        }
        #endregion

        #region BuildMatrixWHERE
        //***********************************************
        //Build the WHERE clause against sp_LBSIQ_MatlPlanMstr using user input.
        //***********************************************
        private string BuildMatrixWHERE()
        {
            // If an exception occurs, the clause built so far is returned. This is an empty string
            // if the failure comes before the next line.
            string sWHERE = "";

            try
            {
                SAPbouiCOM.UserDataSources dataSources = _form.DataSources.UserDataSources;
                // "WHERE 1=1 " lets every filter append uniformly as "AND ...". Each fragment ends
                // in a space so the next one joins cleanly.
                sWHERE = "WHERE 1=1 ";

                // "All" does not mean no filter here: it excludes 'PHTM' supply types. For
                // example, "PO" gives "WHERE 1=1 AND PEGO.U_SupType = 'PO' ".
                if (dataSources.Item("U_sSupType").ValueEx == "All")
                    sWHERE = sWHERE + "AND PEGO.U_SupType <> 'PHTM' ";
                else
					//5.8.3: Changed sWHERE + to +=
                    sWHERE += "AND PEGO.U_SupType = '" + (dataSources.Item("U_sSupType").ValueEx ?? "").Replace("'", "''") + "' ";

                // For the group, warehouse and planner filters, the value "All" adds no condition.
                if (dataSources.Item("U_sItemGrp").ValueEx != "All")
                    sWHERE = sWHERE + "AND OITM.ItmsGrpCod = '" + (dataSources.Item("U_sItemGrp").ValueEx ?? "").Replace("'", "''") + "' ";
                if (dataSources.Item("U_sWhse").ValueEx != "All")
                    sWHERE = sWHERE + "AND PEGO.U_SupWhs = '" + (dataSources.Item("U_sWhse").ValueEx ?? "").Replace("'", "''") + "' ";

                // The order-by date is an inclusive upper bound compared against a quoted literal.
                // An empty value sets no limit.
                if (dataSources.Item("U_sOrdByDt").ValueEx != "")
                    sWHERE = sWHERE + "AND PEGO.U_OrderByDate <= '" + (dataSources.Item("U_sOrdByDt").ValueEx ?? "").Replace("'", "''") + "' ";
                // The planner filter is applied to the item's U_CALRALORPlanner field.
                if (dataSources.Item("U_sPlanner").ValueEx != "All")
                    sWHERE = sWHERE + "AND OITM.U_CALRALORPlanner = '" + (dataSources.Item("U_sPlanner").ValueEx ?? "").Replace("'", "''") + "' ";

                dataSources = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, ex);
            }
            return sWHERE;
        }
        #endregion

        #region BuildMatrixORDERBY
        //***********************************************
        //Build the ORDER BY clause against sp_LBSIQ_MatlPlanMstr using user input.
        //***********************************************
        private string BuildMatrixORDERBY()
        {
            // sSort is assigned on every path (each switch case, plus the catch), so the method
            // always returns a SELECT prefix.
            string sSort;

            try
            {               
                //5.7.1: Added the rownum order by cast(... as int)
                switch (_form.DataSources.UserDataSources.Item("U_sSortBy").ValueEx.ToString())
                {
                    // Each case yields "SELECT <row_number> AS RowNum, " with the numbering cast
                    // to int. The caller must append the remaining columns and FROM clause.
                    case "Vendor":
                        sSort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ";
                        break;
                    case "Item":
                        sSort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                        break;
                    case "ItemDesc":
                        sSort = "SELECT cast(row_number() OVER(ORDER BY OITM.ItemName, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                        break;
                    case "OrderBy":
                        sSort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_OrderByDate, PEGO.U_ItemCode, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                        break;
                    // Unknown sort values fall back to the "Vendor" ordering.
                    default:
                        sSort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ";
                        break;
                }


            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, ex);
                // If reading the sort field fails, the vendor ordering is used, so a complete
                // prefix is still returned.
                sSort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ";
            }
            return sSort;
        }
        #endregion

        #region "RightClickEvent"
        //*******************************************************************************************
        // Handles the right-click menu event
        // New on 5.2.5: 1-18-13
        //*******************************************************************************************
        public void RightClickEvent(ref SAPbouiCOM.ContextMenuInfo eventInfo, ref bool BubbleEvent)
        {
            try
            {
                // Only context-menu events for this form instance are handled, and only in the
                // before-action pass.
                if (_form != null && _form.UniqueID == eventInfo.FormUID)
                {
                    if (eventInfo.BeforeAction)
                    {
                        // A right-click on a matrix data row (Row above 0) adds the menu entries.
                        // Any other spot on this form removes them.
                        if (eventInfo.ItemUID == "mtxOrdRec" && eventInfo.Row > 0)
                        {
                            //5.8.8: default row selection menu event to the row selected (needed for BP Specials menu)
                            ((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).SelectRow(eventInfo.Row, true, false);

                            // The row is kept in _rowSelected for use when a menu entry is chosen.
                            _rowSelected = eventInfo.Row;

                            // The six entries are added at positions 1 through 6 of the context
                            // menu held in _rtClickMenu.
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_QTY_ONHAND, 1);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_BP_SPEC_PRICE, 2);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_OPEN_PO, 3);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_OPEN_PRODORD, 4);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_ITEM_PEGGING, 5);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_PROJ_AVAIL, 6);
                        }
                        else
                        {
                            // The same six entries are removed, so none show up when
                            // right-clicking outside the matrix rows.
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_QTY_ONHAND);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_BP_SPEC_PRICE);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_OPEN_PO);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_OPEN_PRODORD);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_ITEM_PEGGING);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_PROJ_AVAIL);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is reported under "ClassName.RightClickEvent", and the menu state is
                // left as it was.
                _calsaZo.HandleException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, ex);
            }
        }        
        #endregion
    }
}
