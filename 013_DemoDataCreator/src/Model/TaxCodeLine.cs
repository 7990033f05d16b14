/*
 * Maps OSTA rows. TaxCodeRandomRepository checks whether the sales or the purchase account is
 * empty for each code.
 */
using SBO;

namespace DemoDataCreator.Model
{
    [B1Table("OSTA")]
    public class TaxCodeLine : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }
        [B1Field("SalesTax")]
        public string SalesTaxAccount { get; set; }
        [B1Field("PurchTax")]
        public string PurchaseTaxaccount { get; set; }
    }
}
