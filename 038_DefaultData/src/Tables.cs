/*
 * Collects the names used for the default-data configuration: a table Uid plus its field names.
 * They are held as nested structs of compile-time constants, so callers write
 * Tables.Configuration.Fields.X instead of repeating string literals.
 */
namespace DefaultData {
    /// <summary>
    /// The outer struct only groups names, and the region markers have no effect on the compiled
    /// code.
    /// </summary>
    public struct Tables {
        #region Configuration

        /// <summary>
        /// This nested struct serves only as a container for constants. It has no instance fields,
        /// so a default instance carries nothing.
        /// </summary>
        public struct Configuration {
            /// <summary>
            /// Holds the same string as MenuItems.Config. The two constants are independent, so
            /// changing one does not change the other.
            /// </summary>
            public const string Uid = "BOY_DEFAULT_CONFIG";

            #region Fields

            /// <summary>
            /// Holds 27 item constants, each prefixed Item, followed by 24 business-partner
            /// constants prefixed Bp. A blank line separates the two groups.
            /// </summary>
            public struct Fields {
                public const string ItemFixedAssetItem = "BOY_FIX";
                public const string ItemInventoryItem = "BOY_INV";
                public const string ItemSalesItem = "BOY_SAL";
                public const string ItemPurchaseItem = "BOY_PUR";
                public const string ItemType = "BOY_ART";
                public const string ItemPhantomItem = "BOY_PHA";
                public const string ItemIssueMethod = "BOY_ISM";
                public const string ItemManufacturer = "BOY_MAN";
                public const string ItemShipmentType = "BOY_SHP";
                public const string ItemDefaultVendor = "BOY_VEN";
                public const string ItemPurchaseUnit = "BOY_PU";
                public const string ItemPackagePurchaseUnit = "BOY_PPU";
                public const string ItemPackagePurchaseQuantity = "BOY_PPQ";
                public const string ItemCustomsGroup = "BOY_CUST";
                public const string ItemPurchaseTax = "BOY_PTAX";
                public const string ItemSalesUnit = "BOY_SU";
                public const string ItemPackageSalesUnit = "BOY_PSU";
                public const string ItemPackageSalesQuantity = "BOY_PSQ";
                public const string ItemSalesTax = "BOY_STAX";
                public const string ItemWarehouseUnit = "BOY_WHU";
                public const string ItemRequiredStock = "BOY_REQ";
                public const string ItemMinimumStock = "BOY_MIN";
                public const string ItemMaximumStock = "BOY_MAX";
                public const string ItemGroupAutoPress = "BOY_IGAP";
                public const string ItemGroup = "BOY_GROUP";
                public const string ItemProperties = "BOY_IPROP";
                public const string ItemPurchaceTaxType = "BOY_IPTAXT";

                /// <summary>
                /// The business-partner names start here. ItemController references none of these
                /// constants; it reads the Item object from the configuration instead.
                /// </summary>
                public const string BpType = "BOY_FPT";
                public const string BpGroupCustomer = "BOY_FPGC";
                public const string BpGroupSupplier = "BOY_FPSC";
                public const string BpCurrency = "BOY_FPV";
                public const string BpShipmentType = "BOY_FPFA";
                public const string BpProject = "BOY_FPPR";
                public const string BpTerritory = "BOY_FPOM";
                public const string BpInterestOnArrears = "BOY_FPRG";
                public const string BpPricelistCustomer = "BOY_FPPL";
                public const string BpPricelistSupplier = "BOY_FPPLS";
                public const string BpDiscount = "BOY_FPSR";
                public const string BpCreditLimit = "BOY_FPKM";
                public const string BpCommitmentLevel = "BOY_FPFM";
                public const string BpHolidays = "BOY_FPHE";
                public const string BpBankCountry = "BOY_FPBL";
                public const string BpBankName = "BOY_FPBB";
                public const string BpBankAccount = "BOY_FPBK";
                public const string BpTaxTypeCustomer = "BOY_FPMT";
                public const string BpTaxGroupCustomer = "BOY_FPMG";
                public const string BpTaxTypeSupplier = "BOY_FPMTL";
                public const string BpTaxGroupSupplier = "BOY_FPMGL";
                public const string BpLanguage = "BOY_BPLANG";
                public const string BpActivated = "BOY_BPACT";
                public const string BpProperties = "BOY_BPPROP";
            }

            #endregion
        }

        #endregion
    }
}
