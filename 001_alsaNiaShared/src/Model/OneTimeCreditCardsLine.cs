/*
 * A record for a one-time card attached to a document, tagged with B1Table and B1Field attributes
 * and implementing IB1Object. It holds the document key, the identifier, the gateway references,
 * the date and expiration, the card type and number, the gateway, and a Deleted flag. A full
 * constructor sets everything except Code and Name, and an empty constructor allows filling
 * through setters.
 */
namespace alsaNia.Shared.Model
{
    using System;

    using SBO;

    [B1Table("@BOY_E0_OTCC")]
    public class OneTimeCreditCardsLine : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_DOCENTRY")]
        public int DocEntry { get; set; }

        [B1Field("U_OBJECTTYPE")]
        public string ObjectType { get; set; }

        [B1Field("U_IDENTIFIER")]
        public string SapUniqueIdentifier { get; set; }

        [B1Field("U_CPROFILE")]
        public string CustomerProfileTransactionReference { get; set; }

        [B1Field("U_TRANSREF")]
        public string CreditCardTransactionReference { get; set; }

        [B1Field("U_DATE")]
        public DateTime Date { get; set; }

        [B1Field("U_EXPIRATION")]
        public DateTime Expiration { get; set; }

        [B1Field("U_CARDTYPE")]
        public string CreditCardType { get; set; }

        [B1Field("U_CARDNUMBER")]
        public string CreditCardNumber { get; set; }

        [B1Field("U_GATEWAY")]
        public Gateways Gateway { get; set; }

        /// <summary>
        /// A true Deleted value marks the record while the object and its data stay intact; nothing
        /// in this class filters on the flag, so readers must check it themselves.
        /// </summary>
        [B1Field("U_DELETED")]
        public bool Deleted { get; set; }

        /// <summary>
        /// Takes eleven values and leaves Code and Name null, so those must be set separately when
        /// needed.
        /// </summary>
        public OneTimeCreditCardsLine(int docEntry, string objectType, string sapUniqueIdentifier, string customerProfileTransactionReference, string creditCardTransactionReference, DateTime date, DateTime expiration, string creditCardType, string creditCardNumber, Gateways gateway, bool deleted)
        {
            this.DocEntry = docEntry;
            this.ObjectType = objectType;
            this.SapUniqueIdentifier = sapUniqueIdentifier;
            this.CustomerProfileTransactionReference = customerProfileTransactionReference;
            this.CreditCardTransactionReference = creditCardTransactionReference;
            this.Date = date;
            this.Expiration = expiration;
            this.CreditCardType = creditCardType;
            this.CreditCardNumber = creditCardNumber;
            this.Gateway = gateway;
            this.Deleted = deleted;
        }

        /// <summary>
        /// Leaves strings null, dates at DateTime.MinValue, Gateway at the enum's zero value and
        /// Deleted false.
        /// </summary>
        public OneTimeCreditCardsLine()
        {
        }
    }
}
