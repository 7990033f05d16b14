/*
 * Extends the card-save request with the business partner's name, email and address. The
 * constructor hands the six card fields to the base constructor and then stores the ten partner
 * fields, all of which stay writable afterwards.
 */
using System;

namespace alsaNia.Shared.Model
{
    public class GatewaySaveBrowserCreditCardOnBusinessPartnerWithBpData : GatewaySaveBrowserCreditCardOnBusinessPartner
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public string Street { get; set; }

        public string StreetNumber { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        /// <summary>
        /// Premise is kept separate from Street and StreetNumber and passes through unchanged.
        /// </summary>
        public string Premise { get; set; }

        public string ZipCode { get; set; }

        public string Country { get; set; }

        /// <summary>
        /// The parameters follow the base order first, then first and last name, email, street,
        /// street number, city, state, premise, zip code and country. All are strings apart from
        /// the expiry, so swapping two of them still compiles; callers must keep this exact order.
        /// </summary>
        public GatewaySaveBrowserCreditCardOnBusinessPartnerWithBpData(
            string identifier,
            string creditCardType,
            string creditCardNumber,
            DateTime creditCardExpiration,
            string creditCardTransactionReference,
            string customerProfileTransactionReference,
            string firstName,
            string lastName,
            string email,
            string street,
            string streetNumber,
            string city,
            string state,
            string premise,
            string zipCode,
            string country)
            : base(
                identifier,
                creditCardType,
                creditCardNumber,
                creditCardExpiration,
                creditCardTransactionReference,
                customerProfileTransactionReference)
        {
            FirstName = firstName;
            LastName = lastName;
            Email = email;
            Street = street;
            StreetNumber = streetNumber;
            City = city;
            State = state;
            Premise = premise;
            ZipCode = zipCode;
            Country = country;
        }
    }
}
