/*
 * Builds and runs a settings form with two tabs that edits one record of the @BOY_DEFAULT_CONFIG
 * user table: default values for new items on one tab and for new business partners on the other.
 * The constructor first designs the layout, unless a saved layout is loaded. It then fills each
 * combo box with code and description pairs, queries the row whose Code is "Setup" and writes the
 * property counts into the button captions. EventItem handles folder clicks, choose-from-list
 * picks, the discount check, import and export. After each value it changes in code, EventItem
 * moves the form from OK to update mode, so that pressing item "1" runs UpdateConfig and passes
 * the bound record to ConfigController. SetPropertySetting is the public entry that stores a new
 * property flag string and refreshes the captions.
 */
namespace DefaultData.View
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DefaultData.Control;
    using DefaultData.LRF;
    using DefaultData.Model;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.UI;
    using SBO.UI.Dialogs;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using Notification = SBO.UI.Notification;
    using static SBO.Businesslogic.ValidValuesHelper;

    /// <summary>
    /// Registers the form under the same id as FormType and names the three event kinds that
    /// EventItem tests for: item presses (buttons and folders), validation of the discount field,
    /// and choose-from-list selections.
    /// </summary>
    [B1Form("BOY_DEFAULT_CONFIG", new[] { B1EventTypes.ET_ITEM_PRESSED, B1EventTypes.ET_VALIDATE, B1EventTypes.ET_CHOOSE_FROM_LIST })]
    public class ConfigurationForm : ModuleFormAdapterEx
    {
        // Compared with pVal.FormTypeEx at the top of EventItem so that events from other forms
        // are ignored, and it has to stay equal to the id in the B1Form attribute.
        public const string FormType = "BOY_DEFAULT_CONFIG";

        // Looked up by item id on each access, not cached; the constructor uses it to load the VAT
        // type list into the purchase tax type combo.
        private B1ComboBox ComboBoxItemTaxTypes => ComboBoxes[ComboBox.ItemPurchaseTaxType];
        // Pane numbers for the two tabs. The same numbers are appended to Folder.FolderPrefix to
        // form the folder ids ("BOY_36_1" for items, "BOY_36_2" for business partners), and they
        // are the values the constructor's startPanelevel argument selects between.
        internal struct Panelevel
        {
            public const int Item = 1;

            public const int BusinessPartner = 2;
        }

        #region GUI Items

        // Item ids of the form's own buttons; the OK and Cancel buttons come from Buttons.AddOk
        // and Buttons.AddCancel and have no entry here.
        private struct Button
        {
            public const string Import = "BOY_97";

            public const string Export = "BOY_98";

            public const string BpProperties = "BOY_B1";

            public const string ItempProperties = "BOY_B2";
        }

        // Item ids of the check boxes; DesignForm binds each one to a U_BOY_ column of
        // @BOY_DEFAULT_CONFIG.
        private struct Checkbox
        {
            public const string ItemGroupAutoPress = "BOY_101";

            public const string ItemFixedAssetItem = "BOY_19";

            public const string ItemInventoryItem = "BOY_20";

            public const string ItemSalesItem = "BOY_21";

            public const string ItemPurchaseItem = "BOY_22";

            public const string ItemPhantomItem = "BOY_23";

            public const string Activated = "BOY_104";
        }

        // Unique ids of the two choose-from-list objects; EventItem matches a selection on both
        // the edit text id and this id.
        private struct ChooseFromList
        {
            public const string DefaultVendor = "BOY_91";

            public const string BpProject = "BOY_CFL1";
        }

        // Item ids of the combo boxes; the constructor fills their valid values and DesignForm
        // binds them to table columns.
        private struct ComboBox
        {
            public const string ItemType = "BOY_12";

            public const string ItemIssueMethod = "BOY_13";

            public const string ItemManufacturer = "BOY_14";

            public const string ItemShipmentType = "BOY_15";

            public const string ItemCustomsGroup = "BOY_16";

            public const string ItemPurchaseTax = "BOY_17";

            public const string ItemSalesTax = "BOY_18";

            public const string BpType = "BOY_55";

            public const string BpGroupCustomer = "BOY_56";

            public const string BpGroupSupplier = "BOY_57";

            public const string BpCurrency = "BOY_58";

            public const string BpShipmentType = "BOY_59";

            public const string BpTerritory = "BOY_61";

            public const string BpPricelistCustomer = "BOY_62";

            public const string BpPriceListSupplier = "BOY_95";

            public const string BpHoliday = "BOY_67";

            public const string BpTaxTypeCustomer = "BOY_71";

            public const string BpTaxGroupCustomer = "BOY_72";

            public const string BpTaxTypeSupplier = "BOY_93";

            public const string BpTaxGroupSupplier = "BOY_94";

            public const string BpLanguage = "BOY_100";

            public const string ItemGroup = "BOY_102";

            public const string ItemPurchaseTaxType = "BOY_CB1";
        }

        // Item ids of the edit texts, each bound in DesignForm to one column of
        // @BOY_DEFAULT_CONFIG.
        private struct EditText
        {
            public const string BpInterestOnArrears = "BOY_63";

            public const string BpDiscount = "BOY_64";

            public const string BpCreditLimit = "BOY_65";

            public const string BpCommitmentLevel = "BOY_66";

            public const string BpBankCountry = "BOY_68";

            public const string BpBankName = "BOY_69";

            public const string BpBankAccount = "BOY_70";

            public const string ItemDefaultVendor = "BOY_25";

            public const string ItemPurchaseUnit = "BOY_26";

            public const string ItemPackagePurchaseUnit = "BOY_27";

            public const string ItemPackagePurchaseQuantity = "BOY_28";

            public const string ItemSalesUnit = "BOY_29";

            public const string ItemPackageSalesUnit = "BOY_30";

            public const string ItemPackageSalesQuantity = "BOY_31";

            public const string ItemWarehouseUnit = "BOY_32";

            public const string ItemRequiredStock = "BOY_33";

            public const string ItemMinimumStock = "BOY_34";

            public const string ItemMaximumStock = "BOY_35";

            public const string BpProject = "BOY_60";
        }

        private struct Folder
        {
            /// <summary>
            /// Base id for both tab folders; the pane number is appended after an underscore, e.g.
            /// "BOY_36_2".
            /// </summary>
            public const string FolderPrefix = "BOY_36";
        }

        // Item ids of the caption labels placed next to the input controls; none of them is bound
        // to data.
        private struct StaticText
        {
            public const string BpType = "BOY_90";

            public const string BpGroupCustomer = "BOY_74";

            public const string BpGroupSupplier = "BOY_75";

            public const string BpCurrency = "BOY_76";

            public const string BpShipmentType = "BOY_73";

            public const string BpProject = "BOY_77";

            public const string BpTerritory = "BOY_78";

            public const string BpInterestOnArrays = "BOY_79";

            public const string BpPricelistCustomer = "BOY_80";

            public const string BpPriceListSupplier = "BOY_96";

            public const string BpDiscount = "BOY_81";

            public const string BpCreditLimit = "BOY_82";

            public const string BpCommitmentLevel = "BOY_83";

            public const string BpHoliday = "BOY_84";

            public const string BpBankCountry = "BOY_85";

            public const string BpBankName = "BOY_86";

            public const string BpBankAccount = "BOY_87";

            public const string BpTaxTypeCustomer = "BOY_88";

            public const string BpTaxGroupCustomer = "BOY_89";

            public const string BpTaxTypeSupplier = "BOY_91";

            public const string BpTaxGroupSupplier = "BOY_92";

            public const string BpLanguage = "BOY_99";

            public const string ItemDefaultVendor = "BOY_1";

            public const string ItemPurchaseUnit = "BOY_2";

            public const string ItemPackagePurchaseUnit = "BOY_3";

            public const string ItemPackagePurchaseQuantity = "BOY_4";

            public const string ItemSalesUnit = "BOY_5";

            public const string ItemPackageSaleUnit = "BOY_6";

            public const string ItemPackageSalesQuantity = "BOY_7";

            public const string ItemWarehouseUnit = "BOY_8";

            public const string ItemRequiredStock = "BOY_9";

            public const string ItemMinimumStock = "BOY_10";

            public const string ItemMaximumStock = "BOY_11";

            public const string ItemType = "BOY_37";

            public const string ItemIssueMethod = "BOY_38";

            public const string ItemManufacturer = "BOY_39";

            public const string ItemShipmentType = "BOY_40";

            public const string ItemCustomsGroup = "BOY_41";

            public const string ItemPurchaseTax = "BOY_42";

            public const string ItemSalesTax = "BOY_43";

            public const string ItemGroup = "BOY_103";

            /// <summary>
            /// Label shown beside the Activated check box on the business partner tab; DesignForm
            /// links the two so that this text serves as the check box caption.
            /// </summary>
            public const string UpdateBpOnConfigSwitch = "BOY_105";

            public const string ItemPurchaseTaxType = "BOY_U01";

        }

        #endregion GUI Items

        #region Init

        // The steps run in a fixed order. The items must exist (DesignForm) before they are
        // focused or filled, and the valid values are set inside the freeze. The data source is
        // queried after that, so SetPropertyButtonCounts reads the values of the loaded record.
        // startPanelevel picks the starting tab, 1 for items or 2 for business partners.
        public ConfigurationForm(int startPanelevel)
            : base(Translation.DefaultDataConfiguration, BoFormBorderStyle.fbs_Fixed, 550, 450)
        {
            // Must run before anything looks up items by id, because every indexer call below
            // expects the item to exist.
            DesignForm();
            // Called for its effect before the form is filled; its return value is not used here.
            ConfigController.GetConfiguration();

            // Everything inside runs while the form is frozen; disposing the returned object at
            // the end of the using block ends the freeze.
            using(Freeze())
            {
                AddEnviromentInformationToTitle();

                // Set ItemsPanelevel on Start
                Folders[$"{Folder.FolderPrefix}_{startPanelevel}"].Focus();

                #region ComboBoxes

                #region Item

                // Item type codes are fixed here: "I", "L" and "T" are stored, and the translated
                // texts are only shown, because et_DescriptionOnly makes the combo display the
                // description.
                var Type = ComboBoxes[ComboBox.ItemType];
                Type.ExpandType = BoExpandType.et_DescriptionOnly;

                var mapping = new Dictionary<string, string>
                                  {
                                      { "I", Translation.Regular },
                                      { "L", Translation.Labor },
                                      { "T", Translation.Travel }
                                  };

                Type.SetValidValues(mapping);

                // One list serves both the item and the business partner shipment type combos; a
                // blank entry with key "0" is put in front, so "no shipping type" can be chosen
                // and is saved as "0".
                var shippingtypes = Common.ShippingTypes;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref shippingtypes);

                var ItemShipmentTypes = ComboBoxes[ComboBox.ItemShipmentType];
                ItemShipmentTypes.ExpandType = BoExpandType.et_DescriptionOnly;
                ItemShipmentTypes.SetValidValues(shippingtypes);

                var BpShipmentTypes = ComboBoxes[ComboBox.BpShipmentType];
                BpShipmentTypes.ExpandType = BoExpandType.et_DescriptionOnly;
                BpShipmentTypes.SetValidValues(shippingtypes);

                var taxGroupsPurchase = Common.TaxGroupsPurchase;
                // Here the blank entry has an empty key, so an unselected purchase tax group is
                // stored as an empty string; the same list feeds the item combo and the supplier
                // tax group combo.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref taxGroupsPurchase);

                var PurchTaxGroup = ComboBoxes[ComboBox.ItemPurchaseTax];
                PurchTaxGroup.ExpandType = BoExpandType.et_DescriptionOnly;
                PurchTaxGroup.SetValidValues(taxGroupsPurchase);

                var BPPurchTaxGroup = ComboBoxes[ComboBox.BpTaxGroupSupplier];
                BPPurchTaxGroup.ExpandType = BoExpandType.et_DescriptionOnly;
                BPPurchTaxGroup.SetValidValues(taxGroupsPurchase);

                var taxGroupsSales = Common.TaxGroupsSales;
                // Sales tax groups get the same empty-key blank entry, shared by the item sales
                // tax combo and the customer tax group combo.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref taxGroupsSales);

                var ItemSalesTaxGroup = ComboBoxes[ComboBox.ItemSalesTax];
                ItemSalesTaxGroup.ExpandType = BoExpandType.et_DescriptionOnly;
                ItemSalesTaxGroup.SetValidValues(taxGroupsSales);

                var BpSalesTaxGroup = ComboBoxes[ComboBox.BpTaxGroupCustomer];
                BpSalesTaxGroup.ExpandType = BoExpandType.et_DescriptionOnly;
                BpSalesTaxGroup.SetValidValues(taxGroupsSales);

                var ManuFacturers = ComboBoxes[ComboBox.ItemManufacturer];
                ManuFacturers.ExpandType = BoExpandType.et_DescriptionOnly;
                // Manufacturers, and customs groups next, get no blank entry added here; they show
                // exactly what Common returns.
                ManuFacturers.SetValidValues(Common.Manufacturers);

                var CustomsGroup = ComboBoxes[ComboBox.ItemCustomsGroup];
                CustomsGroup.ExpandType = BoExpandType.et_DescriptionOnly;
                CustomsGroup.SetValidValues(Common.CustomsGroups);

                var ItemGroups = Common.ItemGroups;
                // For item groups the blank entry has the key "-1", so an empty selection is
                // stored as "-1" rather than as an empty string.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref ItemGroups);

                var ItemGroup = ComboBoxes[ComboBox.ItemGroup];
                ItemGroup.ExpandType = BoExpandType.et_DescriptionOnly;
                ItemGroup.SetValidValues(ItemGroups);

                var IssueMethod = ComboBoxes[ComboBox.ItemIssueMethod];
                IssueMethod.ExpandType = BoExpandType.et_DescriptionOnly;

                // Issue method codes "B" and "M" are the stored values; only the translated labels
                // are shown.
                var issueMethodMapping = new Dictionary<string, string>
                                             {
                                                 { "B", Translation.Backflush },
                                                 { "M", Translation.Manual }
                                             };

                IssueMethod.SetValidValues(issueMethodMapping);

                #endregion Item

                #region BP

                var BpCustomerGroups = Common.BpCustomerGroups;
                // Customer groups and, next, supplier groups each get a blank entry with the key
                // "0".
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref BpCustomerGroups);

                var BpGroupCustomer = ComboBoxes[ComboBox.BpGroupCustomer];
                BpGroupCustomer.ExpandType = BoExpandType.et_DescriptionOnly;
                BpGroupCustomer.SetValidValues(BpCustomerGroups);

                var BpSupplierGroups = Common.BpSupplierGroups;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref BpSupplierGroups);

                var BpGroupSupplier = ComboBoxes[ComboBox.BpGroupSupplier];
                BpGroupSupplier.ExpandType = BoExpandType.et_DescriptionOnly;
                BpGroupSupplier.SetValidValues(BpSupplierGroups);

                var Holidays = Common.Holidays;
                // Holidays use an empty key for their blank entry.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref Holidays);

                var BpHolidays = ComboBoxes[ComboBox.BpHoliday];
                BpHolidays.ExpandType = BoExpandType.et_DescriptionOnly;
                BpHolidays.SetValidValues(Holidays);

                // Tax Stuff
                var TaxTable = new Dictionary<string, string>
                                   {
                                       { string.Empty, string.Empty },
                                       { "Y", Translation.Liable },
                                       { "N", Translation.Exempt },
                                       { "E", SboTranslation.Eu }
                                   };

                // TaxTable already begins with an empty key, so no entry is added in front; the
                // customer and supplier tax type combos store "", "Y", "N" or "E".
                var BpCustomerTaxType = ComboBoxes[ComboBox.BpTaxTypeCustomer];
                BpCustomerTaxType.ExpandType = BoExpandType.et_DescriptionOnly;
                BpCustomerTaxType.SetValidValues(TaxTable);

                var BpTaxTypeSupplier = ComboBoxes[ComboBox.BpTaxTypeSupplier];
                BpTaxTypeSupplier.ExpandType = BoExpandType.et_DescriptionOnly;
                BpTaxTypeSupplier.SetValidValues(TaxTable);

                var BpTerritories = ComboBoxes[ComboBox.BpTerritory];
                BpTerritories.ExpandType = BoExpandType.et_DescriptionOnly;
                // Territories come straight from Common without a blank entry.
                BpTerritories.SetValidValues(Common.Territories);

                // Pricelists
                var BpPricelists = Common.Pricelists;
                // Price lists get the key "0" for the blank entry. Then "-1" (last purchased
                // price) and "-2" (last evaluated price) are added only if Common did not already
                // supply those keys, which keeps Add from throwing on a duplicate key. Example: if
                // Common returns {"1": "Base"}, the combos offer the keys "0", "1", "-1" and "-2".
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref BpPricelists);

                if (!BpPricelists.ContainsKey("-1"))
                {
                    BpPricelists.Add("-1", Translation.LastPurchasedPrice);
                }

                if (!BpPricelists.ContainsKey("-2"))
                {
                    BpPricelists.Add("-2", Translation.LastEvaluatedPrice);
                }

                var bpCustomerPricelist = ComboBoxes[ComboBox.BpPricelistCustomer];
                bpCustomerPricelist.ExpandType = BoExpandType.et_DescriptionOnly;
                // The customer and supplier price list combos share this one extended list.
                bpCustomerPricelist.SetValidValues(BpPricelists);

                var bpSupplierPricelist = ComboBoxes[ComboBox.BpPriceListSupplier];
                bpSupplierPricelist.ExpandType = BoExpandType.et_DescriptionOnly;
                bpSupplierPricelist.SetValidValues(BpPricelists);

                var BpType = ComboBoxes[ComboBox.BpType];
                BpType.ExpandType = BoExpandType.et_DescriptionOnly;
                // Business partner type codes "C", "S" and "L" are the stored values.
                var bpTypeValidValues = new Dictionary<string, string>
                {
                    { "C", SboTranslation.Customer },
                    { "S", SboTranslation.Supplier },
                    { "L", SboTranslation.Lead }
                };
                BpType.SetValidValues(bpTypeValidValues);

                var bpCurrencies = Common.Currencies;
                // Currencies get an empty-key blank entry.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref bpCurrencies);

                var BpCur = ComboBoxes[ComboBox.BpCurrency];
                BpCur.SetValidValues(bpCurrencies);

                var bpLanguages = Common.Languages;
                // Languages use "-1" as the blank key, like item groups, so no language is stored
                // as "-1".
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref bpLanguages);

                var BpLanguage = ComboBoxes[ComboBox.BpLanguage];
                BpLanguage.ExpandType = BoExpandType.et_DescriptionOnly;
                BpLanguage.SetValidValues(bpLanguages);

                #endregion BP

                // VAT types come from Common with ItemVatTypeKeyOption.Both; no blank entry is
                // added.
                ComboBoxItemTaxTypes.SetValidValues(Common.GetVatTypes(ItemVatTypeKeyOption.Both));
                ComboBoxItemTaxTypes.ExpandType = BoExpandType.et_DescriptionOnly;

                #endregion ComboBoxes
            }

            // Loads the configuration row whose Code is "Setup" into the bound data source; every
            // bound control and SetPropertyButtonCounts read from this row.
            DbDs.Query(new B1Conditions("Code", "Setup"));

            // Runs after the query so that the counts reflect the loaded row.
            SetPropertyButtonCounts();
        }

        // Writes the number of selected properties into the two Properties captions. Each column
        // holds a flag string in which every 'Y' counts as one selected property and any other
        // character is ignored. Example: "YNNYY" gives 3 and the caption "Properties (3)"; an
        // empty string gives 0.
        private void SetPropertyButtonCounts()
        {
            var bpCount = DbDs.GetValueAsString("U_BOY_BPPROP").ToCharArray().Count(x => x == 'Y');
            var itemCount = DbDs.GetValueAsString("U_BOY_IPROP").ToCharArray().Count(x => x == 'Y');

            Buttons[Button.BpProperties].Caption = $"{Translation.Properties} ({bpCount})";

            Buttons[Button.ItempProperties].Caption = $"{Translation.Properties} ({itemCount})";
        }

        // Creates all items and their data bindings in code, then saves the result with SaveToXML.
        // When LoadedFromXml returns true, the method returns at once and none of the statements
        // below run, so a change to the layout here only shows on runs where that check is false.
        private void DesignForm()
        {
            if(LoadedFromXml())
            {
                return;
            }

            #region Preperations

            // Configuration for controls
            ChooseFromLists.Add(ChooseFromList.DefaultVendor, "2", false, B1Conditions.CommonConditions.BpOnlySuppliers);
            // Both choose-from-lists are registered before the edit texts that use them, because
            // SetChooseFromList below refers to them by these ids; the vendor list is limited by
            // the BpOnlySuppliers condition.
            ChooseFromLists.Add(ChooseFromList.BpProject, "63");

            // Added before any control is bound, because every AddToPane call below names this
            // table as its data source.
            DBDatasources.Add("@BOY_DEFAULT_CONFIG");

            // Add folders
            var folders = new Dictionary<int, string>
                              {
                                  { ConfigurationForm.Panelevel.BusinessPartner , SboTranslation.BusinessPartners },
                                  { ConfigurationForm.Panelevel.Item , SboTranslation.Items },
                              };

            // The constructor and EventItem find the folders as FolderPrefix plus "_" plus these
            // keys, so the keys must stay the Panelevel values.
            Folders.AddRangeEx(Folder.FolderPrefix, folders, 525, 355, 5, 5);

            #endregion Preperations

            #region Panelevel 1 Item

            #region Row 1

            // Checkboxen
            var fixedAssetItem = CheckBoxes.AddToPane(1, Checkbox.ItemFixedAssetItem, Translation.FixedAsset, "@BOY_DEFAULT_CONFIG", "U_BOY_FIX", 160);
            var purchaseItem = CheckBoxes.AddToPane(1, Checkbox.ItemPurchaseItem, SboTranslation.PurchaseItem, "@BOY_DEFAULT_CONFIG", "U_BOY_PUR", 160);
            var inventoryItem = CheckBoxes.AddToPane(1, Checkbox.ItemInventoryItem, SboTranslation.InventoryItem, "@BOY_DEFAULT_CONFIG", "U_BOY_INV", 160);
            var phantomItem = CheckBoxes.AddToPane(1, Checkbox.ItemPhantomItem, Translation.PhantomItem, "@BOY_DEFAULT_CONFIG", "U_BOY_PHA", 160);
            var salesItem = CheckBoxes.AddToPane(1, Checkbox.ItemSalesItem, SboTranslation.SalesItem, "@BOY_DEFAULT_CONFIG", "U_BOY_SAL", 160);
            // The item group auto-press flag is bound to U_BOY_IGAP; later it is placed to the
            // right of the item group combo, not in the check box column.
            var autopress = CheckBoxes.AddToPane(1, Checkbox.ItemGroupAutoPress, Translation.AutoPressPopup, "@BOY_DEFAULT_CONFIG", "U_BOY_IGAP", 160);
            #endregion Row 1

            #region Row 2

            var type = ComboBoxes.AddToPane(1, ComboBox.ItemType, true, "@BOY_DEFAULT_CONFIG", "U_BOY_ART", 120);
            var shipment = ComboBoxes.AddToPane(1, ComboBox.ItemShipmentType, true, "@BOY_DEFAULT_CONFIG", "U_BOY_SHP", 120);
            var manufacturer = ComboBoxes.AddToPane(1, ComboBox.ItemManufacturer, true, "@BOY_DEFAULT_CONFIG", "U_BOY_MAN", 120);
            var vendor = EditTexts.AddToPane(1, EditText.ItemDefaultVendor, Translation.DefaultVendor, "@BOY_DEFAULT_CONFIG", "U_BOY_VEN", 120);
            // Binds the vendor field to the DefaultVendor list with CardCode as the returned
            // field; EventItem writes the chosen CardCode into the data source itself.
            vendor.SetChooseFromList(ChooseFromList.DefaultVendor, "CardCode");
            var issue = ComboBoxes.AddToPane(1, ComboBox.ItemIssueMethod, true, "@BOY_DEFAULT_CONFIG", "U_BOY_ISM", 120);
            var puom = EditTexts.AddToPane(1, EditText.ItemPurchaseUnit, Translation.PurchasingUom, "@BOY_DEFAULT_CONFIG", "U_BOY_PU", 120);
            var pkg_puom = EditTexts.AddToPane(1, EditText.ItemPackagePurchaseUnit, Translation.PackagingUomPurchasing, "@BOY_DEFAULT_CONFIG", "U_BOY_PPU", 120);
            var pkg_puom_qty = EditTexts.AddToPane(1, EditText.ItemPackagePurchaseQuantity, Translation.QuantityPerPackagingUom, "@BOY_DEFAULT_CONFIG", "U_BOY_PPQ", 120);
            var suom = EditTexts.AddToPane(1, EditText.ItemSalesUnit, Translation.SalesUnit, "@BOY_DEFAULT_CONFIG", "U_BOY_SU", 120);
            var pkg_suom = EditTexts.AddToPane(1, EditText.ItemPackageSalesUnit, Translation.PackagingUomSales, "@BOY_DEFAULT_CONFIG", "U_BOY_PSU", 120);
            var pkg_suom_qty = EditTexts.AddToPane(1, EditText.ItemPackageSalesQuantity, Translation.QuantityPerPackagingUom, "@BOY_DEFAULT_CONFIG", "U_BOY_PSQ", 120);
            var wuom = EditTexts.AddToPane(1, EditText.ItemWarehouseUnit, Translation.InventoryUom, "@BOY_DEFAULT_CONFIG", "U_BOY_WHU", 120);
            var reuom = EditTexts.AddToPane(1, EditText.ItemRequiredStock, Translation.RequiredPurchasingUom, "@BOY_DEFAULT_CONFIG", "U_BOY_REQ", 120);
            var minstock = EditTexts.AddToPane(1, EditText.ItemMinimumStock, Translation.Minimum, "@BOY_DEFAULT_CONFIG", "U_BOY_MIN", 120);
            var maxstock = EditTexts.AddToPane(1, EditText.ItemMaximumStock, Translation.Maximum, "@BOY_DEFAULT_CONFIG", "U_BOY_MAX", 120);
            var purchaseTax = ComboBoxes.AddToPane(1, ComboBox.ItemPurchaseTax, true, "@BOY_DEFAULT_CONFIG", "U_BOY_PTAX", 120);
            var salesTax = ComboBoxes.AddToPane(1, ComboBox.ItemSalesTax, true, "@BOY_DEFAULT_CONFIG", "U_BOY_STAX", 120);
            var customsGroup = ComboBoxes.AddToPane(1, ComboBox.ItemCustomsGroup, true, "@BOY_DEFAULT_CONFIG", "U_BOY_CUST", 120);
            var itemGroup = ComboBoxes.AddToPane(1, ComboBox.ItemGroup, true, "@BOY_DEFAULT_CONFIG", "U_BOY_GROUP", 120);
            // This is the combo that the ComboBoxItemTaxTypes property reads; it is bound to
            // U_BOY_IPTAXT.
            var purchaseTaxType = ComboBoxes.AddToPane(1, ComboBox.ItemPurchaseTaxType, true, "@BOY_DEFAULT_CONFIG", "U_BOY_IPTAXT", 120);

            // Captions are created without any data binding; only the placement calls further down
            // give them their positions.
            var itemType = StaticTexts.AddToPane(1, StaticText.ItemType, SboTranslation.ItemType, 188);
            var itemWarehouseUnit = StaticTexts.AddToPane(1, StaticText.ItemWarehouseUnit, Translation.InventoryUom, 188);
            var itemPackagePurchaseUnit = StaticTexts.AddToPane(1, StaticText.ItemPackagePurchaseUnit, Translation.PackagingUomPurchasing, 188);
            var itemPackageSaleUnit = StaticTexts.AddToPane(1, StaticText.ItemPackageSaleUnit, Translation.PackagingUomSales, 188);
            var itemShipmentType = StaticTexts.AddToPane(1, StaticText.ItemShipmentType, SboTranslation.ShippingType, 188);
            var itemPurchaseUnit = StaticTexts.AddToPane(1, StaticText.ItemPurchaseUnit, Translation.PurchasingUom, 188);
            var itemMaximumStock = StaticTexts.AddToPane(1, StaticText.ItemMaximumStock, Translation.Maximum, 188);
            var itemMinimumStock = StaticTexts.AddToPane(1, StaticText.ItemMinimumStock, Translation.Minimum, 188);
            var itemPurchaseTaxText = StaticTexts.AddToPane(1, StaticText.ItemPurchaseTax, Translation.TaxGroupPurchasing, 188);
            var itemSalesTaxText = StaticTexts.AddToPane(1, StaticText.ItemSalesTax, Translation.TaxGroupSales, 188);
            var itemPackagePurchaseQuantity = StaticTexts.AddToPane(1, StaticText.ItemPackagePurchaseQuantity, Translation.QuantityPerPackagingUom, 188);
            var itemPackagePurchaseQuantity_2 = StaticTexts.AddToPane(1, StaticText.ItemPackageSalesQuantity, Translation.QuantityPerPackagingUom, 188);
            var itemManufacturer = StaticTexts.AddToPane(1, StaticText.ItemManufacturer, Translation.Manufacturer, 188);
            var itemRequiredStock = StaticTexts.AddToPane(1, StaticText.ItemRequiredStock, Translation.RequiredPurchasingUom, 188);
            var itemSalesUnit = StaticTexts.AddToPane(1, StaticText.ItemSalesUnit, Translation.SalesUnit, 188);
            var itemDefaultVendor = StaticTexts.AddToPane(1, StaticText.ItemDefaultVendor, Translation.DefaultVendor, 188);
            var itemCustomsGroup = StaticTexts.AddToPane(1, StaticText.ItemCustomsGroup, Translation.CustomsGroup, 188);
            var itemGroupText = StaticTexts.AddToPane(1, StaticText.ItemGroup, SboTranslation.ItemGroup, 188);
            var itemIssueMethod = StaticTexts.AddToPane(1, StaticText.ItemIssueMethod, Translation.IssueMethod, 188);
            var itemPurchaseTaxType = StaticTexts.AddToPane(1, StaticText.ItemPurchaseTaxType, Translation.TaxTypePurchase, 188);

            #endregion Row 2

            // Despite the variable name, this is the item properties button on pane 1; the
            // business partner button is created later as BpProps_2.
            var BpProps = Buttons.AddToPane(1, Button.ItempProperties, Translation.Properties, 170);

            // Positions
            itemType.Move(10, 30);

            // Gets the item captions and controls as alternating caption and control pairs,
            // starting with itemType, which was moved to (10, 30) just before. When adding a
            // field, keep its caption directly before its control in this list.
            PlaceItems(2, true, itemType, type, itemShipmentType, shipment, itemManufacturer, manufacturer, itemDefaultVendor, vendor, itemIssueMethod, issue, itemPurchaseUnit, puom, itemPackagePurchaseUnit, pkg_puom, itemPackagePurchaseQuantity, pkg_puom_qty, itemSalesUnit, suom, itemPackageSaleUnit, pkg_suom, itemPackagePurchaseQuantity_2, pkg_suom_qty, itemWarehouseUnit, wuom, itemRequiredStock, reuom, itemMinimumStock, minstock, itemMaximumStock, maxstock, itemPurchaseTaxText, purchaseTax, itemSalesTaxText, salesTax, itemCustomsGroup, customsGroup, itemGroupText, itemGroup, itemPurchaseTaxType, purchaseTaxType);

            // The properties button sits to the right of the item type combo. inventoryItem is
            // placed below that button and is passed first to the next call, which arranges the
            // remaining item check boxes.
            BpProps.PlaceRightTo(type);
            inventoryItem.PlaceBelow(BpProps);

            PlaceItems(ConfigurationForm.Panelevel.Item, false, inventoryItem, salesItem, purchaseItem, fixedAssetItem, phantomItem);
            // Placed only after the item group combo has its final position, since it is
            // positioned next to it.
            autopress.PlaceRightTo(itemGroup);
            #endregion Panelevel 1

            #region Panelevel 2 BP

            #region Row 1

            // The Activated check box has no caption of its own; the UpdateBpOnConfigSwitch label
            // is linked to it further down.
            var bpActivated = CheckBoxes.AddToPane(2, Checkbox.Activated, string.Empty, "@BOY_DEFAULT_CONFIG", "U_BOY_BPACT", 100);

            var bpType = ComboBoxes.AddToPane(2, ComboBox.BpType, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPT", 160);
            var bpGroupCustomer = ComboBoxes.AddToPane(2, ComboBox.BpGroupCustomer, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPGC", 160);
            var bpGroupSupplier = ComboBoxes.AddToPane(2, ComboBox.BpGroupSupplier, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPSC", 160);
            var bpBpCurrency = ComboBoxes.AddToPane(2, ComboBox.BpCurrency, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPV", 160);
            var bpShipmentType = ComboBoxes.AddToPane(2, ComboBox.BpShipmentType, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPFA", 160);
            var bpTerritories = ComboBoxes.AddToPane(2, ComboBox.BpTerritory, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPOM", 160);
            var bpHoliday = ComboBoxes.AddToPane(2, ComboBox.BpHoliday, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPHE", 160);
            var bpTaxTypeCustomer = ComboBoxes.AddToPane(2, ComboBox.BpTaxTypeCustomer, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPMT", 160);
            var bpTaxGroupCustomer = ComboBoxes.AddToPane(2, ComboBox.BpTaxGroupCustomer, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPMG", 160);
            var bpTaxTypeSupplier = ComboBoxes.AddToPane(2, ComboBox.BpTaxTypeSupplier, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPMTL", 160);
            var bpTaxGroupSupplier = ComboBoxes.AddToPane(2, ComboBox.BpTaxGroupSupplier, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPMGL", 160);
            var bpGroupPricelistCustomer = ComboBoxes.AddToPane(2, ComboBox.BpPricelistCustomer, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPPL", 160);
            var bpGroupPricelistSupplier = ComboBoxes.AddToPane(2, ComboBox.BpPriceListSupplier, true, "@BOY_DEFAULT_CONFIG", "U_BOY_FPPLS", 160);
            var bpLanguage = ComboBoxes.AddToPane(2, ComboBox.BpLanguage, true, "@BOY_DEFAULT_CONFIG", "U_BOY_BPLANG", 160);
            var bpInterestOnArrears = EditTexts.AddToPane(2, EditText.BpInterestOnArrears, Translation.InterestOnArrearsPercentage, "@BOY_DEFAULT_CONFIG", "U_BOY_FPRG", 160);
            var bpDiscount = EditTexts.AddToPane(2, EditText.BpDiscount, Translation.TotalDiscountPercentage, "@BOY_DEFAULT_CONFIG", "U_BOY_FPSR", 160);
            var bpCreditLimit = EditTexts.AddToPane(2, EditText.BpCreditLimit, SboTranslation.CreditLimit, "@BOY_DEFAULT_CONFIG", "U_BOY_FPKM", 160);
            var bpCommitmentLimit = EditTexts.AddToPane(2, EditText.BpCommitmentLevel, SboTranslation.CommitmentLimit, "@BOY_DEFAULT_CONFIG", "U_BOY_FPFM", 160);
            var bpBankCountry = EditTexts.AddToPane(2, EditText.BpBankCountry, Translation.BankCountryCode, "@BOY_DEFAULT_CONFIG", "U_BOY_FPBL", 160);
            var bpBankCode = EditTexts.AddToPane(2, EditText.BpBankName, Translation.BankCode, "@BOY_DEFAULT_CONFIG", "U_BOY_FPBB", 160);
            var bpBankAccount = EditTexts.AddToPane(2, EditText.BpBankAccount, Translation.BankAccount, "@BOY_DEFAULT_CONFIG", "U_BOY_FPBK", 160);
            var bpProject = EditTexts.AddToPane(2, EditText.BpProject, SboTranslation.Project, "@BOY_DEFAULT_CONFIG", "U_BOY_FPPR", 160);
            // Returns PrjCode; the selection branch in EventItem writes that code through
            // EditTextBpProject.
            bpProject.SetChooseFromList(ChooseFromList.BpProject, "PrjCode");

            var bpBankName_2 = StaticTexts.AddToPane(2, StaticText.BpBankName, Translation.BankCode, 188);
            var bpBankAccount_2 = StaticTexts.AddToPane(2, StaticText.BpBankAccount, Translation.BankAccount, 188);
            var bpBankCountry_2 = StaticTexts.AddToPane(2, StaticText.BpBankCountry, Translation.BankCountryCode, 188);
            var bpShipmentType_2 = StaticTexts.AddToPane(2, StaticText.BpShipmentType, SboTranslation.ShippingType, 188);
            var bpGroupCustomer_2 = StaticTexts.AddToPane(2, StaticText.BpGroupCustomer, SboTranslation.CustomerGroup, 188);
            var bpGroupSupplier_2 = StaticTexts.AddToPane(2, StaticText.BpGroupSupplier, SboTranslation.SupplierGroup, 188);
            var bpHoliday_2 = StaticTexts.AddToPane(2, StaticText.BpHoliday, Translation.Holidays, 188);
            var bpCommitmentLimit_2 = StaticTexts.AddToPane(2, StaticText.BpCommitmentLevel, SboTranslation.CommitmentLimit, 188);
            var bpCreditLimit_2 = StaticTexts.AddToPane(2, StaticText.BpCreditLimit, SboTranslation.CreditLimit, 188);
            var bpTaxGroupCustomer_2 = StaticTexts.AddToPane(2, StaticText.BpTaxGroupCustomer, Translation.TaxGroupCustomer, 188);
            var bpTaxTypeCustomer_2 = StaticTexts.AddToPane(2, StaticText.BpTaxTypeCustomer, Translation.TaxTypeCustomer, 188);
            var bpTaxGroupSupplier_2 = StaticTexts.AddToPane(2, StaticText.BpTaxGroupSupplier, Translation.TaxGroupVendor, 188);
            var bpTaxTypeSupplier_2 = StaticTexts.AddToPane(2, StaticText.BpTaxTypeSupplier, Translation.TaxTypeVendor, 188);
            var bpTerritories_2 = StaticTexts.AddToPane(2, StaticText.BpTerritory, Translation.AreaOnlyCustomers, 188);
            var bpGroupPricelist_2 = StaticTexts.AddToPane(2, StaticText.BpPricelistCustomer, SboTranslation.PriceList + " - " + SboTranslation.Customer, 188);
            var bpGroupPricelistSupplier_2 = StaticTexts.AddToPane(2, StaticText.BpPriceListSupplier, SboTranslation.PriceList + " - " + SboTranslation.Supplier, 188);
            var bpProject_2 = StaticTexts.AddToPane(2, StaticText.BpProject, SboTranslation.Project, 188);
            var bpInterestOnArrear_2 = StaticTexts.AddToPane(2, StaticText.BpInterestOnArrays, Translation.InterestOnArrearsPercentage, 188);
            var bpDiscount_2 = StaticTexts.AddToPane(2, StaticText.BpDiscount, Translation.TotalDiscountPercentage, 188);
            var bpType_2 = StaticTexts.AddToPane(2, StaticText.BpType, SboTranslation.BpType, 188);
            var bpBpCurrency_2 = StaticTexts.AddToPane(2, StaticText.BpCurrency, SboTranslation.Currency, 188);
            var bpLanguage_2 = StaticTexts.AddToPane(2, StaticText.BpLanguage, SboTranslation.Language, 188);
            var bpUpdateConfigOnSwitch = StaticTexts.AddToPane(2, StaticText.UpdateBpOnConfigSwitch, Translation.ReapplyConfigurationOnBpTypeSwitch, 188);

            #endregion Row 1

            // Created on pane 2 with width 130; it is placed to the right of the business partner
            // type combo after the layout call.
            var BpProps_2 = Buttons.AddToPane(2, Button.BpProperties, Translation.Properties, 130);

            // Positions
            bpType_2.Move(10, 30);
            // Same caption and control pairing as on the item pane, except the final
            // UpdateBpOnConfigSwitch label, which has no control after it in this list because its
            // check box is placed next to it afterwards.
            PlaceItems(ConfigurationForm.Panelevel.BusinessPartner, true, bpType_2, bpType, bpGroupCustomer_2, bpGroupCustomer, bpGroupSupplier_2, bpGroupSupplier, bpBpCurrency_2, bpBpCurrency, bpLanguage_2, bpLanguage, bpShipmentType_2, bpShipmentType, bpTerritories_2, bpTerritories, bpProject_2, bpProject, bpHoliday_2, bpHoliday, bpTaxTypeCustomer_2, bpTaxTypeCustomer, bpTaxGroupCustomer_2, bpTaxGroupCustomer, bpTaxTypeSupplier_2, bpTaxTypeSupplier, bpTaxGroupSupplier_2, bpTaxGroupSupplier, bpGroupPricelist_2, bpGroupPricelistCustomer, bpGroupPricelistSupplier_2, bpGroupPricelistSupplier, bpInterestOnArrear_2, bpInterestOnArrears, bpDiscount_2, bpDiscount, bpCreditLimit_2, bpCreditLimit, bpCommitmentLimit_2, bpCommitmentLimit, bpBankCountry_2, bpBankCountry, bpBankName_2, bpBankCode, bpBankAccount_2, bpBankAccount, bpUpdateConfigOnSwitch);

            BpProps_2.PlaceRightTo(bpType);

            // Runs only after PlaceItems has given the label its position, since the check box is
            // placed next to that label.
            bpActivated.PlaceRightTo(bpUpdateConfigOnSwitch, 13);
            bpUpdateConfigOnSwitch.LinkTo(bpActivated);
            

            #endregion Panelevel 2 BP

            #region Common

            var import_button = Buttons.Add(Button.Import, SboTranslation.Import);
            Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
            // Runs after Export has been added in the bottom right, since Import is placed next to
            // that item.
            import_button.PlaceLeftTo(Button.Export);

            Buttons.AddOk();
            Buttons.AddCancel();

            #endregion Common

            #region Finish

            AddSupportForHebrewLanguage();
            // Stores the finished layout; this only runs on the path where LoadedFromXml returned
            // false.
            SaveToXML();

            #endregion Finish
        }

        #endregion Init

        #region EventHandlers

        // The branches form one else-if chain, so a single event triggers at most one of them. The
        // base handler always runs first, and events from forms of another type return right after
        // it.
        public override void EventItem(B1ItemEvent pVal)
        {
            base.EventItem(pVal);

            if(pVal.FormTypeEx != ConfigurationForm.FormType)
            {
                return;
            }

            // Item "1" is the standard OK/Update button of SAP Business One forms. The save runs
            // only in update mode and only for the ev_DOWN state, which is why each branch below
            // that changes a value in code calls SwitchToUpdate.
            if(pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.ev_DOWN))
            {
                UpdateConfig();
            }
            else if(pVal.IsItemPressed($"{Folder.FolderPrefix}_{ConfigurationForm.Panelevel.Item}", EventState.ev_DOWN))
            {
                // Keeps PaneLevel in step with the clicked folder, using the same id pattern as
                // the Focus call in the constructor.
                PaneLevel = Panelevel.Item;
            }
            else if(pVal.IsItemPressed($"{Folder.FolderPrefix}_{Panelevel.BusinessPartner}", EventState.ev_DOWN))
            {
                PaneLevel = Panelevel.BusinessPartner;
            }
            else if(pVal.IsChooseFromList(EditText.ItemDefaultVendor, ChooseFromList.DefaultVendor))
            {
                // Only the first selected row (index 0) is read, even if the list returns more.
                var chooseFromList = pVal.SelectedObjects;
                var selectedValue = chooseFromList.GetValueAsString("CardCode", 0);

                // Written through the data source; the mode is then switched explicitly when the
                // form is in OK mode, so that pressing item "1" afterwards reaches UpdateConfig.
                EditTexts[EditText.ItemDefaultVendor].SetDatasourceValue(selectedValue);

                if(Mode == BoFormMode.fm_OK_MODE)
                {
                    SwitchToUpdate();
                }
            }
            else if(pVal.IsValidate(EditText.BpDiscount))
            {
                // Rejects only values above 100: 100 passes and 100.5 is refused. Setting
                // BubbleEvent to false cancels the validate event while the status bar shows the
                // error.
                if(EditTexts[EditText.BpDiscount].GetDataSourceValueAsDouble() > 100)
                {
                    Notification.StatusbarError(Translation.TotalDiscountCanNotBeHigherThan100Procentage);
                    pVal.BubbleEvent = false;
                }
            }
            else if(pVal.IsItemPressed(Button.Export))
            {
                try
                {
                    string file = SaveFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                    // An empty or null path skips the export without any message.
                    if(!string.IsNullOrEmpty(file))
                    {
                        var importexport = new ImportExportController();
                        importexport.ExportToXml(this, file);
                        Notification.StatusbarSuccess("Export complete");
                    }
                }
                catch(Exception ex)
                {
                    // Any exception from the dialog or the export ends in a message box showing
                    // its text; nothing is rethrown.
                    Notification.MessageBox("Error during export (" + ex.Message + ")");
                }
            }
            else if(pVal.IsItemPressed(Button.Import))
            {
                try
                {
                    string file = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);

                    if(!string.IsNullOrEmpty(file))
                    {
                        var importexport = new ImportExportController();
                        // The arguments here are the path first, then the form, the reverse of the
                        // order used for ExportToXml.
                        importexport.ImportFromXml(file, this);
                        Notification.StatusbarSuccess("Import complete");

                        // Moving the form from OK to update mode lets a later press of item "1"
                        // run UpdateConfig for the imported values.
                        if(Mode == BoFormMode.fm_OK_MODE)
                        {
                            SwitchToUpdate();
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Failures from the dialog or the import are shown in a message box and not
                    // rethrown, like the export errors.
                    Notification.MessageBox("Error during import (" + ex.Message + ")");
                }
            }
            else if(pVal.IsItemPressed(Button.BpProperties))
            {
                // Opens the property selection with the current business partner flag string and
                // this form's UniqueID; the instance is not kept in any field.
                var property = new PropertiesForm(
                    DbDs.GetValueAsString("U_BOY_BPPROP"),
                    PropertyType.BusinessPartner,
                    UniqueID);
            }
            else if(pVal.IsItemPressed(Button.ItempProperties))
            {
                // Same as the business partner branch, but passes the item flag string from
                // U_BOY_IPROP.
                var property = new PropertiesForm(
                    DbDs.GetValueAsString("U_BOY_IPROP"),
                    PropertyType.Item,
                    UniqueID);
            }
            else if(pVal.IsChooseFromList(EditText.BpProject, ChooseFromList.BpProject))
            {
                var chooseFromList = pVal.SelectedObjects;
                var selectedValue = chooseFromList.GetValueAsString("PrjCode", 0);

                // Goes through EditTextBpProject, which looks up the same EditText.BpProject id
                // that the condition above matched.
                EditTextBpProject.SetDatasourceValue(selectedValue);
                
                if(Mode == BoFormMode.fm_OK_MODE)
                {
                    SwitchToUpdate();
                }
            }
        }

        // Copies the current record of the form's data source into a Config object and passes it
        // to ConfigController. Failures are logged with the full exception text and shown in the
        // status bar; the exception is not rethrown and BubbleEvent is not changed.
        private void UpdateConfig()
        {
            try
            {
                var currentRecord = B1DBDatasource.ObjectGenerator<Config>.GetCurrentRecord(this);
                ConfigController.UpdateConfiguration(currentRecord);
            }
            catch(Exception e)
            {
                SBO.Logging.Log.WriteDefaultLogEntry($"Error updating Default data Config. {e}");
                Notification.StatusbarError("Error updating Default data Config. " + e.Message);
            }
        }

        // Stores a property flag string for the given type: BusinessPartner writes U_BOY_BPPROP,
        // and every other PropertyType value writes U_BOY_IPROP. Both paths move the form to
        // update mode so item "1" will save the change. Both captions are then recounted, e.g. a
        // result of "YY" makes the matching button read "Properties (2)".
        public void SetPropertySetting(string result, PropertyType type)
        {
            if(type == PropertyType.BusinessPartner)
            {
                DbDs.SetValue("U_BOY_BPPROP", result);
                SwitchToUpdate();
            }
            else
            {
                DbDs.SetValue("U_BOY_IPROP", result);
                SwitchToUpdate();
            }

            SetPropertyButtonCounts();
        }
        #endregion EventHandlers

        #region Fields

        // Looked up by table name on each access, the same name DesignForm registers; the
        // constructor queries through it before SetPropertyButtonCounts reads from it.
        private B1DBDatasource DbDs => DBDatasources["@BOY_DEFAULT_CONFIG"];

        // Looked up on each access, like DbDs, by the id that the project choose-from-list branch
        // matches.
        private B1EditText EditTextBpProject => EditTexts[EditText.BpProject];

        #endregion Fields

        // The topic id is set after the base call, so it replaces whatever the base implementation
        // put into e.TopicId.
        public override void ShowHelp(HelpEventArgs e)
        {
            base.ShowHelp(e);

            e.TopicId = "DefaultDataConfiguration";
        }
    }
}
