/*
 * Turns selected planning rows into SAP Business One purchase orders or purchase quotations, one
 * document per vendor, and toggles the selection checkboxes on the form's matrix. Each create
 * method writes its rows into a SQL Server temp table in one batch and reads them back sorted by
 * vendor, item and due date. As it walks the sorted records it adds the open document whenever the
 * vendor changes, then once more after the loop. Line quantities are raised to the minimum order
 * quantity where requested and converted into purchase packs. After each successful add, the new
 * DocEntry and DocNum are written back to the caller's rows for that vendor.
 */
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using SAPbouiCOM;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanWhatIfRec
    {
        // Private Methods

        #region Dispose
        private void Dispose()
        {
            // Reset any objects or variables
            try
            {
                // Only the form reference is cleared; the other fields of the class are left as
                // they are.
                _form = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
            }
        }
        #endregion
        #region SelectItems
        /// <summary>
        /// Flips _allSelected and applies the new value to the select checkbox of every visible
        /// matrix row, so repeated calls alternate between checking all and clearing all.
        /// </summary>
        private void SelectItems()
        {
            try
            {
                _form.Freeze(true);

                _allSelected = !_allSelected;

                // VisualRowCount counts the rows the matrix shows, and matrix cells are addressed
                // from 1, which is why the loop runs from 1 to n inclusive.
                var n = (((Matrix)_form.Items.Item("mtxOrdRec").Specific)).VisualRowCount;
                for (var i = 1; i <= n; i++)
                {
                    ((CheckBox)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clSelect").Cells.Item(i).Specific).Checked = _allSelected;
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Unfreezing in finally keeps the form from staying frozen when a checkbox update
                // throws.
                _form.Freeze(false);
            }
        }
        #endregion
        #region "Create Documents"
        #region CreatePurchaseOrders
        /// <summary>
        /// Returns how many purchase orders were added; a failed add is shown on the status bar and
        /// not counted, and processing goes on with the next vendor.
        /// </summary>
        private int CreatePurchaseOrders(ref List<ProcessRows> rows)
        {
            int _retCode = 0;
            int _docEntry = 0;
            double _newQty, _pkgQty;
            int _createCount = 0;
            int _retVal = 0;
            int _errCode;
            string errMsg = "";
            string _lastVendor = "";
            SAPbobsCOM.Documents _poDoc = null;
            SAPbobsCOM.Recordset _rec = null;
            string _sql = "";
            string _bpCatalog;
            object _comObj;

            try
            {
                _rec = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                // Build temp table of rows to process
                _sql = $"SELECT cast('' as nvarchar(20)) SupWhs, cast('' as nvarchar(20)) ItemCode,        GETDATE() DueDate, cast(0.0 as numeric(19,6)) QtyReq,        cast('' as nvarchar(15)) CardCode, cast(0.0 as numeric(19,6)) DiscountPct,        cast(0 as int) RowNum, cast('' as nvarchar(1)) U_UseMin,        cast(0.00 as numeric(19,6)) MinOrdrQty, cast(0.00 as numeric(19,6)) NumInBuy INTO #Tmp DELETE FROM #Tmp ";
                // The batch opens with SELECT ... INTO #Tmp, which creates the temp table with the
                // cast column types, and DELETE removes the single placeholder row that SELECT
                // produced; each input row is then appended as one INSERT.
                for (var i = 0; i < rows.Count; i++)
                {
                    var rs = rows[i];
                    // Quotes in text values are doubled so they stay inside their SQL literals,
                    // dates go out as yyyyMMdd, which SQL Server reads the same under any language
                    // setting, and invariant culture keeps a period as the decimal separator.
                    _sql = _sql + string.Format(CultureInfo.InvariantCulture, "INSERT INTO #Tmp VALUES ('{0}','{1}','{2}',{3},'{4}',{5},{6},'{7}',{8},{9}) ", rs.SupWhs.Replace("'", "''"), rs.ItemCode.Replace("'", "''"), rs.DueDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture), rs.OrdQty, rs.CardCode.Replace("'", "''"), rs.Discount, rs.RowNum, (rs.UseMin ?? "").Replace("'", "''"), rs.MinOrdrQty, rs.NumInBuy);
                }

                // Rows with a blank CardCode are dropped here and get no document; the sort by
                // CardCode puts each vendor's rows next to each other, which the break logic below
                // depends on.
                _sql =
                    _sql +
                    "SELECT SupWhs, ItemCode, DueDate, QtyReq, CardCode, DiscountPct, RowNum, U_UseMin, MinOrdrQty, NumInBuy FROM #Tmp WHERE CardCode <> '' ORDER BY CardCode, ItemCode, DueDate DROP TABLE #Tmp ";
                _rec.DoQuery(_sql);
                // Control break on CardCode: a new vendor first closes the document for the
                // previous vendor, then opens a fresh one, and every record becomes a line of
                // whichever document is open.
                while (_rec.EoF == false)
                {
                    // Check for cardcode change
                    if (_lastVendor != _rec.Fields.Item("CardCode").Value.ToString())
                    {
                        // Create last PO if last vendor isn't blank
                        if (_lastVendor != "")
                        {
                            // On the first record _lastVendor is still empty, so nothing is added
                            // before the first document has been created.
                            _retCode = _poDoc.Add();
                            if (_retCode != 0)
                            {
                                _sboCompany.GetLastError(out _errCode, out errMsg);
                                _calsaZo.UpdateStatus($"Error Creating Purchase Order... '{errMsg}'", BoStatusBarMessageType.smt_Error);
                            }
                            else
                            {
                                _createCount = _createCount + 1;
                                // GetNewObjectKey yields the internal DocEntry of the document
                                // just added, and GetDocNumber turns it into the user-visible
                                // DocNum; rows are only stamped when that number parses to a
                                // positive value.
                                int.TryParse(_sboCompany.GetNewObjectKey(), out _docEntry);
                                int.TryParse(_calsaZo.GetDocNumber(_docEntry.ToString(), CalsaZo.CalsaZo.DocumentTypes.PurchaseOrder), out _retVal);
                                if (_retVal > 0)
                                {
                                    // All input rows whose CardCode matches the vendor just
                                    // finished get the new document's keys.
                                    for (var i = 0; i < rows.Count; i++)
                                    {
                                        var rs = rows[i];
                                        if (rs.CardCode == _lastVendor)
                                        {
                                            rs.DocEntry = _docEntry;
                                            rs.DocNum = _retVal;
                                        }
                                    }
                                }
                            }

                            // Cleanup
                            _comObj = _poDoc;
                            _calsaZo.ReleaseComObject(ref _comObj, false);
                            // Called with _docEntry after the document object is released; when
                            // this vendor's add failed, _docEntry still holds the value from the
                            // last successful add.
                            UpdatePoTempCompItems(_docEntry);
                        }

                        // Create the PO
                        _poDoc = (SAPbobsCOM.Documents)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseOrders);
                        // The document's CardCode is set only when it is opened, so each purchase
                        // order carries exactly one vendor.
                        _poDoc.DocObjectCode = SAPbobsCOM.BoObjectTypes.oPurchaseOrders;
                        _lastVendor = _rec.Fields.Item("CardCode").Value.ToString();
                        _poDoc.CardCode = _lastVendor;
                    }

                    // Add the row
                    _poDoc.Lines.ItemCode = _rec.Fields.Item("ItemCode").Value.ToString();
                    // Each line carries its own ship date taken from the row's due date.
                    _poDoc.Lines.ShipDate = DateTime.Parse(_rec.Fields.Item("DueDate").Value.ToString());
                    // With U_UseMin set to Y, the larger of the minimum order quantity and the
                    // required quantity is used; for example, required 30 with a minimum of 50
                    // orders 50, while required 80 orders 80.
                    if (_rec.Fields.Item("U_UseMin").Value.ToString() == "Y" && double.Parse(_rec.Fields.Item("MinOrdrQty").Value.ToString()) > double.Parse(_rec.Fields.Item("QtyReq").Value.ToString()))
                    {
                        _poDoc.Lines.Quantity = double.Parse(_rec.Fields.Item("MinOrdrQty").Value.ToString());
                    }
                    else
                    {
                        _poDoc.Lines.Quantity = double.Parse(_rec.Fields.Item("QtyReq").Value.ToString());
                    }

                    double.TryParse(_rec.Fields.Item("NumInBuy").Value.ToString(), out _pkgQty);
                    // A NumInBuy above 1 converts the quantity into purchase packs; a value of 1,
                    // 0 or one that fails to parse leaves the quantity unchanged.
                    if (_pkgQty > 1)
                    {
                        // An exact multiple divides evenly, so 12 with a pack of 4 gives 3.
                        if (_poDoc.Lines.Quantity % _pkgQty == 0)
                        {
                            _newQty = _poDoc.Lines.Quantity / _pkgQty;
                        }
                        else
                        {
                            // Adding 0.5 before rounding makes any remainder count as a whole
                            // pack: 10 with a pack of 4 gives 2.5 + 0.5 = 3.0, which becomes 3,
                            // and 9 gives 2.25 + 0.5 = 2.75, which rounds to 3.
                            _newQty = (int)Math.Round((_poDoc.Lines.Quantity / _pkgQty) + 0.5);
                        }
                        _poDoc.Lines.Quantity = _newQty;
                    }

                    _poDoc.Lines.WarehouseCode = _rec.Fields.Item("SupWhs").Value.ToString();
                    // A discount is set only when discount calculation is switched on and the
                    // row's percentage is non-zero; otherwise the line keeps whatever discount the
                    // document assigns by default.
                    if (_poCalcDiscounts && double.Parse(_rec.Fields.Item("DiscountPct").Value.ToString()) != 0)
                        _poDoc.Lines.DiscountPercent = double.Parse(_rec.Fields.Item("DiscountPct").Value.ToString());
                    _bpCatalog = GetBpCatalogNum(_rec.Fields.Item("CardCode").Value.ToString(), _rec.Fields.Item("ItemCode").Value.ToString());
                    // Lines.Add opens a new current line, so the next record's values do not
                    // overwrite the line just filled.
                    _poDoc.Lines.Add();

                    _rec.MoveNext();
                }

                // Add the last PO if needed
                if (_lastVendor != "")
                {
                    // The loop only closes a document when the vendor changes, so the last
                    // vendor's document has to be added here.
                    _retCode = _poDoc.Add();
                    if (_retCode != 0)
                    {
                        _sboCompany.GetLastError(out _errCode, out errMsg);
                        _calsaZo.UpdateStatus($"Error Creating Purchase Order... '{errMsg}'", BoStatusBarMessageType.smt_Error);
                    }
                    else
                    {
                        _createCount = _createCount + 1;
                        int.TryParse(_sboCompany.GetNewObjectKey(), out _docEntry);
                        int.TryParse(_calsaZo.GetDocNumber(_docEntry.ToString(), CalsaZo.CalsaZo.DocumentTypes.PurchaseOrder), out _retVal);
                        if (_retVal > 0)
                        {
                            for (var i = 0; i < rows.Count; i++)
                            {
                                var rs = rows[i];
                                if (rs.CardCode == _lastVendor)
                                {
                                    rs.DocEntry = _docEntry;
                                    rs.DocNum = _retVal;
                                }
                            }
                        }
                    }

                    // Cleanup
                    _comObj = _poDoc;
                    _calsaZo.ReleaseComObject(ref _comObj, false);
                    UpdatePoTempCompItems(_docEntry);
                }
                // If an exception is thrown, the catch reports it and the return after finally
                // hands back the count of documents added up to that point.
                return _createCount;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Releases the document object and the recordset whether the method returns
                // normally or through the catch.
                _comObj = _poDoc;
                _calsaZo.ReleaseComObject(ref _comObj, false);
                _comObj = _rec;
                _calsaZo.ReleaseComObject(ref _comObj, true);
            }

            return _createCount;
        }
        #endregion
        #region CreatePurchaseQuote
        /// <summary>
        /// Works like CreatePurchaseOrders, but builds purchase quotations, has no discount column
        /// and never calls UpdatePoTempCompItems; a row can also fan out to several vendors.
        /// </summary>
        private int CreatePurchaseQuote(ref List<ProcessRows> rows)
        {
            int _retCode = 0;
            int _docEntry = 0;
            double _newQty, _pkgQty;
            int _createCount = 0;
            int _retVal = 0;
            int _errCode;
            string errMsg = "";
            SAPbobsCOM.Documents _pqDoc = null;
            var _sb = new System.Text.StringBuilder();
            SAPbobsCOM.Recordset _rec = null;
            string _sql, _bpCatalog;
            string _lastVendor = "";
            object _comObj;

            try
            {
                _rec = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                // Build temp table of rows to process
                _sb.Append("SELECT cast('' as nvarchar(20)) SupWhs, cast('' as nvarchar(20)) ItemCode,        GETDATE() DueDate, cast(0.0 as numeric(19,6)) QtyReq,        cast('' as nvarchar(15)) CardCode, cast(0 as int) RowNum,        cast('' as nvarchar(1)) U_UseMin, cast(0.00 as numeric(19,6)) MinOrdrQty,        cast(0.00 as numeric(19,6)) NumInBuy INTO #Tmp DELETE FROM #Tmp ");
                for (var i = 0; i < rows.Count; i++)
                {
                    var rs = rows[i];
                    // When the row asks for preferred suppliers (Y in any letter case), one temp
                    // row is written for each vendor listed for the item in ITM2 in place of the
                    // row's own CardCode, so every such vendor gets its own quotation.
                    if (rs.UsePrefSup.ToUpper() == "Y")
                    {
                        // Get all vendors for this item
                        _sql = $"SELECT VendorCode FROM ITM2 (nolock) WHERE ItemCode = '{rs.ItemCode.Replace("'", "''")}' ";
                        // The same recordset is reused for this per-item vendor lookup before it
                        // runs the main batch; an item with no ITM2 vendors adds no temp rows at
                        // all.
                        _rec.DoQuery(_sql);
                        while (_rec.EoF == false)
                        {
                            _sb.Append(string.Format(CultureInfo.InvariantCulture, "INSERT INTO #Tmp VALUES ('{0}','{1}','{2}',{3},'{4}',{5},'{6}',{7},{8}) ", rs.SupWhs.Replace("'", "''"), rs.ItemCode.Replace("'", "''"), rs.DueDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture), rs.OrdQty, _rec.Fields.Item("VendorCode").Value.ToString().Replace("'", "''"), rs.RowNum, (rs.UseMin ?? "").Replace("'", "''"), rs.MinOrdrQty, rs.NumInBuy));
                            _rec.MoveNext();
                        }
                    }
                    else
                    {
                        _sb.Append(string.Format(CultureInfo.InvariantCulture, "INSERT INTO #Tmp VALUES ('{0}','{1}','{2}',{3},'{4}',{5},'{6}',{7},{8}) ", rs.SupWhs.Replace("'", "''"), rs.ItemCode.Replace("'", "''"), rs.DueDate.ToString("yyyyMMdd", CultureInfo.InvariantCulture), rs.OrdQty, rs.CardCode.Replace("'", "''"), rs.RowNum, (rs.UseMin ?? "").Replace("'", "''"), rs.MinOrdrQty, rs.NumInBuy));
                    }
                }

                // As with purchase orders, rows with a blank vendor are filtered out and the sort
                // groups each vendor's lines together.
                _sb.Append(
                    "SELECT SupWhs, ItemCode, DueDate, QtyReq, CardCode, RowNum, U_UseMin, MinOrdrQty, NumInBuy FROM #Tmp WHERE CardCode <> '' ORDER BY CardCode, ItemCode, DueDate DROP TABLE #Tmp ");
                _rec.DoQuery(_sb.ToString());
                while (_rec.EoF == false)
                {
                    // Check for cardcode change
                    if (_lastVendor != _rec.Fields.Item("CardCode").Value.ToString())
                    {
                        // Create last PQ if last vendor isn't blank
                        if (_lastVendor != "")
                        {
                            // A failed add is reported on the status bar with the DI API error
                            // text and not counted, and the loop moves on to the next vendor.
                            _retCode = _pqDoc.Add();
                            if (_retCode != 0)
                            {
                                _sboCompany.GetLastError(out _errCode, out errMsg);
                                _calsaZo.UpdateStatus($"Error Creating Purchase Quotation... '{errMsg}'", BoStatusBarMessageType.smt_Error);
                            }
                            else
                            {
                                _createCount = _createCount + 1;
                                int.TryParse(_sboCompany.GetNewObjectKey(), out _docEntry);
                                int.TryParse(_calsaZo.GetDocNumber(_docEntry.ToString(), CalsaZo.CalsaZo.DocumentTypes.PurchaseQuotation), out _retVal);
                                if (_retVal > 0)
                                {
                                    for (var i = 0; i < rows.Count; i++)
                                    {
                                        ProcessRows rs = rows[i];
                                        // Rows are matched on their own CardCode, so a row that
                                        // was expanded through ITM2 is stamped only when its
                                        // CardCode equals the vendor whose quotation was just
                                        // added.
                                        if (rs.CardCode == _lastVendor)
                                        {
                                            rs.DocEntry = _docEntry;
                                            rs.DocNum = _retVal;
                                        }
                                    }
                                }
                            }

                            // Cleanup
                            _comObj = _pqDoc;
                            _calsaZo.ReleaseComObject(ref _comObj, false);
                        }

                        // Create the PQ
                        _pqDoc = (SAPbobsCOM.Documents)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseQuotations);
                        _pqDoc.DocObjectCode = SAPbobsCOM.BoObjectTypes.oPurchaseQuotations;
                        _lastVendor = _rec.Fields.Item("CardCode").Value.ToString();
                        _pqDoc.CardCode = _lastVendor;
                        // The header's required date comes from the first record of the vendor,
                        // which is the earliest due date of its first item code and not always the
                        // earliest overall: items A due on the 10th and B due on the 5th give the
                        // 10th.
                        _pqDoc.RequriedDate = DateTime.Parse(_rec.Fields.Item("DueDate").Value.ToString());
                    }

                    // Add the row
                    _pqDoc.Lines.ItemCode = _rec.Fields.Item("ItemCode").Value.ToString();
                    if (_rec.Fields.Item("U_UseMin").Value.ToString() == "Y" && double.Parse(_rec.Fields.Item("MinOrdrQty").Value.ToString()) > double.Parse(_rec.Fields.Item("QtyReq").Value.ToString()))
                    {
                        _pqDoc.Lines.Quantity = double.Parse(_rec.Fields.Item("MinOrdrQty").Value.ToString());
                    }
                    else
                    {
                        _pqDoc.Lines.Quantity = double.Parse(_rec.Fields.Item("QtyReq").Value.ToString());
                    }

                    // The same pack conversion as for orders: 10 with a pack of 4 becomes 3.
                    double.TryParse(_rec.Fields.Item("NumInBuy").Value.ToString(), out _pkgQty);
                    if (_pkgQty > 1)
                    {
                        if (_pqDoc.Lines.Quantity % _pkgQty == 0)
                        {
                            _newQty = _pqDoc.Lines.Quantity / _pkgQty;
                        }
                        else
                        {
                            _newQty = (int)Math.Round((_pqDoc.Lines.Quantity / _pkgQty) + 0.5);
                        }
                        _pqDoc.Lines.Quantity = _newQty;
                    }

                    // Quotation lines get a warehouse but no ship date, since the due date is used
                    // only on the header.
                    _pqDoc.Lines.WarehouseCode = _rec.Fields.Item("SupWhs").Value.ToString();
                    _bpCatalog = GetBpCatalogNum(_rec.Fields.Item("CardCode").Value.ToString(), _rec.Fields.Item("ItemCode").Value.ToString());
                    _pqDoc.Lines.Add();

                    _rec.MoveNext();
                }

                // Add the last PQ if needed
                if (_lastVendor != "")
                {
                    // Adds the quotation for the final vendor, which the vendor-change check
                    // inside the loop never reaches.
                    _retCode = _pqDoc.Add();
                    if (_retCode != 0)
                    {
                        _sboCompany.GetLastError(out _errCode, out errMsg);
                        _calsaZo.UpdateStatus($"Error Creating Purchase Quotation... '{errMsg}'", BoStatusBarMessageType.smt_Error);
                    }
                    else
                    {
                        _createCount = _createCount + 1;
                        int.TryParse(_sboCompany.GetNewObjectKey(), out _docEntry);
                        int.TryParse(_calsaZo.GetDocNumber(_docEntry.ToString(), CalsaZo.CalsaZo.DocumentTypes.PurchaseQuotation), out _retVal);
                        if (_retVal > 0)
                        {
                            for (var i = 0; i < rows.Count; i++)
                            {
                                ProcessRows rs = rows[i];
                                if (rs.CardCode == _lastVendor)
                                {
                                    rs.DocEntry = _docEntry;
                                    rs.DocNum = _retVal;
                                }
                            }
                        }
                    }

                    // Cleanup
                    _comObj = _pqDoc;
                    _calsaZo.ReleaseComObject(ref _comObj, false);
                }

                return _createCount;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                _comObj = _pqDoc;
                _calsaZo.ReleaseComObject(ref _comObj, false);
                _comObj = _rec;
                _calsaZo.ReleaseComObject(ref _comObj, true);
            }

            // Reached only after an exception was handled, returning the number of quotations
            // added before the failure.
            return _createCount;
        }
        #endregion
        #endregion
    }
}
