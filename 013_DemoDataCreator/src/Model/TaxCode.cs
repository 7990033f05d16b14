/*
 * Maps OSTC tax code rows, reading each code and its rate.
 */
using SBO;

namespace DemoDataCreator.Model
{
    [B1Table("OSTC")]
    public class TaxCode : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }
        [B1Field("Rate")]
        public double Rate { get; set; }
    }
}
