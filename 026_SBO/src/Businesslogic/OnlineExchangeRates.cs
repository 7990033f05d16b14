/*
 * Downloads current exchange rates from one chosen public or bank feed when an instance is
 * constructed, and fills a table whose values GetRate compares by ratio. The constructor runs one
 * loader per RateProvider value. Each loader fetches raw text through DownloadData, parses it into
 * _rates, and turns any failure into ExchangeRateException. Most loaders seed a base currency at 1
 * and then, when the feed lists EUR, rescale every entry against the EUR value. After construction
 * the object only reads _rates: GetRate divides the local currency's value by the requested one
 * and can round the result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Enviroment = SBO.Enviroment;
using System.Net;
using System.Xml;


namespace SBO.Businesslogic
{
    /// <summary>
    /// This class is not MF safe (in this scenario)
    /// </summary>
    [Obsolete("Contact JDX if you see this (candidate for deletion))02-11-2011")]
    public class OnlineExchangeRates
    {
        /// <summary>
        /// Maps a currency code to its value against one base shared by all entries from the same
        /// loader. GetRate divides two entries, so only their ratio matters and every entry must
        /// use the same base. Some loaders upper-case the keys and others keep the feed's spelling.
        /// </summary>
        private readonly Dictionary<string, double> _rates;
        /// <summary>
        /// Kept exactly as passed and upper-cased at each lookup, so its casing does not matter.
        /// </summary>
        private readonly string _localCurrency;

        /// <summary>
        /// Constructs a new object containing that provides realtime exchange rates, based
        /// on the chosen exchange rate provider (<see cref="rateProvider"/>). It is of great
        /// importance, that <see cref="localCurrency"/> is available to the chosen provider, as
        /// otherwise an exception is thrown
        /// </summary>
        /// <param name="localCurrency">The reporting currency (as an ISO4217 code)</param>
        /// <param name="rateProvider">Bank providing exchange information</param>
        public OnlineExchangeRates(string localCurrency, RateProvider rateProvider)
        {
            _localCurrency = localCurrency;
            _rates = new Dictionary<string, double>();
            // Exactly one loader runs against the new, empty _rates. A RateProvider value not
            // listed throws before any download takes place.
            switch (rateProvider)
            {
                case RateProvider.NationalBankDk:
                    GetNationalBankDkData();
                    break;
                case RateProvider.EuropeanCentralBank:
                    GetEuropeanCentralBankData();
                    break;
                case RateProvider.BankOfIsrael:
                    GetBankOfIsraelData();
                    break;
                case RateProvider.WestPacNz:
                    GetWestPacNzData();
                    break;
                case RateProvider.BankOfCanada:
                    GetBankOfCanadaData();
                    break;
                case RateProvider.CzechNationalBank:
                    GeatBankOfCzechData();
                    break;
                case RateProvider.Nordea:
                    NordeaData();
                    break;
                default:
                    throw new ExchangeRateException("Unknown Exchange Rate Provider");
            }


            // The local currency must be present once loading finishes, otherwise construction
            // fails. A null localCurrency throws at this line, because no loader reads it.
            if (!_rates.ContainsKey(_localCurrency.ToUpperInvariant()))
                throw new ExchangeRateException("Provided local currency '" + _localCurrency + "' is not supported in this module");
        }

        //https://sonet.nordea.com/MeinPortal/fi-FI/raharni-ja-sijoittajille/valuuttakurssit/Sivut/default.aspx

        private void NordeaData()
        {
            // EUR is seeded at 1, and the rates read below are stored as parsed, with no later
            // rescaling step.
            _rates.Add("EUR", 1);
            try
            {
                var data = DownloadData("http://service.nordea.com/nordea-openpages/fi/lists/currency/elelctronicExchangeFI.dat");
                var currencies = new List<string> { "EUR" };
                if (data != string.Empty)
                {
                    var lines = data.Split('\n');
                    // Skips the first two and the last two lines, so input with fewer than five
                    // lines adds nothing.
                    for (var i = 2; i < lines.Length-2; i++)
                    {
                        // Each line is fixed-width and must be at least 108 characters long. A
                        // shorter line makes Substring throw, and the catch rewraps that
                        // exception.
                        var line = lines[i];
                        var date = line.Substring(0, 4);
                        var time = line.Substring(4, 3);
                        var id = line.Substring(7, 8);
                        var returnsent = line.Substring(15, 6);
                        var lajikoodi = line.Substring(21, 4);
                        var valuuttakoodi = line.Substring(25, 3);
                        var maksajavaluuttakoodi = line.Substring(28, 3);
                        var tyytarvaluutta = line.Substring(31, 13);
                        var myytykurssi2 = line.Substring(44, 13);
                        var ostokurssi1 = line.Substring(57, 13);
                        var ostokurssi2 = line.Substring(70, 13);
                        var myytykurssi = line.Substring(83, 13);
                        var valuuttayksikko = line.Substring(96, 1);
                        var ebkv = line.Substring(97, 1);
                        var faksikurssisolmu = line.Substring(98, 1);
                        var pvmvoimassa = line.Substring(99, 8);
                        var erikoiskurssisolmu = line.Substring(107, 1);
                        //Apu ja prosenttikurssisolmu
                        //           1          
                        //012345678901234567890123456789012345678901234567890123456789012
                        //04561121352EURNOK0001008900001008900000973919600000000000 AYYY

                        if (lajikoodi == "0001" && erikoiskurssisolmu == "K")
                        {
                            // Only rows whose lajikoodi is 0001 and whose erikoiskurssisolmu is K
                            // reach this point. The 13-character tyytarvaluutta field is read as
                            // six integer digits followed by seven decimals: 0000011234500 becomes
                            // 000001.1234500, which is 1.12345.
                            var valuuttayksikko2 = tyytarvaluutta.Substring(0, 6);
                            var laskentakurssi = tyytarvaluutta.Substring(6, 7);
                            double rate = Convert.ToDouble(String.Format("{0}.{1}", valuuttayksikko2, laskentakurssi), CultureInfo.InvariantCulture);
                            // A code already in _rates under the same spelling is skipped, so a
                            // feed row for EUR keeps the seeded 1.
                            if (!_rates.ContainsKey(valuuttakoodi))
                            {
                                _rates.Add(valuuttakoodi.ToUpperInvariant(), rate);
                                currencies.Add(valuuttakoodi.ToUpperInvariant());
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

        private void GeatBankOfCzechData()
        {
            // CZK is the home currency at 1 before the EUR rescaling at the end.
            _rates.Add("CZK", 1);
            try
            {
                //Denní kurz - platný pro následující pracovní den
                //http://www.cnb.cz/News/TXT/denni_kurs_lat.txt
                //http://www.cnb.cz/cs/financni_trhy/sipo/Kurzy_deviz_CNB/

                var data = DownloadData("http://www.cnb.cz/cs/financni_trhy/devizovy_trh/kurzy_devizoveho_trhu/denni_kurz.txt");
                var currencies = new List<string> { "CZK" };
                // Stays 1 unless the feed lists EUR. Then every value ends up relative to the
                // euro; without EUR the values become units per CZK.
                double eurRate = 1;
                if (data != string.Empty)
                {
                    // Parses the rate column with a comma decimal separator and no group
                    // separator.
                    var ci = new NumberFormatInfo { NumberDecimalSeparator = ",", NumberGroupSeparator = string.Empty, NumberDecimalDigits = 3 };

                    //CNB signature of the CNB methodology: 45696f3c e4931a31
                    //Discussion at frx com: 23.3.2012 11:51:46
                    //25.03.2012 #59
                    //EUR|euro|1|EUR|24,460

                    var lines = data.Split('\n');
                    // Fewer than two lines throws, and the outer catch rewraps it as
                    // ExchangeRateException.
                    if (lines.Length < 2) // Header and at leats 1 
                        throw new Exception(string.Format("Invalid format expected more than two lines in the file but got {0}", lines.Length));

                    // The first two lines are skipped. Only rows with exactly five pipe-separated
                    // fields are parsed, and any other row is ignored silently.
                    for (int i = 2; i < lines.Length; i++)
                    {
                        var items = lines[i].Split('|');
                        if (items.Length == 5)
                        {
                            var currency = items[3];
                            // The amount column gives how many units the rate is quoted for, so
                            // the division yields CZK per single unit: 100 units at 50,000 gives
                            // 0.5.
                            int per = Convert.ToInt32(items[2], CultureInfo.InvariantCulture);
                            double rate = double.Parse(items[4], ci) / per;

                            // A repeated code keeps its first value. The EUR rate is captured here
                            // for the rescaling below.
                            if (!_rates.ContainsKey(currency))
                            {
                                if (currency.ToUpperInvariant() == "EUR")
                                    eurRate = rate;
                                _rates.Add(currency.ToUpperInvariant(), rate);
                                currencies.Add(currency.ToUpperInvariant());
                            }
                        }
                    }

                    foreach (var currency in currencies)
                    {
                        // Turns CZK-per-unit values into units per EUR. With EUR at 24.46 and a
                        // currency at 20, that currency becomes 24.46 / 20 = 1.223, CZK becomes
                        // 24.46 and EUR becomes 1.
                        _rates[currency] = eurRate / _rates[currency];
                    }
                }
            }
            catch (Exception e)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + e.Message + ")", e);
            }
        }


        private void GetNationalBankDkData()
        {
            // DKK is seeded at 1 and rescaled along with the other entries at the end.
            _rates.Add("DKK", 1);
            try
            {
                //http://www.nationalbanken.dk/DNDK/valuta.nsf/index2?readform&lang=gb
                //http://www.nationalbanken.dk/dndk/valuta.nsf/gennemsnit!Openview&start=1&count=300&expand=1

                var downloadData = DownloadData("http://www.nationalbanken.dk/dndk/valuta.nsf/valuta.xml");
                var doc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities that the
                // downloaded XML references.
                doc.XmlResolver = null;
                // There is no empty check before parsing, so an empty response fails in LoadXml
                // and ends in the catch.
                doc.LoadXml(downloadData);

                var x = doc.GetElementsByTagName("currency");
                double eurRate = 1;
                var currencies = new List<string> { "DKK" };
                for (var i = 0; i < x.Count; i++)
                {
                    var node = x[i];
                    if (node.Attributes != null)
                    {
                        // A currency element without a code or rate attribute throws a
                        // NullReferenceException here, which the catch rewraps.
                        var currency = node.Attributes["code"].Value;
                        var rateString = node.Attributes["rate"].Value;
                        // These three replacements turn dot-grouped, comma-decimal numbers into
                        // invariant form: 1.234,50 becomes 1.234X50, then 1234X50, then 1234.50.
                        rateString = rateString.Replace(",", "X");
                        rateString = rateString.Replace(".", string.Empty);
                        rateString = rateString.Replace("X", ".");
                        // Entries with an empty code, an empty rate or a dash as the rate are
                        // skipped.
                        if (currency != string.Empty && rateString != string.Empty && rateString != "-") // From DKK to other
                        {
                            // Dividing by 100 gives DKK per single unit, so 745.20 becomes 7.452.
                            var rate = Convert.ToDouble(rateString, CultureInfo.InvariantCulture) / 100; // *100 is DKK
                            if (currency.ToUpperInvariant() == "EUR")
                                eurRate = rate;
                            // Add has no duplicate check here, so a code listed twice, or a row
                            // for DKK itself, throws and is rewrapped. Codes keep the feed's
                            // casing.
                            _rates.Add(currency, rate);
                            currencies.Add(currency);
                        }
                    }
                }

                //We now have a list of DKK -> * currency. Convert to * -> DKK
                //OPPOSITE OF ECB

                foreach (var currency in currencies)
                {
                    // The same rescaling as in the Czech loader: DKK-per-unit values become units
                    // per EUR, EUR becomes 1 and DKK becomes eurRate.
                    _rates[currency] = eurRate / _rates[currency];
                }
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        private void GetEuropeanCentralBankData()
        {
            // EUR is the base at 1, and the feed's values are stored as given, so no rescaling
            // pass follows.
            _rates.Add("EUR", 1);
            try
            {
                //http://www.ecb.europa.eu/stats/exchange/eurofxref/html/index.en.html
                var downloadData = DownloadData("http://www.ecb.int/stats/eurofxref/eurofxref-daily.xml");
                // An empty download throws inside the try, and the outer catch wraps it again.
                if (downloadData != string.Empty)
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(downloadData);
                    var xmlElement = doc.DocumentElement;
                    if (xmlElement != null)
                        for (var i = 0; i < xmlElement.ChildNodes.Count; i++)
                        {
                            var node = xmlElement.ChildNodes[i];
                            // Only direct children of the document element named Cube are
                            // examined. If none exists, nothing is added and no error is raised
                            // here.
                            if (node.Name == "Cube") // "root" node "cube"
                            {
                                if (!node.HasChildNodes)
                                    throw new ExchangeRateException("Unexpected structure of downloaded content (Expected ChilNodes of Root Cube Node)");
                                var cubes = node.ChildNodes[0]; // Time cube
                                if (!cubes.HasChildNodes)
                                    throw new ExchangeRateException("Unexpected structure of downloaded content (Expected ChilNodes of Time Cube Node)");

                                // Attribute or parse errors are wrapped here and then wrapped
                                // again by the outer catch, so the original exception sits two
                                // InnerException levels down.
                                try
                                {
                                    for (var k = 0; k < cubes.ChildNodes.Count; k++)
                                    {
                                        var childNode = cubes.ChildNodes[k];
                                        if (childNode.Attributes != null)
                                        {
                                            var currency = childNode.Attributes["currency"].Value;
                                            // Parsed with invariant culture, so a dot is the
                                            // decimal separator.
                                            var rate = Convert.ToDouble(childNode.Attributes["rate"].Value, CultureInfo.InvariantCulture);
                                            // An existing entry, including the seeded EUR, is
                                            // never overwritten.
                                            if (!_rates.ContainsKey(currency))
                                                _rates.Add(currency.ToUpperInvariant(), rate);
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
                else
                    throw new ExchangeRateException("Error downloading XML Content from http://www.ecb.int/stats/eurofxref/eurofxref-daily.xml");
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        private void GetBankOfIsraelData()
        {
            // NIS is the home code at 1. Values are rescaled to a per-EUR base at the end, as in
            // the Czech loader.
            _rates.Add("NIS", 1);
            try
            {
                var downloadData = DownloadData("http://www.bankisrael.gov.il/currency.xml");
                if (downloadData != string.Empty)
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(downloadData);
                    var nodes = doc.GetElementsByTagName("CURRENCY");
                    double eurRate = 1;
                    var currencies = new List<string> { "NIS" };
                    for (var i = 0; i < nodes.Count; i++)
                    {
                        var node = nodes[i];
                        // These fields reset for each CURRENCY element. When a child is missing,
                        // UNIT defaults to 1 and RATE to 0.
                        string currency = string.Empty;
                        double unit = 1;
                        double rate = 0;
                        for (var k = 0; k < node.ChildNodes.Count; k++)
                        {
                            var childNode = node.ChildNodes[k];
                            switch (childNode.Name)
                            {
                                case "UNIT":
                                    unit = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
                                    break;
                                case "CURRENCYCODE":
                                    currency = childNode.InnerText;
                                    break;
                                case "RATE":
                                    rate = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
                                    break;
                            }

                        }
                        // Elements with no code or a zero rate are skipped, which also keeps zero
                        // out of the divisor in the rescaling below.
                        if (currency != string.Empty)
                        {
                            if (rate != 0)
                            {
                                // Divides by the quoted unit count, so 100 units at 3.5 gives
                                // 0.035 NIS per single unit.
                                rate = rate / unit;
                                if (!_rates.ContainsKey(currency))
                                {
                                    if (currency.ToUpperInvariant() == "EUR")
                                        eurRate = rate;
                                    _rates.Add(currency, rate);
                                    currencies.Add(currency);
                                }
                            }
                        }
                    }


                    foreach (var currency in currencies)
                    {
                        // Turns NIS-per-unit values into units per EUR: EUR becomes 1 and NIS
                        // becomes eurRate.
                        _rates[currency] = eurRate / _rates[currency];
                    }
                }
                else
                    throw new ExchangeRateException("Error downloading XML Content from http://www.bankisrael.gov.il/currency.xml");
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        //get each country value code with value.
        private void GetWestPacNzData()
        {
            // No base currency is seeded in this loader, so the local currency has to appear in
            // the feed itself for the constructor to accept it.
            try
            {
                //http://www.westpac.co.nz/olcontent/olcontent.nsf/forex
                var downloadData = DownloadData("http://www.westpac.co.nz/olcontent/olcontent.nsf/fx.xml");

                if (downloadData != string.Empty)
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(downloadData);
                    var nodes = doc.GetElementsByTagName("country");
                    double eurRate = 1;
                    var currencies = new List<string> { };
                    for (var i = 0; i < nodes.Count; i++)
                    {
                        var node = nodes[i];
                        if (node.Attributes != null)
                        {
                            var currency = node.Attributes["code"].Value;
                            double rate = 0;
                            for (var k = 0; k < node.ChildNodes.Count; k++)
                            {
                                var childNode = node.ChildNodes[k];
                                var childName = childNode.Name;
                                // Only a rate child whose type attribute is indicative is used. A
                                // rate child with no type attribute throws, and when several
                                // match, the last one wins.
                                if (childName == "rate" &&
                                    childNode.Attributes["type"].Value == "indicative")
                                {
                                    rate = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
                                }
                            }
                            // Empty codes and zero or missing rates are skipped, so the divisor
                            // below is never zero.
                            if (currency != string.Empty)
                            {
                                if (rate != 0)
                                {
                                    if (!_rates.ContainsKey(currency))
                                    {
                                        if (currency.ToUpperInvariant() == "EUR")
                                            eurRate = rate;
                                        _rates.Add(currency, rate);
                                        currencies.Add(currency);
                                    }
                                }
                            }
                        }
                    }

                    foreach (var currency in currencies)
                    {
                        // Divides by the EUR value instead of dividing it, the reverse of the
                        // Czech and Israeli loaders. If a value is foreign units per base unit,
                        // say 0.60 for a currency and 0.55 for EUR, it becomes about 1.09 per EUR
                        // and EUR becomes 1. Without an EUR entry, the values stay as read.
                        var rate = _rates[currency] / eurRate;
                        _rates[currency] = rate;
                    }
                }
                else
                    throw new ExchangeRateException("Error downloading XML Content from http://www.westpac.co.nz/olcontent/olcontent.nsf/fx.xml");
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        private void GetBankOfCanadaData()
        {
            // CAD is seeded at 1; after rescaling it becomes 1 divided by the EUR value.
            _rates.Add("CAD", 1);
            try
            {
                //http://www.bankofcanada.ca/rss/fx/close/index.html"
                var downloadData = DownloadData("http://www.bankofcanada.ca/rss/fx/close/fx-close.xml");
                if (downloadData != string.Empty)
                {
                    var doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(downloadData);
                    var itemNodes = doc.GetElementsByTagName("item");
                    double eurRate = 1;
                    var currencies = new List<string> { "CAD" };
                    // Each item is searched through cb:statistics and then cb:exchangeRate for its
                    // target currency and value. Both reset per item, and the last matching child
                    // of each kind wins.
                    foreach (XmlNode itemNode in itemNodes)
                    {
                        var currency = string.Empty;
                        double rate = 0;
                        foreach (XmlNode childNode in itemNode.ChildNodes)
                        {
                            var name = childNode.Name;
                            if (name == "cb:statistics") // Find fx statistics
                            {
                                foreach (XmlNode itemNode2 in childNode.ChildNodes)
                                {
                                    name = itemNode2.Name;
                                    if (name == "cb:exchangeRate") // Find exchange rate
                                    {
                                        foreach (XmlNode exchangeChildNode in itemNode2.ChildNodes)
                                        {
                                            name = exchangeChildNode.Name;
                                            switch (name)
                                            {
                                                case "cb:targetCurrency":
                                                    currency = exchangeChildNode.InnerText;
                                                    break;
                                                case "cb:value":
                                                    rate = Convert.ToDouble(exchangeChildNode.InnerText, CultureInfo.InvariantCulture);
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (currency != string.Empty)
                        {
                            if (rate != 0)
                            {
                                // A repeated code keeps its first value, and the seeded CAD is
                                // never replaced by a feed row.
                                if (!_rates.ContainsKey(currency))
                                {
                                    if (currency.ToUpperInvariant() == "EUR")
                                        eurRate = rate;
                                    _rates.Add(currency, rate);
                                    currencies.Add(currency);
                                }
                            }
                        }
                    }

                    foreach (var currency in currencies)
                    {
                        // The same direction as the loader that reads country elements: each value
                        // is divided by the EUR value, so EUR becomes 1.
                        var rate = _rates[currency] / eurRate;
                        _rates[currency] = rate;
                    }
                }
                else
                    throw new ExchangeRateException("Error downloading XML Content from http://www.bankofcanada.ca/rss/fx/close/fx-close.xml");
            }
            catch (Exception ex)
            {
                throw new ExchangeRateException("Unexpected error during retrival of Exchange rates (" + ex.Message + ")", ex);
            }
        }

        /// <summary>
        /// The argument is upper-cased before lookup, so it matches only keys stored in upper case.
        /// A null argument throws.
        /// </summary>
        public bool IsCurrencySupported(string currency)
        {
            return _rates.ContainsKey(currency.ToUpperInvariant());
        }

        public double GetRate(string currency)
        {
            // Delegates to the rounding overload and passes its no-rounding sentinel.
            return GetRate(currency, -1); // -1 indiates no rounding
        }

        /// <summary>
        /// Returns local-currency units for one unit of the requested currency as the ratio of
        /// their stored values. With local EUR and USD stored at 1.10, it returns 1 / 1.10 ≈ 0.909,
        /// or 0.91 with two decimals. Any decimals value other than -1 goes to Math.Round, which
        /// throws outside 0 to 15 and rounds midpoints to even.
        /// </summary>
        public double GetRate(string currency, int decimals)
        {

            if (!_rates.ContainsKey(_localCurrency.ToUpperInvariant()))
                throw new ExchangeRateException("Local currency '" + _localCurrency + "' is not supported");
            if (!_rates.ContainsKey(currency.ToUpperInvariant()))
                throw new ExchangeRateException("Wanted currency '" + currency + "' is not supported");


            // Both keys are known to exist at this point, so these indexer reads cannot throw.
            var toLocalCurrency = _rates[_localCurrency.ToUpperInvariant()];
            var currencyValue = _rates[currency.ToUpperInvariant()];

            if (decimals != -1)
                return Math.Round(toLocalCurrency / currencyValue, decimals);
            return toLocalCurrency / currencyValue;
        }

        /// <summary>
        /// Fetches the URL, through the proxy when Enviroment.Proxy returns one. Each downloaded
        /// byte becomes the char with the same code, 0 to 255. An empty body yields string.Empty,
        /// which most loaders test for, and network errors propagate to the calling loader's catch.
        /// </summary>
        private static string DownloadData(string url)
        {
            var client = new WebClient();
            var proxy = Enviroment.Proxy.GetWebProxy();
            if (proxy != null)
                client.Proxy = proxy;

            // The client is disposed only after a successful download; an exception here leaves
            // this method before Dispose runs.
            var bytes = client.DownloadData(url);
            client.Dispose();
            var result = string.Empty;
            if (bytes.Length > 0)
                result = bytes.Aggregate(result, (current, t) => current + Convert.ToChar(t));

            return result;
        }
    }




    /// <summary>
    /// Serializable, with the matching protected deserialization constructor, following the usual
    /// pattern for custom exceptions.
    /// </summary>
    [Serializable]
    public class ExchangeRateException : Exception
    {
        public ExchangeRateException() { }
        public ExchangeRateException(string message) : base(message) { }
        public ExchangeRateException(string message, System.Exception inner) : base(message, inner) { }
        protected ExchangeRateException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }
}
