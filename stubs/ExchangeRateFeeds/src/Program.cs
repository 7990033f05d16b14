// Stand-in (not the real feeds): runs the rate-feed server alone with a few sample rates.
// usage: ExchangeRateFeeds.exe [PORT]; then set EXCHANGE_RATES_FEED_URL to the printed address.
using System;
using System.Threading;

namespace ExchangeRateFeeds
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new FeedServer(args.Length > 0 ? int.Parse(args[0]) : 0);
            foreach (var rate in new[] { "USD=1.08", "GBP=0.85", "DKK=7.46", "CHF=0.94", "JPY=160", "SEK=11.4", "CAD=1.48", "AUD=1.65", "NZD=1.8",
                                         "CZK=25.2", "PLN=4.3", "RUB=98", "BRL=5.9", "MXN=18.5", "GTQ=8.4", "SGD=1.45", "NIS=4", "HUF=390" })
            {
                var parts = rate.Split('=');
                server.UnitsPerEur[parts[0]] = double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
            }
            server.Start();
            Console.WriteLine("EXCHANGE_RATES_FEED_URL=" + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
