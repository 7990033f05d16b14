/*
 * Maps OSLP rows. Only Active rows are used, and an SlpCode of -1 means none.
 */
using SBO;

namespace DemoDataCreator.Model
{
    [B1Table("OSLP")]
    public class SalesEmployee : IB1Object
    {
        [B1Field("SlpCode")]
        public int SlpCode { get; set; }
        [B1Field("Active")]
        public bool Active { get; set; }
    }
}
