/*
 * Gives display names for ExchangeRatesProvider values, keyed by each member's integer value
 * written as a decimal string. GetValidValues builds the full table on every call, so each caller
 * gets a new dictionary it can change without affecting others. GetProviderName builds that table,
 * converts the provider to the same string form and looks it up. A provider with no entry gets the
 * text "Unknown".
 */
using System;
using System.Collections.Generic;
using Elderix.ExchangeRates;

namespace ExchangeRates.Control
{
    public class RateProviderController
    {
        public string GetProviderName(ExchangeRatesProvider provider)
        {
            var values = GetValidValues();
            // Convert.ToInt32 reads the enum's numeric value, so a member whose value is 3 is
            // looked up under the key "3", the same form GetValidValues uses.
            string key = Convert.ToInt32(provider).ToString();
            if (values.ContainsKey(key))
            {
                return values[key];
            }
            // Reached for any enum member that has no entry in the table below, or for a cast
            // number that matches no member.
            return "Unknown";
        }

        public Dictionary<string, string> GetValidValues()
        {
            // Keys come from the numeric values, so two members that share a value would make this
            // initializer throw ArgumentException on the duplicate key. Adding a provider to the
            // enum without adding it here gives it the name "Unknown".
            return new Dictionary<string, string>
                        {
                            { Convert.ToInt32(ExchangeRatesProvider.EuropeanCentralBank).ToString(), "European Central Bank"},
                            { Convert.ToInt32(ExchangeRatesProvider.NationalBankOfDenmark).ToString() , "National Bank of Denmark"},
                            { Convert.ToInt32(ExchangeRatesProvider.BankOfIsrael).ToString(), "Bank of Israel"},
                            { Convert.ToInt32(ExchangeRatesProvider.WestpacNewZealand).ToString(), "Westpac (NZ)"},
                            { Convert.ToInt32(ExchangeRatesProvider.BankOfCanada).ToString(), "Bank of Canada"},
                            { Convert.ToInt32(ExchangeRatesProvider.CzechNationalBank).ToString(), "Czech National Bank"},
                            { Convert.ToInt32(ExchangeRatesProvider.Nordea).ToString(), "Nordea"},
                            { Convert.ToInt32(ExchangeRatesProvider.ReserveBankOfAustralia).ToString(), "Reserve Bank Of Australia"},
                            { Convert.ToInt32(ExchangeRatesProvider.FederalTaxAdministrationSwitzerland).ToString(), "Federal Tax administration (Switzerland) [Monthly]"},
                            { Convert.ToInt32(ExchangeRatesProvider.FederalTaxAdministrationSwitzerlandDaily).ToString(), "Federal Tax administration (Switzerland) [Daily]"},
                            { Convert.ToInt32(ExchangeRatesProvider.BancoDeMexico).ToString(), "Banco De México"},
                            { Convert.ToInt32(ExchangeRatesProvider.BancoDeGuatemala).ToString(), "Banco De Guatemala"},
                            { Convert.ToInt32(ExchangeRatesProvider.CentralBankOfTheRussianFederation).ToString(), "Central Bank of Russia"},
                            { Convert.ToInt32(ExchangeRatesProvider.BancoCentralDoBrasilPurchaseRate).ToString(), "Banco Central do Brasil (Purchase rate)"},
                            { Convert.ToInt32(ExchangeRatesProvider.BancoCentralDoBrasilSalesRate).ToString(), "Banco Central do Brasil (Sales rate)"},
                            { Convert.ToInt32(ExchangeRatesProvider.NationalBankOfPoland).ToString(), "National Bank of Poland"},
                            { Convert.ToInt32(ExchangeRatesProvider.HMRevenueAndCustomsMonthly).ToString(), "HM Revenue & Customs (UK) [Monthly]"},
                            { Convert.ToInt32(ExchangeRatesProvider.MonetaryAuthorityOfSingapore).ToString(), "Monetary Authority Of Singapore"}, 
                            { Convert.ToInt32(ExchangeRatesProvider.Oanda).ToString(), "Oanda (Ask) [Requires subscription]"},
                            { Convert.ToInt32(ExchangeRatesProvider.OandaBid).ToString(), "Oanda (Bid) [Requires subscription]"}
                        };

        }
    }
}
