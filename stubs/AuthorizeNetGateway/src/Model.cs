// Stand-in (not the real library): the request and response types of alsaNia.Gateway.Authorize, the
// client of the Authorize.Net card gateway, with only the members 001_alsaNiaShared uses, in the shapes it
// uses them. AuthorizeNetController (Controller.cs) fills the responses from its in-memory merchant data.
using System;
using System.Collections.Generic;

namespace alsaNia.Gateway.Authorize.Model
{
    public class AuthorizeNetLoginDetails
    {
        public string ApiLogin { get; }
        public string TransactionKey { get; }
        public bool LiveTransactions { get; }

        public AuthorizeNetLoginDetails(string apiLogin, string transactionKey, bool liveTransactions)
        {
            ApiLogin = apiLogin;
            TransactionKey = transactionKey;
            LiveTransactions = liveTransactions;
        }

        public override string ToString()
        {
            return ApiLogin + "|" + TransactionKey + "|" + LiveTransactions;
        }
    }

    /// <summary>Tax, freight and purchase-order number sent with a charge.</summary>
    public class AuthorizeLevel2Data
    {
        public decimal TaxAmount { get; set; }
        public decimal FreightAmount { get; set; }
        public bool TaxExempt { get; set; }
        public string PoNumber { get; set; }

        public AuthorizeLevel2Data(decimal taxAmount, decimal freightAmount, bool taxExempt, string poNumber)
        {
            TaxAmount = taxAmount;
            FreightAmount = freightAmount;
            TaxExempt = taxExempt;
            PoNumber = poNumber;
        }
    }

    public class AuthorizeHostedFormTokenRequest
    {
        public string CustomerProfileTransactionReference { get; }
        public string UniqueCustomerCardCode { get; }
        public bool ValidateCardOnAdd { get; }
        public bool UseCvv { get; }

        public AuthorizeHostedFormTokenRequest(string customerProfileTransactionReference, string uniqueCustomerCardCode, bool validateCardOnAdd, bool useCvv)
        {
            CustomerProfileTransactionReference = customerProfileTransactionReference;
            UniqueCustomerCardCode = uniqueCustomerCardCode;
            ValidateCardOnAdd = validateCardOnAdd;
            UseCvv = useCvv;
        }
    }

    public class AuthorizeHostedFormTokenResponse
    {
        public string HostedFormToken { get; internal set; }
        public string CustomerProfileTransactionReference { get; internal set; }
    }

    public class AuthorizeTransactionDetailsRequest
    {
        public string TransactionId { get; }

        public AuthorizeTransactionDetailsRequest(string transactionId)
        {
            TransactionId = transactionId;
        }
    }

    public class AuthorizeTransactionDetailsResponse
    {
        public string Status { get; internal set; }
        public string CardType { get; internal set; }
    }

    /// <summary>An authorization only (the card is held, not charged).</summary>
    public class AuthorizeAuthorizationRequest
    {
        public string Description { get; }
        public string CustomerProfileId { get; }
        public string PaymentProfileId { get; }
        public decimal Amount { get; }
        public AuthorizeLevel2Data Level2Data { get; }

        public AuthorizeAuthorizationRequest(string description, string customerProfileId, string paymentProfileId, decimal amount, AuthorizeLevel2Data level2Data)
        {
            Description = description;
            CustomerProfileId = customerProfileId;
            PaymentProfileId = paymentProfileId;
            Amount = amount;
            Level2Data = level2Data;
        }
    }

    /// <summary>An authorization and capture in one step.</summary>
    public class AuthorizeSettleRequest : AuthorizeAuthorizationRequest
    {
        public AuthorizeSettleRequest(string description, string customerProfileId, string paymentProfileId, decimal amount, AuthorizeLevel2Data level2Data)
            : base(description, customerProfileId, paymentProfileId, amount, level2Data)
        {
        }
    }

    /// <summary>The capture of an earlier authorization.</summary>
    public class AuthorizeAuthorizationSettleRequest
    {
        public string TransactionId { get; }
        public decimal Amount { get; }

        public AuthorizeAuthorizationSettleRequest(string transactionId, decimal amount)
        {
            TransactionId = transactionId;
            Amount = amount;
        }
    }

    /// <summary>
    /// Answer to an authorization, capture or refund. ResponseCode "1" is approved, "2" declined, "3"
    /// an error; ResponseReasonCode tells why.
    /// </summary>
    public class AuthorizeTransactionResponse
    {
        public string ResponseCode { get; internal set; }
        public string ResponseReasonCode { get; internal set; }
        public string Message { get; internal set; }
        public string AuthorizationCode { get; internal set; } = string.Empty;
        public string TransactionId { get; internal set; } = string.Empty;
        public string CardNumber { get; internal set; } = string.Empty;
        public bool AVSCheckError { get; internal set; }
        public string AVSCheckCode { get; internal set; } = string.Empty;
        public string AVSCheckMessage { get; internal set; } = string.Empty;
        public bool CAVVCheckError { get; internal set; }
        public string CAVVCheckCode { get; internal set; } = string.Empty;
        public string CAVVCheckMessage { get; internal set; } = string.Empty;
        public bool CCVCheckError { get; internal set; }
        public string CCVCheckCode { get; internal set; } = string.Empty;
        public string CCVCheckMessage { get; internal set; } = string.Empty;
    }

    public class AuthorizeRefundResponse : AuthorizeTransactionResponse
    {
    }

    public class AuthorizeVoidRequest
    {
        public string CustomerProfileId { get; }
        public string PaymentProfileId { get; }
        public string TransactionId { get; }

        public AuthorizeVoidRequest(string customerProfileId, string paymentProfileId, string transactionId)
        {
            CustomerProfileId = customerProfileId;
            PaymentProfileId = paymentProfileId;
            TransactionId = transactionId;
        }
    }

    /// <summary>The void of a capture that the day's settlement has not taken yet.</summary>
    public class AuthorizeVoidSettlingRequest
    {
        public decimal Amount { get; }
        public string CardNumberMasked { get; }
        public string TransactionId { get; }

        public AuthorizeVoidSettlingRequest(decimal amount, string cardNumberMasked, string transactionId)
        {
            Amount = amount;
            CardNumberMasked = cardNumberMasked;
            TransactionId = transactionId;
        }
    }

    public class AuthorizeVoidResponse
    {
        public string ResponseCode { get; internal set; }
        public string ResponseReasonCode { get; internal set; }
        public string Message { get; internal set; }
    }

    public class AuthorizeRefundRequest
    {
        public string CustomerProfileId { get; }
        public string PaymentProfileId { get; }
        public string TransactionId { get; }
        public decimal Amount { get; }

        public AuthorizeRefundRequest(string customerProfileId, string paymentProfileId, string transactionId, decimal amount)
        {
            CustomerProfileId = customerProfileId;
            PaymentProfileId = paymentProfileId;
            TransactionId = transactionId;
            Amount = amount;
        }
    }

    public class AuthorizeGetCreditCardInformationRequest
    {
        public string CustomerProfileId { get; }
        public string PaymentProfileId { get; }

        public AuthorizeGetCreditCardInformationRequest(string customerProfileId, string paymentProfileId)
        {
            CustomerProfileId = customerProfileId;
            PaymentProfileId = paymentProfileId;
        }
    }

    public class AuthorizeGetCreditCardInformationResponse
    {
        public string CardNumber { get; internal set; }
        public DateTime Expiration { get; internal set; }
    }

    /// <summary>
    /// Stores a card (payment profile) under a customer profile; an empty customer profile id creates
    /// the profile for the merchant's own customer id.
    /// </summary>
    public class AuthorizeAddCreditCardRequest
    {
        public string CustomerProfileId { get; }
        public string MerchantCustomerId { get; }
        public string FirstName { get; }
        public string LastName { get; }
        public string Email { get; }
        public string Street { get; }
        public string City { get; }
        public string State { get; }
        public string Zip { get; }
        public string Country { get; }
        public string CardNumber { get; }
        public string CardType { get; }
        public int ExpiryMonth { get; }
        public int ExpiryYear { get; }
        public string SecurityCode { get; }

        public AuthorizeAddCreditCardRequest(string customerProfileId, string merchantCustomerId, string firstName, string lastName,
            string email, string street, string city, string state, string zip, string country, string cardNumber, string cardType,
            int expiryMonth, int expiryYear, string securityCode)
        {
            CustomerProfileId = customerProfileId;
            MerchantCustomerId = merchantCustomerId;
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Street = street;
            City = city;
            State = state;
            Zip = zip;
            Country = country;
            CardNumber = cardNumber;
            CardType = cardType;
            ExpiryMonth = expiryMonth;
            ExpiryYear = expiryYear;
            SecurityCode = securityCode;
        }
    }

    public class AuthorizeAddCreditCardResponse
    {
        public string CustomerProfileId { get; internal set; }
        public string CreditCardProfileId { get; internal set; }
        public string CvvStatus { get; internal set; }
        public string AvsStatus { get; internal set; }
    }

    /// <summary>New billing name and address for a stored card.</summary>
    public class AuthorizeEditCreditCardRequest
    {
        public string FirstName { get; }
        public string LastName { get; }
        public string Street { get; }
        public string City { get; }
        public string State { get; }
        public string Zip { get; }
        public string Country { get; }
        public string PaymentProfileId { get; }
        public string CustomerProfileId { get; }

        public AuthorizeEditCreditCardRequest(string firstName, string lastName, string street, string city, string state, string zip,
            string country, string paymentProfileId, string customerProfileId)
        {
            FirstName = firstName;
            LastName = lastName;
            Street = street;
            City = city;
            State = state;
            Zip = zip;
            Country = country;
            PaymentProfileId = paymentProfileId;
            CustomerProfileId = customerProfileId;
        }
    }

    /// <summary>StatusCode "I00001" when the card was changed.</summary>
    public class AuthorizeEditCreditCardResponse
    {
        public string StatusCode { get; internal set; }
        public string Message { get; internal set; }
        public string CustomerProfileId { get; internal set; }
        public string CreditCardProfileId { get; internal set; }
    }

    public class AuthorizeDeleteCreditCardRequest
    {
        public string CustomerProfileId { get; }
        public string PaymentProfileId { get; }

        public AuthorizeDeleteCreditCardRequest(string customerProfileId, string paymentProfileId)
        {
            CustomerProfileId = customerProfileId;
            PaymentProfileId = paymentProfileId;
        }
    }
}

namespace AuthorizeNet
{
    /// <summary>A stored card as the customer-profile listing returns it (number masked).</summary>
    public class PaymentProfile
    {
        public string ProfileID { get; set; }
        public string CardType { get; set; }
        public string CardNumber { get; set; }
        public Address BillingAddress { get; set; }
    }

    public class Address
    {
        public string First { get; set; }
        public string Last { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
    }
}
