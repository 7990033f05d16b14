/*
 * Sets today's currency rates from the client session when the user has full rights on permission
 * 6, warning on the status bar for each currency not imported and showing a message box on any
 * exception.
 */
using System;
using ExchangeRates.LRF;
using SAPbobsCOM;
using SBO.DI;
using SBO.Enviroment;
using Notification = SBO.UI.Notification;


namespace ExchangeRates.Control
{
    internal class CurrencyRateController
    {
        internal static void SetCurrencyRates()
        {
            try
            {
                var bob = new B1BOB();
                if (bob.GetSystemPermission(UserInformation.CurrentUser.Username, "6") != BoPermission.boper_Full)
                {
                    return;
                }

                // The final false is passed where the server component passes its
                // ServerFillEvenIfThere setting.
                var keyPair = SetCurrencyRatesController.SetCurrencyRates(bob, HandleCurrencyDeviations, Proxy.GetWebProxy(), false);
                foreach (var key in keyPair)
                {
                    if (!key.Value)
                    {
                        Notification.StatusbarWarning(string.Format(Translation.RatesForNotImportedDueToDeviations, key.Key));
                    }
                }
            }
            catch (Exception ex)
            {
                Notification.MessageBox(ex.Message + " - " + Translation.PleaseEnsureThatIsoCurrencyCodesAreSpecified);
            }
        }

        private static bool HandleCurrencyDeviations(string sapCurrency, double rateForToday, double lastRate)
        {
            // The user's answer is returned; the difference shown is the absolute gap, e.g. last
            // 1.10 and today 1.25 show 0.15.
            return Notification.Prompt(string.Format(Translation.TheRateOfCurrencyDeviatesByTodayVsLastRateProceedAnyway, sapCurrency, Math.Abs((lastRate - rateForToday)), rateForToday, lastRate));
        }
    }
}
