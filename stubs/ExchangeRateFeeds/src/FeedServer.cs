// Stand-in (not the real feeds): a small HTTP server on 127.0.0.1 that serves the rate feeds
// Elderix.ExchangeRates (037) reads, in the layouts its parsers read, built from the rates it
// holds (UnitsPerEur). A request for "https://host/path?query" arrives as "/host/path?query" when
// EXCHANGE_RATES_FEED_URL is set to BaseUrl.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using HttpStandIn;

namespace ExchangeRateFeeds
{
    public class FeedServer : HttpServer
    {
        /// <summary>Difference of purchase/ask (lower) and sales/bid (higher) prices from the mid price.</summary>
        public const double Spread = 0.001;

        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly NumberFormatInfo Comma = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = "." };

        /// <summary>The rates: units of each currency per 1 EUR (EUR itself is 1).</summary>
        public readonly Dictionary<string, double> UnitsPerEur = new Dictionary<string, double> { { "EUR", 1.0 } };
        /// <summary>Usernames with an Oanda subscription; other users are refused.</summary>
        public readonly HashSet<string> OandaSubscribers = new HashSet<string>();
        /// <summary>Days for which the Brazilian bank has published no closing file.</summary>
        public readonly HashSet<DateTime> BrazilUnpublishedDays = new HashSet<DateTime>();

        public FeedServer(int port = 0) : base(port)
        {
        }

        protected override void Serve(HttpListenerContext context)
        {
            string body;
            int status = 200;
            lock (UnitsPerEur)
            {
                body = Feed(context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.QueryString.Get("currency") ?? context.Request.QueryString.Get("BMXC_canal"),
                            context.Request.QueryString.Get("user"), ref status);
            }
            Reply(context.Response, status, "text/xml; charset=utf-8", body ?? string.Empty);
        }

        /// <summary>units of code per 1 unit of the base currency</summary>
        private double Per(string baseCode, string code)
        {
            return UnitsPerEur[code] / UnitsPerEur[baseCode];
        }

        /// <summary>Quotes for prices below 1 are given per 100 units.</summary>
        private static int Unit(double price)
        {
            return price < 1 ? 100 : 1;
        }

        private IEnumerable<string> Others(string baseCode)
        {
            return UnitsPerEur.Keys.Where(c => c != baseCode).OrderBy(c => c);
        }

        private string Feed(string path, string what, string user, ref int status)
        {
            var host = path.Split('/')[0];
            var file = path.Substring(path.LastIndexOf('/') + 1);
            switch (host)
            {
                case "www.ecb.europa.eu":
                    // The time attribute is always today's date, weekends included, whereas the
                    // ECB publishes its reference rates only on its working days.
                    return "<?xml version=\"1.0\"?><Envelope><subject>Reference rates</subject><Cube><Cube time=\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\">"
                        + string.Concat(Others("EUR").Select(c => "<Cube currency=\"" + c + "\" rate=\"" + Per("EUR", c).ToString("0.######", Inv) + "\"/>"))
                        + "</Cube></Cube></Envelope>";
                case "www.nationalbanken.dk":
                    // DKK per 100 units, Danish number format
                    return "<exchangerates><dailyrates>" + string.Concat(Others("DKK").Select(c =>
                        "<currency code=\"" + c + "\" rate=\"" + (100 * Per(c, "DKK")).ToString("#,##0.0000", Comma) + "\"/>")) + "</dailyrates></exchangerates>";
                case "forex.boi.org.il":
                    return "<CURRENCIES>" + string.Concat(Others("NIS").Select(c =>
                        "<CURRENCY><UNIT>" + Unit(Per(c, "NIS")) + "</UNIT><CURRENCYCODE>" + c + "</CURRENCYCODE><RATE>"
                        + (Unit(Per(c, "NIS")) * Per(c, "NIS")).ToString("0.######", Inv) + "</RATE></CURRENCY>")) + "</CURRENCIES>";
                case "www.westpac.co.nz":
                    return "<fx>" + string.Concat(UnitsPerEur.Keys.OrderBy(c => c).Select(c => "<country code=\"" + c + "\"><rate type=\"buy\">"
                        + (Per("NZD", c) * (1 - Spread)).ToString("0.######", Inv) + "</rate><rate type=\"indicative\">"
                        + Per("NZD", c).ToString("0.######", Inv) + "</rate></country>")) + "</fx>";
                case "www.bankofcanada.ca":
                    return Rss(Others("CAD").Select(c => "<cb:exchangeRate><cb:value>" + Per("CAD", c).ToString("0.######", Inv)
                        + "</cb:value><cb:targetCurrency>" + c + "_CLOSE</cb:targetCurrency></cb:exchangeRate>"));
                case "www.rba.gov.au":
                    return Rss(Others("AUD").Select(c => "<cb:exchangeRate><cb:observation><cb:value>" + Per("AUD", c).ToString("0.######", Inv)
                        + "</cb:value></cb:observation><cb:targetCurrency>" + c + "</cb:targetCurrency></cb:exchangeRate>"));
                case "www.banxico.org.mx":
                    {
                        var code = what == "pagos" ? "USD" : what == "euro" ? "EUR" : null;
                        if (code == null) break;
                        return Rss(new[] { "<cb:exchangeRate><cb:value>" + Per(code, "MXN").ToString("0.######", Inv) + "</cb:value><cb:baseCurrency>" + code
                            + "</cb:baseCurrency><cb:targetCurrency>MXN</cb:targetCurrency></cb:exchangeRate>" });
                    }
                case "secure.mas.gov.sg":
                    {
                        if (what == null || !UnitsPerEur.ContainsKey(what)) break;
                        var unit = Unit(Per(what, "SGD"));
                        return "<rdf:RDF xmlns:rdf=\"urn:stub:rdf\" xmlns:cb=\"urn:stub:cb\"><channel><description>Exchange rates in SGD</description></channel><item><description>"
                            + (unit == 1 ? what : unit + " " + what) + " in SGD</description><cb:statistics><cb:exchangeRate><cb:value>"
                            + (unit * Per(what, "SGD")).ToString("0.######", Inv) + "</cb:value></cb:exchangeRate></cb:statistics></item></rdf:RDF>";
                    }
                case "www.cnb.cz":
                    // The number after the date is always #1 and the country and currency-name
                    // columns are always x, whereas the Czech National Bank's file counts the
                    // year's fixings there and gives the real names.
                    return DateTime.Today.ToString("dd.MM.yyyy") + " #1\nzeme|mena|mnozstvi|kod|kurz\n" + string.Concat(Others("CZK").Select(c =>
                        "x|x|" + Unit(Per(c, "CZK")) + "|" + c + "|" + (Unit(Per(c, "CZK")) * Per(c, "CZK")).ToString("0.000", Comma) + "\n"));
                case "openpages.nordea.com":
                    return "HEADER\nCURRENCY RATES\n" + string.Concat(Others("EUR").Select(c => "VK01" + c + DateTime.Today.ToString("yyyyMMdd") + DateTime.Today.ToString("yyMMdd")
                        + "0001" + c + "EUR" + Nordea(Per("EUR", c)) + Nordea(Per("EUR", c)) + Nordea(Per("EUR", c)) + Nordea(0) + Nordea(0)
                        + "000" + "00000000" + "K" + "\n")) + "END\n";
                case "www.afd.admin.ch":
                    return "<wechselkurse>" + string.Concat(Others("CHF").Select(c => "<devise code=\"" + c.ToLowerInvariant() + "\"><waehrung>"
                        + Unit(Per(c, "CHF")) + " " + c + "</waehrung><kurs>" + (Unit(Per(c, "CHF")) * Per(c, "CHF")).ToString("0.#####", Inv) + "</kurs></devise>")) + "</wechselkurse>";
                case "www.cbr.ru":
                    return "<ValCurs>" + string.Concat(Others("RUB").Select(c => "<Valute><CharCode>" + c + "</CharCode><Nominal>" + Unit(Per(c, "RUB"))
                        + "</Nominal><Value>" + (Unit(Per(c, "RUB")) * Per(c, "RUB")).ToString("0.0000", Comma) + "</Value></Valute>")) + "</ValCurs>";
                case "www4.bcb.gov.br":
                    {
                        DateTime day;
                        if (!DateTime.TryParseExact(file.Replace(".csv", string.Empty), "yyyyMMdd", Inv, DateTimeStyles.None, out day) || BrazilUnpublishedDays.Contains(day)) break;
                        return string.Concat(Others("BRL").Select(c => day.ToString("dd/MM/yyyy") + ";1;A;" + c + ";" + (Per(c, "BRL") * (1 - Spread)).ToString("0.000000", Comma)
                            + ";" + (Per(c, "BRL") * (1 + Spread)).ToString("0.000000", Comma) + ";1,0000;1,0000\r\n"));
                    }
                case "www.nbp.pl":
                    return "<tabela_kursow typ=\"A\">" + string.Concat(Others("PLN").Select(c => "<pozycja><przelicznik>" + Unit(Per(c, "PLN")) + "</przelicznik><kod_waluty>" + c
                        + "</kod_waluty><kurs_sredni>" + (Unit(Per(c, "PLN")) * Per(c, "PLN")).ToString("0.0000", Comma) + "</kurs_sredni></pozycja>")) + "</tabela_kursow>";
                // The list is built from the rates held now, whatever month the path names,
                // whereas HMRC publishes a separate rate file for each month.
                case "www.hmrc.gov.uk":
                    return "<exchangeRateMonthList>" + string.Concat(Others("GBP").Select(c => "<exchangeRate><currencyCode>" + c + "</currencyCode><rateNew>"
                        + Per("GBP", c).ToString("0.####", Inv) + "</rateNew></exchangeRate>")) + "</exchangeRateMonthList>";
                case "www.banguat.gob.gt":
                    return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                        + "<TipoCambioDiaResponse xmlns=\"urn:banguat:tipocambio\"><TipoCambioDiaResult><CambioDolar><VarDolar><fecha>" + DateTime.Today.ToString("dd/MM/yyyy")
                        + "</fecha><referencia>" + Per("USD", "GTQ").ToString("0.#####", Inv) + "</referencia></VarDolar></CambioDolar></TipoCambioDiaResult></TipoCambioDiaResponse>"
                        + "</soap:Body></soap:Envelope>";
                case "www.oanda.com":
                    {
                        if (user == null || !OandaSubscribers.Contains(user))
                        {
                            status = 403;
                            return "not subscribed";
                        }
                        var factor = file.StartsWith("ask") ? 1 - Spread : 1 + Spread;
                        return string.Concat(Others("EUR").Select(c => c + "," + (Per("EUR", c) * factor).ToString("0.########", Inv) + "\n"));
                    }
            }
            status = 404;
            return "not found";
        }

        /// <summary>An RSS feed whose items each hold one cb:statistics entry.</summary>
        private static string Rss(IEnumerable<string> exchangeRates)
        {
            return "<rdf:RDF xmlns:rdf=\"urn:stub:rdf\" xmlns:cb=\"urn:stub:cb\">"
                + string.Concat(exchangeRates.Select(r => "<item><cb:statistics>" + r + "</cb:statistics></item>")) + "</rdf:RDF>";
        }

        /// <summary>13 digits: 6 before and 7 after the decimal point.</summary>
        private static string Nordea(double rate)
        {
            return ((long)Math.Round(rate * 1e7)).ToString("D13", Inv);
        }
    }
}
