/*
 * Declares fetching string-keyed decimal rates for a given date.
 */
using System;
using System.Collections.Generic;

namespace alsaNia.Shared.Interfaces
{
    public interface IExchangeRateController
    {
        Dictionary<string, decimal> GetRatesFromDate(DateTime date);
    }
}
