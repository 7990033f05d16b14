/*
 * Loads the exchange rates for one day from ORTT into a dictionary keyed by currency code.
 */
using System;
using System.Collections.Generic;
using alsaNia.Shared.Interfaces;
using SBO.DataAccess;

namespace alsaNia.Shared.Control.Helpers
{
    public class ExchangeRateController : IExchangeRateController
    {
        private readonly IDataAccessController _dataAccessController;

        public ExchangeRateController(IDataAccessController dataAccessController)
        {
            _dataAccessController = dataAccessController;
        }

        public Dictionary<string, decimal> GetRatesFromDate(DateTime date)
        {
            var rates = new Dictionary<string, decimal>();
            DataLayerCommand cmd = new DataLayerCommand("SELECT Currency, Rate FROM ORTT WHERE RateDate = @RateDate");
            // The date is sent as a yyyy-MM-dd string, so its time of day is dropped.
            cmd.AddParameter("@RateDate", date.ToString("yyyy-MM-dd"));
            using (var reader = _dataAccessController.Instance.GetRecords(cmd))
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    // No rows gives an empty dictionary. A currency that appears twice for the
                    // date makes Dictionary.Add throw ArgumentException.
                    rates.Add(row.GetValueAsString("Currency"), row.GetValueAsDecimal("Rate"));
                }
            }
            return rates;
        }
    }
}
