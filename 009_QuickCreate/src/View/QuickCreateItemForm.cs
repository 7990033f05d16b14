namespace QuickCreate.View
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using SAPbouiCOM;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.QuariFen.Model;
    using SBO.Businesslogic;
    using SBO.DI;
    using SBO.ID;
    using SBO.UI;
    using SBO.UI.Events;
    using SBO.UI.FormItems;
    using SBO.UI.FormItems.Xml;
    using Control;
    using Model;
    using LRF;
    using Shared.Control;
    using BoIssueMethod = SAPbobsCOM.BoIssueMethod;
    using BoTaxTypes = SAPbobsCOM.BoTaxTypes;
    using BoYesNoEnum = SAPbobsCOM.BoYesNoEnum;
    using Common = SBO.Businesslogic.ValidValuesHelper.Common;
    using Field = SAPbobsCOM.Field;
    using Items = SAPbobsCOM.Items;
    using ItemTypeEnum = SAPbobsCOM.ItemTypeEnum;
    using Udf = SBO.Businesslogic.UdfHelper.Udf;

    /// <summary>
    /// An adapter that handles the quick create item form.
    /// </summary>
    public class QuickCreateItemForm : ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// The type of the form.
        /// </summary>
        public const string FormType = "BOY_23_02";

        /// <summary>
        /// The button indexes.
        /// </summary>
        private struct Button
        {
            /// <summary>
            /// The index of the Add button.
            /// </summary>
            public const string Add = "BOY_23_17";
        }

        /// <summary>
        /// The combo boxes indexes.
        /// </summary>
        internal struct ComboBox
        {
            /// <summary>
            /// The index of the item group combo box.
            /// </summary>
            public const string ItemGroup = "BOY_23_16";

            /// <summary>
            /// The index of the currency combo box.
            /// </summary>
            public const string Currency = "BOY_23_27";

            /// <summary>
            /// The index of the price list combo box.
            /// </summary>
            public const string PriceList = "BOY_23_28";

            /// <summary>
            /// The index of the manufacturer combo box.
            /// </summary>
            public const string Manufacturer = "BOY_23_C2";

            /// <summary>
            /// The index of the purchase volume unit combo box.
            /// </summary>
            public const string PurchaseVolumeUnit = "BOY_23_C1";

            /// <summary>
            /// The index of the purchase length unit combo box.
            /// </summary>
            public const string PurchaseLengthUnit = "BOY_23_C3";

            /// <summary>
            /// The index of the purchase width unit combo box.
            /// </summary>
            public const string PurchaseWidthUnit = "BOY_23_C4";

            /// <summary>
            /// The index of the purchase height unit combo box.
            /// </summary>
            public const string PurchaseHeightUnit = "BOY_23_C5";

            /// <summary>
            /// The index of the purchase weight unit combo box.
            /// </summary>
            public const string PurchaseWeightUnit = "BOY_23_C6";

            /// <summary>
            /// The index of the sales volume unit combo box.
            /// </summary>
            public const string SalesVolumeUnit = "BOY_23_C7";

            /// <summary>
            /// The index of the sales length unit combo box.
            /// </summary>
            public const string SalesLengthUnit = "BOY_23_C8";

            /// <summary>
            /// The index of the sales width unit combo box.
            /// </summary>
            public const string SalesWidthUnit = "BOY_23_C9";

            /// <summary>
            /// The index of the sales height unit combo box.
            /// </summary>
            public const string SalesHeightUnit = "BOY_23C10";

            /// <summary>
            /// The index of the sales weight unit combo box.
            /// </summary>
            public const string SalesWeightUnit = "BOY_23C11";

            /// <summary>
            /// The index of the NumberSeriesType combo box.
            /// </summary>
            public const string NumberSeriesType = "BOY_23C12";

            /// <summary>
            /// The index of the shipping type combo box.
            /// </summary>
            public const string ShippingType = "BOY_23C13";

            /// <summary>
            /// The index of the customs group combo box.
            /// </summary>
            public const string Customsgroup = "BOY_23C14";

            /// <summary>
            /// The index of the VAT type combo box.
            /// </summary>
            public const string VatType = "BOY_23C15";
        }

        /// <summary>
        /// The checkbox indexes.
        /// </summary>
        private struct CheckBox
        {
            /// <summary>
            /// The index of the inventory item checkbox.
            /// </summary>
            public const string InventoryItem = "BOY_23_18";

            /// <summary>
            /// The index of the sales item checkbox.
            /// </summary>
            public const string SalesItem = "BOY_23_19";

            /// <summary>
            /// The index of the purchase item checkbox.
            /// </summary>
            public const string PurchaseItem = "BOY_23_20";
        }

        /// <summary>
        /// The data table indexes.
        /// </summary>
        private struct DataTable
        {
            /// <summary>
            /// The index of the item master prices tale.
            /// </summary>
            public const string Prices = "BOY_23_21";

            /// <summary>
            /// The columns in the item master prices data table.
            /// </summary>
            public struct Column
            {
                /// <summary>
                /// The column for price list.
                /// </summary>
                public const string PriceList = "BOY_23_01";

                /// <summary>
                /// The column for the price.
                /// </summary>
                public const string Price = "BOY_23_02";

                /// <summary>
                /// The column for the currency.
                /// </summary>
                public const string Currency = "BOY_23_03";
            }
        }

        /// <summary>
        /// The edit text indexes.
        /// </summary>
        public struct EditText
        {
            /// <summary>
            /// The index of the item number edit text.
            /// </summary>
            public const string ItemCode = "BOY_23_13";

            /// <summary>
            /// The index of the barcode text.
            /// </summary>
            public const string BarCode = "BOY_23_14";

            /// <summary>
            /// The index of the item description edit text.
            /// </summary>
            public const string ItemDescription = "BOY_23_15";

            /// <summary>
            /// The index of the price edit text.
            /// </summary>
            public const string Price = "BOY_23_24";

            /// <summary>
            /// The index of the purchase length of the order item edit text.
            /// </summary>
            public const string PurchaseLength = "BOY_23_E1";

            /// <summary>
            /// The index of the purchase width of the order item edit text.
            /// </summary>
            public const string PurchaseWidth = "BOY_23_E2";

            /// <summary>
            /// The index of the purchase height of the order item edit text.
            /// </summary>
            public const string PurchaseHeight = "BOY_23_E3";

            /// <summary>
            /// The index of the purchase weight of the order item edit text.
            /// </summary>
            public const string PurchaseWeight = "BOY_23_E4";

            /// <summary>
            /// The index of the sales length of the order item edit text.
            /// </summary>
            public const string SalesLength = "BOY_23_E5";

            /// <summary>
            /// The index of the sales width of the order item edit text.
            /// </summary>
            public const string SalesWidth = "BOY_23_E6";

            /// <summary>
            /// The index of the sales height of the order item edit text.
            /// </summary>
            public const string SalesHeight = "BOY_23_E7";

            /// <summary>
            /// The index of the sales weight of the order item edit text.
            /// </summary>
            public const string SalesWeight = "BOY_23_E8";

            /// <summary>
            /// The index of the purchase factor 1 of the order item edit text.
            /// </summary>
            public const string PurchaseFactor1 = "BOY_23_E9";

            /// <summary>
            /// The index of the purchase factor 2 of the order item edit text.
            /// </summary>
            public const string PurchaseFactor2 = "BOY_23E10";

            /// <summary>
            /// The index of the purchase factor 3 of the order item edit text.
            /// </summary>
            public const string PurchaseFactor3 = "BOY_23E11";

            /// <summary>
            /// The index of the purchase factor 4 of the order item edit text.
            /// </summary>
            public const string PurchaseFactor4 = "BOY_23E12";

            /// <summary>
            /// The index of the sales factor 1 of the order item edit text.
            /// </summary>
            public const string SalesFactor1 = "BOY_23E13";

            /// <summary>
            /// The index of the sales factor 2 of the order item edit text.
            /// </summary>
            public const string SalesFactor2 = "BOY_23E14";

            /// <summary>
            /// The index of the sales factor 3 of the order item edit text.
            /// </summary>
            public const string SalesFactor3 = "BOY_23E15";

            /// <summary>
            /// The index of the sales factor 4 of the order item edit text.
            /// </summary>
            public const string SalesFactor4 = "BOY_23E16";

            /// <summary>
            /// The index of the purchase UoM edit text.
            /// </summary>
            public const string PurchaseUoM = "BOY_23E17";

            /// <summary>
            /// The index of the purchase packing UoM edit text.
            /// </summary>
            public const string PurchasePackingUoM = "BOY_23E18";

            /// <summary>
            /// The index of the purchase quantity per packing UoM edit text.
            /// </summary>
            public const string PurchaseQuantityPerPackingUom = "BOY_23E19";

            /// <summary>
            /// The index of the purchase MFR catalog no edit text.
            /// </summary>
            public const string PurchaseMfrCatalogNo = "BOY_23E20";

            /// <summary>
            /// The index of the sales UoM edit text.
            /// </summary>
            public const string SalesUoM = "BOY_23E21";

            /// <summary>
            /// The index of the sales packing UoM edit text.
            /// </summary>
            public const string SalesPackingUoM = "BOY_23E22";

            /// <summary>
            /// The index of the sales quantity per packing UoM edit text.
            /// </summary>
            public const string SalesQuantityPerPackingUom = "BOY_23E23";

            /// <summary>
            /// The index of the items per sales unit edit text.
            /// </summary>
            public const string ItemsPerSalesUnit = "BOY_23E24";

            /// <summary>
            /// The index of the items per purchase unit edit text.
            /// </summary>
            public const string ItemsPerPurchaseUnit = "BOY_23E25";

            /// <summary>
            /// The index of the item cost edit text.
            /// </summary>
            public const string ItemCost = "BOY_23E26";
        }

        /// <summary>
        /// The static text indexes.
        /// </summary>
        private struct StaticText
        {
            /// <summary>
            /// The index of the item number static text.
            /// </summary>
            public const string ItemCode = "BOY_23_10";

            /// <summary>
            /// The index of the bardcode static text.
            /// </summary>
            public const string BarCode = "BOY_23_11";

            /// <summary>
            /// The index of the item description static text.
            /// </summary>
            public const string ItemDescription = "BOY_23_12";

            /// <summary>
            /// The index of the item group static text.
            /// </summary>
            public const string ItemGroup = "BOY_23_09";

            /// <summary>
            /// The index of the price list static text.
            /// </summary>
            public const string PriceList = "BOY_23_22";

            /// <summary>
            /// The index of the price static text.
            /// </summary>
            public const string Price = "BOY_23_23";
        }

        /// <summary>
        /// The user datasources indexes.
        /// </summary>
        public struct Userdatasource
        {
            /// <summary>
            /// The index of the parent form user data source.
            /// </summary>
            public const string ParentFormUid = "BOY_23_01";

            /// <summary>
            /// The index of the item code user data source.
            /// </summary>
            public const string ItemCode = "BOY_23_02";

            /// <summary>
            /// The index of the barcode data user data source.
            /// </summary>
            public const string BarCode = "BOY_23_03";

            /// <summary>
            /// The index of the item description user data source.
            /// </summary>
            public const string ItemDescription = "BOY_23_04";

            /// <summary>
            /// The index of the item group user data source.
            /// </summary>
            public const string ItemGroup = "BOY_23_05";

            /// <summary>
            /// The index of the inventory item user data source.
            /// </summary>
            public const string InventoryItem = "BOY_23_06";

            /// <summary>
            /// The index of the sales item user data source.
            /// </summary>
            public const string SalesItem = "BOY_23_07";

            /// <summary>
            /// The index of the purchase item user data source.
            /// </summary>
            public const string PurchaseItem = "BOY_23_08";

            /// <summary>
            /// The index of the pricelist user data source.
            /// </summary>
            public const string PriceList = "BOY_23_29";

            /// <summary>
            /// The index of the price user data source.
            /// </summary>
            public const string Price = "BOY_23_25";

            /// <summary>
            /// The index of the currency user data source.
            /// </summary>
            public const string Currency = "BOY_23_26";

            /// <summary>
            /// The index of the item type user data source.
            /// </summary>
            public const string ItemType = "BOY_23_30";

            /// <summary>
            /// The index of the shipping type user data source.
            /// </summary>
            public const string ShippingType = "BOY_23_31";

            /// <summary>
            /// The index of the manufacturer user data source.
            /// </summary>
            public const string Manufacturer = "BOY_23_32";

            /// <summary>
            /// The index of the default vendor user data source.
            /// </summary>
            public const string DefaultVendor = "BOY_23_33";

            /// <summary>
            /// The index of the issue method user data source.
            /// </summary>
            public const string IssueMethod = "BOY_23_34";

            /// <summary>
            /// The index of the purchase UoM user data source.
            /// </summary>
            public const string PurchaseUoM = "BOY_23_35";

            /// <summary>
            /// The index of the purchase packing UoM user data source.
            /// </summary>
            public const string PurchasePackingUoM = "BOY_23_36";

            /// <summary>
            /// The index of the purchase quantity per packing UoM user data source.
            /// </summary>
            public const string PurchaseQuantityPerPackingUom = "BOY_23_37";

            /// <summary>
            /// The index of the sales UoM user data source.
            /// </summary>
            public const string SalesUoM = "BOY_23_38";

            /// <summary>
            /// The index of the sales packing UoM user data source.
            /// </summary>
            public const string SalesPackingUoM = "BOY_23_39";

            /// <summary>
            /// The index of the sales quantity per packing UoM user data source.
            /// </summary>
            public const string SalesQuantityPerPackingUom = "BOY_23_40";

            /// <summary>
            /// The index of the inventory UoM user data source.
            /// </summary>
            public const string InventoryUoM = "BOY_23_41";

            /// <summary>
            /// The index of the required item user data source.
            /// </summary>
            public const string Required = "BOY_23_42";

            /// <summary>
            /// The index of the minimum inventory level item user data source.
            /// </summary>
            public const string Minimum = "BOY_23_43";

            /// <summary>
            /// The index of the maximum inventory level item user data source.
            /// </summary>
            public const string Maximum = "BOY_23_44";

            /// <summary>
            /// The index of the tax group - purchasing item user data source.
            /// </summary>
            public const string TaxGroupPurchasing = "BOY_23_45";

            /// <summary>
            /// The index of the tax group - sales item user data source.
            /// </summary>
            public const string TaxGroupSales = "BOY_23_46";

            /// <summary>
            /// The index of the customs group user data source.
            /// </summary>
            public const string CustomsGroup = "BOY_23_47";

            /// <summary>
            /// The index of the fixed asset user data source.
            /// </summary>
            public const string FixedAsset = "BOY_23_48";

            /// <summary>
            /// The index of the phantom item user data source.
            /// </summary>
            public const string PhantomItem = "BOY_23_49";

            /// <summary>
            /// The index of the use additional data user data source.
            /// </summary>
            public const string UseAdditionalData = "BOY_23_51";

            /// <summary>
            /// The index of the properties user data source.
            /// </summary>
            public const string Properties = "BOY_23_U1";

            /// <summary>
            /// The index of the purchase length of the order item edit text.
            /// </summary>
            public const string PurchaseLength = "BOY_23_U2";

            /// <summary>
            /// The index of the purchase width of the order item edit text.
            /// </summary>
            public const string PurchaseWidth = "BOY_23_U3";

            /// <summary>
            /// The index of the purchase height of the order item edit text.
            /// </summary>
            public const string PurchaseHeight = "BOY_23_U4";

            /// <summary>
            /// The index of the purchase weight of the order item edit text.
            /// </summary>
            public const string PurchaseWeight = "BOY_23_U5";

            /// <summary>
            /// The index of the purchase volume unit of the order item combo box.
            /// </summary>
            public const string PurchaseVolumeUnit = "BOY_23_U6";

            /// <summary>
            /// The index of the purchase length unit of the order item combo box.
            /// </summary>
            public const string PurchaseLengthUnit = "BOY_23_U8";

            /// <summary>
            /// The index of the purchase width unit of the order item combo box.
            /// </summary>
            public const string PurchaseWidthUnit = "BOY_23_U9";

            /// <summary>
            /// The index of the purchase height unit of the order item combo box.
            /// </summary>
            public const string PurchaseHeightUnit = "BOY_23_U10";

            /// <summary>
            /// The index of the purchase weight unit of the order item combo box.
            /// </summary>
            public const string PurchaseWeightUnit = "BOY_23_U11";

            /// <summary>
            /// The index of the purchase factor 1 of the order item edit text.
            /// </summary>
            public const string PurchaseFactor1 = "BOY_23_U23";

            /// <summary>
            /// The index of the purchase factor 2 of the order item edit text.
            /// </summary>
            public const string PurchaseFactor2 = "BOY_23_U25";

            /// <summary>
            /// The index of the purchase factor 3 of the order item edit text.
            /// </summary>
            public const string PurchaseFactor3 = "BOY_23_U26";

            /// <summary>
            /// The index of the purchase factor 4 of the order item edit text.
            /// </summary>
            public const string PurchaseFactor4 = "BOY_23_U27";

            /// <summary>
            /// The index of the sales factor 1 of the order item edit text.
            /// </summary>
            public const string SalesFactor1 = "BOY_23_U28";

            /// <summary>
            /// The index of the sales factor 2 of the order item edit text.
            /// </summary>
            public const string SalesFactor2 = "BOY_23_U29";

            /// <summary>
            /// The index of the sales factor 3 of the order item edit text.
            /// </summary>
            public const string SalesFactor3 = "BOY_23_U30";

            /// <summary>
            /// The index of the sales factor 4 of the order item edit text.
            /// </summary>
            public const string SalesFactor4 = "BOY_23_U31";

            /// <summary>
            /// The index of the sales width of the order item edit text.
            /// </summary>
            public const string SalesWidth = "BOY_23_U12";

            /// <summary>
            /// The index of the sales height of the order item edit text.
            /// </summary>
            public const string SalesHeight = "BOY_23_U13";

            /// <summary>
            /// The index of the sales weight of the order item edit text.
            /// </summary>
            public const string SalesWeight = "BOY_23_U15";

            /// <summary>
            /// The index of the sales length of the order item edit text.
            /// </summary>
            public const string SalesLength = "BOY_23_U21";

            /// <summary>
            /// The index of the sales volume unit of the order item combo box.
            /// </summary>
            public const string SalesVolumeUnit = "BOY_23_U16";

            /// <summary>
            /// The index of the sales length unit of the order item combo box.
            /// </summary>
            public const string SalesLengthUnit = "BOY_23_U17";

            /// <summary>
            /// The index of the sales width unit of the order item combo box.
            /// </summary>
            public const string SalesWidthUnit = "BOY_23_U18";

            /// <summary>
            /// The index of the sales height unit of the order item combo box.
            /// </summary>
            public const string SalesHeightUnit = "BOY_23_U19";

            /// <summary>
            /// The index of the sales weight unit of the order item combo box.
            /// </summary>
            public const string SalesWeightUnit = "BOY_23_U20";

            /// <summary>
            /// The index of the NumberSeriesType user data source.
            /// </summary>
            public const string NumberSeriesType = "BOY_23_U22";

            /// <summary>
            /// The index of the vat type user data source.
            /// </summary>
            public const string VatType = "BOY_23_U32";

            /// <summary>
            /// The index of the purchase MFR catalog no edit text.
            /// </summary>
            public const string PurchaseMfrCatalogNo = "BOY_23_U33";

            /// <summary>
            /// The index of the items per sales unit edit text.
            /// </summary>
            public const string ItemsPerSalesUnit = "BOY_23_U34";

            /// <summary>
            /// The index of the items per purchase unit edit text.
            /// </summary>
            public const string ItemsPerPurchaseUnit = "BOY_23_U35";

            /// <summary>
            /// The index of the item cost edit text.
            /// </summary>
            public const string ItemCost = "BOY_23_U36";
        }

        #endregion

        #region Fields

        /// <summary>
        /// Preferred width for all static texts.
        /// </summary>
        private const int StaticTextsWidth = 109;

        /// <summary>
        /// Preferred width for all non-combo box columns.
        /// </summary>
        private const int CustomizedInputFieldwidth = 109;

        /// <summary>
        /// The Ui combobox uids for all dimensions - used for controling the form layout.
        /// </summary>
        private static readonly List<string> DimensionComboBoxesUid = new List<string>
        {
            ComboBox.SalesLengthUnit, ComboBox.SalesHeightUnit, ComboBox.SalesWeightUnit,
            ComboBox.SalesWidthUnit, ComboBox.PurchaseHeightUnit, ComboBox.PurchaseLengthUnit,
            ComboBox.PurchaseWeightUnit, ComboBox.PurchaseWidthUnit
        };

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="QuickCreateItemForm" /> class.
        /// </summary>
        /// <param name="addonData">Data and component represention from the add-on</param>
        public QuickCreateItemForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion

        /// <summary>
        /// Prototype event for notifying that the quick create item form has been loaded.
        /// </summary>
        /// <param name="loadedForm">The loaded form</param>
        public delegate void FormQuickCreateItemLoadedHandler(B1Form loadedForm);

        /// <summary>
        /// Called when the quick create item form has been loaded. The loaded form is passed to the event.
        /// </summary>
        public static event FormQuickCreateItemLoadedHandler FormItemLoadedEvent;

        #region Public Methods

        /// <summary>
        /// Event is raised when item is pressed.
        /// </summary>
        /// <param name="pVal">The Business Object Information event arguments.</param>
        /// <param name="f">The form processing the event.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form f)
        {
            base.EventItem(pVal, f);

            if (pVal.FormTypeEx == FormType)
            {
                // User has pressed the Add button
                if (pVal.IsItemPressed(Button.Add))
                {
                    // Quick create item has succeeded
                    if (QuickAddItem(f) == 0)
                    {
                        // Notifiy successfull add of item
                        Notification.StatusbarSuccess(
                            Translation.OperationCompletedSuccessfully);

                        // Find parent form
                        string parentFormUid = Convert.ToString(
                            f.UserDatasources[Userdatasource.ParentFormUid].ValueAsString);
                        // The parent lookup and the new key are read before this form is closed,
                        // because its data sources are gone afterwards.
                        B1Form parentForm = B1Form.IsFormOpen(parentFormUid, false)
                            ? B1Form.GetForm(parentFormUid)
                            : null;

                        // Get the newly added itemcode
                        string addedItemCode = GetNewObjectKey.KeyAsString;

                        // The dialog closes before the parent is updated, so the parent can take
                        // focus and run its search or line entry.
                        f.Close();

                        UpdateParentFormAfterQuickCreateItemAdd(parentForm, addedItemCode);
                    }
                    else
                    {
                        // Notifiy that operation fail, show SAP error
                        Notification.StatusbarError(GetLastError.ErrorDescription);
                    }
                }

                // The price has been changed
                if (pVal.EventType == BoEventTypes.et_VALIDATE && pVal.ItemUID == EditText.Price)
                {
                    // Get the UI table and find the correct row by using the priceListIndex
                    B1DataTable priceListDataTable = f.DataTables[DataTable.Prices];
                    // The combo box is bound to this data source, so it already holds the selected
                    // price list number when the event arrives.
                    int priceListIndex = f.UserDatasources[Userdatasource.PriceList].ValueAsInteger;
                    // The price table holds one row per price list, so the selected list decides
                    // which row the price edit writes to. An unknown list throws here.
                    int dataTableRow = GetDataTableRow(f, priceListIndex);

                    // Updated the price accordingly
                    priceListDataTable.SetValue(
                        FormType, dataTableRow, f.UserDatasources[Userdatasource.Price].ValueAsDouble);
                }

                // The probellist has been changed
                if (pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.ItemUID == ComboBox.PriceList)
                {
                    // Get the UI table and find the correct row by using the priceListIndex
                    B1DataTable priceListDataTable = f.DataTables[DataTable.Prices];
                    int priceListIndex = f.UserDatasources[Userdatasource.PriceList].ValueAsInteger;
                    int dataTableRow = GetDataTableRow(f, priceListIndex);

                    // Update the price and currency accordingly
                    f.UserDatasources[Userdatasource.Price].ValueAsDouble = 
                        priceListDataTable.GetValueAsDouble(FormType, dataTableRow);
                    // The price is read through FormType, which equals the price column uid. The
                    // price edit and the currency combo then show the values stored for the newly
                    // selected list.
                    f.UserDatasources[Userdatasource.Currency].ValueAsString =
                        priceListDataTable.GetValueAsString(DataTable.Column.Currency, dataTableRow);
                }

                // The currency has been changed
                if (pVal.EventType == BoEventTypes.et_COMBO_SELECT && pVal.ItemUID == ComboBox.Currency)
                {
                    // Get the UI table and find the correct row by using the priceListIndex
                    B1DataTable priceListDataTable = f.DataTables[DataTable.Prices];
                    int priceListIndex = f.UserDatasources[Userdatasource.PriceList].ValueAsInteger;
                    int dataTableRow = GetDataTableRow(f, priceListIndex);

                    // Update the currency accordingly
                    priceListDataTable.SetValue(
                        DataTable.Column.Currency,
                        dataTableRow,
                        f.UserDatasources[Userdatasource.Currency].ValueAsString);
                }

                // Handle switching between manual and automatic numbering
                if (pVal.IsComboSelect(ComboBox.NumberSeriesType) && pVal.ItemChanged)
                {
                    HandleNumberingOptionComboboxSwitch(f);
                }
            }
        }

        /// <summary>
        /// Event is raised when menu is pressed.
        /// </summary>
        /// <param name="pVal">The Menu Event arguments.</param>
        /// <param name="f">The form processing the event.</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form f)
        {
            base.EventMenu(pVal, f);

            var menuUid = pVal.MenuUID;

            // This uid must match the one added and removed in EventRightClick.
            if (menuUid == "BOY_23_QUIC_QCCONFI")
            {
                if (!pVal.BeforeAction)
                {
                    ConfigurationForm.OpenForm();
                }
            }
        }

        /// <summary>
        /// Event is raised when a right click pops up. This is used for adding menu elements to
        /// the predefined list.
        /// </summary>
        /// <param name="pVal">The right click event arguments.</param>
        /// <param name="eventForm">The form processing the event.</param>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm); // Must notify the super class of events.

            if (AdditionalSuperUserController.IsCurrentUserB1UPSuperUserAndIsNotBrowserMode()
                && eventForm.TypeEx == FormType)
            {
                // The menu entry is added before the client shows the menu and removed after, so
                // it only appears on this form.
                if (pVal.BeforeAction)
                {
                    RightClickController.GetRightClickMenuItemParent().AddMenuItem(
                        "BOY_23_QUIC_QCCONFI",
                        Translation.QuickCreateConfiguration,
                        AddonData.GetAddonResourceFolder() + @"\quick_create.bmp");
                }
                else
                {
                    // Remove our right click menu item after the original right click event has ended
                    B1MenuItem.RemoveMenuItem("BOY_23_QUIC_QCCONFI");
                }
            }
        }

        /// <summary>
        /// Open the Quick create item form.
        /// </summary>
        /// <param name="parentUid">The Uid for the form the Quick Create was called from</param>
        public static void OpenForm(string parentUid)
        {
            QuickCreate.Module.FeedbackUseOfItem++;
            B1Form newform = DesignForm();

            try
            {
                // We want smooth data loading
                newform.Freeze();

                // Set the parent form Uid
                newform.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentUid;

                // Create a data table with default pricelist
                newform.DataTables[DataTable.Prices].ExecuteQuery(
                    "SELECT OPLN.ListNum AS BOY_23_01, 0.0 AS BOY_23_02, OADM.MainCurncy AS BOY_23_03 " +
                    "FROM OPLN JOIN OADM ON 1=1");

                // Setup the item group combo box
                var cboItemGroup = newform.ComboBoxes[ComboBox.ItemGroup];
                cboItemGroup.Clear();
                cboItemGroup.SetValidValues(Common.ItemGroups);

                // Set the first item group as selected
                newform.UserDatasources[Userdatasource.ItemGroup].ValueAsInteger =
                    Convert.ToInt32(cboItemGroup.ValidValues[0].Value);

                // Setup the pricelist combo box
                var cboPriceList = newform.ComboBoxes[ComboBox.PriceList];
                cboPriceList.Clear();
                cboPriceList.SetValidValues(Common.Pricelists);

                // Set the first price list as selected
                newform.UserDatasources[Userdatasource.PriceList].ValueAsInteger =
                    Convert.ToInt32(cboPriceList.ValidValues[0].Value);

                // Setup the currency
                var cboCurrency = newform.ComboBoxes[ComboBox.Currency];
                cboCurrency.Clear();
                cboCurrency.SetValidValues(Common.Currencies);

                // Set local currency as selected
                newform.UserDatasources[Userdatasource.Currency].ValueAsString =
                    B1CompanyInfo.GetCompanyInfo().LocalCurrency;

                // Default to inventory, sales and purchase item
                newform.UserDatasources[Userdatasource.InventoryItem].ValueAsString =
                    newform.CheckBoxes[CheckBox.InventoryItem].ValOn;
                newform.UserDatasources[Userdatasource.SalesItem].ValueAsString =
                        newform.CheckBoxes[CheckBox.SalesItem].ValOn;
                newform.UserDatasources[Userdatasource.PurchaseItem].ValueAsString =
                        newform.CheckBoxes[CheckBox.PurchaseItem].ValOn;

                SetupValidValues(newform);
                SetValidValuesForUdf(newform);

                // This sets the default series, then fills or unlocks the item code to match.
                HandleSeriesSelectionComboboxOnLoadAndSwitch(newform);
            }
            finally
            {
                newform.UnFreeze();
                // Subscribers get the form after unfreezing, whether or not setup completed.
                NotifyItemFormLoaded(newform);
            }
        }

        private static void SetupValidValues(B1Form f)
        {
            var cboManufacturer = f.ComboBoxes[ComboBox.Manufacturer];
            cboManufacturer.Clear();
            cboManufacturer.SetValidValues(Common.Manufacturers);
            cboManufacturer.ExpandType = BoExpandType.et_ValueDescription;

            var cboShippingType = f.ComboBoxes[ComboBox.ShippingType];
            cboShippingType.Clear();
            var shippingTypes = Common.ShippingTypes;
            
            // Add a valid valuw with '0' as the index - we want the 'enabled' behavior.
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0", string.Empty), ref shippingTypes);

            cboShippingType.SetValidValues(shippingTypes);
            cboShippingType.ExpandType = BoExpandType.et_ValueDescription;

            // Set Volume Unit as valid
            var cboVolumeUnit = f.ComboBoxes[ComboBox.PurchaseVolumeUnit];
            cboVolumeUnit.Clear();
            cboVolumeUnit.SetValidValues(Common.VolumeUnits);
            cboVolumeUnit.ExpandType = BoExpandType.et_ValueDescription;
            f.UserDatasources[Userdatasource.PurchaseVolumeUnit].ValueAsInteger =
                Convert.ToInt32(cboVolumeUnit.ValidValues[0].Value);

            // Set Weight Unit as valid
            var cboWeightUnit = f.ComboBoxes[ComboBox.PurchaseWeightUnit];
            cboWeightUnit.Clear();
            cboWeightUnit.SetValidValues(Common.WeightUoM);
            cboWeightUnit.ExpandType = BoExpandType.et_ValueDescription;
            f.UserDatasources[Userdatasource.PurchaseWeightUnit].ValueAsInteger =
                Convert.ToInt32(cboWeightUnit.ValidValues[0].Value);

            // Set Width Unit as valid
            var cboWidthUnit = f.ComboBoxes[ComboBox.PurchaseWidthUnit];
            cboWidthUnit.Clear();
            cboWidthUnit.SetValidValues(Common.LengthAndWidthUoM);
            cboWidthUnit.ExpandType = BoExpandType.et_ValueDescription;
            f.UserDatasources[Userdatasource.PurchaseWidthUnit].ValueAsInteger =
                Convert.ToInt32(cboWidthUnit.ValidValues[0].Value);

            // Set Height Unit as valid
            var cboHeightUnit = f.ComboBoxes[ComboBox.PurchaseHeightUnit];
            cboHeightUnit.Clear();
            cboHeightUnit.SetValidValues(Common.LengthAndWidthUoM);
            cboHeightUnit.ExpandType = BoExpandType.et_ValueDescription;
            f.UserDatasources[Userdatasource.PurchaseHeightUnit].ValueAsInteger =
                Convert.ToInt32(cboHeightUnit.ValidValues[0].Value);

            // Set Length Unit as valid
            var cboLengthUnit = f.ComboBoxes[ComboBox.PurchaseLengthUnit];
            cboLengthUnit.Clear();
            cboLengthUnit.SetValidValues(Common.LengthAndWidthUoM);
            cboLengthUnit.ExpandType = BoExpandType.et_ValueDescription;
            f.UserDatasources[Userdatasource.PurchaseLengthUnit].ValueAsInteger =
                Convert.ToInt32(cboLengthUnit.ValidValues[0].Value);

            // Set Customs Group as valid
            var cboCustomsGroup = f.ComboBoxes[ComboBox.Customsgroup];
            cboCustomsGroup.Clear();
            cboCustomsGroup.SetValidValues(Common.CustomsGroups);
            cboCustomsGroup.ExpandType = BoExpandType.et_ValueDescription;

            // Set VAT Types as valid
            var cboVatTypes = f.ComboBoxes[ComboBox.VatType];
            cboVatTypes.Clear();
            cboVatTypes.SetValidValues(Common.GetVatTypes(ItemVatTypeKeyOption.Order));
            cboVatTypes.ExpandType = BoExpandType.et_ValueDescription;

            // Purchase factors 1 to 4 default to 1. QuickAddItem always writes them, so a cleared
            // field is stored as 0.
            f.EditTexts["BOY_23_E9"].ValueAsDouble = 1;
            f.EditTexts["BOY_23E10"].ValueAsDouble = 1;
            f.EditTexts["BOY_23E11"].ValueAsDouble = 1;
            f.EditTexts["BOY_23E12"].ValueAsDouble = 1;

            // Items per purchase unit and items per sales unit default to 1.
            f.EditTexts["BOY_23E25"].ValueAsDouble = 1;
            f.EditTexts["BOY_23E24"].ValueAsDouble = 1;

            // Set Volume Unit as valid
            var cboSalesVolumeUnit = f.ComboBoxes[ComboBox.SalesVolumeUnit];
            cboSalesVolumeUnit.Clear();
            cboSalesVolumeUnit.SetValidValues(Common.VolumeUnits);
            cboSalesVolumeUnit.ExpandType = BoExpandType.et_ValueDescription;
            f.UserDatasources[Userdatasource.SalesVolumeUnit].ValueAsInteger =
                Convert.ToInt32(cboSalesVolumeUnit.ValidValues[0].Value);

            // Set Weight Unit as valid
            var cboSalesWeightUnit = f.ComboBoxes[ComboBox.SalesWeightUnit];
            cboSalesWeightUnit.Clear();
            cboSalesWeightUnit.SetValidValues(Common.WeightUoM);
            cboSalesWeightUnit.ExpandType = BoExpandType.et_ValueDescription;
            f.UserDatasources[Userdatasource.SalesWeightUnit].ValueAsInteger =
                Convert.ToInt32(cboSalesWeightUnit.ValidValues[0].Value);

            // Set Width Unit as valid
            var cboSalesWidthUnit = f.ComboBoxes[ComboBox.SalesWidthUnit];
            cboSalesWidthUnit.Clear();
            cboSalesWidthUnit.SetValidValues(Common.LengthAndWidthUoM);
            cboSalesWidthUnit.ExpandType = BoExpandType.et_ValueDescription;
            f.UserDatasources[Userdatasource.SalesWidthUnit].ValueAsInteger =
                Convert.ToInt32(cboSalesWidthUnit.ValidValues[0].Value);

            // Set Height Unit as valid
            var cboSalesHeightUnit = f.ComboBoxes[ComboBox.SalesHeightUnit];
            cboSalesHeightUnit.Clear();
            cboSalesHeightUnit.SetValidValues(Common.LengthAndWidthUoM);
            cboSalesHeightUnit.ExpandType = BoExpandType.et_ValueDescription;
            f.UserDatasources[Userdatasource.SalesHeightUnit].ValueAsInteger =
                Convert.ToInt32(cboSalesHeightUnit.ValidValues[0].Value);

            // Set Length Unit as valid
            var cboSalesLengthUnit = f.ComboBoxes[ComboBox.SalesLengthUnit];
            cboSalesLengthUnit.Clear();
            cboSalesLengthUnit.SetValidValues(Common.LengthAndWidthUoM);
            cboSalesLengthUnit.ExpandType = BoExpandType.et_ValueDescription;
            f.UserDatasources[Userdatasource.SalesLengthUnit].ValueAsInteger =
                Convert.ToInt32(cboSalesLengthUnit.ValidValues[0].Value);

            // Sales factors 1 to 4 default to 1, for the same reason as the purchase factors.
            f.EditTexts["BOY_23E13"].ValueAsDouble = 1;
            f.EditTexts["BOY_23E14"].ValueAsDouble = 1;
            f.EditTexts["BOY_23E15"].ValueAsDouble = 1;
            f.EditTexts["BOY_23E16"].ValueAsDouble = 1;
        }

        private static void SetValidValuesForUdf(B1Form f)
        {
            List<ItemField> orderedFieldItems = ItemFieldsController.GetItemFields();
            orderedFieldItems.Sort();

            int udfNumber = 0;

            foreach (ItemField orderedFieldItem in orderedFieldItems)
            {
                // Position 999 marks a field that is not shown. Only shown UDF fields advance the
                // counter, so BOY_U{n} follows the order in which AddCustomizedFields created the
                // controls.
                if (orderedFieldItem.Position != 999 && !string.IsNullOrEmpty(orderedFieldItem.Udf))
                {
                    // The control uid is BOY_U{n}; its data source is BOY_U{n}U.
                    string udfItemUserDatasourceUid = string.Format("BOY_U{0}", udfNumber);
                    Udf orderUdf = ItemFieldsController.GetUdfByAlias(orderedFieldItem.Udf, UdfSource.Header);

                    var udfValidValues = UdfHelper.GetValidValuesFromUdf(orderUdf.Table, orderUdf.Alias);

                    if (udfValidValues.Count > 0)
                    {
                        // Get the combo box
                        var cboUdf = f.ComboBoxes[udfItemUserDatasourceUid];

                        // Set the valid values
                        cboUdf.SetValidValues(udfValidValues);
                        // The default is written through the bound data source, so it is what the
                        // add reads later.
                        cboUdf.SetDatasourceValue(orderUdf.DefaultValue);
                    }
                    else if (!string.IsNullOrEmpty(orderUdf.DefaultValue))
                    {
                        var txtUdf = f.EditTexts[udfItemUserDatasourceUid];
                        txtUdf.SetDatasourceValue(orderUdf.DefaultValue);
                    }
                    
                    udfNumber++;
                }
            }
        }

        /// <summary>
        /// Design the Item form.
        /// </summary>
        /// <returns>The generated form.</returns>
        private static B1Form DesignForm()
        {
            B1Form newForm = null;

            // Load form from XML
            if (CacheController.CheckXmlFile(FormType))
            {
                newForm = B1Form.GetFromXml(FormType, CacheController.GetPath(FormType));
            }

            // Design form from scratch
            if (newForm == null)
            {
                // Create form
                newForm = new B1Form(Translation.QuickCreateItemMasterData, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 550, 150);

                // Create Userdatasources
                // ----------------------
                newForm.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 100);
                B1UserDatasource itemCode = newForm.UserDatasources.Add(Userdatasource.ItemCode, BoDataType.dt_SHORT_TEXT, 50);
                B1UserDatasource barCode = newForm.UserDatasources.Add(Userdatasource.BarCode, BoDataType.dt_SHORT_TEXT, 16);
                B1UserDatasource itemDescription = newForm.UserDatasources.Add(Userdatasource.ItemDescription, BoDataType.dt_SHORT_TEXT, 100);
                B1UserDatasource itemGroup = newForm.UserDatasources.Add(Userdatasource.ItemGroup, BoDataType.dt_SHORT_NUMBER);

                // Inventory type
                B1UserDatasource inventoryItem = newForm.UserDatasources.Add(Userdatasource.InventoryItem, BoDataType.dt_SHORT_TEXT, 1);
                B1UserDatasource salesItem = newForm.UserDatasources.Add(Userdatasource.SalesItem, BoDataType.dt_SHORT_TEXT, 1);
                B1UserDatasource purchaseItem = newForm.UserDatasources.Add(Userdatasource.PurchaseItem, BoDataType.dt_SHORT_TEXT, 1);

                // Pricelist fields
                B1UserDatasource priceList = newForm.UserDatasources.Add(Userdatasource.PriceList, BoDataType.dt_SHORT_NUMBER);
                B1UserDatasource price = newForm.UserDatasources.Add(Userdatasource.Price, BoDataType.dt_PRICE);
                B1UserDatasource currency = newForm.UserDatasources.Add(Userdatasource.Currency, BoDataType.dt_SHORT_TEXT, 3);

                newForm.UserDatasources.Add(Userdatasource.ItemType, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(Userdatasource.ShippingType, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.Manufacturer, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.DefaultVendor, BoDataType.dt_SHORT_TEXT, 15);
                newForm.UserDatasources.Add(Userdatasource.IssueMethod, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(Userdatasource.PurchaseUoM, BoDataType.dt_SHORT_TEXT, 20);
                newForm.UserDatasources.Add(Userdatasource.PurchasePackingUoM, BoDataType.dt_SHORT_TEXT, 20);
                newForm.UserDatasources.Add(Userdatasource.PurchaseQuantityPerPackingUom, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.SalesUoM, BoDataType.dt_SHORT_TEXT, 20);
                newForm.UserDatasources.Add(Userdatasource.SalesPackingUoM, BoDataType.dt_SHORT_TEXT, 20);
                newForm.UserDatasources.Add(Userdatasource.SalesQuantityPerPackingUom, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.InventoryUoM, BoDataType.dt_SHORT_TEXT, 20);
                newForm.UserDatasources.Add(Userdatasource.Required, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.Minimum, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.Maximum, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.TaxGroupPurchasing, BoDataType.dt_SHORT_TEXT, 8);
                newForm.UserDatasources.Add(Userdatasource.TaxGroupSales, BoDataType.dt_SHORT_TEXT, 8);
                newForm.UserDatasources.Add(Userdatasource.CustomsGroup, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.FixedAsset, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(Userdatasource.PhantomItem, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(Userdatasource.UseAdditionalData, BoDataType.dt_SHORT_TEXT, 1);
                newForm.UserDatasources.Add(Userdatasource.Properties, BoDataType.dt_SHORT_TEXT, 64);

                // This holds the numeric VAT type that QuickAddItem casts to BoTaxTypes.
                newForm.UserDatasources.Add(Userdatasource.VatType, BoDataType.dt_LONG_NUMBER, 1);
                newForm.UserDatasources.Add(
                    Userdatasource.PurchaseMfrCatalogNo, BoDataType.dt_SHORT_TEXT, 50);
                
                // Userdatasources for the order item form fields
                // ----------------------------------------------
                newForm.UserDatasources.Add(Userdatasource.PurchaseLength, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.PurchaseWidth, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.PurchaseHeight, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.PurchaseWeight, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.PurchaseVolumeUnit, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.PurchaseLengthUnit, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.PurchaseWidthUnit, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.PurchaseHeightUnit, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.PurchaseWeightUnit, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.PurchaseFactor1, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.PurchaseFactor2, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.PurchaseFactor3, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.PurchaseFactor4, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.SalesFactor1, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.SalesFactor2, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.SalesFactor3, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.SalesFactor4, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.SalesWidth, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.SalesHeight, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.SalesWeight, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.SalesLength, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.SalesVolumeUnit, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.SalesLengthUnit, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.SalesWidthUnit, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.SalesHeightUnit, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.SalesWeightUnit, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.NumberSeriesType, BoDataType.dt_LONG_NUMBER);
                newForm.UserDatasources.Add(Userdatasource.ItemsPerSalesUnit, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.ItemsPerPurchaseUnit, BoDataType.dt_QUANTITY);
                newForm.UserDatasources.Add(Userdatasource.ItemCost, BoDataType.dt_QUANTITY);
                
                // Create datatable with pricelist data
                B1DataTable priceListDataTable = newForm.DataTables.Add(DataTable.Prices);
                priceListDataTable.Columns.Add(DataTable.Column.PriceList, BoFieldsType.ft_Integer);
                priceListDataTable.Columns.Add(DataTable.Column.Price, BoFieldsType.ft_Float);
                priceListDataTable.Columns.Add(DataTable.Column.Currency, BoFieldsType.ft_AlphaNumeric, 3);

                // Create labels
                B1StaticText lblItemNumberLabel = newForm.StaticTexts.Add(StaticText.ItemCode, SboTranslation.ItemCode, 67); // Item-No.
                B1StaticText lblBarcodeLabel = newForm.StaticTexts.Add(StaticText.BarCode, SboTranslation.BarCode, 70); // Barcode
                B1StaticText lblItemDescriptionLabel = newForm.StaticTexts.Add(
                    StaticText.ItemDescription, SboTranslation.Description, 109); // Description
                B1StaticText lblItemGroupLabel = newForm.StaticTexts.Add(StaticText.ItemGroup, SboTranslation.ItemGroup, 109); // Item Group
                B1StaticText lblPriceListLabel = newForm.StaticTexts.Add(StaticText.PriceList, SboTranslation.PriceList, 109); // Price List
                B1StaticText lblPriceLabel = newForm.StaticTexts.Add(StaticText.Price, SboTranslation.UnitPrice, 52); // Unit Price

                // Create textboxes
                B1EditText txtItemNumber = newForm.EditTexts.Add(EditText.ItemCode, SboTranslation.ItemCode, itemCode.Uid, 109);
                B1EditText txtBarcode = newForm.EditTexts.Add(EditText.BarCode, SboTranslation.BarCode, barCode.Uid, 82);
                B1EditText txtItemDescription = newForm.EditTexts.Add(
                    EditText.ItemDescription, SboTranslation.Description, itemDescription.Uid, 278);
                B1EditText txtPrice = newForm.EditTexts.Add(EditText.Price, SboTranslation.UnitPrice, price.Uid, 55);

                newForm.EditTexts.Add(EditText.PurchaseWidth, string.Empty, "BOY_23_U3", 50);
                newForm.EditTexts.Add(EditText.PurchaseWeight, string.Empty, "BOY_23_U5", 50);
                newForm.EditTexts.Add(EditText.PurchaseHeight, string.Empty, "BOY_23_U4", 50);
                newForm.EditTexts.Add(EditText.PurchaseLength, string.Empty, "BOY_23_U2", 50);

                newForm.EditTexts.Add(EditText.SalesWidth, string.Empty, "BOY_23_U12", 50);
                newForm.EditTexts.Add(EditText.SalesWeight, string.Empty, "BOY_23_U15", 50);
                newForm.EditTexts.Add(EditText.SalesHeight, string.Empty, "BOY_23_U13", 50);
                newForm.EditTexts.Add(EditText.SalesLength, string.Empty, "BOY_23_U21", 50);

                // need to add as extra due to the  fiels not being used anywhere in the upgraded form
                newForm.EditTexts.Add(EditText.PurchaseFactor1, string.Empty, "BOY_23_U23", 109);
                newForm.EditTexts.Add(EditText.PurchaseFactor2, string.Empty, "BOY_23_U25", 109);
                newForm.EditTexts.Add(EditText.PurchaseFactor3, string.Empty, "BOY_23_U26", 109);
                newForm.EditTexts.Add(EditText.PurchaseFactor4, string.Empty, "BOY_23_U27", 109);

                newForm.EditTexts.Add(EditText.SalesFactor1, string.Empty, "BOY_23_U28", 109);
                newForm.EditTexts.Add(EditText.SalesFactor2, string.Empty, "BOY_23_U29", 109);
                newForm.EditTexts.Add(EditText.SalesFactor3, string.Empty, "BOY_23_U30", 109);
                newForm.EditTexts.Add(EditText.SalesFactor4, string.Empty, "BOY_23_U31", 109);

                newForm.EditTexts.Add(EditText.PurchasePackingUoM, string.Empty, "BOY_23_36", 109);
                newForm.EditTexts.Add(EditText.PurchaseUoM, string.Empty, "BOY_23_35", 109);
                newForm.EditTexts.Add(EditText.PurchaseQuantityPerPackingUom, string.Empty, "BOY_23_37", 109);

                newForm.EditTexts.Add(EditText.PurchaseMfrCatalogNo, string.Empty, "BOY_23_U33", 109);
                newForm.EditTexts.Add(EditText.SalesPackingUoM, string.Empty, "BOY_23_39", 109);
                newForm.EditTexts.Add(EditText.SalesUoM, string.Empty, "BOY_23_38", 109);

                newForm.EditTexts.Add(EditText.SalesQuantityPerPackingUom, string.Empty, "BOY_23_40", 109);

                newForm.EditTexts.Add(EditText.ItemsPerPurchaseUnit, string.Empty, "BOY_23_U35", 109);
                newForm.EditTexts.Add(EditText.ItemsPerSalesUnit, string.Empty, "BOY_23_U34", 109);
                newForm.EditTexts.Add(EditText.ItemCost, string.Empty, "BOY_23_U36", 109);

                // Create Combo boxes
                B1ComboBox cboItemGroup = newForm.ComboBoxes.Add(ComboBox.ItemGroup, true, itemGroup.Uid, 109);
                B1ComboBox cboPriceList = newForm.ComboBoxes.Add(ComboBox.PriceList, true, priceList.Uid, 109);
                B1ComboBox cboCurrency = newForm.ComboBoxes.Add(ComboBox.Currency, false, currency.Uid, 36);

                newForm.ComboBoxes.Add(ComboBox.PurchaseVolumeUnit, true, "BOY_23_U6", 109);
                newForm.ComboBoxes.Add(ComboBox.PurchaseHeightUnit, true, "BOY_23_U10", 57);
                newForm.ComboBoxes.Add(ComboBox.PurchaseWeightUnit, true, "BOY_23_U11", 57);
                newForm.ComboBoxes.Add(ComboBox.PurchaseWidthUnit, true, "BOY_23_U9", 57);
                newForm.ComboBoxes.Add(ComboBox.PurchaseLengthUnit, true, "BOY_23_U8", 57);

                // Sales
                newForm.ComboBoxes.Add(ComboBox.SalesVolumeUnit, true, "BOY_23_U16", 109);
                newForm.ComboBoxes.Add(ComboBox.SalesHeightUnit, true, "BOY_23_U19", 57);
                newForm.ComboBoxes.Add(ComboBox.SalesWeightUnit, true, "BOY_23_U20", 57);
                newForm.ComboBoxes.Add(ComboBox.SalesWidthUnit, true, "BOY_23_U18", 57);
                newForm.ComboBoxes.Add(ComboBox.SalesLengthUnit, true, "BOY_23_U17", 57);

                newForm.ComboBoxes.Add(ComboBox.Manufacturer, true, "BOY_23_32", 109);
                newForm.ComboBoxes.Add(ComboBox.ShippingType, true, "BOY_23_31", 109);
                newForm.ComboBoxes.Add(ComboBox.Customsgroup, true, "BOY_23_47", 109);
                newForm.ComboBoxes.Add(ComboBox.VatType, true, "BOY_23_U32", 109);
                B1ComboBox cboNumberSeriesType = newForm.ComboBoxes.Add(ComboBox.NumberSeriesType, true, "BOY_23_U22", 50);

                // Create Checkboxes
                B1CheckBox chkInventoryItem = newForm.CheckBoxes.Add(
                    CheckBox.InventoryItem, Translation.InventoryItemWithShortcut, inventoryItem.Uid, 109);
                B1CheckBox chkSalesItem = newForm.CheckBoxes.Add(CheckBox.SalesItem, Translation.SalesItemwithShortcut, salesItem.Uid, 109);
                B1CheckBox chkPurchaseItem = newForm.CheckBoxes.Add(
                    CheckBox.PurchaseItem, Translation.PurchaseItemWithShortcut, purchaseItem.Uid, 109);

                newForm.Buttons.AddOk(Button.Add, SboTranslation.Add);
                newForm.Buttons.AddCancel();

                // Place form items
                lblItemNumberLabel.Move(10, 10);
                lblItemDescriptionLabel.PlaceBelow(lblItemNumberLabel);
                lblItemGroupLabel.PlaceBelow(lblItemDescriptionLabel);
                lblPriceListLabel.PlaceBelow(lblItemGroupLabel);

                // The series combo sits between the label and the item code, with the code edit to
                // its right.
                cboNumberSeriesType.PlaceRightTo(lblItemNumberLabel, 5);
                txtItemNumber.PlaceRightTo(cboNumberSeriesType, 2);

                txtItemDescription.PlaceRightTo(lblItemDescriptionLabel);

                cboItemGroup.PlaceRightTo(lblItemGroupLabel);
                cboPriceList.PlaceRightTo(lblPriceListLabel);

                lblPriceLabel.PlaceRightTo(cboPriceList, 2);
                txtPrice.PlaceRightTo(lblPriceLabel);
                cboCurrency.PlaceRightTo(txtPrice, 2);

                lblBarcodeLabel.PlaceRightTo(txtItemNumber, 2);
                txtBarcode.PlaceRightTo(lblBarcodeLabel);

                chkInventoryItem.PlaceRightTo(txtBarcode, 2);
                chkSalesItem.PlaceBelow(chkInventoryItem);
                chkPurchaseItem.PlaceBelow(chkSalesItem);

                PlaceUnusedFieldsAndAddStatictexts(newForm);

                // Link static text labels for increased clickable area
                lblItemNumberLabel.LinkTo(txtItemNumber);
                lblItemDescriptionLabel.LinkTo(txtItemDescription);
                lblItemGroupLabel.LinkTo(cboItemGroup);
                lblBarcodeLabel.LinkTo(txtBarcode);
                lblPriceListLabel.LinkTo(cboPriceList);
                lblPriceLabel.LinkTo(txtPrice);

                // Only the fixed fields are listed; custom fields get tab orders from 20 upward in
                // AddCustomizedFields.
                newForm.SetTabOrder(
                    new B1Item[]
                    {
                        cboNumberSeriesType, 
                        txtItemNumber, 
                        txtBarcode, 
                        txtBarcode, 
                        txtItemDescription, 
                        cboItemGroup, 
                        cboPriceList, 
                        txtPrice, 
                        cboCurrency
                    });

                newForm.ActiveItem = EditText.ItemCode;
                SetDefaultHeight(newForm);

                // Apply settings
                AddCustomizedFields(newForm, lblPriceListLabel);

                // Support for hebrew language
                newForm.AddSupportForHebrewLanguage();

                // Save generated XML to cache
                newForm.SaveToXML(CacheController.GetPath(FormType));

                // The hash is updated after the XML is saved, so the stored cache and the hash
                // describe the same layout.
                CacheController.UpdateDatabaseXmlHash(FormType);
            }

            return newForm;
        }

        /// <summary>
        /// Creates the actual item in SBO database.
        /// </summary>
        /// <param name="eventForm">
        /// The form.
        /// </param>
        /// <returns>
        /// The quick add item.
        /// </returns>
        private static int QuickAddItem(B1Form eventForm)
        {
            // This item in template mode contains default settings for the company.
            Items newItem = B1BusinessObjects.Items.TemplateObject;
            
            // Set field values
            newItem.ItemCode = eventForm.UserDatasources[FormType].ValueAsString;
            newItem.Series = eventForm.UserDatasources[Userdatasource.NumberSeriesType].ValueAsInteger;
            newItem.BarCode = eventForm.UserDatasources[Userdatasource.BarCode].ValueAsString;
            newItem.ItemName = eventForm.UserDatasources[Userdatasource.ItemDescription].ValueAsString;
            newItem.ItemsGroupCode = eventForm.UserDatasources[Userdatasource.ItemGroup].ValueAsInteger;
            // A checkbox counts as checked only when its data source equals the box's ValOn value.
            newItem.InventoryItem = eventForm.UserDatasources[Userdatasource.InventoryItem].ValueAsString ==
                                    eventForm.CheckBoxes[CheckBox.InventoryItem].ValOn
                ? BoYesNoEnum.tYES
                : BoYesNoEnum.tNO;
            newItem.SalesItem = eventForm.UserDatasources[Userdatasource.SalesItem].ValueAsString ==
                                eventForm.CheckBoxes[CheckBox.SalesItem].ValOn
                ? BoYesNoEnum.tYES
                : BoYesNoEnum.tNO;
            newItem.PurchaseItem = eventForm.UserDatasources[Userdatasource.PurchaseItem].ValueAsString ==
                                eventForm.CheckBoxes[CheckBox.PurchaseItem].ValOn
                ? BoYesNoEnum.tYES
                : BoYesNoEnum.tNO;

            int shippingType = eventForm.UserDatasources[Userdatasource.ShippingType].ValueAsInteger;
            int manufacturer = eventForm.UserDatasources[Userdatasource.Manufacturer].ValueAsInteger;
            
            // 0 is the empty shipping entry, so the template value is kept.
            if (shippingType != 0)
            {
                newItem.ShipType = shippingType;
            }

            // -1 is treated as no manufacturer, so the template value is kept.
            if (manufacturer != -1)
            {
                newItem.Manufacturer = manufacturer;
            }

            decimal purchasedHeight = eventForm.UserDatasources[Userdatasource.PurchaseHeight].ValueAsDecimal;
            int purchasedHeightUnit = eventForm.UserDatasources[Userdatasource.PurchaseHeightUnit].ValueAsInteger;

            decimal purchasedLength = eventForm.UserDatasources[Userdatasource.PurchaseLength].ValueAsDecimal;
            int purchasedLengthUnit = eventForm.UserDatasources[Userdatasource.PurchaseLengthUnit].ValueAsInteger;

            decimal purchasedWidth = eventForm.UserDatasources[Userdatasource.PurchaseWidth].ValueAsDecimal;
            int purchasedWidthUnit = eventForm.UserDatasources[Userdatasource.PurchaseWidthUnit].ValueAsInteger;

            decimal purchasedWeight = eventForm.UserDatasources[Userdatasource.PurchaseWeight].ValueAsDecimal;
            int purchasedWeightUnit = eventForm.UserDatasources[Userdatasource.PurchaseWeightUnit].ValueAsInteger;

            int customsGroup = eventForm.UserDatasources[Userdatasource.CustomsGroup].ValueAsInteger;

            decimal purchaseUnitFactor1 = eventForm.UserDatasources[Userdatasource.PurchaseFactor1].ValueAsDecimal;
            decimal purchaseUnitFactor2 = eventForm.UserDatasources[Userdatasource.PurchaseFactor2].ValueAsDecimal;
            decimal purchaseUnitFactor3 = eventForm.UserDatasources[Userdatasource.PurchaseFactor3].ValueAsDecimal;
            decimal purchaseUnitFactor4 = eventForm.UserDatasources[Userdatasource.PurchaseFactor4].ValueAsDecimal;

            decimal purchaseQuantityPerPackingUom = eventForm.UserDatasources[Userdatasource.PurchaseQuantityPerPackingUom].ValueAsDecimal;
            string packagingUnitUom = eventForm.UserDatasources[Userdatasource.PurchasePackingUoM].ValueAsString;
            string purchaseUnitOfMeasure = eventForm.UserDatasources[Userdatasource.PurchaseUoM].ValueAsString;
            BoTaxTypes tax = (BoTaxTypes)eventForm.UserDatasources[Userdatasource.VatType].ValueAsInteger;
            string manufacturerCatalogNumber = eventForm.UserDatasources[Userdatasource.PurchaseMfrCatalogNo].ValueAsString;
            decimal buyUnitSize = eventForm.UserDatasources[Userdatasource.ItemsPerPurchaseUnit].ValueAsDecimal;

            // Purchase measures
            if (purchasedHeight != decimal.Zero)
            {
                newItem.PurchaseUnitHeight = Convert.ToDouble(purchasedHeight);
                newItem.PurchaseHeightUnit = purchasedHeightUnit;
            }

            if (purchasedLength != decimal.Zero)
            {
                newItem.PurchaseUnitLength = Convert.ToDouble(purchasedLength);
                newItem.PurchaseLengthUnit = purchasedLengthUnit;
            }

            if (purchasedWidth != decimal.Zero)
            {
                newItem.PurchaseUnitWidth = Convert.ToDouble(purchasedWidth);
                newItem.PurchaseWidthUnit = purchasedWidthUnit;
            }

            if (purchasedWeight != decimal.Zero)
            {
                newItem.PurchaseUnitWeight = Convert.ToDouble(purchasedWeight);
                newItem.PurchaseWeightUnit = purchasedWeightUnit;
            }

            // -1 is treated as no customs group.
            if (customsGroup != -1)
            {
                newItem.CustomsGroupCode = customsGroup;
            }

            newItem.PurchaseFactor1 = Convert.ToDouble(purchaseUnitFactor1);
            newItem.PurchaseFactor2 = Convert.ToDouble(purchaseUnitFactor2);
            newItem.PurchaseFactor3 = Convert.ToDouble(purchaseUnitFactor3);
            newItem.PurchaseFactor4 = Convert.ToDouble(purchaseUnitFactor4);

            if (purchaseQuantityPerPackingUom != decimal.Zero)
            {
                newItem.PurchaseQtyPerPackUnit = Convert.ToDouble(purchaseQuantityPerPackingUom);
            }

            // These are always assigned, so empty inputs overwrite the template units.
            // AddAdditionalData only sets them when they are non-empty.
            newItem.PurchasePackagingUnit = packagingUnitUom;
            newItem.PurchaseUnit = purchaseUnitOfMeasure;
            
            newItem.TaxType = tax;
            
            newItem.SupplierCatalogNo = manufacturerCatalogNumber;

            newItem.PurchaseItemsPerUnit = Convert.ToDouble(buyUnitSize);

            decimal salesHeight = eventForm.UserDatasources[Userdatasource.SalesHeight].ValueAsDecimal;
            int salesHeightUnit = eventForm.UserDatasources[Userdatasource.SalesHeightUnit].ValueAsInteger;

            decimal salesLength = eventForm.UserDatasources[Userdatasource.SalesLength].ValueAsDecimal;
            int salesLengthUnit = eventForm.UserDatasources[Userdatasource.SalesLengthUnit].ValueAsInteger;

            decimal salesWidth = eventForm.UserDatasources[Userdatasource.SalesWidth].ValueAsDecimal;
            int salesWidthUnit = eventForm.UserDatasources[Userdatasource.SalesWidthUnit].ValueAsInteger;

            decimal salesWeight = eventForm.UserDatasources[Userdatasource.SalesWeight].ValueAsDecimal;
            int salesWeightUnit = eventForm.UserDatasources[Userdatasource.SalesWeightUnit].ValueAsInteger;

            decimal salesUnitFactor1 = eventForm.UserDatasources[Userdatasource.SalesFactor1].ValueAsDecimal;
            decimal salesUnitFactor2 = eventForm.UserDatasources[Userdatasource.SalesFactor2].ValueAsDecimal;
            decimal salesUnitFactor3 = eventForm.UserDatasources[Userdatasource.SalesFactor3].ValueAsDecimal;
            decimal salesUnitFactor4 = eventForm.UserDatasources[Userdatasource.SalesFactor4].ValueAsDecimal;

            decimal salesQuantityPerPackingUom = eventForm.UserDatasources[Userdatasource.SalesQuantityPerPackingUom].ValueAsDecimal;
            string salesPackagingUnitUom = eventForm.UserDatasources[Userdatasource.SalesPackingUoM].ValueAsString;
            string salesUnitOfMeasure = eventForm.UserDatasources[Userdatasource.SalesUoM].ValueAsString;
            decimal unitSize = eventForm.UserDatasources[Userdatasource.ItemsPerSalesUnit].ValueAsDecimal;

            // Sales measures
            if (salesHeight != decimal.Zero)
            {
                newItem.SalesUnitHeight = Convert.ToDouble(salesHeight);
                newItem.SalesHeightUnit = salesHeightUnit;
            }

            if (salesLength != decimal.Zero)
            {
                newItem.SalesUnitLength = Convert.ToDouble(salesLength);
                newItem.SalesLengthUnit = salesLengthUnit;
            }

            if (salesWidth != decimal.Zero)
            {
                newItem.SalesUnitWidth = Convert.ToDouble(salesWidth);
                newItem.SalesWidthUnit = salesWidthUnit;
            }

            if (salesWeight != decimal.Zero)
            {
                newItem.SalesUnitWeight = Convert.ToDouble(salesWeight);
                newItem.SalesWeightUnit = salesWeightUnit;
            }

            newItem.SalesFactor1 = Convert.ToDouble(salesUnitFactor1);
            newItem.SalesFactor2 = Convert.ToDouble(salesUnitFactor2);
            newItem.SalesFactor3 = Convert.ToDouble(salesUnitFactor3);
            newItem.SalesFactor4 = Convert.ToDouble(salesUnitFactor4);

            if (salesQuantityPerPackingUom != decimal.Zero)
            {
                newItem.SalesQtyPerPackUnit = Convert.ToDouble(salesQuantityPerPackingUom);
            }

            newItem.SalesPackagingUnit = salesPackagingUnitUom;
            newItem.SalesUnit = salesUnitOfMeasure;
            newItem.SalesItemsPerUnit = Convert.ToDouble(unitSize);

            double cost = eventForm.UserDatasources[Userdatasource.ItemCost].ValueAsDouble;
            newItem.AvgStdPrice = cost;

            // Iterate through price list and update prices
            B1DataTable priceListDataTable = eventForm.DataTables[DataTable.Prices];
            // Each template price list line must have a row in the table. The table is built from
            // all price lists, and a missing one throws before the add.
            for (int i = 0; i < newItem.PriceList.Count; i++)
            {
                newItem.PriceList.SetCurrentLine(i);

                bool validPriceListIndexFound = false;
                int priceListRow = 0;
                while (priceListRow < priceListDataTable.Rows.Count && !validPriceListIndexFound)
                {
                    if (priceListDataTable.GetValueAsInteger(DataTable.Column.PriceList, priceListRow)
                        == newItem.PriceList.PriceList)
                    {
                        validPriceListIndexFound = true;
                    }
                    else
                    {
                        priceListRow++;
                    }
                }

                if (!validPriceListIndexFound)
                {
                    throw new ApplicationException(
                        "Price list with index '" + newItem.PriceList.PriceList + "' not found in data source.");
                }

                // FormType has the same value as DataTable.Column.Price, so this reads the price
                // column of the matched row.
                newItem.PriceList.Price = priceListDataTable.GetValueAsDouble(FormType, priceListRow);
                newItem.PriceList.Currency = priceListDataTable.GetValueAsString(DataTable.Column.Currency, priceListRow);
            }

            // Additional data is applied last, so its non-empty values override those set above.
            if (eventForm.UserDatasources[Userdatasource.UseAdditionalData].ValueAsString == "Y")
            {
                AddAdditionalData(newItem, eventForm);
            }

            // This returns 0 on success; EventItem checks that and otherwise shows the last error.
            return newItem.Add();
        }

        /// <summary>
        /// Adds additional data to the quick created item.
        /// </summary>
        /// <param name="item">
        /// The item to update.
        /// </param>
        /// <param name="eventForm">
        /// The form holding the data.
        /// </param>
        private static void AddAdditionalData(Items item, B1Form eventForm)
        {
            // Get the user data sources
            string itemType = eventForm.UserDatasources[Userdatasource.ItemType].ValueAsString;
            int shippingType = eventForm.UserDatasources[Userdatasource.ShippingType].ValueAsInteger;
            int manufacturer = eventForm.UserDatasources[Userdatasource.Manufacturer].ValueAsInteger;
            string defaultVendor = eventForm.UserDatasources[Userdatasource.DefaultVendor].ValueAsString;
            string issueMethod = eventForm.UserDatasources[Userdatasource.IssueMethod].ValueAsString;
            string purchaseUnitOfMeasure = eventForm.UserDatasources[Userdatasource.PurchaseUoM].ValueAsString;
            string packagingUnitUom = eventForm.UserDatasources[Userdatasource.PurchasePackingUoM].ValueAsString;
            double quantityPerPackingUom = eventForm.UserDatasources[Userdatasource.PurchaseQuantityPerPackingUom].ValueAsDouble;
            string salesUnitOfMeasure = eventForm.UserDatasources[Userdatasource.SalesUoM].ValueAsString;
            string salesPackagingUnitUom = eventForm.UserDatasources[Userdatasource.SalesPackingUoM].ValueAsString;
            double salesQuantityPerPackingUom = eventForm.UserDatasources[Userdatasource.SalesQuantityPerPackingUom].ValueAsDouble;
            string salesInventoryUoM = eventForm.UserDatasources[Userdatasource.InventoryUoM].ValueAsString;
            double required = eventForm.UserDatasources[Userdatasource.Required].ValueAsDouble;
            double minimum = eventForm.UserDatasources[Userdatasource.Minimum].ValueAsDouble;
            double maximum = eventForm.UserDatasources[Userdatasource.Maximum].ValueAsDouble;
            string taxGroupPurchasing = eventForm.UserDatasources[Userdatasource.TaxGroupPurchasing].ValueAsString;
            string taxGroupSales = eventForm.UserDatasources[Userdatasource.TaxGroupSales].ValueAsString;
            int customsGroup = eventForm.UserDatasources[Userdatasource.CustomsGroup].ValueAsInteger;
            bool fixedAsset = eventForm.UserDatasources[Userdatasource.FixedAsset].ValueAsString == "Y";
            bool phantomItem = eventForm.UserDatasources[Userdatasource.PhantomItem].ValueAsString == "Y";
            string properties = eventForm.UserDatasources[Userdatasource.Properties].ValueAsString;

            // Update additional data
            List<ItemField> orderedFieldItems = ItemFieldsController.GetItemFields();
            orderedFieldItems.Sort();
            int udfNumber = 0;

            foreach (ItemField orderedFieldItem in orderedFieldItems)
            {
                if (orderedFieldItem.Udf != string.Empty && orderedFieldItem.Position != 999)
                {
                    // This counter must advance in the same order as in AddCustomizedFields, or a
                    // value would be written to the wrong user field.
                    string udfItemUserDatasourceUid = string.Format("BOY_U{0}U", udfNumber);
                    udfNumber++;

                    B1UserDatasource udfUserDataSource = eventForm.UserDatasources[udfItemUserDatasourceUid];

                    // Empty UDF inputs are skipped, so the template value of that field stays
                    // unchanged.
                    if (!string.IsNullOrEmpty(udfUserDataSource.ValueAsString))
                    {
                        Field udfField = item.UserFields.Fields.Item("U_" + orderedFieldItem.Udf);
                        // The data source type comes from GetBoDataTypeFromUdfType. A time UDF is
                        // therefore a long number and is written as an integer.
                        switch (udfUserDataSource.DataType)
                        {
                            case BoDataType.dt_DATE:
                                udfField.Value = udfUserDataSource.ValueAsDateTime;
                                break;

                            case BoDataType.dt_LONG_NUMBER:
                            case BoDataType.dt_SHORT_NUMBER:
                                udfField.Value = udfUserDataSource.ValueAsInteger;
                                break;

                            case BoDataType.dt_MEASURE:
                            case BoDataType.dt_PERCENT:
                            case BoDataType.dt_PRICE:
                            case BoDataType.dt_QUANTITY:
                            case BoDataType.dt_RATE:
                            case BoDataType.dt_SUM:
                                udfField.Value = udfUserDataSource.ValueAsDouble;
                                break;

                            default:
                                udfField.Value = Convert.ToString(
                                    udfUserDataSource.ValueAsString, CultureInfo.InvariantCulture);
                                break;
                        }
                    }
                }
            }

            // Set item type
            if (!string.IsNullOrEmpty(itemType))
            {
                // Item type codes other than I, L and T leave the template type unchanged.
                switch (itemType)
                {
                    case "I":
                        item.ItemType = ItemTypeEnum.itItems;
                        break;
                    case "L":
                        item.ItemType = ItemTypeEnum.itLabor;
                        break;
                    case "T":
                        item.ItemType = ItemTypeEnum.itTravel;
                        break;
                }
            }

            // Set shipping type
            if (shippingType != 0)
            {
                // This repeats the check in QuickAddItem with the same sentinels, so the result is
                // the same either way.
                item.ShipType = shippingType;
            }

            // Set manufacturer
            if (manufacturer != -1)
            {
                item.Manufacturer = manufacturer;
            }

            // Set default vendor
            if (!string.IsNullOrEmpty(defaultVendor))
            {
                item.Mainsupplier = defaultVendor;
            }

            // Set issue method
            if (!string.IsNullOrEmpty(issueMethod))
            {
                // Issue method codes other than B and M leave the template value unchanged.
                switch (issueMethod)
                {
                    // Set issue method
                    case "B":
                        item.IssueMethod = BoIssueMethod.im_Backflush;
                        break;

                    // Set issue method
                    case "M":
                        item.IssueMethod = BoIssueMethod.im_Manual;
                        break;
                }
            }

            if (!string.IsNullOrEmpty(purchaseUnitOfMeasure))
            {
                item.PurchaseUnit = purchaseUnitOfMeasure;
            }

            if (!string.IsNullOrEmpty(packagingUnitUom))
            {
                item.PurchasePackagingUnit = packagingUnitUom;
            }

            if (quantityPerPackingUom != 0)
            {
                item.PurchaseQtyPerPackUnit = quantityPerPackingUom;
            }

            if (!string.IsNullOrEmpty(salesUnitOfMeasure))
            {
                item.SalesUnit = salesUnitOfMeasure;
            }

            if (!string.IsNullOrEmpty(salesPackagingUnitUom))
            {
                item.SalesPackagingUnit = salesPackagingUnitUom;
            }

            if (salesQuantityPerPackingUom != 0)
            {
                item.SalesQtyPerPackUnit = salesQuantityPerPackingUom;
            }

            if (!string.IsNullOrEmpty(salesInventoryUoM))
            {
                item.InventoryUOM = salesInventoryUoM;
            }

            // Set inventory
            if (required != 0)
            {
                item.DesiredInventory = required;
            }

            if (minimum != 0)
            {
                item.MinInventory = minimum;
            }

            if (maximum != 0)
            {
                item.MaxInventory = maximum;
            }

            // Set tax group
            if (!string.IsNullOrEmpty(taxGroupPurchasing))
            {
                item.PurchaseVATGroup = taxGroupPurchasing;
            }

            // Set tax group
            if (!string.IsNullOrEmpty(taxGroupSales))
            {
                item.SalesVATGroup = taxGroupSales;
            }

            if (customsGroup != -1)
            {
                item.CustomsGroupCode = customsGroup;
            }

            // These flags are always written. Without "Y" they are set to no, whatever the
            // template holds.
            item.AssetItem = fixedAsset ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            item.IsPhantom = phantomItem ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
            
            // The property string is turned into property numbers with yes/no values.
            var properyDictionary = PropertyStringConverter.GetDefaultPropertyValues(properties);
            foreach (var propertyItem in properyDictionary)
            {
                item.set_Properties(propertyItem.Key, propertyItem.Value ? BoYesNoEnum.tYES : BoYesNoEnum.tNO);
            }
        }

        /// <summary>
        /// Update the quick create item parent form inclusive selecting the added item code from the quick create item form.
        /// </summary>
        /// <param name="parentForm">The form to be updated</param>
        /// <param name="addedItemCode">The item Code to select</param>
        private static void UpdateParentFormAfterQuickCreateItemAdd(B1Form parentForm, string addedItemCode)
        {
            if (parentForm != null)
            {
                // For item master data
                if (parentForm.TypeEx.Equals("150"))
                {
                    parentForm.Select();
                    parentForm.SwitchToFind();

                    // Check for the forms mode
                    if (parentForm.Mode == BoFormMode.fm_FIND_MODE)
                    {
                        // Set ItemCode to the newly quick-created item and search for it
                        parentForm.EditTexts["5"].ValueAsString = addedItemCode;
                        parentForm.Buttons["1"].Click();

                        // Ensure the focus is back on the parent form.
                        parentForm.Select();
                    }
                }

                // For sales and purchase documents
                else if (SBO.ID.FormType.IsSalesOrPurchaseDocument(parentForm.TypeEx))
                {
                    // For sales and purchase documents
                    if (parentForm.Mode == BoFormMode.fm_ADD_MODE || parentForm.Mode == BoFormMode.fm_OK_MODE || parentForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        B1Matrix itemsMatrix = parentForm.Matrixes["38"];

                        try
                        {
                            // Set item code to the newly quick-created item
                            itemsMatrix.Columns["1"].SetValue(itemsMatrix.RowCount, addedItemCode);

                            parentForm.Select();

                            // Create new line
                            B1MenuItem.ActivateMenuItem("5902");
                        }
                        catch (COMException)
                        {
                            // Progmatically showing field specific errors has proven too difficult as different document types might have different mechanisms. 
                            // Any exception from the framework will most likely indicate validation errors which will be shown, i.e. maximum total discount might have been exceeded.
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get the row for the given price.
        /// </summary>
        /// <param name="quickCreateItemForm">
        /// The form to look for rows in.
        /// </param>
        /// <param name="priceList">
        /// The price.
        /// </param>
        /// <returns>
        /// The row in the UI data table matching the given price.
        /// </returns>
        private static int GetDataTableRow(B1Form quickCreateItemForm, int priceList)
        {
            string formTypeEx = quickCreateItemForm.TypeEx;
            // The price table only exists on this form type.
            if (formTypeEx != FormType)
            {
                throw new ArgumentException("Not supported for form type '" + formTypeEx + "'.");
            }

            bool priceListFound = false;
            B1DataTable priceListDataTable = quickCreateItemForm.DataTables[DataTable.Prices];

            int row = 0;
            while (!priceListFound && row < priceListDataTable.Rows.Count)
            {
                if (priceListDataTable.GetValueAsInteger(DataTable.Column.PriceList, row) == priceList)
                {
                    priceListFound = true;
                }
                else
                {
                    row++;
                }
            }

            if (!priceListFound)
            {
                throw new ApplicationException("Price list with index '" + priceList + "' not found in data source.");
            }

            return row;
        }

        /// <summary>
        /// Invokes the event <see cref="FormItemLoadedEvent"/> notifying that the form has been loaded.
        /// </summary>
        /// <param name="loadedForm">The loaded form</param>
        private static void NotifyItemFormLoaded(B1Form loadedForm)
        {
            if (FormItemLoadedEvent != null)
            {
                FormItemLoadedEvent(loadedForm);
            }
        }

        /// <summary>
        /// Add customized fields.
        /// </summary>
        /// <param name="f">
        /// The form for which to add the fields.
        /// </param>
        /// <param name="staticName">
        /// The static name.
        /// </param>
        private static void AddCustomizedFields(B1Form f, B1StaticText staticName)
        {
            List<ItemField> orderedFieldItems = ItemFieldsController.GetItemFields();
            orderedFieldItems.Sort();
            B1Item loopWithItem = staticName;
            var udfNumber = 0;
            var odd = 0;
            // Custom fields take tab orders from 20 upward, after the fixed fields.
            var tabOrder = 20;

            // Number of rows in the first column of customized fields
            int rowCount; 

            // The shown custom fields are split over two columns, and the first column gets the
            // larger half. For example, 7 fields give 4 rows left and 3 rows right, and 6 fields
            // give 3 and 3.
            if (orderedFieldItems.Count(field => field.Position != 999) % 2 == 0)
            {
                rowCount = orderedFieldItems.Count(field => field.Position != 999) / 2;
            }
            else
            {
                rowCount = (orderedFieldItems.Count(field => field.Position != 999) / 2) + 1;
            }
           
            foreach (ItemField itemField in orderedFieldItems.Where(field => field.Position != 999))
            {
                // Once the first column is full, placement restarts below the unit price label,
                // which starts the second column.
                if (odd == rowCount)
                {
                    loopWithItem = f.StaticTexts["BOY_23_23"];
                }

                if (!string.IsNullOrEmpty(itemField.ItemUid))
                {
                    loopWithItem = PlaceItemItems(f, itemField, loopWithItem, tabOrder);
                    odd++;
                    tabOrder++;
                }
                else if (!string.IsNullOrEmpty(itemField.Udf))
                {
                    loopWithItem = AddAndPlaceUdfItems(itemField, f, loopWithItem, udfNumber, tabOrder);
                    udfNumber++;
                    odd++;
                    tabOrder++;
                }
            }
        }

        /// <summary>
        /// Place the new static text and the form item.
        /// </summary>
        /// <param name="f">
        /// The form.
        /// </param>
        /// <param name="itemField">
        /// The item field.
        /// </param>
        /// <param name="placeBelow">
        /// The place below.
        /// </param>
        /// <param name="tabOrder">
        /// Tab order for the item.
        /// </param>
        /// <returns>
        /// Static text item added
        /// </returns>
        private static B1StaticText PlaceItemItems(
            B1Form f, ItemField itemField, B1Item placeBelow, int tabOrder)
        {
            B1StaticText newStaticText = f.StaticTexts[itemField.ItemUid + "L"];
            newStaticText.PlaceBelow(placeBelow);
            B1Item newItem = f.Items[itemField.ItemUid];
            newItem.PlaceRightTo(newStaticText);
            newStaticText.LinkTo(newItem);
            switch (newItem.Type)
            {
                case BoFormItemTypes.it_EDIT:
                    newItem.Description = itemField.Name;
                    // The item is wrapped again as an edit text so its type-specific tab order can
                    // be set.
                    new B1EditText(newItem.InnerItem, newItem.InnerForm).TabOrder = tabOrder;
                    break;

                case BoFormItemTypes.it_COMBO_BOX:
                    new B1ComboBox(newItem.InnerItem, newItem.InnerForm).TabOrder = tabOrder;
                    break;
            }

            // Place also the additional dimension combo box if it exists.
            B1Item dimensionItem = null;
            // The case uids are the dimension edit texts. Each brings its unit combo two pixels to
            // its right and gives it the same tab order.
            switch (itemField.ItemUid)
            {
                case EditText.PurchaseLength:
                    dimensionItem = f.Items[ComboBox.PurchaseLengthUnit];
                    dimensionItem.PlaceRightTo(newItem, 2);
                    break;

                case "BOY_23_E3":
                    dimensionItem = f.Items["BOY_23_C5"];
                    dimensionItem.PlaceRightTo(newItem, 2);
                    break;

                case "BOY_23_E2":
                    dimensionItem = f.Items["BOY_23_C4"];
                    dimensionItem.PlaceRightTo(newItem, 2);
                    break;

                case "BOY_23_E4":
                    dimensionItem = f.Items["BOY_23_C6"];
                    dimensionItem.PlaceRightTo(newItem, 2);
                    break;

                case EditText.SalesHeight:
                    dimensionItem = f.Items["BOY_23C10"];
                    dimensionItem.PlaceRightTo(newItem, 2);
                    break;

                case EditText.SalesLength:
                    dimensionItem = f.Items[ComboBox.SalesLengthUnit];
                    dimensionItem.PlaceRightTo(newItem,2);
                    break;

                case EditText.SalesWeight:
                    dimensionItem = f.Items[ComboBox.SalesWeightUnit];
                    dimensionItem.PlaceRightTo(newItem, 2);
                    break;

                case EditText.SalesWidth:
                    dimensionItem = f.Items[ComboBox.SalesWidthUnit];
                    dimensionItem.PlaceRightTo(newItem, 2);
                    break;
            }

            if (dimensionItem != null)
            {
                switch (dimensionItem.Type)
                {
                    case BoFormItemTypes.it_EDIT:
                        dimensionItem.Description = itemField.Name;
                        new B1EditText(dimensionItem.InnerItem, dimensionItem.InnerForm).TabOrder = tabOrder;
                        break;

                    case BoFormItemTypes.it_COMBO_BOX:
                        new B1ComboBox(dimensionItem.InnerItem, dimensionItem.InnerForm).TabOrder = tabOrder;
                        break;
                }
            }

            return newStaticText;
        }

        /// <summary>
        ///  Add and place UDF items.
        /// </summary>
        /// <param name="itemField">
        /// The order item.
        /// </param>
        /// <param name="f">
        /// The form to add.
        /// </param>
        /// <param name="placeBelow">
        /// The place below.
        /// </param>
        /// <param name="udfNumber">
        /// The UDF number.
        /// </param>
        /// <param name="tabOrder">
        /// Tab order of the item.
        /// </param>
        /// <returns>
        /// The last added static text item.
        /// </returns>
        private static B1Item AddAndPlaceUdfItems(
            ItemField itemField, B1Form f, B1Item placeBelow, int udfNumber, int tabOrder)
        {
            // Names of the new items
            string udfItemStaticTextUid = string.Format("BOY_U{0}L", udfNumber);
            string udfItemUid = string.Format("BOY_U{0}", udfNumber);
            string udfItemDataSourceUid = string.Format("BOY_U{0}U", udfNumber);

            Udf attachedUdf = ItemFieldsController.GetUdfByAlias(itemField.Udf, UdfSource.Header);

            // Use XML to generate the new items
            XmlGuiGenerator generator = new XmlGuiGenerator();

            // The data source type and size follow the UDF, so typed input is converted the same
            // way when the item is added.
            XmlUserDatasource xmlUdfItemUserDatasource = new XmlUserDatasource(
                udfItemDataSourceUid,   // Uid
                GetBoDataTypeFromUdfType(attachedUdf.UdfType),    // Data type
                attachedUdf.SizeId);  // Size

            XmlStaticText xmlUdfItemStaticText = new XmlStaticText(
                udfItemStaticTextUid,  // Uid
                itemField.Name)    // Caption
                {
                    Width = CustomizedInputFieldwidth
                };

            generator.AddUserDatasource(xmlUdfItemUserDatasource);
            generator.AddItem(xmlUdfItemStaticText);

            // If there are valid values in the SQL field append combobox; otherwise edittext
            var validValues = UdfHelper.GetValidValuesFromUdf(attachedUdf.Table, attachedUdf.Alias);
            // A UDF with valid values gets a combo box; any other UDF gets an edit text under the
            // same uid.
            if (validValues.Count > 0)
            {
                XmlComboBox xmlUdfItemComboBox = new XmlComboBox(udfItemUid)   // Uid
                    {
                        DisplayDesc = true, // Correct the bug on Combo Boxes
                        DataBindTable = string.Empty,   // DataBind.TableName. Empty string means Default = form DB
                        DatabindAlias = udfItemDataSourceUid,   // DataBind.Alias
                        Width = CustomizedInputFieldwidth,  // Width
                        TabOrder = tabOrder,    // Tab order
                        LinkTo = udfItemStaticTextUid   // LinkTo
                    };
                generator.AddItem(xmlUdfItemComboBox);
            }
            else
            {
                XmlEditText xmlUdfItemEditText = new XmlEditText(udfItemUid)    // Uid
                    {
                        Description = attachedUdf.Description,  // Description
                        DataBindTable = string.Empty,   // DataBind.TableName. Empty string means Default = form DB
                        DatabindAlias = udfItemDataSourceUid,   // DataBind.Alias
                        Width = CustomizedInputFieldwidth,  // Width
                        TabOrder = tabOrder,    // Tab order
                        LinkTo = udfItemStaticTextUid   // LinkTo
                    };
                generator.AddItem(xmlUdfItemEditText);
            }

            // Add the new items to the form
            generator.Apply(f.UniqueID);

            // Set the ordering of the new items
            B1Item newStaticText = f.Items[udfItemStaticTextUid];
            newStaticText.PlaceBelow(placeBelow);
            f.Items[udfItemUid].PlaceRightTo(newStaticText);

            return newStaticText;
        }

        private static BoDataType GetBoDataTypeFromUdfType(UdfType udfType)
        {
            switch (udfType)
            {
                case UdfType.Alphanumeric:
                case UdfType.AlphanumericUppercaseOnly:
                case UdfType.Link:
                    return BoDataType.dt_SHORT_TEXT;

                case UdfType.Text:
                    return BoDataType.dt_LONG_TEXT;

                case UdfType.Integer:
                    return BoDataType.dt_SHORT_NUMBER;

                case UdfType.Date:
                    return BoDataType.dt_DATE;

                case UdfType.Time:
                    return BoDataType.dt_LONG_NUMBER;

                case UdfType.Rate:
                    return BoDataType.dt_RATE;

                case UdfType.Sum:
                    return BoDataType.dt_SUM;

                case UdfType.Price:
                    return BoDataType.dt_PRICE;

                case UdfType.Quantity:
                    return BoDataType.dt_QUANTITY;

                case UdfType.Percent:
                    return BoDataType.dt_PERCENT;

                case UdfType.Measurement:
                    return BoDataType.dt_MEASURE;

                default:
                    // Any UDF type not listed here throws. The form design then fails for that
                    // configuration.
                    throw new ArgumentOutOfRangeException("udfType");
            }
        }

        /// <summary>
        /// Place unused form items and add the related static text item.
        /// </summary>
        /// <param name="f">
        /// The item.
        /// </param>
        private static void PlaceUnusedFieldsAndAddStatictexts(B1Form f)
        {
            List<ItemField> orderedFields = ItemFieldsController.GetItemFields();
            orderedFields.Sort();

            foreach (ItemField bpField in orderedFields.Where(bpField => !string.IsNullOrEmpty(bpField.ItemUid)))
            {
                // The field
                B1Item itemField = f.Items[bpField.ItemUid];
                switch (itemField.Type)
                {
                    case BoFormItemTypes.it_EDIT:
                        new B1EditText(itemField.InnerItem, itemField.InnerForm).TabOrder = 999;
                        break;

                    case BoFormItemTypes.it_COMBO_BOX:
                        new B1ComboBox(itemField.InnerItem, itemField.InnerForm).TabOrder = 999;
                        break;
                }
                // Every configurable field is first parked off the visible area, with tab order
                // 999 to keep it out of tabbing. PlaceItemItems later moves the shown ones into
                // place.
                itemField.Move(-200, 0);

                // The static title
                f.StaticTexts.Add(
                    bpField.ItemUid + "L",
                    bpField.Name,
                    CustomizedInputFieldwidth).Move(-200, 0);
            }

            // Dimension unit combos are parked as well. They only come back when their matching
            // dimension edit is placed.
            foreach (string dimensionComboBoxUid in DimensionComboBoxesUid)
            {
                // The dimension combo box
                B1Item dimensionCombo = f.Items[dimensionComboBoxUid];
                switch (dimensionCombo.Type)
                {
                    case BoFormItemTypes.it_EDIT:
                        new B1EditText(dimensionCombo.InnerItem, dimensionCombo.InnerForm).TabOrder = 999;
                        break;

                    case BoFormItemTypes.it_COMBO_BOX:
                        new B1ComboBox(dimensionCombo.InnerItem, dimensionCombo.InnerForm).TabOrder = 999;
                        break;
                }
                dimensionCombo.Move(-200, 0);
            }
        }

        /// <summary>
        /// Handle switching between manual and automatic numbering.
        /// </summary>
        /// <param name="f">The form calling the method</param>
        private static void HandleNumberingOptionComboboxSwitch(B1Form f)
        {
            // The form stays frozen while the code field is refilled and its enabled state
            // changes.
            using (f.Freeze())
            {
                var numberingSeries = GetNumberingSeries(f);

                if (!numberingSeries.IsManual)
                {
                    // Set the next available number from SBO.
                    string purchaseNumber = numberingSeries.NextAutoNumber;
                    // FormType equals the item code data source uid. The next series number is
                    // shown in the item code field and locked, so it matches what the add will
                    // use.
                    f.UserDatasources[FormType].ValueAsString = purchaseNumber;
                    f.EditTexts[EditText.ItemCode].Enabled = false;
                    return;
                }

                f.EditTexts[EditText.ItemCode].Enabled = true;
                // With a manual series the user must type the code, so the field is cleared and
                // enabled.
                f.UserDatasources[FormType].ValueAsString = string.Empty;
            }
        }

        private static NumberingSeries GetNumberingSeries(B1Form f)
        {
            return AutoNumberController.GetSeries(f.UserDatasources[Userdatasource.NumberSeriesType].ValueAsInteger);
        }

        private static void HandleSeriesSelectionComboboxOnLoadAndSwitch(B1Form f)
        {
            f.ComboBoxes[ComboBox.NumberSeriesType].Clear();
            f.ComboBoxes[ComboBox.NumberSeriesType].SetValidValues(AutoNumberController.ItemValidValues(true));
            f.ComboBoxes[ComboBox.NumberSeriesType].ExpandType = BoExpandType.et_ValueDescription;

            int itemDefaultNumberingSeries = AutoNumberController.GetItemDefaultNumberingSeries();
            // The default series is set through the data source, then applied by the switch
            // handler.
            f.UserDatasources[Userdatasource.NumberSeriesType].ValueAsString =
                itemDefaultNumberingSeries.ToString();

            HandleNumberingOptionComboboxSwitch(f);
        }

        private static void SetDefaultHeight(B1Form f)
        {
            var customizedItemFieldsCount = ItemFieldsController.GetItemFields().Where(itemField => itemField.Position != 999).ToList().Count;
            var formHeight = 0;
            // Each row of custom fields adds 15 pixels, and an odd count needs one more row. For
            // example, 7 fields give 3*15 + 15 = 60 pixels.
            formHeight += (customizedItemFieldsCount / 2) * 15; // Count amount of lines of customized fields

            if (customizedItemFieldsCount % 2 == 1) // We need an extra line?
            {
                formHeight += 15;
            }

            // The buttons move down by the same amount the form grows, so they stay below the
            // custom field rows.
            f.Buttons[Button.Add].Move(0, formHeight);
            f.Buttons["2"].Move(0, formHeight);
            f.Height += formHeight;
        }

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "QuickCreateDailyUse";
        }

        #endregion
    }
}
