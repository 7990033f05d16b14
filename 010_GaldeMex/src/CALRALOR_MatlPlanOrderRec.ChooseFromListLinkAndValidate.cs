/*
 * Handles user interface events for the order-record matrix form "mtxOrdRec" through the SAP
 * Business One UI API, and keeps the per-row edit tracking in _changedRows up to date.
 * Choose-from-list picks write the chosen code into a matrix cell or a header user data source.
 * Link presses on the document-number column open the underlying document through a hidden header
 * link button. Validate events compare an edited cell with the "OrdRec" data table and record
 * changes keyed by the zero-padded row Code. _form, _changedRows, _closing and the _calsaZo helper
 * are shared by all handlers.
 */
using System;
using Elderix.Plugin;
using CalsaZo;
using SAPbouiCOM;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanOrderRec
    {
        #region Event Handlers

        /// <summary>
        /// Copies the code picked in a choose-from-list into the cell or header field that opened
        /// it. BubbleEvent is set to false on the normal paths, so the default handling of the
        /// event is suppressed. If an exception escapes, it is reported and BubbleEvent keeps its
        /// incoming value.
        /// </summary>
        private void HandleChooseFromListEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvento = null;
            DataTable oDataTable = null;
            string sCFLID = "";

            try
            {
                oCFLEvento = (IChooseFromListEvent)pVal;
                oDataTable = oCFLEvento.SelectedObjects;

                // With no selection table there is nothing to copy, so the event is suppressed and
                // the method returns; the finally block still releases the event object.
                if (oDataTable == null)
                {
                    BubbleEvent = false;
                    return;
                }
                // Column 0 of row 0 is taken as the chosen code, so when several objects are
                // selected only the first one is used.
                sCFLID = oDataTable.GetValue(0, 0).ToString();

                if (oCFLEvento.ActionSuccess)
                {
                    // An empty code changes nothing on the form, but the event is still suppressed
                    // below.
                    if ((sCFLID ?? "") != "")
                    {
                        // For matrix columns the value is written straight into the cell of the
                        // clicked row. A failed write is swallowed, and the form is still switched
                        // to update mode.
                        switch (pVal.ColUID)
                        {
                            case "clCardCd":
                                
                                try
                                {
                                    (((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardCd").Cells.Item(pVal.Row).Specific).Value) = 
                                        sCFLID;
                                }
                                catch (Exception oEx)
                                {
                                }
                                _form.Mode = BoFormMode.fm_UPDATE_MODE;
                                break;
                            case "clProject":
                                
                                try
                                {
                                    (((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clProject").Cells.Item(pVal.Row).Specific).Value) = sCFLID;
                                }
                                catch (Exception oEx)
                                {
                                }
                                _form.Mode = BoFormMode.fm_UPDATE_MODE;
                                break;
                        }

                        // Header text boxes are filled through their bound user data sources
                        // rather than the item itself. This switch runs after the column switch,
                        // so a matrix pick only takes effect here if ItemUID also matches.
                        switch (pVal.ItemUID)
                        {
                            case "txtVendor":
                                _form.DataSources.UserDataSources.Item("U_sVendor").ValueEx = sCFLID;
                                break;
                            case "txtItemCd":
                                _form.DataSources.UserDataSources.Item("U_sItemCd").ValueEx = sCFLID;
                                break;
                        }
                    }
                }

                BubbleEvent = false;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // The selection table and the event object are released even after the early
                // return or an exception. The null table from the early-return path is passed to
                // ReleaseComObject as well.
                object oRelease = oDataTable;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                oRelease = oCFLEvento;
                _calsaZo.ReleaseComObject(ref oRelease, false);
            }
        }

        private void HandleFormActivateEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {

                return;
            }
            catch (Exception oEx)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), oEx);
            }
        }

        /// <summary>
        /// Opens the document behind a clicked doc number. The row's clSupType combo picks which
        /// hidden header text box and link button pair to use. That pair is shown, the row's
        /// clDocId is written into the bound user data source, the link is clicked to open the
        /// document, and the pair is hidden again. The form is frozen throughout and unfrozen in
        /// finally.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                _form.Freeze(true);
                if (pVal.ItemUID == "mtxOrdRec" & pVal.ColUID == "clDocNum")
                {
                    // Reads the selected supply type. If the combo has no selection, Selected is
                    // null and the resulting exception goes to HandleException.
                    var sSelected = ((ComboBox)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clSupType").Cells.Item(pVal.Row).Specific).Selected.Value;
                    switch (sSelected)
                    {
                        // Example: a row with type "PO" and clDocId 42 sets U_PO to "42" and
                        // clicks lnkPO. Only "PO", "PRD" and "TOR" are handled; other types do
                        // nothing.
                        case "PO":
                            _form.Items.Item("txtPO").Visible = true;
                            _form.Items.Item("lnkPO").Visible = true;
                            _form.DataSources.UserDataSources.Item("U_PO").ValueEx = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clDocId").Cells.Item(pVal.Row).Specific).Value.ToString();
                            _form.Items.Item("lnkPO").Click(BoCellClickType.ct_Regular);
                            _form.Items.Item("txtPO").Visible = false;
                            _form.Items.Item("lnkPO").Visible = false;
                            break;
                        case "PRD":
                            _form.Items.Item("txtPrdOrd").Visible = true;
                            _form.Items.Item("lnkPrdOrd").Visible = true;
                            _form.DataSources.UserDataSources.Item("U_PrdOrd").ValueEx = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clDocId").Cells.Item(pVal.Row).Specific).Value.ToString();
                            _form.Items.Item("lnkPrdOrd").Click(BoCellClickType.ct_Regular);
                            _form.Items.Item("txtPrdOrd").Visible = false;
                            _form.Items.Item("lnkPrdOrd").Visible = false;
                            break;
                        // The transfer link is given its linked object type each time before it is
                        // clicked. It is clicked with ct_Collapsed, while the other two types use
                        // ct_Regular.
                        case "TOR":
                            ((LinkedButton)_form.Items.Item("lnkXfrOrd").Specific).LinkedObject = BoLinkedObject.lf_InventoryTransferRequest;
                            _form.Items.Item("txtXfrOrd").Visible = true;
                            _form.Items.Item("lnkXfrOrd").Visible = true;
                            _form.DataSources.UserDataSources.Item("U_XfrOrd").ValueEx = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clDocId").Cells.Item(pVal.Row).Specific).Value.ToString();
                            _form.Items.Item("lnkXfrOrd").Click(BoCellClickType.ct_Collapsed);
                            _form.Items.Item("txtXfrOrd").Visible = false;
                            _form.Items.Item("lnkXfrOrd").Visible = false;
                            break;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                _form.Freeze(false);
            }

        }

        /// <summary>
        /// Records a matrix edit when a cell loses focus, unless the form is closing. The row's
        /// Code is left-padded with zeros to 8 characters, so "123" becomes "00000123", and that
        /// value is the key into _changedRows. Each editable column is mapped to its "OrdRec"
        /// data-table column and a type-specific sync method. Edits in any other column are
        /// ignored.
        /// </summary>
        private void HandleValidateEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            string sItemCode;

            try
            {
                _form.Freeze(true);
                BubbleEvent = false;
                if (!_closing)
                {
                    switch (pVal.ItemUID)
                    {
                        case "mtxOrdRec":
                            sItemCode = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("Code").Cells.Item(pVal.Row).Specific).Value.ToString().PadLeft(8, '0');
                            switch (pVal.ColUID)
                            {
                                case "clSupType":
                                    SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_SupType", sItemCode);
                                    break;
                                case "clSupWhs":
                                    SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_SupWhs", sItemCode);
                                    break;
                                case "clDueDate":
                                    SyncMatrixDateType(pVal.Row, pVal.ColUID, "U_DueDate", sItemCode);
                                    break;
                                case "clQty":
                                    SyncMatrixDoubleType(pVal.Row, pVal.ColUID, "U_QtyReq", sItemCode);
                                    break;
                                case "clCardCd":
                                    SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_CardCode", sItemCode);
                                    break;
                                case "clProject":
                                    SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_Project", sItemCode);
                                    break;
                                case "clSrcWhs":
                                    SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_SourceWhs", sItemCode);
                                    break;
                                case "clUsePSup":
                                    SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_UsePrefSup", sItemCode);
                                    break;
                                case "clUseMin":
                                    SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_UseMin", sItemCode);
                                    break;
                                case "clUseMult":
                                    SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_UseMult", sItemCode);
                                    break;
                            }
                            break;
                    }
                }
                // There is no finally block, so the form is unfrozen here and again in the catch
                // block to cover both paths.
                _form.Freeze(false);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                _form.Freeze(false);
            }

        }

        #endregion Event Handlers

        #region Support Subs

        /// <summary>
        /// Reads the current cell value according to the column type. A combo gives its selected
        /// value, or "" if nothing is selected. A check box gives "Y" or "N". Any other column
        /// gives the edit text. The value is then written into the row's existing ChangedRow, or
        /// the row is added as changed if it differs from the data table.
        /// </summary>
        private void SyncMatrixStringType(int rowNum, string colUID, string dtColName, string code)
        {
            string sPrevVal;
            string sVal = "";

            try
            {
                if (((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID).Type == BoFormItemTypes.it_COMBO_BOX)
                {
                    if (((ComboBox)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Selected != null)
                        sVal = ((ComboBox)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Selected.Value;
                }
                else if (((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID).Type == BoFormItemTypes.it_CHECK_BOX)
                {
                    if (((CheckBox)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Checked)
                        sVal = "Y";
                    else
                        sVal = "N";
                }
                else
                {
                    sVal = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value;
                }

                // A row that is already tracked is updated without comparing it to the data table.
                // Setting a value back to its original therefore keeps the row tracked.
                if (_changedRows.ContainsKey(code))
                    UpdateChangedRow(colUID, code, sVal, 0, DateTime.MinValue);
                else
                {
                    // Matrix rows are 1-based and data-table rows are 0-based. For example, matrix
                    // row 3 is compared with data-table row 2.
                    sPrevVal = _form.DataSources.DataTables.Item("OrdRec").GetValue(dtColName, rowNum - 1).ToString();
                    if (sVal != sPrevVal)
                        AddChangedRow(rowNum, code);
                }

                // After a card code edit, the read-only name column is refreshed from the business
                // partner name. This happens whether or not the value changed.
                if (dtColName == "U_CardCode")
                    ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardNm").Cells.Item(rowNum).Specific).Value = _calsaZo.GetBPName(sVal);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Stores one edited value on the tracked row's ChangedRow, choosing the field by matrix
        /// column ID. Only the argument that matches the column's type is read: valDate for
        /// clDueDate, valDouble for clQty, and valString for the rest. An unknown column changes
        /// nothing and still returns true. The method returns false only when an exception is
        /// reported.
        /// </summary>
        private bool UpdateChangedRow(string colName, string code, string valString, double valDouble, DateTime valDate)
        {
            try
            {
                switch (colName)
                {
                    case "clSupType":
                        ((ChangedRow)_changedRows[code]).SupType = valString;
                        break;
                    case "clSupWhs":
                        ((ChangedRow)_changedRows[code]).Whs = valString;
                        break;
                    case "clDueDate":
                        ((ChangedRow)_changedRows[code]).DueDate = valDate;
                        break;
                    case "clQty":
                        ((ChangedRow)_changedRows[code]).QtyReq = valDouble;
                        break;
                    case "clCardCd":
                        ((ChangedRow)_changedRows[code]).CardCode = valString;
                        break;
                    case "clProject":
                        ((ChangedRow)_changedRows[code]).Project = valString;
                        break;
                    case "clSrcWhs":
                        ((ChangedRow)_changedRows[code]).SourceWhs = valString;
                        break;
                    case "clUsePSup":
                        ((ChangedRow)_changedRows[code]).UsePrefSup = valString;
                        break;
                    case "clUseMin":
                        ((ChangedRow)_changedRows[code]).UseMin = valString;
                        break;
                    case "clUseMult":
                        ((ChangedRow)_changedRows[code]).UseMult = valString;
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
        }

        #endregion Support Subs
    }
}
