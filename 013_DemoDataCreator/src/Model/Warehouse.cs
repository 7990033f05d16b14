/*
 * Maps OWHS rows. Items whose default warehouse has BinLocationActive set are left out of
 * generation.
 */
using SBO;

namespace DemoDataCreator.Model
{
    [B1Table("OWHS")]
    public class Warehouse : IB1Object
    {
        [B1Field("WhsCode")]
        public string WhsCode { get; set; }
        [B1Field("BinActivat")]
        public bool BinLocationActive { get; set; }
    }
}
