// Stand-in (not the real library): the request and response types of alsaNia.Gateway.CyberSource, the
// client of the CyberSource card gateway, with only the members 001_alsaNiaShared uses, in the shapes it
// uses them. CyberSourceController (Controller.cs) fills the responses from its in-memory merchant data.
using System;

namespace alsaNia.Gateway.CyberSource.Model
{
    /// <summary>The certificate (base64) signs the requests of the merchant id.</summary>
    public class CyberSourceLoginDetails
    {
        public string Certificate { get; }
        public string MerchantId { get; }
        public bool LiveTransactions { get; }
        public string ReportUsername { get; }
        public string ReportPassword { get; }

        public CyberSourceLoginDetails(string certificate, string merchantId, bool liveTransactions, string reportUsername, string reportPassword)
        {
            Certificate = certificate;
            MerchantId = merchantId;
            LiveTransactions = liveTransactions;
            ReportUsername = reportUsername;
            ReportPassword = reportPassword;
        }

        public override string ToString()
        {
            return MerchantId + "|" + Certificate + "|" + LiveTransactions + "|" + ReportUsername + "|" + ReportPassword;
        }
    }

    /// <summary>Card brands by the gateway's three-digit codes ("001" parses as Visa).</summary>
    public enum CyberSourceCreditCardType
    {
        Visa = 1,
        MasterCard = 2,
        AmericanExpress = 3,
        Discover = 4,
        DinersClub = 5,
        JCB = 7
    }

    public class CyberSourceTransactionRequest
    {
        public string TransactionReference { get; }

        public CyberSourceTransactionRequest(string transactionReference)
        {
            TransactionReference = transactionReference;
        }
    }

    public class CyberSourceTransactionDetailsResponse
    {
        public bool IsTransactionSettled { get; internal set; }
    }

    /// <summary>An authorization on a stored card (its subscription id) in the order's currency.</summary>
    public class CyberSourceAuthorizeRequest
    {
        public string OrderReference { get; }
        public string SubscriptionId { get; }
        public decimal Amount { get; }
        public string Currency { get; }

        public CyberSourceAuthorizeRequest(string orderReference, string subscriptionId, decimal amount, string currency)
        {
            OrderReference = orderReference;
            SubscriptionId = subscriptionId;
            Amount = amount;
            Currency = currency;
        }
    }

    /// <summary>An authorization and capture in one step.</summary>
    public class CyberSourceSettleRequest : CyberSourceAuthorizeRequest
    {
        public CyberSourceSettleRequest(string orderReference, string subscriptionId, decimal amount, string currency)
            : base(orderReference, subscriptionId, amount, currency)
        {
        }
    }

    /// <summary>Answer to a request. ResponseCode "100" is approved.</summary>
    public class CyberSourceResponse
    {
        public string ResponseCode { get; internal set; }
        public string ResponseMessage { get; internal set; }
        public bool ResponseWasErrorCode { get; internal set; }
        public decimal Amount { get; internal set; }
    }

    public class CyberSourceAuthorizeResponse : CyberSourceResponse
    {
        public string AuthorizationCode { get; internal set; } = string.Empty;
        public string AuthorizationTransactionReference { get; internal set; } = string.Empty;
        public string ProcessorResponseCode { get; internal set; } = string.Empty;
        public bool AVSCheckError { get; internal set; }
        public string AVSCheckCode { get; internal set; } = string.Empty;
        public string AVSCheckMessage { get; internal set; } = string.Empty;
    }

    public class CyberSourceSettleResponse : CyberSourceAuthorizeResponse
    {
        public string TransactionReference { get; internal set; } = string.Empty;
        public string ReconciliationId { get; internal set; } = string.Empty;
    }

    /// <summary>The capture of an earlier authorization.</summary>
    public class CyberSourceAuthorizationSettleRequest
    {
        public string OrderReference { get; }
        public string AuthorizationTransactionReference { get; }
        public decimal Amount { get; }
        public string Currency { get; }

        public CyberSourceAuthorizationSettleRequest(string orderReference, string authorizationTransactionReference, decimal amount, string currency)
        {
            OrderReference = orderReference;
            AuthorizationTransactionReference = authorizationTransactionReference;
            Amount = amount;
            Currency = currency;
        }
    }

    public class CyberSourceAuthorizationSettleResponse : CyberSourceResponse
    {
        public string TransactionReference { get; internal set; } = string.Empty;
        public string ReconciliationId { get; internal set; } = string.Empty;
    }

    public class CyberSourceGetCreditCardDetailsRequest
    {
        public string SubscriptionId { get; }

        public CyberSourceGetCreditCardDetailsRequest(string subscriptionId)
        {
            SubscriptionId = subscriptionId;
        }
    }

    public class CyberSourceGetCreditCardDetailsResponse
    {
        public string CardNumber { get; internal set; } = string.Empty;
        public string CardType { get; internal set; } = string.Empty;
        public DateTime Expiration { get; internal set; }
        public string FirstName { get; internal set; }
        public string LastName { get; internal set; }
        public string Street { get; internal set; }
        public string City { get; internal set; }
        public string State { get; internal set; }
        public string ZipCode { get; internal set; }
        public string Country { get; internal set; }
        public string Email { get; internal set; }
    }

    /// <summary>Stores a card as a subscription under the merchant's own reference.</summary>
    public class CyberSourceAddCreditCardRequest
    {
        public string Reference { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string Street { get; }
        public string City { get; }
        public string State { get; }
        public string ZipCode { get; }
        public string Country { get; }
        public string CardNumber { get; }
        public CyberSourceCreditCardType CardType { get; }
        public int ExpiryMonth { get; }
        public int ExpiryYear { get; }
        public string SecurityCode { get; }
        public string Email { get; }
        public string Currency { get; }

        public CyberSourceAddCreditCardRequest(string reference, string firstName, string lastName, string street, string city,
            string state, string zipCode, string country, string cardNumber, CyberSourceCreditCardType cardType, int expiryMonth,
            int expiryYear, string securityCode, string email, string currency)
        {
            Reference = reference;
            FirstName = firstName;
            LastName = lastName;
            Street = street;
            City = city;
            State = state;
            ZipCode = zipCode;
            Country = country;
            CardNumber = cardNumber;
            CardType = cardType;
            ExpiryMonth = expiryMonth;
            ExpiryYear = expiryYear;
            SecurityCode = securityCode;
            Email = email;
            Currency = currency;
        }
    }

    public class CyberSourceAddCreditCardResponse
    {
        public string TransactionReference { get; internal set; }
        public string CvvStatus { get; internal set; }
        public string AvsStatus { get; internal set; }
    }

    public class CyberSourceDeleteCreditCardRequest
    {
        public string CustomerProfileTransactionReference { get; }
        public string SubscriptionId { get; }

        public CyberSourceDeleteCreditCardRequest(string customerProfileTransactionReference, string subscriptionId)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            SubscriptionId = subscriptionId;
        }
    }

    public class CyberSourceVoidAuthorizationRequest
    {
        public string AuthorizationTransactionReference { get; }
        public string RequestTransactionReference { get; }
        public decimal Amount { get; }
        public string Currency { get; }

        public CyberSourceVoidAuthorizationRequest(string authorizationTransactionReference, string requestTransactionReference, decimal amount, string currency)
        {
            AuthorizationTransactionReference = authorizationTransactionReference;
            RequestTransactionReference = requestTransactionReference;
            Amount = amount;
            Currency = currency;
        }
    }

    public class CyberSourceVoidAuthorizationResponse : CyberSourceResponse
    {
    }

    public class CyberSourceRefundRequest
    {
        public string OrderReference { get; }
        public string SubscriptionId { get; }
        public string SettlementTransactionReference { get; }
        public decimal Amount { get; }
        public string Currency { get; }

        public CyberSourceRefundRequest(string orderReference, string subscriptionId, string settlementTransactionReference, decimal amount, string currency)
        {
            OrderReference = orderReference;
            SubscriptionId = subscriptionId;
            SettlementTransactionReference = settlementTransactionReference;
            Amount = amount;
            Currency = currency;
        }
    }

    public class CyberSourceRefundResponse : CyberSourceResponse
    {
        public string TransactionReference { get; internal set; } = string.Empty;
    }
}
