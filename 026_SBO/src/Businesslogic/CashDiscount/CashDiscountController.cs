/*
 * Loads cash discount terms from the database and applies them to a document in three steps.
 * GetCashDiscounts builds one CashDiscount per payment-terms group together with its lines.
 * CalculateCashDiscount picks the percentage valid on a given date, and
 * GetTotalPaymentApplyingCashDiscount turns that percentage into the amount to pay. The methods
 * are static and share no state: the caller passes the list from the first into the second, and
 * the second's result into the third.
 */
using System;
using System.Collections.Generic;
using SBO.DataAccess;
using System.Linq;
using System.Text;

namespace SBO.Businesslogic.CashDiscount
{
    public class CashDiscountController
    {
        public static List<CashDiscount> GetCashDiscounts()
        {
            var sql = new StringBuilder();

            // Each row is one discount line joined to its terms group (OCTG) and its header
            // (OCDC), so the header columns repeat on every line of a group. The inner joins drop
            // groups that have no discount code.
            sql.AppendFormat(" SELECT ");
            sql.AppendFormat(" T1.GroupNum,");
            sql.AppendFormat(" T3.Freight,");
            sql.AppendFormat(" T2.NumOfDays,");
            sql.AppendFormat(" T2.Discount,");
            sql.AppendFormat(" T2.[Day],");
            sql.AppendFormat(" T2.[Month],");
            sql.AppendFormat(" T3.ByDate, ");
            sql.AppendFormat(" T3.BaseDate ");
            sql.AppendFormat(" FROM OCTG T1 ");
            sql.AppendFormat(" JOIN CDC1 T2 ON T1.DiscCode = T2.CdcCode ");
            sql.AppendFormat(" JOIN OCDC T3 ON T2.CdcCode = T3.Code ");

            var returnValue = new List<CashDiscount>();

            using (var dr = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql.ToString()))
            {
                foreach (var aRow in dr.Rows)
                {
                    var groupNum = aRow.GetValueAsInteger("GroupNum");
                    var numOfDays = aRow.GetValueAsInteger("NumOfDays");
                    var freight = aRow.GetValueAsBoolean("Freight");
                    var discount = aRow.GetValueAsDecimal("Discount");
                    var day = aRow.GetValueAsInteger("Day");
                    var month = aRow.GetValueAsInteger("Month");
                    var byDate = aRow.GetValueAsBoolean("ByDate");
                    var baseDate = aRow.GetValueAsString("BaseDate");

                    CashDiscountBasedOn cashDiscountBasedOn;
                    // Maps the header's BaseDate code to the date the deadlines count from. Any
                    // other code throws and stops the whole load.
                    switch (baseDate)
                    {
                        case "P":
                            cashDiscountBasedOn = CashDiscountBasedOn.PostingDate;
                            break;
                        case "S":
                            cashDiscountBasedOn = CashDiscountBasedOn.SystemDate;
                            break;
                        case "T":
                            cashDiscountBasedOn = CashDiscountBasedOn.DocumentDate;
                            break;
                        default:
                            throw new ArgumentException("baseDate");
                    }

                    // Groups rows by GroupNum. A group's first row creates the CashDiscount from
                    // that row's header values, and every later row only adds a line. Both lookups
                    // scan the list once per row.
                    if (returnValue.All(x => x.GroupNum != groupNum))
                    {
                        returnValue.Add(new CashDiscount(groupNum, byDate, cashDiscountBasedOn, freight));
                    }
                    returnValue.First(x => x.GroupNum == groupNum).Lines.Add(new CashDiscountLine(numOfDays, discount, day, month));
                }
            }

            return returnValue;
        }

        public static CashDiscountResult CalculateCashDiscount(List<CashDiscount> cashDiscounts, DateTime dateToCheckCashDiscountFor, CashDiscountDocumentData documentData)
        {
            // A document already past due gets discount 0 and no freight flag. This compares
            // against the real current day, not against dateToCheckCashDiscountFor.
            if (documentData.DocDueDate < DateTime.Today)
            {
                return new CashDiscountResult(0, false);
            }

            decimal discount = 0;
            var includeFreight = false;

            // If no group matches PaymentTerms, the result stays discount 0 with freight excluded.
            var theCashDiscount = cashDiscounts.FirstOrDefault(x => x.GroupNum == documentData.PaymentTerms);
            if (theCashDiscount != null)
            {
                includeFreight = theCashDiscount.Freight;
                
                DateTime baseDate;
                switch (theCashDiscount.CashDiscountBasedOn)
                {
                    case CashDiscountBasedOn.PostingDate: baseDate = documentData.PostingDate; break;
                    case CashDiscountBasedOn.DocumentDate: baseDate = documentData.DocumentDate; break;
                    case CashDiscountBasedOn.SystemDate: baseDate = documentData.SystemDate; break;
                    default: throw new ArgumentOutOfRangeException();
                }

                // By-date terms put each line's deadline at the first of the base date's month,
                // plus Month months, plus Day days. For example, Month 1 and Day 10 give the 11th
                // of the following month.
                if (theCashDiscount.ByDate)
                {
                    // The first line whose deadline is on or after the checked date wins. If no
                    // line qualifies, the discount stays 0 but includeFreight keeps the group's
                    // setting.
                    foreach(var aLine in theCashDiscount.Lines)
                    {
                        var startOfPeriod = new DateTime(baseDate.Year, baseDate.Month, 1);
                        if (startOfPeriod.AddMonths(aLine.Month).AddDays(aLine.Day) >= dateToCheckCashDiscountFor)
                        {
                            discount = aLine.Discount;
                            break;
                        }
                    }
                }
                else
                {
                    foreach(var aLine in theCashDiscount.Lines)
                    {
                        // Day-count terms accept payment up to and including baseDate plus
                        // NumberOfDays. For example, 10 days from the base date still qualifies on
                        // the tenth day.
                        if (baseDate.AddDays(aLine.NumberOfDays) >= dateToCheckCashDiscountFor)
                        {
                            discount = aLine.Discount;
                            break;
                        }
                    }
                }
            }

            return new CashDiscountResult(discount, includeFreight);
        }

        /// <summary>
        /// Subtracts the discount amount from the full balance due. The discount is computed on the
        /// balance without VAT, and also without freight unless IncludeFreight. Freight is moved
        /// toward zero, so negative (credit) balances work too. Example: balance 1190, freight 100,
        /// VAT 190 and 2% give (1190 − 100 − 190) × 0.02 = 18, so 1172 is paid.
        /// </summary>
        public static decimal GetTotalPaymentApplyingCashDiscount(CashDiscountResult cashDiscount, decimal documentBalanceDue, decimal documentFreight, decimal documentVatSum)
        {
            // Saved because documentBalanceDue is reduced below, while the discount must come off
            // the full amount.
            var originalBalanceDue = documentBalanceDue;
            
            if (!cashDiscount.IncludeFreight)
            {
                if (documentBalanceDue < 0)
                {
                    documentBalanceDue += documentFreight;
                }
                else
                {
                    documentBalanceDue -= documentFreight;
                }
            }

            // Discount is a percentage, hence the division by 100. A discount of 0 returns the
            // balance unchanged.
            var cashDiscountExVat = (documentBalanceDue - documentVatSum) * (cashDiscount.Discount / 100);

            return originalBalanceDue - cashDiscountExVat;
        }
    }
}
