// Stand-in (not the real library) for alsaNia.Gateway.eWay, the client of the eWAY card gateway (a
// billing service), with only the members 001_alsaNiaShared calls. Each merchant account
// (EwayMerchants.Open) keeps its token customers (stored cards) and transactions in memory and every
// answer comes from them: an unknown card, an expired card, another currency or a refused amount (none,
// or more than is left to capture or refund) is answered with an error code. Response codes: "00"
// approved, "05" declined, "12" no such transaction, "13" invalid amount, "14" invalid card. Nothing
// leaves the process and no money moves (no transaction is live); captures count as settled at once.
using System;
using System.Collections.Generic;
using System.Linq;
using alsaNia.Gateway.eWay.Interface;
using alsaNia.Gateway.eWay.Model;

namespace alsaNia.Gateway.eWay.Interface
{
    public interface IEwayController
    {
        bool IsLoginValid();
        EwayGetSharedPageAccessCodeResponse GetSharedPageUrl(EwayGetSharedPageAccessCodeRequest request);
        EwayAuthorizationResponse Authorize(EwayAuthorizationRequest request);
        EwayAuthorizationSettleResponse SettleOnExistingAuth(EwayAuthorizationSettleRequest request);
        EwaySettleResponse Settle(EwaySettleRequest request);
        EwayGetCreditCardInformationResponse GetCreditCardInformation(EwayGetCreditCardInformationRequest request);
        EwayAddEditCreditCardResponse AddCreditCard(EwayAddCreditCardRequest request);
        EwayAddEditCreditCardResponse EditCreditCard(EwayEditCreditCardRequest request);
        EwayVoidResponse VoidAuthorization(EwayVoidRequest request);
        EwayRefundResponse RefundSettlement(EwayRefundRequest request);
    }
}

namespace alsaNia.Gateway.eWay.Control
{
    /// <summary>The merchant accounts of the stand-in gateway, by API key.</summary>
    public static class EwayMerchants
    {
        internal static readonly object Sync = new object();
        private static readonly Dictionary<string, Merchant> Accounts = new Dictionary<string, Merchant>();

        /// <summary>Opens an empty account that the API key and password sign in to.</summary>
        public static void Open(string apiKey, string password)
        {
            lock (Sync)
                Accounts[apiKey] = new Merchant { Password = password };
        }

        internal static Merchant Find(EwayLoginDetails login)
        {
            Merchant merchant;
            return login.ApiKey != null && Accounts.TryGetValue(login.ApiKey, out merchant) && merchant.Password == login.Password ? merchant : null;
        }
    }

    internal class Merchant
    {
        public string Password;
        public readonly Dictionary<string, Card> Cards = new Dictionary<string, Card>();
        public readonly Dictionary<string, Transaction> Transactions = new Dictionary<string, Transaction>();
        private int _counter;

        public string NextId(long start)
        {
            return (start + ++_counter).ToString();
        }
    }

    internal class Card
    {
        public string Token, Reference, Number, SecurityCode, First, Last, Email, Street, City, State, Zip, Country;
        public int Month, Year;

        public DateTime Expiration { get { return new DateTime(Year, Month, 1).AddMonths(1).AddDays(-1); } }
        public string Masked { get { return Number.Substring(0, 6) + new string('X', Number.Length - 10) + Number.Substring(Number.Length - 4); } }
    }

    internal class Transaction
    {
        public string Id, AuthCode, Currency;
        public Card Card;
        public decimal Amount, Captured, Refunded;
        public bool Voided, IsRefund;
        public DateTime Time;
    }

    public class EwayController : IEwayController
    {
        private const string Approved = "00", Declined = "05", NoSuchTransaction = "12", InvalidAmount = "13", InvalidCard = "14";
        private readonly EwayLoginDetails _login;
        private readonly Action<string> _log;

        public EwayController(EwayLoginDetails login, Action<string> log)
        {
            _login = login;
            _log = log;
        }

        public bool IsLoginValid()
        {
            lock (EwayMerchants.Sync)
                return EwayMerchants.Find(_login) != null;
        }

        private Merchant SignIn()
        {
            var merchant = EwayMerchants.Find(_login);
            if (merchant == null)
                throw new UnauthorizedAccessException("Authentication failed: unknown API key or wrong password.");
            return merchant;
        }

        public EwayGetSharedPageAccessCodeResponse GetSharedPageUrl(EwayGetSharedPageAccessCodeRequest request)
        {
            throw new NotSupportedException("The stand-in gateway serves no shared payment page.");
        }

        public EwayAuthorizationResponse Authorize(EwayAuthorizationRequest request)
        {
            return Charge<EwayAuthorizationResponse>(request, false);
        }

        public EwaySettleResponse Settle(EwaySettleRequest request)
        {
            return Charge<EwaySettleResponse>(request, true);
        }

        private T Charge<T>(EwayAuthorizationRequest request, bool capture) where T : EwayAuthorizationResponse, new()
        {
            lock (EwayMerchants.Sync)
            {
                var merchant = SignIn();
                Card card;
                string refusal = null, code = null;
                if (request.TokenCustomerId == null || !merchant.Cards.TryGetValue(request.TokenCustomerId, out card))
                {
                    card = null;
                    code = InvalidCard;
                    refusal = "Unknown token customer.";
                }
                else if (card.Expiration < DateTime.Today)
                {
                    code = Declined;
                    refusal = "The card has expired.";
                }
                else if (request.Amount <= 0)
                {
                    code = InvalidAmount;
                    refusal = "A positive amount is required.";
                }
                if (refusal != null)
                {
                    _log(refusal);
                    return new T { ResponseCode = code, ResponseReasonCode = code, Message = refusal, Amount = request.Amount, Currency = request.Currency, TimeStamp = DateTime.Now, ParentTransactionReference = request.TokenCustomerId, WasResponseAnErrorCode = true };
                }

                var transaction = new Transaction { Id = merchant.NextId(10000000), Card = card, Amount = request.Amount, Currency = request.Currency, Captured = capture ? request.Amount : 0, Time = DateTime.Now };
                transaction.AuthCode = "E" + transaction.Id.Substring(transaction.Id.Length - 5);
                merchant.Transactions.Add(transaction.Id, transaction);
                return new T
                {
                    AuthorizationCode = transaction.AuthCode, TransactionReference = transaction.Id, TimeStamp = transaction.Time,
                    Amount = transaction.Amount, Currency = transaction.Currency, ResponseCode = Approved, ResponseReasonCode = Approved,
                    Message = "Transaction approved", CardNumber = card.Masked, ParentTransactionReference = card.Token
                };
            }
        }

        public EwayAuthorizationSettleResponse SettleOnExistingAuth(EwayAuthorizationSettleRequest request)
        {
            lock (EwayMerchants.Sync)
            {
                var merchant = SignIn();
                var transaction = Find(merchant, request.TransactionId);
                string code = null, refusal = null;
                if (transaction == null || transaction.IsRefund)
                {
                    code = NoSuchTransaction;
                    refusal = "No authorization with this transaction id.";
                }
                else if (transaction.Voided || transaction.Captured != 0)
                {
                    code = NoSuchTransaction;
                    refusal = "The authorization was already captured or voided.";
                }
                else if (request.Currency != transaction.Currency || request.Amount <= 0 || request.Amount > transaction.Amount)
                {
                    code = InvalidAmount;
                    refusal = "The amount must be positive, in the authorization's currency and at most the authorized amount.";
                }
                if (refusal != null)
                {
                    _log(refusal);
                    return new EwayAuthorizationSettleResponse { ResponseCode = code, ResponseMessage = refusal, WasResponseAnError = true };
                }
                transaction.Captured = request.Amount;
                return new EwayAuthorizationSettleResponse { TransactionId = transaction.Id, ResponseCode = Approved, ResponseMessage = "Transaction approved" };
            }
        }

        public EwayVoidResponse VoidAuthorization(EwayVoidRequest request)
        {
            lock (EwayMerchants.Sync)
            {
                var transaction = Find(SignIn(), request.TransactionId);
                if (transaction == null || transaction.IsRefund || transaction.Voided || transaction.Captured != 0)
                {
                    _log("No open authorization " + request.TransactionId + " to void.");
                    return new EwayVoidResponse { ResponseCode = NoSuchTransaction, ResponseMessage = "No open authorization with this transaction id.", WasResponseAnErrorCode = true };
                }
                transaction.Voided = true;
                return new EwayVoidResponse { ResponseCode = Approved, ResponseMessage = "Transaction approved" };
            }
        }

        public EwayRefundResponse RefundSettlement(EwayRefundRequest request)
        {
            lock (EwayMerchants.Sync)
            {
                var merchant = SignIn();
                var parent = Find(merchant, request.TransactionId);
                string code = null, refusal = null;
                if (parent == null || parent.IsRefund || parent.Voided || parent.Captured == 0)
                {
                    code = NoSuchTransaction;
                    refusal = "No capture to refund with this transaction id.";
                }
                else if (request.Currency != parent.Currency || request.Amount <= 0 || request.Amount > parent.Captured - parent.Refunded)
                {
                    code = InvalidAmount;
                    refusal = "The amount must be positive, in the capture's currency and at most what is left to refund.";
                }
                if (refusal != null)
                {
                    _log(refusal);
                    return new EwayRefundResponse { ResponseCode = code, ResponseMessage = refusal, WasResponseAnErrorCode = true };
                }
                parent.Refunded += request.Amount;
                var refund = new Transaction { Id = merchant.NextId(10000000), Card = parent.Card, Amount = request.Amount, Currency = request.Currency, IsRefund = true, Time = DateTime.Now };
                refund.AuthCode = "E" + refund.Id.Substring(refund.Id.Length - 5);
                merchant.Transactions.Add(refund.Id, refund);
                return new EwayRefundResponse { AuthorisationCode = refund.AuthCode, TransactionId = refund.Id, ResponseCode = Approved, ResponseMessage = "Transaction approved" };
            }
        }

        public EwayGetCreditCardInformationResponse GetCreditCardInformation(EwayGetCreditCardInformationRequest request)
        {
            lock (EwayMerchants.Sync)
            {
                Card card;
                if (request.TokenCustomerId == null || !SignIn().Cards.TryGetValue(request.TokenCustomerId, out card))
                    throw new InvalidOperationException("Unknown token customer " + request.TokenCustomerId + ".");
                return new EwayGetCreditCardInformationResponse
                {
                    TransactionReference = card.Token, Expiration = card.Expiration, CardNumber = card.Masked, FirstName = card.First,
                    LastName = card.Last, Street = card.Street, City = card.City, State = card.State, ZipCode = card.Zip,
                    Country = card.Country, Email = card.Email
                };
            }
        }

        /// <summary>Refused (thrown) for a card number that fails its check digit or a card that has expired.</summary>
        public EwayAddEditCreditCardResponse AddCreditCard(EwayAddCreditCardRequest request)
        {
            lock (EwayMerchants.Sync)
            {
                var merchant = SignIn();
                if (!CardNumbers.PassesCheckDigit(request.CardNumber))
                    throw new InvalidOperationException("Invalid card number.");
                var card = new Card
                {
                    Reference = request.Reference, Number = request.CardNumber, Month = request.ExpiryMonth, Year = request.ExpiryYear,
                    SecurityCode = request.SecurityCode, First = request.FirstName, Last = request.LastName, Email = request.Email,
                    Street = request.Street, City = request.City, State = request.State, Zip = request.ZipCode, Country = request.Country
                };
                if (request.ExpiryMonth < 1 || request.ExpiryMonth > 12 || card.Expiration < DateTime.Today)
                    throw new InvalidOperationException("The card has expired.");
                card.Token = merchant.NextId(910000000000);
                merchant.Cards.Add(card.Token, card);
                return new EwayAddEditCreditCardResponse { TokenCustomerId = card.Token };
            }
        }

        public EwayAddEditCreditCardResponse EditCreditCard(EwayEditCreditCardRequest request)
        {
            lock (EwayMerchants.Sync)
            {
                Card card;
                if (request.TokenCustomerId == null || !SignIn().Cards.TryGetValue(request.TokenCustomerId, out card))
                    throw new InvalidOperationException("Unknown token customer " + request.TokenCustomerId + ".");
                card.First = request.FirstName;
                card.Last = request.LastName;
                card.Email = request.Email;
                card.Street = request.Street;
                card.City = request.City;
                card.State = request.State;
                card.Zip = request.ZipCode;
                card.Country = request.Country;
                return new EwayAddEditCreditCardResponse { TokenCustomerId = card.Token };
            }
        }

        private static Transaction Find(Merchant merchant, string transactionId)
        {
            Transaction transaction;
            return transactionId != null && merchant.Transactions.TryGetValue(transactionId, out transaction) ? transaction : null;
        }
    }

    internal static class CardNumbers
    {
        /// <summary>At least twelve digits whose check digit (Luhn) is right.</summary>
        public static bool PassesCheckDigit(string number)
        {
            if (string.IsNullOrEmpty(number) || number.Length < 12 || !number.All(char.IsDigit))
                return false;
            int sum = 0;
            for (int i = 0; i < number.Length; i++)
            {
                int digit = number[number.Length - 1 - i] - '0';
                if (i % 2 == 1)
                    digit = digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
                sum += digit;
            }
            return sum % 10 == 0;
        }
    }
}
