/*
 * A record for a one-time card entry used in integration. It carries B1Table and B1Field
 * attributes and implements IB1Object. It ties a document (DocEntry, ObjectType) to card
 * references, an authorization reference and amount, a version number, a timestamp string, and an
 * import status with a message. Only the parameterless constructor exists, so all values go in
 * through the public setters.
 */
namespace alsaNia.Shared.Model
{
    using SBO;

    [B1Table("@BOY_E0_OTCINTE")]
    public class OneTimeCreditCardIntegration : IB1Object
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
        public string CustomerProfileTransactionReference { get; set; }

        [B1Field("U_CREDITIDENTIFIER")]
        public string CreditCardTransactionReference { get; set; }

        [B1Field("U_CARDTYPE")]
        public string CreditCardType { get; set; }

        /// <summary>
        /// Expiration is a string here, while the card line records hold it as DateTime, so any
        /// conversion happens outside this class.
        /// </summary>
        [B1Field("U_EXPIRATION")]
        public string Expiration { get; set; }

        [B1Field("U_AUTHREF")]
        public string AuthorizationTransactionReference { get; set; }

        [B1Field("U_AUTHAMOUNT")]
        public decimal AuthorizedAmount { get; set; }

        [B1Field("U_GATEWAY")]
        public Gateways Gateway { get; set; }

        [B1Field("U_VERSION")]
        public int Version { get; set; }

        [B1Field("U_TIMESTAMP")]
        public string Timestamp { get; set; }

        [B1Field("U_IMPORTSTATUS")]
        public OneTimeCreditCardIntegrationStatus ImportStatus { get; set; }

        [B1Field("U_IMPORTMSG")]
        public string ImportMessage { get; set; }

        /// <summary>
        /// DocNumForShowInGrid has no B1Field attribute, so it is not among the attributed fields
        /// and stays zero unless code sets it.
        /// </summary>
        public int DocNumForShowInGrid { get; set; }

        public OneTimeCreditCardIntegration()
        {
        }
    }
}
