/*
 * Turns form fields or stored BP data into a Search object and sends searches and status checks to
 * a provider's controller. Both builders share the same split of a street into name and house
 * number. The split treats the last space-separated token as the house number only when it parses
 * as an int. The class is static and keeps no state. The country-code helpers check a two-letter
 * prefix against the country list from ValidValuesHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuickCreate.Control.Brønnøy;
using QuickCreate.Control.CompanyHouseUk;
using QuickCreate.Model;
using static SBO.Businesslogic.ValidValuesHelper;

namespace QuickCreate.Control.Common
{
    public class SearchController
    {
        /// <summary>
        /// Dictionary keys are unique, so each criterion is set at most once. Phone, zip code and
        /// tax id lose all spaces, while name and city are kept as typed. Field types not handled
        /// here are ignored.
        /// </summary>
        public static Search CreateSearchObjectFromSearchFields(Dictionary<SearchFieldType, SearchField> searchObjects)
        {
            var search = new Search();

            foreach (var searchItem in searchObjects)
            {
                switch (searchItem.Key)
                {
                    case SearchFieldType.Name:
                        search.Name = searchItem.Value.Value;
                        break;
                    case SearchFieldType.Phone:
                        var phoneNumber = searchItem.Value.Value.Replace(" ", string.Empty);
                        search.Phone = phoneNumber;
                        break;
                    case SearchFieldType.City:
                        search.City = searchItem.Value.Value;
                        break;
                    case SearchFieldType.ZipCode:
                        var zipCode = searchItem.Value.Value.Replace(" ", string.Empty);
                        search.ZipCode = zipCode;
                        break;
                    case SearchFieldType.FederalTaxId:
                        var federalTaxId = searchItem.Value.Value.Replace(" ", string.Empty);
                        search.FederalTaxId = federalTaxId;
                        break;
                    case SearchFieldType.Address:
                        var streetAddress = searchItem.Value.Value;

                        // "Storgata 12" yields Street "Storgata" and HouseNumber "12". "Storgata
                        // 12B" does not parse, so the whole text stays in Street.
                        if (StreetContainsHouseNumber(streetAddress))
                        {
                            search.Street = ExtractNameFromStreet(streetAddress);
                            search.HouseNumber = ExtractHouseNumberFromStreet(streetAddress);
                        }
                        else
                        {
                            search.Street = streetAddress;
                        }
                        break;
                }
            }
            return search;
        }

        /// <summary>
        /// Builds a Search from stored BP data for matching; empty source values leave the matching
        /// criteria unset.
        /// </summary>
        public static Search CreateSearchObjectFromBpLookupData(BpDataForMatching dataForMatching)
        {
            var search = new Search();

            var federalTaxId = dataForMatching.FederalTaxId;

            if (!string.IsNullOrEmpty(federalTaxId) && federalTaxId.Length >= 2)
            {
                string countryCode = federalTaxId.Substring(0, 2);
                
                // Country lookup is done in upper case, so "no987" becomes "987". A tax id of
                // fewer than two characters is not copied at all.
                if(SBO.Businesslogic.ValidValuesHelper.Common.Countries.ContainsKey(countryCode.ToUpperInvariant()))
                {
                    search.FederalTaxId = federalTaxId.Substring(2, federalTaxId.Count() - 2);
                }
                else
                {
                    search.FederalTaxId = federalTaxId;
                }
            }

            if (!string.IsNullOrEmpty(dataForMatching.CardName))
            {
                search.Name = dataForMatching.CardName;    
            }

            if (!string.IsNullOrEmpty(dataForMatching.Address))
            {
                var streetAddress = dataForMatching.Address;

                // Unlike the form path, an address without a trailing house number is dropped and
                // Street stays unset.
                if (StreetContainsHouseNumber(streetAddress))
                {
                    search.Street = ExtractNameFromStreet(streetAddress);
                    search.HouseNumber = ExtractHouseNumberFromStreet(streetAddress);
                }
            }

            if (!string.IsNullOrEmpty(dataForMatching.City))
            {
                search.City = dataForMatching.City;    
            }

            if (!string.IsNullOrEmpty(dataForMatching.ZipCode))
            {
                search.ZipCode = dataForMatching.ZipCode;
            }

            // Mobile takes precedence; Phone is copied even when empty or null.
            if (!string.IsNullOrEmpty(dataForMatching.Mobile))
            {
                search.Phone = dataForMatching.Mobile;
            }
            else
            {
                search.Phone = dataForMatching.Phone;
            }

            return search;
        }

        /// <summary>
        /// Splitting on single spaces means a trailing space leaves an empty last token, which does
        /// not parse, so the result is false. A negative token such as "-5" would parse and count
        /// as a number.
        /// </summary>
        private static bool StreetContainsHouseNumber(string address)
        {
            int result;
            return int.TryParse(address.Split(' ').Last(), out result);
        }

        /// <summary>
        /// Joins every token but the last with single spaces, so "Øvre Slottsgate 3" gives "Øvre
        /// Slottsgate". Empty tokens from double spaces are kept as extra spaces.
        /// </summary>
        private static string ExtractNameFromStreet(string address)
        {
            var name = string.Empty;
            var splittedAddress = address.Split(' ');

            for (var i = 0; i < splittedAddress.Length - 1; i++)
            {
                name += splittedAddress[i];

                if (i != splittedAddress.Length - 2)
                {
                    name += " ";
                }
            }

            return name;
        }

        /// <summary>
        /// Returns the last token when it parses as an int, and an empty string otherwise.
        /// </summary>
        private static string ExtractHouseNumberFromStreet(string address)
        {
            int result;
            var houseNumber = address.Split(' ').Last();

            if (!int.TryParse(houseNumber, out result))
            {
                return string.Empty;
            }

            return houseNumber;
        }

        /// <summary>
        /// Strips a recognised two-letter country prefix from the caller's variable and returns it
        /// in its original case, so "gb123" returns "gb" and leaves "123". Without a match, the
        /// input is unchanged and the result is empty.
        /// </summary>
        public static string ExtractCountryCodeFromFedTaxId(ref string fedTaxId)
        {
            var countryCode = string.Empty;

            if (!string.IsNullOrEmpty(fedTaxId) && fedTaxId.Length >= 2)
            {
                var potentialCode = fedTaxId.Substring(0, 2);

                if (SBO.Businesslogic.ValidValuesHelper.Common.Countries.ContainsKey(potentialCode.ToUpperInvariant()))
                {
                    countryCode = potentialCode;
                    fedTaxId = fedTaxId.Remove(0, 2);
                }
            }
            
            return countryCode;
        }

        /// <summary>
        /// Sends the search to the ISearchController that ControllerFactory gives for the search's
        /// provider code.
        /// </summary>
        public static List<SearchResult> ExecuteSearch(Search search)
        {            
            var controller = ControllerFactory.GetController(search.ProviderCode);
            return controller.PerformSearch(search);
        }

        /// <summary>
        /// Status checks go through the same factory, keyed by the code passed in rather than by
        /// the result.
        /// </summary>
        public static KeyValuePair<bool, string> CheckCompanyStatus(SearchResult result, string providerCode)
        {
            var controller = ControllerFactory.GetController(providerCode);

            return controller.GetCompanyStatus(result);
        }
    }
}
