using System;

namespace Elderix.ExchangeRates
{
    /// <summary>
    /// Raised when rates cannot be loaded from a provider or a currency is not in the loaded table.
    /// </summary>
    [Serializable]
    public class ExchangeRateException : Exception
    {
        public ExchangeRateException(string message) : base(message) { }

        public ExchangeRateException(string message, Exception inner) : base(message, inner) { }
    }
}
