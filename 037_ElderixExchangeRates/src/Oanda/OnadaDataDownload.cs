using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;

namespace Elderix.ExchangeRates.Oanda
{
    /// <summary>
    /// Downloads the Oanda rate table for a subscriber (the username). Written for this part from
    /// what OnlineExchangeRatesChecker.GetOanda needs: the answer is plain text with one
    /// "CODE,rate" line per currency, each rate being units of that currency per EUR. The request
    /// and answer format are this library's own; stubs/ExchangeRateFeeds serves them.
    /// </summary>
    public class OnadaDataDownload
    {
        private const string RatesUrl = "https://www.oanda.com/rates/{0}.csv?user={1}";

        private readonly string _username;
        private readonly WebProxy _proxy;

        public OnadaDataDownload(string username, WebProxy proxy)
        {
            _username = username;
            _proxy = proxy;
        }

        public Dictionary<string, double> GetRates(OandaRateType rateType)
        {
            if (string.IsNullOrEmpty(_username))
            {
                throw new ExchangeRateException("Oanda needs the username of a subscription");
            }

            var url = OnlineExchangeRatesChecker.FeedUrl(string.Format(RatesUrl, rateType.ToString().ToLowerInvariant(), Uri.EscapeDataString(_username)));
            string content;
            using (var webClient = new WebClient())
            {
                if (_proxy != null)
                {
                    webClient.Proxy = _proxy;
                }
                content = Encoding.UTF8.GetString(webClient.DownloadData(url));
            }

            var rates = new Dictionary<string, double>();
            foreach (var line in content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var fields = line.Split(',');
                rates[fields[0].Trim().ToUpperInvariant()] = Convert.ToDouble(fields[1], CultureInfo.InvariantCulture);
            }
            return rates;
        }
    }
}
