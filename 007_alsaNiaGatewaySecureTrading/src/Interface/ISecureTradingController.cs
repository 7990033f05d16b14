/*
 * Declares the gateway operations for storing cards, searching, authorising, settling, cancelling,
 * account checks, refunds, and listing or removing stored cards. Most methods take one request
 * model and return a response model. The card listing returns a plain list, and card removal takes
 * a bare reference string.
 */
using alsaNia.Gateway.SecureTrading.Model;
using System;
using System.Collections.Generic;

namespace alsaNia.Gateway.SecureTrading.Interface
{
    public interface ISecureTradingController
    {
        SecureTradingCardStoreResponse StoreCreditCardInformationUsingAuthorization(SecureTradingCardStoreRequest secureTradingCardStoreRequest);

        SecureTradingSearchResponseHeader Search(SecureTradingSearchRequest secureTradingSearchRequest);

        /// <summary>
        /// Authorize and Settle take and return the same types, so the operation is chosen by which
        /// method is called, not by the request type.
        /// </summary>
        SecureTradingAuthorizeAndOrSettleResponse Authorize(SecureTradingAuthorizeAndOrSettleRequest secureTradingAuthorizeRequest);

        SecureTradingAuthorizeAndOrSettleResponse Settle(SecureTradingAuthorizeAndOrSettleRequest secureTradingSettleRequest);

        SecureTradingUpdateTransactionResponse CancelTransaction(SecureTradingCancelTransactionRequest secureTradingCancelTransactionRequest);

        SecureTradingAccountCheckResponse AccountCheck(SecureTradingAccountCheckRequest secureTradingAccountCheckRequest);

        SecureTradingRefundResponse Refund(SecureTradingRefundRequest secureTradingRefundRequest);

        List<SecureTradingCreditCardLine> GetCreditCardsFromIdentifier(SecureTradingCreditCardSearchRequest secureTradingSearchRequest);

        /// <summary>
        /// Unlike the other methods, this takes only a transaction reference string, and it shares
        /// its response type with CancelTransaction.
        /// </summary>
        SecureTradingUpdateTransactionResponse RemoveCreditCardFromStore(String creditCardTransactionReference);
    }
}
