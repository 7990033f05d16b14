/*
 * Adapts the generic gateway interface to a Moneris controller. Most public methods build a
 * Moneris request from the gateway request, call the shared _monerisController and map the reply
 * into the gateway response type; fields Moneris does not supply are filled with empty strings or
 * false. The constructor stores its dependencies and builds that controller from configuration, so
 * it exists before any other call is made. Card lookups also use the business partner card
 * repository, either to add stored name and address data or to map expiring cards back to stored
 * lines. Several operations throw NotSupportedException.
 */
using alsaNia.Gateway.Moneris.Control;
using alsaNia.Gateway.Moneris.Interface;
using alsaNia.Gateway.Moneris.Model;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;
using System;
using System.Collections.Generic;
using System.Linq;

namespace alsaNia.Shared.Control
{
    public class MonerisGatewayController : IGatewayController
    {
        private readonly IConfigurationController _configurationController;
        private readonly IEventLogController _eventLogController;
        private readonly IBusinessPartnerCreditCardRepositoryController _bpCardController;
        private readonly IOneTimeCreditCardRepositoryController _oneTimeCreditCardRepositoryController;
        /// <summary>
        /// Not readonly because CreateGateway assigns it after construction; every gateway
        /// operation goes through this instance.
        /// </summary>
        private IMonerisController _monerisController;

        /// <summary>
        /// Forwards the temporary token together with customer and address data, and returns
        /// Moneris's permanent token, card number, expiration and success flag.
        /// </summary>
        public GatewayMakeTemporaryTokenPermanentResponse MakeTemporaryTokenPermanent(GatewayMakeTemporaryTokenPermanentRequest request)
        {
            var response = _monerisController.MakeTemporaryTokenPermanent(new MonerisMakeTemporaryTokenPermanentRequest(
                request.TemporaryToken, request.CustomerId, request.Email, request.Street, request.StreetNumber, request.ZipCode));
            return new GatewayMakeTemporaryTokenPermanentResponse(response.Token, response.CreditCardNumber, response.ExpirationDate, response.Success);
        }

        public Gateways GatewayType { get => Gateways.Moneris; }

        /// <summary>
        /// String form of the login details the current controller was built with; CreateGateway
        /// compares against it to decide whether to build a new controller.
        /// </summary>
        private string _monerisLastLoginDetailsUsed = string.Empty;
        public MonerisGatewayController(IConfigurationController configurationController
            , IOneTimeCreditCardRepositoryController oneTimeCreditCardRepositoryController
            , IEventLogController eventLogController
            , IBusinessPartnerCreditCardRepositoryController bpCardController)
        {
            _configurationController = configurationController;
            _eventLogController = eventLogController;
            _bpCardController = bpCardController;
            _oneTimeCreditCardRepositoryController = oneTimeCreditCardRepositoryController;

            // Needs to run here because every other method dereferences _monerisController.
            CreateGateway();
        }
        private void CreateGateway()
        {
            var loginDetails = GetMonerisLoginDetails();

            // A new MonerisController is built only when the string form of the login details
            // differs from the last one used; otherwise the existing controller is kept. Its
            // logging callback forwards each message to the event log.
            if (_monerisLastLoginDetailsUsed != loginDetails.ToString())
            {
                _monerisController = new MonerisController(loginDetails, (s) => { _eventLogController.WriteToLog(s); });
                _monerisLastLoginDetailsUsed = loginDetails.ToString();
            }
        }

        /// <summary>
        /// Reads configuration on each call. In demo mode the configured key and store id are
        /// ignored and fixed demo credentials with the demo flag set are used instead. Otherwise
        /// the configured key and store id are used and the flag comes from config, which is false
        /// on this branch. The country is "CA" in both cases.
        /// </summary>
        private MonerisLoginDetails GetMonerisLoginDetails()
        {
            var config = _configurationController.GetConfiguration();
            if (config.MonerisDemoMode)
            {
                return new MonerisLoginDetails("YOUR_MONERIS_DEMO_API_KEY", "YOUR_MONERIS_DEMO_STORE_ID", true, "CA");
            }
            else
            {
                return new MonerisLoginDetails(config.MonerisApiKey, config.MonerisStoreId, config.MonerisDemoMode, "CA");
            }
        }

        /// <summary>
        /// Produces one entry for each card Moneris reports as expiring, in the order Moneris
        /// returns them. Each entry is whatever the repository returns for that card's transaction
        /// reference.
        /// </summary>
        public List<CreditCardDatabaseLine> GetExpiringCreditcards()
        {
            var responses = _monerisController.GetExpiringCards();

            var returnList = new List<CreditCardDatabaseLine>();

            foreach (var response in responses)
            {
                returnList.Add(_bpCardController.GetCardFromTransactionReference(response.TransactionReference));
            }
            return returnList;
        }

        /// <summary>
        /// This lookup is not available through the Moneris path, so callers get
        /// NotSupportedException.
        /// </summary>
        public GatewayGetCreditCardFromWebUsingIdentifierResponse GetCreditCardTransactionReferenceFromWebUsingIdentifier(GatewayGetCreditCardFromWebUsingIdentifierRequest request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Hosted form tokens are not offered through this gateway and always throw.
        /// </summary>
        public GatewayHostedFormTokenResponse GetHostedFormToken(GatewayHostedFormTokenRequest tokenRequest)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the settled flag is mapped from Moneris; the second response field is always empty.
        /// </summary>
        public GatewayTransactionDetailsResponse GetTransactionDetails(GatewayTransactionDetailsRequest request)
        {
            var response = _monerisController.GetTransactionDetails(new MonerisTransactionDetailsRequest(request.TransactionReference));

            return new GatewayTransactionDetailsResponse(response.IsTransactionSettled, string.Empty);
        }

        /// <summary>
        /// The leading fields are copied from the Moneris authorization reply. The bank field and
        /// every trailing flag and string that Moneris does not produce are fixed to false or
        /// empty.
        /// </summary>
        public GatewayAuthorizationResponse Authorize(GatewayAuthorizationRequest request)
        {
            var response = _monerisController.Authorize(new MonerisAuthorizationRequest(request.CreditCardTransactionReference, request.GeneratedOrderRef, request.Amount));
            return new GatewayAuthorizationResponse(
                response.AuthorizationCode,
                response.TransactionReference,
                response.TimeStamp,
                response.Amount,
                response.Currency,
                response.ResponseCode,
                response.Message,
                response.ResponseReasonCode,
                response.CardNumber,
                response.CardType,
                string.Empty, // Creditcards bank enum not in use here
                response.LiveTransactions,
                response.WasResponseAnErrorCode,
                false,
                string.Empty,
                string.Empty,
                false,
                string.Empty,
                string.Empty,
                false, string.Empty, string.Empty);
        }

        /// <summary>
        /// Settles against an earlier authorization reference. The timestamp is local time at the
        /// call, and the amount, currency, card reference and SettleDueDate are taken from the
        /// request rather than from Moneris.
        /// </summary>
        public GatewaySettleAuthorizationResponse SettleAuthorization(GatewaySettleAuthorizationRequest request)
        {
            var response = _monerisController.SettleOnExistingAuth(new MonerisAuthorizationSettleRequest(request.AuthorizationTransactionReference, request.GeneratedOrderReference, request.Amount));
            return new GatewaySettleAuthorizationResponse(response.AuthCode,
                response.TransactionId,
                request.CreditCardTransactionReference,
                DateTime.Now,
                request.Amount,
                request.CurrencyCode,
                response.ResponseCode,
                response.ResponseMessage,
                string.Empty,
                response.CardNumber,
                response.CardType,
                string.Empty,
                request.SettleDueDate,
                response.IsLiveTransactions,
                response.WasResponseAnError);
        }

        /// <summary>
        /// Charges without a prior authorization. Unlike SettleAuthorization, the timestamp, amount
        /// and currency come from the Moneris reply, and Moneris's generated order reference is
        /// returned in the last position.
        /// </summary>
        public GatewaySettleResponse SettleWithoutAuthorization(GatewaySettleRequest request)
        {
            var response = _monerisController.Settle(new MonerisSettleRequest(request.CreditCardTransactionReference, request.GeneratedOrderRef, request.Amount));
            return new GatewaySettleResponse(response.AuthorizationCode,
                response.TransactionReference,
                request.CreditCardTransactionReference,
                response.TimeStamp,
                response.Amount,
                response.Currency,
                response.ResponseCode,
                response.Message,
                response.ResponseReasonCode,
                response.CardNumber,
                response.CardType,
                string.Empty,
                request.SettleDueDate,
                response.LiveTransactions,
                response.WasResponseAnErrorCode,
                false,
                string.Empty,
                string.Empty,
                false,
                string.Empty,
                string.Empty, 
                false,
                string.Empty,
                string.Empty,
                response.GeneratedOrderRef);
        }

        /// <summary>
        /// Queries Moneris for each reference and adds stored name and address data when the
        /// repository knows the card; otherwise only the Moneris fields and email are filled. An
        /// exception for one reference is logged and that card is skipped, so the rest are still
        /// returned. Distinct removes duplicates only as far as CreditCardLine's equality defines
        /// them.
        /// </summary>
        public List<CreditCardLine> GetCreditCardsFromIdentifier(GatewayGetCreditCardsForCustomerRequest request)
        {
            var returnList = new List<CreditCardLine>();
            foreach (var card in request.CreditCardTransactionReferences)
            {
                try
                {
                    var response = _monerisController.GetCreditCardInformation(new MonerisGetCreditCardInformationRequest(card));

                    var db = _bpCardController.GetCardFromTransactionReference(card);
                    if (db == null)
                    {
                        returnList.Add(new CreditCardLine(response.TransactionReference, response.Expiration, response.CardType, response.CardNumber, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, response.Email, true, string.Empty, string.Empty));
                    }
                    else
                    {
                        returnList.Add(new CreditCardLine(response.TransactionReference, response.Expiration, response.CardType, response.CardNumber, db.FirstName, db.LastName, db.Street, db.StreetNumber, string.Empty, db.State, db.State, db.ZipCode, db.City, db.Country, response.Email, true, string.Empty, string.Empty));
                    }

                }
                catch (Exception ex) { _eventLogController.WriteToLog($"Could not get information for transaction: {card} | {ex}"); };
            }
            return returnList.Distinct().ToList();
        }

        /// <summary>
        /// Makes two calls: it stores the card at Moneris, then queries the new token to read back
        /// the card number and expiration as Moneris holds them. The token fills both identifier
        /// fields, the card type is echoed from the request, and the CVV and AVS codes come from
        /// the add reply.
        /// </summary>
        public GatewayAddCreditCardReponse AddCreditCard(GatewayAddCreditCardRequest cardRequest)
        {
            var response = _monerisController.AddCreditCard(new MonerisAddCreditCardRequest(
                cardRequest.Identifier, cardRequest.FirstName, cardRequest.LastName, cardRequest.Email, cardRequest.Street,
                cardRequest.StreetNumber, cardRequest.City, cardRequest.State, cardRequest.ZipCode,
                cardRequest.Country, cardRequest.CardNumber, cardRequest.ExpiryDateMonth, cardRequest.ExpiryDateYear, cardRequest.SecurityCode));

            var infoResponse = _monerisController.GetCreditCardInformation(new MonerisGetCreditCardInformationRequest(response.Token));
            return new GatewayAddCreditCardReponse(response.Token, response.Token, cardRequest.CardType, infoResponse.CardNumber, infoResponse.Expiration, response.CvvResponseCode, response.AvsResponseCode);
        }

        /// <summary>
        /// Returns the caller's identifier together with the token from the Moneris reply.
        /// </summary>
        public GatewayEditCreditCardResponse EditCreditCard(GatewayEditCreditCardRequest request)
        {
            var response = _monerisController.EditCreditCard(new MonerisEditCreditCardRequest(request.CustomerPaymentProfileId, request.CustomerProfileId, request.FirstName, request.LastName, request.Email, request.Street, request.StreetNumber, request.City, request.State, request.ZipCode, request.Country));
            return new GatewayEditCreditCardResponse(request.Identifier, response.Token);
        }

        public void DeleteCreditCard(GatewayDeleteCreditCardRequest request)
        {
            _monerisController.DeleteCreditCard(new MonerisDeleteCreditCardRequest(request.CreditCardIdentifier));
        }

        /// <summary>
        /// Voids by authorization reference and order reference; the third response field is always
        /// empty.
        /// </summary>
        public GatewayVoidTransactionResponse VoidAuthorization(GatewayVoidTransactionRequest request)
        {
            var response = _monerisController.VoidAuthorization(new MonerisVoidRequest(request.AuthorizationTransactionReference, request.GeneratedOrderReference));
            return new GatewayVoidTransactionResponse(response.ResponseCode, response.ResponseMessage, string.Empty, response.WasResponseAnErrorCode);
        }

        /// <summary>
        /// Voiding a settling transaction is not supported here and always throws.
        /// </summary>
        public GatewayVoidTransactionResponse VoidSettlingTransaction(GatewayVoidSettlingTransactionRequest request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The Cft flag chooses the path. When it is true, the refund goes to the card reference
        /// without a prior settlement and includes the currency code. When it is false, an existing
        /// settlement is refunded by its reference. Both paths map the reply the same way, using
        /// local time now and the request's amount and currency.
        /// </summary>
        public GatewayRefundTransactionResponse RefundSettlementWithOrWithoutTransactionReference(GatewayRefundTransactionRequest request)
        {
            MonerisRefundResponse response;
            if (request.Cft)
            {
                response = _monerisController.RefundWithoutSettlement(new MonerisRefundWithoutSettlementRequest(request.CreditCardTransactionReference, request.GeneratedOrderReference, request.CurrencyCode, request.Amount));
                return new GatewayRefundTransactionResponse(response.AuthorisationCode, response.TransactionId, DateTime.Now, request.Amount, request.CurrencyCode, response.ResponseCode, response.ResponseMessage, string.Empty, response.CardNumber, response.CardType, string.Empty, response.LiveTransactions, response.WasResponseAnErrorCode);
            }
            else
            {
                response = _monerisController.RefundSettlement(new MonerisRefundRequest(request.SettlementTransactionReference, request.GeneratedOrderReference, request.Amount));
                return new GatewayRefundTransactionResponse(response.AuthorisationCode, response.TransactionId, DateTime.Now, request.Amount, request.CurrencyCode, response.ResponseCode, response.ResponseMessage, string.Empty, response.CardNumber, response.CardType, string.Empty, response.LiveTransactions, response.WasResponseAnErrorCode);
            }
        }

        /// <summary>
        /// Only the card number and expiration are mapped from the Moneris card lookup.
        /// </summary>
        public Control.CreditCards.GatewayCreditCardInformationResponse GetCreditCardInformation(GatewayCreditCardInformationRequest request)
        {
            var response = _monerisController.GetCreditCardInformation(new MonerisGetCreditCardInformationRequest(request.CreditCardTransactionReference));
            return new Control.CreditCards.GatewayCreditCardInformationResponse(response.CardNumber, response.Expiration);
        }
    }
}
