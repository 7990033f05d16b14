/*
 * Moves the default-data configuration between the configuration form and an XML file. On export,
 * the form's current datasource record is read into a Config and every field is written as one
 * child element of a fixed root element. On import, the file is fully parsed into a fresh Config
 * before the form is touched. The values are then checked against the company's valid-value lists,
 * copied into the "@BOY_DEFAULT_CONFIG" datasource and shown on the form. Failed validation only
 * produces a message box. Parse and fill errors are rethrown with a prefixed message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Schema;

using SBO.UI;
using SBO.UI.FormItems;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.DataAccess;

using DefaultData.Model;
using static SBO.DI.B1BusinessObjects;
using System.Globalization;
using SBO.QuariFen.LRF;
using DefaultData.LRF;

namespace DefaultData.Control
{
    class ImportExportController
    {
        /// <summary>
        /// Holds the XML element names shared by the reader and the writer. The reader's switch
        /// matches child names against these constants, so renaming one changes the file format in
        /// both directions.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_B1_DEFAULTDATA";

            public const string BpGroupSupplier = "BpGroupSupplier";
            public const string BpHolidays = "BpHolidays";
            public const string BpGroupCustomer = "BpGroupCustomer";
            public const string BpInterestOnArrears = "BpInterestOnArrears";
            public const string ItemCustomsGroup = "ItemCustomsGroup";

            public const string BpPricelistCustomer = "BpPricelistCustomer";
            public const string BpType = "BpType";
            public const string BpLanguage = "BpLanguage";

            public const string BpTaxGroupCustomer = "BpTaxGroupCustomer";
            public const string BpTaxGroupSupplier = "BpTaxGroupSupplier";
            public const string BpPricelistSupplier = "BpPricelistSupplier";

            public const string BpProject = "BpProject";
            public const string BpShipmentType = "BpShipmentType";
            public const string ItemDefaultVendor = "ItemDefaultVendor";
            public const string ItemFixedAssetItem = "ItemFixedAssetItem";

            public const string BpTaxTypeCustomer = "BpTaxTypeCustomer";
            public const string BpTaxTypeSupplier = "BpTaxTypeSupplier";
            public const string BpTerritory = "BpTerritory";
            public const string ItemRequiredStock = "ItemRequiredStock";

            public const string ItemShipmentType = "ItemShipmentType";
            public const string ItemSalesUnit = "ItemSalesUnit";
            public const string ItemType = "ItemType";

            public const string ItemSalesItem = "ItemSalesItem";
            public const string ItemSalesTax = "ItemSalesTax";

            public const string ItemPhantomItem = "ItemPhantomItem";
            public const string ItemPackageSalesUnit = "ItemPackageSalesUnit";
            public const string ItemPurchaseUnit = "ItemPurchaseUnit";
            public const string ItemPurchaseItem = "ItemPurchaseItem";
            public const string ItemPurchaseTax = "ItemPurchaseTax";
            /// <summary>
            /// The element name in the file is this shortened string, not the constant's name.
            /// Files must use "ItemPackagePurchaseQuant" for the value to be read.
            /// </summary>
            public const string ItemPackagePurchaseQuantity = "ItemPackagePurchaseQuant";

            public const string ItemInventoryItem = "ItemInventoryItem";
            public const string ItemPackagePurchaseUnit = "ItemPackagePurchaseUnit";
            public const string ItemPackageSalesQuantity = "ItemPackageSalesQuantity";
            public const string ItemIssueMethod = "ItemIssueMethod";
            public const string ItemManufacturer = "ItemManufacturer";
            public const string ItemMaximumStock = "ItemMaximumStock";
            public const string ItemMinimumStock = "ItemMinimumStock";

            public const string ItemGroup = "ItemGroup";
            public const string ItemGroupAutopress = "ItemGroupAutopress";

            public const string BpBankAccount = "BpBankAccount";
            public const string BpBankName = "BpBankName";
            public const string BpBankCountry = "BpBankCountry";

            public const string BpCommitmentLevel = "BpCommitmentLevel";
            public const string BpCurrency = "BpCurrency";
            public const string BpCreditLimit = "BpCreditLimit";
            public const string BpDiscount = "BpDiscount";
            public const string ItemWarehouseUnit = "ItemWarehouseUnit";
        }

        /// <summary>
        /// Builds a Config from the form's current datasource record. This record is the source for
        /// ExportToXml.
        /// </summary>
        private Config GetFormData(B1Form eventForm)
        {
            return B1DBDatasource.ObjectGenerator<Config>.GetCurrentRecord(eventForm);
        }

        /// <summary>
        /// Validation runs first but only warns. The config is written to the datasource whether or
        /// not values were reported as missing.
        /// </summary>
        private void SetFormData(B1Form eventForm, Config config)
        {
            try
            {
                ValidateValidValues(config);

                // The datasource is filled from the object, then the form is refreshed so the new
                // values appear.
                eventForm.DBDatasources["@BOY_DEFAULT_CONFIG"].FillFromObject(config);

                eventForm.Update();
            }
            catch (Exception ex)
            {
                // Any failure, including a non-numeric territory during validation, becomes a new
                // exception whose message embeds the original one.
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Collects one line per field whose value is missing from its list of valid values. All
        /// lines are shown together in a single message box, and nothing is thrown.
        /// </summary>
        private void ValidateValidValues(Config config)
        {
            // Plain string concatenation. Each CheckValueExist call adds either an empty string or
            // one line ending in a newline.
            string errorMessageBuilder = string.Empty;

            // Numeric keys are formatted with the invariant culture so they match the string keys
            // of the lookup dictionaries. For example, a customer group of 105 is looked up as
            // "105".
            errorMessageBuilder += CheckValueExist(Common.BpGroups, config.BusinessPartner.GroupCustomer.ToString(CultureInfo.InvariantCulture), SboTranslation.BpGroup);
            errorMessageBuilder += CheckValueExist(Common.BpSupplierGroups, config.BusinessPartner.GroupSupplier.ToString(CultureInfo.InvariantCulture), SboTranslation.SupplierGroup);
            errorMessageBuilder += CheckValueExist(Common.Currencies, config.BusinessPartner.Currency, SboTranslation.Currency);
            errorMessageBuilder += CheckValueExist(Common.ShippingTypes, config.BusinessPartner.ShipmentType.ToString(CultureInfo.InvariantCulture), SboTranslation.ShippingType);

            // The territory is checked through Territories.Exist rather than a dictionary. An
            // empty territory is skipped, and a non-numeric one makes Convert.ToInt32 throw.
            if (!string.IsNullOrEmpty(config.BusinessPartner.Territory) && !Territories.Exist(Convert.ToInt32(config.BusinessPartner.Territory)))
            {
                errorMessageBuilder += string.Format("{0} value does not exist {1}", Translation.AreaOnlyCustomers, Environment.NewLine);
            }

            errorMessageBuilder += CheckValueExist(Common.Projects, config.BusinessPartner.Project, SboTranslation.Project);
            errorMessageBuilder += CheckValueExist(Common.Holidays, config.BusinessPartner.Holidays, Translation.Holidays);

            // The allowed tax type codes are empty, "Y", "N" and "E". The empty key duplicates the
            // empty-value skip in CheckValueExist.
            var validKeys = new Dictionary<string, string>()
                            {
                                { string.Empty, string.Empty },
                                { "Y", Translation.Liable },
                                { "N", Translation.Exempt },
                                { "E", SboTranslation.Eu }
                            };

            errorMessageBuilder += CheckValueExist(validKeys, config.BusinessPartner.TaxTypeCustomer, Translation.TaxTypeCustomer);
            errorMessageBuilder += CheckValueExist(validKeys, config.BusinessPartner.TaxTypeSupplier, Translation.TaxTypeVendor);

            errorMessageBuilder += CheckValueExist(Common.TaxGroupsSales, config.BusinessPartner.TaxGroupCustomer, Translation.TaxGroupCustomer);
            errorMessageBuilder += CheckValueExist(Common.TaxGroupsPurchase, config.BusinessPartner.TaxGroupSupplier, Translation.TaxGroupVendor);

            // Both price lists are checked against the same dictionary. The labels differ only in
            // the customer or supplier suffix.
            errorMessageBuilder += CheckValueExist(Common.Pricelists, config.BusinessPartner.PricelistCustomer.ToString(CultureInfo.InvariantCulture), SboTranslation.PriceList + " - " + SboTranslation.Customer);
            errorMessageBuilder += CheckValueExist(Common.Pricelists, config.BusinessPartner.PricelistSupplier.ToString(CultureInfo.InvariantCulture), SboTranslation.PriceList + " - " + SboTranslation.Supplier);

            errorMessageBuilder += CheckValueExist(Common.ShippingTypes, config.Item.ShipmentType.ToString(CultureInfo.InvariantCulture), SboTranslation.ShippingType);
            errorMessageBuilder += CheckValueExist(Common.Manufacturers, config.Item.Manufacturer.ToString(CultureInfo.InvariantCulture), Translation.Manufacturer);
            errorMessageBuilder += CheckValueExist(Common.TaxGroupsSales, config.Item.SalesTax, Translation.TaxGroupSales);
            errorMessageBuilder += CheckValueExist(Common.TaxGroupsPurchase, config.Item.PurchaseTax, Translation.TaxGroupPurchasing);

            errorMessageBuilder += CheckValueExist(Common.CustomsGroups, config.Item.CustomsGroup.ToString(CultureInfo.InvariantCulture), Translation.CustomsGroup);

            // The language is checked only for positive codes. This matches Apply, which treats -1
            // and 0 as no language.
            if (config.BusinessPartner.LanguageCode > 0)
            {
                errorMessageBuilder += CheckValueExist(Common.Languages, config.BusinessPartner.LanguageCode.ToString(CultureInfo.InvariantCulture), SboTranslation.Language);
            }

            errorMessageBuilder += CheckValueExist(Common.ItemGroups, config.Item.ItemGroup.ToString(CultureInfo.InvariantCulture), SboTranslation.ItemGroup);

            // The message box appears only when at least one line was collected.
            if (!string.IsNullOrEmpty(errorMessageBuilder))
            {
                Notification.MessageBox(errorMessageBuilder);
            }
        }

        /// <summary>
        /// Returns an empty string when the value is null, empty, "0" or "0.0", or when it is a key
        /// of validValues. Otherwise it returns "name value does not exist" followed by a newline.
        /// For example, a group of 0 is treated as unset and passes, while "105" absent from the
        /// dictionary yields one error line.
        /// </summary>
        private static string CheckValueExist(Dictionary<string, string> validValues, string value, string name)
        {
            if (!string.IsNullOrEmpty(value) && value != "0" && value != "0.0" && !validValues.ContainsKey(value))
            {
                return string.Format("{0} value does not exist {1}", name, Environment.NewLine);
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads an exported file back into a Config. Each recognised child element of the root
        /// overwrites one field, and only the exact text "Y" counts as true for flags.
        /// </summary>
        private Config GetXmlData(string path)
        {
            // The result starts from empty objects, so any element missing from the file leaves
            // that field at its empty-object value.
            var config = new Config(string.Empty, string.Empty, ConfigItem.GetEmptyObject(), ConfigBusinessPartner.GetEmptyObject());

            try
            {
                var masterConfignXmlParser = new XmlDocument();
                // With no resolver, the XmlDocument does not fetch external resources such as DTDs
                // while loading.
                masterConfignXmlParser.XmlResolver = null;
                masterConfignXmlParser.Load(path);

                // The first element with the root name is used, wherever it sits in the document.
                // A file without it is rejected.
                if (masterConfignXmlParser.GetElementsByTagName(XmlStructure.Root).Count != 0)
                {
                    var rootNode = masterConfignXmlParser.GetElementsByTagName(XmlStructure.Root)[0];

                    // Only direct children of the root are visited. Comments, text nodes and
                    // unknown element names match no case and are skipped. A repeated element
                    // overwrites the earlier value.
                    for (int i = 0; i < rootNode.ChildNodes.Count; i++)
                    {
                        // InnerText flattens the element's content. An empty element yields an
                        // empty string, which the numeric conversions below reject.
                        var node = rootNode.ChildNodes[i].InnerText;

                        switch (rootNode.ChildNodes[i].Name)
                        {
                            // Business Partner
                            case XmlStructure.BpBankAccount:
                                config.BusinessPartner.BankAccount = node;
                                break;
                            case XmlStructure.BpBankCountry:
                                config.BusinessPartner.BankCountry = node;
                                break;
                            case XmlStructure.BpBankName:
                                config.BusinessPartner.BankName = node;
                                break;
                            case XmlStructure.BpCommitmentLevel:
                                // Decimals and most integers are parsed with the invariant
                                // culture, matching how SetXmlData formats them. For example,
                                // "1500.5" reads as 1500.5 regardless of system locale.
                                config.BusinessPartner.CommitmentLevel = Convert.ToDecimal(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpCreditLimit:
                                config.BusinessPartner.CreditLimit = Convert.ToDecimal(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpCurrency:
                                config.BusinessPartner.Currency = node;
                                break;
                            case XmlStructure.BpDiscount:
                                config.BusinessPartner.Discount = Convert.ToDecimal(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpGroupCustomer:
                                config.BusinessPartner.GroupCustomer = Convert.ToInt32(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpGroupSupplier:
                                config.BusinessPartner.GroupSupplier = Convert.ToInt32(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpHolidays:
                                config.BusinessPartner.Holidays = node;
                                break;
                            case XmlStructure.BpInterestOnArrears:
                                config.BusinessPartner.InterestOnArrears = Convert.ToDecimal(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpPricelistCustomer:
                                config.BusinessPartner.PricelistCustomer = Convert.ToInt32(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpPricelistSupplier:
                                config.BusinessPartner.PricelistSupplier = Convert.ToInt32(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpProject:
                                config.BusinessPartner.Project = node;
                                break;
                            case XmlStructure.BpShipmentType:
                                config.BusinessPartner.ShipmentType = Convert.ToInt32(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.BpTaxGroupCustomer:
                                config.BusinessPartner.TaxGroupCustomer = node;
                                break;
                            case XmlStructure.BpTaxGroupSupplier:
                                config.BusinessPartner.TaxGroupSupplier = node;
                                break;
                            case XmlStructure.BpTaxTypeCustomer:
                                config.BusinessPartner.TaxTypeCustomer = node;
                                break;
                            case XmlStructure.BpTaxTypeSupplier:
                                config.BusinessPartner.TaxTypeSupplier = node;
                                break;
                            case XmlStructure.BpTerritory:
                                config.BusinessPartner.Territory = node;
                                break;
                            case XmlStructure.BpType:
                                config.BusinessPartner.Type = node;
                                break;
                            case XmlStructure.BpLanguage:
                                // This conversion passes no culture, unlike the invariant-culture
                                // parses around it. ItemShipmentType and ItemGroup below do the
                                // same.
                                config.BusinessPartner.LanguageCode = Convert.ToInt32(node);
                                break;

                            // Item
                            case XmlStructure.ItemCustomsGroup:
                                config.Item.CustomsGroup = Convert.ToInt32(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemDefaultVendor:
                                config.Item.DefaultVendor = node;
                                break;
                            case XmlStructure.ItemFixedAssetItem:
                                // Any text other than "Y", including "y" or "N", sets the flag to
                                // false.
                                config.Item.FixedAssetItem = (node == "Y");
                                break;
                            case XmlStructure.ItemInventoryItem:
                                config.Item.InventoryItem = (node == "Y");
                                break;
                            case XmlStructure.ItemIssueMethod:
                                config.Item.IssueMethod = node;
                                break;
                            case XmlStructure.ItemManufacturer:
                                config.Item.Manufacturer = Convert.ToInt32(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemMaximumStock:
                                config.Item.MaximumStock = Convert.ToDecimal(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemMinimumStock:
                                config.Item.MinimumStock = Convert.ToDecimal(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemPackagePurchaseQuantity:
                                config.Item.PackagePurchaseQuantity = Convert.ToDecimal(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemPackagePurchaseUnit:
                                config.Item.PackagePurchaseUnit = node;
                                break;
                            case XmlStructure.ItemPackageSalesQuantity:
                                config.Item.PackageSalesQuantity = Convert.ToDecimal(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemPackageSalesUnit:
                                config.Item.PackageSalesUnit = node;
                                break;
                            case XmlStructure.ItemPhantomItem:
                                config.Item.PhantomItem = (node == "Y");
                                break;
                            case XmlStructure.ItemPurchaseItem:
                                config.Item.PurchaseItem = (node == "Y");
                                break;
                            case XmlStructure.ItemPurchaseTax:
                                config.Item.PurchaseTax = node;
                                break;
                            case XmlStructure.ItemPurchaseUnit:
                                config.Item.PurchaseUnit = node;
                                break;
                            case XmlStructure.ItemRequiredStock:
                                config.Item.RequiredStock = Convert.ToDecimal(node, CultureInfo.InvariantCulture);
                                break;
                            case XmlStructure.ItemSalesItem:
                                config.Item.SalesItem = (node == "Y");
                                break;
                            case XmlStructure.ItemSalesTax:
                                config.Item.SalesTax = node;
                                break;
                            case XmlStructure.ItemSalesUnit:
                                config.Item.SalesUnit = node;
                                break;
                            case XmlStructure.ItemShipmentType:
                                config.Item.ShipmentType = Convert.ToInt32(node);
                                break;
                            case XmlStructure.ItemType:
                                config.Item.Type = node;
                                break;
                            case XmlStructure.ItemWarehouseUnit:
                                config.Item.WarehouseUnit = node;
                                break;
                            case XmlStructure.ItemGroup:
                                config.Item.ItemGroup = Convert.ToInt32(node);
                                break;
                            case XmlStructure.ItemGroupAutopress:
                                config.Item.ItemGroupAutoPressPopup = (node == "Y");
                                break;
                        }
                    }
                }
                else
                {
                    // This exception is raised inside the try and caught below, so its message
                    // ends up nested in the parse error text.
                    throw new Exception("XML File does not appear to be a valid Default Data Configuration");
                }
            }
            catch (Exception ex)
            {
                // Format errors from the conversions, load failures and the missing-root case all
                // surface here. The outer message reads "Error parsing XML File (...)" with the
                // inner message in brackets.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }

            return config;
        }

        /// <summary>
        /// Writes one element per config field under the root, in a fixed order. Every element
        /// written here has a matching case in GetXmlData, so an exported file can be re-imported.
        /// </summary>
        private void SetXmlData(string path, Config config)
        {
            // Output is indented and uses the system's default encoding. An existing file at the
            // path is overwritten.
            var xmlTextWriter = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };

            xmlTextWriter.WriteStartDocument();
            xmlTextWriter.WriteStartElement(XmlStructure.Root);

            // Business Partner
            xmlTextWriter.WriteElementString(XmlStructure.BpBankAccount, config.BusinessPartner.BankAccount);
            xmlTextWriter.WriteElementString(XmlStructure.BpBankCountry, config.BusinessPartner.BankCountry);
            xmlTextWriter.WriteElementString(XmlStructure.BpBankName, config.BusinessPartner.BankName);

            // Numbers use the invariant culture so GetXmlData can parse them back on any locale.
            xmlTextWriter.WriteElementString(XmlStructure.BpCommitmentLevel, config.BusinessPartner.CommitmentLevel.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.BpCreditLimit, config.BusinessPartner.CreditLimit.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.BpCurrency, config.BusinessPartner.Currency);
            xmlTextWriter.WriteElementString(XmlStructure.BpDiscount, config.BusinessPartner.Discount.ToString(CultureInfo.InvariantCulture));

            xmlTextWriter.WriteElementString(XmlStructure.BpGroupCustomer, config.BusinessPartner.GroupCustomer.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.BpGroupSupplier, config.BusinessPartner.GroupSupplier.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.BpHolidays, config.BusinessPartner.Holidays);

            xmlTextWriter.WriteElementString(XmlStructure.BpInterestOnArrears, config.BusinessPartner.InterestOnArrears.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.BpPricelistCustomer, config.BusinessPartner.PricelistCustomer.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.BpPricelistSupplier, config.BusinessPartner.PricelistSupplier.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.BpProject, config.BusinessPartner.Project);
            xmlTextWriter.WriteElementString(XmlStructure.BpShipmentType, config.BusinessPartner.ShipmentType.ToString(CultureInfo.InvariantCulture));

            xmlTextWriter.WriteElementString(XmlStructure.BpTaxGroupCustomer, config.BusinessPartner.TaxGroupCustomer);
            xmlTextWriter.WriteElementString(XmlStructure.BpTaxGroupSupplier, config.BusinessPartner.TaxGroupSupplier);
            xmlTextWriter.WriteElementString(XmlStructure.BpTaxTypeCustomer, config.BusinessPartner.TaxTypeCustomer);
            xmlTextWriter.WriteElementString(XmlStructure.BpTaxTypeSupplier, config.BusinessPartner.TaxTypeSupplier);
            xmlTextWriter.WriteElementString(XmlStructure.BpTerritory, config.BusinessPartner.Territory);
            xmlTextWriter.WriteElementString(XmlStructure.BpType, config.BusinessPartner.Type);
            xmlTextWriter.WriteElementString(XmlStructure.BpLanguage, config.BusinessPartner.LanguageCode.ToString(CultureInfo.InvariantCulture));

            // Items
            xmlTextWriter.WriteElementString(XmlStructure.ItemCustomsGroup, config.Item.CustomsGroup.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.ItemDefaultVendor, config.Item.DefaultVendor);
            // Flags are written as "Y" or "N", the format GetXmlData reads back.
            xmlTextWriter.WriteElementString(XmlStructure.ItemFixedAssetItem, config.Item.FixedAssetItem ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.ItemInventoryItem, config.Item.InventoryItem ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.ItemIssueMethod, config.Item.IssueMethod);
            xmlTextWriter.WriteElementString(XmlStructure.ItemManufacturer, config.Item.Manufacturer.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.ItemMaximumStock, config.Item.MaximumStock.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.ItemMinimumStock, config.Item.MinimumStock.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.ItemPackagePurchaseQuantity, config.Item.PackagePurchaseQuantity.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.ItemPackagePurchaseUnit, config.Item.PackagePurchaseUnit);
            xmlTextWriter.WriteElementString(XmlStructure.ItemPackageSalesQuantity, config.Item.PackageSalesQuantity.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.ItemPackageSalesUnit, config.Item.PackageSalesUnit);
            xmlTextWriter.WriteElementString(XmlStructure.ItemPhantomItem, config.Item.PhantomItem ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.ItemPurchaseItem, config.Item.PurchaseItem ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.ItemPurchaseTax, config.Item.PurchaseTax);
            xmlTextWriter.WriteElementString(XmlStructure.ItemPurchaseUnit, config.Item.PurchaseUnit);
            xmlTextWriter.WriteElementString(XmlStructure.ItemRequiredStock, config.Item.RequiredStock.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.ItemSalesItem, config.Item.SalesItem ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.ItemSalesTax, config.Item.SalesTax);
            xmlTextWriter.WriteElementString(XmlStructure.ItemSalesUnit, config.Item.SalesUnit);
            xmlTextWriter.WriteElementString(XmlStructure.ItemShipmentType, config.Item.ShipmentType.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.ItemType, config.Item.Type);
            xmlTextWriter.WriteElementString(XmlStructure.ItemWarehouseUnit, config.Item.WarehouseUnit);
            xmlTextWriter.WriteElementString(XmlStructure.ItemGroup, config.Item.ItemGroup.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteElementString(XmlStructure.ItemGroupAutopress, config.Item.ItemGroupAutoPressPopup ? "Y" : "N");

            // WriteEndDocument closes the still-open root element before the document ends.
            xmlTextWriter.WriteEndDocument();

            // The data is flushed and the file handle is released only when the method reaches
            // these calls.
            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }

        /// <summary>
        /// Export reads the form's current record and writes it to the given path. Any errors from
        /// the writer propagate unwrapped.
        /// </summary>
        public void ExportToXml(B1Form eventForm, string path)
        {
            Config temp = GetFormData(eventForm);
            SetXmlData(path, temp);
        }

        /// <summary>
        /// Import parses the whole file before touching the form, so a parse error leaves the form
        /// unchanged. The values are written to the datasource only after parsing succeeds.
        /// </summary>
        public void ImportFromXml(string path, B1Form eventForm)
        {
            Config temp = GetXmlData(path);
            SetFormData(eventForm, temp);
        }
    }
}
