/*
 * Packages the order and parent transaction references, the currency, the amount and the
 * settlement instructions for an authorize and/or settle call, all fixed by the constructor.
 */
using System;

namespace alsaNia.Gateway.SecureTrading.Model
{
    public class SecureTradingAuthorizeAndOrSettleRequest
    {
        public string OrderReference { get; private set; }

        public string ParentTransactionReference { get; private set; }

        public string CurrencyCode { get; private set; }

        public decimal Amount { get; private set; }

        public DateTime SettleDueDate { get; private set; }

        /// <summary>
        /// SettleStatus is a plain int with no range check, so any integer passes into the request
        /// unchanged, as does any SettleDueDate.
        /// </summary>
        public int SettleStatus { get; private set; }

        public SecureTradingAuthorizeAndOrSettleRequest(
            string orderReference,
            string parentTransactionReference,
            string currencyCode,
            decimal amount,
            DateTime settleDueDate,
            int settleStatus)
        {
            OrderReference = orderReference;
            ParentTransactionReference = parentTransactionReference;
            CurrencyCode = currencyCode;
            Amount = amount;
            SettleDueDate = settleDueDate;
            SettleStatus = settleStatus;
        }
    }
}
