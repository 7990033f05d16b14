/*
 * Holds card data in several shapes. Three classes are tagged with B1Table and B1Field names like
 * the other mapped records: a full card row with billing address, CVV and AVS status and an
 * optional spending limit, a key mapping per gateway, and a bare transaction reference. Two
 * untagged classes carry card data with no table name: a mutable line with an active flag, and an
 * immutable response made of a link, a token and two references.
 */
using System;
using SBO;

namespace alsaNia.Shared.Model
{
    /// <summary>
    /// Row for one stored card. TransactionReference, Gateway and EncryptionVersion sit beside the
    /// card and address fields, and Default is the only property without a B1Field name.
    /// </summary>
    [B1Table("@BOY_E0_CREDITCAEX")]
    public class CreditCardDatabaseLine : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }
        
        [B1Field("Name")]
        public string Name { get; set; }
        
        [B1Field("U_CardCode")]
        public string CardCode { get; set; }
        
        [B1Field("U_TransRef")]
        public string TransactionReference { get; set; }
        
        [B1Field("U_Name")]
        public string CreditCardName { get; set; }
        
        [B1Field("U_Expiration")]
        public DateTime Expiration { get; set; }
        
        [B1Field("U_CardType")]
        public string CreditCardType { get; set; }
        
        [B1Field("U_CardNumber")]
        public string CreditCardNumber { get; set; }
        
        [B1Field("U_Gateway")]
        public Gateways Gateway { get; set; }
        
        [B1Field("U_EVersion")]
        public EncryptionVersion EncryptionVersion { get; set; }

        /// <summary>
        /// Stored as an int code, the same type as ContactCode on the ContactPerson class.
        /// </summary>
        [B1Field("U_CONTACTPERSON")]
        public int ContactPerson { get; set; }
        
        /// <summary>
        /// Zero or negative means no limit, as IsHigherThanMaximumAmount treats it.
        /// </summary>
        [B1Field("U_MAXIMUMAMOUNT")]
        public decimal MaximumAmount { get; set; }

        [B1Field("U_FIRSTNAME")]
        public string FirstName { get; set; }

        [B1Field("U_LASTNAME")]
        public string LastName { get; set; }
        
        [B1Field("U_PREMISE")]
        public string Premise { get; set; }

        [B1Field("U_STREET")]
        public string Street { get; set; }

        [B1Field("U_STREETNUM")]
        public string StreetNumber { get; set; }
        
        [B1Field("U_CITY")]
        public string City { get; set; }

        [B1Field("U_STATE")]
        public string State { get; set; }

        [B1Field("U_COUNTY")]
        public string County { get; set; }

        [B1Field("U_ZIPCODE")]
        public string ZipCode { get; set; }

        [B1Field("U_COUNTRY")]
        public string Country { get; set; }

        [B1Field("U_EMAIL")]
        public string Email { get; set; }

        [B1Field("U_CVV")]
        public string CvvStatus { get; set; }

        [B1Field("U_AVS")]
        public string AvsStatus { get; set; }

        /// <summary>
        /// Unlike every other property here, Default has no B1Field attribute; the full constructor
        /// and Clone still carry it.
        /// </summary>
        public bool Default { get; set; }        

        /// <summary>
        /// Returns true only when a positive limit is set and the amount strictly exceeds it. With
        /// MaximumAmount 100, an amount of 100 gives false and 100.01 gives true. With
        /// MaximumAmount 0 or below, any amount, however large, gives false.
        /// </summary>
        public bool IsHigherThanMaximumAmount(decimal valueToCheck)
        {
            if (this.MaximumAmount <= decimal.Zero)
                return false;

            if (valueToCheck > this.MaximumAmount)
                return true;

            return false;
        }

        public CreditCardDatabaseLine()
        {
        }

        public CreditCardDatabaseLine(string code, string name, string cardCode, string transactionReference, string creditCardName, DateTime expiration, string creditCardType, string creditCardNumber, Gateways gateway, EncryptionVersion encryptionVersion, int contactPerson,
            decimal maximumAmount, string firstName, string lastName, string premise, string street, string streetNumber, string city, string state, string county, string zipCode, 
            string country, string email, string cvvStatus, string avsStatus, bool @default)
        {
            this.Code = code;
            this.Name = name;
            this.CardCode = cardCode;
            this.TransactionReference = transactionReference;
            this.CreditCardName = creditCardName;
            this.Expiration = expiration;
            this.CreditCardType = creditCardType;
            this.CreditCardNumber = creditCardNumber;
            this.Gateway = gateway;
            this.EncryptionVersion = encryptionVersion;
            this.ContactPerson = contactPerson;
            this.MaximumAmount = maximumAmount;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.Premise = premise;
            this.Street = street;
            this.StreetNumber = streetNumber;
            this.City = city;
            this.State = state;
            this.County = county;
            this.ZipCode = zipCode;
            this.Country = country;
            this.Email = email;
            this.CvvStatus = cvvStatus;
            this.AvsStatus = avsStatus;
            this.Default = @default;
        }

        /// <summary>
        /// Builds the copy through the full constructor, which covers every property this class
        /// declares, Default included.
        /// </summary>
        public CreditCardDatabaseLine Clone()
        {
            return new CreditCardDatabaseLine(this.Code, this.Name, this.CardCode, this.TransactionReference, this.CreditCardName, this.Expiration, this.CreditCardType, this.CreditCardNumber, this.Gateway, this.EncryptionVersion, this.ContactPerson, this.MaximumAmount, this.FirstName, this.LastName, this.Premise, this.Street, this.StreetNumber, this.City, this.State, this.County, this.ZipCode, this.Country, this.Email, this.CvvStatus, this.AvsStatus, this.Default);
        }
    }

    /// <summary>
    /// Unmapped card line without Code, Name, CardCode, Gateway, EncryptionVersion or limit;
    /// CreditCardActive appears only in this class.
    /// </summary>
    public class CreditCardLine
    {
        public string TransactionReference { get; set; }

        public DateTime Expiration { get; set; }

        public string CreditCardType { get; set; }

        public string CreditCardNumber { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }
        
        public string Street { get; set; }
        
        public string StreetNumber { get; set; }

        public string Premise { get; set; }

        public string State { get; set; }

        public string County { get; set; }

        public string ZipCode { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Email { get; set; }

        public bool CreditCardActive { get; set; }

        public string CvvStatus { get; set; }

        public string AvsStatus { get; set; }

        /// <summary>
        /// Parameter order differs from CreditCardDatabaseLine: Street comes before StreetNumber
        /// and Premise, and City follows ZipCode. Every one of these is a string, so a positional
        /// copy between the two compiles even when the order is wrong.
        /// </summary>
        public CreditCardLine(string transactionReference, DateTime expiration, string creditCardType, string creditCardNumber, 
            string firstName, string lastName, string street, string streetNumber, string premise, string state, string county, string zipCode, 
            string city, string country, string email, bool creditCardActive, string cvvStatus, string avsStatus)
        {
            this.TransactionReference = transactionReference;
            this.Expiration = expiration;
            this.CreditCardType = creditCardType;
            this.CreditCardNumber = creditCardNumber;
            this.FirstName = firstName;
            this.LastName = lastName;            
            this.Street = street;
            this.StreetNumber = streetNumber;
            this.Premise = premise;
            this.State = state;
            this.County = county;
            this.ZipCode = zipCode;
            this.City = city;
            this.Country = country;
            this.Email = email;
            this.CreditCardActive = creditCardActive;
            this.CvvStatus = cvvStatus;
            this.AvsStatus = avsStatus;
        }

        /// <summary>
        /// Leaves every string null, Expiration at DateTime.MinValue and CreditCardActive false.
        /// </summary>
        public CreditCardLine()
        {
        }
    }

    /// <summary>
    /// Pairs an InternalKey with a SapKey for one Gateway; nothing in this class enforces
    /// uniqueness, so the same InternalKey can appear under several gateways.
    /// </summary>
    [B1Table("@BOY_E0_CC_MAPPING")]
    public class CreditCardMappingLine : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_InternalKey")]
        public string InternalKey { get; set; }

        [B1Field("U_SapKey")]
        public string SapKey { get; set; }

        [B1Field("U_Gateway")]
        public Gateways Gateway { get; set; }
        
        /// <summary>
        /// Sets only the three mapping values; Code and Name stay null until assigned through their
        /// setters.
        /// </summary>
        public CreditCardMappingLine(string internalKey, string sapKey, Gateways gateway)
        {
            this.InternalKey = internalKey;
            this.SapKey = sapKey;
            this.Gateway = gateway;
        }

        public CreditCardMappingLine()
        {
        }
    }

    /// <summary>
    /// Holds just a transaction reference besides Code and Name; there is no constructor, so values
    /// are set through the setters.
    /// </summary>
    [B1Table("@BOY_E0_DEL_CRE_CAR")]
    public class CreditCardsDeletedLine : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_TransRef")]
        public string TransactionReference { get; set; }
    }

    /// <summary>
    /// Every property is get-only and set once by the constructor, so an instance cannot change
    /// after creation.
    /// </summary>
    public class CreditCardsFromLinkResponse
    {
        public string Link { get; }
        
        public string Token { get; }

        public string TransactionReferenceForTokenCreation { get; }

        public string SapUniqueIdentifier { get; }
        
        public CreditCardsFromLinkResponse(string link, string token, string transactionReferenceForTokenCreation, string sapUniqueIdentifier)
        {
            this.Link = link;
            this.Token = token;
            this.TransactionReferenceForTokenCreation = transactionReferenceForTokenCreation;
            this.SapUniqueIdentifier = sapUniqueIdentifier;
        }
    }
}
