/*
 * Runs a Companies House search for the search form. It reads the stored settings, sends one
 * search request, then fetches details for every basic hit and shows progress in the status bar.
 * One message builder, broker and interpreter are reused across all requests, so each request must
 * be built and answered before the next one.
 */
using System.Collections.Generic;
using QuickCreate.Control.Common;
using QuickCreate.Model;
using QuickCreate.Model.CompanyHouse;
using SBO.UI;

namespace QuickCreate.Control.CompanyHouseUk
{
    /// <summary>
    /// Searches Companies House by name (or, without a name, by company number) over the GovTalk
    /// XML gateway, then makes one details request per hit.
    /// </summary>
    public class CompanyHousesSearchController : ISearchController
    {
        /// <summary>
        /// Read on each access; when the environment variable is unset, the built-in gateway
        /// address is used.
        /// </summary>
        private static string DataSetSearchRequestUrl { get { return System.Environment.GetEnvironmentVariable("COMPANIES_HOUSE_GATEWAY_URL") ?? "http://xmlgw.companieshouse.gov.uk/v1-0/xmlgw/Gateway"; } }
        private readonly IConfigurationController _controller = new CompanyHouseConfigurationController();
        #region ISearchController Members

        public List<SearchResult> PerformSearch(Search searchCriteria)
        {
            // If the settings do not come back as a CompanyHouseConfiguration, no request is sent
            // and the list stays empty.
            var partialCfg = _controller.GetConfiguration() as CompanyHouseConfiguration;

            var list = new List<SearchResult>();
            if (partialCfg != null)
            {
                // The transaction id, sender id and key hash from the settings go into every
                // message this builder makes.
                var govTalkMessageBuilder = new GovTalkMessageBuilder(partialCfg.TransactionId, partialCfg.SenderId,
                                                                   partialCfg.Md5EncryptedKey());
                var govTalkMessageBroker = new GovTalkMessageBroker();
                // The company number is a search field of this provider too: without a name it is
                // looked up by number.
                if (string.IsNullOrEmpty(searchCriteria.Name) && !string.IsNullOrEmpty(searchCriteria.FederalTaxId))
                    govTalkMessageBuilder.NumberSearch(searchCriteria.FederalTaxId, GovTalkDataSet.LIVE);
                else
                    govTalkMessageBuilder.NameSearch(searchCriteria.Name, GovTalkDataSet.LIVE);
                var xResponse = govTalkMessageBroker.GetResponse(DataSetSearchRequestUrl, govTalkMessageBuilder.GetXmlRequest());
                var govTalksResponseInterpreter = new GovTalksMessageIntepretor(xResponse);
                var basicCompanies = govTalksResponseInterpreter.GetBasicCompanies();

                // One details request per hit, so n hits cost n + 1 round trips; the status bar
                // shows progress such as "3/10".
                var totalNumber = basicCompanies.Count;
                var number = 1;
                foreach (var basicCompany in basicCompanies)
                {
                    Notification.StatusbarWarning(number + "/" + totalNumber);
                    // Rebuilding the request on the same builder replaces the search message, so
                    // the search cannot be resent after this point.
                    govTalkMessageBuilder.CompanyDetails(basicCompany.CompanyNumber, "1");
                    xResponse = govTalkMessageBroker.GetResponse(DataSetSearchRequestUrl, govTalkMessageBuilder.GetXmlRequest());
                    // Swapping the response lets one interpreter merge each details reply into its
                    // basic company.
                    govTalksResponseInterpreter.Response = xResponse;
                    var company = govTalksResponseInterpreter.PopulateCompany(basicCompany);

                    // ProviderUid holds the provider code here, while the company number goes into
                    // FederalTaxId.
                    var result = new SearchResult
                    {
                        BpName = company.Name,
                        Street = company.RegAddres,
                        ProviderUid = Provider.CompanyHouse.Code,
                        CompanyStatus = company.Status,
                        FederalTaxId = company.CompanyNumber,
                        FormDisplayedName = company.Name,
                        CountryCode = "GB",
                        City = company.City,
                        ZipCode = company.ZipCode
                    };

                    list.Add(result);
                    number++;
                }
            }

            return list;
        }

        public KeyValuePair<bool, string> GetCompanyStatus(SearchResult result)
        {
            return new KeyValuePair<bool, string>();
        }

        #endregion ISearchController Members
    }
}
