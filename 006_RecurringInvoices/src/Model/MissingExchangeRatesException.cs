/*
 * Thrown when no exchange rate can be read for a currency; Currency names the currency whose rate
 * lookup failed.
 */
namespace RecurringInvoices.Model
{
    using System;

    [Serializable]
    internal class MissingExchangeRatesException : ApplicationException
    {
        private readonly string _currency;

        internal string Currency
        {
            get { return _currency; }
        }

        public MissingExchangeRatesException(string currency)
        {
            _currency = currency;
        }
    }
}
