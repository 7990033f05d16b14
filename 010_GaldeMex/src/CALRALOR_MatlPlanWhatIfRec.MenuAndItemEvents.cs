/*
 * Handles right-click menu commands and form item events for a material-planning recommendation
 * form that uses the SAP Business One UI and DI APIs. MenuEvent reads the item or business partner
 * code from row _rowSelected of matrix mtxOrdRec. It then either constructs a lookup form or, for
 * the detail screens, writes the item code to the current user's OUSR row before constructing that
 * form. ItemEvent keeps only events addressed to this form's UniqueID and routes them by event
 * type and before/after phase to the Handle methods. The Create button splits the selected rows by
 * SupType, runs one creation routine per document type and reports the counts in a message box.
 * The handlers share _form, _rowSelected and _calsaZo, and each reports its own exceptions through
 * HandleException rather than rethrowing.
 */
using CalsaZo;
using Microsoft.VisualBasic;
using System;
using System.Reflection;
using Microsoft.VisualBasic.CompilerServices;
using SAPbouiCOM;
using SAPbobsCOM;
using GaldeMex;
using System.Linq;
using System.Collections.Generic;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanWhatIfRec
    {  
        /// <summary>
        /// Acts only when _form exists and is the selected form, because menu events are raised
        /// application-wide. After-action events only copy MenuUID into a local. Before-action
        /// events run the command, so the cases below fire before SAP's own handling of the menu.
        /// </summary>
        private void MenuEvent(ref MenuEvent pVal, ref bool BubbleEvent)
        {
            // Starts null so the finally block can release it whether or not a query case created
            // a recordset.
            Recordset oRset = null;
            string itemCd, userAssignedPref, userAssignedName, sSql;
            sSql = ""; itemCd = "";
            CALRALOR_MatlPlanOrderRecLU newLU, newLUpo, newLUprod;
            CALRALOR_MatlPlanItemDetail newItemDetail;
            CALRALOR_MatlPlanItemProjAvail newItemLT;

            //Qty on hand lookup
            try
            {
                if (_form != null && _form.Selected == true)
                {
                    if (pVal.BeforeAction == false) { userAssignedName = pVal.MenuUID; }
                    else
                    {
                        switch (pVal.MenuUID)
                        {
                            // The menu IDs are _form.UniqueID plus a suffix constant, which is not
                            // a compile-time constant, so each case must match through a when
                            // guard instead of a plain case label.
                            case var case0 when case0 == _form.UniqueID + _RTMENU_QTY_ONHAND:
                                //Get ItemCd from selected item on matrix
                                itemCd = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItemCd").Cells.Item(_rowSelected).Specific).Value.ToString();
                                // The lookup object is built from the row's item code and not
                                // kept; constructing it is the whole action.
                                newLU = new CALRALOR_MatlPlanOrderRecLU(ref _calsaZo, ref _sboCompany, ref _sboApplication, CALRALOR_MatlPlanOrderRecLU.LUType.QuantityOnHand, itemCd);
                                break;
                            // U_CardCd is filled from the row's card code before lnkCardCd is
                            // clicked, so the link acts on that row's business partner. The two
                            // hidden items are shown only for the duration of the click, inside a
                            // freeze so the change is not drawn.
                            case var @case when @case == _form.UniqueID + _RTMENU_BP_SPEC_PRICE:
                                //Clicks edittext to call CFL
                                _form.Freeze(true);
                                _form.Items.Item("txtCardCd").Visible = true;
                                _form.Items.Item("lnkCardCd").Visible = true;
                                _form.DataSources.UserDataSources.Item("U_CardCd").ValueEx = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardCd").Cells.Item(_rowSelected).Specific).Value.ToString();
                                _form.Items.Item("lnkCardCd").Click();
                                _form.Items.Item("txtCardCd").Visible = false;
                                _form.Items.Item("lnkCardCd").Visible = false;
                                _form.Freeze(false);
                                break;
                            case var case1 when case1 == _form.UniqueID + _RTMENU_OPEN_PO:
                                //Get ItemCd from selected item on matrix
                                itemCd = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItemCd").Cells.Item(_rowSelected).Specific).Value.ToString();
                                newLUpo = new CALRALOR_MatlPlanOrderRecLU(ref _calsaZo, ref _sboCompany, ref _sboApplication, CALRALOR_MatlPlanOrderRecLU.LUType.PurchaseOrder, itemCd);
                                break;
                            case var case2 when case2 == _form.UniqueID + _RTMENU_OPEN_PRODORD:
                                //Get ItemCd from selected item on matrix
                                itemCd = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItemCd").Cells.Item(_rowSelected).Specific).Value.ToString();
                                newLUprod = new CALRALOR_MatlPlanOrderRecLU(ref _calsaZo, ref _sboCompany, ref _sboApplication, CALRALOR_MatlPlanOrderRecLU.LUType.ProductionOrder, itemCd);
                                break;
                            // The OUSR update must run before the detail form is constructed;
                            // CheckFormCount returning nonzero blocks a second instance and only
                            // shows a status-bar error.
                            case var case3 when case3 == _form.UniqueID + _RTMENU_ITEM_PEGGING:
                                if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanItemDetail.FormType) == 0)
                                {
                                    //Set LstItem on User
                                    oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                                    // Single quotes are doubled to stay inside the SQL string
                                    // literal, e.g. item O'RING becomes 'O''RING'. A null UserName
                                    // becomes an empty string, so the WHERE then matches USER_CODE
                                    // = ''.
                                    sSql = "UPDATE dbo.OUSR with (rowlock) SET U_CALRALORLstItem = '" + ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItemCd").Cells.Item(_rowSelected).Specific).Value.ToString().Replace("'", "''") + "' " + "WHERE USER_CODE = '" + (_sboCompany.UserName ?? "").Replace("'", "''") + "' ";
                                    oRset.DoQuery(sSql);
                                    newItemDetail = new CALRALOR_MatlPlanItemDetail(ref _calsaZo, ref _sboCompany, ref _sboApplication);
                                }
                                else
                                {
                                    _calsaZo.UpdateStatus("Another AMMP Material Planning Item Detail screen is already open", BoStatusBarMessageType.smt_Error);
                                }

                                break;
                            // Same sequence as the pegging case, but guarded by the
                            // projected-availability form's own instance count.
                            case var case4 when case4 == _form.UniqueID + _RTMENU_PROJ_AVAIL:
                                if (_calsaZo.CheckFormCount(CALRALOR_MatlPlanItemProjAvail.FormType) == 0)
                                {
                                    //Set LstItem on User
                                    oRset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                                    sSql = "UPDATE dbo.OUSR with (rowlock) SET U_CALRALORLstItem = '" + ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItemCd").Cells.Item(_rowSelected).Specific).Value.ToString().Replace("'", "''") + "' " + "WHERE USER_CODE = '" + (_sboCompany.UserName ?? "").Replace("'", "''") + "' ";
                                    oRset.DoQuery(sSql);
                                    newItemLT = new CALRALOR_MatlPlanItemProjAvail(ref _calsaZo, ref _sboCompany, ref _sboApplication);
                                }
                                else
                                {
                                    _calsaZo.UpdateStatus("Another AMMP Material Planning Item Projected Availability screen is already open", BoStatusBarMessageType.smt_Error);
                                }

                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // Unfreezes here because an exception in the business partner case would otherwise
                // leave the form frozen.
                _form.Freeze(false);
                // The label passed is "ClassName.MenuEvent", built from the runtime type and the
                // current method.
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }

            finally
            {
                // Runs on every path; oRset is still null unless one of the two OUSR update cases
                // ran.
                object oRelease = oRset;
                _calsaZo.ReleaseComObject(ref oRelease, true);
            }
        }

        /// <summary>
        /// Item events from every open form arrive here, so the FormUID comparison keeps other
        /// forms' events out. MATRIX_LINK_PRESSED goes to the same handler in both phases.
        /// FORM_UNLOAD disposes this object before the form is unloaded.
        /// </summary>
        private void ItemEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.UniqueID == FormUID)
                {
                    if (pVal.BeforeAction == true)
                    {
                        switch (pVal.EventType)
                        {
                            case BoEventTypes.et_ITEM_PRESSED:
                                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case BoEventTypes.et_FORM_CLOSE:
                                HandleFormCloseEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case BoEventTypes.et_CLICK:
                                HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case BoEventTypes.et_MATRIX_LINK_PRESSED:
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case BoEventTypes.et_FORM_UNLOAD:
                                Dispose();
                                break;

                            case BoEventTypes.et_GOT_FOCUS:
                                // Any focus change clears the status bar, removing earlier
                                // messages such as the already-open errors.
                                _calsaZo.UpdateStatus("");
                                break;
                        }
                    }
                    else
                    {
                        switch (pVal.EventType)
                        {
                            case BoEventTypes.et_FORM_ACTIVATE:
                                HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case BoEventTypes.et_MATRIX_LINK_PRESSED:
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            // Choose-from-list is handled only after action, once the picked rows
                            // are available in SelectedObjects.
                            case BoEventTypes.et_CHOOSE_FROM_LIST:
                                HandleChooseFromListEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case BoEventTypes.et_COMBO_SELECT:
                                HandleComboSelectEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Runs only in the before-action phase. Clicks on OK ("1") and Cancel are cancelled and
        /// sent straight to HandleItemPressedEvent, so the form closes on the click itself.
        /// </summary>
        private void HandleClickEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                string sItemUID;
                string colUID;
                if (pVal.BeforeAction == true)
                {
                    sItemUID = pVal.ItemUID;
                    switch (sItemUID)
                    {
                        case "Cancel":
                            BubbleEvent = false;
                            HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                            break;
                        case "1":
                            BubbleEvent = false;
                            HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                            break;
                        case "mtxOrdRec":
                            colUID = pVal.ColUID;
                            if (colUID == "clSelect")
                            {
                                // Row 0 is the column header, so only a click on the clSelect
                                // title calls SelectItems; clicks on data rows in that column do
                                // nothing here.
                                if (pVal.Row == 0) SelectItems();
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Reached from ItemEvent before action and from HandleClickEvent. For Create, the selected
        /// rows are processed in a fixed order: PO, PQT, PRD, POREQ, then TOR. Each group is built
        /// by an exact SupType string match, so a row with any other SupType value is not
        /// processed.
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                string sItemUID;
                sItemUID = pVal.ItemUID;
                switch (sItemUID)
                {
                    case "1":
                        _form.Close();
                        BubbleEvent = false;
                        break;
                    case "Cancel":
                        _form.Close();
                        BubbleEvent = false;
                        break;
                    case "Create":
                        //make sure at least 1 row is selected
                        if (!ValidateSelectedItems())
                        {
                            BubbleEvent = false;
                            return;
                        }
                        //get selected entries
                        List<CALRALOR_MatlPlanWhatIfRec.ProcessRows> selectedRows = GetSelectedItems();
                        //create order transactions for each line
                        int nPoCount = 0;
                        // SupType values are compared case-sensitively, e.g. "po" would not join
                        // this list.
                        List<CALRALOR_MatlPlanWhatIfRec.ProcessRows> POrows = new List<ProcessRows>();
                        for (int i = 0; i <= selectedRows.Count() - 1; i++)
                        {
                            if (selectedRows[i].SupType == "PO") POrows.Add(selectedRows[i]);
                        }

                        if (POrows.Count > 0)
                        {
                            //Calculate item discounts per supplier/item
                            if (_poCalcDiscounts) CalcItemDiscounts(ref POrows);

                            nPoCount = CreatePurchaseOrders(ref POrows);
                            //updated status on selected rows
                            UpdateSelectedItems(ref POrows);
                        }

                        int nPQCount = 0;
                        List<CALRALOR_MatlPlanWhatIfRec.ProcessRows> PQrows = new List<ProcessRows>();
                        for (int i = 0; i <= selectedRows.Count() - 1; i++)
                        {
                            // A quotation row is taken only if CardCode is non-blank after Trim or
                            // UsePrefSup is "Y" in any case. A PQT row with a blank code and
                            // UsePrefSup "N" is skipped without a message.
                            if (selectedRows[i].SupType == "PQT" && (selectedRows[i].CardCode.Trim() != "" || selectedRows[i].UsePrefSup.ToUpper() == "Y"))
                                PQrows.Add(selectedRows[i]);
                        }

                        if (PQrows.Count > 0)
                        {
                            nPQCount = CreatePurchaseQuote(ref PQrows);
                            //updated status on selected rows
                            UpdateSelectedItems(ref PQrows);
                        }

                        //create production orders
                        int nProdOrders = 0;
                        List<CALRALOR_MatlPlanWhatIfRec.ProcessRows> PRODrows = new List<ProcessRows>();
                        for (int i = 0; i <= selectedRows.Count() - 1; i++)
                        {
                            if (selectedRows[i].SupType == "PRD") PRODrows.Add(selectedRows[i]);
                        }

                        if (PRODrows.Count > 0)
                        {
                            nProdOrders = CreateProductionOrders(ref PRODrows);
                            //updated status on selected rows
                            UpdateSelectedItems(ref PRODrows);
                        }

                        //create PO request orders
                        int nPOReq = 0;
                        List<CALRALOR_MatlPlanWhatIfRec.ProcessRows> POREQrows = new List<ProcessRows>();
                        for (int i = 0; i <= selectedRows.Count() - 1; i++)
                        {
                            if (selectedRows[i].SupType == "POREQ") POREQrows.Add(selectedRows[i]);
                        }

                        if (POREQrows.Count > 0)
                        {
                            nPOReq = CreatePoRequisitions(ref POREQrows);
                            //updated status on selected rows
                            UpdateSelectedItems(ref POREQrows);
                        }

                        //create transfer order request orders
                        int nTransReq = 0;
                        List<CALRALOR_MatlPlanWhatIfRec.ProcessRows> TRANSrows = new List<ProcessRows>();
                        for (int i = 0; i <= selectedRows.Count() - 1; i++)
                        {
                            if (selectedRows[i].SupType == "TOR") TRANSrows.Add(selectedRows[i]);
                        }

                        // Transfer rows go to CreateTransferOrdRequest only.
                        if (TRANSrows.Count > 0)
                            nTransReq = CreateTransferOrdRequest(ref TRANSrows);


                        string sText = "Order Creation Complete";
                        // Zero counts add no line. With 3 purchase orders and 1000 production
                        // orders, the text is "Order Creation Complete", then "3 Purchase Orders
                        // Created", then "1,000 Production Orders Created"; N0 adds culture group
                        // separators and no decimals.
                        if (nPoCount > 0) sText += Environment.NewLine + nPoCount.ToString("N0") + " Purchase Orders Created";
                        if (nPQCount > 0) sText += Environment.NewLine + nPQCount.ToString("N0") + " Purchase Quotations Created";
                        if (nProdOrders > 0) sText += Environment.NewLine + nProdOrders.ToString("N0") + " Production Orders Created";
                        if (nPOReq > 0) sText += Environment.NewLine + nPOReq.ToString("N0") + " PO Requests Created";
                        if (nTransReq > 0) sText += Environment.NewLine + nTransReq.ToString("N0") + " Transfer Order Requests Created";

                        _sboApplication.MessageBox(sText);

                        // Stops SAP's default processing of the Create press once this code has
                        // handled it.
                        BubbleEvent = false;

                        break;
                    case "Refresh":
                        // Refresh only reloads the matrix and leaves BubbleEvent unchanged.
                        LoadMatrix();
                        break;
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Only ActionSuccess with a non-empty first value changes anything. The first column of
        /// the first selected row is taken, so a multi-row pick uses only its first row.
        /// </summary>
        private void HandleChooseFromListEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            SAPbouiCOM.IChooseFromListEvent oCFLEvento = null;
            SAPbouiCOM.DataTable oDataTable = null;
            Matrix oMatrix;
            string valCFL = "";
            oMatrix = null;

            try
            {
                oCFLEvento = (SAPbouiCOM.IChooseFromListEvent)pVal;
                oDataTable = oCFLEvento.SelectedObjects;

                #region Object is null
                // A missing selection table ends the handler with BubbleEvent false; the finally
                // block still unfreezes and releases.
                if (oDataTable == null)
                {
                    BubbleEvent = false;
                    return;
                }
                #endregion

                valCFL = oDataTable.GetValue(0, 0).ToString();

                #region CFL is successful
                if (oCFLEvento.ActionSuccess && valCFL != "")
                {
                    string itemUID = pVal.ItemUID;

                    if (itemUID == "mtxOrdRec")
                    {
                        string colUID = pVal.ColUID;
                        // Only the clCardCd column is handled; CFL events from other matrix
                        // columns fall through with no change.
                        if (colUID == "clCardCd")
                        {
                            // The freeze is undone in finally, so an exception in the steps below
                            // cannot leave the form frozen.
                            _form.Freeze(true);
                            try
                            {
                                ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardCd").Cells.Item(pVal.Row).Specific).Value = valCFL;
                            }
                            catch (Exception ex)
                            {
                                // An error writing the code cell is cleared and ignored, so the
                                // name cell below is still filled.
                                ProjectData.SetProjectError(ex);
                                ProjectData.ClearProjectError();
                            }
                            ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardNm").Editable = true;
                            ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardNm").Cells.Item(pVal.Row).Click();
                            ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardNm").Cells.Item(pVal.Row).Specific).Value = _calsaZo.GetBPName(valCFL);
                            ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardCd").Cells.Item(pVal.Row).Click();
                            ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardNm").Editable = false;
                        }
                    }
                    else if (itemUID == "txtItemCd")
                    {
                        // For the header item field, the code and the name from GetItemName are
                        // written to the user data sources, not to the controls.
                        _form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx = valCFL;
                        _form.DataSources.UserDataSources.Item("U_ItemNm").ValueEx = _calsaZo.GetItemName(valCFL);
                    }


                }
                #endregion
                // Every path through the try that gets past the null check ends with BubbleEvent
                // false.
                BubbleEvent = false;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                // Freeze(false) is called on every path, including the txtItemCd branch, which
                // never froze. The three COM references are released with the false flag; any of
                // them may be null here.
                _form.Freeze(false);
                object oRelease = oMatrix;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                oRelease = oDataTable;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                oRelease = oCFLEvento;
                _calsaZo.ReleaseComObject(ref oRelease, false);
            }

        }

        /// <summary>
        /// Receives after-action FORM_ACTIVATE events from ItemEvent and reports any exception with
        /// this method's name, as the other handlers do.
        /// </summary>
        private void HandleFormActivateEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }

        }
    }
}
