// Stand-in (not the real library): the request and response types of alsaNia.Gateway.Moneris, the client
// of the Moneris card gateway, with only the members 001_alsaNiaShared uses, in the shapes it uses them.
// MonerisController (Controller.cs) fills the responses from its in-memory store data.
using System;

namespace alsaNia.Gateway.Moneris.Model
{
    public class MonerisLoginDetails
    {
        public string ApiKey { get; }
        public string StoreId { get; }
        public bool Demo { get; }
        /// <summary>"CA" (Canadian dollars) or "US" (US dollars).</summary>
        public string Region { get; }

        public MonerisLoginDetails(string apiKey, string storeId, bool demo, string region)
        {
            ApiKey = apiKey;
            StoreId = storeId;
            Demo = demo;
            Region = region;
        }

        public override string ToString()
        {
            return StoreId + "|" + ApiKey + "|" + Demo + "|" + Region;
        }
    }

    public class MonerisExpiringCard
    {
        public string TransactionReference { get; internal set; }
    }

    public class MonerisMakeTemporaryTokenPermanentRequest
    {
        public string TemporaryToken { get; }
        public string CustomerId { get; }
        public string Email { get; }
        public string Street { get; }
        public string StreetNumber { get; }
        public string ZipCode { get; }

        public MonerisMakeTemporaryTokenPermanentRequest(string temporaryToken, string customerId, string email, string street, string streetNumber, string zipCode)
        {
            TemporaryToken = temporaryToken;
            CustomerId = customerId;
            Email = email;
            Street = street;
            StreetNumber = streetNumber;
            ZipCode = zipCode;
        }
    }

    public class MonerisMakeTemporaryTokenPermanentResponse
    {
        public string Token { get; internal set; }
        public string CreditCardNumber { get; internal set; }
        public DateTime ExpirationDate { get; internal set; }
        public bool Success { get; internal set; }
    }

    public class MonerisTransactionDetailsRequest
    {
        public string TransactionReference { get; }

        public MonerisTransactionDetailsRequest(string transactionReference)
        {
            TransactionReference = transactionReference;
        }
    }

    public class MonerisTransactionDetailsResponse
    {
        public bool IsTransactionSettled { get; internal set; }
    }

    /// <summary>A pre-authorization on a stored card (its data key) under a new order id.</summary>
    public class MonerisAuthorizationRequest
    {
        public string DataKey { get; }
        public string OrderId { get; }
        public decimal Amount { get; }

        public MonerisAuthorizationRequest(string dataKey, string orderId, decimal amount)
        {
            DataKey = dataKey;
            OrderId = orderId;
            Amount = amount;
        }
    }

    /// <summary>A purchase (authorization and capture) on a stored card under a new order id.</summary>
    public class MonerisSettleRequest : MonerisAuthorizationRequest
    {
        public MonerisSettleRequest(string dataKey, string orderId, decimal amount) : base(dataKey, orderId, amount)
        {
        }
    }

    /// <summary>Answer to a pre-authorization or a purchase. ResponseCode below 50 is approved.</summary>
    public class MonerisTransactionResponse
    {
        public string AuthorizationCode { get; internal set; } = string.Empty;
        public string TransactionReference { get; internal set; } = string.Empty;
        public DateTime TimeStamp { get; internal set; }
        public decimal Amount { get; internal set; }
        public string Currency { get; internal set; }
        public string ResponseCode { get; internal set; }
        public string Message { get; internal set; }
        public string ResponseReasonCode { get; internal set; }
        public string CardNumber { get; internal set; } = string.Empty;
        public string CardType { get; internal set; } = string.Empty;
        public bool LiveTransactions { get; internal set; }
        public bool WasResponseAnErrorCode { get; internal set; }
        public string GeneratedOrderRef { get; internal set; }
    }

    /// <summary>The completion (capture) of a pre-authorization, under the pre-authorization's order id.</summary>
    public class MonerisAuthorizationSettleRequest
    {
        public string TransactionId { get; }
        public string OrderId { get; }
        public decimal Amount { get; }

        public MonerisAuthorizationSettleRequest(string transactionId, string orderId, decimal amount)
        {
            TransactionId = transactionId;
            OrderId = orderId;
            Amount = amount;
        }
    }

    public class MonerisAuthorizationSettleResponse
    {
        public string AuthCode { get; internal set; } = string.Empty;
        public string TransactionId { get; internal set; } = string.Empty;
        public string ResponseCode { get; internal set; }
        public string ResponseMessage { get; internal set; }
        public string CardNumber { get; internal set; } = string.Empty;
        public string CardType { get; internal set; } = string.Empty;
        public bool IsLiveTransactions { get; internal set; }
        public bool WasResponseAnError { get; internal set; }
    }

    public class MonerisGetCreditCardInformationRequest
    {
        public string DataKey { get; }

        public MonerisGetCreditCardInformationRequest(string dataKey)
        {
            DataKey = dataKey;
        }
    }

    public class MonerisGetCreditCardInformationResponse
    {
        public string TransactionReference { get; internal set; }
        public DateTime Expiration { get; internal set; }
        public string CardType { get; internal set; }
        public string CardNumber { get; internal set; }
        public string Email { get; internal set; }
    }

    /// <summary>Stores a card in the vault under the merchant's customer id.</summary>
    public class MonerisAddCreditCardRequest
    {
        public string CustomerId { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string Email { get; }
        public string Street { get; }
        public string StreetNumber { get; }
        public string City { get; }
        public string State { get; }
        public string ZipCode { get; }
        public string Country { get; }
        public string CardNumber { get; }
        public int ExpiryMonth { get; }
        public int ExpiryYear { get; }
        public string SecurityCode { get; }

        public MonerisAddCreditCardRequest(string customerId, string firstName, string lastName, string email, string street,
            string streetNumber, string city, string state, string zipCode, string country, string cardNumber, int expiryMonth,
            int expiryYear, string securityCode)
        {
            CustomerId = customerId;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Street = street;
            StreetNumber = streetNumber;
            City = city;
            State = state;
            ZipCode = zipCode;
            Country = country;
            CardNumber = cardNumber;
            ExpiryMonth = expiryMonth;
            ExpiryYear = expiryYear;
            SecurityCode = securityCode;
        }
    }

    public class MonerisAddCreditCardResponse
    {
        public string Token { get; internal set; }
        public string CvvResponseCode { get; internal set; }
        public string AvsResponseCode { get; internal set; }
    }

    public class MonerisEditCreditCardRequest
    {
        public string DataKey { get; }
        public string CustomerId { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string Email { get; }
        public string Street { get; }
        public string StreetNumber { get; }
        public string City { get; }
        public string State { get; }
        public string ZipCode { get; }
        public string Country { get; }

        public MonerisEditCreditCardRequest(string dataKey, string customerId, string firstName, string lastName, string email,
            string street, string streetNumber, string city, string state, string zipCode, string country)
        {
            DataKey = dataKey;
            CustomerId = customerId;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Street = street;
            StreetNumber = streetNumber;
            City = city;
            State = state;
            ZipCode = zipCode;
            Country = country;
        }
    }

    public class MonerisEditCreditCardResponse
    {
        public string Token { get; internal set; }
    }

    public class MonerisDeleteCreditCardRequest
    {
        public string DataKey { get; }

        public MonerisDeleteCreditCardRequest(string dataKey)
        {
            DataKey = dataKey;
        }
    }

    public class MonerisVoidRequest
    {
        public string TransactionId { get; }
        public string OrderId { get; }

        public MonerisVoidRequest(string transactionId, string orderId)
        {
            TransactionId = transactionId;
            OrderId = orderId;
        }
    }

    public class MonerisVoidResponse
    {
        public string ResponseCode { get; internal set; }
        public string ResponseMessage { get; internal set; }
        public bool WasResponseAnErrorCode { get; internal set; }
    }

    /// <summary>A refund of a capture, under the capture's order id.</summary>
    public class MonerisRefundRequest
    {
        public string TransactionId { get; }
        public string OrderId { get; }
        public decimal Amount { get; }

        public MonerisRefundRequest(string transactionId, string orderId, decimal amount)
        {
            TransactionId = transactionId;
            OrderId = orderId;
            Amount = amount;
        }
    }

    /// <summary>A credit to a stored card that refers to no capture, under a new order id.</summary>
    public class MonerisRefundWithoutSettlementRequest
    {
        public string DataKey { get; }
        public string OrderId { get; }
        public string Currency { get; }
        public decimal Amount { get; }

        public MonerisRefundWithoutSettlementRequest(string dataKey, string orderId, string currency, decimal amount)
        {
            DataKey = dataKey;
            OrderId = orderId;
            Currency = currency;
            Amount = amount;
        }
    }

    public class MonerisRefundResponse
    {
        public string AuthorisationCode { get; internal set; } = string.Empty;
        public string TransactionId { get; internal set; } = string.Empty;
        public string ResponseCode { get; internal set; }
        public string ResponseMessage { get; internal set; }
        public string CardNumber { get; internal set; } = string.Empty;
        public string CardType { get; internal set; } = string.Empty;
        public bool LiveTransactions { get; internal set; }
        public bool WasResponseAnErrorCode { get; internal set; }
    }
}
