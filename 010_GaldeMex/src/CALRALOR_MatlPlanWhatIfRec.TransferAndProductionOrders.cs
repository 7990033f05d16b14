/*
 * Turns planned what-if rows into SAP Business One documents through the DI API. It creates
 * inventory transfer requests grouped by source warehouse and one production order per row, and
 * writes each new document's DocEntry and DocNum back onto the rows that produced it. Both
 * creation methods load the rows into a SQL temporary table in a single batch and read them back
 * sorted, so the database does the filtering and ordering. A third method rewrites component lines
 * of an existing purchase order from bill-of-materials data. All three share the company
 * connection and the _calsaZo helper for status messages, exception logging, document-number
 * lookup and COM release.
 */
using System;
using System.Collections.Generic;
using SAPbouiCOM;
using SAPbobsCOM;
using System.Reflection;
using CalsaZo;
using Microsoft.VisualBasic;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanWhatIfRec
    {
        /// <summary>
        /// Create Inventory Transfer Requests, one per source warehouse, from the planned rows
        /// </summary>
        /// <param name="rows">Planned rows; DocEntry and DocNum are set on the rows that got a document</param>
        /// <returns>Number of documents created</returns>
        private int CreateTransferOrdRequest(ref List<ProcessRows> rows)
        {
            int iReturnValue = 0;
            int rtnVal = 0;
            int newDocKey = 0;
            int newDocNo = 0;

            int errCode = 0;

            Recordset oRecordSet = null;
            StockTransfer oDocument = null;
            object comObject = null;

            string errMsg = "";
            string strSql = "";
            string strFromWhsCd = "";

            try
            {
                oRecordSet = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // The SELECT ... INTO creates #Tmp with column types taken from the cast literals
                // (nvarchar(20) codes, numeric(19,6) quantities), and the DELETE removes the
                // single dummy row that statement inserted, so the table starts empty.
                strSql = "SELECT cast('' as nvarchar(20)) SourceWhs, cast('' as nvarchar(20)) SupWhs, " +
                            "cast('' as nvarchar(20)) ItemCode, GETDATE() DueDate, cast(0.0 as numeric(19,6)) QtyReq, " +
                            "cast(0 as int) RowNum, cast('' as nvarchar(1)) U_UseMin, " +
                            "cast(0.00 as numeric(19,6)) MinOrdrQty INTO #Tmp DELETE FROM #Tmp ";
                // Each row becomes an INSERT in the same batch. Single quotes in text are doubled,
                // dates use yyyyMMdd and numbers use the invariant culture, so SQL Server parses
                // them the same under any client locale (12.5 is written as 12.5, never 12,5). A
                // null UseMin is sent as an empty string.
                for (int i = 0; i <= (rows.Count - 1); i++)
                {
                    ProcessRows row = (ProcessRows)rows[i];
                    strSql += "INSERT INTO #Tmp VALUES ('" +
                              row.SourceWhs.Replace("'", "''") + "','" +
                              row.SupWhs.Replace("'", "''") + "','" +
                              row.ItemCode.Replace("'", "''") + "','" +
                              row.DueDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) + "'," +
                              row.OrdQty.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," +
                              row.RowNum.ToString() + ",'" +
                              (row.UseMin ?? "").Replace("'", "''") + "'," +
                              row.MinOrdrQty.ToString(System.Globalization.CultureInfo.InvariantCulture) + ") ";
                }

                // Rows with a blank supply or source warehouse are dropped. Sorting by SourceWhs
                // first keeps all lines of one source warehouse contiguous, which the loop below
                // relies on to build one document per warehouse.
                strSql += "SELECT SupWhs, SourceWhs, ItemCode, DueDate, QtyReq, RowNum, U_UseMin, MinOrdrQty FROM #Tmp WHERE SupWhs <> '' AND SourceWhs <> '' ORDER BY SourceWhs, SupWhs, ItemCode, DueDate DROP TABLE #Tmp ";

                oRecordSet.DoQuery(strSql);
                // Control-break loop: strFromWhsCd holds the source warehouse of the document
                // being built, and an empty value means no document has been started yet.
                while (!oRecordSet.EoF)
                {
                    if (strFromWhsCd != oRecordSet.Fields.Item("SourceWhs").Value.ToString())
                    {
                        // A change of source warehouse means the previous group is complete, so
                        // its document is added before a new one is started.
                        if (strFromWhsCd != "")
                        {
                            rtnVal = oDocument.Add();
                            if (rtnVal != 0)
                            {
                                _sboCompany.GetLastError(out errCode, out errMsg);
                                // A failed Add is only reported on the status bar and the loop
                                // goes on; the rows of that warehouse keep their old DocEntry and
                                // DocNum, and the count does not grow.
                                _calsaZo.UpdateStatus("Error Transfer Order Request... '" + errMsg + "'", BoStatusBarMessageType.smt_Error);
                            }
                            else
                            {
                                iReturnValue = iReturnValue + 1;

                                // GetNewObjectKey gives the DocEntry of the document just added,
                                // and the helper maps it to the document number. If either parse
                                // fails the value becomes 0, and no rows are stamped.
                                int.TryParse(_sboCompany.GetNewObjectKey(), out newDocKey);
                                int.TryParse(_calsaZo.GetDocNumber(newDocKey.ToString(), CalsaZo.CalsaZo.DocumentTypes.StockTransferRequest), out newDocNo);
                                if (newDocNo > 0)
                                {
                                    for (int J = 0; J <= (rows.Count - 1); J++)
                                    {
                                        ProcessRows row = (ProcessRows)rows[J];
                                        // Rows are matched by source warehouse alone, so every row
                                        // with that source and a non-blank supply warehouse gets
                                        // this document. TrimEnd matches the SQL filter, where a
                                        // value of trailing spaces compares equal to ''.
                                        if (row.SourceWhs == strFromWhsCd && row.SupWhs.TrimEnd(' ') != "")
                                        {
                                            row.DocEntry = newDocKey;
                                            row.DocNum = newDocNo;
                                        }
                                    }
                                }
                            }
                        }

                        // The header due date comes from the first record of the group, which has
                        // the lowest SupWhs and ItemCode, so it is not necessarily the earliest
                        // date in the group.
                        oDocument = (StockTransfer)_sboCompany.GetBusinessObject(BoObjectTypes.oInventoryTransferRequest);
                        oDocument.DocObjectCode = BoObjectTypes.oInventoryTransferRequest;
                        strFromWhsCd = oRecordSet.Fields.Item("SourceWhs").Value.ToString();
                        oDocument.FromWarehouse = strFromWhsCd;
                        oDocument.DueDate = DateTime.Parse(oRecordSet.Fields.Item("DueDate").Value.ToString());
                    }

                    // Each record fills the current line, and Lines.Add then appends a blank line
                    // for the next record.
                    oDocument.Lines.ItemCode = oRecordSet.Fields.Item("ItemCode").Value.ToString();
                    // Minimum-order rule: with U_UseMin = Y and MinOrdrQty above the requirement,
                    // the minimum is ordered. For example, QtyReq 3 and MinOrdrQty 10 give 10,
                    // while QtyReq 15 gives 15.
                    if (oRecordSet.Fields.Item("U_UseMin").Value.ToString() == "Y" && double.Parse(oRecordSet.Fields.Item("MinOrdrQty").Value.ToString()) > double.Parse(oRecordSet.Fields.Item("QtyReq").Value.ToString()))
                        oDocument.Lines.Quantity = double.Parse(oRecordSet.Fields.Item("MinOrdrQty").Value.ToString());
                    else
                    {
                        oDocument.Lines.Quantity = double.Parse(oRecordSet.Fields.Item("QtyReq").Value.ToString());
                    }
                    // The line warehouse is the supply (destination) warehouse; the header
                    // FromWarehouse is the source.
                    oDocument.Lines.WarehouseCode = oRecordSet.Fields.Item("SupWhs").Value.ToString();
                    oDocument.Lines.Add();
                    oRecordSet.MoveNext();
                }
                // The last group is still pending when the loop ends. A non-empty strFromWhsCd
                // means at least one record was read, so there is a document to add.
                if (strFromWhsCd != "")
                {
                    rtnVal = oDocument.Add();
                    comObject = oDocument;
                    _calsaZo.ReleaseComObject(ref comObject, false);
                    if (rtnVal != 0)
                    {
                        _sboCompany.GetLastError(out errCode, out errMsg);
                        _calsaZo.UpdateStatus("Error Creating Transfer Order Request... '" + errMsg + "'", BoStatusBarMessageType.smt_Error);
                    }
                    else
                    {
                        iReturnValue = iReturnValue + 1;

                        int.TryParse(_sboCompany.GetNewObjectKey(), out newDocKey);
                        int.TryParse(_calsaZo.GetDocNumber(newDocKey.ToString(), CalsaZo.CalsaZo.DocumentTypes.StockTransferRequest), out newDocNo);
                        if (newDocNo > 0)
                        {
                            for (int J = 0; J <= (rows.Count - 1); J++)
                            {
                                ProcessRows row = (ProcessRows)rows[J];
                                if (row.SourceWhs == strFromWhsCd && row.SupWhs.TrimEnd(' ') != "")
                                {
                                    row.DocEntry = newDocKey;
                                    row.DocNum = newDocNo;
                                }
                            }
                        }
                    }
                    comObject = oDocument;
                    _calsaZo.ReleaseComObject(ref comObject, false);
                }

                // The count is the number of documents added successfully, not the number of
                // groups.
                return iReturnValue;
            }
            catch (Exception ex)
            {
                // The partial count is returned after logging, and documents added before the
                // exception remain in the database.
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return iReturnValue;
            }
            finally
            {
                // The document and recordset are released here on every exit path, including the
                // return from catch.
                comObject = oDocument;
                _calsaZo.ReleaseComObject(ref comObject, false);
                comObject = oRecordSet;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Update the Purchase Order component item lines from the bill of materials of their parent items
        /// </summary>
        /// <param name="docEntry">OPOR DocEntry</param>
        private Boolean UpdatePoTempCompItems(int docEntry)
        {
            int errCode = 0;

            double poQty = 0F;
            double parentQty = 0F;
            double poConvFactor = 0F;

            Boolean returnValue = false;

            Documents oDocument = null;
            Recordset oPoRS = null;
            Recordset oBomRS = null;
            object comObject = null;

            string strSql = "";

            try
            {
                oDocument = (Documents)_sboCompany.GetBusinessObject(BoObjectTypes.oPurchaseOrders);
                oPoRS = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                oBomRS = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // If the purchase order does not exist, the method returns false without querying
                // anything.
                if (!oDocument.GetByKey(docEntry))
                    return false;

                // Lines are read in VisOrder, the displayed order; the pairing below assumes a
                // parent's component lines directly follow the parent line in this order.
                strSql = "SELECT POR1.LineNum, POR1.VisOrder, POR1.ItemCode, POR1.Quantity " +
                         "FROM dbo.POR1 with (nolock) " +
                         "WHERE POR1.DocEntry = " + docEntry.ToString() +
                         " ORDER BY POR1.VisOrder ";
                oPoRS.DoQuery(strSql);

                while (!oPoRS.EoF)
                {
                    // The code treats the procedure's first record as describing the item itself
                    // (TreeType) and each later record as one component, paired in turn with the
                    // next PO lines.
                    strSql = "EXEC LBSIQ_BomPoDetails '" + oPoRS.Fields.Item("ItemCode").Value.ToString().Replace("'", "''") + "'";
                    oBomRS.DoQuery(strSql);
                    // Lines whose item has no BOM data, or whose TreeType is not T, are skipped by
                    // advancing only the PO cursor.
                    if (oBomRS.EoF)
                    {
                        oPoRS.MoveNext();
                    }
                    else
                    {
                        if (oBomRS.Fields.Item("TreeType").Value.ToString() != "T")
                        {
                            oPoRS.MoveNext();
                        }
                        else
                        {
                            // The parent's PO quantity is kept before both cursors move past the
                            // parent, leaving them on the first component line and the first
                            // component record.
                            poQty = Double.Parse(oPoRS.Fields.Item("Quantity").Value.ToString());

                            oPoRS.MoveNext();
                            oBomRS.MoveNext();

                            // Lock-step pairing: the n-th BOM record after the parent goes with
                            // the n-th PO line after it, until either cursor ends. The outer loop
                            // then resumes at the first PO line past the consumed components.
                            while (!oBomRS.EoF && !oPoRS.EoF)
                            {
                                // The DI line is found by its LineNum and item code rather than by
                                // position, because VisOrder and earlier deletions can make
                                // positions differ from the recordset order.
                                for (int j = 0; j <= oDocument.Lines.Count - 1; j++)
                                {
                                    oDocument.Lines.SetCurrentLine(j);
                                    if (oDocument.Lines.LineNum == Int32.Parse(oPoRS.Fields.Item("LineNum").Value.ToString()))
                                    {
                                        if (oDocument.Lines.ItemCode == oPoRS.Fields.Item("ItemCode").Value.ToString())
                                        {
                                            // Components above level 1 are removed from the order.
                                            // Level-1 quantities are recomputed; for example,
                                            // parent qty 4 × BOM qty 2.5 × factor 1 gives 10.
                                            if (Int32.Parse(oBomRS.Fields.Item("Level").Value.ToString()) > 1)
                                            {
                                                oDocument.Lines.Delete();
                                            }
                                            else
                                            {
                                                parentQty = Double.Parse(oBomRS.Fields.Item("Quantity").Value.ToString());
                                                poConvFactor = Double.Parse(oBomRS.Fields.Item("OSPoFactor").Value.ToString());
                                                oDocument.Lines.Quantity = poQty * parentQty * poConvFactor;
                                            }
                                            // Only the first matching DI line is changed for each
                                            // recordset line.
                                            break;
                                        }
                                    }
                                }
                                oBomRS.MoveNext();
                                oPoRS.MoveNext();
                            }
                        }
                    }
                }

                // The result of Update is stored in errCode, and the method returns true only when
                // the update succeeded.
                errCode = oDocument.Update();
                returnValue = (errCode == 0);
                return returnValue;
            }
            catch (Exception ex)
            {
                // Any parse or DI error is logged and false is returned. Update runs only at the
                // end, so nothing is saved in that case.
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                returnValue = false;
                return returnValue;
            }
            finally
            {
                // All three DI objects are released on every exit path.
                comObject = oDocument;
                _calsaZo.ReleaseComObject(ref comObject, false);
                comObject = oBomRS;
                _calsaZo.ReleaseComObject(ref comObject, false);
                comObject = oPoRS;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Creates a production order for each planned row and stamps the new DocEntry and DocNum
        /// on the originating row; returns how many orders were added.
        /// </summary>
        private int CreateProductionOrders(ref List<ProcessRows> rows)
        {
            int iReturnValue = 0;
            int rtnVal = 0;
            int newDocKey = 0;
            int newDocNo = 0;

            int errCode = 0;

            Recordset oRecordSet = null;
            ProductionOrders oDocument = null;
            object comObject = null;

            string errMsg = "";
            string strSql = "";

            try
            {
                oRecordSet = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // #Tmp is built with the same empty-table technique as for transfer requests, but
                // without a source warehouse column.
                strSql = "SELECT cast('' as nvarchar(20)) SupWhs, cast('' as nvarchar(20)) ItemCode, " +
                            "GETDATE() DueDate, cast(0.0 as numeric(19,6)) QtyReq, " +
                            "cast(0 as int) RowNum, cast('' as nvarchar(1)) U_UseMin, " +
                            "cast(0.00 as numeric(19,6)) MinOrdrQty INTO #Tmp DELETE FROM #Tmp ";
                for (int i = 0; i <= (rows.Count - 1); i++)
                {
                    ProcessRows row = (ProcessRows)rows[i];
                    strSql += "INSERT INTO #Tmp VALUES ('" +
                              row.SupWhs.Replace("'", "''") + "','" +
                              row.ItemCode.Replace("'", "''") + "','" +
                              row.DueDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) + "'," +
                              row.OrdQty.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," +
                              row.RowNum.ToString() + ",'" +
                              (row.UseMin ?? "").Replace("'", "''") + "'," +
                              row.MinOrdrQty.ToString(System.Globalization.CultureInfo.InvariantCulture) + ") ";
                }

                // Unlike transfer requests there is no warehouse filter, so every row leads to an
                // Add attempt; sorting by item and date only sets the creation order.
                strSql += "SELECT SupWhs, ItemCode, DueDate, QtyReq, RowNum, U_UseMin, MinOrdrQty FROM #Tmp ORDER BY ItemCode, DueDate DROP TABLE #Tmp ";

                oRecordSet.DoQuery(strSql);
                while (!oRecordSet.EoF)
                {
                    // A fresh DI object is taken for each record, so each Add creates a separate
                    // order.
                    oDocument = (ProductionOrders)_sboCompany.GetBusinessObject(BoObjectTypes.oProductionOrders);
                    oDocument.ItemNo = oRecordSet.Fields.Item("ItemCode").Value.ToString();
                    oDocument.Warehouse = oRecordSet.Fields.Item("SupWhs").Value.ToString();
                    // Past due dates are moved to today: a row due yesterday gets today, while a
                    // row due tomorrow keeps its date.
                    if (DateTime.Compare(DateTime.Parse(oRecordSet.Fields.Item("DueDate").Value.ToString()), DateAndTime.Today) < 0)
                        oDocument.DueDate = DateAndTime.Today;
                    else
                    {
                        oDocument.DueDate = DateTime.Parse(oRecordSet.Fields.Item("DueDate").Value.ToString());
                    }

                    // The same minimum-order rule as for transfer lines sets the planned quantity.
                    if (oRecordSet.Fields.Item("U_UseMin").Value.ToString() == "Y" && double.Parse(oRecordSet.Fields.Item("MinOrdrQty").Value.ToString()) > double.Parse(oRecordSet.Fields.Item("QtyReq").Value.ToString()))
                        oDocument.PlannedQuantity = double.Parse(oRecordSet.Fields.Item("MinOrdrQty").Value.ToString());
                    else
                    {
                        oDocument.PlannedQuantity = double.Parse(oRecordSet.Fields.Item("QtyReq").Value.ToString());
                    }

                    rtnVal = oDocument.Add();
                    if (rtnVal != 0)
                    {
                        _sboCompany.GetLastError(out errCode, out errMsg);
                        // The failure is reported and the loop continues with the next record,
                        // leaving that row unstamped.
                        _calsaZo.UpdateStatus("Error Creating Production Order... '" + errMsg + "'", BoStatusBarMessageType.smt_Error);
                    }
                    else
                    {
                        iReturnValue = iReturnValue + 1;

                        int.TryParse(_sboCompany.GetNewObjectKey(), out newDocKey);
                        int.TryParse(_calsaZo.GetDocNumber(newDocKey.ToString(), CalsaZo.CalsaZo.DocumentTypes.ProductionOrder), out newDocNo);
                        if (newDocNo > 0)
                        {
                            for (int J = 0; J <= (rows.Count - 1); J++)
                            {
                                ProcessRows row = (ProcessRows)rows[J];
                                // Rows are matched by RowNum, so only the originating row is
                                // stamped. The break stops at the first match, so if RowNum
                                // repeats, only the first such row gets the order.
                                if (row.RowNum == Int32.Parse(oRecordSet.Fields.Item("RowNum").Value.ToString()))
                                {
                                    row.DocEntry = newDocKey;
                                    row.DocNum = newDocNo;
                                    break;
                                }
                                row = null;
                            }
                        }
                    }

                    oRecordSet.MoveNext();
                }

                // The count is the number of orders added, which can be smaller than the number of
                // rows.
                return iReturnValue;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return iReturnValue;
            }
            finally
            {
                // The last production order object and the recordset are released on every exit
                // path.
                comObject = oDocument;
                _calsaZo.ReleaseComObject(ref comObject, false);
                comObject = oRecordSet;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
        }
    }
}
