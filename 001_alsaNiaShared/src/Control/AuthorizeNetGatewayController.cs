/*
 * Adapts the shared gateway interface onto an Authorize.Net controller. Each public method that
 * uses the gateway first calls CreateGateway, then maps the shared request into an Authorize
 * request, calls the inner controller and maps its response back into the shared response type.
 * CreateGateway re-reads configuration on every call and rebuilds the inner controller only when
 * the string form of the login details changes, so _authorizeNetController is state that can be
 * replaced between calls. Transaction results treat any response code other than the approved one
 * as not approved. When level 2 data is enabled, freight and tax are taken off the amount sent to
 * the gateway, and several operations throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AuthorizeNet;
using alsaNia.Gateway.Authorize.Control;
using alsaNia.Gateway.Authorize.Interface;
using alsaNia.Gateway.Authorize.Model;
using alsaNia.Shared.Control;
using alsaNia.Shared.Control.CreditCards;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;


namespace alsaNia.Shared.Control
{
    public class AuthorizeNetGatewayController : IGatewayController
    {

        #region Variables
        /// <summary>
        /// Read on every gateway call, both for login details and for per-call settings such as
        /// data level, CVV use, CIM validation and live mode.
        /// </summary>
        readonly IConfigurationController _configurationController;
        /// <summary>
        /// Supplies freight and tax figures for a document; it is consulted only when the
        /// configured data level is DataLevel2.
        /// </summary>
        readonly IAuthorizeLevel2DataController _authorizeLevel2DataController;

        /// <summary>
        /// Set by CreateGateway, which the constructor and every gateway-using method call first;
        /// it is swapped for a new instance whenever the login details change.
        /// </summary>
        IAuthorizeController _authorizeNetController;

        /// <summary>
        /// Compared against freshly built login details to decide whether the inner controller must
        /// be rebuilt.
        /// </summary>
        string _authorizeLastLoginDetailsUsed = string.Empty;

        /// <summary>
        /// EditCreditCard requires this status code; any other value makes it throw.
        /// </summary>
        const string AUTHORIZE_STATUSCODE_OK = "I00001";

        /// <summary>
        /// Every approval or error flag in this class is computed as "response code differs from
        /// this value".
        /// </summary>
        const string AUTHORIZE_RESPONSE_CODE_APPROVED = "1";

        /// <summary>
        /// This card type spelling from the gateway is rewritten with a space before cards are
        /// returned.
        /// </summary>
        const string AUTHORIZE_CARDTYPE_AMERICAN_EXPRESS = "AmericanExpress";

        #endregion


        #region Constructor
        /// <summary>
        /// Builds the inner controller at once from the current configuration; later calls may
        /// replace it.
        /// </summary>
        public AuthorizeNetGatewayController(IConfigurationController configurationController, IAuthorizeLevel2DataController authorizeLevel2DataController)
        {
            _authorizeLevel2DataController = authorizeLevel2DataController;

            _configurationController = configurationController;

            CreateGateway();
        }
        #endregion


        public GatewayHostedFormTokenResponse GetHostedFormToken(GatewayHostedFormTokenRequest tokenRequest)
        {
            // Called first in every operation so that a configuration change, such as switching
            // demo mode, takes effect on the next call without constructing a new adapter.
            CreateGateway();
            var generalConfigurations = _configurationController.GetConfiguration();
            // The CIM validation and CVV flags come from configuration, not from the caller's
            // request.
            var hostedFormTokenResponse = _authorizeNetController.GetHostedFormToken(new AuthorizeHostedFormTokenRequest(
                tokenRequest.CustomerProfileTransactionReference,
                tokenRequest.UniqueCustomerCardCode,
                generalConfigurations.AuthorizeNetCimDoAuthValidationOnCreditCardAdd,
                generalConfigurations.UseCvv));
            // The third value, which the eWay adapter fills with a shared payment page URL, is
            // left null here.
            return new GatewayHostedFormTokenResponse(hostedFormTokenResponse.HostedFormToken, hostedFormTokenResponse.CustomerProfileTransactionReference, null);
        }

        public GatewayTransactionDetailsResponse GetTransactionDetails(GatewayTransactionDetailsRequest request)
        {
            CreateGateway();

            var response = _authorizeNetController.GetTransactionDetails(new AuthorizeTransactionDetailsRequest(request.TransactionReference));

            // Settled is true only when the status is exactly "settledSuccessfully"; the
            // comparison is case-sensitive, so every other status gives false.
            return new GatewayTransactionDetailsResponse(response.Status == "settledSuccessfully", response.CardType);
        }

        public GatewayAuthorizationResponse Authorize(GatewayAuthorizationRequest request)
        {
            CreateGateway();

            var dataLevel = _configurationController.GetConfiguration().DataLevel;

            // Level 2 data is fetched per document by object type and doc entry. For any other
            // data level it stays null and the full amount is sent.
            var level2 = dataLevel == DataLevels.DataLevel2 ? _authorizeLevel2DataController.GetLevel2Data(request.ObjectType, request.DocEntry) : null;
            // Freight and tax are removed from the amount sent, so a request of 100 with freight
            // 10 and tax 5 sends 85. The result is nullable because of the lifted arithmetic and
            // is cast back to decimal below.
            var amountWithoutTax = level2 != null ? request.Amount - (level2?.FreightAmount + level2?.TaxAmount) : request.Amount;

            // Builds the gateway description from the doc number, a dash and the translated
            // document type name.
            var description = request.DocNum + " - " + ObjectTypeTranslated.GetTranslated(request.ObjectType);

            // Both the reduced amount and the level 2 object go to the inner controller.
            var authorizationResponse = _authorizeNetController.Authorize(new AuthorizeAuthorizationRequest(description, request.CustomerProfileTransactionReference, request.CreditCardTransactionReference, (decimal)amountWithoutTax, level2));

            // True for any response code other than approved, which includes declines as well as
            // errors.
            var willCaptureMidLevel2DataAfterwards = authorizationResponse.ResponseCode != AUTHORIZE_RESPONSE_CODE_APPROVED;

            // Reports the caller's full amount, not the reduced amount sent, and stamps local time
            // instead of a gateway time.
            return new GatewayAuthorizationResponse(authorizationResponse.AuthorizationCode,
                                                     authorizationResponse.TransactionId,
                                                     DateTime.Now,
                                                     request.Amount,
                                                     string.Empty,
                                                     authorizationResponse.ResponseCode,
                                                     authorizationResponse.Message,
                                                     authorizationResponse.ResponseReasonCode,
                                                     authorizationResponse.CardNumber,
                                                     string.Empty,
                                                     request.CreditCardTransactionReference,
                                                     _configurationController.IsRunningGatewayInLiveMode(),
                                                     willCaptureMidLevel2DataAfterwards,
                                                     authorizationResponse.AVSCheckError,
                                                     authorizationResponse.AVSCheckCode,
                                                     authorizationResponse.AVSCheckMessage,
                                                     authorizationResponse.CAVVCheckError,
                                                     authorizationResponse.CAVVCheckCode,
                                                     authorizationResponse.CAVVCheckMessage,
                                                     authorizationResponse.CCVCheckError,
                                                     authorizationResponse.CCVCheckCode,
                                                     authorizationResponse.CCVCheckMessage);
        }

        public GatewaySettleAuthorizationResponse SettleAuthorization(GatewaySettleAuthorizationRequest request)
        {
            CreateGateway();

            // Captures against an existing authorization by its reference. No level 2 data or
            // amount reduction applies, so the requested amount is sent as is.
            var authorizationSettleResponse = _authorizeNetController.SettleOnExistingAuth(new AuthorizeAuthorizationSettleRequest(request.AuthorizationTransactionReference, request.Amount));

            var willCaptureMidLevel2DataAfterwards = authorizationSettleResponse.ResponseCode != AUTHORIZE_RESPONSE_CODE_APPROVED;

            // The transaction id fills both of the first two reference slots, and local time is
            // used for both date values.
            return new GatewaySettleAuthorizationResponse(authorizationSettleResponse.AuthorizationCode,
                                                           authorizationSettleResponse.TransactionId,
                                                           authorizationSettleResponse.TransactionId,
                                                           DateTime.Now,
                                                           request.Amount,
                                                           string.Empty,
                                                           authorizationSettleResponse.ResponseCode,
                                                           authorizationSettleResponse.Message,
                                                           authorizationSettleResponse.ResponseReasonCode,
                                                           authorizationSettleResponse.CardNumber,
                                                           string.Empty,
                                                           request.AuthorizationTransactionReference,
                                                           DateTime.Now,
                                                           _configurationController.IsRunningGatewayInLiveMode(),
                                                           willCaptureMidLevel2DataAfterwards);
        }

        public GatewaySettleResponse SettleWithoutAuthorization(GatewaySettleRequest request)
        {
            CreateGateway();

            // Uses the same level 2 handling as Authorize: when DataLevel2 is configured, the
            // amount sent excludes freight and tax.
            var dataLevel = _configurationController.GetConfiguration().DataLevel;
            var level2 = dataLevel == DataLevels.DataLevel2 ? _authorizeLevel2DataController.GetLevel2Data(request.ObjectType, request.DocEntry) : null;
            var amountWithoutTax = level2 != null ? request.Amount - (level2?.FreightAmount + level2?.TaxAmount) : request.Amount;

            var description = request.DocNum + " - " + ObjectTypeTranslated.GetTranslated(request.ObjectType);
            // Authorizes and captures in one call against the stored customer and card profiles.
            var authorizationSettleResponse = _authorizeNetController.Settle(new AuthorizeSettleRequest(description, request.CustomerProfileTransactionReference, request.CreditCardTransactionReference, (decimal)amountWithoutTax, level2));

            var willCaptureMidLevel2DataAfterwards = authorizationSettleResponse.ResponseCode != AUTHORIZE_RESPONSE_CODE_APPROVED;

            // Returns the full requested amount and passes the AVS, CAVV and CCV results through;
            // the final value is left empty.
            return new GatewaySettleResponse(authorizationSettleResponse.AuthorizationCode,
                                              authorizationSettleResponse.TransactionId,
                                              authorizationSettleResponse.TransactionId,
                                              DateTime.Now,
                                              request.Amount,
                                              string.Empty,
                                              authorizationSettleResponse.ResponseCode,
                                              authorizationSettleResponse.Message,
                                              authorizationSettleResponse.ResponseReasonCode,
                                              authorizationSettleResponse.CardNumber,
                                              string.Empty,
                                              request.CreditCardTransactionReference,
                                              DateTime.Now,
                                              _configurationController.IsRunningGatewayInLiveMode(),
                                              willCaptureMidLevel2DataAfterwards,
                                              authorizationSettleResponse.AVSCheckError,
                                              authorizationSettleResponse.AVSCheckCode,
                                              authorizationSettleResponse.AVSCheckMessage,
                                              authorizationSettleResponse.CAVVCheckError,
                                              authorizationSettleResponse.CAVVCheckCode,
                                              authorizationSettleResponse.CAVVCheckMessage,
                                              authorizationSettleResponse.CCVCheckError,
                                              authorizationSettleResponse.CCVCheckCode,
                                              authorizationSettleResponse.CCVCheckMessage,
                                              string.Empty);
        }

        public GatewayVoidTransactionResponse VoidAuthorization(GatewayVoidTransactionRequest request)
        {
            CreateGateway();

            // The authorization is identified by customer profile, card profile and authorization
            // reference together.
            var voidResponse = _authorizeNetController.VoidAuthorization(new AuthorizeVoidRequest(request.CustomerProfileTransactionReference, request.CreditCardTransactionReference, request.AuthorizationTransactionReference));

            // Any code other than approved counts as an error, so a void the gateway declines is
            // reported in the response rather than thrown.
            var gatewayErrored = voidResponse.ResponseCode != AUTHORIZE_RESPONSE_CODE_APPROVED;

            return new GatewayVoidTransactionResponse(voidResponse.ResponseCode, voidResponse.Message, voidResponse.ResponseReasonCode, gatewayErrored);
        }

        public GatewayVoidTransactionResponse VoidSettlingTransaction(GatewayVoidSettlingTransactionRequest request)
        {
            CreateGateway();

            // A settling transaction is identified by its settlement reference, and the amount and
            // masked card number are sent alongside it.
            var voidResponse = _authorizeNetController.VoidSettlingTransaction(new AuthorizeVoidSettlingRequest(request.Amount, request.CreditCardNumberMasked, request.SettlementTransactionReference));

            var gatewayErrored = voidResponse.ResponseCode != AUTHORIZE_RESPONSE_CODE_APPROVED;

            return new GatewayVoidTransactionResponse(voidResponse.ResponseCode, voidResponse.Message, voidResponse.ResponseReasonCode, gatewayErrored);
        }

        public GatewayRefundTransactionResponse RefundSettlementWithOrWithoutTransactionReference(GatewayRefundTransactionRequest request)
        {
            CreateGateway();

            var refundRequest = new AuthorizeRefundRequest(request.CustomerProfileTransactionReference, request.CreditCardTransactionReference, request.SettlementTransactionReference, request.Amount);
            AuthorizeRefundResponse refundResponse;

            // Cft picks the refund path: true refunds without a settlement and false refunds the
            // given settlement. Both paths receive the same request built above.
            if (request.Cft)
            {
                refundResponse = _authorizeNetController.RefundWithoutSettlement(refundRequest);
            }
            else
            {
                refundResponse = _authorizeNetController.RefundSettlement(refundRequest);
            }

            var errored = refundResponse.ResponseCode != AUTHORIZE_RESPONSE_CODE_APPROVED;

            // The amount and settlement reference come from the request, not the gateway response,
            // and the error flag is passed last.
            return new GatewayRefundTransactionResponse(refundResponse.AuthorizationCode,
                                                         refundResponse.TransactionId,
                                                         DateTime.Now,
                                                         request.Amount,
                                                         string.Empty,
                                                         refundResponse.ResponseCode,
                                                         refundResponse.Message,
                                                         refundResponse.ResponseReasonCode,
                                                         refundResponse.CardNumber,
                                                         string.Empty,
                                                         request.SettlementTransactionReference,
                                                         _configurationController.IsRunningGatewayInLiveMode(),
                                                         errored);
        }

        public GatewayCreditCardInformationResponse GetCreditCardInformation(GatewayCreditCardInformationRequest request)
        {
            CreateGateway();
            // Looks up a stored card by its customer profile and card profile references and keeps
            // only the card number and expiration.
            var creditCardInformationResponse = _authorizeNetController.GetCreditCardInformation(new AuthorizeGetCreditCardInformationRequest(request.CustomerProfileTransactionReference, request.CreditCardTransactionReference));
            return new GatewayCreditCardInformationResponse(creditCardInformationResponse.CardNumber, creditCardInformationResponse.Expiration);
        }

        public GatewayMakeTemporaryTokenPermanentResponse MakeTemporaryTokenPermanent(GatewayMakeTemporaryTokenPermanentRequest request)
        {
            throw new NotSupportedException();
        }

        public Gateways GatewayType { get { return Gateways.AuthorizeNet; } }

        /// <summary>
        /// Authorize.Net has no counterpart for these operations, so they throw, as in the other adapters.
        /// </summary>
        public GatewayGetCreditCardFromWebUsingIdentifierResponse GetCreditCardTransactionReferenceFromWebUsingIdentifier(GatewayGetCreditCardFromWebUsingIdentifierRequest request)
        {
            throw new NotSupportedException();
        }

        public List<CreditCardDatabaseLine> GetExpiringCreditcards()
        {
            throw new NotSupportedException();
        }

        public List<CreditCardLine> GetCreditCardsFromIdentifier(GatewayGetCreditCardsForCustomerRequest request)
        {
            CreateGateway();

            // Stays empty if the lookup fails with the handled error below.
            var cards = new List<CreditCardLine>();
            try
            {
                // The pair's key is copied into every returned card line; its value lists the
                // stored payment profiles.
                KeyValuePair<string, List<PaymentProfile>> authResponse = _authorizeNetController.GetCreditCardsFromIdentifier(request.Identifier);
                foreach (var paymentProfile in authResponse.Value)
                {
                    // Rewrites the gateway's spelling in place on the profile object before it is
                    // copied.
                    if (paymentProfile.CardType == AUTHORIZE_CARDTYPE_AMERICAN_EXPRESS)
                    {
                        paymentProfile.CardType = "American Express";
                    }
                    // No expiration is read from the profile, so DateTime.MinValue fills that
                    // slot. When a profile has no billing address, the null-conditional access
                    // yields null name and address fields instead of throwing.
                    cards.Add(new CreditCardLine(paymentProfile.ProfileID,
                                                  DateTime.MinValue,
                                                  paymentProfile.CardType,
                                                  paymentProfile.CardNumber,
                                                  paymentProfile.BillingAddress?.First,
                                                  paymentProfile.BillingAddress?.Last,
                                                  paymentProfile.BillingAddress?.Street,
                                                  string.Empty,
                                                  string.Empty,
                                                  paymentProfile.BillingAddress?.State,
                                                  string.Empty,
                                                  paymentProfile.BillingAddress?.Zip,
                                                  paymentProfile.BillingAddress?.City,
                                                  paymentProfile.BillingAddress?.Country,
                                                  authResponse.Key,
                                                  true,
                                                  string.Empty,
                                                  string.Empty));
                }
            }
            catch (Exception ex)
            {
                // Only an exception whose text contains this code is swallowed, and the cards
                // collected so far are returned. Every other exception is rethrown by the bare
                // throw, which keeps its stack trace.
                if (!ex.ToString().Contains("E00040"))//It does not contain corresponding objects in the database
                {
                    throw;
                }
            }
            
            return cards;
        }

        public GatewayAddCreditCardReponse AddCreditCard(GatewayAddCreditCardRequest cardRequest)
        {
            CreateGateway();

            var authResponse = _authorizeNetController.AddCreditCard(new AuthorizeAddCreditCardRequest(
                cardRequest.CustomerProfileTransactionReference,
                cardRequest.UniqueIdentifierForLinkedType,
                cardRequest.FirstName,
                cardRequest.LastName,
                cardRequest.Email,
                cardRequest.Street,
                cardRequest.City,
                cardRequest.State,
                cardRequest.ZipCode,
                cardRequest.Country,
                cardRequest.CardNumber,
                cardRequest.CardType,
                cardRequest.ExpiryDateMonth,
                cardRequest.ExpiryDateYear,
                cardRequest.SecurityCode));

            // A second lookup, through this class's own GetCreditCardInformation, fetches the
            // masked card number and expiration of the new profile; this calls CreateGateway
            // again.
            var cardInformation = GetCreditCardInformation(new GatewayCreditCardInformationRequest(authResponse.CustomerProfileId, authResponse.CreditCardProfileId));

            // The card type is echoed from the request, while the CVV and AVS statuses come from
            // the add response.
            return new GatewayAddCreditCardReponse(authResponse.CustomerProfileId, authResponse.CreditCardProfileId, cardRequest.CardType, cardInformation.CardNumber, cardInformation.Expiration, authResponse.CvvStatus, authResponse.AvsStatus);
        }

        public GatewayEditCreditCardResponse EditCreditCard(GatewayEditCreditCardRequest request)
        {
            CreateGateway();

            var authResponse = _authorizeNetController.EditCreditCard(new Gateway.Authorize.Model.AuthorizeEditCreditCardRequest(
                request.FirstName,
                request.LastName,
                request.Street,
                request.City,
                request.State,
                request.ZipCode,
                request.Country,
                request.CustomerPaymentProfileId,
                request.CustomerProfileId));

            // This is the only method that checks the status code; the ordinal comparison needs an
            // exact match with the OK constant.
            if (!string.Equals(authResponse.StatusCode, AUTHORIZE_STATUSCODE_OK))
            {
                throw new InvalidOperationException(authResponse.StatusCode + " | " + authResponse.Message); //generic catch all bit of error handling
            }

            return new GatewayEditCreditCardResponse(authResponse.CustomerProfileId, authResponse.CreditCardProfileId);
        }

        public void DeleteCreditCard(GatewayDeleteCreditCardRequest request)
        {
            CreateGateway();
            // No result is checked, so failures surface only as exceptions from the inner
            // controller.
            _authorizeNetController.DeleteCreditCard(new AuthorizeDeleteCreditCardRequest(request.CustomerProfileTransactionReference, request.CreditCardIdentifier));
        }

        /// <summary>
        /// Rebuilds the inner controller only when the string form of the login details differs
        /// from the last one used; repeated calls with unchanged configuration reuse the same
        /// instance.
        /// </summary>
        void CreateGateway()
        {
            var authorizeNetLoginDetails = GetAuthorizeNetLoginDetails();

            // Depends on the login details' ToString reflecting each value that matters, because
            // two details with the same string form share one controller.
            if(_authorizeLastLoginDetailsUsed != authorizeNetLoginDetails.ToString())
            {
                _authorizeNetController = new AuthorizeNetController(authorizeNetLoginDetails);
                _authorizeLastLoginDetailsUsed = authorizeNetLoginDetails.ToString();
            }
        }


        /// <summary>
        /// In demo mode, fixed sandbox values replace the configured credentials and the live flag
        /// is forced to false. Otherwise login, key and live flag all come from configuration.
        /// </summary>
        AuthorizeNetLoginDetails GetAuthorizeNetLoginDetails()
        {
            var config = _configurationController.GetConfiguration();
            if(config.AuthorizeNetDemoMode)
            {
                return new AuthorizeNetLoginDetails("AUTHORIZE_NET_SANDBOX_API_LOGIN", "AUTHORIZE_NET_SANDBOX_TRANSACTION_KEY", false);
            }
            else
            {
                return new AuthorizeNetLoginDetails(config.AuApiLogin, config.AuTransactionKey, config.AuLiveTransactions);
            }
        }
    }
}
