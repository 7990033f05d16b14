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
using CardGateways;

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
        /// <summary>Opens an empty account that the API key and password sign in to.</summary>
        public static void Open(string apiKey, string password)
        {
            Accounts.Open(apiKey, password);
        }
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
            lock (Accounts.Sync)
                return Accounts.Find(_login.ApiKey, _login.Password) != null;
        }

        private Merchant SignIn()
        {
            return Accounts.Find(_login.ApiKey, _login.Password)
                ?? throw new UnauthorizedAccessException("Authentication failed: unknown API key or wrong password.");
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
            lock (Accounts.Sync)
            {
                var merchant = SignIn();
                var card = merchant.FindCard(request.TokenCustomerId);
                string refusal = null, code = null;
                if (card == null)
                {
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

                var transaction = merchant.Add(new Transaction { Id = merchant.NextId(10000000), Card = card, Amount = request.Amount, Currency = request.Currency, Captured = capture ? request.Amount : 0, Time = DateTime.Now }, "E");
                return new T
                {
                    AuthorizationCode = transaction.AuthCode, TransactionReference = transaction.Id, TimeStamp = transaction.Time,
                    Amount = transaction.Amount, Currency = transaction.Currency, ResponseCode = Approved, ResponseReasonCode = Approved,
                    Message = "Transaction approved", CardNumber = card.Masked, ParentTransactionReference = card.Id
                };
            }
        }

        public EwayAuthorizationSettleResponse SettleOnExistingAuth(EwayAuthorizationSettleRequest request)
        {
            lock (Accounts.Sync)
            {
                var merchant = SignIn();
                var transaction = merchant.Find(request.TransactionId);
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
                else if (request.Currency != transaction.Currency || !transaction.CanCapture(request.Amount))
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
            lock (Accounts.Sync)
            {
                var transaction = SignIn().Find(request.TransactionId);
                if (transaction == null || !transaction.IsOpenAuthorization)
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
            lock (Accounts.Sync)
            {
                var merchant = SignIn();
                var parent = merchant.Find(request.TransactionId);
                string code = null, refusal = null;
                if (parent == null || !parent.IsRefundable)
                {
                    code = NoSuchTransaction;
                    refusal = "No capture to refund with this transaction id.";
                }
                else if (request.Currency != parent.Currency || !parent.CanRefund(request.Amount))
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
                var refund = merchant.Add(new Transaction { Id = merchant.NextId(10000000), Card = parent.Card, Amount = request.Amount, Currency = request.Currency, IsRefund = true, Time = DateTime.Now }, "E");
                return new EwayRefundResponse { AuthorisationCode = refund.AuthCode, TransactionId = refund.Id, ResponseCode = Approved, ResponseMessage = "Transaction approved" };
            }
        }

        public EwayGetCreditCardInformationResponse GetCreditCardInformation(EwayGetCreditCardInformationRequest request)
        {
            lock (Accounts.Sync)
            {
                var card = SignIn().FindCard(request.TokenCustomerId);
                if (card == null)
                    throw new InvalidOperationException("Unknown token customer " + request.TokenCustomerId + ".");
                return new EwayGetCreditCardInformationResponse
                {
                    TransactionReference = card.Id, Expiration = card.Expiration, CardNumber = card.Masked, FirstName = card.First,
                    LastName = card.Last, Street = card.Street, City = card.City, State = card.State, ZipCode = card.Zip,
                    Country = card.Country, Email = card.Email
                };
            }
        }

        /// <summary>Refused (thrown) for a card number that fails its check digit or a card that has expired.</summary>
        public EwayAddEditCreditCardResponse AddCreditCard(EwayAddCreditCardRequest request)
        {
            lock (Accounts.Sync)
            {
                var merchant = SignIn();
                var card = new Card
                {
                    Reference = request.Reference, Number = request.CardNumber, Month = request.ExpiryMonth, Year = request.ExpiryYear,
                    SecurityCode = request.SecurityCode, First = request.FirstName, Last = request.LastName, Email = request.Email,
                    Street = request.Street, City = request.City, State = request.State, Zip = request.ZipCode, Country = request.Country
                };
                card.CheckNew("Invalid card number.", "The card has expired.");
                card.Id = merchant.NextId(910000000000);
                merchant.Cards.Add(card.Id, card);
                return new EwayAddEditCreditCardResponse { TokenCustomerId = card.Id };
            }
        }

        public EwayAddEditCreditCardResponse EditCreditCard(EwayEditCreditCardRequest request)
        {
            lock (Accounts.Sync)
            {
                var card = SignIn().FindCard(request.TokenCustomerId);
                if (card == null)
                    throw new InvalidOperationException("Unknown token customer " + request.TokenCustomerId + ".");
                card.First = request.FirstName;
                card.Last = request.LastName;
                card.Email = request.Email;
                card.Street = request.Street;
                card.City = request.City;
                card.State = request.State;
                card.Zip = request.ZipCode;
                card.Country = request.Country;
                return new EwayAddEditCreditCardResponse { TokenCustomerId = card.Id };
            }
        }
    }
}

namespace CardGateways
{
    internal partial class Card
    {
        public string Masked { get { return Number.Substring(0, 6) + new string('X', Number.Length - 10) + Number.Substring(Number.Length - 4); } }
    }
}
