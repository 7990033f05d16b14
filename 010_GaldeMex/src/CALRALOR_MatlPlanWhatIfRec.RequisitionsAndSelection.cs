/*
 * Turns the rows ticked in the mtxOrdRec matrix into purchase requests, one request per vendor,
 * and writes the new document numbers back into the grid. GetSelectedItems reads the ticked
 * inventory rows that have no document number yet into a list of ProcessRows. CreatePoRequisitions
 * sorts that list through a SQL temp table, adds one purchase request per CardCode and stamps
 * DocEntry and DocNum on the matching rows. UpdateSelectedItems copies those numbers back to the
 * matrix and unticks the rows. ValidateSelectedItems checks the due date and warehouse of ticked
 * rows. The matrix methods freeze the form while they work, then unfreeze it and release the
 * matrix in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using SAPbouiCOM;

using CalsaZo;
using SAPbobsCOM;


namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanWhatIfRec
    {
        /// <summary>
        /// Returns how many purchase requests were added; on an exception it returns the count
        /// reached so far. Rows that share a CardCode go into one document, and a failed Add only
        /// skips that vendor before the loop moves on to the next one.
        /// </summary>
        private int CreatePoRequisitions(ref List<ProcessRows> rows)
        {
            int createdDocEntry = 0;
            int docsCreated = 0;
            int createError = 0;
            Documents oOrdr = null;
            Recordset oRec = null;
            string errMsg = "";
            string curCardCode = "";
            string purSql = "";
            int docNum = 0;
            double docQty;
            double numPerUnit;
            int numOfPurUnits;
            object comObj;


            try
            {
                oRec = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // The SELECT INTO with literal casts only sets up #Tmp's column types; the DELETE
                // then removes that seed row, so #Tmp holds only the inserted rows.
                purSql =
                    "SELECT " +
                    "cast('' as nvarchar(20)) SupWhs, " +
                    "cast('' as nvarchar(20)) ItemCode, " +
                    "GETDATE() DueDate, " +
                    "cast(0.0 as numeric(19,6)) QtyReq, " +
                    "cast('' as nvarchar(15)) CardCode, " +
                    "cast(0.0 as numeric(19,6)) DiscountPct, " +
                    "cast(0 as int) RowNum, " +
                    "cast('' as nvarchar(1)) U_UseMin, " +
                    "cast(0.00 as numeric(19,6)) MinOrdrQty, " +
                    "cast(0.00 as numeric(19,6)) NumInBuy " +
                    "INTO #Tmp " +


                    "DELETE FROM #Tmp ";

                // Each list row becomes one INSERT in the same batch. Single quotes in text values
                // are doubled, so a code AB'C is written as 'AB''C'.
                for (int i = 0; i <= rows.Count - 1; i++)
                {
                    ProcessRows row = rows[i];
                    // Invariant culture keeps the decimal separator a dot and the date as
                    // yyyyMMdd, whatever the user's locale is. The QtyReq column receives OrdQty,
                    // not the row's QtyReq.
                    purSql += string.Format(CultureInfo.InvariantCulture,
                        "INSERT INTO #Tmp " +
                        "VALUES ('{0}','{1}','{2}',{3},'{4}',{5},{6},'{7}',{8},{9}) ",
                                                row.SupWhs.Replace("'", "''"), row.ItemCode.Replace("'", "''"),
                                                row.DueDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture), row.OrdQty, row.CardCode.Replace("'", "''"),
                                                row.Discount, row.RowNum,
                                                row.UseMin, row.MinOrdrQty, row.NumInBuy);
                }

                // Rows with an empty CardCode are filtered out here and never get a document.
                // Sorting by CardCode keeps each vendor's lines together, and the vendor-change
                // test in the loop depends on that order.
                purSql += "SELECT SupWhs, ItemCode, DueDate, QtyReq, CardCode, DiscountPct, RowNum, U_UseMin, MinOrdrQty, NumInBuy " +
                        "FROM #Tmp WHERE CardCode <> '' ORDER BY CardCode, ItemCode, DueDate " +
                        "DROP TABLE #Tmp ";

                oRec.DoQuery(purSql);



                // A document stays open while CardCode stays the same. When CardCode changes, the
                // open document for the previous vendor is added and a new one is started.
                for (; oRec.EoF == false; oRec.MoveNext())
                {
                    // The header RequriedDate comes from the first row of each vendor. Because
                    // rows sort by ItemCode before DueDate, this is the earliest date of the
                    // lowest item code, which is not always the vendor's earliest date.
                    if (curCardCode != oRec.Fields.Item("CardCode").Value.ToString())
                    {
                        // curCardCode is empty only before the first row, so nothing is added at
                        // that point.
                        if (curCardCode != "")
                        {
                            createdDocEntry = 0;
                            // A nonzero return from Add means failure. GetLastError supplies the
                            // message shown on the status bar, and no rows receive numbers for
                            // this vendor.
                            createError = oOrdr.Add();
                            if (createError != 0)
                            {
                                _sboCompany.GetLastError(out createError, out errMsg);
                                _calsaZo.UpdateStatus("Error Creating Purchase Request... '" + errMsg + "'",BoStatusBarMessageType.smt_Error);
                            }
                            else
                            {
                                docsCreated = docsCreated + 1;
                                // GetNewObjectKey gives the DocEntry of the document just added,
                                // and GetDocNumber turns it into the DocNum the user sees. Rows
                                // are stamped only when that lookup yields a positive number.
                                int.TryParse(_sboCompany.GetNewObjectKey(), out createdDocEntry);
                                int.TryParse(_calsaZo.GetDocNumber(createdDocEntry.ToString(),
                                                  CalsaZo.CalsaZo.DocumentTypes.dmPurchaseRequest), out docNum);
                                if (docNum > 0)
                                {
                                    // Every list row whose CardCode matches ordinally gets the
                                    // same DocEntry and DocNum. Rows left out of the query because
                                    // of an empty CardCode never match here.
                                    for (int i = 0; i <= rows.Count - 1; i++)
                                    {
                                        ProcessRows row = rows[i];
                                        if (string.CompareOrdinal(row.CardCode, curCardCode) == 0)
                                        {
                                            row.DocEntry = createdDocEntry;
                                            row.DocNum = docNum;
                                        }
                                    }
                                }
                            }

                            // The finished document object is released before a new one is created
                            // for the next vendor. UpdatePoTempCompItems receives 0 when Add
                            // failed, because createdDocEntry is reset before each Add.
                            comObj = oOrdr;
                            _calsaZo.ReleaseComObject(ref comObj, false);
                            UpdatePoTempCompItems(createdDocEntry);


                        }


                        // Starts the document for the vendor whose first row is current.
                        oOrdr = (SAPbobsCOM.Documents)_sboCompany.GetBusinessObject(BoObjectTypes.oPurchaseRequest);
                        oOrdr.DocObjectCode = BoObjectTypes.oPurchaseRequest;
                        curCardCode = oRec.Fields.Item("CardCode").Value.ToString();
                        oOrdr.RequriedDate = DateTime.Parse(oRec.Fields.Item("DueDate").Value.ToString());
                    }
                    // Each recordset row fills the current line. Lines.Add at the end of the loop
                    // body then moves to a fresh line for the next row.
                    oOrdr.Lines.ItemCode = oRec.Fields.Item("ItemCode").Value.ToString();
                    oOrdr.Lines.RequiredDate = DateTime.Parse(oRec.Fields.Item("DueDate").Value.ToString());
                    oOrdr.Lines.VendorNum = oRec.Fields.Item("CardCode").Value.ToString();
                    // The minimum order quantity replaces the requested quantity only when
                    // U_UseMin is Y and the minimum is larger. For example, a request of 7 with a
                    // minimum of 10 orders 10.
                    if (oRec.Fields.Item("U_UseMin").Value.ToString() == "Y" && double.Parse(oRec.Fields.Item("MinOrdrQty").Value.ToString()) > double.Parse(oRec.Fields.Item("QtyReq").Value.ToString()))
                    {
                        oOrdr.Lines.Quantity = double.Parse(oRec.Fields.Item("MinOrdrQty").Value.ToString());
                    }
                    else
                    {
                        oOrdr.Lines.Quantity = double.Parse(oRec.Fields.Item("QtyReq").Value.ToString());

                    }
                    // If NumInBuy does not parse, numPerUnit stays 0 and no unit conversion
                    // happens.
                    double.TryParse(oRec.Fields.Item("NumInBuy").Value.ToString(), out numPerUnit);

                    // Converts the quantity to purchasing units and rounds any remainder up. With
                    // 10 units at 4 per unit, 10 % 4 = 2, and Round(2.5 + 0.5) gives 3. With 12
                    // units, 12 / 4 gives exactly 3.
                    if (numPerUnit > 1)
                    {
                        if (oOrdr.Lines.Quantity % numPerUnit == 0)
                            docQty = oOrdr.Lines.Quantity / numPerUnit; 
                        else
                        {
                            numOfPurUnits = (int)Math.Round((oOrdr.Lines.Quantity / numPerUnit) + 0.5);
                            docQty = numOfPurUnits;
                        }
                        oOrdr.Lines.Quantity = docQty;
                    }
                    oOrdr.Lines.WarehouseCode = oRec.Fields.Item("SupWhs").Value.ToString();
                    // A line discount is set only when _poCalcDiscounts is on and the row's
                    // discount is nonzero.
                    if (_poCalcDiscounts && double.Parse(oRec.Fields.Item("DiscountPct").Value.ToString()) != 0)
                    {
                        
                            oOrdr.Lines.DiscountPercent = double.Parse(oRec.Fields.Item("DiscountPct").Value.ToString());
                    }
                    var catalogNum = GetBpCatalogNum(oRec.Fields.Item("CardCode").Value.ToString(),
                                                     oRec.Fields.Item("ItemCode").Value.ToString());

                    oOrdr.Lines.Add();

                }

                // After the loop, the last vendor's document is still open. It goes through the
                // same add, number lookup, stamping and release steps.
                if (curCardCode != "")
                {
                    createdDocEntry = 0;
                    createError = oOrdr.Add();
                    if (createError != 0)
                    {
                        _sboCompany.GetLastError(out createError, out errMsg);
                        _calsaZo.UpdateStatus("Error Creating Purchase Request... '" + errMsg + "'",BoStatusBarMessageType.smt_Error);
                    }
                    else
                    {
                        docsCreated = docsCreated + 1;
                        int.TryParse(_sboCompany.GetNewObjectKey(), out createdDocEntry);
                        int.TryParse(_calsaZo.GetDocNumber(createdDocEntry.ToString(),
                                                              CalsaZo.CalsaZo.DocumentTypes.dmPurchaseRequest), out docNum);
                        if (docNum > 0)
                        {
                            for (int i = 0; i <= rows.Count - 1; i++)
                            {
                                ProcessRows row = rows[i];
                                if (string.CompareOrdinal(row.CardCode, curCardCode) == 0)
                                {
                                    row.DocEntry = createdDocEntry;
                                    row.DocNum = docNum;
                                }
                            }
                        }
                    }

                    comObj = oOrdr;
                    _calsaZo.ReleaseComObject(ref comObj, false);
                    UpdatePoTempCompItems(createdDocEntry);


                }

                return docsCreated;
            }
            catch (Exception ex)
            {
                // Reports the exception with the class and method name, then returns the number of
                // documents already added.
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return docsCreated;
            }
            finally
            {
                // Runs on both success and failure: it releases the last document object and the
                // recordset.
                comObj = oOrdr;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oRec;
                _calsaZo.ReleaseComObject(ref comObj, true);
                
            }


        }



        /// <summary>
        /// Builds the list of rows to order from the matrix, which uses 1-based row indexes up to
        /// VisualRowCount. A row is taken only if clSelect is ticked and clInvntItm is Y in any
        /// letter case. If a number does not parse, the exception path returns an empty list.
        /// </summary>
        private List<ProcessRows> GetSelectedItems()
        {
            Matrix oMtx = null;
            ProcessRows procRow;
            List<ProcessRows> retList = new List<ProcessRows>();
            object comObj;

            try
            {
                _form.Freeze(true);
                oMtx = (Matrix)_form.Items.Item("mtxOrdRec").Specific;
                Columns oCols = oMtx.Columns;
                for (int i = 1; i <= oMtx.VisualRowCount; i++)
                {

                    if (((CheckBox)oCols.Item("clSelect").Cells.Item(i).Specific).Checked == true &&
                        ((ComboBox)oCols.Item("clInvntItm").Cells.Item(i).Specific).Selected.Value.ToUpper() ==
                        "Y")
                    {
                        procRow = new ProcessRows();
                        // RowNum comes from the clHash cell. UpdateSelectedItems later uses it as
                        // the matrix row index to write results back.
                        int.TryParse(((EditText)(oCols.Item("clHash").Cells.Item(i)).Specific).Value.ToString(), out procRow.RowNum);
                        procRow.CardCode = ((EditText)(oCols.Item("clCardCd").Cells.Item(i)).Specific).Value.ToString();
                        procRow.ItemCode = ((EditText)(oCols.Item("clItemCd").Cells.Item(i)).Specific).Value.ToString();
                        procRow.ItemName = ((EditText)(oCols.Item("clItemD").Cells.Item(i)).Specific).Value.ToString();
                        procRow.UOM = ((EditText)(oCols.Item("clUom").Cells.Item(i)).Specific).Value.ToString();
                        // An unselected warehouse combo becomes an empty string rather than a
                        // null.
                        if (((ComboBox)(oCols.Item("clWhse").Cells.Item(i)).Specific).Selected == null)
                            procRow.SupWhs = "";
                        else
                            procRow.SupWhs = ((ComboBox)(oCols.Item("clWhse").Cells.Item(i)).Specific).Selected.Value;
                        procRow.SupType = ((ComboBox)(oCols.Item("clSupType").Cells.Item(i)).Specific).Selected.Value;
                        // If the due date fails to parse, DueDate is left at DateTime.MinValue.
                        // ValidateSelectedItems rejects such rows.
                        DateTime.TryParseExact(((EditText)(oCols.Item("clDueDate").Cells.Item(i)).Specific).Value.ToString(), "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out procRow.DueDate);
                        procRow.QtyReq = double.Parse(((EditText)(oCols.Item("clQty").Cells.Item(i)).Specific).Value.ToString());
                        procRow.OrdQty = double.Parse(((EditText)(oCols.Item("clOrdQty").Cells.Item(i)).Specific).Value.ToString());
                        int.TryParse(((EditText)(oCols.Item("clDocNum").Cells.Item(i)).Specific).Value.ToString(), out procRow.DocNum);
                        int.TryParse(((EditText)(oCols.Item("clDocId").Cells.Item(i)).Specific).Value.ToString(), out procRow.DocEntry);
                        if (((CheckBox)(oCols.Item("clUsePSup").Cells.Item(i)).Specific).Checked)
                            procRow.UsePrefSup = "Y";
                        else
                        {
                            procRow.UsePrefSup = "N";
                            
                        }
                        if (((ComboBox)(oCols.Item("clSrcWhs").Cells.Item(i)).Specific).Selected == null)
                            procRow.SourceWhs = "";
                        else
                            procRow.SourceWhs = ((ComboBox)(oCols.Item("clSrcWhs").Cells.Item(i)).Specific).Selected.Value;
                        if (((CheckBox)(oCols.Item("clUseMin").Cells.Item(i)).Specific).Checked)
                            procRow.UseMin = "Y";
                        else
                        {
                            procRow.UseMin = "N";
                        }
                        procRow.MinOrdrQty = double.Parse(((EditText)(oCols.Item("clOrdMin").Cells.Item(i)).Specific).Value.ToString());
                        procRow.NumInBuy = double.Parse(((EditText)(oCols.Item("clNumInBuy").Cells.Item(i)).Specific).Value.ToString());
                        // Discount starts at -1 for every row read here.
                        procRow.Discount = -1;

                        retList.Add(procRow);
                    }

                }

                // Drops rows that already carry a document number, so a row is not ordered twice.
                // The loop runs backwards so RemoveAt never shifts an index that is still to be
                // visited.
                for (int i = retList.Count - 1; i >= 0; i--)
                {
                    if (retList[i].DocNum != 0)
                        retList.RemoveAt(i);
                }

                return retList;

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                // On any exception, the caller gets an empty list, and CreatePoRequisitions then
                // adds no documents.
                return new List<ProcessRows>();
            }
            finally
            {
                // Unfreezes the form even after an exception, so the screen is not left frozen.
                _form.Freeze(false);
                comObj = oMtx;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }


        }

        /// <summary>
        /// Checks each ticked row in order: first that the due date parses as yyyyMMdd, then that a
        /// warehouse is selected. It stops at the first failure, shows a status message, clicks the
        /// bad cell to focus it and returns false. It also returns false if an exception occurs.
        /// </summary>
        private bool ValidateSelectedItems()
        {
            Matrix oMtx = null;
            object comObj;

            try
            {
                _form.Freeze(true);
                oMtx = (Matrix)_form.Items.Item("mtxOrdRec").Specific;
                DateTime tmpDate;
                Columns oCols = oMtx.Columns;
                for (int i = 1; i <= oMtx.VisualRowCount; i++)
                {
                    if (((CheckBox)(oCols.Item("clSelect").Cells.Item(i)).Specific).Checked)
                    {
                        // The parsed date is discarded; the parse only checks that the cell's text
                        // is a valid date.
                        if (!DateTime.TryParseExact(((EditText)(oCols.Item("clDueDate").Cells.Item(i)).Specific).Value.ToString(), "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out tmpDate))
                        {
                            _calsaZo.UpdateStatus("Invalid Due Date",BoStatusBarMessageType.smt_Error);
                            oCols.Item("clDueDate").Cells.Item(i).Click(BoCellClickType.ct_Regular, 0);
                            return false;
                        }
                    }
                    if (((CheckBox)(oCols.Item("clSelect").Cells.Item(i)).Specific).Checked)
                    {
                        if (((ComboBox)(oCols.Item("clWhse").Cells.Item(i)).Specific).Selected == null)
                        {
                            _calsaZo.UpdateStatus("Invalid Warehouse",BoStatusBarMessageType.smt_Error);
                            oCols.Item("clWhse").Cells.Item(i).Click(BoCellClickType.ct_Regular, 0);
                            return false;
                        }
                    }

                }

                return true;

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                _form.Freeze(false);
                comObj = oMtx;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }
        }

        /// <summary>
        /// For rows that received a positive DocNum, writes DocNum and DocEntry into the matrix and
        /// unticks clSelect. Cells are addressed by RowNum, so clHash must match the row's position
        /// in the matrix. Rows written here carry a document number, so GetSelectedItems excludes
        /// them on later runs.
        /// </summary>
        private void UpdateSelectedItems(ref List<ProcessRows> rows)
        {
            Matrix oMtx = null;
            object comObj;
            try
            {
                _form.Freeze(true);
                oMtx = (Matrix)_form.Items.Item("mtxOrdRec").Specific;
                Columns oCols = oMtx.Columns;
                for (int i = 0; i <= rows.Count - 1; i++)
                {
                    // Rows whose Add failed, or whose number lookup returned nothing, keep their
                    // tick and empty document fields.
                    if (rows[i].DocNum > 0)
                    {
                        ((EditText)(oCols.Item("clDocNum").Cells.Item(rows[i].RowNum)).Specific).Value = rows[i].DocNum.ToString();
                        ((EditText)(oCols.Item("clDocId").Cells.Item(rows[i].RowNum)).Specific).Value = rows[i].DocEntry.ToString();
                        ((CheckBox)(oCols.Item("clSelect").Cells.Item(rows[i].RowNum)).Specific).Checked = false;
                    }

                }
                return;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return;
            }
            finally
            {
                // Unfreezing and releasing happen here whether or not the writes succeeded.
                _form.Freeze(false);
                comObj = oMtx;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }

        }
    }
}
