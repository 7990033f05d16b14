/*
 * Fills the exchange-code user field of currencies that have neither that field nor an ISO code,
 * deriving the value from the currency code with a few localization-specific symbol mappings.
 */
using System;
using ExchangeRates.LRF;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;

namespace ExchangeRates.Control
{
    public static class CurrencyExtensionController
    {
        public static void CopyCurrencyCodeToB1UpExCode()
        {
            // Rows already holding either code are not selected, so a second run touches only
            // currencies that are still blank.
            string query = string.Format("SELECT CurrCode FROM {0} WHERE ISNULL(U_{1},'') = '' AND ISNULL(ISOCurrCod,'') = ''", "OCRN", "BOY_EXCODE");
            var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query);
            try
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    // Checked on every row; without full rights the method returns at once, and
                    // the finally block still closes the reader.
                    var perm = new B1BOB().GetSystemPermission(UserInformation.CurrentUser.Username, "25");
                    if (perm != BoPermission.boper_Full)
                        return;

                    string sapCurrency = row.GetValueAsString("CurrCode");
                    // Taken before any mapping: the business object is loaded by this upper-cased
                    // original code while the mapped value is written, so '€' is looked up as '€'
                    // and stored as 'EUR'.
                    string sapCurrencyUpper = sapCurrency.ToUpperInvariant();
                    switch (Addon.CurrentDatabaseLocalization)
                    {
                        case "US":
                            if (sapCurrency == "$") sapCurrency = "USD";
                            break;
                        case "CA":
                            if (sapCurrency == "$") sapCurrency = "CAD";
                            break;
                        case "IL":
                            if (sapCurrency == "$") sapCurrency = "USD";
                            if (sapCurrency == "₪") sapCurrency = "NIS";
                            break;
                        case "MX":
                            if (sapCurrency == "MXP") sapCurrency = "MXN";
                            break;
                        case "RU":
                            if (sapCurrency == "руб") sapCurrency = "RUB";
                            else if (sapCurrency == "Ft") sapCurrency = "HUF";
                            else if (sapCurrency == "$") sapCurrency = "USD";
                            break;
                    }

                    // These mappings run after the switch, under any localization.
                    if (sapCurrency == "CAN") sapCurrency = "CAD";

                    if (sapCurrency == "€") sapCurrency = "EUR";

                    var currencyBO = B1BusinessObjects.Currencies.GetByKey(sapCurrencyUpper);
                    // If no currency is found for the key, the row is skipped.
                    if (currencyBO != null)
                    {
                        currencyBO.UserFields.Fields.Item("U_BOY_EXCODE").Value = sapCurrency;
                        currencyBO.Update();
                    }
                }
            }
            finally
            {
                reader.Close();
            }
        }
    }
}
