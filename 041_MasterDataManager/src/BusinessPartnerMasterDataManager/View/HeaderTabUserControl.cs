/*
 * Provides the header options pane for changing business partner type, customer group, supplier
 * group and currency in bulk. Design adds four datasources and binds a combo box to each, laid out
 * as label/combo pairs. Fill loads the lists, including a type list built here and an
 * all-currencies entry placed first. Reset writes default values and GetOptions reads the four
 * datasources into a BusinessPartnerHeader. Fill, Reset and GetOptions look items up by UID, so
 * Design must run first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using MasterDataManager.BusinessPartnerMasterDataManager.Model;
using MasterDataManager.LRF;
using MasterDataManager.SharedMasterData.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.QuariFen.LRF;

using Common = SBO.Businesslogic.ValidValuesHelper.Common;
using Translation = MasterDataManager.LRF.Translation;

namespace MasterDataManager.BusinessPartnerMasterDataManager.View
{
    public class HeaderTabUserControl : B1UserControl, IOptionsTab<BusinessPartnerHeader>
    {
        /// <summary>
        /// Combo box UIDs, each bound in Design to the datasource with the same option name.
        /// </summary>
        private struct Combobox
        {
            public const string OptionType = "BOY_19";
            public const string OptionCustomerGroup = "BOY_23";
            public const string OptionSupplierGroup = "BOY_60";
            public const string OptionCurrency = "BOY_61";
        }

        /// <summary>
        /// Datasource UIDs that GetOptions reads; the controls are only the means of editing them.
        /// </summary>
        private struct Userdatasource
        {
            public const string OptionType = "BOY_21";
            public const string OptionCustomerGroup = "BOY_22";
            public const string OptionSupplierGroup = "BOY_80";
            public const string OptionCurrency = "BOY_81";
        }

        /// <summary>
        /// UIDs of the labels paired with each combo in the layout.
        /// </summary>
        private struct StaticText
        {
            public const string OptionType = "BOY_20";
            public const string OptionCustomerGroup = "BOY_24";
            public const string OptionSupplierGroup = "BOY_25";
            public const string OptionCurrency = "BOY_26";
        }

        /// <summary>
        /// Key of the extra currency entry labelled with the all-currencies text; Fill puts it
        /// ahead of the real currency codes.
        /// </summary>
        private const string AllCurrencyIdentifier = "##";

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderTabUserControl"/> class.
        /// </summary>
        /// <param name="form">The form in which the control is placed.</param>
        public HeaderTabUserControl(B1Form form)
            : base(form)
        { }

        /// <summary>
        /// Method to place the different items onto the form in design mode.
        /// </summary>
        /// <param name="placement">The placement instructions where the controls should be placed on the form.</param>
        public override void Design(B1UserControlPlacement placement)
        {
            //tu ds
            Form.UserDatasources.Add(Userdatasource.OptionCurrency, BoDataType.dt_SHORT_TEXT, 30);
            // Customer and supplier groups are numeric datasources, read with ValueAsInteger in
            // GetOptions.
            Form.UserDatasources.Add(Userdatasource.OptionCustomerGroup, BoDataType.dt_SHORT_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.OptionSupplierGroup, BoDataType.dt_SHORT_NUMBER, 11);
            // The type datasource is declared as text 30 wide, yet it is set and read as an
            // integer; the combo keys are integer strings.
            Form.UserDatasources.Add(Userdatasource.OptionType, BoDataType.dt_SHORT_TEXT, 30);

            //st
            B1StaticText stCurrency = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionCurrency, SboTranslation.Currency, 220);
            B1StaticText stCustomerGroup = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionCustomerGroup, Translation.CustomerGroup, 220);
            B1StaticText stSupplierGroup = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionSupplierGroup, Translation.SupplierGroup, 220);
            B1StaticText stType = Form.StaticTexts.AddToPane(placement.Panelevel, StaticText.OptionType, SboTranslation.BpType, 220);
            
            //cb
            B1ComboBox cbCurrency = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.OptionCurrency, true, Userdatasource.OptionCurrency, 300);
            B1ComboBox cbCustomerGroup = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.OptionCustomerGroup, true, Userdatasource.OptionCustomerGroup, 300);
            B1ComboBox cbSupplierGroup = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.OptionSupplierGroup, true, Userdatasource.OptionSupplierGroup, 300);
            B1ComboBox cbType = Form.ComboBoxes.AddToPane(placement.Panelevel, Combobox.OptionType, true, Userdatasource.OptionType, 300);

            // The type label is placed first, and PlaceItems arranges the remaining items from it.
            PlaceFirstItem(stType, placement);

            // Items are passed as label/combo pairs in display order: type, customer group,
            // supplier group, currency.
            Form.PlaceItems(2, true, 15, 5, stType, cbType, stCustomerGroup, cbCustomerGroup, stSupplierGroup, cbSupplierGroup, stCurrency, cbCurrency);

            // Tab order follows the same display order as the layout.
            Form.SetTabOrder(100, Combobox.OptionType, Combobox.OptionCustomerGroup, Combobox.OptionSupplierGroup, Combobox.OptionCurrency);
        }

        public void Reset()
        {
            // -999 is the key that PopulateComboBoxSpecialBpType labels "do not change this
            // field".
            Form.ComboBoxes[Combobox.OptionType].SetDatasourceValue(-999);
            // Currency is a text combo, so it is reset to the string "X" rather than the numeric
            // -999.
            Form.ComboBoxes[Combobox.OptionCurrency].SetDatasourceValue("X");
            Form.ComboBoxes[Combobox.OptionCustomerGroup].SetDatasourceValue(-999);
            Form.ComboBoxes[Combobox.OptionSupplierGroup].SetDatasourceValue(-999);
        }

        public BusinessPartnerHeader GetOptions()
        {
            // Arguments are currency, customer group, supplier group and type, in that order.
            return new BusinessPartnerHeader(Form.UserDatasources[Userdatasource.OptionCurrency].ValueAsString,
                                             Form.UserDatasources[Userdatasource.OptionCustomerGroup].ValueAsInteger,
                                             Form.UserDatasources[Userdatasource.OptionSupplierGroup].ValueAsInteger,
                                             Form.UserDatasources[Userdatasource.OptionType].ValueAsInteger);
        }

        public void Fill()
        {
            // The type list is built locally, unlike the group and currency lists, which come from
            // the shared helper.
            PopulateComboBoxSpecialBpType();
            Module.PopulateComboBoxAsInteger(Form, Combobox.OptionCustomerGroup, Common.BpCustomerGroups, true);
            Module.PopulateComboBoxAsInteger(Form, Combobox.OptionSupplierGroup, Common.BpSupplierGroups, true);
            Dictionary<string, string> vals = Common.Currencies;
            // The all-currencies entry pairs the "##" key with its translated text.
            KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(AllCurrencyIdentifier, Translation.AllCurrencies);
            // The dictionary is passed by ref, so vals may point to a new dictionary after the
            // call; the result is what gets loaded into the combo.
            ValidValuesHelper.AddFixedValidValueInFront(kvp, ref vals);
            Module.PopulateComboBoxAsString(Form, Combobox.OptionCurrency, vals, false);
        }

        /// <summary>
        /// Populates the combobox for the type column with the values Lead, Customer and Supplier.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Dependency is added as there is no way to avoid this.")]
        private void PopulateComboBoxSpecialBpType()
        {
            // The keys are -999 and the integer values of the customer, supplier and lead card
            // types, all as invariant text, so a selected key read back as an integer matches the
            // enum value.
            Dictionary<string, string> validVals = new Dictionary<string, string>
            {
                { (-999).ToString(CultureInfo.InvariantCulture), Translation.DoNotChangeThisField },
                { Convert.ToInt32(BoCardTypes.cCustomer).ToString(CultureInfo.InvariantCulture), SboTranslation.Customer },
                { Convert.ToInt32(BoCardTypes.cSupplier).ToString(CultureInfo.InvariantCulture), SboTranslation.Supplier },
                { Convert.ToInt32(BoCardTypes.cLid).ToString(CultureInfo.InvariantCulture), SboTranslation.Lead }
            };

            B1ComboBox cbType = Form.ComboBoxes[Combobox.OptionType];
            // The display is set to show both value and description before the values are loaded.
            cbType.ExpandType = BoExpandType.et_ValueDescription;
            cbType.SetValidValues(validVals);

            // After the list is loaded, the type datasource is set to -999, so the combo starts on
            // "do not change this field".
            Form.UserDatasources[Userdatasource.OptionType].ValueAsInteger = -999;
        }
    }
}
