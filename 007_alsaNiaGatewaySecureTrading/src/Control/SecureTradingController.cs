using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using alsaNia.Gateway.SecureTrading.Interface;
using alsaNia.Gateway.SecureTrading.Model;

namespace alsaNia.Gateway.SecureTrading.Control
{
    /// <summary>
    /// One instance holds a single set of login details for every call it makes; each call opens
    /// its own WebClient, so no connection state is shared between calls.
    /// </summary>
    public class SecureTradingController : ISecureTradingController
    {
        private readonly SecureTradingLoginDetails _secureTradingLogin;
        private readonly SecureTradingXmlHelper _secureTradingXmlHelper;

        /// <summary>
        /// Every operation posts to this single endpoint; the XML body alone decides which
        /// operation the service performs.
        /// </summary>
        private static readonly Uri Uri = new Uri("https://webservices.securetrading.net:443/xml/");

        /// <summary>
        /// The environment variable SECURETRADING_GATEWAY_URL, when set, names another endpoint
        /// (e.g. the stand-in in stubs/SecureTradingGateway); it is read on every call.
        /// </summary>
        private static Uri GatewayUri
        {
            get
            {
                var url = Environment.GetEnvironmentVariable("SECURETRADING_GATEWAY_URL");
                return string.IsNullOrEmpty(url) ? Uri : new Uri(url);
            }
        }

        public SecureTradingController(SecureTradingLoginDetails secureTradingLogin)
        {
            _secureTradingLogin = secureTradingLogin;
            _secureTradingXmlHelper = new SecureTradingXmlHelper(secureTradingLogin);
        }

        /// <summary>
        /// Update or Add a credit card to store with authorization
        /// </summary>
        /// <param name="secureTradingCardStoreRequest">The SecureTradingCardStoreRequest object with all information of a credit card to store</param>
        /// <returns>SecureTradingCardStoreResponse with the transaction reference or an error message</returns>
        public SecureTradingCardStoreResponse StoreCreditCardInformationUsingAuthorization(
            SecureTradingCardStoreRequest secureTradingCardStoreRequest)
        {
            // An empty or null TransactionReference means the card has not been stored yet, so a
            // store request is built; any other value updates the card held under that reference.
            var requestData = string.IsNullOrEmpty(secureTradingCardStoreRequest.TransactionReference) ? 
                _secureTradingXmlHelper.GetXmlToStoreCreditCardInformationInCardStoreUsingAuth(secureTradingCardStoreRequest) :
                _secureTradingXmlHelper.GetXmlToUpdateCreditCardInformationInCardStoreAuth(secureTradingCardStoreRequest);

            var resultData = UploadData(requestData);

            return _secureTradingXmlHelper.GetSecureTradingCardStoreResponse(resultData);
        }

        /// <summary>
        /// Find all credit cards that belong to an identifier code
        /// </summary>
        /// <param name="secureTradingSearchRequest">The search request object</param>
        /// <returns>SecureTradingSearchResponseHeader with a list of SecureTradingSearchResponse if it succeeded</returns>
        public SecureTradingSearchResponseHeader Search(SecureTradingSearchRequest secureTradingSearchRequest)
        {
            var requestData = _secureTradingXmlHelper.GetXmlToSearch(secureTradingSearchRequest);

            var resultData = UploadData(requestData);

            return _secureTradingXmlHelper.GetSecureTradingSearchResponse(resultData);
        }

        /// <summary>
        /// Find all credit cards that belongs to an identifier
        /// </summary>
        /// <param name="secureTradingSearchRequest">The search request credit card object</param>
        /// <returns>List of SecureTradingCreditCardLine with all credit cards(Security Compliant) that an identifier has</returns>
        public List<SecureTradingCreditCardLine> GetCreditCardsFromIdentifier(
            SecureTradingCreditCardSearchRequest secureTradingSearchRequest)
        {
            // Only the identifier is carried over; every other text filter is empty and both dates
            // are DateTime.MinValue, so the search is narrowed by the identifier alone.
            var request = new SecureTradingSearchRequest(string.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, DateTime.MinValue, 
                secureTradingSearchRequest.Identifier, string.Empty, string.Empty, string.Empty, string.Empty,
                DateTime.MinValue, string.Empty);

            var requestData = _secureTradingXmlHelper.GetXmlToSearch(request);

            var resultData = UploadData(requestData);

            return _secureTradingXmlHelper.GetSecureTradingCreditCardsFromIdentifier(resultData);

        }

        /// <summary>
        /// Removes a credit card from the store
        /// </summary>
        /// <param name="creditCardTransactionReference">The transaction reference of the specific credit card</param>
        /// <returns>SecureTradingUpdateTransactionResponse with success or not</returns>
        public SecureTradingUpdateTransactionResponse RemoveCreditCardFromStore(string creditCardTransactionReference)
        {
            var requestData =
                _secureTradingXmlHelper.GetXmlToUpdateCardActiveStatus(creditCardTransactionReference);

            var resultData = UploadData(requestData);

            // Only the inner Response is returned; the wrapper from the helper is dropped.
            return _secureTradingXmlHelper.GetSecureTradingUpdateTransactionResponse(resultData).Response;
        }

        /// <summary>
        /// Authorizes a credit card with a specific amount
        /// </summary>
        /// <param name="secureTradingAuthorizeRequest">The authorize request credit card object</param>
        /// <returns>SecureTradingAuthorizeAndOrSettleResponse with success or not</returns>
        public SecureTradingAuthorizeAndOrSettleResponse Authorize(SecureTradingAuthorizeAndOrSettleRequest secureTradingAuthorizeRequest)
        {
            var requestData = _secureTradingXmlHelper.GetXmlToAuthorizeAndOrSettle(secureTradingAuthorizeRequest);
            var resultData = UploadData(requestData);
            return _secureTradingXmlHelper.GetAuthorizeAndOrSettleResponse(resultData);
        }

        /// <summary>
        /// Settle a credit card with a specific amount
        /// </summary>
        /// <param name="secureTradingSettleRequest">The settle request credit card object</param>
        /// <returns>SecureTradingAuthorizeAndOrSettleResponse with success or not</returns>
        public SecureTradingAuthorizeAndOrSettleResponse Settle(SecureTradingAuthorizeAndOrSettleRequest secureTradingSettleRequest)
        {
            // Settle builds its XML and parses its reply exactly as Authorize does, so any
            // difference between the two operations comes from the request object passed in.
            var requestData = _secureTradingXmlHelper.GetXmlToAuthorizeAndOrSettle(secureTradingSettleRequest);
            var resultData = UploadData(requestData);
            return _secureTradingXmlHelper.GetAuthorizeAndOrSettleResponse(resultData);
        }

        /// <summary>
        /// Checks the account of a stored card (its transaction reference) with an AUTH of 1 minor unit
        /// </summary>
        /// <param name="secureTradingAccountCheckRequest">The currency and the card's transaction reference</param>
        /// <returns>SecureTradingAccountCheckResponse with the address and postcode checks</returns>
        public SecureTradingAccountCheckResponse AccountCheck(SecureTradingAccountCheckRequest secureTradingAccountCheckRequest)
        {
            var requestData = _secureTradingXmlHelper.GetXmlToAccountCheck(secureTradingAccountCheckRequest);
            var resultData = UploadData(requestData);
            return _secureTradingXmlHelper.GetAccountCheckResponse(resultData);
        }

        public SecureTradingRefundResponse Refund(SecureTradingRefundRequest secureTradingRefundRequest)
        {
            var requestData = _secureTradingXmlHelper.GetXmlToRefund(secureTradingRefundRequest);
            var resultData = UploadData(requestData);
            return _secureTradingXmlHelper.GetRefundResponse(resultData);
        }

        private string UploadData(string data)
        {
            // An empty request is refused before any network call; an empty string is rejected
            // here as well as null, under the same exception type.
            if (string.IsNullOrEmpty(data)) 
                throw new ArgumentNullException("data");

            // The header is built by hand rather than through WebClient.Credentials, so it goes
            // out on the first request without waiting for a challenge; a colon in the username
            // would split it at the wrong place on the server side.
            var login = _secureTradingLogin.Username + ":" + _secureTradingLogin.Password;
            // Encoding.Default is the machine's ANSI code page, not UTF-8, so characters outside
            // ASCII in the username or password may encode differently from one host to another.
            login = Convert.ToBase64String(Encoding.Default.GetBytes(login));

            string result;

            using (var webClient = new WebClient())
            {
                // The POST body is sent as UTF-8 and the reply is decoded as UTF-8.
                webClient.Encoding = Encoding.UTF8;
                webClient.Headers["Authorization"] = "Basic " + login;
                // Network failures and non-success HTTP statuses surface as WebException from this
                // call; nothing here catches them, so they reach the caller.
                result = webClient.UploadString(GatewayUri, "POST", data); 
            }

            return result;
        }

        public SecureTradingUpdateTransactionResponse CancelTransaction(SecureTradingCancelTransactionRequest secureTradingCancelTransactionRequest)
        {
            var requestData = _secureTradingXmlHelper.GetXmlToCancelSettlement(secureTradingCancelTransactionRequest);
            var resultData = UploadData(requestData);
            // Cancelling goes through the same update-response parsing as card removal and returns
            // only the inner Response.
            return _secureTradingXmlHelper.GetSecureTradingUpdateTransactionResponse(resultData).Response;
        }
    }
}
