/*
 * Fills the exchange-rate table for every day of a period with today's rates. It reads today's
 * rows from ORTT and the currency and date pairs that already exist in the period. It then walks
 * day by day over the company's currencies and writes today's rate through B1BOB wherever no rate
 * is stored. The local currency and any currency with no rate today are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.DataAccess;
using SBO.DI;

namespace DemoDataCreator.Control.Helpers
{
    public class CurrencyRatesHelper
    {
        public void ForceSetCurrencyRatesInPeriod(DateTime start, DateTime end)
        {
            // Today's rates are the only source, so a currency with no row for today gets no rates
            // anywhere in the period.
            var command = new DataLayerCommand(@"SELECT T0.Rate, T0.Currency FROM ORTT T0 WHERE T0.RateDate = @Today");
            command.AddParameter("@Today", DateTime.Today);
            var instance = DatabaseAccessController.Instance;
            var todaysCurrencyRates = new Dictionary<string, double>();
            using (var reader = instance.GetRecords(command))
            {
                foreach (var dataLayerReaderRow in reader.Rows)
                {
                    todaysCurrencyRates.Add(
                        dataLayerReaderRow.GetValueAsString("Currency"),
                        dataLayerReaderRow.GetValueAsDouble("Rate")
                        );
                }
            }
            var localCurrency = SBO.Businesslogic.B1CompanyInfo.GetCompanyInfo().LocalCurrency;
            // Loaded once before the loop, so rates written during the loop are not added to this
            // list.
            var alreadyPresent = GetCurrencyDatesAlreadySet(start, end);
            var currencies = SBO.Businesslogic.Currencies.GetCurrencies();
            var b1Bob = new B1BOB();
            // The end day is excluded. With end three days after start, rates are written for
            // start, start plus one day and start plus two days.
            while (start < end)
            {
                // The match against alreadyPresent uses exact DateTime equality, so a stored rate
                // is only recognised when start has the same time of day as RateDate.
                foreach (var b1Currency in currencies)
                {
                    //NOTE: check against date is because sap is not able to return exact tenor, so it returns to day's rate
                    if (
                        alreadyPresent.Any(
                            x => x.Currency == b1Currency.CurrencyCode && x.Date == start)
                        || localCurrency == b1Currency.CurrencyCode
                        || !todaysCurrencyRates.ContainsKey(b1Currency.CurrencyCode)) continue;
                    var rateObject = todaysCurrencyRates[b1Currency.CurrencyCode];
                    b1Bob.SetCurrencyRate(b1Currency.CurrencyCode, start, rateObject, true);
                }
                start = start.AddDays(1);
            }
            GC.Collect();
        }


        /// <summary>
        /// Returns every currency and date pair stored with a RateDate from start through end,
        /// since BETWEEN includes both bounds.
        /// </summary>
        private List<CurrencyExistingInDatabase> GetCurrencyDatesAlreadySet(DateTime start, DateTime end)
        {
            var returnValue = new List<CurrencyExistingInDatabase>();
            var instance = DatabaseAccessController.Instance;
            const string queryString = @"SELECT T0.RateDate, T0.Currency FROM ORTT T0 WHERE T0.RateDate BETWEEN @Start AND @End";
            var command = new DataLayerCommand(queryString);
            command.AddParameter("@Start", start);
            command.AddParameter("@End", end);
            using (var reader = instance.GetRecords(command))
            {
                foreach (var dataLayerReaderRow in reader.Rows)
                {
                    returnValue.Add(new CurrencyExistingInDatabase(dataLayerReaderRow.GetValueAsDateTime("RateDate"), dataLayerReaderRow.GetValueAsString("Currency")));
                }
            }
            return returnValue;
        }

        private class CurrencyExistingInDatabase
        {
            public DateTime Date { get; }
            public string Currency { get; }

            public CurrencyExistingInDatabase(DateTime date, string currency)
            {
                Date = date;
                Currency = currency;
            }
        }
    }
}
