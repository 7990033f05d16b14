/*
 * Queries the public Norwegian entity register's XML dataset over HTTP. It turns the hits into
 * search results, company statuses and data for matching and cleaning BPs. Every request adds a
 * query string to one base URL, downloads the reply as UTF-8 and parses it with XDocument. It
 * reads the hit count from the posts attribute of the first result element and reads fields from
 * the child elements of each entry. The two classes keep no state between calls; each call makes
 * one blocking download, and network or parse errors are not caught here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using QuickCreate.Control.Common;
using QuickCreate.Model;

namespace QuickCreate.Control.Brønnøy
{
    public class BrønnøySearchController : ISearchController
    {
        /// <summary>
        /// The environment variable is read on every access, so a change takes effect on the next
        /// request. When it is unset, the built-in dataset address is used.
        /// </summary>
        private static string DataSetSearchRequestUrl { get { return Environment.GetEnvironmentVariable("BRREG_DATASET_URL") ?? "http://hotell.difi.no/api/xml/brreg/enhetsregisteret?query="; } }
        #region ISearchController Members

        /// <summary>
        /// Builds the query from name and tax id. With both, it is the escaped name followed by
        /// &amp;orgnr= and the escaped id, so Name "A B" and id "9" give "A%20B&amp;orgnr=9". With
        /// one of them, only that escaped value is used. Phone, address and the other criteria are
        /// ignored.
        /// </summary>
        public List<SearchResult> PerformSearch(Search searchCriteria)
        {
            var queryString = string.Empty;

            if (!string.IsNullOrEmpty(searchCriteria.Name) && !string.IsNullOrEmpty(searchCriteria.FederalTaxId))
            {
                queryString = string.Format("{0}&orgnr={1}", Uri.EscapeDataString(searchCriteria.Name), Uri.EscapeDataString(searchCriteria.FederalTaxId));
            }
            else if (!string.IsNullOrEmpty(searchCriteria.FederalTaxId))
            {
                queryString = Uri.EscapeDataString(searchCriteria.FederalTaxId);
            }
            else if (!string.IsNullOrEmpty(searchCriteria.Name))
            {
                queryString = Uri.EscapeDataString(searchCriteria.Name);
            }

            // With neither name nor tax id, the query is empty and the URL is sent ending right
            // after the query parameter.
            return GetDatasetBySearchTerm(queryString);
        }

        /// <summary>
        /// The search term is appended as given; the caller encodes the user-entered parts.
        /// </summary>
        private static List<SearchResult> GetDatasetBySearchTerm(string searchString)
        {
            var resultList = new List<SearchResult>();
            var xmlStr = new WebClient {Encoding = Encoding.UTF8}.DownloadString(DataSetSearchRequestUrl + searchString);
            var xmlDocument = XDocument.Parse(xmlStr);
            // Only the posts attribute of the first result element counts. Without a result
            // element, FirstOrDefault gives 0, so no entry is read and the list comes back empty.
            var resultCountList = xmlDocument.Descendants("result").Select(element => Convert.ToInt32(element.Attribute("posts").Value)).ToList();
            var resultCount = resultCountList.FirstOrDefault();
            
            if (resultCount > 0)
            {

                // Every entry becomes a result, even when posts differs from the number of entries
                // in the reply.
                foreach (var element in xmlDocument.Descendants("entry").Select(element => element).ToList())
                {
                    var result = new SearchResult();

                    result.BpName = element.Element("navn") != null ? element.Element("navn").Value : string.Empty;

                    result.FormDisplayedName = element.Element("navn") != null ? element.Element("navn").Value : string.Empty;

                    // The register holds bare organisation numbers; the NO prefix makes them match
                    // a country-coded tax id. A missing orgnr leaves the tax id empty, with no
                    // prefix.
                    result.FederalTaxId = element.Element("orgnr") != null ? "NO" + element.Element("orgnr").Value : string.Empty;
                    result.Street = element.Element("forretningsadr") != null ? element.Element("forretningsadr").Value : string.Empty;
                    result.City = element.Element("forradrpoststed") != null ? element.Element("forradrpoststed").Value : string.Empty;
                    result.ZipCode = element.Element("forradrpostnr") != null ? element.Element("forradrpostnr").Value : string.Empty;
                    // Spaces are stripped from the phone numbers, as the search form does with its
                    // own phone input.
                    result.Phone = element.Element("tlf") != null ? element.Element("tlf").Value.Replace(" ", string.Empty) : string.Empty;
                    result.Mobile = element.Element("tlf_mobil") != null ? element.Element("tlf_mobil").Value.Replace(" ", string.Empty) : string.Empty;
                    result.CountryCode = "NO";

                    // The prefixed tax id doubles as this provider's unique id for the hit, for
                    // example "NO123456789".
                    result.ProviderUid = result.FederalTaxId;

                    resultList.Add(result);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Normalises the tax id before the lookup. Spaces are removed, then a leading NO in any
        /// case is cut, so "no 123 456 789" becomes "123456789". Only the first entry of the reply
        /// is judged. The pair's key is false only for bankruptcy, forced liquidation or voluntary
        /// liquidation, and its value is the status text shown to the user.
        /// </summary>
        public static KeyValuePair<bool, string> GetCompanyStatus(string fedTaxId)
        {
            fedTaxId = fedTaxId.Replace(" ", string.Empty);

            if(fedTaxId.StartsWith("NO", true, CultureInfo.InvariantCulture))
            {
                fedTaxId = fedTaxId.Substring(2);
            }

            // Status starts as true, so both the informational outcomes and an empty reply report
            // true.
            var status = true;
            string result;

            var xmlStr = new WebClient {Encoding = Encoding.UTF8}.DownloadString(DataSetSearchRequestUrl + fedTaxId);
            var xmlDocument = XDocument.Parse(xmlStr);
            var resultCountList =
                xmlDocument.Descendants("result").Select(element => Convert.ToInt32(element.Attribute("posts").Value)).ToList();
            var resultCount = resultCountList.FirstOrDefault();

            if (resultCount > 0)
            {
                // When posts is above 0 but the reply has no entry element, element is null here.
                var element =
                    xmlDocument.Descendants("entry").Select(entry => entry).ToList().FirstOrDefault();

                var fail = element.Element("konkurs") != null ? element.Element("konkurs").Value : string.Empty;
                var forcedLiquidation = element.Element("tvangsavvikling") != null
                                            ? element.Element("tvangsavvikling").Value
                                            : string.Empty;
                var liquidation = element.Element("avvikling") != null ? element.Element("avvikling").Value : string.Empty;

                var regifr = element.Element("regifr") != null ? element.Element("regifr").Value : string.Empty;
                var regimva = element.Element("regimva") != null ? element.Element("regimva").Value : string.Empty;

                // Flags count only when their value is J, in any case. Checks run in a fixed order
                // (konkurs, tvangsavvikling, avvikling, then the two registration flags), so only
                // the first match sets the text.
                if(fail.ToUpperInvariant() == "J")
                {
                    status = false;
                    result = "Konkurs";
                }
                else if(forcedLiquidation.ToUpperInvariant() == "J")
                {
                    status = false;
                    result = "Under tvangsavvikling eller tvangsoppløsning";
                }
                else if(liquidation.ToUpperInvariant() == "J")
                {
                    status = false;
                    result = "Under avvikling (frivillig)";
                }
                else if(regifr.ToUpperInvariant() == "J")
                {
                    // The two registration flags only pick a message; status stays true.
                    result = "Registrert i Frivillighetsregisteret";
                }
                else if(regimva.ToUpperInvariant() == "J")
                {
                    result = "Registrert i Merverdiavgiftsregisteret";
                }
                else
                {
                    result = "Ingen kritisk status iht. Enhetsregisteret";
                }
            }
            else
            {
                // No hit gives an empty message with status true, so a caller cannot read the
                // empty message as a failed company.
                result = string.Empty;
            }
            
            return new KeyValuePair<bool, string>(status, result);
        }

        /// <summary>
        /// Interface entry point; it passes on the stored tax id, which already has the NO prefix
        /// that the static overload removes.
        /// </summary>
        public KeyValuePair<bool, string> GetCompanyStatus(SearchResult result)
        {
            return GetCompanyStatus(result.FederalTaxId);
        }

        #endregion ISearchController Members
    }

    /// <summary>
    /// Serves BP matching and data cleaning. It uses the same dataset and parsing as the search
    /// controller, but its tax ids have no NO prefix.
    /// </summary>
    public class BrønnøyBpMatchAndCleanSearchController
    {
        private static string DataSetSearchRequestUrl { get { return Environment.GetEnvironmentVariable("BRREG_DATASET_URL") ?? "http://hotell.difi.no/api/xml/brreg/enhetsregisteret?query="; } }
        /// <summary>
        /// Joins the non-empty name, address, zip code and city with single spaces, drops any
        /// trailing space and escapes the whole string as one query. For example, name "Acme" and
        /// zip "0150" with no address or city give "Acme%200150". It changes the object passed in,
        /// setting its match list, and returns that same object.
        /// </summary>
        public static BpDataForMatching SearchForFederalTaxIdByBpLookupData(BpDataForMatching bpDataForMatching)
        {
            var searchString = string.Empty;

            if (!string.IsNullOrEmpty(bpDataForMatching.CardName))
            {
                searchString += bpDataForMatching.CardName + " ";
            }

            if (!string.IsNullOrEmpty(bpDataForMatching.Address))
            {
                searchString += bpDataForMatching.Address + " ";
            }

            if (!string.IsNullOrEmpty(bpDataForMatching.ZipCode))
            {
                searchString += bpDataForMatching.ZipCode + " ";
            }

            if (!string.IsNullOrEmpty(bpDataForMatching.City))
            {
                searchString += bpDataForMatching.City;
            }

            bpDataForMatching.BpMatchResults = GetLookupDataMatches(Uri.EscapeDataString(searchString.TrimEnd(' ')));

            return bpDataForMatching;
        }

        private static List<BpMatchResult> GetLookupDataMatches(string searchString)
        {
            var resultList = new List<BpMatchResult>();

            var xmlStr = new WebClient {Encoding = Encoding.UTF8}.DownloadString(DataSetSearchRequestUrl + searchString);
            var xmlDocument = XDocument.Parse(xmlStr);
            var resultCountList = xmlDocument.Descendants("result").Select(element => Convert.ToInt32(element.Attribute("posts").Value)).ToList();
            var resultCount = resultCountList.FirstOrDefault();

            if (resultCount > 0)
            {

                foreach (var element in xmlDocument.Descendants("entry").Select(element => element).ToList())
                {
                    var lookupResult = new BpMatchResult();

                    lookupResult.Name = element.Element("navn") != null ? element.Element("navn").Value : string.Empty;
                    // Unlike SearchResult.FederalTaxId, the bare number is kept here and is also
                    // used as ProviderUid.
                    lookupResult.FederalTaxId = element.Element("orgnr") != null ? element.Element("orgnr").Value : string.Empty;
                    lookupResult.Address = element.Element("forretningsadr") != null
                                               ? element.Element("forretningsadr").Value
                                               : string.Empty;
                    lookupResult.City = element.Element("forradrpoststed") != null
                                            ? element.Element("forradrpoststed").Value
                                            : string.Empty;
                    lookupResult.ZipCode = element.Element("forradrpostnr") != null
                                               ? element.Element("forradrpostnr").Value
                                               : string.Empty;
                    lookupResult.Phone = element.Element("tlf") != null
                                             ? element.Element("tlf").Value.Replace(" ", string.Empty)
                                             : string.Empty;
                    lookupResult.Mobile = element.Element("tlf_mobil") != null
                                              ? element.Element("tlf_mobil").Value.Replace(" ", string.Empty)
                                              : string.Empty;

                    lookupResult.ProviderUid = lookupResult.FederalTaxId;

                    resultList.Add(lookupResult);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Uses the same tax id normalisation as GetCompanyStatus. Returns null when the register
        /// has no hit; otherwise it returns the register's address, phone, tax id and, only for a
        /// critical status, a status text.
        /// </summary>
        public static BpDataToCompare DataCleanerSearch(string fedTaxId)
        {
            fedTaxId = fedTaxId.Replace(" ", string.Empty);

            if (fedTaxId.StartsWith("NO", true, CultureInfo.InvariantCulture))
            {
                fedTaxId = fedTaxId.Substring(2);
            }

            BpDataToCompare data = null;
            var xmlStr = new WebClient {Encoding = Encoding.UTF8}.DownloadString(DataSetSearchRequestUrl + fedTaxId);
            var xmlDocument = XDocument.Parse(xmlStr);
            var resultCountList = xmlDocument.Descendants("result").Select(element => Convert.ToInt32(element.Attribute("posts").Value)).ToList();
            var resultCount = resultCountList.FirstOrDefault();

            if (resultCount > 0)
            {
                data = new BpDataToCompare();

                var element =
                    xmlDocument.Descendants("entry").Select(entry => entry).ToList().FirstOrDefault();

                data.NewStreet = element.Element("forretningsadr") != null ? element.Element("forretningsadr").Value : string.Empty;
                data.NewCity = element.Element("forradrpoststed") != null ? element.Element("forradrpoststed").Value : string.Empty;
                data.NewZipCode = element.Element("forradrpostnr") != null ? element.Element("forradrpostnr").Value : string.Empty;
                data.NewPhone = element.Element("tlf") != null ? element.Element("tlf").Value.Replace(" ", string.Empty) : string.Empty;
                data.NewFedTaxId = element.Element("orgnr") != null ? element.Element("orgnr").Value : string.Empty;

                var status = string.Empty;

                // These three checks run in a different order from GetCompanyStatus (voluntary
                // liquidation before forced). A missing element counts as not set, and the
                // registration flags are not read here.
                if (element.Element("konkurs") != null && element.Element("konkurs").Value.ToUpperInvariant() == "J")
                {
                    status = "Konkurs";
                }
                else if (element.Element("avvikling") != null && element.Element("avvikling").Value.ToUpperInvariant() == "J")
                {
                    status = "Under avvikling (frivillig)";
                }
                else if (element.Element("tvangsavvikling") != null && element.Element("tvangsavvikling").Value.ToUpperInvariant() == "J")
                {
                    status = "Under tvangsavvikling eller tvangsoppløsning";
                }

                // NewCompanyStatus stays unset when no critical flag matched. Otherwise the
                // translated text is added in parentheses, giving "Konkurs (…)".
                if (!string.IsNullOrEmpty(status))
                {
                    status += " (" + LRF.Translation.DateForStatusUnknown + ")";
                    data.NewCompanyStatus = status;
                }
            }

            return data;
        }
    }
}
