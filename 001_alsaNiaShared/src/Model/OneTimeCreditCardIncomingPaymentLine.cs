/*
 * A record for one one-time card used on an incoming payment. It carries B1Table and B1Field
 * attributes and implements IB1Object. It stores the customer profile and card transaction
 * references, the date and expiration, the card type and number, and the gateway, tied together by
 * SapUniqueIdentifier rather than a document number. Properties are publicly settable, and there
 * are two constructors: one builds a full record, the other creates an empty one to fill field by
 * field.
 */
namespace alsaNia.Shared.Model
{
    using System;

    using SBO;

    [B1Table("@BOY_E0_OTCCP")]
    public class OneTimeCreditCardIncomingPaymentLine : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        /// <summary>
        /// This property uses the attribute string "U_IDENTIFIER"; in OneTimeCreditCardIntegration
        /// the same string sits on CustomerProfileTransactionReference, so the same attribute
        /// string does not mean the same property across classes.
        /// </summary>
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
        /// Sets all ten properties, including Code and Name, straight from the arguments.
        /// </summary>
        public OneTimeCreditCardIncomingPaymentLine(string code, string name, string sapUniqueIdentifier, string customerProfileTransactionReference, string creditCardTransactionReference, DateTime date, DateTime expiration, string creditCardType, string creditCardNumber, Gateways gateway)
        {
            this.Code = code;
            this.Name = name;
            this.SapUniqueIdentifier = sapUniqueIdentifier;
            this.CustomerProfileTransactionReference = customerProfileTransactionReference;
            this.CreditCardTransactionReference = creditCardTransactionReference;
            this.Date = date;
            this.Expiration = expiration;
            this.CreditCardType = creditCardType;
            this.CreditCardNumber = creditCardNumber;
            this.Gateway = gateway;
        }

        /// <summary>
        /// Leaves strings null, dates at DateTime.MinValue and Gateway at the enum's zero value, so
        /// an instance can be created first and its properties set afterward.
        /// </summary>
        public OneTimeCreditCardIncomingPaymentLine()
        {
        }
    }
}
