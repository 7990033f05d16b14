/*
 * An exception whose message joins texts from Translation with the currency and the missing date,
 * which is formatted as four-digit year, month and day.
 */
using System;

using alsaNia.Shared.LRF;

namespace alsaNia.Shared.Model
{
    public class ExchangeRatesMissingException : Exception
    {
        public ExchangeRatesMissingException(DateTime missingDate, string currency) : base(string.Format(
            "{0}: {1} {2}: {3}. {4}",
            Translation.ExchangeRateNotSetForCurrency,
            currency,
            Translation.OnDate,
            missingDate.ToString("yyyy-MM-dd"),
            Translation.PleaseUpdateExchangeRateAndTryAgain))
        {
        }
    }
}
