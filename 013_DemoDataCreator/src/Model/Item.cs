/*
 * Maps OITM item columns through B1Table and B1Field attributes for the data layer.
 * ItemsRandomRepository filters on the flag and date properties and fills
 * WarehouseToUseForPostings, which has no B1Field. FakeDocument uses that value as the line
 * warehouse when it is not empty.
 */
using SBO;

namespace DemoDataCreator.Model
{
    [B1Table("OITM")]
    public class Item : IB1Object
    {
        [B1Field("ItemCode")]
        public string ItemCode { get; set; }
        [B1Field("SellItem")]
        public bool SellItem { get; set; }
        [B1Field("ManSerNum")]
        public bool ManSerNum { get; set; }
        [B1Field("ManBtchNum")]
        public bool ManBtchNum { get; set; }
        [B1Field("InvntItem")]
        public bool InventoryItem { get; set; }
        [B1Field("PrchseItem")]
        public bool PurchaseItem { get; set; }
        [B1Field("validFor")]
        public bool Valid { get; set; }
        [B1Field("frozenFor")]
        public bool Frozen { get; set; }
        [B1Field("ItemType")]
        public string ItemType { get; set; }
        [B1Field("DfltWH")]
        public string DefaultWarehouse { get; set; }
        [B1Field("validFrom")]
        public System.DateTime ValidFrom { get; set; }
        [B1Field("validTo")]
        public System.DateTime ValidTo { get; set; }
        [B1Field("PrcrmntMtd")]
        public string ProcurementMethod { get; set; }
        [B1Field("CompoWH")]
        public string ComponentWarehouse { get; set; }
        [B1Field("TreeType")]
        public string BomType { get; set; }

        /// <summary>
        /// Returns only the item code, so a null ItemCode gives null.
        /// </summary>
        public override string ToString()
        {
            return ItemCode;
        }

        public string WarehouseToUseForPostings { get; set; }
    }
}
