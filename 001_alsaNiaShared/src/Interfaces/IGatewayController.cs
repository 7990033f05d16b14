/*
 * Declares the full operation set of a payment gateway adapter. All members but the last take a
 * dedicated Gateway request type, and most return a matching response type. It covers hosted-form
 * tokens, transaction details, authorizing, settling with or without an authorization, stored-card
 * management, voiding, refunds, and turning a temporary token into a permanent one.
 */
using System.Collections.Generic;
using alsaNia.Shared.Control.CreditCards;
using alsaNia.Shared.Model;
using alsaNia.Shared.Model.Gateway;

namespace alsaNia.Shared.Interfaces
{
    public interface IGatewayController
    {
        /// <summary>
        /// Reports which Gateways member this implementation belongs to; Gateways.None is 0.
        /// </summary>
        Gateways GatewayType { get; }

        GatewayGetCreditCardFromWebUsingIdentifierResponse GetCreditCardTransactionReferenceFromWebUsingIdentifier(GatewayGetCreditCardFromWebUsingIdentifierRequest request);
        GatewayHostedFormTokenResponse GetHostedFormToken(GatewayHostedFormTokenRequest tokenRequest);
        GatewayTransactionDetailsResponse GetTransactionDetails(GatewayTransactionDetailsRequest request);
        GatewayAuthorizationResponse Authorize(GatewayAuthorizationRequest request);
        GatewaySettleAuthorizationResponse SettleAuthorization(GatewaySettleAuthorizationRequest request);
        GatewaySettleResponse SettleWithoutAuthorization(GatewaySettleRequest request);
        List<CreditCardLine> GetCreditCardsFromIdentifier(GatewayGetCreditCardsForCustomerRequest request);
        GatewayAddCreditCardReponse AddCreditCard(GatewayAddCreditCardRequest cardRequest);
        GatewayEditCreditCardResponse EditCreditCard(GatewayEditCreditCardRequest request);
        /// <summary>
        /// This call returns nothing, unlike the other card add, edit and information calls.
        /// </summary>
        void DeleteCreditCard(GatewayDeleteCreditCardRequest request);
        GatewayVoidTransactionResponse VoidAuthorization(GatewayVoidTransactionRequest request);
        /// <summary>
        /// Both void calls return GatewayVoidTransactionResponse but take different request types.
        /// </summary>
        GatewayVoidTransactionResponse VoidSettlingTransaction(GatewayVoidSettlingTransactionRequest request);
        GatewayRefundTransactionResponse RefundSettlementWithOrWithoutTransactionReference(GatewayRefundTransactionRequest request);
        GatewayCreditCardInformationResponse GetCreditCardInformation(GatewayCreditCardInformationRequest request);
        GatewayMakeTemporaryTokenPermanentResponse MakeTemporaryTokenPermanent(GatewayMakeTemporaryTokenPermanentRequest request);
        /// <summary>
        /// This member takes no argument and returns CreditCardDatabaseLine rows, not the
        /// CreditCardLine items that GetCreditCardsFromIdentifier returns.
        /// </summary>
        List<CreditCardDatabaseLine> GetExpiringCreditcards();
    }
}
