/*
 * Checks OnlineExchangeRatesChecker against a local FeedServer that one class fixture starts for
 * every test in the class. The server is seeded with a table of units per one EUR and one Oanda
 * subscriber, and its base URL is placed in EXCHANGE_RATES_FEED_URL. Each test builds a checker
 * for a local currency and a provider, then compares its answer with the cross rate worked out
 * from the same table, within a relative tolerance. The server is shared, so a test that changes
 * its state puts it back in a finally block.
 */
using System;
using Elderix.ExchangeRates;
using ExchangeRateFeeds;
using Xunit;

namespace Elderix.ExchangeRates.Tests
{
    /// <summary>Starts the rate-feed stand-in once and points every provider at it.</summary>
    public sealed class FeedFixture : IDisposable
    {
        public readonly FeedServer Server = new FeedServer();

        public FeedFixture()
        {
            foreach (var rate in new[] { "USD=1.08", "GBP=0.85", "DKK=7.46", "CHF=0.94", "JPY=160", "CAD=1.48", "AUD=1.65", "NZD=1.8", "CZK=25.2",
                                         "PLN=4.3", "RUB=98", "BRL=5.9", "MXN=18.5", "GTQ=8.4", "SGD=1.45", "NIS=4",
                                         // the Singapore provider asks for each of these
                                         "CAN=1.48", "IND=90", "INR=90", "CNY=7.8", "HKD=8.4", "KRW=1450", "MYR=5", "TWD=34",
                                         "PHP=61", "QAR=3.9", "SAR=4", "THB=38", "AED=3.95", "VND=27000" })
            {
                var parts = rate.Split('=');
                // The rate is parsed with the invariant culture so the dot is always the decimal
                // point. Under a culture that uses the dot for grouping, "1.08" could read as 108.
                Server.UnitsPerEur[parts[0]] = double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
            }
            // Only this name is a subscriber. The refusal test relies on "someone" and an omitted
            // user both being outside this set.
            Server.OandaSubscribers.Add("subscriber");
            Server.Start();
            Environment.SetEnvironmentVariable("EXCHANGE_RATES_FEED_URL", Server.BaseUrl);
        }

        public void Dispose()
        {
            Server.Dispose();
        }
    }

    public class OnlineExchangeRatesCheckerTests : IClassFixture<FeedFixture>
    {
        private readonly FeedServer _server;

        public OnlineExchangeRatesCheckerTests(FeedFixture fixture)
        {
            _server = fixture.Server;
        }

        /// <summary>local currency per 1 wanted currency, from the stand-in's table</summary>
        private double Expected(string local, string wanted)
        {
            // Both table values are per EUR, so their ratio gives local units per wanted unit. For
            // example, DKK 7.46 / USD 1.08 ≈ 6.907 DKK per USD.
            return _server.UnitsPerEur[local] / _server.UnitsPerEur[wanted];
        }

        private static void AssertClose(double expected, double actual)
        {
            // Comparing the ratio rather than the difference keeps the same ±0.02% for small and
            // large rates alike. For 6.907 it accepts about 6.9056 to 6.9084.
            Assert.InRange(actual / expected, 1 - 2e-4, 1 + 2e-4);
        }

        [Theory]
        [InlineData(ExchangeRatesProvider.NationalBankDk, "DKK", 0)]
        [InlineData(ExchangeRatesProvider.EuropeanCentralBank, "DKK", 0)]
        [InlineData(ExchangeRatesProvider.BankOfIsrael, "NIS", 0)]
        [InlineData(ExchangeRatesProvider.WestPacNz, "NZD", 0)]
        [InlineData(ExchangeRatesProvider.BankOfCanada, "CAD", 0)]
        [InlineData(ExchangeRatesProvider.CzechNationalBank, "CZK", 0)]
        [InlineData(ExchangeRatesProvider.Nordea, "DKK", 0)]
        [InlineData(ExchangeRatesProvider.ReserveBankOfAustralia, "AUD", 0)]
        [InlineData(ExchangeRatesProvider.FederalTaxadministrationSwitzerland, "CHF", 0)]
        [InlineData(ExchangeRatesProvider.FederalTaxadministrationSwitzerlandDaily, "CHF", 0)]
        [InlineData(ExchangeRatesProvider.OandaAsk, "EUR", -1)]
        [InlineData(ExchangeRatesProvider.OandaBid, "EUR", 1)]
        [InlineData(ExchangeRatesProvider.Banxico, "MXN", 0)]
        [InlineData(ExchangeRatesProvider.Banguat, "GTQ", 0)]
        [InlineData(ExchangeRatesProvider.CentralBankOfRussia, "RUB", 0)]
        [InlineData(ExchangeRatesProvider.BrazilianCentralBankPurchaseRate, "BRL", -1)]
        [InlineData(ExchangeRatesProvider.BrazilianCentralBankSalesRate, "BRL", 1)]
        [InlineData(ExchangeRatesProvider.NationalBankOfPoland, "PLN", 0)]
        [InlineData(ExchangeRatesProvider.HmRevenueAndCustoms, "GBP", 0)]
        [InlineData(ExchangeRatesProvider.MonetaryAuthorityOfSingapore, "SGD", 0)]
        public void Provider_feed_is_loaded_and_answers_GetRate(ExchangeRatesProvider provider, string local, int spreadSign)
        {
            var checker = new OnlineExchangeRatesChecker(local, provider, null, "subscriber");

            // Oanda ask/bid and the Brazilian purchase/sales rates lie the spread below/above the mid rate.
            var expected = provider == ExchangeRatesProvider.OandaAsk || provider == ExchangeRatesProvider.OandaBid
                ? Expected(local, "USD") / (1 + spreadSign * FeedServer.Spread)
                : Expected(local, "USD") * (1 + spreadSign * FeedServer.Spread);
            // Oanda divides by (1 + sign·Spread) while the Brazilian rows multiply. So OandaAsk,
            // with sign -1, comes out above the mid rate, and OandaBid comes out below it.
            AssertClose(expected, checker.GetRate("USD"));
        }

        [Fact]
        public void Quotes_per_100_units_are_scaled_to_one_unit()
        {
            var checker = new OnlineExchangeRatesChecker("CZK", ExchangeRatesProvider.CzechNationalBank, null);

            // The code is given in lower case. The expected value is 25.2 / 160 = 0.1575 CZK per
            // JPY; a quote left per 100 units would be 15.75 and fail the tolerance.
            AssertClose(Expected("CZK", "JPY"), checker.GetRate("jpy"));
        }

        [Fact]
        public void GetRate_rounds_only_when_decimals_are_given()
        {
            var checker = new OnlineExchangeRatesChecker("DKK", ExchangeRatesProvider.ECB, null);

            // DKK per JPY is 7.46 / 160 = 0.046625, which rounds to 0.047 with 3 decimals. The
            // call without decimals must return the unrounded value, so it differs from 0.047.
            Assert.Equal(Math.Round(Expected("DKK", "JPY"), 3), checker.GetRate("JPY", 3));
            Assert.NotEqual(Math.Round(Expected("DKK", "JPY"), 3), checker.GetRate("JPY"));
        }

        [Fact]
        public void Unknown_currencies_are_refused()
        {
            var checker = new OnlineExchangeRatesChecker("DKK", ExchangeRatesProvider.EuropeanCentralBank, null);

            // Codes are matched regardless of case, and XYZ is not in the fixture's table.
            Assert.True(checker.IsCurrencySupported("usd"));
            Assert.False(checker.IsCurrencySupported("XYZ"));
            Assert.Throws<ExchangeRateException>(() => checker.GetRate("XYZ"));
            // An unsupported local currency is refused when the checker is built, before any
            // GetRate.
            Assert.Throws<ExchangeRateException>(() => new OnlineExchangeRatesChecker("XYZ", ExchangeRatesProvider.EuropeanCentralBank, null));
        }

        [Fact]
        public void Oanda_refuses_a_user_without_subscription()
        {
            // Oanda checks the user when the checker is built. A name outside the subscriber set
            // throws, and so does no name at all.
            Assert.Throws<ExchangeRateException>(() => new OnlineExchangeRatesChecker("EUR", ExchangeRatesProvider.OandaAsk, null, "someone"));
            Assert.Throws<ExchangeRateException>(() => new OnlineExchangeRatesChecker("EUR", ExchangeRatesProvider.OandaAsk, null));
        }

        [Fact]
        public void Brazilian_rates_fall_back_to_the_last_published_day()
        {
            // Today and yesterday get no Brazilian publication. The expected value is still the
            // table's sales rate, so the checker must reach back to an earlier day that has one.
            _server.BrazilUnpublishedDays.Add(DateTime.Today);
            _server.BrazilUnpublishedDays.Add(DateTime.Today.AddDays(-1));
            try
            {
                var checker = new OnlineExchangeRatesChecker("BRL", ExchangeRatesProvider.BrazilianCentralBankSalesRate, null);

                AssertClose(Expected("BRL", "USD") * (1 + FeedServer.Spread), checker.GetRate("USD"));
            }
            finally
            {
                // This is cleared in finally because the fixture's server is shared by every test
                // in this class.
                _server.BrazilUnpublishedDays.Clear();
            }
        }
    }
}
