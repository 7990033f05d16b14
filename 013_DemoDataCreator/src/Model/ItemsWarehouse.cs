/*
 * Maps OITW item-per-warehouse rows. ItemsWarehouseRepository keeps the rows that are neither
 * Locked nor Freezed.
 */
using SBO;

namespace DemoDataCreator.Model
{
    [B1Table("OITW")]
    public class ItemsWarehouse : IB1Object
    {
        [B1Field("ItemCode")]
        public string ItemCode { get; set; }
        [B1Field("WhsCode")]
        public string WarehouseCode { get; set; }
        [B1Field("Locked")]
        public bool Locked { get; set; }
        [B1Field("Freezed")]
        public bool Freezed { get; set; }
    }
}
