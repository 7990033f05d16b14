/*
 * Computes volume discounts for a list of order rows by querying SAP Business One special-price
 * tables through DI API recordsets, and ticks rows in a form matrix. CalcItemDiscounts drives the
 * pricing: for each row it totals the quantity of all rows with the same partner and item, then
 * chains CheckBpSpecialPricing, CheckItemSpPricingPeriodDiscount and CheckItemVolumeDiscount, each
 * result choosing the next query. Each query helper reads only the first result row and returns
 * false, -1 or "" when nothing matches or an exception goes to HandleException. Each releases its
 * recordset in finally.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;
using SAPbouiCOM;


namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanWhatIfRec
    {
        /// <summary>
        /// Ticks the clSelect checkbox of mtxOrdRec for each entry of rows equal to "Y"; list index
        /// i maps to matrix row i + 1.
        /// </summary>
        private void MarkSelectedItems(List<string> rows)
        {
            Matrix mtx = null;
            try
            {
                // Freezing suspends redraw while cells change; the finally block unfreezes even
                // after an error, so the form never stays frozen.
                _form.Freeze(true);

                mtx = (Matrix)_form.Items.Item("mtxOrdRec").Specific;

                checked
                {
                    // rows needs at least VisualRowCount entries; a shorter list throws on the
                    // first missing index, which is handled below after earlier rows were already
                    // ticked.
                    int selectedCount = mtx.VisualRowCount;
                    for (int row = 1; row <= selectedCount; row++)
                    {
                        // Only sets Checked to true, so rows that are not "Y" keep whatever state
                        // they already had.
                        if (rows[row - 1] == "Y")
                            ((CheckBox)mtx.Columns.Item("clSelect").Cells.Item(row).Specific).Checked = true;
                    }

                }
                
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
            }
            finally
            {
                _form.Freeze(false);
                object comObject = mtx;
                _calsaZo.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Replaces Discount on rows whose partner and item recur in the list with the volume
        /// discount for their combined quantity, or -1 when a price period exists but no volume
        /// tier applies.
        /// </summary>
        private void CalcItemDiscounts(ref List<ProcessRows> rows)
        {
            double cardDiscount;
            double itemVolDiscount;
            double itemDiscount;
            double discount;
            Int32 listNum;
            Int32 nQty;
            Int32 lineNum;
            

            try
            {
                int iMax2 = rows.Count - 1;
                // Overflow in the quantity sums throws here and goes to HandleException, leaving
                // rows before the failing one already updated.
                checked
                {
                    for (int count = 0; count <= iMax2; count++)
                    {
                        // Rows with Discount 0 are skipped. Because every matching row is
                        // overwritten below, a group that resolves to 0 is not revisited, while a
                        // group that resolves otherwise is recomputed to the same value on its
                        // other rows.
                        if (rows[count].Discount != 0)
                        {
                            ProcessRows row;
                            cardDiscount = 0;
                            itemDiscount = 0;
                            itemVolDiscount = 0;
                            discount = 0;

                            listNum = 0;
                            // Example: rows for the same partner and item with OrdQty 5 and 3 give
                            // nQty 8 for each of them; the row's own quantity is counted once here
                            // and the loop adds only the others.
                            nQty = (int)Math.Round(rows[count].OrdQty);
                            int iMax3 = rows.Count - 1;
                            for (int count2 = 0; count2 <= iMax3; count2++)
                            {
                                if (count2 != count)
                                {
                                    if (rows[count].CardCode == rows[count2].CardCode && rows[count].ItemCode == rows[count2].ItemCode)
                                        nQty = nQty + (int)Math.Round(rows[count2].OrdQty);
                                }

                            }

                            // Only true when other rows add quantity; a partner and item that
                            // appear once keep their discount.
                            if (nQty > rows[count].OrdQty)
                            {
                                listNum = _calsaZo.GetBPPriceList(rows[count].CardCode);
                                // cardDiscount is only filled by this call; the result used is the
                                // volume tier below.
                                if (CheckBpSpecialPricing(rows[count].CardCode, rows[count].ItemCode, listNum, ref cardDiscount))
                                {
                                    // With partner special pricing, the period row must belong to
                                    // that partner; today is passed as yyyyMMdd, the form the
                                    // query compares against.
                                    lineNum = CheckItemSpPricingPeriodDiscount(rows[count].ItemCode, listNum, DateTime.Today.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), rows[count].CardCode, ref itemDiscount);
                                    if (lineNum >= 0)
                                    {
                                        // The combined quantity, not the row's own, selects the
                                        // volume tier.
                                        if (CheckItemVolumeDiscount(rows[count].ItemCode, lineNum, nQty, rows[count].CardCode, ref itemVolDiscount))
                                            discount = itemVolDiscount;
                                        else
                                            discount = -1;
                                    }
                                    else
                                        discount = -1;
                                }
                                else
                                {
                                    // Without partner special pricing, the general period row is
                                    // used; if none exists, discount stays 0 and that is written
                                    // to the group.
                                    lineNum = CheckItemSpPricingPeriodDiscount(rows[count].ItemCode, listNum, DateTime.Today.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), "", ref itemDiscount);
                                    if (lineNum >= 0)
                                    {
                                        if (CheckItemVolumeDiscount(rows[count].ItemCode, lineNum, nQty, "", ref itemVolDiscount))
                                            discount = itemVolDiscount;
                                        else
                                            discount = -1;
                                    }
                                }
                                // Writes the same discount to every row of the group, including
                                // the current one, by reading the element, setting Discount and
                                // storing it back.
                                int iMax4 = rows.Count - 1;
                                for (int count2 = 0; count2 <= iMax4; count2++)
                                {
                                    if (rows[count].CardCode == rows[count2].CardCode && rows[count].ItemCode == rows[count2].ItemCode)
                                    {
                                        row = rows[count2];
                                        row.Discount = discount;
                                        rows[count2] = row;
                                    }

                                }
                            }
                        }
                    }

                }
                
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
            } 
        }

        /// <summary>
        /// Returns true and fills discount with the partner's special-price discount for the item
        /// and price list; discount is left unchanged when false is returned.
        /// </summary>
        private bool CheckBpSpecialPricing(string cardCode, string itemCode, int listNum, ref double discount)
        {
            Recordset oRecordSet = null;
            try
            {
                oRecordSet = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // Null codes become empty strings and single quotes are doubled so the values stay
                // inside the SQL literals.
                string sqlCommand = "SELECT Discount FROM dbo.OSPP with (nolock) WHERE CardCode = '" + (cardCode ?? "").Replace("'", "''") + "' AND ItemCode = '" + (itemCode ?? "").Replace("'", "''") + "' AND ListNum = " + listNum;
                oRecordSet.DoQuery(sqlCommand);

                if (oRecordSet.EoF)
                {
                    return false;
                }
                else
                {
                    discount = double.Parse((oRecordSet.Fields.Item("Discount").Value).ToString());
                    return true;
                }
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
                return false;
            }
            finally
            {
                object comObject = oRecordSet;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Returns the LineNum of a special-price period valid on DocDate and fills discount from
        /// that row; -1 means no period, which callers test with lineNum &gt;= 0.
        /// </summary>
        private int CheckItemSpPricingPeriodDiscount(string ItemCode, Int32 ListNum, string DocDate, string CardCode, ref double discount)
        {
            Int32 LineNum;
            Recordset oRecordSet = null;
            try
            {
                oRecordSet = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // A null ToDate is treated as 20991231, so a period without an end date stays
                // valid after its FromDate.
                string sqlCommand = "SELECT TOP 1 LineNum, Discount FROM dbo.SPP1 with (nolock) WHERE ItemCode = '" +
                                    (ItemCode ?? "").Replace("'", "''") + "' AND ListNum = " + ListNum + " AND FromDate <= '" + (DocDate ?? "").Replace("'", "''") +
                                    "' AND isnull(ToDate,'20991231') >= '" + (DocDate ?? "").Replace("'", "''") + "' ";
                // An empty CardCode selects rows whose CardCode starts with '*', the general
                // entries, instead of one partner's rows.
                if (string.IsNullOrEmpty(CardCode))
                    sqlCommand += "AND substring(CardCode,1,1) = '*' ";
                else
                    sqlCommand += "AND CardCode = '" + CardCode.Replace("'", "''") + "' ";
                // With TOP 1, the period with the earliest FromDate among the valid ones wins.
                sqlCommand += "ORDER BY FromDate ";
                oRecordSet.DoQuery(sqlCommand);

                if (oRecordSet.EoF)
                {
                    return -1;
                }
                else
                {
                    discount = double.Parse((oRecordSet.Fields.Item("Discount").Value).ToString());
                    LineNum = int.Parse((oRecordSet.Fields.Item("LineNum").Value).ToString());
                    return LineNum;
                }
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
                return -1;
            }
            finally
            {
                object comObject = oRecordSet;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Fills discount from the highest volume tier of the given period line whose Amount does
        /// not exceed quantity.
        /// </summary>
        private bool CheckItemVolumeDiscount(string itemCode, int lineNum, decimal quantity, string CardCode, ref double discount) 
        {
            Recordset oRecordSet = null;
            try
            {
                oRecordSet = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // lineNum ties the tier to the period row returned by
                // CheckItemSpPricingPeriodDiscount.
                string sqlCommand = "SELECT TOP 1 Discount FROM dbo.SPP2 (nolock) WHERE ItemCode = '" + (itemCode ?? "").Replace("'", "''") + "' AND SPP1LNum = " + lineNum + " AND Amount <= " + quantity + " ";
                if (string.IsNullOrEmpty(CardCode))
                    sqlCommand += "AND substring(CardCode,1,1) = '*' ";
                else
                    sqlCommand += "AND CardCode = '" + CardCode.Replace("'", "''") + "' ";
                // Example: tiers at Amount 5, 10 and 20 with quantity 12 leave 5 and 10;
                // descending order makes TOP 1 pick 10. Quantity below 5 finds no tier and returns
                // false.
                sqlCommand += "ORDER BY Amount DESC";
                oRecordSet.DoQuery(sqlCommand);

                if (oRecordSet.EoF)
                {
                    return false;
                }
                else
                {
                    discount = double.Parse((oRecordSet.Fields.Item("Discount").Value).ToString());
                    return true;
                }
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
                return false;
            }
            finally
            {
                object comObject = oRecordSet;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Returns the partner's alphabetically first Substitute value for the item from OSCN, or
        /// "" when there is none.
        /// </summary>
        private string GetBpCatalogNum(string cardCode, string itemCode)
        {
            Recordset oRecordSet = null;
            try
            {
                oRecordSet = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                // These codes are not null-coalesced; a null code throws here, and the catch
                // returns "".
                string sqlCommand = "SELECT TOP 1 OSCN.Substitute FROM OSCN (nolock) WHERE OSCN.ItemCode = '" + itemCode.Replace("'", "''") +
                                    "' AND OSCN.CardCode = '" + cardCode.Replace("'", "''") + "' ORDER BY Substitute ";
                oRecordSet.DoQuery(sqlCommand);
                if (oRecordSet.EoF)
                {
                    return "";
                }
                else
                {
                    return (oRecordSet.Fields.Item("Substitute").Value).ToString();
                }
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, exc);
                return "";
            }
            finally
            {
                object comObject = oRecordSet;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
        }
    }
}
