/*
 * Puts the program's generic payment gateway interface in front of a CyberSource controller.
 * Almost every operation first calls CreateGateway, which rebuilds the inner controller only when
 * the login details built from configuration have changed, and then maps the shared request type
 * onto a CyberSource request. Most money and card operations then wait three seconds and fetch the
 * card's details, so the shared response can carry the card number and type. Demo mode in the
 * configuration swaps the profile id and login details for fixed constants. EditCreditCard,
 * GetHostedFormToken, VoidSettlingTransaction, GetCreditCardInformation,
 * MakeTemporaryTokenPermanent and GetExpiringCreditcards throw instead of doing work.
 */
namespace alsaNia.Shared.Control
{
    using System;
    using System.Collections.Generic;
    using alsaNia.Gateway.CyberSource.Control;
    using alsaNia.Gateway.CyberSource.Interface;
    using alsaNia.Gateway.CyberSource.Model;
    using alsaNia.Shared.Control.Helpers;
    using alsaNia.Shared.Interfaces;
    using alsaNia.Shared.Model;
    using alsaNia.Shared.Model.Gateway;
    using System.Threading;
    using System.Net;

    public class CyberSourceGatewayController : IGatewayController
    {
        #region Private Fields

        private readonly IConfigurationController _configurationController;
        private readonly IEventLogController _eventLogController;
        /// <summary>
        /// Not readonly because CreateGateway replaces it whenever the login details change; every
        /// public operation reads it only after calling CreateGateway.
        /// </summary>
        private ICyberSourceController _gatewayController;

        public const string ProfileIdDemoConst = "DEMO_PROFILE_ID";
        public const string AccessKeyDemoConst = "DEMO_ACCESS_KEY";
        public const string SecretKeyDemoConst = "DEMO_SECRET_KEY";

        /// <summary>
        /// Holds the ToString of the login details the current _gatewayController was built from;
        /// CreateGateway compares against it to decide whether a new controller is needed.
        /// </summary>
        private string _lastLoginDetailsUsed = string.Empty;

        #endregion Private Fields

        #region Public Constructors

        public CyberSourceGatewayController(IConfigurationController configurationController, IEventLogController eventLogController)
        {
            _configurationController = configurationController;
            _eventLogController = eventLogController;
            // Builds the inner controller at construction, so it is set before any public
            // operation runs.
            CreateGateway();
        }

        #endregion Public Constructors

        #region Public Methods
        //=================================================
        #region Credit Card Methods
        public GatewayGetCreditCardFromWebUsingIdentifierResponse GetCreditCardTransactionReferenceFromWebUsingIdentifier(GatewayGetCreditCardFromWebUsingIdentifierRequest request)
        {
            // Configuration is read on every call, so a demo mode switch takes effect on the next
            // request.
            Config config = _configurationController.GetConfiguration();
            string profileIdDemo = config.CyberSourceProfileId;
            if (config.CyberSourceDemoMode)
                profileIdDemo = ProfileIdDemoConst;

            // EscapeDataString escapes characters such as '&' and '=', so each value stays a
            // single query parameter.
            string profileId = Uri.EscapeDataString(profileIdDemo);
            // Uri.EscapeDataString throws ArgumentNullException when Identifier is null, so a
            // request without an identifier fails here, before any HTTP call.
            string reference = Uri.EscapeDataString(request.Identifier);
            string identifierLinkCode = Uri.EscapeUriString("IDENTIFIER_LINK_KEY");

            //Now send the request
            string url = string.Format("https://tokens.example/CyberSource/GetTokenByProfileIdAndReference?profileId={0}&reference={1}&key={2}", profileId, reference, identifierLinkCode);
            HttpStatusCode statusCode;
            // Only the body decides the result, whatever the status code: a null or empty body
            // gives a response built from string.Empty.
            string response = HttpRequestController.SendRequest(url, out statusCode);

            if (!string.IsNullOrEmpty(response))
                return new GatewayGetCreditCardFromWebUsingIdentifierResponse(response);

            return new GatewayGetCreditCardFromWebUsingIdentifierResponse(string.Empty);
        }

        public GatewayHostedFormTokenResponse GetHostedFormToken(GatewayHostedFormTokenRequest tokenRequest)
        {
            throw new NotImplementedException();
        }
        #endregion
        //=================================================
        #region Transaction Details Methods
        /// <summary>
        /// Get Confirm of Card Details
        /// </summary>
        /// <param name="request">Request to Get Transaction Details</param>
        /// <returns>
        /// The Response from Transaction Details
        /// </returns>
        public GatewayTransactionDetailsResponse GetTransactionDetails(GatewayTransactionDetailsRequest request)
        {
            // Called before each gateway use so the inner controller matches the current
            // configuration's credentials.
            CreateGateway();

            CyberSourceTransactionDetailsResponse response = _gatewayController.GetTransactionDetails(new CyberSourceTransactionRequest(request.TransactionReference));

            // Only the settled flag is passed on; the second argument is always empty here.
            return new GatewayTransactionDetailsResponse(response.IsTransactionSettled, string.Empty);
        }
        #endregion
        //=================================================
        #region Authorize/Settlement Methods
        public GatewayAuthorizationResponse Authorize(GatewayAuthorizationRequest request)
        {
            CreateGateway();

            CyberSourceAuthorizeResponse response = _gatewayController.Authorize(new CyberSourceAuthorizeRequest(request.OrderReference,
                request.CreditCardTransactionReference,
                request.Amount,
                request.CurrencyCode));

            //Added to ensure the CC details is available for the next step
            Thread.Sleep(3000);
            // Card details are looked up by the request's card reference, not by the authorization
            // result, and supply CardNumber and CardType for the response.
            CyberSourceGetCreditCardDetailsResponse cardInfoResponse = _gatewayController.GetCreditCardDetails(new CyberSourceGetCreditCardDetailsRequest(request.CreditCardTransactionReference));

            // The timestamp is the local machine time when the response is built, not a time
            // returned by the gateway; the live flag comes from the configuration controller.
            return new GatewayAuthorizationResponse(
                response.AuthorizationCode,
                response.AuthorizationTransactionReference,
                DateTime.Now,
                response.Amount,
                request.CurrencyCode,
                response.ResponseCode,
                response.ResponseMessage,
                response.ProcessorResponseCode,
                cardInfoResponse.CardNumber,
                cardInfoResponse.CardType,
                request.CreditCardTransactionReference,
                _configurationController.IsRunningGatewayInLiveMode(),
                response.ResponseWasErrorCode,
                response.AVSCheckError,
                response.AVSCheckCode,
                response.AVSCheckMessage,
                false,
                string.Empty,
                string.Empty,
                false,
                string.Empty,
                string.Empty);
        }

        /// <summary>
        /// Captures an earlier authorization, identified by AuthorizationTransactionReference, for
        /// the given amount and currency.
        /// </summary>
        public GatewaySettleAuthorizationResponse SettleAuthorization(GatewaySettleAuthorizationRequest request)
        {
            CreateGateway();

            CyberSourceAuthorizationSettleResponse response = _gatewayController.SettleAuthorization(new CyberSourceAuthorizationSettleRequest(request.OrderReference,
                request.AuthorizationTransactionReference,
                request.Amount,
                request.CurrencyCode));

            //Added to ensure the CC details is available for the next step
            Thread.Sleep(3000);
            // The sleep above adds three seconds to every settlement before this lookup by the
            // card reference.
            CyberSourceGetCreditCardDetailsResponse cardInfoResponse = _gatewayController.GetCreditCardDetails(new CyberSourceGetCreditCardDetailsRequest(request.CreditCardTransactionReference));

            return new GatewaySettleAuthorizationResponse(string.Empty,
                response.TransactionReference,
                response.ReconciliationId,
                DateTime.Now,
                response.Amount,
                request.CurrencyCode,
                response.ResponseCode,
                response.ResponseMessage,
                string.Empty,
                cardInfoResponse.CardNumber,
                cardInfoResponse.CardType,
                response.TransactionReference,
                DateTime.Now,
                _configurationController.IsRunningGatewayInLiveMode(),
                response.ResponseWasErrorCode);
        }

        /// <summary>
        /// Charges the card in one step with no prior authorization, then follows the same
        /// wait-and-look-up pattern as Authorize.
        /// </summary>
        public GatewaySettleResponse SettleWithoutAuthorization(GatewaySettleRequest request)
        {
            CreateGateway();

            CyberSourceSettleResponse response = _gatewayController.SettleWithoutAuthorization(new CyberSourceSettleRequest(request.OrderReference,
                request.CreditCardTransactionReference,
                request.Amount,
                request.CurrencyCode));

            //Added to ensure the CC details is available for the next step
            Thread.Sleep(3000);
            CyberSourceGetCreditCardDetailsResponse cardInfoResponse = _gatewayController.GetCreditCardDetails(new CyberSourceGetCreditCardDetailsRequest(request.CreditCardTransactionReference));

            return new GatewaySettleResponse(response.AuthorizationCode,
                response.TransactionReference,
                response.ReconciliationId,
                DateTime.Now,
                response.Amount,
                request.CurrencyCode,
                response.ResponseCode,
                response.ResponseMessage,
                string.Empty,
                cardInfoResponse.CardNumber,
                cardInfoResponse.CardType,
                request.CreditCardTransactionReference,
                DateTime.Now,
                _configurationController.IsRunningGatewayInLiveMode(),
                response.ResponseWasErrorCode,
                response.AVSCheckError,
                response.AVSCheckCode,
                response.AVSCheckMessage,
                false,
                string.Empty,
                string.Empty,
                false,
                string.Empty,
                string.Empty,
                string.Empty);
        }
        #endregion
        //=================================================
        #region Credit card on file/ - CustomerProfiles Methods
        public List<CreditCardLine> GetCreditCardsFromIdentifier(GatewayGetCreditCardsForCustomerRequest request)
        {
            // Each token is looked up separately; a failing lookup is logged and skipped, so the
            // list can be shorter than the input. For example, three references where the second
            // throws give a list of two cards. An empty input gives an empty list.
            CreateGateway();
                //Collect all the credit cards in this list
            List<CreditCardLine> creditCards = new List<CreditCardLine>();

            foreach (string userToken in request.CreditCardTransactionReferences)
            {
                try
                {
                    CyberSourceGetCreditCardDetailsResponse cardDetailsResponse = _gatewayController.GetCreditCardDetails(new CyberSourceGetCreditCardDetailsRequest(userToken));

                    // The street goes in as the first address line; the other empty strings and
                    // the true flag are fixed for every card this gateway returns.
                    creditCards.Add(new CreditCardLine(
                        userToken,
                        cardDetailsResponse.Expiration,
                        cardDetailsResponse.CardType,
                        cardDetailsResponse.CardNumber,
                        cardDetailsResponse.FirstName,
                        cardDetailsResponse.LastName,
                        cardDetailsResponse.Street,
                        string.Empty,
                        string.Empty,
                        cardDetailsResponse.State,
                        string.Empty,
                        cardDetailsResponse.ZipCode,
                        cardDetailsResponse.City,
                        cardDetailsResponse.Country,
                        cardDetailsResponse.Email,
                        true,
                        string.Empty,
                        string.Empty));
                }
                catch (Exception ex)
                {
                    _eventLogController.WriteToLog("Error during: GetCreditCardsFromIdentifier: " + ex);
                }
            }

            return creditCards;
        }

        public GatewayAddCreditCardReponse AddCreditCard(GatewayAddCreditCardRequest cardRequest)
        {
            CreateGateway();

            // Enum.Parse is case-sensitive and throws ArgumentException when CardType is neither a
            // member name nor a number, and ArgumentNullException when it is null, so a bad card
            // type fails before anything is sent to the gateway.
            var request = new CyberSourceAddCreditCardRequest(
                cardRequest.UniqueIdentifierForLinkedType,
                cardRequest.FirstName,
                cardRequest.LastName,
                cardRequest.Street,
                cardRequest.City,
                cardRequest.State,
                cardRequest.ZipCode,
                cardRequest.Country,
                cardRequest.CardNumber,
                (CyberSourceCreditCardType)Enum.Parse(typeof(CyberSourceCreditCardType), cardRequest.CardType),
                cardRequest.ExpiryDateMonth,
                cardRequest.ExpiryDateYear,
                cardRequest.SecurityCode,
                cardRequest.Email,
                cardRequest.CurrencyCode);

            CyberSourceAddCreditCardResponse response = _gatewayController.AddCreditCard(request);

            //Added to ensure the CC details is available for the next step
            Thread.Sleep(3000);
            // Unlike the other operations, the lookup uses the new reference returned by
            // AddCreditCard, because the request has no stored card reference yet.
            CyberSourceGetCreditCardDetailsResponse cardInfoResponse = _gatewayController.GetCreditCardDetails(new CyberSourceGetCreditCardDetailsRequest(response.TransactionReference));

            return new GatewayAddCreditCardReponse(string.Empty,
                response.TransactionReference,
                cardInfoResponse.CardType,
                cardInfoResponse.CardNumber,
                cardInfoResponse.Expiration,
                response.CvvStatus,
                response.AvsStatus);
        }

        public GatewayEditCreditCardResponse EditCreditCard(GatewayEditCreditCardRequest request)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Has no return value; whatever RemoveCreditCard does on failure passes straight to the
        /// caller.
        /// </summary>
        public void DeleteCreditCard(GatewayDeleteCreditCardRequest request)
        {
            CreateGateway();

            // Sends both the customer profile reference and the card identifier, so the card is
            // removed within that profile.
            _gatewayController.RemoveCreditCard(new CyberSourceDeleteCreditCardRequest(request.CustomerProfileTransactionReference, request.CreditCardIdentifier));
        }
        #endregion
        //=================================================
        #region Void & Refund Methods
        public GatewayVoidTransactionResponse VoidAuthorization(GatewayVoidTransactionRequest request)
        {
            CreateGateway();

            CyberSourceVoidAuthorizationResponse response = _gatewayController.VoidAuthorization(new CyberSourceVoidAuthorizationRequest(request.AuthorizationTransactionReference, request.AuthorizationTransactionReference, request.Amount, request.Currency));

            return new GatewayVoidTransactionResponse(response.ResponseCode,
                response.ResponseMessage,
                string.Empty,
                response.ResponseWasErrorCode);
        }

        public GatewayVoidTransactionResponse VoidSettlingTransaction(GatewayVoidSettlingTransactionRequest request)
        {
            throw new NotImplementedException("This is not needed on CyberSource. Use the method RefundSettlementWithOrWithoutTransactionReference instead");
        }

        /// <summary>
        /// Both branches build the same CyberSourceRefundRequest; only the gateway call differs.
        /// </summary>
        public GatewayRefundTransactionResponse RefundSettlementWithOrWithoutTransactionReference(GatewayRefundTransactionRequest request)
        {
            CreateGateway();

            //=================================================
            CyberSourceRefundResponse response;
            // When Cft is true the refund goes through RefundWithoutSettlement; otherwise it
            // refunds a captured settlement with RefundSettlementAfterCapture.
            if (request.Cft)
            {
                response = _gatewayController.RefundWithoutSettlement(new CyberSourceRefundRequest(request.OrderReference,
                request.CreditCardTransactionReference,
                request.SettlementTransactionReference,
                request.Amount,
                request.CurrencyCode));
            }
            else
            {
                response = _gatewayController.RefundSettlementAfterCapture(new CyberSourceRefundRequest(request.OrderReference,
                request.CreditCardTransactionReference,
                request.SettlementTransactionReference,
                request.Amount,
                request.CurrencyCode));
            }

            //Added to ensure the CC details is available for the next step, if hit the step to soon it will send the WRONG response
            Thread.Sleep(3000);
            CyberSourceGetCreditCardDetailsResponse cardInfoResponse = _gatewayController.GetCreditCardDetails(new CyberSourceGetCreditCardDetailsRequest(request.CreditCardTransactionReference));

            // response.TransactionReference fills both the second and the eleventh arguments of
            // the result.
            return new GatewayRefundTransactionResponse(string.Empty,
                response.TransactionReference,
                DateTime.Now,
                response.Amount,
                request.CurrencyCode,
                response.ResponseCode,
                response.ResponseMessage,
                string.Empty,
                cardInfoResponse.CardNumber,
                cardInfoResponse.CardType,
                response.TransactionReference,
                _configurationController.IsRunningGatewayInLiveMode(),
                response.ResponseWasErrorCode);
        }
        #endregion
        //=================================================
        #region Card Details
        public alsaNia.Shared.Control.CreditCards.GatewayCreditCardInformationResponse GetCreditCardInformation(GatewayCreditCardInformationRequest request)
        {
            CreateGateway();
            throw new NotImplementedException();
        }
        #endregion
        //=================================================
        #region Make temporary card token permanent Method
        public GatewayMakeTemporaryTokenPermanentResponse MakeTemporaryTokenPermanent(GatewayMakeTemporaryTokenPermanentRequest request)
        {
            throw new NotSupportedException();
        }
        #endregion
        //=================================================
        #region Get Expiring and/or notification sent of tokens Method
        public List<CreditCardDatabaseLine> GetExpiringCreditcards()
        {
            throw new NotImplementedException();
        }
        #endregion

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Reuses the existing controller while the ToString of freshly built login details matches
        /// the stored string; any difference, such as a switch to or from demo mode, creates a new
        /// CyberSourceController and records the new string.
        /// </summary>
        private void CreateGateway()
        {
            CyberSourceLoginDetails details = GetLoginDetails();

            // Rebuilding only on change keeps one controller across calls while the configuration
            // stays the same.
            if (_lastLoginDetailsUsed != details.ToString())
            {
                _gatewayController = new CyberSourceController(details);
                _lastLoginDetailsUsed = details.ToString();
            }
        }

        /// <summary>
        /// In demo mode the details are fixed constants with the live-transactions flag false;
        /// otherwise every value, including the live flag, comes from the configuration.
        /// </summary>
        private CyberSourceLoginDetails GetLoginDetails()
        {
            Config config = _configurationController.GetConfiguration();

            if (config.CyberSourceDemoMode)
                return new CyberSourceLoginDetails("DEMO_CERTIFICATE_BASE64", "demomerchant", false, "demoreportuser", "DEMO_REPORT_PASSWORD");

            return new CyberSourceLoginDetails(config.CyberSourceCertificate, config.CyberSourceMerchantId, config.CyberSourceLiveTransactions, config.CyberSourceReportUsername, config.CyberSourceReportPassword);
        }
        #endregion Private Methods

        #region Public Properties
        /// <summary>
        /// Returns Gateways.CyberSource, the value that marks this implementation among the gateway
        /// controllers.
        /// </summary>
        public Gateways GatewayType
        {
            get
            {
                return Gateways.CyberSource;
            }
        }
        #endregion Public Properties

    }
}
