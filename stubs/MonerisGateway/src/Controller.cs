// Stand-in (not the real library) for alsaNia.Gateway.Moneris, the client of the Moneris card gateway (a
// billing service), with only the members 001_alsaNiaShared calls. Each store (MonerisMerchants.Open)
// keeps its vault of stored cards (by data key) and its transactions in memory and every answer comes from
// them: an unknown card, an expired card, an order id used before or not the transaction's own, or a
// refused amount (none, or more than is left to capture or refund) is answered with an error code.
// Response codes (below 50 approved, as 001 reads them): "001" approved, "050" declined, "051" no such
// transaction, "052" invalid amount, "053" invalid card, "054" duplicate order id. Nothing leaves the process and no money moves (no transaction is
// live); captures count as settled from the day after. Temporary tokens come from a hosted card page the
// stand-in does not serve, so none exists.
using System;
using System.Collections.Generic;
using System.Linq;
using alsaNia.Gateway.Moneris.Interface;
using alsaNia.Gateway.Moneris.Model;
using CardGateways;

namespace alsaNia.Gateway.Moneris.Interface
{
    public interface IMonerisController
    {
        bool IsLoginValid();
        /// <summary>The stored cards whose expiry month is this month or the next.</summary>
        List<MonerisExpiringCard> GetExpiringCards();
        MonerisMakeTemporaryTokenPermanentResponse MakeTemporaryTokenPermanent(MonerisMakeTemporaryTokenPermanentRequest request);
        MonerisTransactionDetailsResponse GetTransactionDetails(MonerisTransactionDetailsRequest request);
        MonerisTransactionResponse Authorize(MonerisAuthorizationRequest request);
        MonerisAuthorizationSettleResponse SettleOnExistingAuth(MonerisAuthorizationSettleRequest request);
        MonerisTransactionResponse Settle(MonerisSettleRequest request);
        MonerisGetCreditCardInformationResponse GetCreditCardInformation(MonerisGetCreditCardInformationRequest request);
        MonerisAddCreditCardResponse AddCreditCard(MonerisAddCreditCardRequest request);
        MonerisEditCreditCardResponse EditCreditCard(MonerisEditCreditCardRequest request);
        void DeleteCreditCard(MonerisDeleteCreditCardRequest request);
        MonerisVoidResponse VoidAuthorization(MonerisVoidRequest request);
        MonerisRefundResponse RefundWithoutSettlement(MonerisRefundWithoutSettlementRequest request);
        MonerisRefundResponse RefundSettlement(MonerisRefundRequest request);
    }
}

namespace alsaNia.Gateway.Moneris.Control
{
    /// <summary>The stores of the stand-in gateway, by store id.</summary>
    public static class MonerisMerchants
    {
        /// <summary>Opens an empty store that the store id and API token sign in to.</summary>
        public static void Open(string storeId, string apiKey)
        {
            Accounts.Open(storeId, apiKey);
        }
    }

    public class MonerisController : IMonerisController
    {
        private const string Approved = "001", Declined = "050", NoSuchTransaction = "051", InvalidAmount = "052", InvalidCard = "053", DuplicateOrder = "054";
        private readonly MonerisLoginDetails _login;
        private readonly Action<string> _log;

        public MonerisController(MonerisLoginDetails login, Action<string> log)
        {
            _login = login;
            _log = log;
        }

        private string Currency { get { return _login.Region == "US" ? "USD" : "CAD"; } }

        public bool IsLoginValid()
        {
            lock (Accounts.Sync)
                return Accounts.Find(_login.StoreId, _login.ApiKey) != null;
        }

        private Merchant SignIn()
        {
            return Accounts.Find(_login.StoreId, _login.ApiKey)
                ?? throw new UnauthorizedAccessException("Authentication failed: unknown store id or wrong API token.");
        }

        public List<MonerisExpiringCard> GetExpiringCards()
        {
            lock (Accounts.Sync)
            {
                var end = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(2);
                return SignIn().Cards.Values.Where(c => c.Expiration >= DateTime.Today && c.Expiration < end)
                    .Select(c => new MonerisExpiringCard { TransactionReference = c.Id }).ToList();
            }
        }

        public MonerisMakeTemporaryTokenPermanentResponse MakeTemporaryTokenPermanent(MonerisMakeTemporaryTokenPermanentRequest request)
        {
            lock (Accounts.Sync)
            {
                SignIn();
                _log("Unknown temporary token " + request.TemporaryToken + ".");
                return new MonerisMakeTemporaryTokenPermanentResponse { Token = string.Empty, CreditCardNumber = string.Empty, Success = false };
            }
        }

        public MonerisTransactionDetailsResponse GetTransactionDetails(MonerisTransactionDetailsRequest request)
        {
            lock (Accounts.Sync)
            {
                var transaction = SignIn().Find(request.TransactionReference);
                if (transaction == null)
                    throw new InvalidOperationException("No transaction " + request.TransactionReference + ".");
                return new MonerisTransactionDetailsResponse
                {
                    IsTransactionSettled = transaction.IsSettled
                };
            }
        }

        public MonerisTransactionResponse Authorize(MonerisAuthorizationRequest request)
        {
            return Charge(request, false);
        }

        public MonerisTransactionResponse Settle(MonerisSettleRequest request)
        {
            return Charge(request, true);
        }

        private MonerisTransactionResponse Charge(MonerisAuthorizationRequest request, bool capture)
        {
            lock (Accounts.Sync)
            {
                var store = SignIn();
                var card = store.FindCard(request.DataKey);
                string code = null, refusal = null;
                if (card == null)
                {
                    code = InvalidCard;
                    refusal = "Unknown data key.";
                }
                else if (card.Expiration < DateTime.Today)
                {
                    code = Declined;
                    refusal = "The card has expired.";
                }
                else if (string.IsNullOrEmpty(request.OrderId) || store.OrderIds.Contains(request.OrderId))
                {
                    code = DuplicateOrder;
                    refusal = "The order id is missing or was used before.";
                }
                else if (request.Amount <= 0)
                {
                    code = InvalidAmount;
                    refusal = "A positive amount is required.";
                }
                if (refusal != null)
                {
                    _log(refusal);
                    return new MonerisTransactionResponse { ResponseCode = code, ResponseReasonCode = code, Message = refusal, TimeStamp = DateTime.Now, Amount = request.Amount, Currency = Currency, GeneratedOrderRef = request.OrderId, WasResponseAnErrorCode = true };
                }

                store.OrderIds.Add(request.OrderId);
                var transaction = store.Add(new Transaction { Id = store.NextId("660-0-"), OrderId = request.OrderId, Card = card, Amount = request.Amount, Captured = capture ? request.Amount : 0, Time = DateTime.Now }, "M");
                return new MonerisTransactionResponse
                {
                    AuthorizationCode = transaction.AuthCode, TransactionReference = transaction.Id, TimeStamp = transaction.Time,
                    Amount = transaction.Amount, Currency = Currency, ResponseCode = Approved, ResponseReasonCode = Approved,
                    Message = "Approved", CardNumber = card.Masked, CardType = card.Type, GeneratedOrderRef = request.OrderId
                };
            }
        }

        public MonerisAuthorizationSettleResponse SettleOnExistingAuth(MonerisAuthorizationSettleRequest request)
        {
            lock (Accounts.Sync)
            {
                var transaction = SignIn().Find(request.TransactionId);
                string code = null, refusal = null;
                if (transaction == null || transaction.IsRefund || transaction.OrderId != request.OrderId)
                {
                    code = NoSuchTransaction;
                    refusal = "No pre-authorization with this transaction and order id.";
                }
                else if (transaction.Voided || transaction.Captured != 0)
                {
                    code = NoSuchTransaction;
                    refusal = "The pre-authorization was already completed or voided.";
                }
                else if (!transaction.CanCapture(request.Amount))
                {
                    code = InvalidAmount;
                    refusal = "The amount must be positive and at most the pre-authorized amount.";
                }
                if (refusal != null)
                {
                    _log(refusal);
                    return new MonerisAuthorizationSettleResponse { ResponseCode = code, ResponseMessage = refusal, WasResponseAnError = true };
                }
                transaction.Captured = request.Amount;
                return new MonerisAuthorizationSettleResponse { AuthCode = transaction.AuthCode, TransactionId = transaction.Id, ResponseCode = Approved, ResponseMessage = "Approved", CardNumber = transaction.Card.Masked, CardType = transaction.Card.Type };
            }
        }

        public MonerisVoidResponse VoidAuthorization(MonerisVoidRequest request)
        {
            lock (Accounts.Sync)
            {
                var transaction = SignIn().Find(request.TransactionId);
                if (transaction == null || !transaction.IsOpenAuthorization || transaction.OrderId != request.OrderId)
                {
                    _log("No open pre-authorization " + request.TransactionId + " to void.");
                    return new MonerisVoidResponse { ResponseCode = NoSuchTransaction, ResponseMessage = "No open pre-authorization with this transaction and order id.", WasResponseAnErrorCode = true };
                }
                transaction.Voided = true;
                return new MonerisVoidResponse { ResponseCode = Approved, ResponseMessage = "Approved" };
            }
        }

        public MonerisRefundResponse RefundSettlement(MonerisRefundRequest request)
        {
            lock (Accounts.Sync)
            {
                var store = SignIn();
                var parent = store.Find(request.TransactionId);
                string code = null, refusal = null;
                if (parent == null || !parent.IsRefundable || parent.OrderId != request.OrderId)
                {
                    code = NoSuchTransaction;
                    refusal = "No capture to refund with this transaction and order id.";
                }
                else if (!parent.CanRefund(request.Amount))
                {
                    code = InvalidAmount;
                    refusal = "The amount must be positive and at most what is left to refund.";
                }
                if (refusal != null)
                {
                    _log(refusal);
                    return new MonerisRefundResponse { ResponseCode = code, ResponseMessage = refusal, WasResponseAnErrorCode = true };
                }
                parent.Refunded += request.Amount;
                return Refund(store, parent.Card, parent.OrderId, request.Amount);
            }
        }

        public MonerisRefundResponse RefundWithoutSettlement(MonerisRefundWithoutSettlementRequest request)
        {
            lock (Accounts.Sync)
            {
                var store = SignIn();
                var card = store.FindCard(request.DataKey);
                string code = null, refusal = null;
                if (card == null)
                {
                    code = InvalidCard;
                    refusal = "Unknown data key.";
                }
                else if (string.IsNullOrEmpty(request.OrderId) || store.OrderIds.Contains(request.OrderId))
                {
                    code = DuplicateOrder;
                    refusal = "The order id is missing or was used before.";
                }
                else if (request.Amount <= 0 || request.Currency != Currency)
                {
                    code = InvalidAmount;
                    refusal = "A positive amount in the store's currency is required.";
                }
                if (refusal != null)
                {
                    _log(refusal);
                    return new MonerisRefundResponse { ResponseCode = code, ResponseMessage = refusal, WasResponseAnErrorCode = true };
                }
                store.OrderIds.Add(request.OrderId);
                return Refund(store, card, request.OrderId, request.Amount);
            }
        }

        private static MonerisRefundResponse Refund(Merchant store, Card card, string orderId, decimal amount)
        {
            var refund = store.Add(new Transaction { Id = store.NextId("661-0-"), OrderId = orderId, Card = card, Amount = amount, IsRefund = true, Time = DateTime.Now }, "M");
            return new MonerisRefundResponse { AuthorisationCode = refund.AuthCode, TransactionId = refund.Id, ResponseCode = Approved, ResponseMessage = "Approved", CardNumber = card.Masked, CardType = card.Type };
        }

        public MonerisGetCreditCardInformationResponse GetCreditCardInformation(MonerisGetCreditCardInformationRequest request)
        {
            lock (Accounts.Sync)
            {
                var card = FindCard(SignIn(), request.DataKey);
                return new MonerisGetCreditCardInformationResponse { TransactionReference = card.Id, Expiration = card.Expiration, CardType = card.Type, CardNumber = card.Masked, Email = card.Email };
            }
        }

        /// <summary>Refused (thrown) for a card number that fails its check digit or a card that has expired.</summary>
        public MonerisAddCreditCardResponse AddCreditCard(MonerisAddCreditCardRequest request)
        {
            lock (Accounts.Sync)
            {
                var store = SignIn();
                var card = new Card
                {
                    CustomerId = request.CustomerId, Number = request.CardNumber, Month = request.ExpiryMonth, Year = request.ExpiryYear,
                    SecurityCode = request.SecurityCode, First = request.FirstName, Last = request.LastName, Email = request.Email,
                    Street = request.Street, StreetNumber = request.StreetNumber, City = request.City, State = request.State,
                    Zip = request.ZipCode, Country = request.Country
                };
                card.CheckNew("Invalid card number.", "The card has expired.");
                card.Id = store.NextId("DK");
                store.Cards.Add(card.Id, card);
                return new MonerisAddCreditCardResponse { Token = card.Id, CvvResponseCode = string.Empty, AvsResponseCode = string.Empty };
            }
        }

        public MonerisEditCreditCardResponse EditCreditCard(MonerisEditCreditCardRequest request)
        {
            lock (Accounts.Sync)
            {
                var card = FindCard(SignIn(), request.DataKey);
                card.First = request.FirstName;
                card.Last = request.LastName;
                card.Email = request.Email;
                card.Street = request.Street;
                card.StreetNumber = request.StreetNumber;
                card.City = request.City;
                card.State = request.State;
                card.Zip = request.ZipCode;
                card.Country = request.Country;
                return new MonerisEditCreditCardResponse { Token = card.Id };
            }
        }

        public void DeleteCreditCard(MonerisDeleteCreditCardRequest request)
        {
            lock (Accounts.Sync)
                SignIn().Cards.Remove(FindCard(SignIn(), request.DataKey).Id);
        }

        private static Card FindCard(Merchant store, string dataKey)
        {
            return store.FindCard(dataKey) ?? throw new InvalidOperationException("Unknown data key " + dataKey + ".");
        }
    }
}

namespace CardGateways
{
    internal partial class Merchant
    {
        public readonly HashSet<string> OrderIds = new HashSet<string>();

        public string NextId(string prefix)
        {
            return prefix + (++_counter).ToString("000000");
        }
    }

    internal partial class Card
    {
        public string CustomerId, StreetNumber;

        public string Masked { get { return Number.Substring(0, 4) + "***" + Number.Substring(Number.Length - 4); } }

        /// <summary>The card brand as the gateway names it, from the number's leading digits.</summary>
        public string Type
        {
            get
            {
                if (Number.StartsWith("4")) return "V";
                if (Number.StartsWith("5") || Number.StartsWith("2")) return "M";
                if (Number.StartsWith("34") || Number.StartsWith("37")) return "AX";
                if (Number.StartsWith("36") || Number.StartsWith("38") || Number.StartsWith("30")) return "NO";
                return string.Empty;
            }
        }
    }
}
