namespace Elderix.ExchangeRates
{
    /// <summary>
    /// The rate providers OnlineExchangeRatesChecker can load from. The value is stored as a number
    /// in the configuration (036_ExchangeRates), so each provider keeps its value. 036 names some
    /// providers differently (RateProviderController, Module.SetupFields); those names are
    /// synonyms sharing the value of the provider they mean.
    /// </summary>
    public enum ExchangeRatesProvider
    {
        NationalBankDk = 0,
        EuropeanCentralBank = 1,
        BankOfIsrael = 2,
        WestPacNz = 3,
        BankOfCanada = 4,
        CzechNationalBank = 5,
        Nordea = 6,
        ReserveBankOfAustralia = 7,
        FederalTaxadministrationSwitzerland = 8,
        // 036's configuration form shows the credentials button and opens the subscription dialog for
        // sources 9 and 18 only (View/ConfigurationForm.cs), and only Oanda needs credentials, so
        // Oanda's two rates hold 9 and 18. No code decides the numbers of the other providers: they
        // keep the order of OnlineExchangeRatesChecker's switch, the two that would stand at 9 and
        // 18 taking 10 and 11.
        OandaAsk = 9,
        FederalTaxadministrationSwitzerlandDaily = 10,
        HmRevenueAndCustoms = 11,
        Banxico = 12,
        Banguat = 13,
        CentralBankOfRussia = 14,
        BrazilianCentralBankPurchaseRate = 15,
        BrazilianCentralBankSalesRate = 16,
        NationalBankOfPoland = 17,
        OandaBid = 18,
        MonetaryAuthorityOfSingapore = 19,

        // Names used by 036_ExchangeRates/src/Control/RateProviderController.cs
        NationalBankOfDenmark = NationalBankDk,
        WestpacNewZealand = WestPacNz,
        FederalTaxAdministrationSwitzerland = FederalTaxadministrationSwitzerland,
        FederalTaxAdministrationSwitzerlandDaily = FederalTaxadministrationSwitzerlandDaily,
        BancoDeMexico = Banxico,
        BancoDeGuatemala = Banguat,
        CentralBankOfTheRussianFederation = CentralBankOfRussia,
        BancoCentralDoBrasilPurchaseRate = BrazilianCentralBankPurchaseRate,
        BancoCentralDoBrasilSalesRate = BrazilianCentralBankSalesRate,
        HMRevenueAndCustomsMonthly = HmRevenueAndCustoms,
        Oanda = OandaAsk,

        // Names used by 036_ExchangeRates/src/Module.cs (default source by database localization)
        ECB = EuropeanCentralBank,
        Denmark = NationalBankDk,
        OANDA = OandaAsk,
        Finland = Nordea,
        AusFinanStats = ReserveBankOfAustralia,
        NewZealandFinanStats = WestPacNz,
        CanadaFinanStats = BankOfCanada,
        CzechRepublic = CzechNationalBank,
        Switzerland = FederalTaxadministrationSwitzerland
    }
}
