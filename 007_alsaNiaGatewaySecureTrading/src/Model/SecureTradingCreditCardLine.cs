/*
 * Describes one stored card: its number, expiry, type and active flag, the cardholder's name
 * parts, address and contact details, an order reference, and the CVV and AVS status. Every
 * property has a public setter. An instance can be built whole through the long constructor, or
 * built partly through the short one and filled in afterwards.
 */
using System;

namespace alsaNia.Gateway.SecureTrading.Model
{
    public class SecureTradingCreditCardLine
    {
        public string Raw { get; set; }

        public string Code { get; set; }

        public string TransactionReference { get; set; }

        public string CardNumber { get; set; }

        /// <summary>
        /// Expiration is a DateTime, unlike the string expiry held by the card store request.
        /// </summary>
        public DateTime Expiration { get; set; }

        public string PrefixName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string SuffixName { get; set; }

        public string Premise { get; set; }

        public string CardType { get; set; }

        public string Street { get; set; }

        public string City { get; set; }

        public string County { get; set; }

        public string Country { get; set; }

        public string ZipCode { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }

        public PhoneType PhoneType { get; set; }

        public bool CreditCardActive { get; set; }

        public string OrderReference { get; set; }

        public string CvvStatus { get; set; }

        public string AvsStatus { get; set; }

        /// <summary>
        /// Arguments are copied in declared order. CardType sits between Premise and Street here,
        /// which differs from where it appears in the card store request, so arguments cannot be
        /// passed across in the same sequence.
        /// </summary>
        public SecureTradingCreditCardLine(string raw,
            string code,
            string transactionReference,
            string cardNumber,
            DateTime expiration,
            string prefixName,
            string firstName,
            string middleName,
            string lastName,
            string suffixName,
            string premise,
            string cardType,
            string street,
            string city,
            string county,
            string country,
            string zipCode,
            string email,
            string phoneNumber,
            PhoneType phoneType,
            bool creditCardActive,
            string orderReference,
            string cvvStatus,
            string avsStatus)
        {
            Raw = raw;
            Code = code;
            TransactionReference = transactionReference;
            CardNumber = cardNumber;
            Expiration = expiration;
            PrefixName = prefixName;
            FirstName = firstName;
            MiddleName = middleName;
            LastName = lastName;
            SuffixName = suffixName;
            Premise = premise;
            CardType = cardType;
            Street = street;
            City = city;
            County = county;
            Country = country;
            ZipCode = zipCode;
            Email = email;
            PhoneNumber = phoneNumber;
            PhoneType = phoneType;
            CreditCardActive = creditCardActive;
            OrderReference = orderReference;
            CvvStatus = cvvStatus;
            AvsStatus = avsStatus;
        }

        /// <summary>
        /// Sets only the two status strings. Every other property keeps its default value: null for
        /// strings, false for CreditCardActive, DateTime.MinValue for Expiration and
        /// default(PhoneType) for PhoneType.
        /// </summary>
        public SecureTradingCreditCardLine(string cvvStatus, string avsStatus)
        {
            CvvStatus = cvvStatus;
            AvsStatus = avsStatus;
        }
    }
}
