/*
 * Maps a business partner extension record to table @BOY_E0_BPEXT through B1Table and B1Field
 * attributes, holding the card code, a customer profile identifier and the default card.
 */
using SBO;

namespace alsaNia.Shared.Model
{
    [B1Table("@BOY_E0_BPEXT")]
    public class BusinessPartnerExtended : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        [B1Field("U_CardCode")]
        public string CardCode { get; set; }

        [B1Field("U_Identifier")]
        public string AuthorizeNetCustomerProfileIdentifier { get; set; }

        [B1Field("U_DefaultCard")]
        public string DefaultCard { get; set; }
    }
}
