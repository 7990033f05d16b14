/*
 * Downloads the current exchange rates of one chosen provider while an instance is being
 * constructed, then answers conversion queries from memory. The constructor stores the local
 * currency, proxy and username. It runs one provider method through its switch, then requires the
 * local currency to be among the loaded codes. Each provider method fetches its feed, mostly
 * through DownloadData, parses it and fills the shared _rates dictionary. Most seed their home
 * currency first and then rescale every entry by one common factor. GetRate divides the local
 * entry by the wanted entry, so only ratios between entries matter, and every request address
 * passes through FeedUrl.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using Elderix.ExchangeRates.guatemala.banguat.www;
using Elderix.ExchangeRates.Oanda;

namespace Elderix.ExchangeRates
{
    /// <summary>
    /// No public member changes _rates, so after construction an instance only reads the rates
    /// loaded by its one provider method.
    /// </summary>
    public class OnlineExchangeRatesChecker
    {
        #region Data

        /// <summary>
        /// Maps a currency code to its value against a base that depends on the provider. GetRate
        /// uses only the ratio of two entries, so a provider may store units per EUR, units per its
        /// home currency, or any uniformly scaled variant. Lookups uppercase the requested code,
        /// while several provider methods add codes exactly as the feed spells them.
        /// </summary>
        private readonly Dictionary<string, double> _rates;
        /// <summary>
        /// Kept as passed in; each lookup uppercases it, so "dkk" and "DKK" find the same entry.
        /// </summary>
        private readonly string _localCurrency;
        /// <summary>
        /// Read only by GetOanda, which hands it to the downloader; the shorter constructor
        /// supplies an empty string.
        /// </summary>
        private readonly string _username;
        /// <summary>
        /// May be null, in which case both download helpers leave the WebClient's default proxy in
        /// place.
        /// </summary>
        private readonly WebProxy _proxy;

        #endregion

        #region Constructor

        /// <summary>
        /// Chains to the full constructor with an empty username, which only GetOanda reads.
        /// </summary>
        public OnlineExchangeRatesChecker(string localCurrency, ExchangeRatesProvider exchangeRatesProvider, WebProxy proxy) 
            : this(localCurrency, exchangeRatesProvider, proxy, string.Empty)
        {
           
        }

        /// <summary>
        /// Performs the downloads synchronously, so construction takes as long as the provider's
        /// requests and fails with an exception instead of returning a partly filled object.
        /// </summary>
        public OnlineExchangeRatesChecker(string localCurrency, ExchangeRatesProvider exchangeRatesProvider, WebProxy proxy, string username)
        {

            // Fields are assigned before the switch because the provider methods read _proxy
            // through the download helpers and GetOanda reads _username.
            _localCurrency = localCurrency;
            _username = username;
            _proxy = proxy; 

            // Starts empty for each instance. Provider methods fill it with Add, so a code that is
            // already present makes Add throw ArgumentException. Where the provider method has a
            // catch, that exception is wrapped in ExchangeRateException.
            _rates = new Dictionary<string, double>();

            // Exactly one provider method runs; the enum value decides which feed fills _rates.
            switch (exchangeRatesProvider)
            {

                case ExchangeRatesProvider.NationalBankDk:
                    GetNationalBankDkData();
                    break;
                case ExchangeRatesProvider.EuropeanCentralBank:
                    GetEuropeanCentralBankData();
                    break;
                case ExchangeRatesProvider.BankOfIsrael:
                    GetBankOfIsraelData();
                    break;
                case ExchangeRatesProvider.WestPacNz:
                    GetWestPacNzData();
                    break;
                case ExchangeRatesProvider.BankOfCanada:
                    GetBankOfCanadaData();
                    break;
                case ExchangeRatesProvider.CzechNationalBank:
                    GeatBankOfCzechData();
                    break;
                case ExchangeRatesProvider.Nordea:
                    NordeaData();
                    break;
                case ExchangeRatesProvider.ReserveBankOfAustralia:
                    GetAustraliasCentralBank();
                    break;
                case ExchangeRatesProvider.FederalTaxadministrationSwitzerland:
                    GetSwitzerlandMonthly();
                    break;
                case ExchangeRatesProvider.FederalTaxadministrationSwitzerlandDaily:
                    GetSwitzerlandDaily();
                    break;
                // The Ask and Bid cases share GetOanda and differ only in the rate type handed to
                // the downloader.
                case ExchangeRatesProvider.OandaAsk:
                    GetOanda(OandaRateType.Ask);
                    break;
                case ExchangeRatesProvider.OandaBid:
                    GetOanda(OandaRateType.Bid);
                    break;
                case ExchangeRatesProvider.Banxico:
                    GetBanxico();
                    break;
                case ExchangeRatesProvider.Banguat:
                    GetBanguat();
                    break;
                case ExchangeRatesProvider.CentralBankOfRussia:
                    GetCentralBankOfRussia();
                    break;
                // Purchase and sales rates come from the same downloaded file; the type only
                // chooses which column is read.
                case ExchangeRatesProvider.BrazilianCentralBankPurchaseRate:
                    GetBrazillianCentralBank(BrazillianRateType.PurchaseRate);
                    break;
                case ExchangeRatesProvider.BrazilianCentralBankSalesRate:
                    GetBrazillianCentralBank(BrazillianRateType.SalesRate);
                    break;
                case ExchangeRatesProvider.NationalBankOfPoland:
                    GetNationalBankOfPoland();
                    break;
                case ExchangeRatesProvider.HmRevenueAndCustoms:
                    GetHmRevenueAndCustoms();
                    break;
                case ExchangeRatesProvider.MonetaryAuthorityOfSingapore:
                    GetMonetaryAuthorityOfSingapore();
                    break;
                default:
                    // An enum value without a case, such as an integer cast to the enum, ends
                    // construction here before any download.
                    throw new ExchangeRateException("Unknown Exchange Rate Provider");
            }

            // Checked after loading, so a local currency the chosen feed does not publish fails at
            // construction rather than at the first GetRate call.
            if (!_rates.ContainsKey(_localCurrency.ToUpperInvariant()))
            {
                throw new ExchangeRateException("Provided local currency '" + _localCurrency + "' is not supported in this module");
            }

        }

        #endregion

        #region Methods

        #region GetRates

        /// <summary>
        /// Issues one request per listed currency, so each call below is a separate download. This
        /// method has no catch, so any download or parse failure propagates unwrapped.
        /// </summary>
        private void GetMonetaryAuthorityOfSingapore()
        {
           
            // Seeded before the downloads so the final inversion turns it into 1/1 = 1.
            _rates.Add("SGD", 1.00);

            // Each call adds its key exactly as written, so listing the same code twice would make
            // Add throw.
            GetMonetaryAuthorityOfSingaporeForCurrency("EUR");
            GetMonetaryAuthorityOfSingaporeForCurrency("GBP");
            GetMonetaryAuthorityOfSingaporeForCurrency("USD");

            GetMonetaryAuthorityOfSingaporeForCurrency("AUD");
            GetMonetaryAuthorityOfSingaporeForCurrency("CAN");

            GetMonetaryAuthorityOfSingaporeForCurrency("CNY");
            GetMonetaryAuthorityOfSingaporeForCurrency("HKD");
            GetMonetaryAuthorityOfSingaporeForCurrency("INR");
            GetMonetaryAuthorityOfSingaporeForCurrency("IND");
            GetMonetaryAuthorityOfSingaporeForCurrency("JPY");
            GetMonetaryAuthorityOfSingaporeForCurrency("KRW");
            GetMonetaryAuthorityOfSingaporeForCurrency("MYR");
            GetMonetaryAuthorityOfSingaporeForCurrency("TWD");
            GetMonetaryAuthorityOfSingaporeForCurrency("NZD");
            GetMonetaryAuthorityOfSingaporeForCurrency("PHP");
            GetMonetaryAuthorityOfSingaporeForCurrency("QAR");
            GetMonetaryAuthorityOfSingaporeForCurrency("SAR");
            GetMonetaryAuthorityOfSingaporeForCurrency("CHF");
            GetMonetaryAuthorityOfSingaporeForCurrency("THB");
            GetMonetaryAuthorityOfSingaporeForCurrency("AED");
            GetMonetaryAuthorityOfSingaporeForCurrency("VND");

            // Keys are copied into a list first, because writing through the indexer while
            // enumerating the dictionary itself would invalidate the enumerator.
            List<String> keys = new List<String>();
            foreach (KeyValuePair<string, double> value in _rates)
            {
                keys.Add(value.Key);
            }
            foreach (String key in keys)
            {
                // Inverts every entry: a value of 1.35 for USD becomes 1/1.35 ≈ 0.741 while SGD
                // stays 1, so GetRate("USD") with local SGD returns 1/0.741 = 1.35.
                double val = 1.0 / _rates[key];
                _rates[key] = val;
            }
        }

        /// <summary>
        /// Reads the first cb:value element as the rate and the leading number of the second
        /// description element as the quoted unit, then stores the rate per single unit.
        /// </summary>
        private void GetMonetaryAuthorityOfSingaporeForCurrency(string currencyKey)
        {
            // The currency code travels in the query string, which FeedUrl keeps when it redirects
            // the request.
            var url = String.Format("https://secure.mas.gov.sg/msb/ExchangeRatesFeed.aspx?currency={0}", currencyKey);
            var content = DownloadData(url);

            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(content);
            XmlNode node = xDoc.GetElementsByTagName("cb:value")[0];
            // Index 1 skips the first description element. Its text must contain a space,
            // otherwise IndexOf gives -1 and Substring throws.
            var unitstr = xDoc.GetElementsByTagName("description")[1].InnerText;
            var unitAmt = 1;
            double value;
            // A description beginning "100 " gives a unit of 100, so a value of 85.2 is stored as
            // 0.852 per single unit; a first word that is not an integer leaves the value
            // unscaled.
            if (Int32.TryParse(unitstr.Substring(0, unitstr.IndexOf(" ")), out unitAmt))
            {
                value = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture) / unitAmt;
            }
            else
            {
                value = Convert.ToDouble(node.InnerText, CultureInfo.InvariantCulture);
            }
            // Stored before inversion; GetMonetaryAuthorityOfSingapore inverts every entry once
            // all currencies are loaded.
            _rates.Add(currencyKey, value);
        }


        /// <summary>
        /// Looks back for the latest published CSV file, reads one rate column per currency row,
        /// and rescales all entries by the EUR rate. This method has no catch, so parse failures
        /// propagate unwrapped.
        /// </summary>
        private void GetBrazillianCentralBank(BrazillianRateType type)
        {
            // BRL is also listed in rateNames so the final loop rescales it along with the file's
            // currencies.
            _rates.Add("BRL", 1.0);
            List<string> rateNames = new List<string> { "BRL" };
            string content = null;

            var today = DateTime.Today;
            // Tries today first and then each earlier day back to 13 days ago; the first download
            // that returns ends the loop.
            for (var daysToSubtract = 0; daysToSubtract < 14; daysToSubtract++)
            {
                var someDayAgo = today.AddDays(-daysToSubtract);
                var todaysUrl = string.Format("http://www4.bcb.gov.br/Download/fechamento/{0}.csv", someDayAgo.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                try
                {
                    content = DownloadData(todaysUrl);
                }
                catch (WebException we)
                {
                    // Only a 404 moves on to the previous day; any other HTTP failure is rethrown
                    // as the original WebException.
                    if (((HttpWebResponse)we.Response).StatusCode == HttpStatusCode.NotFound)
                        continue;
                    throw;
                }
                // Reached only after DownloadData returned, so content holds that day's file.
                break;
            }

            // Stays 1.0 when the file has no EUR row, and the entries then end up as units per BRL
            // instead of per EUR.
            double euroOriginalRate = 1.0;

            // Reads decimals written with a comma, so "5,4321" parses as 5.4321.
            NumberFormatInfo info = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSizes = new int[] { 9 } };

            // If all 14 days returned 404, content is still null and only the BRL entry remains.
            if (!string.IsNullOrEmpty(content))
            {
                // Rows are split on CRLF only, and empty rows are dropped.
                var lines = content.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var line in lines)
                {
                    var fields = line.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                    // Rows with another field count are skipped. Because empty fields are removed
                    // by the split, a blank field also changes the count and drops the row.
                    if (fields.Length == 8)
                    {
                        var currencyCode = fields[3];
                        string rateToUse;
                        switch (type)
                        {
                            case BrazillianRateType.PurchaseRate:
                                rateToUse = fields[4];
                                break;
                            case BrazillianRateType.SalesRate:
                                rateToUse = fields[5];
                                break;
                            default:
                                throw new ArgumentOutOfRangeException("type", type, null);
                        }
                        double rate;
                        // A row whose chosen rate does not parse is skipped instead of failing the
                        // whole load.
                        if (double.TryParse(rateToUse, NumberStyles.Number, info, out rate))
                        {
                            if (currencyCode.ToUpperInvariant() == "EUR")
                            {
                                euroOriginalRate = rate;
                            }
                            // The code is added as written in the file, so a code appearing twice
                            // in the file makes Add throw.
                            _rates.Add(currencyCode, rate);
                            rateNames.Add(currencyCode);
                        }
                    }
                }
            }

            // Divides the EUR value by each entry. With EUR 6.0 and USD 5.5, USD becomes 6.0/5.5 ≈
            // 1.09 and BRL becomes 6.0, so GetRate("USD") for local BRL returns 6.0/1.09 = 5.5.
            foreach (String name in rateNames)
            {
                _rates[name] = euroOriginalRate / _rates[name];
            }
        }

        /// <summary>
        /// Fetches only the dollar reference value from the TipoCambio client, so the loaded set
        /// holds GTQ and USD.
        /// </summary>
        private void GetBanguat()
        {
            _rates.Add("GTQ", 1.00);
            List<String> rateNames = new List<string> { "GTQ" };
            try
            {
                TipoCambio bancoGuatemala = new TipoCambio();

                // Reads the first CambioDolar entry; an empty array throws here and the catch
                // below wraps it.
                float usd = bancoGuatemala.TipoCambioDia().CambioDolar[0].referencia;

                if (!_rates.ContainsKey("USD"))
                {
                    _rates.Add("USD", usd);
                    rateNames.Add("USD");
                }

                // Inverts both entries: a reference of 7.8 becomes 1/7.8 ≈ 0.128 for USD while GTQ
                // stays 1, so GetRate("USD") with local GTQ returns 7.8.
                foreach (String name in rateNames)
                {
                    _rates[name] = 1 / _rates[name];
                }

            }
            catch (Exception ex)
            {
                // Any failure, including one from the client call, is reported as
                // ExchangeRateException with the original as inner exception.
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Loads two feeds, one for USD and one for EUR, takes one cb:value from each, and inverts
        /// both entries along with MXN.
        /// </summary>
        private void GetBanxico()
        {
            _rates.Add("MXN", 1.00);
            List<String> rateNames = new List<string> { "MXN" };

            try
            {

                string myFeedContentUSD = string.Format("http://www.banxico.org.mx/rsscb/rss?BMXC_canal=pagos&BMXC_idioma=es");
                string xmlContentUSD = DownloadData(myFeedContentUSD);

                XmlDocument xDocUSD = new XmlDocument();
                xDocUSD.LoadXml(xmlContentUSD);

                // Only the first cb:value element in the feed is used.
                XmlNode nodeUSD = xDocUSD.GetElementsByTagName("cb:value")[0];

                double valueUSD = Convert.ToDouble(nodeUSD.InnerText, CultureInfo.InvariantCulture);
                string baseCurrencyUSD = xDocUSD.GetElementsByTagName("cb:baseCurrency")[0].InnerText;

                // The cb:baseCurrency text acts as a format check: anything other than USD aborts
                // the whole load through the catch below.
                if (baseCurrencyUSD == "USD")
                {
                    if (!_rates.ContainsKey(baseCurrencyUSD))
                    {
                        _rates.Add(baseCurrencyUSD.ToUpperInvariant(), valueUSD);
                        rateNames.Add("USD");
                    }
                }
                else
                {
                    throw new Exception("Unknown format used. Did the bank change format?");
                }


                string myFeedContentEUR = string.Format("http://www.banxico.org.mx/rsscb/rss?BMXC_canal=euro&BMXC_idioma=es");
                string xmlContentEUR = DownloadData(myFeedContentEUR);

                XmlDocument xDocEUR = new XmlDocument();
                xDocEUR.LoadXml(xmlContentEUR);

                XmlNode nodeEUR = xDocEUR.GetElementsByTagName("cb:value")[0];

                double valueEUR = Convert.ToDouble(nodeEUR.InnerText, CultureInfo.InvariantCulture);
                string baseCurrencyEUR = xDocEUR.GetElementsByTagName("cb:baseCurrency")[0].InnerText;

                // Same check for the second feed: its base currency has to be EUR.
                if (baseCurrencyEUR == "EUR")
                {
                    if (!_rates.ContainsKey(baseCurrencyEUR))
                    {
                        _rates.Add(baseCurrencyEUR.ToUpperInvariant(), valueEUR);
                        rateNames.Add("EUR");
                    }
                }
                else
                {
                    throw new Exception("Unknown format used. Did the bank change format?");
                }

                // With 17.5 for USD and 19.0 for EUR the entries become 0.0571 and 0.0526 while
                // MXN stays 1, so GetRate("EUR") for local MXN returns 1/0.0526 = 19.0.
                foreach (String name in rateNames)
                {
                    _rates[name] = 1 / _rates[name];
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Stores the downloader's rates as they arrive, with EUR seeded at 1. No rescaling step
        /// follows, so GetRate divides the downloader's values directly.
        /// </summary>
        private void GetOanda(OandaRateType rateType)
        {
            _rates.Add("EUR", 1.00);

            try
            {
                // Receives the username and proxy given to the constructor.
                OnadaDataDownload onada = new OnadaDataDownload(_username, _proxy);

                foreach (KeyValuePair<string, double> item in onada.GetRates(rateType))
                {
                    // Keys already present, EUR included, are skipped instead of making Add throw.
                    if (!_rates.ContainsKey(item.Key))
                    {
                        _rates.Add(item.Key, item.Value);
                    }
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Uses the same parsing as the monthly variant; only the requested document differs.
        /// </summary>
        private void GetSwitzerlandDaily()
        {
            GetSwitzerland("http://www.afd.admin.ch/publicdb/newdb/mwst_kurse/wechselkurse.php");
        }

        private void GetSwitzerlandMonthly()
        {
            GetSwitzerland("http://www.afd.admin.ch/publicdb/newdb/mwst_kurse/estv/mittelkurse_xml.php");
        }

        /// <summary>
        /// Reads devise elements, each holding a code attribute, a kurs rate and a waehrung text
        /// that states the unit. It divides each rate by its unit and rescales all entries by the
        /// EUR value.
        /// </summary>
        private void GetSwitzerland(String url)
        {
            _rates.Add("CHF", 1.00);
            try
            {

                var xmlContent = DownloadData(url);
                List<String> rateNames = new List<string> { "CHF" };

                double euroOriginalRate = 1.00;

                // An empty download leaves only CHF loaded and raises no exception here.
                if (xmlContent != string.Empty)
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(xmlContent);

                    XmlNodeList nodes = xDoc.GetElementsByTagName("devise");

                    foreach (XmlNode node in nodes)
                    {

                        // A devise element without a code attribute makes this line throw, and the
                        // catch wraps it.
                        string currency = node.Attributes["code"].Value.ToUpperInvariant();
                        string value = string.Empty;
                        string unit = string.Empty;

                        foreach (XmlNode child in node.ChildNodes)
                        {
                            if (child.Name == "kurs")
                            {
                                value = child.InnerText;
                            }
                            else if (child.Name == "waehrung")
                            {
                                unit = child.InnerText;
                            }
                        }

                        // Elements without a kurs child are skipped.
                        if (!String.IsNullOrEmpty(currency) && !String.IsNullOrEmpty(value))
                        {

                            // Removes the code from the unit text to leave the count, so "100 JPY"
                            // becomes "100" and then 100. An empty or non-numeric remainder makes
                            // Convert.ToInt32 throw.
                            int parsedUnit = Convert.ToInt32(unit.Replace(currency, String.Empty).Trim());

                            // A kurs of 0.65 for 100 JPY is stored as 0.0065 per single yen.
                            double parsedValue = Convert.ToDouble(value, CultureInfo.InvariantCulture) / parsedUnit;

                            if (currency.ToUpperInvariant() == "EUR")
                            {
                                euroOriginalRate = parsedValue;
                            }

                            _rates.Add(currency, parsedValue);
                            rateNames.Add(currency);
                        } 

                    }

                    // With EUR at 0.95, JPY 0.0065 becomes 0.95/0.0065 ≈ 146 and CHF becomes 0.95;
                    // the ratio CHF/JPY is still 0.0065.
                    foreach (String name in rateNames)
                    {
                        _rates[name] = euroOriginalRate / _rates[name];
                    }
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Reads the CharCode, Nominal and Value children of each Valute element. It divides Value
        /// by Nominal and rescales all entries by the EUR value.
        /// </summary>
        private void GetCentralBankOfRussia()
        {
            _rates.Add("RUB", 1.00);

            // Feed numbers use a comma as decimal separator, so "92,5000" parses as 92.5.
            NumberFormatInfo bankformat = new NumberFormatInfo { NumberDecimalDigits = 4, NumberDecimalSeparator = "," };

            try
            {
                var xmlContent = DownloadData("http://www.cbr.ru/scripts/XML_daily.asp");
                List<String> rateNames = new List<string> { "RUB" };

                double euroOriginalRate = 1.00;

                if (xmlContent != string.Empty)
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(xmlContent);

                    XmlNodeList nodes = xDoc.GetElementsByTagName("Valute");

                    foreach (XmlNode node in nodes)
                    {

                        string code = null;
                        string value = null;
                        string nominal = null;

                        foreach (XmlNode child in node.ChildNodes)
                        {
                            switch (child.Name)
                            {
                                case "CharCode":
                                    code = child.InnerText.ToUpperInvariant();
                                    break;
                                case "Nominal":
                                    nominal = child.InnerText;
                                    break;
                                case "Value":
                                    value = child.InnerText;
                                    break;  
                            }

                        }

                        // All three children must be present and non-empty; elements missing any
                        // of them are skipped.
                        if (!String.IsNullOrEmpty(code) && !String.IsNullOrEmpty(value) && !String.IsNullOrEmpty(nominal) )
                        {

                            // Value "60,0000" with Nominal "100" stores 0.6 per single unit.
                            double parsedUnit = double.Parse(nominal, bankformat);

                            double parsedValue = double.Parse(value, bankformat) / parsedUnit;

                            if (code.ToUpperInvariant() == "EUR")
                            {
                                euroOriginalRate = parsedValue;
                            }
 
                            _rates.Add(code, parsedValue);
                            rateNames.Add(code);
                        }

                    }

                    // Same EUR rescaling as the other central-bank methods; RUB ends up holding
                    // the EUR value itself.
                    foreach (String name in rateNames)
                    {
                        _rates[name] = euroOriginalRate / _rates[name];
                    }
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Reads a fixed-width text file of rate lines and keeps the buying rate of qualifying
        /// lines. EUR is seeded at 1, and no rescaling step follows, so GetRate divides the stored
        /// buying rates directly.
        /// </summary>
        private void NordeaData()
        {
            _rates.Add("EUR", 1.00);

            try
            {
                var content = DownloadData("http://openpages.nordea.com/fi/lists/currency/elelctronicExchangeFI.dat");
                List<String> rateNames = new List<string> { "EUR" };

                if (content != string.Empty)
                {
                    // Splits on LF only, so a CR at the end of a line stays part of that line.
                    string[] pages = content.Split('\n');

                    // Skips the first two lines and the last two, and treats only the lines in
                    // between as data.
                    for (int i = 2; i < pages.Length - 2; i++)
                    {
                        string row = pages[i];

                        // Column offsets are fixed. A data line shorter than 108 characters makes
                        // Substring throw, and the catch wraps it.
                        string paymentType = row.Substring(0, 4);
                        string currencyCode = row.Substring(4, 3);
                        string timestamp = row.Substring(7, 8);
                        string valueDate = row.Substring(15, 6);
                        string currencyId = row.Substring(21, 4);
                        string curencyName = row.Substring(25, 3);
                        string countryCurrency = row.Substring(28, 3);
                        string buyingRate = row.Substring(31, 13);
                        string midRate = row.Substring(44, 13);
                        string sellingRate = row.Substring(57, 13);
                        string tempBuyingRate = row.Substring(70, 13);
                        string tempSellingRate = row.Substring(83, 13);
                        string tempNotificationType = row.Substring(96, 1);
                        string tempRawLevel = row.Substring(97, 1);
                        string tempRawChange = row.Substring(98, 1);
                        string tempChangeAmount = row.Substring(99, 8);
                        string mark = row.Substring(107, 1);

                        // Only lines with currency id 0001 and mark K contribute; all other lines
                        // are cut into columns but ignored.
                        if (currencyId == "0001" && mark == "K")
                        {
                            // The 13-character buying rate holds six integer digits followed by
                            // seven decimals, so "0000011234567" becomes "000001.1234567", which
                            // is 1.1234567.
                            string integerPart = buyingRate.Substring(0, 6);
                            string decimalPart = buyingRate.Substring(6, 7);

                            double rate = Convert.ToDouble(string.Format("{0}.{1}", integerPart, decimalPart), CultureInfo.InvariantCulture);
                            
                            if (!_rates.ContainsKey(curencyName))
                            {
                                _rates.Add(curencyName.ToUpperInvariant(), rate);
                                rateNames.Add(curencyName.ToUpperInvariant());
                            } 
                        }
                    }
 
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Reads a pipe-separated text file whose first two lines are not rate rows. Each rate is
        /// divided by its amount, and all entries are rescaled by the EUR value.
        /// </summary>
        private void GeatBankOfCzechData()
        {
            _rates.Add("CZK", 1.00);

            try
            {
                var content = DownloadData("http://www.cnb.cz/cs/financni_trhy/devizovy_trh/kurzy_devizoveho_trhu/denni_kurz.txt");
                List<String> rateNames = new List<string> { "CZK" };

                double euroOriginalRate = 1.00;

                if (content != string.Empty)
                {
                    // Reads Czech-style numbers with a comma as decimal point and no group
                    // separator, so "24,350" parses as 24.35.
                    NumberFormatInfo info = new NumberFormatInfo() { NumberDecimalSeparator = ",", NumberGroupSeparator = string.Empty, NumberDecimalDigits = 3 };
                    string[] rows = content.Split('\n');
                    // A body of fewer than two lines is reported as a format error through the
                    // catch below.
                    if (rows.Length < 2)
                    {
                        throw new Exception(string.Format("Invalid format expected more than two lines in the file but got {0}", rows.Length));
                    }
                    // Starts at index 2 to skip the two leading lines.
                    for (int i = 2; i < rows.Length; i++)
                    {
                        string[] col = rows[i].Split('|');
                        // Lines without exactly five columns, such as a trailing empty line, are
                        // ignored.
                        if (col.Length == 5)
                        {
                            string code = col[3];
                            // Only columns 2, 3 and 4 are read, as amount, code and rate; an
                            // amount of 100 with a rate of "16,500" gives 0.165 per single unit.
                            int amount = Convert.ToInt32(col[2], CultureInfo.InvariantCulture);
                            double rate = double.Parse(col[4], info) / amount;
                            // The first occurrence of a code wins and later duplicates are
                            // skipped.
                            if (!_rates.ContainsKey(code))
                            {
                                if (code.ToUpperInvariant() == "EUR")
                                {
                                    euroOriginalRate = rate;
                                }
                                _rates.Add(code.ToUpperInvariant(), rate);
                                rateNames.Add(code.ToUpperInvariant());
                            }
                        }
                    }

                    foreach (String name in rateNames)
                    {
                        // The rescale uses the EUR rate, so CZK ends up holding that value and EUR
                        // itself ends up at 1.
                        _rates[name] = euroOriginalRate / _rates[name];
                    }

                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Reads the code and rate attributes of each currency element, converts the Danish number
        /// format, and turns the per-100 quote into a per-unit rate. It then rescales all entries
        /// by the EUR rate.
        /// </summary>
        private void GetNationalBankDkData()
        {
            _rates.Add("DKK", 1.00);

            try
            {
                var xmlContent = DownloadData("http://www.nationalbanken.dk/_vti_bin/DN/DataService.svc/CurrencyRatesXML?lang=da");

                XmlDocument xDoc = new XmlDocument();
                xDoc.LoadXml(xmlContent);

                var rates = xDoc.GetElementsByTagName("currency");
                double euroOriginalRate = 1.00;
                List<String> rateNames = new List<string> { "DKK" };

                for (int i = 0; i < rates.Count; i++)
                {
                    XmlNode node = rates[i];
                    if (node.Attributes != null)
                    {
                        // A currency element lacking either attribute throws here and the catch
                        // wraps it.
                        string code = node.Attributes["code"].Value;
                        string rate = node.Attributes["rate"].Value;

                        // Converts the number format in three steps: "1.234,56" becomes
                        // "1.234X56", then "1234X56", then "1234.56". The placeholder X keeps the
                        // comma from being removed together with the dots.
                        rate = rate.Replace(",", "X");
                        rate = rate.Replace(".", string.Empty);
                        rate = rate.Replace("X", ".");

                        // Empty rates and the value "-" are skipped.
                        if (code != string.Empty && rate != string.Empty && rate != "-")
                        {
                            // Feed rates are per 100 units, so 746.04 becomes 7.4604 per unit.
                            double rateAsNumber = Convert.ToDouble(rate, CultureInfo.InvariantCulture) / 100.00;
                            if (code.ToUpperInvariant() == "EUR")
                            {
                                euroOriginalRate = rateAsNumber;
                            }

                            _rates.Add(code, rateAsNumber);
                            rateNames.Add(code);
                        } 
                    }
                }

                // With EUR 7.4604 and USD 6.90, USD becomes 1.0812 and DKK 7.4604, so
                // GetRate("USD") for local DKK returns 7.4604/1.0812 = 6.90.
                foreach (string name in rateNames)
                {
                    _rates[name] = euroOriginalRate / _rates[name];
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Walks the Cube hierarchy: each Cube under the root, its first child, and that child's
        /// entries with currency and rate attributes. The rates are stored as read with EUR fixed
        /// at 1, and no rescaling step follows.
        /// </summary>
        private void GetEuropeanCentralBankData()
        {
            _rates.Add("EUR", 1.00);

            try
            {
                var xmlContent = DownloadData("http://www.ecb.europa.eu/stats/eurofxref/eurofxref-daily.xml");

                if (xmlContent != string.Empty)
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(xmlContent);

                    var root = xDoc.DocumentElement;
                    if (root != null)
                    {
                        for (int i = 0; i < root.ChildNodes.Count; i++)
                        {
                            XmlNode curChild = root.ChildNodes[i];
                            if (curChild.Name == "Cube")
                            {
                                // Structural checks throw ExchangeRateException, which the outer
                                // catch wraps a second time.
                                if (!curChild.HasChildNodes)
                                {
                                    throw new ExchangeRateException("Unexpected structure of downloaded content (Expected ChilNodes of Root Cube Node)");
                                }
                                // Only the first child Cube is read; any later siblings are
                                // ignored.
                                XmlNode timeCube = curChild.ChildNodes[0];
                                if (!timeCube.HasChildNodes)
                                {
                                    throw new ExchangeRateException("Unexpected structure of downloaded content (Expected ChilNodes of Time Cube Node)"); 
                                }
                                try
                                {
                                    for (int j = 0; j < timeCube.ChildNodes.Count; j++)
                                    {
                                        XmlNode curTimeCubeNode = timeCube.ChildNodes[j];
                                        if (curTimeCubeNode.Attributes != null)
                                        {
                                            string name = curTimeCubeNode.Attributes["currency"].Value;
                                            double rate =
                                                Convert.ToDouble(curTimeCubeNode.Attributes["rate"].Value,
                                                                 CultureInfo.InvariantCulture);
                                            // A currency already present, EUR included, keeps its
                                            // first value.
                                            if (!_rates.ContainsKey(name))
                                            {
                                                _rates.Add(name.ToUpperInvariant(), rate);
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    throw new ExchangeRateException("Unexpected error setting rates", ex);
                                }
                            }
                        }
                    }

                }
                else
                {
                    // Unlike some other providers, an empty download counts as an error here.
                    throw new ExchangeRateException("Error downloading XML Content from http://www.ecb.europa.eu/stats/eurofxref/eurofxref-daily.xml");
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Loads the feed through a UTF-8 reader rather than DownloadData. It reads UNIT,
        /// CURRENCYCODE and RATE from each CURRENCY element, divides the rate by the unit and
        /// rescales all entries by the EUR rate.
        /// </summary>
        private void GetBankOfIsraelData()
        {
            _rates.Add("NIS", 1.00);

            try
            {
                var stream = GetStreamForTheBankOfIsrael("https://forex.boi.org.il/currency.xml");

                XmlDocument xDoc = new XmlDocument();
                // The reader has already decoded the bytes as UTF-8, so Load parses text instead
                // of raw bytes.
                xDoc.Load(stream);

                var rates = xDoc.GetElementsByTagName("CURRENCY");
                double euroOriginalRate = 1.00;
                List<String> rateNames = new List<string> { "NIS" };

                for (int i = 0; i < rates.Count; i++)
                {
                    XmlNode node = rates[i];

                    string code = string.Empty;
                    // Defaults: a missing UNIT counts as 1, and a RATE left at 0 marks the element
                    // as unusable.
                    double unit = 1.0;
                    double rate = 0.0;

                    for (int j = 0; j < node.ChildNodes.Count; j++)
                    {
                        switch (node.ChildNodes[j].Name)
                        {
                            case "UNIT":
                                unit = Convert.ToDouble(node.ChildNodes[j].InnerText,
                                                        CultureInfo.InvariantCulture);
                                break;
                            case "CURRENCYCODE":
                                code = node.ChildNodes[j].InnerText;
                                break;
                            case "RATE":
                                rate = Convert.ToDouble(node.ChildNodes[j].InnerText,
                                                        CultureInfo.InvariantCulture);
                                break;
                        }
                    }

                    // A rate of 5.2 with a unit of 10 becomes 0.52 per single unit.
                    if (code != string.Empty && rate != 0)
                    {
                        rate /= unit;

                        if (!_rates.ContainsKey(code))
                        {
                            if (code.ToUpperInvariant() == "EUR")
                            {
                                euroOriginalRate = rate;
                            }
                            _rates.Add(code, rate);
                            rateNames.Add(code);
                        }
                    } 
                }

                // NIS ends up holding the EUR rate and EUR itself ends up at 1, as with the other
                // central-bank methods.
                foreach (string name in rateNames)
                {
                    _rates[name] = euroOriginalRate / _rates[name];
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }

        }

        /// <summary>
        /// Reads the indicative rate of each country element and divides every entry by the EUR
        /// entry. No home-currency entry is seeded, so the constructor's local-currency check
        /// passes only for codes present in the feed.
        /// </summary>
        private void GetWestPacNzData()
        {
            try
            {
                var xmlContent = DownloadData("http://www.westpac.co.nz/olcontent/olcontent.nsf/fx.xml");

                if (xmlContent != string.Empty)
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(xmlContent);

                    var rates = xDoc.GetElementsByTagName("country");
                    double euroOriginalRate = 1.00;
                    List<String> rateNames = new List<string>();

                    for (int i = 0; i < rates.Count; i++)
                    {
                        XmlNode node = rates[i];
                        if (node.Attributes != null)
                        {
                            string code = node.Attributes["code"].Value;
                            double rate = 0;

                            for (int j = 0; j < node.ChildNodes.Count; j++)
                            {
                                string name = node.ChildNodes[j].Name;
                                // A rate child without a type attribute throws here. Rates of
                                // other types are ignored, and among several indicative ones the
                                // last wins.
                                if (name == "rate" && node.ChildNodes[j].Attributes["type"].Value == "indicative")
                                {
                                    rate =
                                        Convert.ToDouble(node.ChildNodes[j].InnerText,
                                                         CultureInfo.InvariantCulture);
                                }
                            }

                            // Missing or zero indicative rates and repeated codes are skipped.
                            if (code != string.Empty && rate != 0 && !_rates.ContainsKey(code))
                            {
                                if (code.ToUpperInvariant() == "EUR")
                                {
                                    euroOriginalRate = rate;
                                }
                                _rates.Add(code, rate);
                                rateNames.Add(code);
                            } 
                        }
                    }

                    // Divides each entry by the EUR value rather than dividing the EUR value by
                    // it. Values quoted per one home unit then end up per EUR: USD 0.60 and EUR
                    // 0.55 give 0.60/0.55 ≈ 1.09, with EUR at 1.
                    foreach (string name in rateNames)
                    {
                        double valNzd = _rates[name] / euroOriginalRate;
                        _rates[name] = valNzd;
                    }

                }
                else
                {
                    // An empty download counts as an error and is wrapped again by the catch.
                    throw new ExchangeRateException("Error downloading XML Content from http://www.westpac.co.nz/olcontent/olcontent.nsf/fx.xml");
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }

        }

        /// <summary>
        /// Walks each item's cb:statistics and cb:exchangeRate children for the target currency and
        /// the observation value. Then, as in GetWestPacNzData, each entry is divided by the EUR
        /// entry.
        /// </summary>
        private void GetAustraliasCentralBank()
        {
            // AUD is seeded at 1, so after the division it holds 1/EUR, on the same scale as the
            // other entries.
            _rates.Add("AUD", 1.00);

            try
            {
                var xmlContent = DownloadData("http://www.rba.gov.au/rss/rss-cb-exchange-rates.xml");

                if (xmlContent != string.Empty)
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(xmlContent);

                    var nodes = xDoc.GetElementsByTagName("item");
                    double euroOriginalRate = 1.00;
                    List<String> rateNames = new List<string> { "AUD" };

                    foreach (XmlNode node in nodes)
                    {
                        string currency = string.Empty;
                        double rate = 0.0;

                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            if (childNode.Name == "cb:statistics")
                            {
                                foreach (XmlNode statisticsNode in childNode.ChildNodes)
                                {
                                    if (statisticsNode.Name == "cb:exchangeRate")
                                    {
                                        foreach (XmlNode exchangeRateNode in statisticsNode.ChildNodes)
                                        {
                                            if (exchangeRateNode.Name == "cb:observation")
                                            {
                                                foreach (
                                                    XmlNode observationNode in exchangeRateNode.ChildNodes)
                                                {
                                                    if (observationNode.Name == "cb:value")
                                                    {
                                                        // Within one item the last cb:value found wins.
                                                        rate = Convert.ToDouble(observationNode.InnerText, CultureInfo.InvariantCulture);
                                                    }
                                                }
                                            }
                                            else if (exchangeRateNode.Name == "cb:targetCurrency")
                                            {
                                                currency = exchangeRateNode.InnerText;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Items lacking a currency or a non-zero value, and repeated currencies,
                        // are skipped.
                        if (currency != string.Empty && rate != 0 && !_rates.ContainsKey(currency))
                        {
                            if (currency.ToUpperInvariant() == "EUR")
                            {
                                euroOriginalRate = rate;
                            }
                            _rates.Add(currency, rate);
                            rateNames.Add(currency);
                        } 
                    }

                    // EUR 0.60 and USD 0.65 give USD 1.083 and AUD 1.667, so GetRate("USD") for
                    // local AUD returns 1.667/1.083 ≈ 1.54, the inverse of 0.65.
                    foreach (string name in rateNames)
                    {
                        double valNzd = _rates[name] / euroOriginalRate;
                        _rates[name] = valNzd;
                    }

                }
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }

        }

        /// <summary>
        /// Uses the same item walk as GetAustraliasCentralBank, except that cb:value sits directly
        /// under cb:exchangeRate and the target currency text is cut at its first underscore.
        /// </summary>
        private void GetBankOfCanadaData()
        {
            _rates.Add("CAD", 1.00);

            try
            {
                var xmlContent = DownloadData("http://www.bankofcanada.ca/rss/fx/close/fx-close.xml");

                if (xmlContent != string.Empty)
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(xmlContent);

                    var nodes = xDoc.GetElementsByTagName("item");
                    double euroOriginalRate = 1.00;
                    List<String> rateNames = new List<string> { "CAD" };

                    foreach (XmlNode node in nodes)
                    {
                        string currency = string.Empty;
                        double rate = 0.0;

                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            string name = childNode.Name;
                            if (name == "cb:statistics")
                            {
                                foreach (XmlNode statisticsNode in childNode.ChildNodes)
                                {
                                    name = statisticsNode.Name;
                                    if (name == "cb:exchangeRate")
                                    {
                                        foreach (XmlNode exchangeRateNode in statisticsNode.ChildNodes)
                                        {
                                            name = exchangeRateNode.Name;
                                            switch (name)
                                            {
                                                case "cb:targetCurrency":
                                                    currency = exchangeRateNode.InnerText;
                                                    // Keeps only the text before the first underscore,
                                                    // so "USD_X" becomes "USD".
                                                    int pos = currency.IndexOf('_');

                                                    // Without an underscore, continue moves on to the
                                                    // next child of cb:exchangeRate and leaves the full
                                                    // text as the currency.
                                                    if (pos == -1)
                                                        continue;

                                                    currency = currency.Substring(0, pos);
                                                    break;
                                                case "cb:value":
                                                    rate =
                                                        Convert.ToDouble(exchangeRateNode.InnerText,
                                                                         CultureInfo.InvariantCulture);
                                                    break;
                                            }

                                        }
                                    }
                                }
                            }
                        }

                        if (currency != string.Empty && rate != 0 && !_rates.ContainsKey(currency))
                        {
                            if (currency.ToUpperInvariant() == "EUR")
                            {
                                euroOriginalRate = rate;
                            }
                            _rates.Add(currency, rate);
                            rateNames.Add(currency);
                        } 
                    }

                    // As in the Australian method, dividing by the EUR value keeps all entries on
                    // one scale, with CAD at 1/EUR.
                    foreach (string name in rateNames)
                    {
                        double val = _rates[name] / euroOriginalRate;
                        _rates[name] = val;
                    }

                }
                else
                {
                    // An empty download counts as an error here, unlike in
                    // GetAustraliasCentralBank.
                    throw new ExchangeRateException("Error downloading XML Content from http://www.bankofcanada.ca/rss/fx/close/fx-close.xml");
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }

        }

        /// <summary>
        /// Reads the przelicznik, kod_waluty and kurs_sredni children of each pozycja element. It
        /// stores kurs_sredni divided by przelicznik, then rescales all entries by the EUR value.
        /// </summary>
        private void GetNationalBankOfPoland()
        {
            _rates.Add("PLN", 1.00);

            try
            {
                List<String> rateNames = new List<string> { "PLN" };
                double euroOriginalRate = 1.00;

                var url = "http://www.nbp.pl/kursy/xml/LastA.xml";
                var content = DownloadData(url);

                if (content != string.Empty)
                {
                    NumberFormatInfo info = new NumberFormatInfo() { NumberDecimalSeparator = ",", NumberDecimalDigits = 4 };

                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(content);
                    foreach (XmlNode node in xDoc.GetElementsByTagName("pozycja"))
                    {
                        // Defaults: a missing przelicznik counts as 1, and a kurs_sredni left at 0
                        // skips the element.
                        int przelicznik = 1;
                        double sredni = 0.0;
                        var currencyCode = string.Empty;

                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            switch (childNode.Name)
                            {
                                case "przelicznik":
                                    przelicznik = Convert.ToInt32(childNode.InnerText);
                                    break;
                                case "kod_waluty":
                                    currencyCode = childNode.InnerText;
                                    break;
                                case "kurs_sredni":
                                    // Reads comma decimals, so "4,3210" parses as 4.321.
                                    sredni = Double.Parse(childNode.InnerText, NumberStyles.Number, info);
                                    break;
                            }
                        }
                        if (currencyCode != string.Empty && sredni != 0.0 && !_rates.ContainsKey(currencyCode))
                        {
                            if (currencyCode.ToUpperInvariant() == "EUR")
                            {
                                euroOriginalRate = sredni;
                            }
                            // Stored per single unit: a kurs_sredni of 2,8 with przelicznik 100
                            // stores 0.028.
                            _rates.Add(currencyCode, sredni / przelicznik);
                            rateNames.Add(currencyCode);
                        }
                    }

                    // With EUR 4.3 and USD 4.0, USD becomes 1.075 and PLN 4.3, so GetRate("USD")
                    // for local PLN returns 4.3/1.075 = 4.0.
                    foreach (string name in rateNames)
                    {
                        double val = _rates[name];
                        double valPln = euroOriginalRate / val;
                        _rates[name] = valPln;
                    }

                }
                else
                {
                    throw new ExchangeRateException("Error downloading XML Content from http://www.nbp.pl/kursy/xml/LastA.xml");
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// Downloads the file for the current month and reads currencyCode and rateNew from each
        /// exchangeRate element. It then multiplies every entry by the EUR value.
        /// </summary>
        private void GetHmRevenueAndCustoms()
        {
            _rates.Add("GBP", 1.00);

            try
            {
                List<String> rateNames = new List<string> { "GBP" };
                double euroOriginalRate = 1.00;

                // The file name carries a two-digit month followed by a two-digit year, with no
                // separator, taken from the local date.
                string ratesURL = string.Format("http://www.hmrc.gov.uk/softwaredevelopers/rates/exrates-monthly-{0}.xml", DateTime.Today.ToString("MMyy"));

                var content = DownloadData(ratesURL);

                if (content != string.Empty)
                {
                    // Decimals in this feed use a dot.
                    NumberFormatInfo info = new NumberFormatInfo() { NumberDecimalSeparator = ".", NumberDecimalDigits = 4 };

                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(content);
                    foreach (XmlNode node in xDoc.GetElementsByTagName("exchangeRate"))
                    {
                        double sredni = 0.0;
                        var currencyCode = string.Empty;

                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            switch (childNode.Name)
                            {
                                case "currencyCode":
                                    currencyCode = childNode.InnerText;
                                    break;
                                case "rateNew":
                                    sredni = Double.Parse(childNode.InnerText, NumberStyles.Number, info);
                                    break;
                            }
                        }
                        // Elements without a code or with a zero rate, and repeated codes, are
                        // skipped.
                        if (currencyCode != string.Empty && sredni != 0.0 && !_rates.ContainsKey(currencyCode))
                        {
                            if (currencyCode.ToUpperInvariant() == "EUR")
                            {
                                euroOriginalRate = sredni;
                            }
                            _rates.Add(currencyCode, sredni);
                            rateNames.Add(currencyCode);
                        }
                    }

                    // Multiplying every entry, GBP included, by one factor leaves their ratios
                    // unchanged. With EUR 1.17 and USD 1.27, GBP becomes 1.17 and USD 1.4859, so
                    // GetRate("USD") for local GBP returns 1.17/1.4859 ≈ 0.787, the inverse of
                    // 1.27.
                    foreach (string name in rateNames)
                    {
                        double val = _rates[name];
                        double valGbp = euroOriginalRate * val;
                        _rates[name] = valGbp;
                    }

                }
                else
                {
                    throw new ExchangeRateException("Error downloading XML Content from " + ratesURL);
                }

            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// The argument is uppercased before the lookup, so a null argument throws
        /// NullReferenceException.
        /// </summary>
        public bool IsCurrencySupported(string currency)
        {
            return _rates.ContainsKey(currency.ToUpperInvariant());
        }

        /// <summary>
        /// Passes -1, which GetRate(string, int) treats as no rounding.
        /// </summary>
        public double GetRate(string currency)
        {
            return GetRate(currency, -1);
        }

        /// <summary>
        /// Returns how many local units equal one unit of the wanted currency, as the ratio of the
        /// two entries. Any common factor a provider method applied cancels out. With DKK 7.4604
        /// and USD 1.0812, GetRate("USD", 2) for local DKK returns 6.90.
        /// </summary>
        public double GetRate(string currency, int decimals)
        {
            // Repeats the constructor's check.
            if(!_rates.ContainsKey(_localCurrency.ToUpperInvariant()))
            {
                throw new ExchangeRateException("Local currency '" + _localCurrency + "' is not supported");
            }

            if (!_rates.ContainsKey(currency.ToUpperInvariant()))
            {
                throw new ExchangeRateException("Wanted currency '" + currency + "' is not supported");
            }

            double localValue = _rates[_localCurrency.ToUpperInvariant()];
            double wantedValue = _rates[currency.ToUpperInvariant()];

            // Any other value goes to Math.Round, which throws for digits below 0 or above 15 and
            // rounds midpoints to the even digit.
            if(decimals != -1)
            {
                return Math.Round(localValue/wantedValue, decimals);
            }

            return localValue / wantedValue;
        }

        #endregion

        #region Download

        /// <summary>
        /// Fetches the whole response into memory and builds a string from it one byte at a time.
        /// </summary>
        private String DownloadData(String url)
        {
            // Rewritten first, so the proxy applies to the redirected address as well.
            url = FeedUrl(url);
            WebClient webClient = new WebClient();
            if (_proxy != null)
            {
                webClient.Proxy = _proxy;
            }

            // HTTP failures surface as WebException; GetBrazillianCentralBank inspects their
            // status code, and the other callers let their catch blocks wrap them.
            byte[] myDataBuffer = webClient.DownloadData(url);
            webClient.Dispose();

            string msString = string.Empty;
            if (myDataBuffer.Length != 0)
            {
                // Each byte becomes the character with the same code from 0 to 255, so no text
                // encoding is applied and a multi-byte UTF-8 character turns into several
                // characters. An empty body returns string.Empty, which several callers test for.
                msString = myDataBuffer.Aggregate(msString, (current, t) => current + Convert.ToChar(t));
            }
            return msString;
        }

        /// <summary>
        /// Returns a reader that decodes the downloaded bytes as UTF-8. It wraps an in-memory copy,
        /// so the WebClient can be disposed before the caller reads from it.
        /// </summary>
        private TextReader GetStreamForTheBankOfIsrael(string url)
        {
            url = FeedUrl(url);
            WebClient webClient = new WebClient();
            if (_proxy != null)
            {
                webClient.Proxy = _proxy;
            }

            StreamReader sr = new StreamReader(new MemoryStream(webClient.DownloadData(url)), Encoding.UTF8);
            webClient.Dispose();

            return sr;
        }

        /// <summary>
        /// The setting EXCHANGE_RATES_FEED_URL (an environment variable) sends every provider
        /// request to another server, e.g. stubs/ExchangeRateFeeds: "https://host/path?query"
        /// becomes "SETTING/host/path?query". Unset, the provider's own address is used.
        /// </summary>
        internal static string FeedUrl(string url)
        {
            var feedServer = Environment.GetEnvironmentVariable("EXCHANGE_RATES_FEED_URL");
            if (string.IsNullOrEmpty(feedServer))
            {
                return url;
            }
            // Throws UriFormatException when url is not an absolute address.
            var uri = new Uri(url);
            // Trimming the setting's trailing slashes leaves exactly one slash before the host.
            // The original scheme and port are dropped, while the query string is kept, so
            // parameters such as the currency code of the Singapore request survive.
            return feedServer.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery;
        }

        #endregion

        #endregion

    }
}
