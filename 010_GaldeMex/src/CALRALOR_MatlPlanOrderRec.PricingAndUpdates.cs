/*
 * Private helpers for the order recommendation form. They filter selected requirement rows against
 * the @LBSIPEGO user table, restore checkbox selections on the matrix, work out volume discounts
 * from the OSPP, SPP1 and SPP2 special-price tables, confirm that the user accepts losing data,
 * and write edited rows back. CalcItemDiscounts drives the pricing chain: CheckBpSpecialPricing
 * picks the customer-specific path or the generic '*' path, CheckItemSpPricingPeriodDiscount finds
 * the SPP1 period line valid today, and CheckItemVolumeDiscount reads the SPP2 tier under that
 * line. Each query method builds SQL text, creates its own Recordset and releases it in finally.
 * Errors go to _calsaZo.HandleException and become false, -1 or a partial result instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Xml.XPath;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using SAPbouiCOM;
using CalsaZo;
using Elderix.Plugin;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanOrderRec
    {
        #region Private Functions

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a SQL string literal.
        /// </summary>
        /// <param name="value">Value to place in the query</param>
        /// <returns>Escaped text</returns>
        private static String EscapeSqlLiteral(Object value)
        {
            // Convert.ToString turns a null object into an empty string, so null values become ''.
            // Each quote is doubled, so O'Brien becomes O''Brien.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Checks list of selected rows to ensure an order recommendation record
        /// exists for the selected parameters. Rows without a matching record
        /// are removed from the list.
        /// </summary>
        /// <param name="selectedRows">List of selected requirements.</param>
        private Boolean ValidateOrdRecCodes(ref List<ProcessRows> selectedRows)
        {
            // Stays false unless every lookup query ran without an exception.
            Boolean _functionReturnValue = false;

            SAPbobsCOM.Recordset sboQRecSet = null;
            String qryOrderRecs = "";

            try
            {
                //Recordset for Query
                sboQRecSet = ((SAPbobsCOM.Recordset)(_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset)));

                //Query for selected item
                for (var i = selectedRows.Count - 1; i >= 0; i--)
                {
                    // A row survives only if a record matches all seven fields. QtyReq is written
                    // with the invariant culture so the number uses a decimal point. The isnull
                    // wrappers let a stored NULL CardCode or Project match an empty string.
                    qryOrderRecs = "SELECT Code FROM dbo.[@LBSIPEGO] with (nolock) " +
                                   "WHERE Code = '" + EscapeSqlLiteral(selectedRows[i].Code) + "' "
                                                   + " AND U_SupType = '" + EscapeSqlLiteral(selectedRows[i].SupType) + "' "
                                                   + " AND U_SupWhs = '" + selectedRows[i].SupWhs.Replace("'", "''") + "' "
                                                   + " AND U_ItemCode = '" + selectedRows[i].ItemCode.Replace("'", "''") + "' "
                                                   + " AND U_QtyReq = " + Conversions.ToString(selectedRows[i].QtyReq, System.Globalization.NumberFormatInfo.InvariantInfo) + " "
                                                   + " AND isnull(U_CardCode,'') = '" + selectedRows[i].CardCode.Replace("'", "''") + "' "
                                                   + " AND isnull(U_Project,'') = '" + selectedRows[i].Project.Replace("'", "''") + "' "
                                                   + " "
                            ;
                    sboQRecSet.DoQuery(qryOrderRecs);
                    if (sboQRecSet.EoF)
                    {
                        // Removing here is safe because the loop runs from the last index down, so
                        // the indexes of rows not yet checked do not shift. For example, with
                        // three rows where index 1 has no record, index 2 is kept, index 1 is
                        // removed, and index 0 is then checked unchanged.
                        selectedRows.RemoveAt(i);
                    }
                }
                // Returns true even when rows were removed, so the list may come back empty and
                // the caller must check its count.
                _functionReturnValue = true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                // Rows removed before the exception stay removed, so the list is left partly
                // filtered.
                _functionReturnValue = false;

            }
            finally
            {
                object argObj = sboQRecSet;
                _calsaZo.ReleaseComObject(ref argObj);
            }

            return _functionReturnValue;

        }

        /// <summary>
        /// After processing requirements, we need to re-mark the selected rows
        /// </summary>
        /// <param name="rows">A list sent by the calling function indicating
        /// which rows were originally marked</param>
        private void MarkSelectedItems(List<String> rows)
        {
            Matrix oMat1 = null;

            try
            {
                // Freezing stops the matrix from redrawing for every checkbox change. The finally
                // block always unfreezes it.
                _form.Freeze(true);

                //Get handle to matrix on form
                oMat1 = ((Matrix)(_form.Items.Item("mtxOrdRec").Specific));

                // The matrix rows are numbered from 1 and the list from 0, so matrix row i reads
                // rows[i - 1]. The list needs at least VisualRowCount entries. Only rows marked
                // "Y" are checked, and no row is unchecked.
                for (var i = 1; i <= oMat1.VisualRowCount; i++)
                {
                    if (rows[i - 1] == "Y")
                        ((SAPbouiCOM.CheckBox)oMat1.Columns.Item("clSelect").Cells.Item(i).Specific).Checked = true;
                }

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);

            }
            finally
            {
                _form.Freeze(false);
                Object argObj = oMat1;
                _calsaZo.ReleaseComObject(ref argObj, false);
            }

        }

        /// <summary>
        /// Calculates item discounts based on requirements.
        /// </summary>
        /// <param name="rows">Reference to a list of requirements</param>
        private void CalcItemDiscounts(ref List<ProcessRows> rows)
        {
            Int32 count = 0;
            Double minDisc = 0, volDisc = 0, specDisc = 0, discount = 0;
            Int32 listNum = 0;
            Int32 specLine = 0;

            try
            {
                for (var i = 0; i <= rows.Count - 1; i++)
                {
                    // Only rows whose Discount is already nonzero are recalculated. A row set to 0
                    // further down is skipped when the outer loop reaches it.
                    if (rows[i].Discount != 0)
                    {
                        // set defaults
                        specDisc = 0;
                        volDisc = 0;
                        minDisc = 0;
                        discount = 0;
                        listNum = 0;
                        // Quantities are rounded to whole units before they are summed.
                        count = (Int32)Math.Round(rows[i].QtyReq);
                        // Adds the quantities of every other row with the same customer and item.
                        // For example, A/X rows of 3 and 4 give a count of 7 for each of them.
                        for (var j = 0; j <= rows.Count - 1; j++)
                        {
                            if (j != i && rows[i].CardCode == rows[j].CardCode && rows[i].ItemCode == rows[j].ItemCode)
                            {
                                count = count + (Int32)Math.Round(rows[j].QtyReq);
                            }
                        }
                        // A discount is looked up only when the count exceeds this row's own
                        // quantity. That usually means other rows were added, but rounding up also
                        // passes: a single row of 2.6 gives a count of 3.
                        if (count > rows[i].QtyReq)
                        {
                            // Get Price List from CardCode
                            listNum = _calsaZo.GetBPPriceList(rows[i].CardCode);

                            // If the customer has an OSPP entry for this item and price list, the
                            // period and volume lookups use the customer's own SPP1 and SPP2 rows.
                            if (CheckBpSpecialPricing(rows[i].CardCode, rows[i].ItemCode, listNum, ref specDisc))
                            {
                                // Today's date is passed as yyyyMMdd text because the SPP1 query
                                // compares dates as strings.
                                specLine = CheckItemSpPricingPeriodDiscount(rows[i].ItemCode, listNum, Conversions.ToDate(DateAndTime.Today).ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), rows[i].CardCode, ref minDisc);
                                if (specLine >= 0)
                                {
                                    // The combined count, not the single row's quantity, selects
                                    // the volume tier.
                                    if (CheckItemVolumeDiscount(rows[i].ItemCode, specLine, count, rows[i].CardCode, ref volDisc))
                                        discount = volDisc;
                                    else
                                    {
                                        // -1 is stored as the discount when no volume tier
                                        // matches.
                                        discount = -1;
                                    }
                                }
                                else
                                {
                                    discount = -1;
                                }
                            }
                            else
                            {
                                // The empty CardCode makes the lookups use the generic '*' rows.
                                // On this path, if no period line is found, discount keeps its
                                // reset value of 0.
                                specLine = CheckItemSpPricingPeriodDiscount(rows[i].ItemCode, listNum, Conversions.ToDate(DateAndTime.Today).ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), "", ref minDisc);
                                if (specLine >= 0)
                                {
                                    if (CheckItemVolumeDiscount(rows[i].ItemCode, specLine, count, "", ref volDisc))
                                        discount = volDisc;
                                    else
                                    {
                                        discount = -1;
                                    }
                                }

                            }
                            //set discount for any other entries for the same cust/item
                            for (var k = 0; k <= rows.Count - 1; k++)
                            {
                                // The match includes row i itself, so every row of this customer
                                // and item gets the same discount. If that discount is nonzero, a
                                // later row with the same key recomputes the same value.
                                if (rows[i].CardCode == rows[k].CardCode && rows[i].ItemCode == rows[k].ItemCode)
                                {
                                    // The row is read, changed and stored back so the new value
                                    // reaches the list element even if ProcessRows is a value
                                    // type.
                                    ProcessRows updatedRow = rows[k];
                                    updatedRow.Discount = discount;
                                    rows[k] = updatedRow;
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rows updated before the exception keep their new discounts.
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);

            }
            finally
            {
            }
        }

        /// <summary>
        /// Looks at OSPP schema to see if customer has
        /// any price entries for the given item
        /// </summary>
        /// <param name="cardCode">Customer code</param>
        /// <param name="itemCode">Item code</param>
        /// <param name="listNum">Item price list number for customer.</param>
        /// <param name="discount">Discount applicable to customer.</param>
        /// <returns>True if OSPP entry is valid for customer.</returns>
        private Boolean CheckBpSpecialPricing(String cardCode, String itemCode, Int32 listNum, ref Double discount)
        {
            Boolean _functionReturnValue = false;

            SAPbobsCOM.Recordset sboQRecSet = null;

            try
            {
                //Recordset for Query
                sboQRecSet = ((SAPbobsCOM.Recordset)(_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset)));

                //Does the customer have a special pricing on this item?
                string _qryOSPP;
                // Only the presence of a row matters to the caller. The Discount value is written
                // to the ref parameter.
                _qryOSPP = "SELECT Discount FROM dbo.OSPP with (nolock) " +
                           "WHERE CardCode = '" + EscapeSqlLiteral(cardCode) + "' AND ItemCode = '" + EscapeSqlLiteral(itemCode) + "' AND ListNum = " + Conversions.ToString(listNum);
                sboQRecSet.DoQuery(_qryOSPP);
                // With no OSPP row, the method returns false and leaves discount unchanged. The
                // finally block still releases the recordset.
                if (sboQRecSet.EoF)
                {
                    _functionReturnValue = false;
                    return _functionReturnValue;
                }
                discount = Double.Parse(sboQRecSet.Fields.Item("Discount").Value.ToString());
                _functionReturnValue = true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                _functionReturnValue = false;

            }
            finally
            {
                object argObj = sboQRecSet;
                _calsaZo.ReleaseComObject(ref argObj);
            }

            return _functionReturnValue;
        }

        /// <summary>
        /// Checks the Item Special Pricing Discounts applicable for specific period.
        /// </summary>
        /// <param name="ItemCode">Item code</param>
        /// <param name="ListNum">Item price list number for the customer.</param>
        /// <param name="DocDate">Date of document posting.</param>
        /// <param name="CardCode">Customer number</param>
        /// <param name="discount">Discount</param>
        /// <returns>SPP1 line number.</returns>
        private Int32 CheckItemSpPricingPeriodDiscount(String ItemCode, Int32 ListNum,
            String DocDate, String CardCode, ref Double discount)
        {
            Int32 _functionReturnValue = 0;
            SAPbobsCOM.Recordset sboRecSet = null;
            string _qrySPP1;
            try
            {
                sboRecSet = ((SAPbobsCOM.Recordset)(_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset)));
                // Dates are compared as yyyyMMdd strings. A NULL ToDate counts as open-ended
                // through 20991231.
                _qrySPP1 = "SELECT TOP 1 LineNum, Discount " +
                           "FROM dbo.SPP1 with (nolock) " +
                           "WHERE ItemCode = '" + EscapeSqlLiteral(ItemCode) + "' " +
                           "AND ListNum = " + Conversions.ToString(ListNum) + " " +
                           "AND FromDate <= '" + EscapeSqlLiteral(DocDate) + "' " +
                           "AND isnull(ToDate,'20991231') >= '" + EscapeSqlLiteral(DocDate) + "' ";
                // An empty CardCode selects rows whose CardCode begins with '*'. Otherwise only
                // rows for that exact customer match.
                if (CardCode == "")
                    _qrySPP1 += "AND substring(CardCode,1,1) = '*' ";
                else
                {
                    _qrySPP1 += "AND CardCode = '" + EscapeSqlLiteral(CardCode) + "' ";
                }
                // With TOP 1, ascending FromDate picks the earliest-starting period that still
                // covers the date.
                _qrySPP1 = _qrySPP1 + "ORDER BY FromDate ";
                sboRecSet.DoQuery(_qrySPP1);
                if (sboRecSet.EoF)
                {
                    // -1 means no line was found, because 0 can be a real LineNum. Callers test
                    // for >= 0.
                    _functionReturnValue = -1;
                    return _functionReturnValue;
                }
                // discount is set before the line number is parsed, so a parse failure there can
                // leave discount changed while the method returns -1.
                discount = Double.Parse(sboRecSet.Fields.Item("Discount").Value.ToString());
                _functionReturnValue = Int32.Parse(sboRecSet.Fields.Item("LineNum").Value.ToString());
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                _functionReturnValue = -1;

            }
            finally
            {
                object argObj = sboRecSet;
                _calsaZo.ReleaseComObject(ref argObj);
            }
            return _functionReturnValue;
        }

        /// <summary>
        /// Checks the Item Volume Pricing Discounts applicable.
        /// </summary>
        /// <param name="itemCode">Item code</param>
        /// <param name="lineNum">SPP1 line number</param>
        /// <param name="quantity">Item quantity.</param>
        /// <param name="CardCode">Customer code.</param>
        /// <param name="discount">Discount</param>
        /// <returns>True if Item Volume Pricing Discounts was found.</returns>
        private Boolean CheckItemVolumeDiscount(String itemCode, Int32 lineNum, Decimal quantity,
            String CardCode, ref Double discount)
        {
            Boolean _functionReturnValue = false;
            SAPbobsCOM.Recordset sboRecSet = null;
            String _qrySPP1;

            try
            {
                sboRecSet = ((SAPbobsCOM.Recordset)(_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset)));
                // Tiers whose Amount threshold is at or below the quantity qualify. Descending
                // order with TOP 1 takes the highest one reached. For example, with thresholds 5,
                // 10 and 20 and a quantity of 12, the tier at 10 is used.
                _qrySPP1 = "SELECT TOP 1 Discount  " +
                           "FROM dbo.SPP2 with (nolock) " +
                           "WHERE ItemCode = '" + EscapeSqlLiteral(itemCode) + "' " +
                           "AND SPP1LNum = " + Conversions.ToString(lineNum) + " " +
                           "AND Amount <= " + Conversions.ToString(quantity, System.Globalization.NumberFormatInfo.InvariantInfo) + " ";
                // The same '*' rule as the SPP1 lookup decides between generic and
                // customer-specific tiers.
                if (CardCode == "")
                    _qrySPP1 += "AND substring(CardCode,1,1) = '*' ";
                else
                {
                    _qrySPP1 += "AND CardCode = '" + EscapeSqlLiteral(CardCode) + "' ";
                }
                _qrySPP1 += "ORDER BY Amount DESC";

                sboRecSet.DoQuery(_qrySPP1);
                // With no qualifying tier, the method returns false and leaves discount unchanged.
                if (sboRecSet.EoF)
                {
                    _functionReturnValue = false;
                    return _functionReturnValue;
                }
                discount = Double.Parse(sboRecSet.Fields.Item("Discount").Value.ToString());
                _functionReturnValue = true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                _functionReturnValue = false;

            }
            finally
            {
                object argObj = sboRecSet;
                _calsaZo.ReleaseComObject(ref argObj);
            }

            return _functionReturnValue;

        }


        /// <summary>
        /// Prompt user to make sure they know that changes will be lost
        /// </summary>
        /// <returns>True if user accepts</returns>
        private Boolean PromptForLoseChanges()
        {
            int respUser;

            try
            {
                // MessageBox returns the 1-based index of the button pressed, so 1 means "Yes".
                respUser = _sboApplication.MessageBox("Changes will cause the data to be deleted. Continue?", 1, "Yes", "No");
                if (respUser == 1)
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                // If the dialog fails, the method returns false, so callers treat it as the user
                // declining.
                return false;
            }

        }

        /// <summary>
        /// Called to update any records that were changed with the changes the user
        /// made.
        /// </summary>
        private void UpdateRecords()
        {
            SAPbobsCOM.Recordset sboQRecSet = null;
            String updQry;
            Int32 i;
            ChangedRow rowData;

            try
            {
                //Recordset for Query
                sboQRecSet = ((SAPbobsCOM.Recordset)(_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset)));

                // The form stays frozen for the whole batch and is unfrozen in finally.
                _form.Freeze(true);

                // _changedRows is read by position through GetKey. Each key is the record Code
                // used in the WHERE clause.
                for (i = 0; i <= _changedRows.Count - 1; i++)
                {
                    rowData = ((ChangedRow)_changedRows[_changedRows.GetKey(i)]);
                    // Text values go in quoted and escaped. A DueDate with a year before 1901,
                    // such as a default DateTime of year 1, is written as SQL null instead of a
                    // date literal.
                    updQry = @"UPDATE dbo.[@LBSIPEGO] with (rowlock) SET U_SupType = '{0}', U_SupWhs = '{1}', U_QtyReq = {2}, U_DueDate = {3}, U_CardCode = '{4}'   , U_UsePrefSup = '{5}', U_SourceWhs = '{6}', U_UseMinOrdQty = '{7}', U_UseOrdrMulti = '{8}', U_Project = '{9}' WHERE Code = '{10}'";
                    // QtyReq goes in unquoted, written with the invariant culture so the SQL text
                    // always uses a decimal point.
                    updQry = string.Format(updQry, EscapeSqlLiteral(rowData.SupType), EscapeSqlLiteral(rowData.Whs), Convert.ToString(rowData.QtyReq, System.Globalization.CultureInfo.InvariantCulture),
                                                    ((DateAndTime.Year(rowData.DueDate) >= 1901)
                                                        ? "'" + rowData.DueDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture) + "'"
                                                        : "null"),
                        EscapeSqlLiteral(rowData.CardCode), EscapeSqlLiteral(rowData.UsePrefSup), EscapeSqlLiteral(rowData.SourceWhs), EscapeSqlLiteral(rowData.UseMin), EscapeSqlLiteral(rowData.UseMult),
                        EscapeSqlLiteral(rowData.Project), EscapeSqlLiteral(_changedRows.GetKey(i).ToString()));
                    // Each row is updated by its own statement with no transaction. If one fails,
                    // earlier rows stay written and the catch skips the clearing and mode change
                    // below.
                    sboQRecSet.DoQuery(updQry);
                    rowData = null;
                }
                // The pending changes are cleared only after every update has succeeded, so a
                // failed batch can be saved again.
                _changedRows.Clear();
                _calsaZo.UpdateStatus("MatlPlanOrderRec Form - Order Recommendation records updated successfully.", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
                // OK mode tells the form that no unsaved edits remain.
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);

            }
            finally
            {
                // Unfreezing in finally keeps the form usable even if an update failed.
                _form.Freeze(false);
                Object argObj = sboQRecSet;
                _calsaZo.ReleaseComObject(ref argObj);
            }

        }

        #endregion

    }
}
