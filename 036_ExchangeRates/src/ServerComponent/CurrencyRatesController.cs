/*
 * Runs the rate import for the server component, passing the configured fill flag, and reports
 * each currency whose rates were not set through the supplied error-mail callback.
 */
using System;
using System.Net;
using ExchangeRates.Control;
using ExchangeRates.Model;
using SBO.DI;

namespace ExchangeRates.ServerComponent
{
    public static class CurrencyRatesController
    {
        public static void SetCurrencyRates(WebProxy proxy, Action<string> sendErrorEmail)
        {
            Config config = ConfigController.GetConfiguration();
            foreach (var keyValue in SetCurrencyRatesController.SetCurrencyRates(new B1BOB(), HandleCurrencyDeviations, proxy, config.ServerFillEvenIfThere))
            {
                if (!keyValue.Value)
                {
                    //Rates arent set, so we send error mail.
                    sendErrorEmail.Invoke(keyValue.Key);
                }
            }
            
        }

        private static bool HandleCurrencyDeviations(string sapCurrency, double rateForToday, double lastRate)
        {
            // No one can answer a prompt on the server, so every deviation gets false.
            return false;
        }
    }
}
