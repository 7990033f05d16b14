/*
 * A record for a card link sent to recipients, tagged with B1Table and B1Field attributes and
 * implementing IB1Object. The timestamp is stored as text, and GetTimestamp parses it back with
 * one fixed format, so whatever writes Timestamp must use that same pattern for parsing to
 * succeed. A seven-argument constructor fills everything except Code and Name, and an empty one
 * allows filling through setters.
 */
namespace alsaNia.Shared.Model
{
    using System;
    using System.Globalization;

    using SBO;

    [B1Table("@BOY_E0_OTCCL")]
    public class OneTimeCreditCardLinkRequest : IB1Object
    {
        /// <summary>
        /// A four-digit year, then two-digit month and day, then 24-hour hours, minutes and
        /// seconds, separated by dashes, one space and colons. It is parsed with the invariant
        /// culture so the machine's locale does not change the result.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_IDENTIFIER")]
        public string Identifier { get; set; }

        [B1Field("U_OBJECTTYPE")]
        public string ObjectType { get; set; }

        [B1Field("U_CCLINK")]
        public string CreditCardLink { get; set; }

        [B1Field("U_RECIPIANTS")]
        public string Recipiants { get; set; }

        [B1Field("U_CCIDENTIFIER")]
        public string CustomerProfileTransactionReference { get; set; }

        [B1Field("U_SAPIDENTIFIER")]
        public string SapUniqueIdentifier { get; set; }

        [B1Field("U_TIMESTAMP")]
        public string Timestamp { get; set; }

        /// <summary>
        /// Code and Name are not parameters, so they stay null until set separately.
        /// </summary>
        public OneTimeCreditCardLinkRequest(string identifier, string objectType, string creditCardLink, string recipiants, string customerProfileTransactionReference, string sapUniqueIdentifier, string timestamp)
        {
            this.Identifier = identifier;
            this.ObjectType = objectType;
            this.CreditCardLink = creditCardLink;
            this.Recipiants = recipiants;
            this.CustomerProfileTransactionReference = customerProfileTransactionReference;
            this.SapUniqueIdentifier = sapUniqueIdentifier;
            this.Timestamp = timestamp;
        }

        public OneTimeCreditCardLinkRequest()
        {
        }

        /// <summary>
        /// Parses Timestamp with ParseExact and returns DateTime.MinValue on any exception, such as
        /// a null Timestamp, a 'T' separator or missing seconds. No error reaches the caller, so
        /// comparing the result with MinValue is the only way to spot a bad value.
        /// </summary>
        public DateTime GetTimestamp
        {
            get
            {
                try
                {
                    return DateTime.ParseExact(this.Timestamp, DateTimeFormat, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    return DateTime.MinValue;
                }
            }
        }
    }
}
