/*
 * Turns a list of selected planning rows into purchase orders or purchase quotations, one document
 * per vendor. Each method builds a quoted list of the rows' Codes and queries the planning table
 * joined to item and item-warehouse data. It walks the result sorted by vendor: when the vendor
 * changes, it adds the pending document, passes the result to a check helper and starts a new
 * document. Each row becomes one line whose quantity goes through the minimum order quantity, then
 * the purchasing-unit conversion, then the order multiple, in that order. Both methods return the
 * sum of the check helpers' results, also after an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SAPbouiCOM;
using CalsaZo;

namespace GaldeMex {
    public partial class CALRALOR_MatlPlanOrderRec {

        private int CreatePurchaseOrders(ref List<ProcessRows> rows) {

            int iRoundQty, docEntry = default(int);
            int retCode;
            ArrayList codes;
            string strPoCardCode;
            string strCode;
            SAPbobsCOM.Documents oDoc;
            SAPbobsCOM.Recordset tRs;
            string strSQL;
            double dOrderQty;
            double dOrdrMulti;
            double dNumInBuy;
            int tPoCnt;
            int y;
            int z;
            object tComObj;

            tPoCnt = 0;
            strPoCardCode = "";
            strCode = "";
            codes = new ArrayList();
            oDoc = null;
            tRs = null;

            try {                
                // Builds the IN list for the query, e.g. codes A and O'B give 'A','O''B'. Doubling
                // single quotes keeps a code that contains one inside its literal.
                for (z = 0; z <= rows.Count - 1; z++) {
                    if (strCode != "") strCode += ",";
                    strCode += "'" + (rows[z].Code ?? "").Replace("'", "''") + "'";
                }

                tRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                // Only rows with a vendor and an OITW record for the item in the supply warehouse
                // come back. Warehouse-level minimum and multiple win over the item or planning
                // values when above zero. Sorting by vendor first keeps each vendor's lines
                // together, which the loop relies on to make one document per vendor.
                strSQL = "SELECT PEGO.U_SupWhs, PEGO.U_ItemCode, PEGO.U_DueDate, PEGO.U_QtyReq, PEGO.U_CardCode, PEGO.Code, isnull(PEGO.U_Project,'') Project, " +
                         "       isnull((SELECT TOP 1 OSCN.Substitute " +
                         "        FROM OSCN (nolock) " +
                         "        WHERE OSCN.ItemCode = PEGO.U_ItemCode " +
                         "        AND OSCN.CardCode = PEGO.U_CardCode " +
                         "        ORDER BY OSCN.Substitute), '') 'Substitute', " +
                         "       isnull(PEGO.U_UseMinOrdQty,'N') U_UseMinOrdQty, " +
                         "       (case when isnull(OITW.U_CALRALORMinOrdrQty,0) > 0 then OITW.U_CALRALORMinOrdrQty else isnull(OITM.MinOrdrQty,0) end) MinOrdrQty, " +
                         "       isnull(PEGO.U_UseOrdrMulti,'N') U_UseOrdrMulti, " +
                         "       (case when isnull(OITW.U_CALRALOROrdrMulti,0) > 0 then OITW.U_CALRALOROrdrMulti else isnull(PEGO.U_OrdrMulti,0) end) OrdrMulti, " +
                         "       isnull(OITM.NumInBuy,0) NumInBuy" +
                         " FROM dbo.[@LBSIPEGO] PEGO with (nolock)" +
                         " INNER JOIN dbo.OITM with (nolock) ON OITM.ItemCode = PEGO.U_ItemCode " +
                         " INNER JOIN dbo.OITW with (nolock) ON OITW.ItemCode = PEGO.U_ItemCode AND OITW.WhsCode = PEGO.U_SupWhs" +
                         " WHERE Code IN(" + strCode + ")" +
                         " AND isnull(PEGO.U_CardCode,'') <> ''" +
                         " ORDER BY PEGO.U_CardCode, PEGO.U_ItemCode, PEGO.U_DueDate ";

                tRs.DoQuery(strSQL);

                while (!tRs.EoF) {
                    // strPoCardCode starts empty and the query excludes empty vendors, so the
                    // first row always opens a document without adding anything.
                    if (strPoCardCode != tRs.Fields.Item("U_CardCode").Value.ToString()) {
                        if (strPoCardCode != "") {
                            // Adds the previous vendor's document before oDoc is replaced with the
                            // next vendor's.
                            retCode = oDoc.Add();
                            // CheckPOAdd receives the Codes of every line on this document and
                            // sets docEntry (0 when Add failed), which the temp-component update uses next.
                            tPoCnt += CheckPOAdd(retCode, codes, ref docEntry);
                            // The added document is released here because oDoc is reassigned a few
                            // lines below.
                            tComObj = oDoc;
                            _calsaZo.ReleaseComObject(ref tComObj, false);

                            // Runs once per added document, with the docEntry that CheckPOAdd just
                            // set.
                            UpdatePoTempCompItems(docEntry);

                            // Cleared so the next document's check receives only its own Codes.
                            codes.Clear();
                        }

                        // Opens a new purchase order for the vendor of the current row. Every row
                        // of that vendor is added to it until the vendor changes.
                        oDoc = (SAPbobsCOM.Documents)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseOrders);
                        oDoc.DocObjectCode = SAPbobsCOM.BoObjectTypes.oPurchaseOrders;

                        strPoCardCode = tRs.Fields.Item("U_CardCode").Value.ToString();

                        oDoc.CardCode = strPoCardCode;
                    }

                    var dFields = tRs.Fields;

                    oDoc.Lines.ItemCode = dFields.Item("U_ItemCode").Value.ToString();
                    // Each line carries its own ship date from the due date. A value
                    // DateTime.Parse cannot read throws and ends in the catch.
                    oDoc.Lines.ShipDate = DateTime.Parse(dFields.Item("U_DueDate").Value.ToString());

                    // Example: QtyReq 3, MinOrdrQty 10 and flag Y give 10. With flag N, or with
                    // QtyReq 12, the requested quantity is used.
                    if (dFields.Item("U_UseMinOrdQty").Value.ToString() == "Y" && double.Parse(dFields.Item("MinOrdrQty").Value.ToString()) > double.Parse(dFields.Item("U_QtyReq").Value.ToString())) {
                        oDoc.Lines.Quantity = double.Parse(dFields.Item("MinOrdrQty").Value.ToString());
                    } else {
                        oDoc.Lines.Quantity = double.Parse(dFields.Item("U_QtyReq").Value.ToString());
                    }

                    // Seeds dOrderQty with the current quantity before any conversion.
                    dOrderQty = oDoc.Lines.Quantity;

                    // A value that fails to parse leaves 0, which skips the conversion below.
                    double.TryParse(dFields.Item("NumInBuy").Value.ToString(), out dNumInBuy);

                    // Converts to purchasing units. 24 with NumInBuy 12 gives 2. 25 gives 25/12 =
                    // 2.083, plus 0.5 = 2.583, rounded to 3. The order multiple below then applies
                    // to this converted quantity.
                    if (dNumInBuy > 1) {
                        if (oDoc.Lines.Quantity % dNumInBuy == 0) {
                            dOrderQty = oDoc.Lines.Quantity / dNumInBuy;
                        } else {
                            iRoundQty = (int)Math.Round(oDoc.Lines.Quantity / dNumInBuy + 0.5);
                            dOrderQty = iRoundQty;
                        }

                        oDoc.Lines.Quantity = dOrderQty;
                    }

                    // A value that fails to parse leaves 0, so the multiple is not applied.
                    double.TryParse(dFields.Item("OrdrMulti").Value.ToString(), out dOrdrMulti);

                    if (dFields.Item("U_UseOrdrMulti").Value.ToString() == "Y" && dOrdrMulti > 0) {
                        //if the requested qty doesn't fit the ordrmulti, round it up and set the qty
                        if (!(oDoc.Lines.Quantity % dOrdrMulti == 0)) {
                            // Rounds up to the next multiple of the order multiple: 7 / 5 = 1.4, +
                            // 0.5 = 1.9, rounded to 2, times 5 gives 10. A fractional multiple
                            // such as 2.5 is applied as is, matching the remainder check above.
                            iRoundQty = (int)Math.Round(oDoc.Lines.Quantity / dOrdrMulti + 0.5);
                            dOrderQty = iRoundQty * dOrdrMulti;
                            oDoc.Lines.Quantity = dOrderQty;
                        }
                    }

                    oDoc.Lines.WarehouseCode = dFields.Item("U_SupWhs").Value.ToString();

                    // Finds the first passed-in row with the same Code. A discount of zero or less
                    // leaves the line's discount as it was.
                    if (_poCalcDiscounts) {
                        for (y = 0; y <= rows.Count - 1; y++) {
                            if (rows[y].Code == tRs.Fields.Item("Code").Value.ToString()) {
                                if (rows[y].Discount > 0) {
                                    oDoc.Lines.DiscountPercent = rows[y].Discount;
                                }
                                break;
                            }
                        }
                    }

                    // The project is assigned only when it is not blank after trimming.
                    if (dFields.Item("Project").Value.ToString().Trim() != "") oDoc.Lines.ProjectCode = dFields.Item("Project").Value.ToString();

                    dFields = null;
                    
                    // Moves to a new line so the next row's values do not overwrite this one.
                    oDoc.Lines.Add();

                    // Recorded after the line is complete, so codes holds exactly the rows on the
                    // current document.
                    codes.Add(tRs.Fields.Item("Code").Value);
                    tRs.MoveNext();
                }

                //add the last one
                if (strPoCardCode != "") {
                    // The loop never adds the last vendor's document, so it is added here. If the
                    // query returned no rows, strPoCardCode is still empty and nothing is added.
                    retCode = oDoc.Add();
                    tPoCnt += CheckPOAdd(retCode, codes, ref docEntry);
                    tComObj = oDoc;
                    _calsaZo.ReleaseComObject(ref tComObj, false);

                    UpdatePoTempCompItems(docEntry);
                }

                return tPoCnt;
            } catch (Exception ex) {
                // After the exception is reported and the finally block runs, execution falls
                // through to the final return with the count reached so far.
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);

            } finally {
                // Releases the current document again along with the recordset, whether the method
                // returned normally or failed.
                tComObj = oDoc;
                _calsaZo.ReleaseComObject(ref tComObj, false);
                tComObj = tRs;
                _calsaZo.ReleaseComObject(ref tComObj, true);
                codes = null;
            }

            return tPoCnt;
        }

        /// <summary>
        /// Follows the same flow as CreatePurchaseOrders but creates purchase quotations. It
        /// applies no discounts, sets no per-line ship date and makes no temp-component update.
        /// </summary>
        private int CreatePurchaseQuotations(ref List<ProcessRows> rows) {
            int z, docEntry = default(int);
            int iRoundQty;
            int retCode;
            ArrayList codes;
            string strPoCardCode;
            string strCode;
            SAPbobsCOM.Documents oDoc;
            SAPbobsCOM.Recordset tRs;
            string strSQL;
            double dOrderQty;
            double dOrdrMulti;
            double dNumInBuy;
            int tPoCnt;
            object tComObj;

            tPoCnt = 0;
            strPoCardCode = "";
            strCode = "";
            codes = new ArrayList();
            oDoc = null;
            tRs = null;

            try {
                for (z = 0; z <= rows.Count - 1; z++) {
                    if (strCode != "") strCode += ",";
                    strCode += "'" + (rows[z].Code ?? "").Replace("'", "''") + "'";
                }

                tRs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                // Rows with U_UsePrefSup N keep their own vendor. Rows with Y produce one row per
                // ITM2 vendor of the item, so one planning row can appear on quotations to several
                // vendors. Here the multiple falls back to OITM.OrdrMulti instead of the planning
                // row's value.
                strSQL = "SELECT A.U_SupWhs, A.U_ItemCode, A.U_DueDate, A.U_QtyReq, A.CardCode, A.Code, " +
                         "       isnull((SELECT TOP 1 OSCN.Substitute " +
                         "               FROM OSCN (nolock) " +
                         "               WHERE OSCN.ItemCode = A.U_ItemCode " +
                         "               AND OSCN.CardCode = A.CardCode " +
                         "               ORDER BY OSCN.Substitute), '') 'Substitute', " +
                         "       A.U_UseMinOrdQty, " +
                         "       (case when isnull(OITW.U_CALRALORMinOrdrQty,0) > 0 then OITW.U_CALRALORMinOrdrQty else isnull(OITM.MinOrdrQty,0) end) MinOrdrQty, " +
                         "       A.U_UseOrdrMulti, " +
                         "       (case when isnull(OITW.U_CALRALOROrdrMulti,0) > 0 then OITW.U_CALRALOROrdrMulti else isnull(OITM.OrdrMulti,0) end) OrdrMulti, " +
                         "       isnull(OITM.NumInBuy,0) NumInBuy, " +
                         "       A.Project " +
                         "FROM (" +
                         "     SELECT PEGO.U_SupWhs, PEGO.U_ItemCode, PEGO.U_DueDate, U_QtyReq, " +
                         "            PEGO.U_CardCode 'CardCode', PEGO.Code, PEGO.U_UseMinOrdQty, " +
                         "             PEGO.U_UseOrdrMulti, PEGO.U_OrdrMulti, isnull(PEGO.U_Project,'') Project" +
                         "     FROM dbo.[@LBSIPEGO] PEGO with (nolock)" +
                         "     WHERE PEGO.Code IN(" + strCode + ")" +
                         "     AND isnull(PEGO.U_CardCode,'') <> ''" +
                         "     AND isnull(PEGO.U_UsePrefSup,'N') = 'N'" +
                         "     UNION ALL" +
                         "     SELECT PEGO.U_SupWhs, PEGO.U_ItemCode, PEGO.U_DueDate, PEGO.U_QtyReq, " +
                         "            ITM2.VendorCode 'CardCode', PEGO.Code, PEGO.U_UseMinOrdQty, " +
                         "            PEGO.U_UseOrdrMulti, PEGO.U_OrdrMulti, isnull(PEGO.U_Project,'') Project" +
                         "     FROM dbo.[@LBSIPEGO] PEGO with (nolock)" +
                         "     INNER JOIN dbo.ITM2 with (nolock) ON ITM2.ItemCode = PEGO.U_ItemCode" +
                         "     WHERE Code IN(" + strCode + ")" +
                         "     AND isnull(PEGO.U_UsePrefSup,'N') = 'Y' ) AS A" +
                         " INNER JOIN dbo.OITM with (nolock) ON OITM.ItemCode = A.U_ItemCode" +
                         " INNER JOIN dbo.OITW with (nolock) ON OITW.ItemCode = A.U_ItemCode AND OITW.WhsCode = A.U_SupWhs" +
                         " ORDER BY A.CardCode, A.U_ItemCode, A.U_DueDate ";

                tRs.DoQuery(strSQL);

                while (!tRs.EoF) {
                    // CardCode is the subquery's alias, holding either the row's own vendor or the
                    // ITM2 vendor.
                    if (strPoCardCode != tRs.Fields.Item("CardCode").Value.ToString()) {
                        if (strPoCardCode != "") {
                            retCode = oDoc.Add();
                            // Uses the quotation check instead of CheckPOAdd.
                            tPoCnt += CheckPurchQuoteAdd(retCode, codes, ref docEntry);
                            tComObj = oDoc;
                            _calsaZo.ReleaseComObject(ref tComObj, false);
                            codes.Clear();
                        }

                        oDoc = (SAPbobsCOM.Documents)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseQuotations);
                        oDoc.DocObjectCode = SAPbobsCOM.BoObjectTypes.oPurchaseQuotations;

                        strPoCardCode = tRs.Fields.Item("CardCode").Value.ToString();

                        oDoc.CardCode = strPoCardCode;
                        // The header required date comes from the first row of each vendor group.
                        // Given the sort, that is the earliest due date of the vendor's first item
                        // in item-code order.
                        oDoc.RequriedDate = DateTime.Parse(tRs.Fields.Item("U_DueDate").Value.ToString());
                    }

                    var dFields = tRs.Fields;

                    oDoc.Lines.ItemCode = dFields.Item("U_ItemCode").Value.ToString();

                    // Same minimum-quantity rule as for purchase orders: QtyReq 3, MinOrdrQty 10
                    // and flag Y give 10.
                    if (dFields.Item("U_UseMinOrdQty").Value.ToString() == "Y" && double.Parse(dFields.Item("MinOrdrQty").Value.ToString()) > double.Parse(dFields.Item("U_QtyReq").Value.ToString())) {
                        oDoc.Lines.Quantity = double.Parse(dFields.Item("MinOrdrQty").Value.ToString());
                    } else {
                        oDoc.Lines.Quantity = double.Parse(dFields.Item("U_QtyReq").Value.ToString());
                    }

                    dOrderQty = oDoc.Lines.Quantity;

                    double.TryParse(dFields.Item("NumInBuy").Value.ToString(), out dNumInBuy);

                    // Same conversion to purchasing units: 25 with NumInBuy 12 becomes 3.
                    if (dNumInBuy > 1) {
                        if (oDoc.Lines.Quantity % dNumInBuy == 0) {
                            dOrderQty = oDoc.Lines.Quantity / dNumInBuy;
                        } else {
                            iRoundQty = (int)Math.Round(oDoc.Lines.Quantity / dNumInBuy + 0.5);
                            dOrderQty = iRoundQty;
                        }

                        oDoc.Lines.Quantity = dOrderQty;
                    }

                    double.TryParse(dFields.Item("OrdrMulti").Value.ToString(), out dOrdrMulti);

                    if (dFields.Item("U_UseOrdrMulti").Value.ToString() == "Y" && dOrdrMulti > 0) {
                        //if the requested qty doesn't fit the ordrmulti, round it up and set the qty
                        if (!(oDoc.Lines.Quantity % dOrdrMulti == 0)) {
                            // Example: quantity 7 with multiple 5 gives 7/5 = 1.4, plus 0.5 = 1.9,
                            // rounded to 2, times 5 = 10.
                            iRoundQty = (int)Math.Round(oDoc.Lines.Quantity / dOrdrMulti + 0.5);
                            dOrderQty = iRoundQty * dOrdrMulti;
                            oDoc.Lines.Quantity = dOrderQty;
                        }
                    }

                    oDoc.Lines.WarehouseCode = tRs.Fields.Item("U_SupWhs").Value.ToString();

                    // The project is assigned only when it is not blank after trimming.
                    if (dFields.Item("Project").Value.ToString().Trim() != "") oDoc.Lines.ProjectCode = dFields.Item("Project").Value.ToString();

                    dFields = null;

                    oDoc.Lines.Add();

                    // Recorded after the line is added, so the check receives the Codes of this
                    // quotation's lines.
                    codes.Add(tRs.Fields.Item("Code").Value);
                    tRs.MoveNext();
                }

                //add the last one
                if (strPoCardCode != "") {
                    // Adds the final vendor's quotation, which the loop leaves pending. Nothing is
                    // added when no rows came back.
                    retCode = oDoc.Add();
                    tPoCnt += CheckPurchQuoteAdd(retCode, codes, ref docEntry);
                    tComObj = oDoc;
                    _calsaZo.ReleaseComObject(ref tComObj, false);
                }

                return tPoCnt;
            } catch (Exception ex) {
                // After the exception is reported, the finally block releases both objects and the
                // count reached so far is returned.
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);

            } finally {
                tComObj = oDoc;
                _calsaZo.ReleaseComObject(ref tComObj, false);
                tComObj = tRs;
                _calsaZo.ReleaseComObject(ref tComObj, true);
                codes = null;
            }

            return tPoCnt;
        }

    }
}
