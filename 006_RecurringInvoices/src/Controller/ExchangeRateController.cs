/*
 * Checks that an exchange rate exists on the invoice date for every foreign currency used by the
 * active templates due on a given month and day. It throws MissingExchangeRatesException naming
 * the first currency whose rate lookup fails. Two queries fill a map of ExchangeRateHeaderCheck
 * objects: the first loads each template's header currency, and the second attaches the non-local
 * line currencies of the same templates. The map is then walked, and the company's system currency
 * is checked last when it differs from the local currency.
 */
namespace RecurringInvoices.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    using Elderix.Utilities;

    using SBO.Businesslogic;
    using SBO.DataAccess;
    using SBO.DI;
    using SBO.Logging;

    using RecurringInvoices.Model;

    public static class ExchangeRateController
    {
        public static void CheckForMissingExchangeRates(DateTime invoiceDate, int invoiceTemplateMonth, int invoiceTemplateDay)
        {
            var companyInfo = B1CompanyInfo.GetCompanyInfo();

            var sql = new SqlBuilder();

            sql.AppendFormat("SELECT");
            sql.AppendFormat("T0.DocEntry,");
            sql.AppendFormat("T0.U_{0}", "BOY_CUR");
            sql.AppendFormat("FROM [@{0}] T0", "BOY_ABON");
            sql.AppendFormat("WHERE " + DueInvoiceController.MonthSqlCondition(invoiceTemplateMonth) + " AND ");
            sql.AppendFormat("T0.U_BOY_DAG='" + invoiceTemplateDay + "' AND ");
            sql.AppendFormat("T0.U_BOY_AKT='Y' ");
            sql.AppendFormat("ORDER BY T0.U_BOY_FP");

            // Keyed by template DocEntry. The line query below indexes straight into it, which
            // works because its subquery repeats the header query's month, day and active
            // conditions.
            var invoiceTemplatesMap = new Dictionary<int, ExchangeRateHeaderCheck>();

			using (var dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql.ToString()))
            {
				foreach (var row in dataLayerReader.Rows)
				{
					var docEntry = row.GetValueAsInteger("DocEntry");

					var headerCurrency = row.GetValueAsString("U_BOY_CUR");

					invoiceTemplatesMap.Add(docEntry, new ExchangeRateHeaderCheck(docEntry, headerCurrency));
				}
			}			

            // A new builder is needed because the first one still holds the header query.
            sql = new SqlBuilder();

            sql.AppendFormat("SELECT");
            sql.AppendFormat("DocEntry,");
            sql.AppendFormat("U_{0}", "BOY_CUR");
            sql.AppendFormat("FROM [@{0}]", "BOY_ABON_LINES");
            sql.AppendFormat("WHERE DocEntry IN(");
            sql.AppendFormat("SELECT");
            sql.AppendFormat("T0.DocEntry");
            sql.AppendFormat("FROM [@{0}] T0", "BOY_ABON");
            sql.AppendFormat("WHERE " + DueInvoiceController.MonthSqlCondition(invoiceTemplateMonth) + " AND ");
            sql.AppendFormat("T0.U_BOY_DAG='" + invoiceTemplateDay + "' AND ");
            sql.AppendFormat("T0.U_BOY_AKT='Y' ");
            sql.AppendFormat(")");
            // Only lines whose currency is non-empty and differs from the company's local currency
            // are loaded; the local currency is escaped with PrepareAsSqlValue.
            sql.AppendFormat("AND ISNULL(U_{0},'') <> ''", "BOY_CUR");
            sql.AppendFormat("AND U_{0} <> '{1}'", "BOY_CUR", StringHelper.PrepareAsSqlValue(companyInfo.LocalCurrency ?? string.Empty));

			using (var dataLayerReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql.ToString()))
            {
				foreach (var row in dataLayerReader.Rows)
				{
					var docEntry = row.GetValueAsInteger("DocEntry");

					var currency = row.GetValueAsString("U_BOY_CUR");

					invoiceTemplatesMap[docEntry].Lines.Add(new ExchangeRateLineCheck(currency));
				}
			}

            var b1BOB = new B1BOB();

            foreach (var invoiceTemplate in invoiceTemplatesMap.Values)
            {
                // Blank header currencies and the local currency need no rate. A COMException from
                // GetCurrencyRate is treated as a missing rate: it is logged with the template
                // DocEntry and rethrown as MissingExchangeRatesException, which ends the whole
                // check.
                if ((!string.IsNullOrWhiteSpace(invoiceTemplate.Currency)) && invoiceTemplate.Currency != companyInfo.LocalCurrency)
                {
                    try
                    {
                        b1BOB.GetCurrencyRate(invoiceTemplate.Currency, invoiceDate);
                    }
                    catch (COMException e)
                    {
                        Log.WriteDefaultLogEntry("RecurringInvoice - Error in Header Level Currency check: Currency='" + invoiceTemplate.Currency + "' DocEntry='" + invoiceTemplate.DocEntry + "' (" + e + ")", LogEntryType.Error);
                        
                        throw new MissingExchangeRatesException(invoiceTemplate.Currency);
                    }
                }

                // Line currencies are checked the same way; with local currency EUR and a template
                // whose header is USD and whose one line is GBP, both USD and GBP are looked up
                // for invoiceDate.
                foreach (var line in invoiceTemplate.Lines)
                {
                    if ((!string.IsNullOrWhiteSpace(line.Currency)) && line.Currency != companyInfo.LocalCurrency)
                    {
                        try
                        {
                            b1BOB.GetCurrencyRate(line.Currency, invoiceDate);
                        }
                        catch (COMException ex)
                        {
                            Log.WriteDefaultLogEntry("RecurringInvoice - Error in Line Level Currency check: Currency='" + line.Currency + "' DocEntry='" + invoiceTemplate.DocEntry + "' (" + ex + ")", LogEntryType.Error);
                            
                            throw new MissingExchangeRatesException(line.Currency);
                        }
                    }
                }
            }

            // When local and system currencies differ, the system currency also needs a rate on
            // the invoice date; this failure is thrown without a log entry.
            if (companyInfo.LocalCurrency != companyInfo.SystemCurrency)
            {
                try
                {
                    b1BOB.GetCurrencyRate(companyInfo.SystemCurrency, invoiceDate);
                }
                catch (COMException)
                {
                    throw new MissingExchangeRatesException(companyInfo.SystemCurrency);
                }
            }
        }
    }

    /// <summary>
    /// Holds one template's DocEntry and header currency together with the line currencies
    /// collected for it.
    /// </summary>
    class ExchangeRateHeaderCheck
    {
        public int DocEntry { get; private set; }
        public string Currency { get; private set; }
        public List<ExchangeRateLineCheck> Lines { get; private set; }

        public ExchangeRateHeaderCheck(int docEntry, string currency)
        {
            DocEntry = docEntry;
            Currency = currency;
            Lines = new List<ExchangeRateLineCheck>();
        }
    }

    class ExchangeRateLineCheck
    {
        public string Currency { get; private set; }

        public ExchangeRateLineCheck(string currency)
        {
            Currency = currency;
        }
    }
}
