/*
 * Holds the item master defaults stored in the shared @BOY_DEFAULT_CONFIG row. Each property maps
 * one U_BOY_ user field. The parameterless constructor leaves every value at its type default,
 * while GetEmptyObject supplies the starting values for a new configuration record. ItemProperties
 * is a flag string that PropertiesForm edits, with one character per item property.
 */
using SBO;

namespace DefaultData.Model {
    [B1Table("@BOY_DEFAULT_CONFIG")]
    public class ConfigItem : IB1Object {

        [B1Field("U_BOY_FIX")]
        public bool FixedAssetItem { get; internal set; }

        [B1Field("U_BOY_INV")]
        public bool InventoryItem { get; internal set; }

        [B1Field("U_BOY_SAL")]
        public bool SalesItem { get; internal set; }

        [B1Field("U_BOY_PUR")]
        public bool PurchaseItem { get; internal set; }

        [B1Field("U_BOY_ART")]
        public string Type { get; internal set; }

        [B1Field("U_BOY_PHA")]
        public bool PhantomItem { get; internal set; }

        [B1Field("U_BOY_ISM")]
        public string IssueMethod { get; internal set; }

        [B1Field("U_BOY_MAN")]
        public int Manufacturer { get; internal set; }

        [B1Field("U_BOY_SHP")]
        public int ShipmentType { get; internal set; }

        [B1Field("U_BOY_VEN")]
        public string DefaultVendor { get; internal set; }

        [B1Field("U_BOY_PU")]
        public string PurchaseUnit { get; internal set; }

        [B1Field("U_BOY_PPU")]
        public string PackagePurchaseUnit { get; internal set; }

        [B1Field("U_BOY_PPQ")]
        public decimal PackagePurchaseQuantity { get; internal set; }

        [B1Field("U_BOY_CUST")]
        public int CustomsGroup { get; internal set; }

        [B1Field("U_BOY_PTAX")]
        public string PurchaseTax { get; internal set; }

        [B1Field("U_BOY_SU")]
        public string SalesUnit { get; internal set; }

        [B1Field("U_BOY_PSU")]
        public string PackageSalesUnit { get; internal set; }

        [B1Field("U_BOY_PSQ")]
        public decimal PackageSalesQuantity { get; internal set; }

        [B1Field("U_BOY_STAX")]
        public string SalesTax { get; internal set; }

        [B1Field("U_BOY_WHU")]
        public string WarehouseUnit { get; internal set; }

        [B1Field("U_BOY_REQ")]
        public decimal RequiredStock { get; internal set; }

        [B1Field("U_BOY_MIN")]
        public decimal MinimumStock { get; internal set; }

        [B1Field("U_BOY_MAX")]
        public decimal MaximumStock { get; internal set; }

        [B1Field("U_BOY_GROUP")]
        public int ItemGroup { get; internal set; }

        [B1Field("U_BOY_IGAP")]
        public bool ItemGroupAutoPressPopup { get; internal set; }

        [B1Field("U_BOY_IPTAXT")]
        public string ItemPurchaseTaxType { get; internal set; }

        /// <summary>
        /// The default is 64 'N' characters. PropertiesForm replaces it with one Active value per
        /// listed property, in code order.
        /// </summary>
        [B1Field("U_BOY_IPROP")]
        public string ItemProperties { get; internal set; }

        #region Constructors

        public ConfigItem() { }

        /// <summary>
        /// The parameter order differs from the property order: itemProperties comes before
        /// itemPurchaseTaxType as the last two parameters. Positional callers such as
        /// GetEmptyObject must follow the parameters, not the declarations. Every property is
        /// assigned, so nothing keeps its default.
        /// </summary>
        public ConfigItem(bool fixedAssetItem, bool inventoryItem, bool salesItem, bool purchaseItem, 
            string type, bool phantomItem, string issueMethod, int manufacturer, int shipmentType, string defaultVendor,
            string purchaseUnit, string packagePurchaseUnit, decimal packagePurchaseQuantity, int customsGroup, 
            string purchaseTax, string salesUnit, string packageSalesUnit, decimal packageSalesQuantity, 
            string salesTax, string warehouseUnit, decimal requiredStock, decimal minimumStock, decimal maximumStock,
            int itemGroup, bool itemGroupAutoPressPopup, string itemProperties, string itemPurchaseTaxType) {

            this.ItemPurchaseTaxType = itemPurchaseTaxType;

            this.ItemGroup = itemGroup;
            this.ItemGroupAutoPressPopup = itemGroupAutoPressPopup;
            this.ItemProperties = itemProperties;


            this.FixedAssetItem = fixedAssetItem;
            this.InventoryItem = inventoryItem;
            this.SalesItem = salesItem;
            this.PurchaseItem = purchaseItem;
            this.Type = type;
            this.PhantomItem = phantomItem;
            this.IssueMethod = issueMethod;
            this.Manufacturer = manufacturer;
            this.ShipmentType = shipmentType;
            this.DefaultVendor = defaultVendor;
            this.PurchaseUnit = purchaseUnit;
            this.PackagePurchaseUnit = packagePurchaseUnit;
            this.PackagePurchaseQuantity = packagePurchaseQuantity;
            this.CustomsGroup = customsGroup;
            this.PurchaseTax = purchaseTax;
            this.SalesUnit = salesUnit;
            this.PackageSalesUnit = packageSalesUnit;
            this.PackageSalesQuantity = packageSalesQuantity;
            this.SalesTax = salesTax;
            this.WarehouseUnit = warehouseUnit;
            this.RequiredStock = requiredStock;
            this.MinimumStock = minimumStock;
            this.MaximumStock = maximumStock;
        }
        #endregion

        #region Static members

        public static ConfigItem GetEmptyObject() {
            // Traced by position, this sets inventory, sales and purchase to true and fixed asset
            // and phantom to false. Type is "I" and IssueMethod is "B". Manufacturer, CustomsGroup
            // and ItemGroup are -1, and ShipmentType and all quantities and stock levels are zero.
            // ItemGroupAutoPressPopup is true, ItemProperties is 64 'N' characters, and
            // ItemPurchaseTaxType is "Y".
            return new ConfigItem(false, true, true, true, "I", false, 
                @"B", -1, 0, string.Empty, string.Empty, string.Empty, 0.0M, -1, 
                string.Empty, string.Empty, string.Empty, 0.0M, string.Empty, string.Empty, 0.0M, 0.0M, 0.0M,
                -1, true, "".PadLeft(64, 'N'), @"Y");
        }

        #endregion
    }
}
