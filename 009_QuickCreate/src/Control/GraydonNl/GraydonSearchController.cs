/*
 * Queries a Dutch business web service for companies and turns its answers into SearchResult
 * objects tagged with provider uid "5". Every call builds a fresh client and passes it through
 * AuthenticationProtocol, which loads the stored credentials into login headers before any request
 * is sent. PerformSearch either fetches one dossier by its number or runs a parameter search, and
 * FillResult enriches an existing result with phone, mobile and postcode. SOAP faults are shown in
 * a message box and not rethrown, so callers get an empty or partial result instead of an
 * exception.
 */
namespace QuickCreate.Control.GraydonNl
{
    using System.Collections.Generic;
    using System.Web.Services.Protocols;

    using Control.Common;

    using Model;

    using nl.webservices.ws1;

    using SBO.UI;

    public class GraydonSearchController : ISearchController
    {

        /// <summary>
        /// Treats result.FederalTaxId as the dossier number, which matches the results
        /// PerformSearch builds, since they take FederalTaxId from dossier_number. Only Mobile,
        /// Phone and ZipCode are overwritten.
        /// </summary>
        public void FillResult(ref SearchResult result)
        {
            try
            {
                var webservice = new Webservicesnl();
                AuthenticationProtocol(webservice);
                var dossier = webservice.dutchBusinessGetDossier(result.FederalTaxId, "");

                result.Mobile = dossier.mobile_number;
                result.Phone = dossier.telephone_number;
                result.ZipCode = dossier.correspondence_postcode;
            }
            catch (SoapException soapException)
            {
                Notification.MessageBox(soapException.Message);
            }
        }

        /// <summary>
        /// Both header objects are attached to the client before the login header is filled, so the
        /// credentials set afterwards reach the request through the same object. If the stored
        /// configuration is not a GraydonConfigration, the header is sent without username or
        /// password.
        /// </summary>
        private static void AuthenticationProtocol(Webservicesnl client)
        {
            var header = new HeaderLoginType();
            var returnHeader = new HeaderAuthenticateType();

            client.HeaderLogin = header;
            client.HeaderAuthenticate = returnHeader;

            var controller = new GraydonConfigurationController();
            var config = controller.GetConfiguration() as GraydonConfigration;
            if (config != null)
            {
                header.username = config.Username;
                header.password = config.Password;
            }
        }
        #region Implemented Interfaces

        #region ISearchController

        public List<SearchResult> PerformSearch(QuickCreate.Model.Search searchCriteria)
        {

            var ret = new List<SearchResult>();
            try
            {
                var webservice = new Webservicesnl();
                AuthenticationProtocol(webservice);
                // The dossier number is a search field of this provider too: without a name the
                // dossier is fetched by its number.
                if (string.IsNullOrEmpty(searchCriteria.Name) && !string.IsNullOrEmpty(searchCriteria.FederalTaxId))
                {
                    var dossier = webservice.dutchBusinessGetDossier(searchCriteria.FederalTaxId, "");
                    ret.Add(new SearchResult { BpName = dossier.name, Street = dossier.correspondence_street, ProviderUid = "5", FederalTaxId = dossier.dossier_number,
                                               FormDisplayedName = dossier.name, CountryCode = "NL", City = dossier.correspondence_city,
                                               ZipCode = dossier.correspondence_postcode, Phone = dossier.telephone_number, Mobile = dossier.mobile_number });
                    return ret;
                }

                // An empty or non-numeric house number leaves housnr at 0, so for example "12a" is
                // sent as 0 instead of failing the search.
                int housnr;
                int.TryParse(searchCriteria.HouseNumber, out housnr);

                var r = webservice.dutchBusinessSearchParametersV2(searchCriteria.Name, searchCriteria.City,
                                                               searchCriteria.Street, searchCriteria.ZipCode, housnr, "",
                                                               searchCriteria.Phone, "", false, 0);

                var numOfResults = r.results.Length;
                var i = 1;
                foreach (var result in r.results)
                {
                    // Shows progress such as "3/10" in the status bar while each hit is mapped.
                    Notification.StatusbarWarning(i + "/" + numOfResults);

                    var searchResult = new SearchResult
                                           {
                                               BpName = result.name,
                                               Street = result.correspondence_street,
                                               ProviderUid = "5",
                                               FederalTaxId = result.dossier_number,
                                               FormDisplayedName = result.name,
                                               CountryCode = "NL",
                                               City = result.correspondence_city
                                           };

                    ret.Add(searchResult);
                    i++;
                }
            }
            catch (SoapException soapException)
            {
                Notification.MessageBox(soapException.Message);
            }

            return ret;
        }

        /// <summary>
        /// Returns default(KeyValuePair), which is false with a null message, for every result.
        /// </summary>
        public KeyValuePair<bool, string> GetCompanyStatus(SearchResult result)
        {
            return new KeyValuePair<bool, string>();
        }

        #endregion
        #endregion
    }
}
