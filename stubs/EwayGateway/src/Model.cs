// Stand-in (not the real library): the request and response types of alsaNia.Gateway.eWay, the client of
// the eWAY card gateway, with only the members 001_alsaNiaShared uses, in the shapes it uses them.
// EwayController (Controller.cs) fills the responses from its in-memory merchant data.
using System;

namespace alsaNia.Gateway.eWay.Model
{
    public class EwayLoginDetails
    {
        public string ApiKey { get; }
        public string Password { get; }
        public bool Sandbox { get; }

        public EwayLoginDetails(string apiKey, string password, bool sandbox)
        {
            ApiKey = apiKey;
            Password = password;
            Sandbox = sandbox;
        }

        public override string ToString()
        {
            return ApiKey + "|" + Password + "|" + Sandbox;
        }
    }

    public class EwayGetSharedPageAccessCodeRequest
    {
    }

    public class EwayGetSharedPageAccessCodeResponse
    {
        public string TransactionAccessCode { get; internal set; }
        public string CustomerProfileTransactionReference { get; internal set; }
        public string SharedPaymentUrl { get; internal set; }
    }

    /// <summary>A charge on a stored card (its token customer id).</summary>
    public class EwayAuthorizationRequest
    {
        public string TokenCustomerId { get; }
        public decimal Amount { get; }
        public string Currency { get; }

        public EwayAuthorizationRequest(string tokenCustomerId, decimal amount, string currency)
        {
            TokenCustomerId = tokenCustomerId;
            Amount = amount;
            Currency = currency;
        }
    }

    public class EwaySettleRequest : EwayAuthorizationRequest
    {
        public EwaySettleRequest(string tokenCustomerId, decimal amount, string currency) : base(tokenCustomerId, amount, currency)
        {
        }
    }

    /// <summary>Answer to an authorization or a sale. ResponseCode "00" is approved.</summary>
    public class EwayAuthorizationResponse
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
        public string ParentTransactionReference { get; internal set; }
        public bool LiveTransactions { get; internal set; }
        public bool WasResponseAnErrorCode { get; internal set; }
    }

    public class EwaySettleResponse : EwayAuthorizationResponse
    {
    }

    /// <summary>The capture of an earlier authorization.</summary>
    public class EwayAuthorizationSettleRequest
    {
        public string TransactionId { get; }
        public decimal Amount { get; }
        public string Currency { get; }

        public EwayAuthorizationSettleRequest(string transactionId, decimal amount, string currency)
        {
            TransactionId = transactionId;
            Amount = amount;
            Currency = currency;
        }
    }

    public class EwayAuthorizationSettleResponse
    {
        public string TransactionId { get; internal set; } = string.Empty;
        public string ResponseCode { get; internal set; }
        public string ResponseMessage { get; internal set; }
        public bool IsLiveTransactions { get; internal set; }
        public bool WasResponseAnError { get; internal set; }
    }

    public class EwayGetCreditCardInformationRequest
    {
        public string TokenCustomerId { get; }

        public EwayGetCreditCardInformationRequest(string tokenCustomerId)
        {
            TokenCustomerId = tokenCustomerId;
        }
    }

    public class EwayGetCreditCardInformationResponse
    {
        public string TransactionReference { get; internal set; }
        public DateTime Expiration { get; internal set; }
        public string CardNumber { get; internal set; }
        public string FirstName { get; internal set; }
        public string LastName { get; internal set; }
        public string Street { get; internal set; }
        public string City { get; internal set; }
        public string State { get; internal set; }
        public string ZipCode { get; internal set; }
        public string Country { get; internal set; }
        public string Email { get; internal set; }
    }

    /// <summary>Stores a card as a token customer under the merchant's own reference.</summary>
    public class EwayAddCreditCardRequest
    {
        public string Reference { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string Email { get; }
        public string Street { get; }
        public string City { get; }
        public string State { get; }
        public string ZipCode { get; }
        public string Country { get; }
        public string CardNumber { get; }
        public int ExpiryMonth { get; }
        public int ExpiryYear { get; }
        public string SecurityCode { get; }

        public EwayAddCreditCardRequest(string reference, string firstName, string lastName, string email, string street, string city,
            string state, string zipCode, string country, string cardNumber, int expiryMonth, int expiryYear, string securityCode)
        {
            Reference = reference;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Street = street;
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

    public class EwayEditCreditCardRequest
    {
        public string TokenCustomerId { get; }
        public string Reference { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string Email { get; }
        public string Street { get; }
        public string City { get; }
        public string State { get; }
        public string ZipCode { get; }
        public string Country { get; }

        public EwayEditCreditCardRequest(string tokenCustomerId, string reference, string firstName, string lastName, string email,
            string street, string city, string state, string zipCode, string country)
        {
            TokenCustomerId = tokenCustomerId;
            Reference = reference;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Street = street;
            City = city;
            State = state;
            ZipCode = zipCode;
            Country = country;
        }
    }

    public class EwayAddEditCreditCardResponse
    {
        public string TokenCustomerId { get; internal set; }
    }

    public class EwayVoidRequest
    {
        public string TransactionId { get; }

        public EwayVoidRequest(string transactionId)
        {
            TransactionId = transactionId;
        }
    }

    public class EwayVoidResponse
    {
        public string ResponseCode { get; internal set; }
        public string ResponseMessage { get; internal set; }
        public bool WasResponseAnErrorCode { get; internal set; }
    }

    public class EwayRefundRequest
    {
        public string TransactionId { get; }
        public string Currency { get; }
        public decimal Amount { get; }

        public EwayRefundRequest(string transactionId, string currency, decimal amount)
        {
            TransactionId = transactionId;
            Currency = currency;
            Amount = amount;
        }
    }

    public class EwayRefundResponse
    {
        public string AuthorisationCode { get; internal set; } = string.Empty;
        public string TransactionId { get; internal set; } = string.Empty;
        public string ResponseCode { get; internal set; }
        public string ResponseMessage { get; internal set; }
        public bool LiveTransactions { get; internal set; }
        public bool WasResponseAnErrorCode { get; internal set; }
    }
}
