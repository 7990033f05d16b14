// Stand-in (not the real library) for alsaNia.Gateway.Authorize, the client of the Authorize.Net card
// gateway (a billing service), with only the members 001_alsaNiaShared calls. Each merchant account
// (AuthorizeNetMerchants.Open) keeps its customer profiles, stored cards (payment profiles) and
// transactions in memory and every answer comes from them: an unknown profile or card, an expired card, a
// refused amount (none, or more than is left to capture or refund) is answered as declined or an error.
// Nothing leaves the process and no money moves; captures count as settled from the day after.
using System;
using System.Collections.Generic;
using System.Linq;
using alsaNia.Gateway.Authorize.Interface;
using alsaNia.Gateway.Authorize.Model;
using AuthorizeNet;
using CardGateways;

namespace alsaNia.Gateway.Authorize.Interface
{
    public interface IAuthorizeController
    {
        AuthorizeHostedFormTokenResponse GetHostedFormToken(AuthorizeHostedFormTokenRequest request);
        AuthorizeTransactionDetailsResponse GetTransactionDetails(AuthorizeTransactionDetailsRequest request);
        AuthorizeTransactionResponse Authorize(AuthorizeAuthorizationRequest request);
        AuthorizeTransactionResponse SettleOnExistingAuth(AuthorizeAuthorizationSettleRequest request);
        AuthorizeTransactionResponse Settle(AuthorizeSettleRequest request);
        AuthorizeVoidResponse VoidAuthorization(AuthorizeVoidRequest request);
        AuthorizeVoidResponse VoidSettlingTransaction(AuthorizeVoidSettlingRequest request);
        AuthorizeRefundResponse RefundWithoutSettlement(AuthorizeRefundRequest request);
        AuthorizeRefundResponse RefundSettlement(AuthorizeRefundRequest request);
        AuthorizeGetCreditCardInformationResponse GetCreditCardInformation(AuthorizeGetCreditCardInformationRequest request);
        /// <summary>The customer profile's e-mail and its stored cards.</summary>
        KeyValuePair<string, List<PaymentProfile>> GetCreditCardsFromIdentifier(string customerProfileId);
        AuthorizeAddCreditCardResponse AddCreditCard(AuthorizeAddCreditCardRequest request);
        AuthorizeEditCreditCardResponse EditCreditCard(AuthorizeEditCreditCardRequest request);
        void DeleteCreditCard(AuthorizeDeleteCreditCardRequest request);
    }
}

namespace alsaNia.Gateway.Authorize.Control
{
    /// <summary>The merchant accounts of the stand-in gateway, by API login.</summary>
    public static class AuthorizeNetMerchants
    {
        /// <summary>Opens an empty account that the API login and transaction key sign in to.</summary>
        public static void Open(string apiLogin, string transactionKey)
        {
            Accounts.Open(apiLogin, transactionKey);
        }

        internal static Merchant SignIn(AuthorizeNetLoginDetails login)
        {
            return Accounts.Find(login.ApiLogin, login.TransactionKey)
                ?? throw new UnauthorizedAccessException("User authentication failed: unknown API login or wrong transaction key.");
        }
    }

    public class AuthorizeNetController : IAuthorizeController
    {
        private const string Approved = "1", Declined = "2", Error = "3";
        private const string NotFound = "E00040";
        private readonly AuthorizeNetLoginDetails _login;

        public AuthorizeNetController(AuthorizeNetLoginDetails login)
        {
            _login = login;
        }

        /// <summary>The merchant's customer profile ids; refused with wrong credentials.</summary>
        public List<string> GetCustomerIds()
        {
            lock (Accounts.Sync)
                return AuthorizeNetMerchants.SignIn(_login).Customers.Keys.ToList();
        }

        public AuthorizeHostedFormTokenResponse GetHostedFormToken(AuthorizeHostedFormTokenRequest request)
        {
            lock (Accounts.Sync)
            {
                var merchant = AuthorizeNetMerchants.SignIn(_login);
                var customer = FindOrCreateCustomer(merchant, request.CustomerProfileTransactionReference, request.UniqueCustomerCardCode, null);
                // The token is a fresh random GUID and nothing is stored for it. The Authorize.Net
                // service instead issues a token that opens its hosted payment form, but no such
                // form exists behind this token.
                return new AuthorizeHostedFormTokenResponse { HostedFormToken = Guid.NewGuid().ToString("N"), CustomerProfileTransactionReference = customer.Id };
            }
        }

        public AuthorizeTransactionDetailsResponse GetTransactionDetails(AuthorizeTransactionDetailsRequest request)
        {
            lock (Accounts.Sync)
            {
                var transaction = AuthorizeNetMerchants.SignIn(_login).Find(request.TransactionId);
                if (transaction == null)
                    throw new InvalidOperationException(NotFound + " The transaction was not found.");
                string status;
                if (transaction.Voided)
                    status = "voided";
                else if (transaction.Kind == "refund")
                    status = transaction.Time.Date < DateTime.Today ? "refundSettledSuccessfully" : "refundPendingSettlement";
                else if (transaction.Captured == 0)
                    status = "authorizedPendingCapture";
                else
                    status = transaction.Time.Date < DateTime.Today ? "settledSuccessfully" : "capturedPendingSettlement";
                return new AuthorizeTransactionDetailsResponse { Status = status, CardType = transaction.Card.Type };
            }
        }

        public AuthorizeTransactionResponse Authorize(AuthorizeAuthorizationRequest request)
        {
            return Charge(request, false);
        }

        public AuthorizeTransactionResponse Settle(AuthorizeSettleRequest request)
        {
            return Charge(request, true);
        }

        /// <summary>The amount charged is the net amount plus the level-2 tax and freight.</summary>
        private AuthorizeTransactionResponse Charge(AuthorizeAuthorizationRequest request, bool capture)
        {
            lock (Accounts.Sync)
            {
                var merchant = AuthorizeNetMerchants.SignIn(_login);
                var card = FindCard(merchant, request.CustomerProfileId, request.PaymentProfileId);
                if (card == null)
                    return Refused<AuthorizeTransactionResponse>(Error, NotFound, "The customer profile or its card was not found.");
                if (card.Expiration < DateTime.Today)
                    return Refused<AuthorizeTransactionResponse>(Declined, "CardExpired", "The credit card has expired.");
                var amount = request.Amount + (request.Level2Data == null ? 0 : request.Level2Data.TaxAmount + request.Level2Data.FreightAmount);
                if (amount <= 0)
                    return Refused<AuthorizeTransactionResponse>(Error, "InvalidAmount", "A positive amount is required.");

                var transaction = merchant.Add(new Transaction
                {
                    Id = merchant.NextId(60000000000),
                    Kind = capture ? "authCapture" : "authOnly",
                    Card = card,
                    Amount = amount,
                    Captured = capture ? amount : 0,
                    Time = DateTime.Now,
                    Description = request.Description,
                    Level2 = request.Level2Data
                }, "A");
                return Approve<AuthorizeTransactionResponse>(transaction, transaction.Id);
            }
        }

        public AuthorizeTransactionResponse SettleOnExistingAuth(AuthorizeAuthorizationSettleRequest request)
        {
            lock (Accounts.Sync)
            {
                var transaction = AuthorizeNetMerchants.SignIn(_login).Find(request.TransactionId);
                if (transaction == null || transaction.Kind != "authOnly")
                    return Refused<AuthorizeTransactionResponse>(Error, NotFound, "No authorization with this transaction id.");
                if (transaction.Voided || transaction.Captured != 0)
                    return Refused<AuthorizeTransactionResponse>(Error, "AlreadyProcessed", "The authorization was already captured or voided.");
                if (!transaction.CanCapture(request.Amount))
                    return Refused<AuthorizeTransactionResponse>(Error, "InvalidAmount", "The amount must be positive and at most the authorized amount.");
                transaction.Captured = request.Amount;
                return Approve<AuthorizeTransactionResponse>(transaction, transaction.Id);
            }
        }

        public AuthorizeVoidResponse VoidAuthorization(AuthorizeVoidRequest request)
        {
            lock (Accounts.Sync)
            {
                var transaction = AuthorizeNetMerchants.SignIn(_login).Find(request.TransactionId);
                if (transaction == null || transaction.Kind != "authOnly")
                    return VoidAnswer(Error, NotFound, "No authorization with this transaction id.");
                if (transaction.Voided || transaction.Captured != 0)
                    return VoidAnswer(Error, "AlreadyProcessed", "The authorization was already captured or voided.");
                transaction.Voided = true;
                return VoidAnswer(Approved, "Approved", "This transaction has been approved.");
            }
        }

        public AuthorizeVoidResponse VoidSettlingTransaction(AuthorizeVoidSettlingRequest request)
        {
            lock (Accounts.Sync)
            {
                var transaction = AuthorizeNetMerchants.SignIn(_login).Find(request.TransactionId);
                if (transaction == null || transaction.Captured == 0)
                    return VoidAnswer(Error, NotFound, "No capture with this transaction id.");
                if (transaction.Voided || transaction.Refunded != 0 || transaction.Time.Date < DateTime.Today)
                    return VoidAnswer(Error, "AlreadySettled", "The capture was already settled, refunded or voided.");
                transaction.Voided = true;
                return VoidAnswer(Approved, "Approved", "This transaction has been approved.");
            }
        }

        public AuthorizeRefundResponse RefundSettlement(AuthorizeRefundRequest request)
        {
            lock (Accounts.Sync)
            {
                var merchant = AuthorizeNetMerchants.SignIn(_login);
                var parent = merchant.Find(request.TransactionId);
                if (parent == null || !parent.IsRefundable)
                    return Refused<AuthorizeRefundResponse>(Error, NotFound, "No capture to refund with this transaction id.");
                if (!parent.CanRefund(request.Amount))
                    return Refused<AuthorizeRefundResponse>(Error, "InvalidAmount", "The amount must be positive and at most what is left to refund.");
                parent.Refunded += request.Amount;
                return Refund(merchant, parent.Card, request.Amount);
            }
        }

        /// <summary>A credit to a stored card that refers to no earlier capture.</summary>
        public AuthorizeRefundResponse RefundWithoutSettlement(AuthorizeRefundRequest request)
        {
            lock (Accounts.Sync)
            {
                var merchant = AuthorizeNetMerchants.SignIn(_login);
                var card = FindCard(merchant, request.CustomerProfileId, request.PaymentProfileId);
                if (card == null)
                    return Refused<AuthorizeRefundResponse>(Error, NotFound, "The customer profile or its card was not found.");
                if (request.Amount <= 0)
                    return Refused<AuthorizeRefundResponse>(Error, "InvalidAmount", "A positive amount is required.");
                return Refund(merchant, card, request.Amount);
            }
        }

        private static AuthorizeRefundResponse Refund(Merchant merchant, Card card, decimal amount)
        {
            var refund = merchant.Add(new Transaction { Id = merchant.NextId(60000000000), Kind = "refund", Card = card, Amount = amount, Time = DateTime.Now, AuthCode = string.Empty }, null);
            return Approve<AuthorizeRefundResponse>(refund, refund.Id);
        }

        public AuthorizeGetCreditCardInformationResponse GetCreditCardInformation(AuthorizeGetCreditCardInformationRequest request)
        {
            lock (Accounts.Sync)
            {
                var card = FindCard(AuthorizeNetMerchants.SignIn(_login), request.CustomerProfileId, request.PaymentProfileId);
                if (card == null)
                    throw new InvalidOperationException(NotFound + " The customer profile or its card was not found.");
                return new AuthorizeGetCreditCardInformationResponse { CardNumber = card.Masked, Expiration = card.Expiration };
            }
        }

        public KeyValuePair<string, List<PaymentProfile>> GetCreditCardsFromIdentifier(string customerProfileId)
        {
            lock (Accounts.Sync)
            {
                Customer customer;
                if (customerProfileId == null || !AuthorizeNetMerchants.SignIn(_login).Customers.TryGetValue(customerProfileId, out customer))
                    throw new InvalidOperationException(NotFound + " The customer profile was not found.");
                return new KeyValuePair<string, List<PaymentProfile>>(customer.Email, customer.Cards.Select(c => new PaymentProfile
                {
                    ProfileID = c.Id,
                    CardType = c.Type,
                    CardNumber = c.Masked,
                    BillingAddress = new Address { First = c.First, Last = c.Last, Street = c.Street, City = c.City, State = c.State, Zip = c.Zip, Country = c.Country }
                }).ToList());
            }
        }

        /// <summary>Refused (thrown) for a card number that fails its check digit or a card that has expired.</summary>
        public AuthorizeAddCreditCardResponse AddCreditCard(AuthorizeAddCreditCardRequest request)
        {
            lock (Accounts.Sync)
            {
                var merchant = AuthorizeNetMerchants.SignIn(_login);
                var card = new Card
                {
                    Number = request.CardNumber, Type = request.CardType, Month = request.ExpiryMonth, Year = request.ExpiryYear,
                    SecurityCode = request.SecurityCode, First = request.FirstName, Last = request.LastName, Street = request.Street,
                    City = request.City, State = request.State, Zip = request.Zip, Country = request.Country
                };
                card.CheckNew("The credit card number is invalid.", "The credit card has expired.");
                var customer = FindOrCreateCustomer(merchant, request.CustomerProfileId, request.MerchantCustomerId, request.Email);
                card.Id = merchant.NextId(500000000);
                customer.Cards.Add(card);
                // The CVV and AVS results are always empty here, because the stub checks neither
                // the security code nor the address with any card issuer. Authorize.Net can return
                // verification codes for these when it validates a card.
                return new AuthorizeAddCreditCardResponse { CustomerProfileId = customer.Id, CreditCardProfileId = card.Id, CvvStatus = string.Empty, AvsStatus = string.Empty };
            }
        }

        public AuthorizeEditCreditCardResponse EditCreditCard(AuthorizeEditCreditCardRequest request)
        {
            lock (Accounts.Sync)
            {
                var card = FindCard(AuthorizeNetMerchants.SignIn(_login), request.CustomerProfileId, request.PaymentProfileId);
                if (card == null)
                    return new AuthorizeEditCreditCardResponse { StatusCode = NotFound, Message = "The customer profile or its card was not found." };
                card.First = request.FirstName;
                card.Last = request.LastName;
                card.Street = request.Street;
                card.City = request.City;
                card.State = request.State;
                card.Zip = request.Zip;
                card.Country = request.Country;
                return new AuthorizeEditCreditCardResponse { StatusCode = "I00001", Message = "Successful.", CustomerProfileId = request.CustomerProfileId, CreditCardProfileId = card.Id };
            }
        }

        public void DeleteCreditCard(AuthorizeDeleteCreditCardRequest request)
        {
            lock (Accounts.Sync)
            {
                var merchant = AuthorizeNetMerchants.SignIn(_login);
                var card = FindCard(merchant, request.CustomerProfileId, request.PaymentProfileId);
                if (card == null)
                    throw new InvalidOperationException(NotFound + " The customer profile or its card was not found.");
                merchant.Customers[request.CustomerProfileId].Cards.Remove(card);
            }
        }

        private static Customer FindOrCreateCustomer(Merchant merchant, string customerProfileId, string merchantCustomerId, string email)
        {
            Customer customer;
            if (!string.IsNullOrEmpty(customerProfileId))
            {
                if (!merchant.Customers.TryGetValue(customerProfileId, out customer))
                    throw new InvalidOperationException(NotFound + " The customer profile was not found.");
                return customer;
            }
            customer = new Customer { Id = merchant.NextId(900000000), MerchantCustomerId = merchantCustomerId, Email = email };
            merchant.Customers.Add(customer.Id, customer);
            return customer;
        }

        private static Card FindCard(Merchant merchant, string customerProfileId, string paymentProfileId)
        {
            Customer customer;
            if (customerProfileId == null || !merchant.Customers.TryGetValue(customerProfileId, out customer))
                return null;
            return customer.Cards.FirstOrDefault(c => c.Id == paymentProfileId);
        }

        private static T Approve<T>(Transaction transaction, string transactionId) where T : AuthorizeTransactionResponse, new()
        {
            return new T
            {
                ResponseCode = Approved, ResponseReasonCode = "Approved", Message = "This transaction has been approved.",
                AuthorizationCode = transaction.AuthCode, TransactionId = transactionId, CardNumber = transaction.Card.Masked
            };
        }

        private static T Refused<T>(string responseCode, string reasonCode, string message) where T : AuthorizeTransactionResponse, new()
        {
            return new T { ResponseCode = responseCode, ResponseReasonCode = reasonCode, Message = message };
        }

        private static AuthorizeVoidResponse VoidAnswer(string responseCode, string reasonCode, string message)
        {
            return new AuthorizeVoidResponse { ResponseCode = responseCode, ResponseReasonCode = reasonCode, Message = message };
        }
    }
}

namespace CardGateways
{
    internal partial class Merchant
    {
        public readonly Dictionary<string, Customer> Customers = new Dictionary<string, Customer>();
    }

    internal class Customer
    {
        public string Id, MerchantCustomerId, Email;
        public readonly List<Card> Cards = new List<Card>();
    }

    internal partial class Card
    {
        public string Type;
        public string Masked { get { return "XXXX" + Number.Substring(Number.Length - 4); } }
    }

    internal partial class Transaction
    {
        public string Kind, Description;
        public AuthorizeLevel2Data Level2;
    }
}
