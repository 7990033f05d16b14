/*
 * Turns selected planning records into SAP Business One documents and writes each new document's
 * number back onto the records that produced it. CreateTransferOrdRequest reads the records in one
 * query sorted by source warehouse. It builds one inventory transfer request per run of rows that
 * share a source warehouse, raising quantities to a minimum order quantity or up to an order
 * multiple when the record asks for it. After each Add, a Check…Add method reads the result, looks
 * up the new DocNum and DocDate, and stamps every collected code with the document number and its
 * position in the list. UpdatePoTempCompItems reloads a purchase order and uses stored BOM rows to
 * delete or rescale the component lines that follow a parent item, then saves the order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanOrderRec
    {
        /// <summary>
        /// Returns how many transfer requests were both added and stamped. A failed Add or stamp
        /// adds 0 to the count and the loop moves on to the next warehouse. On an exception, the
        /// count reached so far is returned. The rows list is only read, even though it is passed
        /// by ref.
        /// </summary>
        private int CreateTransferOrdRequest(ref List<ProcessRows> rows)
        {
            int ret = 0;
            double qty, ordrMulti;
            int docEntry = 0;
            int cnt = 0;
            // Holds the record codes of the current document's lines in the order the lines were
            // added, so the stamp step can pair each code with its line index. It is cleared after
            // every document.
            ArrayList codes = new ArrayList();
            int retVal;
            SAPbobsCOM.StockTransfer trx = null;
            SAPbobsCOM.Recordset rs = null;
            object comObj;
            string codeStr, sql, fromWhs;
            fromWhs = "";
            codeStr = "";

            try
            {
                // Builds the quoted, comma-separated list for the IN clause and doubles any single
                // quote. Codes A and B'C give 'A','B''C', and a null code becomes ''.
                for (int rowIdx = 0, loopTo = rows.Count - 1; rowIdx <= loopTo; rowIdx++)
                {
                    if (codeStr != "")
                        codeStr += ",";
                    codeStr += "'" + ("" + rows[rowIdx].Code).Replace("'", "''") + "'";
                }

                rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                // Every join is inner, so a record only comes back for an inventory item whose
                // supply and source warehouses exist and which has an OITW row for the supply
                // warehouse. The warehouse-level minimum and multiple win when they are above
                // zero; otherwise the item minimum and the record's own multiple are used. Sorting
                // by source warehouse first is what lets the loop group consecutive rows into one
                // document per warehouse.
                sql = "SELECT PEGO.U_SupWhs, PEGO.U_ItemCode, PEGO.U_DueDate, PEGO.U_QtyReq, PEGO.U_SourceWhs, PEGO.Code, " +
                      "isnull(PEGO.U_UseMinOrdQty,'N') U_UseMinOrdQty, " +
                      "(case when isnull(OITW.U_CALRALORMinOrdrQty,0) > 0 then OITW.U_CALRALORMinOrdrQty else isnull(OITM.MinOrdrQty,0) end) MinOrdrQty, " +
                      "isnull(PEGO.U_UseOrdrMulti,'N') U_UseOrdrMulti, " +
                      "(case when isnull(OITW.U_CALRALOROrdrMulti,0) > 0 then OITW.U_CALRALOROrdrMulti else isnull(PEGO.U_OrdrMulti,0) end) OrdrMulti " +
                      "FROM [@LBSIPEGO] PEGO with (nolock) " +
                      "INNER JOIN OITM with (nolock) ON OITM.ItemCode = PEGO.U_ItemCode " +
                      "INNER JOIN OWHS OWHS1 with (nolock) ON OWHS1.WhsCode = PEGO.U_SupWhs " +
                      "INNER JOIN OWHS OWHS2 with (nolock) ON OWHS2.WhsCode = PEGO.U_SourceWhs " +
                      "INNER JOIN OITW with (nolock) ON OITW.ItemCode = PEGO.U_ItemCode AND OITW.WhsCode = PEGO.U_SupWhs " +
                      "WHERE PEGO.Code IN(" + codeStr + ") AND OITM.InvntItem = 'Y' " +
                      "ORDER BY PEGO.U_SourceWhs, PEGO.U_ItemCode, PEGO.U_SupWhs, PEGO.U_DueDate ";

                rs.DoQuery(sql);
                while (!rs.EoF)
                {
                    // A new source warehouse closes the open document and starts another. fromWhs
                    // is empty only before the first row, so the first row never triggers an Add.
                    // The new document's due date comes from the first row of the group, which is
                    // the earliest date only for the first item and supply warehouse in sort
                    // order.
                    if (fromWhs != rs.Fields.Item("U_SourceWhs").Value.ToString())
                    {
                        if (fromWhs != "")
                        {
                            // The finished document is added, checked and stamped, and then
                            // released. codes is cleared before the next warehouse's lines start
                            // collecting.
                            ret = trx.Add();
                            cnt += CheckTransferOrderRequestAdd(ret, codes, ref docEntry);
                            comObj = trx;
                            _calsaZo.ReleaseComObject(ref comObj, false);
                            codes.Clear();
                        }
                        trx = (SAPbobsCOM.StockTransfer)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInventoryTransferRequest);
                        // Setting DocObjectCode makes this StockTransfer object save as an
                        // inventory transfer request rather than a stock transfer.
                        trx.DocObjectCode = SAPbobsCOM.BoObjectTypes.oInventoryTransferRequest;
                        fromWhs = rs.Fields.Item("U_SourceWhs").Value.ToString();
                        trx.FromWarehouse = fromWhs;
                        trx.DueDate = DateTime.Parse(rs.Fields.Item("U_DueDate").Value.ToString());
                    }
                    var flds = rs.Fields;
                    // For the inventory request model, the From warehouse is the warehouse making the request 
                    // and the To warehouse is the warehouse receiving the inventory.
                    trx.Lines.ItemCode = rs.Fields.Item("U_ItemCode").Value.ToString();
                    // The minimum replaces the requested quantity only when the record flags
                    // U_UseMinOrdQty and the minimum is larger. Requested 5 with minimum 12 gives
                    // 12; requested 20 with minimum 12 stays 20.
                    if ((rs.Fields.Item("U_UseMinOrdQty").Value.ToString() == "Y") && (double.Parse(rs.Fields.Item("MinOrdrQty").Value.ToString()) > double.Parse(rs.Fields.Item("U_QtyReq").Value.ToString())))
                        trx.Lines.Quantity = double.Parse(rs.Fields.Item("MinOrdrQty").Value.ToString());
                    else
                    {
                        trx.Lines.Quantity = double.Parse(rs.Fields.Item("U_QtyReq").Value.ToString());
                    }

                    qty = trx.Lines.Quantity;
                    // If the value does not parse, TryParse leaves ordrMulti at 0, and the
                    // ordrMulti > 0 test then skips the rounding.
                    double.TryParse(rs.Fields.Item("OrdrMulti").Value.ToString(), out ordrMulti);
                    if ((rs.Fields.Item("U_UseOrdrMulti").Value.ToString() == "Y") && (ordrMulti > 0))
                    {
                        if ((trx.Lines.Quantity % ordrMulti) != 0)
                        {
                            // Rounds the quantity up to the next whole multiple of the order
                            // multiple: Quantity 25 with multiple 10 gives Round(2.5 + 0.5) = 3,
                            // times 10 = 30. Only the count of multiples is cast to int, so a
                            // fractional multiple is kept as it is, and a quantity that is already an
                            // exact multiple never reaches this line.
                            qty = ((int)Math.Round((trx.Lines.Quantity / ordrMulti) + 0.5)) * ordrMulti;
                            trx.Lines.Quantity = qty;
                        }
                    }

                    // The line's warehouse is the supply warehouse, the one receiving stock. The
                    // code is recorded in the same pass that adds the line, so its index in codes
                    // matches the line's index in the document.
                    trx.Lines.WarehouseCode = rs.Fields.Item("U_SupWhs").Value.ToString();
                    trx.Lines.Add();
                    codes.Add(rs.Fields.Item("Code").Value);

                    flds = null;
                    rs.MoveNext();
                }

                // The last open document is still unsaved when the loop ends. fromWhs is still
                // empty only when the query returned no rows, and then nothing is added and 0 is
                // returned.
                if (fromWhs != "")
                {
                    ret = trx.Add();
                    cnt += CheckTransferOrderRequestAdd(ret, codes, ref docEntry);
                    comObj = trx;
                    _calsaZo.ReleaseComObject(ref comObj, false);
                }

                retVal = cnt;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                retVal = cnt;
            }
            finally
            {
                // Runs whether or not an exception was thrown, so the recordset is released even
                // after a failed query.
                comObj = trx;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);
                codes = null;
            }

            return retVal;
        }

        /// <summary>
        /// Checks the result of adding a purchase order; on success sets docEntry to the new key
        /// and stamps each planning record with the document number, its line index, the document
        /// date and the current user. Returns 1 on success and 0 on any failure (a failed Add sets docEntry to 0).
        /// </summary>
        private int CheckPOAdd(int RetVal, ArrayList Codes, ref int docEntry)
        {
            int retVal;
            int errCode;
            string msg;
            SAPbobsCOM.Recordset rs = null;
            object comObj;
            msg = "";

            try
            {
                // A nonzero RetVal is the error code from Add. GetLastError supplies the message
                // shown on the status bar.
                if (RetVal != 0)
                {
                    _sboCompany.GetLastError(out errCode, out msg);
                    _calsaZo.UpdateStatus("Error Creating Purchase Order... '" + msg + "'", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    retVal = 0;
                    docEntry = 0;
                }
                else
                {
                    string newKey, docDate, docNum;
                    newKey = _sboCompany.GetNewObjectKey();
                    // GetNewObjectKey gives the key of the document just added, as a string.
                    // DocNum, which is what gets stamped, is read separately because it can differ
                    // from DocEntry.
                    docEntry = int.Parse(newKey);
                    rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                    msg = "SELECT DocNum, DocDate from dbo.OPOR WITH (Nolock) where DocEntry = '" + newKey + "'";
                    rs.DoQuery(msg);
                    if (!rs.EoF)
                    {
                        docNum = rs.Fields.Item("DocNum").Value.ToString();
                        docDate = rs.Fields.Item("DocDate").Value.ToString();
                        // idx is the position of the code in Codes and is written as U_LineNum, so
                        // the first code gets 0, the second 1, and so on.
                        for (int idx = 0, loopTo = Codes.Count - 1; idx <= loopTo; idx++)
                        {
                            msg = "UPDATE dbo.[@LBSIPEGO] with (ROWLOCK) SET U_DocNum = {0}, U_LineNum = {1}, " + "    U_OrderDate = '{2}', U_OrderUser = '{3}' WHERE Code = '{4}' ";
                            msg = string.Format(msg, docNum, idx, docDate, _currentUserID, Codes[idx].ToString().Replace("'", "''"));
                            rs.DoQuery(msg);
                        }
                        retVal = 1;
                    }
                    else
                    {
                        // The order exists and docEntry is already set, but with no header row
                        // nothing is stamped and 0 is returned.
                        retVal = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                retVal = 0;
            }
            finally
            {
                comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }

            return retVal;
        }

        /// <summary>
        /// Does the same as CheckPOAdd for a purchase request, reading the header from OPRQ. It
        /// returns 1 only when the request was added and its header was found, and it sets docEntry
        /// to 0 when Add failed.
        /// </summary>
        private int CheckPOReqAdd(int RetVal, ArrayList Codes, ref int docEntry)
        {
            int retVal;
            int errCode;
            string msg;
            SAPbobsCOM.Recordset rs = null;
            object comObj;
            msg = "";

            try
            {
                if (RetVal != 0)
                {
                    // The status bar message names a purchase request. The caller only sees the 0
                    // return.
                    _sboCompany.GetLastError(out errCode, out msg);
                    _calsaZo.UpdateStatus("Error Creating Purchase Request... '" + msg + "'", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    retVal = 0;
                    docEntry = 0;
                }
                else
                {
                    string newKey, docDate, docNum;
                    newKey = _sboCompany.GetNewObjectKey();
                    // docEntry is set before the header lookup, so it keeps the new key even if
                    // the lookup then finds no row.
                    docEntry = int.Parse(newKey);
                    rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                    msg = "SELECT DocNum, DocDate from OPRQ WITH (Nolock) where DocEntry = '" + newKey + "'";
                    rs.DoQuery(msg);
                    if (!rs.EoF)
                    {
                        docNum = rs.Fields.Item("DocNum").Value.ToString();
                        docDate = rs.Fields.Item("DocDate").Value.ToString();
                        for (int idx = 0, loopTo = Codes.Count - 1; idx <= loopTo; idx++)
                        {
                            // Each planning record gets the request's DocNum and the record's
                            // position in Codes as its line number.
                            msg = "UPDATE [@LBSIPEGO] with (ROWLOCK) SET U_DocNum = {0}, U_LineNum = {1}, " + "    U_OrderDate = '{2}', U_OrderUser = '{3}' WHERE Code = '{4}' ";
                            msg = string.Format(msg, docNum, idx, docDate, _currentUserID, Codes[idx].ToString().Replace("'", "''"));
                            rs.DoQuery(msg);
                        }
                        retVal = 1;
                    }
                    else
                    {
                        retVal = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                retVal = 0;
            }
            finally
            {
                comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }

            return retVal;
        }

        /// <summary>
        /// Checks the result of adding a purchase quotation and stamps the planning records from
        /// the OPQT header. Unlike the two methods above, a failed Add leaves docEntry as the
        /// caller passed it.
        /// </summary>
        private int CheckPurchQuoteAdd(int RetVal, ArrayList Codes, ref int docEntry)
        {
            int retVal;
            int errCode;
            string msg;
            SAPbobsCOM.Recordset rs = null;
            object comObj;
            msg = "";

            try
            {
                if (RetVal != 0)
                {
                    _sboCompany.GetLastError(out errCode, out msg);
                    _calsaZo.UpdateStatus("Error Creating Purchase Quotation... '" + msg + "'", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    retVal = 0;
                }
                else
                {
                    string newKey, docDate, docNum;
                    newKey = _sboCompany.GetNewObjectKey();
                    // An unparsable key throws here. The catch then returns 0 and nothing is
                    // stamped.
                    docEntry = int.Parse(newKey);
                    rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                    msg = "SELECT DocNum, DocDate from dbo.OPQT WITH (Nolock) where DocEntry = '" + newKey + "'";
                    rs.DoQuery(msg);
                    if (!rs.EoF)
                    {
                        docNum = rs.Fields.Item("DocNum").Value.ToString();
                        docDate = rs.Fields.Item("DocDate").Value.ToString();
                        // Runs once per code, so an empty Codes list stamps nothing but still
                        // returns 1.
                        for (int idx = 0, loopTo = Codes.Count - 1; idx <= loopTo; idx++)
                        {
                            msg = "UPDATE [@LBSIPEGO] with (ROWLOCK) SET U_DocNum = {0}, U_LineNum = {1}, " + "    U_OrderDate = '{2}', U_OrderUser = '{3}' WHERE Code = '{4}' ";
                            msg = string.Format(msg, docNum, idx, docDate, _currentUserID, Codes[idx].ToString().Replace("'", "''"));
                            rs.DoQuery(msg);
                        }
                        retVal = 1;
                    }
                    else
                    {
                        retVal = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                retVal = 0;
            }
            finally
            {
                comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }

            return retVal;
        }

        /// <summary>
        /// Called by CreateTransferOrdRequest once per added document, and its 1 or 0 is summed
        /// into that method's count. It reads DocNum and DocDate from OWTQ. A failed Add leaves
        /// docEntry unchanged.
        /// </summary>
        private int CheckTransferOrderRequestAdd(int RetVal, ArrayList Codes, ref int docEntry)
        {
            int retVal;
            int errCode;
            string msg;
            SAPbobsCOM.Recordset rs = null;
            object comObj;
            msg = "";

            try
            {
                if (RetVal != 0)
                {
                    _sboCompany.GetLastError(out errCode, out msg);
                    _calsaZo.UpdateStatus("Error Creating Transfer Order Request... '" + msg + "'", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    retVal = 0;
                }
                else
                {
                    string newKey, docDate, docNum;
                    newKey = _sboCompany.GetNewObjectKey();
                    // docEntry is written through ref, but CreateTransferOrdRequest reuses the
                    // same variable for every document, so only the last key remains there.
                    docEntry = int.Parse(newKey);
                    rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                    msg = "SELECT DocNum, DocDate from dbo.OWTQ WITH (Nolock) where DocEntry = '" + newKey + "'";
                    rs.DoQuery(msg);
                    if (!rs.EoF)
                    {
                        docNum = rs.Fields.Item("DocNum").Value.ToString();
                        docDate = rs.Fields.Item("DocDate").Value.ToString();
                        // Codes follows the order in which lines were added to the request, so idx
                        // matches each record's line position in the new document.
                        for (int idx = 0, loopTo = Codes.Count - 1; idx <= loopTo; idx++)
                        {
                            msg = "UPDATE dbo.[@LBSIPEGO] with (ROWLOCK) SET U_DocNum = {0}, U_LineNum = {1}, " + "    U_OrderDate = '{2}', U_OrderUser = '{3}' WHERE Code = '{4}' ";
                            msg = string.Format(msg, docNum, idx, docDate, _currentUserID, Codes[idx].ToString().Replace("'", "''"));
                            rs.DoQuery(msg);
                        }
                        retVal = 1;
                    }
                    else
                    {
                        retVal = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                retVal = 0;
            }
            finally
            {
                comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }

            return retVal;
        }

        /// <summary>
        /// Reloads purchase order docEntry and walks its lines in visual order. When a line's item
        /// has a first BOM row with TreeType "T", the following PO lines are paired one-to-one with
        /// the BOM rows after that first row. Paired lines above level 1 are deleted; level 1 lines
        /// get parent quantity × per-unit quantity × factor, so parent 4 with 2.5 per unit and
        /// factor 1 gives 10. Returns true only when Update returns 0.
        /// </summary>
        private bool UpdatePoTempCompItems(int docEntry)
        {
            bool retVal;
            double docQty, lineQty, qtyPer, poFactor;
            int idx;
            int retCode = 0;
            SAPbobsCOM.Documents po = null;
            SAPbobsCOM.Recordset rs = null;
            SAPbobsCOM.Recordset docRec = null;
            object comObj;
            int LoopTo;
            string sqlStr;

            idx = 0;
            string level;
            level = "";
            docQty = 0;
            lineQty = 0;
            qtyPer = 0;
            poFactor = 0;
            try
            {
                po = (SAPbobsCOM.Documents)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseOrders);
                rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                docRec = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // An unknown key returns false before any query is run. The finally block still
                // releases all three objects, because a return inside try runs finally first.
                if (!po.GetByKey(docEntry))
                {
                    retVal = false;
                    return retVal;
                }

                // Rows are read by VisOrder because the pairing below relies on components
                // directly following their parent line.
                sqlStr = "SELECT POR1.LineNum, POR1.VisOrder, POR1.ItemCode, POR1.Quantity FROM dbo.POR1 with (nolock) " + "WHERE POR1.DocEntry = " + docEntry.ToString() + " ORDER BY POR1.VisOrder ";
                rs.DoQuery(sqlStr);
                while (!rs.EoF)
                {
                    // Only the item's first procedure row decides whether it is a parent. A line
                    // with no rows, or whose first row is not "T", is skipped unchanged.
                    sqlStr = "EXEC LBSIQ_BomPoDetails '" + rs.Fields.Item("ItemCode").Value.ToString().Replace("'", "''") + "'";
                    docRec.DoQuery(sqlStr);
                    if (docRec.EoF)
                    {
                        rs.MoveNext();
                    }
                    else if (docRec.Fields.Item("TreeType").Value.ToString() != "T")
                    {
                        rs.MoveNext();
                    }
                    else
                    {
                        // The parent's quantity is captured before moving on, so every component's
                        // quantity scales from it.
                        docQty = double.Parse(rs.Fields.Item("Quantity").Value.ToString());
                        rs.MoveNext();
                        docRec.MoveNext();
                        // Pairing stops when either the BOM rows or the PO lines run out. The
                        // outer loop then resumes at the first unpaired PO line and tests it as a
                        // possible parent.
                        while (!docRec.EoF && !rs.EoF)
                        {
                            // LoopTo is recomputed for every pair because Delete shrinks Lines.
                            // The line is matched by LineNum and then confirmed by item code; if
                            // nothing matches, that pair changes nothing.
                            LoopTo = po.Lines.Count - 1;
                            for (idx = 0; idx <= LoopTo; idx++)
                            {
                                po.Lines.SetCurrentLine(idx);
                                if (po.Lines.LineNum == int.Parse(rs.Fields.Item("LineNum").Value.ToString()))
                                {
                                    if (po.Lines.ItemCode == rs.Fields.Item("ItemCode").Value.ToString())
                                    {
                                        // Deleting or rescaling happens at most once per pair,
                                        // because break ends the search as soon as the matching
                                        // line is handled.
                                        if (int.Parse(docRec.Fields.Item("Level").Value.ToString()) > 1)
                                            po.Lines.Delete();
                                        else
                                        {
                                            qtyPer = double.Parse(docRec.Fields.Item("Quantity").Value.ToString());
                                            poFactor = double.Parse(docRec.Fields.Item("OSPoFactor").Value.ToString());
                                            lineQty = docQty * qtyPer * poFactor;
                                            po.Lines.Quantity = lineQty;
                                        }
                                        break;
                                    }
                                }
                            }

                            docRec.MoveNext();
                            rs.MoveNext();
                        }
                    }
                }
                // True is returned only when Update succeeds and no exception occurred.
                retCode = po.Update();
                // Any nonzero code from Update, such as a rejected quantity, makes the result
                // false without raising an exception.
                retVal = (retCode == 0);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                retVal = false;
            }
            finally
            {
                // The order and the BOM recordset are released with false and the line recordset
                // with true, the same split the other methods use for document objects and their
                // last recordset.
                comObj = po;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = docRec;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }

            return retVal;
        }
    }
}
