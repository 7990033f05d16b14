// Stand-in (not the real library) for alsaNia.Gateway.CyberSource, the client of the CyberSource card
// gateway (a billing service), with only the members 001_alsaNiaShared calls. Each merchant account
// (CyberSourceMerchants.Open) keeps its stored cards (subscriptions) and transactions in memory and every
// answer comes from them: an unknown card, an expired card, another currency or a refused amount (none,
// or more than is left to capture or refund) is answered with an error code. A certificate that does not
// sign for the merchant id is refused with a CryptographicException. Response codes (as 001 reads them): "100" approved, "05"
// declined, "12" no such transaction, "13" invalid amount, "14" invalid card. Nothing leaves the process
// and no money moves; captures count as settled from the day after.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using alsaNia.Gateway.CyberSource.Interface;
using alsaNia.Gateway.CyberSource.Model;
using CardGateways;

namespace alsaNia.Gateway.CyberSource.Interface
{
    public interface ICyberSourceController
    {
        void TestLogin();
        CyberSourceTransactionDetailsResponse GetTransactionDetails(CyberSourceTransactionRequest request);
        CyberSourceAuthorizeResponse Authorize(CyberSourceAuthorizeRequest request);
        CyberSourceAuthorizationSettleResponse SettleAuthorization(CyberSourceAuthorizationSettleRequest request);
        CyberSourceSettleResponse SettleWithoutAuthorization(CyberSourceSettleRequest request);
        CyberSourceGetCreditCardDetailsResponse GetCreditCardDetails(CyberSourceGetCreditCardDetailsRequest request);
        CyberSourceAddCreditCardResponse AddCreditCard(CyberSourceAddCreditCardRequest request);
        void RemoveCreditCard(CyberSourceDeleteCreditCardRequest request);
        CyberSourceVoidAuthorizationResponse VoidAuthorization(CyberSourceVoidAuthorizationRequest request);
        CyberSourceRefundResponse RefundWithoutSettlement(CyberSourceRefundRequest request);
        CyberSourceRefundResponse RefundSettlementAfterCapture(CyberSourceRefundRequest request);
    }
}

namespace alsaNia.Gateway.CyberSource.Control
{
    /// <summary>The merchant accounts of the stand-in gateway, by merchant id.</summary>
    public static class CyberSourceMerchants
    {
        /// <summary>Opens an empty account whose requests the certificate (base64) signs.</summary>
        public static void Open(string merchantId, string certificate)
        {
            Accounts.Open(merchantId, certificate);
        }

        internal static Merchant SignIn(CyberSourceLoginDetails login)
        {
            return Accounts.Find(login.MerchantId, login.Certificate)
                ?? throw new CryptographicException("The certificate does not sign for merchant " + login.MerchantId + ".");
        }
    }

    public class CyberSourceController : ICyberSourceController
    {
        private const string Approved = "100", Declined = "05", NoSuchTransaction = "12", InvalidAmount = "13", InvalidCard = "14";
        private readonly CyberSourceLoginDetails _login;

        public CyberSourceController(CyberSourceLoginDetails login)
        {
            _login = login;
        }

        public void TestLogin()
        {
            lock (Accounts.Sync)
                CyberSourceMerchants.SignIn(_login);
        }

        public CyberSourceTransactionDetailsResponse GetTransactionDetails(CyberSourceTransactionRequest request)
        {
            lock (Accounts.Sync)
            {
                var transaction = CyberSourceMerchants.SignIn(_login).Find(request.TransactionReference);
                if (transaction == null)
                    throw new InvalidOperationException("No transaction " + request.TransactionReference + ".");
                return new CyberSourceTransactionDetailsResponse
                {
                    IsTransactionSettled = transaction.IsSettled
                };
            }
        }

        public CyberSourceAuthorizeResponse Authorize(CyberSourceAuthorizeRequest request)
        {
            CyberSourceSettleResponse response = Charge(request, false);
            return response;
        }

        public CyberSourceSettleResponse SettleWithoutAuthorization(CyberSourceSettleRequest request)
        {
            return Charge(request, true);
        }

        private CyberSourceSettleResponse Charge(CyberSourceAuthorizeRequest request, bool capture)
        {
            lock (Accounts.Sync)
            {
                var merchant = CyberSourceMerchants.SignIn(_login);
                var card = merchant.FindCard(request.SubscriptionId);
                string code = null, refusal = null;
                if (card == null)
                {
                    code = InvalidCard;
                    refusal = "Unknown subscription.";
                }
                else if (card.Expiration < DateTime.Today)
                {
                    code = Declined;
                    refusal = "The card has expired.";
                }
                else if (request.Amount <= 0 || string.IsNullOrEmpty(request.Currency))
                {
                    code = InvalidAmount;
                    refusal = "A positive amount and a currency are required.";
                }
                if (refusal != null)
                    return new CyberSourceSettleResponse { ResponseCode = code, ResponseMessage = refusal, ResponseWasErrorCode = true, Amount = request.Amount };

                var transaction = merchant.Add(new Transaction
                {
                    Id = merchant.NextId(4000000000000000), OrderId = request.OrderReference, Card = card, Amount = request.Amount,
                    Currency = request.Currency, Captured = capture ? request.Amount : 0, Time = DateTime.Now
                }, "C");
                return new CyberSourceSettleResponse
                {
                    ResponseCode = Approved, ResponseMessage = "Approved", Amount = transaction.Amount, AuthorizationCode = transaction.AuthCode,
                    AuthorizationTransactionReference = transaction.Id, ProcessorResponseCode = Approved, TransactionReference = transaction.Id,
                    ReconciliationId = capture ? transaction.Id : string.Empty
                };
            }
        }

        public CyberSourceAuthorizationSettleResponse SettleAuthorization(CyberSourceAuthorizationSettleRequest request)
        {
            lock (Accounts.Sync)
            {
                var transaction = CyberSourceMerchants.SignIn(_login).Find(request.AuthorizationTransactionReference);
                string code = null, refusal = null;
                if (transaction == null || !transaction.IsOpenAuthorization)
                {
                    code = NoSuchTransaction;
                    refusal = "No open authorization with this reference.";
                }
                else if (request.Currency != transaction.Currency || !transaction.CanCapture(request.Amount))
                {
                    code = InvalidAmount;
                    refusal = "The amount must be positive, in the authorization's currency and at most the authorized amount.";
                }
                if (refusal != null)
                    return new CyberSourceAuthorizationSettleResponse { ResponseCode = code, ResponseMessage = refusal, ResponseWasErrorCode = true, Amount = request.Amount };
                transaction.Captured = request.Amount;
                return new CyberSourceAuthorizationSettleResponse { ResponseCode = Approved, ResponseMessage = "Approved", Amount = request.Amount, TransactionReference = transaction.Id, ReconciliationId = transaction.Id };
            }
        }

        public CyberSourceVoidAuthorizationResponse VoidAuthorization(CyberSourceVoidAuthorizationRequest request)
        {
            lock (Accounts.Sync)
            {
                var transaction = CyberSourceMerchants.SignIn(_login).Find(request.AuthorizationTransactionReference);
                if (transaction == null || !transaction.IsOpenAuthorization)
                    return new CyberSourceVoidAuthorizationResponse { ResponseCode = NoSuchTransaction, ResponseMessage = "No open authorization with this reference.", ResponseWasErrorCode = true, Amount = request.Amount };
                transaction.Voided = true;
                return new CyberSourceVoidAuthorizationResponse { ResponseCode = Approved, ResponseMessage = "Approved", Amount = transaction.Amount };
            }
        }

        public CyberSourceRefundResponse RefundSettlementAfterCapture(CyberSourceRefundRequest request)
        {
            lock (Accounts.Sync)
            {
                var merchant = CyberSourceMerchants.SignIn(_login);
                var parent = merchant.Find(request.SettlementTransactionReference);
                if (parent == null || !parent.IsRefundable)
                    return RefundRefused(NoSuchTransaction, "No capture to refund with this reference.", request.Amount);
                if (request.Currency != parent.Currency || !parent.CanRefund(request.Amount))
                    return RefundRefused(InvalidAmount, "The amount must be positive, in the capture's currency and at most what is left to refund.", request.Amount);
                parent.Refunded += request.Amount;
                return Refund(merchant, parent.Card, request);
            }
        }

        /// <summary>A credit to a stored card that refers to no capture.</summary>
        public CyberSourceRefundResponse RefundWithoutSettlement(CyberSourceRefundRequest request)
        {
            lock (Accounts.Sync)
            {
                var merchant = CyberSourceMerchants.SignIn(_login);
                var card = merchant.FindCard(request.SubscriptionId);
                if (card == null)
                    return RefundRefused(InvalidCard, "Unknown subscription.", request.Amount);
                if (request.Amount <= 0 || string.IsNullOrEmpty(request.Currency))
                    return RefundRefused(InvalidAmount, "A positive amount and a currency are required.", request.Amount);
                return Refund(merchant, card, request);
            }
        }

        private static CyberSourceRefundResponse Refund(Merchant merchant, Card card, CyberSourceRefundRequest request)
        {
            var refund = merchant.Add(new Transaction
            {
                Id = merchant.NextId(4000000000000000), OrderId = request.OrderReference, Card = card, Amount = request.Amount,
                Currency = request.Currency, IsRefund = true, Time = DateTime.Now
            }, null);
            return new CyberSourceRefundResponse { ResponseCode = Approved, ResponseMessage = "Approved", Amount = refund.Amount, TransactionReference = refund.Id };
        }

        private static CyberSourceRefundResponse RefundRefused(string code, string message, decimal amount)
        {
            return new CyberSourceRefundResponse { ResponseCode = code, ResponseMessage = message, ResponseWasErrorCode = true, Amount = amount };
        }

        public CyberSourceGetCreditCardDetailsResponse GetCreditCardDetails(CyberSourceGetCreditCardDetailsRequest request)
        {
            lock (Accounts.Sync)
            {
                var card = CyberSourceMerchants.SignIn(_login).FindCard(request.SubscriptionId);
                if (card == null)
                    throw new InvalidOperationException("Unknown subscription " + request.SubscriptionId + ".");
                return new CyberSourceGetCreditCardDetailsResponse
                {
                    CardNumber = card.Masked, CardType = ((int)card.Type).ToString("000"), Expiration = card.Expiration, FirstName = card.First,
                    LastName = card.Last, Street = card.Street, City = card.City, State = card.State, ZipCode = card.Zip,
                    Country = card.Country, Email = card.Email
                };
            }
        }

        /// <summary>Refused (thrown) for a card number that fails its check digit or a card that has expired.</summary>
        public CyberSourceAddCreditCardResponse AddCreditCard(CyberSourceAddCreditCardRequest request)
        {
            lock (Accounts.Sync)
            {
                var merchant = CyberSourceMerchants.SignIn(_login);
                var card = new Card
                {
                    Reference = request.Reference, Number = request.CardNumber, Type = request.CardType, Month = request.ExpiryMonth,
                    Year = request.ExpiryYear, SecurityCode = request.SecurityCode, First = request.FirstName, Last = request.LastName,
                    Email = request.Email, Street = request.Street, City = request.City, State = request.State, Zip = request.ZipCode,
                    Country = request.Country, Currency = request.Currency
                };
                card.CheckNew("Invalid card number.", "The card has expired.");
                card.Id = merchant.NextId(9000000000000000);
                merchant.Cards.Add(card.Id, card);
                return new CyberSourceAddCreditCardResponse { TransactionReference = card.Id, CvvStatus = string.Empty, AvsStatus = string.Empty };
            }
        }

        public void RemoveCreditCard(CyberSourceDeleteCreditCardRequest request)
        {
            lock (Accounts.Sync)
            {
                if (request.SubscriptionId == null || !CyberSourceMerchants.SignIn(_login).Cards.Remove(request.SubscriptionId))
                    throw new InvalidOperationException("Unknown subscription " + request.SubscriptionId + ".");
            }
        }
    }
}

namespace CardGateways
{
    internal partial class Card
    {
        public string Currency;
        public CyberSourceCreditCardType Type;
        public string Masked { get { return new string('X', Number.Length - 4) + Number.Substring(Number.Length - 4); } }
    }
}
