using alsaNia.Gateway.SecureTrading.Control;
using alsaNia.Gateway.SecureTrading.Interface;
using alsaNia.Gateway.SecureTrading.Model;
using alsaNia.Shared.Control.CreditCards;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace alsaNia.Shared.Control
{
    /// <summary>
    /// Maps the shared gateway requests and responses to the SecureTrading controller (part 007).
    /// The controller is built from the configuration on every call, so changed credentials apply
    /// at once.
    /// </summary>
    public class SecureTradingGatewayController : IGatewayController
    {
        /// <summary>Settle status of an authorisation that is held and not settled.</summary>
        private const int SettleStatusSuspended = 2;
        /// <summary>Settle status of a transaction that settles on its due date.</summary>
        private const int SettleStatusPendingSettlement = 0;
        /// <summary>Settle status of a settled transaction.</summary>
        private const int SettleStatusSettled = 100;

        /// <summary>
        /// The hosted card-entry pages; the environment variable SECURETRADING_PAYMENT_PAGES_URL
        /// names another address.
        /// </summary>
        private const string PaymentPagesUrl = "https://payments.securetrading.net/process/payments/details";

        private readonly IConfigurationController _configurationController;
        private readonly IBusinessPartnerCreditCardRepositoryController _bpCardController;

        public SecureTradingGatewayController(IConfigurationController configurationController)
        {
            _configurationController = configurationController;
        }

        /// <summary>The container's constructor: the stored cards are needed for the expiring cards.</summary>
        public SecureTradingGatewayController(IConfigurationController configurationController,
            IBusinessPartnerCreditCardRepositoryController bpCardController) : this(configurationController)
        {
            _bpCardController = bpCardController;
        }

        public Gateways GatewayType { get => Gateways.SecureTrading; }

        private ISecureTradingController CreateController()
        {
            var config = _configurationController.GetConfiguration();
            return new SecureTradingController(new SecureTradingLoginDetails(config.StSiteReference, config.StUser,
                config.StPassword, config.StSiteSecurity, config.StAccountTypeDescription));
        }

        public GatewayGetCreditCardFromWebUsingIdentifierResponse GetCreditCardTransactionReferenceFromWebUsingIdentifier(GatewayGetCreditCardFromWebUsingIdentifierRequest request)
        {
            // The card entered on the hosted page carries the identifier as its order reference.
            var card = CreateController().GetCreditCardsFromIdentifier(new SecureTradingCreditCardSearchRequest(request.Identifier))
                .FirstOrDefault(x => x.CreditCardActive);
            return new GatewayGetCreditCardFromWebUsingIdentifierResponse(card?.TransactionReference);
        }

        public GatewayHostedFormTokenResponse GetHostedFormToken(GatewayHostedFormTokenRequest tokenRequest)
        {
            var config = _configurationController.GetConfiguration();
            var baseUrl = Environment.GetEnvironmentVariable("SECURETRADING_PAYMENT_PAGES_URL");
            var url = (string.IsNullOrEmpty(baseUrl) ? PaymentPagesUrl : baseUrl)
                      + "?sitereference=" + Uri.EscapeDataString(config.StSiteReference ?? string.Empty)
                      + "&orderreference=" + Uri.EscapeDataString(tokenRequest.UniqueCustomerCardCode)
                      + "&requesttypedescriptions=ACCOUNTCHECK&credentialsonfile=1&version=2";
            // The order reference is the token: the card is found by it once it has been entered.
            return new GatewayHostedFormTokenResponse(tokenRequest.UniqueCustomerCardCode, tokenRequest.CustomerProfileTransactionReference, url);
        }

        public GatewayTransactionDetailsResponse GetTransactionDetails(GatewayTransactionDetailsRequest request)
        {
            var record = FindTransaction(request.TransactionReference);
            return new GatewayTransactionDetailsResponse(record?.Settlement?.SettleStatus == SettleStatusSettled,
                record?.Billing?.Payment?.CardType ?? string.Empty);
        }

        public GatewayAuthorizationResponse Authorize(GatewayAuthorizationRequest request)
        {
            var response = CreateController().Authorize(new SecureTradingAuthorizeAndOrSettleRequest(request.GeneratedOrderRef,
                request.CreditCardTransactionReference, request.CurrencyCode, request.Amount, DateTime.MinValue, SettleStatusSuspended));
            return new GatewayAuthorizationResponse(response.AuthCode, response.TransactionReference, response.TimeStamp,
                response.Amount, response.Currency, response.ErrorCode, response.ErrorMessage, response.ErrorData,
                response.CardNumber, response.CardType, response.ParentTransactionReference, response.Live,
                IsError(response.Type, response.ErrorCode),
                response.AVSCheckError, response.AVSCheckCode, response.AVSCheckMessage,
                false, string.Empty, string.Empty,
                response.CCVCheckError, response.CCVCheckCode, response.CCVCheckMessage);
        }

        public GatewaySettleAuthorizationResponse SettleAuthorization(GatewaySettleAuthorizationRequest request)
        {
            // Settling an authorisation is a new transaction whose parent is the authorisation.
            var response = CreateController().Settle(new SecureTradingAuthorizeAndOrSettleRequest(request.GeneratedOrderReference,
                request.AuthorizationTransactionReference, request.CurrencyCode, request.Amount, request.SettleDueDate, SettleStatusPendingSettlement));
            return new GatewaySettleAuthorizationResponse(response.AuthCode, response.TransactionReference,
                request.CreditCardTransactionReference, response.TimeStamp, response.Amount, response.Currency,
                response.ErrorCode, response.ErrorMessage, response.ErrorData, response.CardNumber, response.CardType,
                response.ParentTransactionReference, request.SettleDueDate, response.Live, IsError(response.Type, response.ErrorCode));
        }

        public GatewaySettleResponse SettleWithoutAuthorization(GatewaySettleRequest request)
        {
            var response = CreateController().Settle(new SecureTradingAuthorizeAndOrSettleRequest(request.GeneratedOrderRef,
                request.CreditCardTransactionReference, request.CurrencyCode, request.Amount, request.SettleDueDate, SettleStatusPendingSettlement));
            return new GatewaySettleResponse(response.AuthCode, response.TransactionReference,
                request.CreditCardTransactionReference, response.TimeStamp, response.Amount, response.Currency,
                response.ErrorCode, response.ErrorMessage, response.ErrorData, response.CardNumber, response.CardType,
                response.ParentTransactionReference, request.SettleDueDate, response.Live, IsError(response.Type, response.ErrorCode),
                response.AVSCheckError, response.AVSCheckCode, response.AVSCheckMessage,
                false, string.Empty, string.Empty,
                response.CCVCheckError, response.CCVCheckCode, response.CCVCheckMessage,
                request.GeneratedOrderRef);
        }

        /// <summary>
        /// The stored cards under the identifier (their order reference); when references are
        /// given, only those cards.
        /// </summary>
        public List<CreditCardLine> GetCreditCardsFromIdentifier(GatewayGetCreditCardsForCustomerRequest request)
        {
            var cards = CreateController().GetCreditCardsFromIdentifier(new SecureTradingCreditCardSearchRequest(request.Identifier));
            return cards
                .Where(x => request.CreditCardTransactionReferences == null || request.CreditCardTransactionReferences.Count == 0
                            || request.CreditCardTransactionReferences.Contains(x.TransactionReference))
                .Select(x => new CreditCardLine(x.TransactionReference, LastDayOfMonth(x.Expiration), x.CardType, x.CardNumber, x.FirstName,
                    x.LastName, x.Street, string.Empty, x.Premise, x.County, x.County, x.ZipCode, x.City, x.Country, x.Email,
                    x.CreditCardActive, x.CvvStatus, x.AvsStatus))
                .ToList();
        }

        public GatewayAddCreditCardReponse AddCreditCard(GatewayAddCreditCardRequest cardRequest)
        {
            var expiration = LastDayOfMonth(new DateTime(cardRequest.ExpiryDateYear, cardRequest.ExpiryDateMonth, 1));
            // An empty transaction reference stores a new card; the customer profile reference (the
            // business partner's gateway identifier) becomes its order reference, by which the
            // customer's cards are found again.
            var response = CreateController().StoreCreditCardInformationUsingAuthorization(new SecureTradingCardStoreRequest(
                string.Empty, cardRequest.CardNumber, expiration.ToString("MM/yyyy", CultureInfo.InvariantCulture),
                cardRequest.SecurityCode, cardRequest.CurrencyCode, true, cardRequest.CardType, string.Empty,
                cardRequest.FirstName, string.Empty, cardRequest.LastName, string.Empty, cardRequest.Premise,
                cardRequest.Street, cardRequest.City, cardRequest.State, cardRequest.Country, cardRequest.ZipCode,
                cardRequest.Email, string.Empty, PhoneType.Home, cardRequest.CustomerProfileTransactionReference));
            if (IsError(response.Type, response.ErrorCode))
            {
                throw new InvalidOperationException(response.ErrorMessage + " " + response.ErrorData);
            }

            var number = cardRequest.CardNumber ?? string.Empty;
            var masked = number.Length > 4 ? "XXXX" + number.Substring(number.Length - 4) : number;
            return new GatewayAddCreditCardReponse(cardRequest.CustomerProfileTransactionReference, response.TransactionReference,
                cardRequest.CardType, masked, expiration, response.CvvStatus, response.AvsStatus);
        }

        /// <summary>
        /// A stored card's details cannot be changed: the card is stored again, as a card-store AUTH whose
        /// parent is the old card, with the new billing details under the old card's order reference; the
        /// old card leaves the store. The new transaction reference is the card's from now on.
        /// </summary>
        public GatewayEditCreditCardResponse EditCreditCard(GatewayEditCreditCardRequest request)
        {
            var controller = CreateController();
            var orderReference = FindTransaction(request.CustomerPaymentProfileId)?.Merchant?.OrderReference ?? request.Identifier;
            var response = controller.StoreCreditCardInformationUsingAuthorization(new SecureTradingCardStoreRequest(
                request.CustomerPaymentProfileId, string.Empty, string.Empty, string.Empty, request.CurrencyCode, true, string.Empty,
                string.Empty, request.FirstName, string.Empty, request.LastName, string.Empty, request.Premise, request.Street,
                request.City, request.County, request.Country, request.ZipCode, request.Email, string.Empty, PhoneType.Home,
                orderReference));
            if (IsError(response.Type, response.ErrorCode))
            {
                throw new InvalidOperationException(response.ErrorMessage + " " + response.ErrorData);
            }

            DeleteCreditCard(new GatewayDeleteCreditCardRequest(request.CustomerProfileId, request.CustomerPaymentProfileId));
            return new GatewayEditCreditCardResponse(request.CustomerProfileId, response.TransactionReference);
        }

        public void DeleteCreditCard(GatewayDeleteCreditCardRequest request)
        {
            var response = CreateController().RemoveCreditCardFromStore(request.CreditCardIdentifier);
            if (response?.Error != null && response.Error.Code != "0")
            {
                throw new InvalidOperationException(response.Error.Message);
            }
        }

        public GatewayVoidTransactionResponse VoidAuthorization(GatewayVoidTransactionRequest request)
        {
            return Cancel(request.AuthorizationTransactionReference);
        }

        public GatewayVoidTransactionResponse VoidSettlingTransaction(GatewayVoidSettlingTransactionRequest request)
        {
            return Cancel(request.SettlementTransactionReference);
        }

        public GatewayRefundTransactionResponse RefundSettlementWithOrWithoutTransactionReference(GatewayRefundTransactionRequest request)
        {
            // With Cft set, the refund goes to the stored card; otherwise against the settlement.
            var parent = request.Cft ? request.CreditCardTransactionReference : request.SettlementTransactionReference;
            var response = CreateController().Refund(new SecureTradingRefundRequest(request.GeneratedOrderReference, parent,
                request.CurrencyCode, request.Amount, request.Cft));
            return new GatewayRefundTransactionResponse(response.AuthCode, response.TransactionReference, response.TimeStamp,
                response.Amount, response.Currency, response.ErrorCode, response.ErrorMessage, response.ErrorData,
                response.CardNumber, response.CardType, response.ParentTransactionReference, response.Live,
                IsError(response.Type, response.ErrorCode));
        }

        public GatewayCreditCardInformationResponse GetCreditCardInformation(GatewayCreditCardInformationRequest request)
        {
            var payment = FindTransaction(request.CreditCardTransactionReference)?.Billing?.Payment;
            DateTime expiration;
            if (payment == null || !DateTime.TryParseExact(payment.Expirydate, "MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out expiration))
            {
                expiration = DateTime.MinValue;
            }
            return new GatewayCreditCardInformationResponse(payment?.Pan ?? string.Empty, LastDayOfMonth(expiration));
        }

        /// <summary>
        /// The temporary token is the card entered on the hosted page; it is stored for the customer as the
        /// parent of a card-store AUTH under the customer's id, whose reference is the permanent token.
        /// </summary>
        public GatewayMakeTemporaryTokenPermanentResponse MakeTemporaryTokenPermanent(GatewayMakeTemporaryTokenPermanentRequest request)
        {
            var response = CreateController().StoreCreditCardInformationUsingAuthorization(new SecureTradingCardStoreRequest(
                request.TemporaryToken, string.Empty, string.Empty, string.Empty, string.Empty, true, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, request.StreetNumber, request.Street, string.Empty,
                string.Empty, string.Empty, request.ZipCode, request.Email, string.Empty, PhoneType.Home, request.CustomerId));
            if (IsError(response.Type, response.ErrorCode))
            {
                return new GatewayMakeTemporaryTokenPermanentResponse(string.Empty, string.Empty, DateTime.MinValue, false);
            }

            var card = GetCreditCardInformation(new GatewayCreditCardInformationRequest(request.CustomerId, response.TransactionReference));
            return new GatewayMakeTemporaryTokenPermanentResponse(response.TransactionReference, card.CardNumber, card.Expiration, true);
        }

        /// <summary>
        /// The stored cards of the site that expire this month or the next, as held in the database; cards
        /// the gateway holds that are not stored for a business partner (authorisations of documents,
        /// removed cards) are left out.
        /// </summary>
        public List<CreditCardDatabaseLine> GetExpiringCreditcards()
        {
            // Read from the gateway (part 007), whose expiry dates are the first day of the card's last month.
            var thisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            return CreateController().GetCreditCardsFromIdentifier(new SecureTradingCreditCardSearchRequest(string.Empty))
                .Where(x => x.CreditCardActive && x.Expiration >= thisMonth && x.Expiration < thisMonth.AddMonths(2))
                .Select(x => _bpCardController.GetCardFromTransactionReference(x.TransactionReference))
                .Where(x => x != null)
                .ToList();
        }

        private SecureTradingSearchRecordResponse FindTransaction(string transactionReference)
        {
            var header = CreateController().Search(new SecureTradingSearchRequest { TransactionReference = transactionReference });
            return header?.Response?.RecordsFound?.FirstOrDefault(x => x.TransactionReference == transactionReference);
        }

        private GatewayVoidTransactionResponse Cancel(string transactionReference)
        {
            var response = CreateController().CancelTransaction(new SecureTradingCancelTransactionRequest(transactionReference));
            var error = response?.Error;
            return new GatewayVoidTransactionResponse(error?.Code ?? string.Empty, error?.Message ?? string.Empty, string.Empty,
                error == null || error.Code != "0");
        }

        /// <summary>
        /// The last day of the date's month: the card's expiry as AddCreditCard stores it. DateTime.MinValue
        /// (no expiry found) stays.
        /// </summary>
        private static DateTime LastDayOfMonth(DateTime date)
        {
            return date == DateTime.MinValue ? date : date.AddDays(1 - date.Day).AddMonths(1).AddDays(-1);
        }

        /// <summary>SecureTrading answers "0" as the error code of a request that succeeded.</summary>
        private static bool IsError(string type, string errorCode)
        {
            return type == "ERROR" || errorCode != "0";
        }
    }
}
