/*
 * Adapts the shared gateway interface onto an eWay controller by mapping each shared request into
 * an eWay request and the response back. Every method that calls the gateway first runs
 * CreateGateway, which rebuilds the inner controller when the configured login details change. The
 * inner controller gets a callback that writes its messages to the event log, and the same log
 * records per-card lookup failures. Unlike the Authorize.Net adapter, amounts go out unchanged
 * with a currency code, error flags come from the gateway response, and some results, such as
 * transaction details and the AVS-style checks, are fixed values. Several operations throw
 * NotSupportedException, and deleting a card does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alsaNia.Gateway.eWay.Control;
using alsaNia.Gateway.eWay.Interface;
using alsaNia.Gateway.eWay.Model;
using alsaNia.Shared.Control.CreditCards;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Control
{
    public class EwayGatewayController : IGatewayController
    {

        #region Variables

        /// <summary>
        /// Read on each CreateGateway call to choose between demo and configured credentials.
        /// </summary>
        readonly IConfigurationController _configurationController;
        /// <summary>
        /// Receives the inner controller's log messages and the errors from per-card lookups.
        /// </summary>
        readonly IEventLogController _eventLogController;

        /// <summary>
        /// Set by CreateGateway, which the constructor runs, and replaced whenever the login
        /// details change.
        /// </summary>
        IEwayController _ewayController;

        /// <summary>
        /// Holds the string form of the login details that the current inner controller was built
        /// with.
        /// </summary>
        string _ewayLastLoginDetailsUsed = string.Empty;

        #endregion

        #region Constructor
        /// <summary>
        /// The event log controller is captured by the logging callback given to each inner
        /// controller built later.
        /// </summary>
        public EwayGatewayController(IConfigurationController configurationController, IEventLogController eventLogController)
        {
            _configurationController = configurationController;
            _eventLogController = eventLogController;

            CreateGateway();
        }
        #endregion

        /// <summary>
        /// Follows the same rebuild rule as the Authorize.Net adapter: a new controller is built
        /// only when the string form of the login details changes, and each new one gets a fresh
        /// logging callback.
        /// </summary>
        void CreateGateway()
        {
            var ewayLoginDetails = GetEwayLoginDetails();

            if(_ewayLastLoginDetailsUsed != ewayLoginDetails.ToString())
            {
                _ewayController = new EwayController(ewayLoginDetails, s => _eventLogController.WriteToLog(s));
                _ewayLastLoginDetailsUsed = ewayLoginDetails.ToString();
            }
        }

        EwayLoginDetails GetEwayLoginDetails()
        {
            var config = _configurationController.GetConfiguration();

            // Demo mode swaps in fixed sandbox values and sets the third flag to true.
            if(config.EwayDemoMode)
            {
                //http://eway.io/api-v3/?csharp#test-scenarios-amount
                return new EwayLoginDetails("EWAY_SANDBOX_API_KEY", "EWAY_SANDBOX_PASSWORD", true);
            }
            else
            {
                // This branch runs only when EwayDemoMode is false, so the third argument is
                // always false here.
                return new EwayLoginDetails(config.EwayApiLogin, config.EwayApiPassword, config.EwayDemoMode);
            }
            
        }

        public GatewayHostedFormTokenResponse GetHostedFormToken(GatewayHostedFormTokenRequest tokenRequest)
        {
            CreateGateway();

            // The incoming token request is not used; an empty request yields an access code, a
            // customer reference and a shared payment page URL.
            var response = _ewayController.GetSharedPageUrl(new EwayGetSharedPageAccessCodeRequest());

            // The access code fills the token slot, and unlike the Authorize.Net adapter the URL
            // slot is filled.
            return new GatewayHostedFormTokenResponse(response.TransactionAccessCode, response.CustomerProfileTransactionReference, response.SharedPaymentUrl);
        }

        public GatewayTransactionDetailsResponse GetTransactionDetails(GatewayTransactionDetailsRequest request)
        {
            CreateGateway();

            // No gateway lookup happens, so every transaction is reported as settled with an empty
            // card type.
            return new GatewayTransactionDetailsResponse(true, string.Empty);
        }

        public GatewayAuthorizationResponse Authorize(GatewayAuthorizationRequest request)
        {
            CreateGateway();

            // The amount goes out unchanged with the request's currency code, and no level 2 data
            // is sent.
            EwayAuthorizationResponse authorizationResponse = _ewayController.Authorize(new EwayAuthorizationRequest(request.CreditCardTransactionReference, request.Amount, request.CurrencyCode));

            // The time stamp, amount, currency, live flag and error flag all come from the gateway
            // response rather than from local values. The AVS, CAVV and CCV flags are false and
            // their codes and messages are empty.
            return new GatewayAuthorizationResponse(authorizationResponse.AuthorizationCode,
                                                     authorizationResponse.TransactionReference,
                                                     authorizationResponse.TimeStamp,
                                                     authorizationResponse.Amount,
                                                     authorizationResponse.Currency,
                                                     authorizationResponse.ResponseCode,
                                                     authorizationResponse.Message,
                                                     authorizationResponse.ResponseReasonCode,
                                                     authorizationResponse.CardNumber,
                                                     string.Empty,
                                                     authorizationResponse.ParentTransactionReference,
                                                     authorizationResponse.LiveTransactions,
                                                     authorizationResponse.WasResponseAnErrorCode,
                                                     false,//Eway doesn't have this
                                                     string.Empty,
                                                     string.Empty,
                                                     false,
                                                     string.Empty,
                                                     string.Empty,
                                                     false,//Eway doesn't have this
                                                     string.Empty,
                                                     string.Empty);
        }

        public GatewaySettleAuthorizationResponse SettleAuthorization(GatewaySettleAuthorizationRequest request)
        {
            CreateGateway();

            // Captures by authorization reference, sending the amount and currency from the
            // request.
            EwayAuthorizationSettleResponse authorizationSettleResponse = _ewayController.SettleOnExistingAuth(new EwayAuthorizationSettleRequest(request.AuthorizationTransactionReference, request.Amount, request.CurrencyCode));

            // The authorization code, reason code, card number and parent reference are empty. The
            // transaction id fills both reference slots, and the due date comes from the request.
            return new GatewaySettleAuthorizationResponse(string.Empty, authorizationSettleResponse.TransactionId, authorizationSettleResponse.TransactionId, DateTime.Now, request.Amount, request.CurrencyCode, authorizationSettleResponse.ResponseCode, authorizationSettleResponse.ResponseMessage, string.Empty, string.Empty, string.Empty, string.Empty, request.SettleDueDate, authorizationSettleResponse.IsLiveTransactions, authorizationSettleResponse.WasResponseAnError);
        }

        public GatewaySettleResponse SettleWithoutAuthorization(GatewaySettleRequest request)
        {
            CreateGateway();

            // Charges in one step against the stored card reference, with the amount unchanged.
            EwaySettleResponse authorizationSettleResponse = _ewayController.Settle(new EwaySettleRequest(request.CreditCardTransactionReference, request.Amount, request.CurrencyCode));

            // The message slot is left empty and the transaction reference fills both reference
            // slots; the check results are fixed in the same way as in Authorize.
            return new GatewaySettleResponse(authorizationSettleResponse.AuthorizationCode,
                                             authorizationSettleResponse.TransactionReference,
                                             authorizationSettleResponse.TransactionReference,
                                             authorizationSettleResponse.TimeStamp,
                                             authorizationSettleResponse.Amount,
                                             authorizationSettleResponse.Currency,
                                             authorizationSettleResponse.ResponseCode,
                                             string.Empty,
                                             authorizationSettleResponse.ResponseReasonCode,
                                             authorizationSettleResponse.CardNumber,
                                             string.Empty,
                                             authorizationSettleResponse.ParentTransactionReference,
                                             request.SettleDueDate,
                                             authorizationSettleResponse.LiveTransactions,
                                             authorizationSettleResponse.WasResponseAnErrorCode,
                                             false,//Eway doesn't have this
                                             string.Empty,
                                             string.Empty,
                                             false,
                                             string.Empty,
                                             string.Empty,
                                             false,//Eway doesn't have this
                                             string.Empty,
                                             string.Empty,
                                             string.Empty);
        }

        public List<CreditCardLine> GetCreditCardsFromIdentifier(GatewayGetCreditCardsForCustomerRequest request)
        {
            CreateGateway();

            var response = new List<CreditCardLine>();

            // Looks up each card reference the request carries; the request's identifier is not
            // used here.
            foreach (var transactionReference in request.CreditCardTransactionReferences)
            {
                try
                {
                    // Each reference is a separate request, so n references make n gateway calls.
                    var ewayCardInformationResponse = _ewayController.GetCreditCardInformation(new EwayGetCreditCardInformationRequest(transactionReference));
                    // State fills two slots, and Email fills the slot where the Authorize.Net
                    // adapter passes the customer key.
                    response.Add(new CreditCardLine(ewayCardInformationResponse.TransactionReference,
                                                     ewayCardInformationResponse.Expiration,
                                                     string.Empty,
                                                     ewayCardInformationResponse.CardNumber,
                                                     ewayCardInformationResponse.FirstName,
                                                     ewayCardInformationResponse.LastName,
                                                     ewayCardInformationResponse.Street,
                                                     string.Empty,
                                                     string.Empty,
                                                     ewayCardInformationResponse.State,
                                                     ewayCardInformationResponse.State,
                                                     ewayCardInformationResponse.ZipCode,
                                                     ewayCardInformationResponse.City,
                                                     ewayCardInformationResponse.Country,
                                                     ewayCardInformationResponse.Email,
                                                     true,
                                                     string.Empty,
                                                     string.Empty));
                }
                catch(Exception e)
                {
                    // A failing reference is logged with its exception and then skipped. The
                    // result can therefore hold fewer lines than references, and lookup errors
                    // never make the method throw.
                    _eventLogController.WriteToLog("Could not get information for transaction: " + transactionReference + " | " + e);
                }

            }

            // Distinct uses CreditCardLine's default equality comparer, so duplicates are removed
            // only as far as that type's equality defines them.
            return response.Distinct().ToList();
        }

        public GatewayAddCreditCardReponse AddCreditCard(GatewayAddCreditCardRequest cardRequest)
        {
            CreateGateway();

            // The card type is not sent to eWay; it is only echoed back in the result below.
            var ewayAddEditCreditCardResponse = _ewayController.AddCreditCard(new EwayAddCreditCardRequest(
                cardRequest.Identifier,
                cardRequest.FirstName,
                cardRequest.LastName,
                cardRequest.Email,
                cardRequest.Street,
                cardRequest.City,
                cardRequest.State,
                cardRequest.ZipCode,
                cardRequest.Country,
                cardRequest.CardNumber,
                cardRequest.ExpiryDateMonth,
                cardRequest.ExpiryDateYear,
                cardRequest.SecurityCode));

            // A follow-up lookup by the new token customer id fetches the masked card number and
            // expiration.
            var ewayGetCreditCardInformationResponse = _ewayController.GetCreditCardInformation(new EwayGetCreditCardInformationRequest(ewayAddEditCreditCardResponse.TokenCustomerId));

            // The caller's identifier is returned as the customer profile value and the token id
            // as the card profile, with empty CVV and AVS statuses.
            return new GatewayAddCreditCardReponse(cardRequest.Identifier, ewayAddEditCreditCardResponse.TokenCustomerId, cardRequest.CardType, ewayGetCreditCardInformationResponse.CardNumber, ewayGetCreditCardInformationResponse.Expiration, string.Empty, string.Empty);
        }

        public GatewayEditCreditCardResponse EditCreditCard(GatewayEditCreditCardRequest request)
        {
            CreateGateway();

            var ewayAddEditCreditCardResponse = _ewayController.EditCreditCard(new EwayEditCreditCardRequest(
                request.CustomerPaymentProfileId,
                request.CustomerProfileId,
                request.FirstName,
                request.LastName,
                request.Email,
                request.Street,
                request.City,
                request.State,
                request.ZipCode,
                request.Country));

            // Returns the request's identifier together with the token id from the edit response.
            return new GatewayEditCreditCardResponse(request.Identifier, ewayAddEditCreditCardResponse.TokenCustomerId);
        }

        public void DeleteCreditCard(GatewayDeleteCreditCardRequest request)
        {
            //Not needed
        }




        public GatewayVoidTransactionResponse VoidAuthorization(GatewayVoidTransactionRequest request)
        {
            CreateGateway();
            // Only the authorization reference is sent; the customer and card references in the
            // request are ignored.
            EwayVoidResponse ewayResponse = _ewayController.VoidAuthorization(new EwayVoidRequest(request.AuthorizationTransactionReference));

            // The reason code is empty, and the error flag comes straight from the gateway.
            return new GatewayVoidTransactionResponse(ewayResponse.ResponseCode, ewayResponse.ResponseMessage, string.Empty, ewayResponse.WasResponseAnErrorCode);
        }

        public GatewayRefundTransactionResponse RefundSettlementWithOrWithoutTransactionReference(GatewayRefundTransactionRequest request)
        {
            CreateGateway();
            // Always refunds against the settlement reference; the Cft choice the Authorize.Net
            // adapter makes has no counterpart here.
            EwayRefundResponse refundResponse = _ewayController.RefundSettlement(new EwayRefundRequest(request.SettlementTransactionReference, request.CurrencyCode, request.Amount));
            // Local time is stamped, and the amount and currency come from the request.
            return new GatewayRefundTransactionResponse(refundResponse.AuthorisationCode,
                                                         refundResponse.TransactionId,
                                                         DateTime.Now,
                                                         request.Amount,
                                                         request.CurrencyCode,
                                                         refundResponse.ResponseCode,
                                                         refundResponse.ResponseMessage,
                                                         string.Empty,
                                                         string.Empty,
                                                         string.Empty,
                                                         string.Empty,
                                                         refundResponse.LiveTransactions,
                                                         refundResponse.WasResponseAnErrorCode);
        }

        public GatewayCreditCardInformationResponse GetCreditCardInformation(GatewayCreditCardInformationRequest request)
        {
            CreateGateway();
            // Only the card reference is sent; the customer profile reference is ignored.
            var ewayCreditCardInformationResponse = _ewayController.GetCreditCardInformation(new EwayGetCreditCardInformationRequest(request.CreditCardTransactionReference));
            return new GatewayCreditCardInformationResponse(ewayCreditCardInformationResponse.CardNumber, ewayCreditCardInformationResponse.Expiration);
        }

        public GatewayMakeTemporaryTokenPermanentResponse MakeTemporaryTokenPermanent(GatewayMakeTemporaryTokenPermanentRequest request)
        {
            throw new NotSupportedException();
        }

        public Gateways GatewayType { get { return Gateways.Eway; } }

        /// <summary>
        /// eWAY has no counterpart for these operations, so they throw, as in the other adapters.
        /// </summary>
        public GatewayGetCreditCardFromWebUsingIdentifierResponse GetCreditCardTransactionReferenceFromWebUsingIdentifier(GatewayGetCreditCardFromWebUsingIdentifierRequest request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The Authorize.Net adapter supports voiding a settling transaction, but here it throws.
        /// </summary>
        public GatewayVoidTransactionResponse VoidSettlingTransaction(GatewayVoidSettlingTransactionRequest request)
        {
            throw new NotSupportedException();
        }

        public List<CreditCardDatabaseLine> GetExpiringCreditcards()
        {
            throw new NotSupportedException();
        }

    }
}
