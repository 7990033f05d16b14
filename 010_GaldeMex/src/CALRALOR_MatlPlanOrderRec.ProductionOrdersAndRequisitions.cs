/*
 * Turns the rows a user ticks in the order recommendation matrix into SAP Business One documents
 * through the DI API. GetSelectedItems reads the checked matrix rows into ProcessRows objects and
 * drops rows that already carry a document number. CreateProductionOrders and CreatePoRequisitions
 * take such a list, re-read each row's data from the @LBSIPEGO table by Code, and apply
 * minimum-quantity and order-multiple rules. CreateProductionOrders adds one production order per
 * row. CreatePoRequisitions groups rows into one purchase request per vendor. After each document
 * is added, the result is checked and the new document number is written back to the @LBSIPEGO
 * row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CalsaZo;
using SAPbouiCOM;
using ICell = SAPbouiCOM.ICell;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanOrderRec
    {
        /// <summary>
        /// Adds one production order per selected row and returns how many were both added and
        /// recorded back through CheckProdOrdAdd. If an exception occurs, it returns 0 even when
        /// some orders were already added.
        /// </summary>
        private int CreateProductionOrders(ref List<ProcessRows> rows)
        {
            int functionReturnValue = 0;
            double batchMax;
            double qty;
            int intQty;
            int RetVal = 0;
            int docCount = 0;
            SAPbobsCOM.ProductionOrders Order = null;
            SAPbobsCOM.Recordset rs = null;
            
            string strSQL, strCodes;
            string poCode = "";
            strCodes = "";

            try
            {
                rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                // Builds the SQL IN list from row codes, doubling any embedded quote, e.g. codes
                // 00000012 and 00000013 give '00000012','00000013'.
                for (int i = 0; i <= rows.Count - 1; i++)
                {
                    if (strCodes != "")
                        strCodes += ",";
                    strCodes += "'" + (rows[i].Code ?? "").Replace("'", "''") + "'";
                }

                // The minimum quantity comes from the warehouse-level field when it is above zero,
                // else from the item's MinOrdrQty; the multiple likewise falls back to the row's
                // own U_OrdrMulti. The inner join on OITW means a row is skipped when its item has
                // no record for the supplying warehouse.
                strSQL = "SELECT PEGO.U_SupWhs, PEGO.U_ItemCode, PEGO.U_DueDate, PEGO.U_QtyReq, PEGO.Code, " + 
                    "isnull(PEGO.U_UseMinOrdQty,'N') U_UseMinOrdQty, " + 
                    "(case when isnull(OITW.U_CALRALORMinOrdrQty,0) > 0 then OITW.U_CALRALORMinOrdrQty else isnull(OITM.MinOrdrQty,0) end) MinOrdrQty, " + 
                    "isnull(PEGO.U_UseOrdrMulti,'N') U_UseOrdrMulti, " +
                    "(case when isnull(OITW.U_CALRALOROrdrMulti,0) > 0 then OITW.U_CALRALOROrdrMulti else isnull(PEGO.U_OrdrMulti,0) end) OrdrMulti " +
                    "FROM dbo.[@LBSIPEGO] PEGO with (nolock) " +
                    "INNER JOIN dbo.OITM with (nolock) ON OITM.ItemCode = PEGO.U_ItemCode " +
                    "INNER JOIN dbo.OITW with (nolock) ON OITW.ItemCode = PEGO.U_ItemCode AND OITW.WhsCode = PEGO.U_SupWhs " +
                    "WHERE PEGO.Code IN(" + strCodes + ") " +
                    "ORDER BY PEGO.U_ItemCode, PEGO.U_DueDate ";

                rs.DoQuery(strSQL);

                while (!(rs.EoF))
                {
                    // A new ProductionOrders object is created for every row, so each row becomes
                    // a separate order.
                    Order = (SAPbobsCOM.ProductionOrders)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oProductionOrders);
                    var fields = rs.Fields;
                    Order.ItemNo = fields.Item("U_ItemCode").Value.ToString();
                    Order.Warehouse = fields.Item("U_SupWhs").Value.ToString();
                    Order.DueDate = DateTime.Parse(fields.Item("U_DueDate").Value.ToString());
                    // The minimum is applied only when the row's flag is Y and the minimum exceeds
                    // the requirement, e.g. required 40 with minimum 100 gives 100, while required
                    // 150 keeps 150.
                    if (fields.Item("U_UseMinOrdQty").Value.ToString() == "Y" && Double.Parse(fields.Item("MinOrdrQty").Value.ToString()) > Double.Parse(fields.Item("U_QtyReq").Value.ToString()))
                        Order.PlannedQuantity = Double.Parse(fields.Item("MinOrdrQty").Value.ToString());
                    else {
                        Order.PlannedQuantity = Double.Parse(fields.Item("U_QtyReq").Value.ToString());
                    }
                    
                    qty = Order.PlannedQuantity;
                    Double.TryParse(fields.Item("OrdrMulti").Value.ToString(), out batchMax);

                    if (fields.Item("U_UseOrdrMulti").Value.ToString() == "Y" && batchMax > 0)
                    {
                        // Rounds up to the next whole multiple: 25 with multiple 10 gives
                        // Round(2.5 + .5) = 3, times 10 = 30. An exact multiple is left unchanged.
                        // The multiple is rounded to a whole number before multiplying.
                        if (Order.PlannedQuantity % batchMax != 0)
                        {
                            intQty = (int)System.Math.Round(Order.PlannedQuantity / batchMax + .5) * (int)System.Math.Round((double)batchMax);
                            qty = intQty;
                            Order.PlannedQuantity = qty;
                        }
                    }

                    RetVal = Order.Add();

                    // CheckProdOrdAdd returns 1 or 0, so docCount counts only successes; a failed
                    // Add is reported on the status bar and the loop continues.
                    docCount += CheckProdOrdAdd(RetVal, fields.Item("Code").Value.ToString());

                    fields = null;
                    rs.MoveNext();                    
                }
                functionReturnValue = docCount;
                return functionReturnValue;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return 0;
            }
            finally
            {
                object comObj = Order;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Creates one purchase request per vendor card code, with one line per row. It returns the
        /// number of requests added. If an exception occurs, it still returns the count reached so
        /// far.
        /// </summary>
        private int CreatePoRequisitions(ref List<ProcessRows> rows)
        {
            int functionReturnValue = 0;
            int retVal;
            double batchMax;
            double qty;
            double intQty;
            int docEntry = 0;
            int docCount = 0;
            SAPbobsCOM.Documents oreq = null;
            SAPbobsCOM.Recordset rs = null;
            object comObj;

            string strSQL, cardCode, strCodes;
            var arrSum = new ArrayList();
            strCodes = "";

            oreq = null;
            rs = null;
            cardCode = "";

            try
            {
                for (int i0 = 0; i0 <= rows.Count - 1; i0++)
                {
                    if (strCodes != "")
                        strCodes += ",";
                    strCodes += "'" + (rows[i0].Code ?? "").Replace("'", "''") + "'";
                }

                rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                // Rows without a card code are excluded. Ordering by card code first keeps each
                // vendor's rows consecutive, which the grouping loop below depends on. Substitute
                // is the first matching vendor catalog entry, or an empty string.
                strSQL = "SELECT PEGO.U_SupWhs, PEGO.U_ItemCode, PEGO.U_DueDate, PEGO.U_QtyReq, PEGO.U_CardCode, PEGO.Code, " +
                    "isnull((SELECT TOP 1 OSCN.Substitute " + 
                        "FROM OSCN (nolock) " + 
                        "WHERE OSCN.ItemCode = PEGO.U_ItemCode " + 
                        "AND OSCN.CardCode = PEGO.U_CardCode " + 
                        "ORDER BY OSCN.Substitute), '') 'Substitute', " + 
                    "isnull(PEGO.U_UseMinOrdQty,'N') U_UseMinOrdQty, " + 
                    "(case when isnull(OITW.U_CALRALORMinOrdrQty,0) > 0 then OITW.U_CALRALORMinOrdrQty else isnull(OITM.MinOrdrQty,0) end) MinOrdrQty, " + 
                    "isnull(PEGO.U_UseOrdrMulti,'N') U_UseOrdrMulti, " + 
                    "(case when isnull(OITW.U_CALRALOROrdrMulti,0) > 0 then OITW.U_CALRALOROrdrMulti else isnull(PEGO.U_OrdrMulti,0) end) OrdrMulti, " +
                    "isnull(OITM.NumInBuy,0) NumInBuy, " +
                    "isnull(PEGO.U_Project,'') Project " + 
                    "FROM dbo.[@LBSIPEGO] PEGO with (nolock) " + 
                    "INNER JOIN dbo.OITM with (nolock) ON OITM.ItemCode = PEGO.U_ItemCode " + 
                    "INNER JOIN dbo.OITW with (nolock) ON OITW.ItemCode = PEGO.U_ItemCode AND OITW.WhsCode = PEGO.U_SupWhs " +
                    "WHERE Code IN(" + strCodes + ") " + 
                    "AND isnull(PEGO.U_CardCode,'') <> '' " + 
                    "ORDER BY PEGO.U_CardCode, PEGO.U_ItemCode, PEGO.U_DueDate ";
                        
                rs.DoQuery(strSQL);

                while (!(rs.EoF))
                {
                    // A change of card code closes the current request. The previous vendor's
                    // request is added before a new one is started; on the first row cardCode is
                    // still empty, so nothing is added yet.
                    if (cardCode != rs.Fields.Item("U_CardCode").Value.ToString())
                    {
                        if (cardCode != "")
                        {
                            retVal = oreq.Add();
                            // CheckPOReqAdd fills docEntry by reference, so it must run before
                            // UpdatePoTempCompItems uses that value.
                            docCount += CheckPOReqAdd(retVal, arrSum, ref docEntry);
                            comObj = oreq;
                            _calsaZo.ReleaseComObject(ref comObj, false);
                            UpdatePoTempCompItems(docEntry);
                            // Clearing the collected codes keeps the next vendor's request from
                            // reporting the previous vendor's rows.
                            arrSum.Clear();
                        }
                        oreq = (SAPbobsCOM.Documents)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseRequest);
                        oreq.DocObjectCode = SAPbobsCOM.BoObjectTypes.oPurchaseRequest;
                        // The header required date is taken from the first row of each vendor
                        // group, which is the earliest-due line of the alphabetically first item.
                        oreq.RequriedDate = DateTime.Parse(rs.Fields.Item("U_DueDate").Value.ToString());
                        cardCode = rs.Fields.Item("U_CardCode").Value.ToString();
                    }

                    var fields = rs.Fields;
                    oreq.Lines.ItemCode = fields.Item("U_ItemCode").Value.ToString();
                    oreq.Lines.RequiredDate = DateTime.Parse(fields.Item("U_DueDate").Value.ToString());
                    if (fields.Item("U_UseMinOrdQty").Value.ToString() == "Y" && Double.Parse(fields.Item("MinOrdrQty").Value.ToString()) > Double.Parse(fields.Item("U_QtyReq").Value.ToString()))
                        oreq.Lines.Quantity = Double.Parse(fields.Item("MinOrdrQty").Value.ToString());
                    else {
                        oreq.Lines.Quantity = Double.Parse(fields.Item("U_QtyReq").Value.ToString());
                    }
                    qty = oreq.Lines.Quantity;

                    oreq.Lines.VendorNum = rs.Fields.Item("U_CardCode").Value.ToString();

                    // When NumInBuy is above 1 the quantity is divided by it and rounded up, e.g.
                    // 25 with NumInBuy 12 gives Round(2.083 + .5) = 3. This conversion happens
                    // before the order multiple is applied.
                    Double.TryParse(fields.Item("NumInBuy").Value.ToString(), out batchMax);

                    if (batchMax > 1)
                    {
                        if (oreq.Lines.Quantity % batchMax == 0)
                            qty = oreq.Lines.Quantity / batchMax;
                        else {
                            intQty = (int)System.Math.Round(oreq.Lines.Quantity / (double)batchMax + .5);
                            qty = intQty;
                        }
                        oreq.Lines.Quantity = qty;
                    }

                    Double.TryParse(fields.Item("OrdrMulti").Value.ToString(), out batchMax);

                    // The order multiple works as in CreateProductionOrders but on the already
                    // converted quantity, e.g. 3 with multiple 2 gives Round(1.5 + .5) = 2, times
                    // 2 = 4.
                    if (fields.Item("U_UseOrdrMulti").Value.ToString() == "Y" && batchMax > 0)
                    {
                        if (oreq.Lines.Quantity % batchMax != 0)
                        {
                            intQty = (int)System.Math.Round(oreq.Lines.Quantity / (double)batchMax + .5) * (int)System.Math.Round(batchMax);
                            qty = intQty;
                            oreq.Lines.Quantity = qty;
                        }
                    }

                    oreq.Lines.WarehouseCode = fields.Item("U_SupWhs").Value.ToString();

                    // The discount is looked up by matching Code in the passed rows; only values
                    // above zero are set, so the -1 given by GetSelectedItems leaves the line's
                    // discount untouched.
                    if (_poCalcDiscounts)
                    {
                        for (int i0 = 0; i0 <= rows.Count - 1; i0++)
                        {
                            if (rows[i0].Code == rs.Fields.Item("Code").Value.ToString())
                            {
                                if (rows[i0].Discount > 0)
                                {
                                    oreq.Lines.DiscountPercent = rows[i0].Discount;
                                }

                                break;
                            }
                        }
                    }

                    if (fields.Item("Project").Value.ToString().Trim() != "")
                        oreq.Lines.ProjectCode = fields.Item("Project").Value.ToString();

                    fields = null;
                    oreq.Lines.Add();
                    // The row's Code is collected so CheckPOReqAdd can refer to every row that
                    // went into this request.
                    arrSum.Add(rs.Fields.Item("Code").Value);
                    rs.MoveNext();

                }

                // The last vendor group is never closed inside the loop, so it is added here; when
                // no rows were returned cardCode is still empty and nothing is added.
                if (cardCode != "")
                {
                    retVal = oreq.Add();
                    docCount += CheckPOReqAdd(retVal, arrSum, ref docEntry);
                    comObj = oreq;
                    _calsaZo.ReleaseComObject(ref comObj, false);
                    UpdatePoTempCompItems(docEntry);
                }

                functionReturnValue = docCount;
                return functionReturnValue;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);

            }
            finally
            {
                comObj = oreq;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);

                arrSum = null;
            }

            return docCount;
        }

        private int CheckProdOrdAdd(int RetVal, string Code)
        {
            int functionReturnValue = 0;
            string docEntry;
            int errCode;
            string errMsg = "";
            SAPbobsCOM.Recordset rs = null;
            string strSQL, docNum, postDate;

            try
            {
                // A nonzero result is a DI API failure; the last error text is shown on the status
                // bar and 0 is returned.
                if (RetVal != 0)
                {
                    _sboCompany.GetLastError(out errCode, out errMsg);
                    _calsaZo.UpdateStatus("Error Creating Production Order... '" + errMsg + "'", BoStatusBarMessageType.smt_Error);
                }
                else {
                    // GetNewObjectKey gives the DocEntry of the order just added, which is used to
                    // fetch its DocNum from OWOR.
                    docEntry = _sboCompany.GetNewObjectKey();
                    rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                    strSQL = "SELECT DocNum, PostDate from dbo.OWOR WITH (Nolock) where DocEntry = '" + docEntry + "'";
                    rs.DoQuery(strSQL);
                    if (!rs.EoF)
                    {
                        docNum = rs.Fields.Item("DocNum").Value.ToString();
                        postDate = rs.Fields.Item("PostDate").Value.ToString();

                        // DocNum is written unquoted as a number. If the lookup finds no order,
                        // nothing is updated and 0 is returned.
                        strSQL = string.Format("UPDATE dbo.[@LBSIPEGO] with (ROWLOCK) SET U_DocNum = {0}, U_OrderDate = '{1}', U_OrderUser = '{2}' WHERE Code = '{3}' ",
                            docNum, postDate, _currentUserID, (Code ?? "").Replace("'", "''"));
                        rs.DoQuery(strSQL);

                        functionReturnValue = 1;
                        return functionReturnValue;
                    }
                }
                functionReturnValue = 0;
                return functionReturnValue;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return 0;
            }
            finally
            {
                object comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Collects the checked matrix rows as ProcessRows. Rows that already have a document
        /// number are removed, and an empty list is returned if validation fails or an exception
        /// occurs.
        /// </summary>
        private List<ProcessRows> GetSelectedItems()
        {
            SAPbouiCOM.Matrix mtxOrdRec = null;
            ProcessRows row;
            row = new ProcessRows();
            var rows = new List<ProcessRows>();

            try
            {
                // The form is frozen during the read and unfrozen in the finally block, even on
                // error.
                _form.Freeze(true);

                mtxOrdRec = (Matrix)_form.Items.Item("mtxOrdRec").Specific;

                // Matrix rows are 1-based, so the loop runs from 1 to VisualRowCount inclusive.
                for (int i = 1, loopTo = mtxOrdRec.VisualRowCount; i <= loopTo; i++)
                {
                    var cols = mtxOrdRec.Columns;
                    if (((CheckBox)cols.Item("clSelect").Cells.Item(i).Specific).Checked)
                    {
                        row = new ProcessRows();
                        // Codes are left-padded to eight digits, e.g. 123 becomes 00000123, so
                        // they match the Code values queried in @LBSIPEGO.
                        row.Code = ((EditText)cols.Item("Code").Cells.Item(i).Specific).Value.ToString().PadLeft(8, '0');
                        row.CardCode = ((EditText)cols.Item("clCardCd").Cells.Item(i).Specific).Value.ToString();
                        row.Project = ((EditText)cols.Item("clProject").Cells.Item(i).Specific).Value.ToString();
                        row.ItemCode = ((EditText)cols.Item("clItem").Cells.Item(i).Specific).Value.ToString();
                        row.SupWhs = ((ComboBox)cols.Item("clSupWhs").Cells.Item(i).Specific).Selected.Value;
                        // The source warehouse may have no selection, so it is read only when one
                        // exists and is otherwise left at its default.
                        if (((ComboBox)cols.Item("clSrcWhs").Cells.Item(i).Specific).Selected != null)
                            row.SourceWhs = ((ComboBox)cols.Item("clSrcWhs").Cells.Item(i).Specific).Selected.Value;
                        row.SupType = ((ComboBox)cols.Item("clSupType").Cells.Item(i).Specific).Selected.Value;
                        // The due date is read as yyyyMMdd; if parsing fails, DueDate stays at
                        // DateTime's default value.
                        DateTime.TryParseExact(((EditText)cols.Item("clDueDate").Cells.Item(i).Specific).Value.ToString(), "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out row.DueDate);
                        // An empty or non-numeric quantity throws here, which the catch turns into
                        // an empty list.
                        row.QtyReq = Double.Parse(((EditText)cols.Item("clQty").Cells.Item(i).Specific).Value.ToString());
                        // A blank or unparsable document number leaves DocNum at 0, which marks
                        // the row as not yet ordered.
                        Int32.TryParse(((EditText)cols.Item("clDocNum").Cells.Item(i).Specific).Value.ToString(), out row.DocNum);
                        if (((CheckBox)cols.Item("clUsePSup").Cells.Item(i).Specific).Checked)
                            row.UsePrefSup = "Y";
                        else
                        {
                            row.UsePrefSup = "N";
                        }

                        if (((CheckBox)cols.Item("clUseMin").Cells.Item(i).Specific).Checked)
                            row.UseMin = "Y";
                        else
                        {
                            row.UseMin = "N";
                        }

                        if (((CheckBox)cols.Item("clUseMult").Cells.Item(i).Specific).Checked)
                            row.UseMult = "Y";
                        else
                        {
                            row.UseMult = "N";
                        }

                        // -1 marks no discount; CreatePoRequisitions applies only discounts above
                        // zero.
                        row.Discount = -1;

                        rows.Add(row);

                    }
                    cols = null;
                }

                // Walking backwards lets RemoveAt drop rows that already have a document number
                // without skipping the following entry.
                for (int i = rows.Count - 1; i >= 0; i--)
                {
                    if (rows[i].DocNum != 0)
                        rows.RemoveAt(i);
                }

                // When ValidateOrdRecCodes rejects the list, every row is discarded, so no
                // documents are created from it.
                if (!ValidateOrdRecCodes(ref rows))
                    rows.Clear();

                return rows;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return new List<ProcessRows>();
            }
            finally
            {
                _form.Freeze(false);
                
                object comObj = mtxOrdRec;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }
        }
    }
}
