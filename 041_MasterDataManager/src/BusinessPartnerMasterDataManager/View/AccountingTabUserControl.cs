/*
 * Builds one tab of a bulk business partner editing form, where accounting options are entered and
 * then handed back as a BusinessPartnerAccounting object. Design registers the form's user data
 * sources, creates labels, three combo boxes and fourteen account edit texts each with a companion
 * checkbox, lays them out and sets the tab order. Fill then loads the combo box choices, Reset
 * returns every field to a starting value, and GetOptions reads the values back. The user data
 * sources are the shared state: controls are bound to them when created, Reset writes them through
 * the controls, and GetOptions reads them directly. Design has to run before the other three
 * methods, since each looks up items or data sources by the ids Design created.
 */
namespace MasterDataManager.BusinessPartnerMasterDataManager.View
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using MasterDataManager.BusinessPartnerMasterDataManager.Model;
    using MasterDataManager.LRF;
    using MasterDataManager.SharedMasterData.Model;
    using SAPbouiCOM;
    using SBO.Businesslogic;
    using SBO.UI;
    using SBO.UI.FormItems;

    /// <summary>
    /// Holds no fields of its own; every value lives in the form's user data sources under the ids
    /// in the nested constant structs. Through IOptionsTab&lt;BusinessPartnerAccounting&gt; the
    /// caller collects the tab's values with GetOptions.
    /// </summary>
    public class AccountingTabUserControl : B1UserControl, IOptionsTab<BusinessPartnerAccounting>
    {
        #region Constructor and Overrides

        /// <summary>
        /// Only hands the form to the base class; no items or data sources exist until Design is
        /// called.
        /// </summary>
        public AccountingTabUserControl(B1Form form)
            : base(form)
        {
        }

        /// <summary>
        /// Order inside this method matters. Data sources are added first because every combo box,
        /// edit text and checkbox is created already bound to one by id. Labels and controls are
        /// then created on placement.Panelevel, so the whole tab sits on that single pane.
        /// PlaceFirstItem and PlaceItems then position the labels with their combo boxes or
        /// checkboxes, the edit texts are attached to the checkboxes afterwards, and the tab order
        /// is set last.
        /// </summary>
        public override void Design(B1UserControlPlacement placement)
        {
            // Sizes follow the content: combo box values get 30 characters, account codes 15 and
            // each change flag 1. The block dunning letters value is kept as short text here but
            // read with ValueAsInteger in GetOptions, so it has to hold a numeric value such as
            // the -999 that Reset writes.
            Form.UserDatasources.Add(Userdatasource.OptionBlockDunningLetters, BoDataType.dt_SHORT_TEXT, 30);
            Form.UserDatasources.Add(Userdatasource.OptionDownPaymentClearingAcct, BoDataType.dt_SHORT_TEXT, 15);
            // Each account source in this method is followed by a one-character flag source for
            // its checkbox. Reset writes "N" into each flag, and GetOptions turns each one into
            // the boolean passed next to its account code.
            Form.UserDatasources.Add(Userdatasource.OptionDownPaymentClearingAcctChange, BoDataType.dt_SHORT_TEXT, 1);

            Form.UserDatasources.Add(Userdatasource.OptionAccountReceivablePayable, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionAccountReceivablePayableChange, BoDataType.dt_SHORT_TEXT, 1);

            // Tax status holds the integer keys from PopulateComboBoxSpecialVatStatus as text, for
            // example "-999", and is read back as an integer. Tax group holds a code as text, or
            // the empty string when the remove entry added in Fill is chosen.
            Form.UserDatasources.Add(Userdatasource.OptionTaxGroup, BoDataType.dt_SHORT_TEXT, 30);
            Form.UserDatasources.Add(Userdatasource.OptionTaxStatus, BoDataType.dt_SHORT_TEXT, 30);

            // The remaining twelve pairs follow the same account-plus-flag pattern as the two
            // above, for fourteen account pairs in all. Adding another account needs a data source
            // pair here, a label, an edit text, a checkbox, a PlaceItems pair, a PlaceRightTo
            // call, a tab order entry, Reset lines and two GetOptions arguments.
            Form.UserDatasources.Add(Userdatasource.OptionDownPaymentAccount, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionDownPaymentAccountChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionAssetsAccount, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionAssetsAccountChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionBillOfExchangeAccountReceivable, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionBillOfExchangeAccountReceivableChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionBillOfExchangeAccountPayable, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionBillOfExchangeAccountPayableChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionBillOfExchangeOnCollection, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionBillOfExchangeOnCollectionChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionBillOfExchangePresentation, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionBillOfExchangePresentationChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionAssetsBillOfExchangeAccountPayable, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionAssetsBillOfExchangeAccountPayableChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionBillOfExchangeDiscountedAccount, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(
                Userdatasource.OptionBillOfExchangeDiscountedAccountChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionUnpaidBillOfExchangeAccount, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(
                Userdatasource.OptionUnpaidBillOfExchangeAccountChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionDoubtfulDebtsAccount, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionDoubtfulDebtsAccountChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionDomesticAccount, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionDomesticAccountChange, BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionForeignAccount, BoDataType.dt_SHORT_TEXT, 15);
            Form.UserDatasources.Add(Userdatasource.OptionForeignAccountChange, BoDataType.dt_SHORT_TEXT, 1);

            // Labels on account rows are 199 wide and labels on combo box rows are 220. The
            // difference of 21 equals the 20-wide checkbox plus the 1 passed to PlaceRightTo for
            // the edit text beside it.
            var optionBlockDunningLettersStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, StaticText.OptionBlockDunningLetters, Translation.BlockDunningLetters, 220);
            var optionDownPaymentClearingAcctStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, StaticText.OptionDownPaymentClearingAcct, Translation.DownPaymentClearingAcct, 199);

            var optionAccountReceivablePayableStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, StaticText.OptionAccountReceivablePayable, Translation.AccountsReceivablePayable, 199);
            var optionTaxGroupStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, StaticText.OptionTaxGroup, Translation.TaxGroup, 220);
            var optionTaxStatusStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, StaticText.OptionTaxStatus, Translation.TaxStatus, 220);
            // Labels for the twelve fiscal account rows. Each label's caption is the same
            // Translation entry that is later given to its edit text.
            var optionDownPaymentAccountStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, StaticText.OptionDownPaymentAccount, Translation.OptionDownPaymentAccount, 199);
            var optionAssetsAccountStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, 
                StaticText.OptionAssetsAccount, 
                Translation.OptionAssetsAccount, 
                199);
            var optionBillOfExchangeAccountReceivableStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, 
                StaticText.OptionBillOfExchangeAccountReceivable, 
                Translation.OptionBillOfExchangeAccountReceivable, 
                199);
            var optionBillOfExchangeAccountPayableStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, 
                StaticText.OptionBillOfExchangeAccountPayable, 
                Translation.OptionBillOfExchangeAccountPayable, 
                199);
            var optionBillOfExchangeOnCollectionStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, 
                StaticText.OptionBillOfExchangeOnCollection, 
                Translation.OptionBillOfExchangeOnCollection, 
                199);
            var optionBillOfExchangePresentationText = Form.StaticTexts.AddToPane(
                placement.Panelevel,
                StaticText.OptionBillOfExchangePresentation,
                Translation.OptionBillOfExchangePresentation,
                199);
            var optionAssetsBillOfExchangeAccountPayableStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, 
                StaticText.OptionAssetsBillOfExchangeAccountPayable, 
                Translation.OptionAssetsBillOfExchangeAccountPayable, 
                199);
            var optionBillOfExchangeDiscountedAccountStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, 
                StaticText.OptionBillOfExchangeDiscountedAccount, 
                Translation.OptionBillOfExchangeDiscountedAccount, 
                199);
            var optionUnpaidBillOfExchangeAccountStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, 
                StaticText.OptionUnpaidBillOfExchangeAccount, 
                Translation.OptionUnpaidBillOfExchangeAccount, 
                199);
            var optionDoubtfulDebtsAccountStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, 
                StaticText.OptionDoubtfulDebtsAccount, 
                Translation.OptionDoubtfulDebtsAccount, 
                199);
            var optionDomesticAccountStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, StaticText.OptionDomesticAccount, Translation.OptionDomesticAccount, 199);
            var optionForeignAccountStaticText = Form.StaticTexts.AddToPane(
                placement.Panelevel, StaticText.OptionForeignAccount, Translation.OptionForeignAccount, 199);

            // The three combo boxes are bound to their data sources here but get no valid values
            // in this method; their choices are loaded by Fill.
            var optionBlockDunningLettersComboBox = Form.ComboBoxes.AddToPane(
                placement.Panelevel, Combobox.OptionBlockDunningLetters, true, Userdatasource.OptionBlockDunningLetters, 300);
            var optionTaxGroupComboBox = Form.ComboBoxes.AddToPane(
                placement.Panelevel, Combobox.OptionTaxGroup, true, Userdatasource.OptionTaxGroup, 300);
            var optionTaxStatusComboBox = Form.ComboBoxes.AddToPane(
                placement.Panelevel, Combobox.OptionTaxStatus, true, Userdatasource.OptionTaxStatus, 300);

            // Edit texts are created bound to the account data sources but are not passed to
            // PlaceItems. They are positioned later with PlaceRightTo, next to their checkboxes.
            var optionDownPaymentClearingAcctEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionDownPaymentClearingAcct, 
                Translation.DownPaymentClearingAcct, 
                Userdatasource.OptionDownPaymentClearingAcct, 
                300);
            var optionAccountReceivablePayableEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionAccountReceivablePayable, 
                Translation.AccountsReceivablePayable, 
                Userdatasource.OptionAccountReceivablePayable, 
                300);
            var optionDownPaymentAccountEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionDownPaymentAccount, 
                Translation.OptionDownPaymentAccount, 
                Userdatasource.OptionDownPaymentAccount, 
                300);
            var optionAssetsAccountEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionAssetsAccount, 
                Translation.OptionAssetsAccount, 
                Userdatasource.OptionAssetsAccount, 
                300);
            var optionBillOfExchangeAccountReceivableEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionBillOfExchangeAccountReceivable, 
                Translation.OptionBillOfExchangeAccountReceivable, 
                Userdatasource.OptionBillOfExchangeAccountReceivable, 
                300);
            var optionBillOfExchangeAccountPayableEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionBillOfExchangeAccountPayable, 
                Translation.OptionBillOfExchangeAccountPayable, 
                Userdatasource.OptionBillOfExchangeAccountPayable, 
                300);
            var optionBillOfExchangeOnCollectionEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionBillOfExchangeOnCollection, 
                Translation.OptionBillOfExchangeOnCollection, 
                Userdatasource.OptionBillOfExchangeOnCollection, 
                300);
            var optionBillOfExchangePresentationEditText = Form.EditTexts.AddToPane(
                placement.Panelevel,
                EditText.OptionBillOfExchangePresentation,
                Translation.OptionBillOfExchangePresentation,
                Userdatasource.OptionBillOfExchangePresentation,
                300);
            var optionAssetsBillOfExchangeAccountPayableEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionAssetsBillOfExchangeAccountPayable, 
                Translation.OptionAssetsBillOfExchangeAccountPayable, 
                Userdatasource.OptionAssetsBillOfExchangeAccountPayable, 
                300);
            var optionBillOfExchangeDiscountedAccountEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionBillOfExchangeDiscountedAccount, 
                Translation.OptionBillOfExchangeDiscountedAccount, 
                Userdatasource.OptionBillOfExchangeDiscountedAccount, 
                300);
            var optionUnpaidBillOfExchangeAccountEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionUnpaidBillOfExchangeAccount, 
                Translation.OptionUnpaidBillOfExchangeAccount, 
                Userdatasource.OptionUnpaidBillOfExchangeAccount, 
                300);
            var optionDoubtfulDebtsAccountEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionDoubtfulDebtsAccount, 
                Translation.OptionDoubtfulDebtsAccount, 
                Userdatasource.OptionDoubtfulDebtsAccount, 
                300);
            var optionDomesticAccountEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionDomesticAccount, 
                Translation.OptionDomesticAccount, 
                Userdatasource.OptionDomesticAccount, 
                300);
            var optionForeignAccountEditText = Form.EditTexts.AddToPane(
                placement.Panelevel, 
                EditText.OptionForeignAccount, 
                Translation.OptionForeignAccount, 
                Userdatasource.OptionForeignAccount, 
                300);

            // Checkboxes have an empty caption and a width of 20. The text that identifies each
            // one is the static text paired with it in PlaceItems.
            var optionDownPaymentClearingAcctChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionDownPaymentClearingAcctChange, string.Empty, Userdatasource.OptionDownPaymentClearingAcctChange, 20);
            var optionAccountReceivablePayableChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionAccountReceivablePayableChange, string.Empty, Userdatasource.OptionAccountReceivablePayableChange, 20);
            var optionDownPaymentAccountChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionDownPaymentAccountChange, string.Empty, Userdatasource.OptionDownPaymentAccountChange, 20);
            var optionAssetsAccountChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionAssetsAccountChange, string.Empty, Userdatasource.OptionAssetsAccountChange, 20);
            var optionBillOfExchangeAccountReceivableChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionBillOfExchangeAccountReceivableChange, string.Empty, Userdatasource.OptionBillOfExchangeAccountReceivableChange, 20);
            var optionBillOfExchangeAccountPayableChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionBillOfExchangeAccountPayableChange, string.Empty, Userdatasource.OptionBillOfExchangeAccountPayableChange, 20);
            var optionBillOfExchangeOnCollectionChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionBillOfExchangeOnCollectionChange, string.Empty, Userdatasource.OptionBillOfExchangeOnCollectionChange, 20);
            var optionBillOfExchangePresentationChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionBillOfExchangePresentationChange, string.Empty, Userdatasource.OptionBillOfExchangePresentationChange, 20);
            var optionAssetsBillOfExchangeAccountPayableChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionAssetsBillOfExchangeAccountPayableChange, string.Empty, Userdatasource.OptionAssetsBillOfExchangeAccountPayableChange, 20);
            var optionBillOfExchangeDiscountedAccountChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionBillOfExchangeDiscountedAccountChange, string.Empty, Userdatasource.OptionBillOfExchangeDiscountedAccountChange, 20);
            var optionUnpaidBillOfExchangeAccountChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionUnpaidBillOfExchangeAccountChange, string.Empty, Userdatasource.OptionUnpaidBillOfExchangeAccountChange, 20);
            var optionDoubtfulDebtsAccountChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionDoubtfulDebtsAccountChange, string.Empty, Userdatasource.OptionDoubtfulDebtsAccountChange, 20);
            var optionDomesticAccountChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionDomesticAccountChange, string.Empty, Userdatasource.OptionDomesticAccountChange, 20);
            var optionForeignAccountChangeCheckBox = Form.CheckBoxes.AddToPane(
                placement.Panelevel, Checkbox.OptionForeignAccountChange, string.Empty, Userdatasource.OptionForeignAccountChange, 20);

            // PlaceFirstItem positions the first label from the placement. PlaceItems then lays
            // out the list that begins with this same label, so this call has to come first.
            PlaceFirstItem(optionBlockDunningLettersStaticText, placement);
            // The 34 items form 17 label-and-control pairs, matching the 2 given as the first
            // argument. The order of the pairs is the order of the rows on screen, with tax status
            // above tax group. Each control is either a combo box or a checkbox; the account edit
            // texts are not listed.
            Form.PlaceItems(
                2,
                true,
                15,
                5,
                optionBlockDunningLettersStaticText,
                optionBlockDunningLettersComboBox,
                optionDownPaymentClearingAcctStaticText, 
                optionDownPaymentClearingAcctChangeCheckBox,
                optionAccountReceivablePayableStaticText,
                optionAccountReceivablePayableChangeCheckBox,
                optionDownPaymentAccountStaticText, 
                optionDownPaymentAccountChangeCheckBox,
                optionAssetsAccountStaticText, 
                optionAssetsAccountChangeCheckBox,
                optionBillOfExchangeAccountReceivableStaticText,
                optionBillOfExchangeAccountReceivableChangeCheckBox,
                optionBillOfExchangeAccountPayableStaticText,
                optionBillOfExchangeAccountPayableChangeCheckBox,
                optionBillOfExchangeOnCollectionStaticText,
                optionBillOfExchangeOnCollectionChangeCheckBox,
                optionBillOfExchangePresentationText,
                optionBillOfExchangePresentationChangeCheckBox,
                optionAssetsBillOfExchangeAccountPayableStaticText,
                optionAssetsBillOfExchangeAccountPayableChangeCheckBox,
                optionBillOfExchangeDiscountedAccountStaticText,
                optionBillOfExchangeDiscountedAccountChangeCheckBox,
                optionUnpaidBillOfExchangeAccountStaticText,
                optionUnpaidBillOfExchangeAccountChangeCheckBox,
                optionDoubtfulDebtsAccountStaticText,
                optionDoubtfulDebtsAccountChangeCheckBox,
                optionDomesticAccountStaticText,
                optionDomesticAccountChangeCheckBox,
                optionForeignAccountStaticText,
                optionForeignAccountChangeCheckBox,
                optionTaxStatusStaticText, 
                optionTaxStatusComboBox, 
                optionTaxGroupStaticText,
                optionTaxGroupComboBox);

            // These calls come after PlaceItems because each edit text is positioned from its
            // checkbox, whose place PlaceItems has just set. Every account row ends up as label,
            // checkbox, then edit text.
            optionDownPaymentClearingAcctEditText.PlaceRightTo(optionDownPaymentClearingAcctChangeCheckBox, 1);
            optionAccountReceivablePayableEditText.PlaceRightTo(optionAccountReceivablePayableChangeCheckBox, 1);
            optionDownPaymentAccountEditText.PlaceRightTo(optionDownPaymentAccountChangeCheckBox, 1);
            optionAssetsAccountEditText.PlaceRightTo(optionAssetsAccountChangeCheckBox, 1);
            optionBillOfExchangeAccountReceivableEditText.PlaceRightTo(optionBillOfExchangeAccountReceivableChangeCheckBox, 1);
            optionBillOfExchangeAccountPayableEditText.PlaceRightTo(optionBillOfExchangeAccountPayableChangeCheckBox, 1);
            optionBillOfExchangeOnCollectionEditText.PlaceRightTo(optionBillOfExchangeOnCollectionChangeCheckBox, 1);
            optionBillOfExchangePresentationEditText.PlaceRightTo(optionBillOfExchangePresentationChangeCheckBox, 1);
            optionAssetsBillOfExchangeAccountPayableEditText.PlaceRightTo(optionAssetsBillOfExchangeAccountPayableChangeCheckBox, 1);
            optionBillOfExchangeDiscountedAccountEditText.PlaceRightTo(optionBillOfExchangeDiscountedAccountChangeCheckBox, 1);
            optionUnpaidBillOfExchangeAccountEditText.PlaceRightTo(optionUnpaidBillOfExchangeAccountChangeCheckBox, 1);
            optionDoubtfulDebtsAccountEditText.PlaceRightTo(optionDoubtfulDebtsAccountChangeCheckBox, 1);
            optionDomesticAccountEditText.PlaceRightTo(optionDomesticAccountChangeCheckBox, 1);
            optionForeignAccountEditText.PlaceRightTo(optionForeignAccountChangeCheckBox, 1);

            // Lists the combo boxes and edit texts by id, starting from 500; checkboxes and labels
            // are left out. As in the layout, the tax status combo box comes before tax group.
            Form.SetTabOrder(500,
                Combobox.OptionBlockDunningLetters,
                EditText.OptionDownPaymentClearingAcct, 
                EditText.OptionAccountReceivablePayable, 
                EditText.OptionDownPaymentClearingAcct, 
                EditText.OptionAccountReceivablePayable,
                EditText.OptionDownPaymentAccount, 
                EditText.OptionAssetsAccount,
                EditText.OptionBillOfExchangeAccountReceivable,
                EditText.OptionBillOfExchangeAccountPayable,
                EditText.OptionBillOfExchangeOnCollection,
                EditText.OptionBillOfExchangePresentation,
                EditText.OptionAssetsBillOfExchangeAccountPayable,
                EditText.OptionBillOfExchangeDiscountedAccount,
                EditText.OptionUnpaidBillOfExchangeAccount,
                EditText.OptionDoubtfulDebtsAccount,
                EditText.OptionDomesticAccount,
                EditText.OptionForeignAccount,
                Combobox.OptionTaxStatus,
                Combobox.OptionTaxGroup);
        }

        /// <summary>
        /// Reset all fields.
        /// </summary>
        public void Reset()
        {
            // Values are written through the controls' data source setters rather than to the data
            // sources directly. Afterwards each account code is empty, each change flag is "N",
            // block dunning letters and tax status hold -999, and tax group holds "X".
            var edt = Form.EditTexts;

            edt[EditText.OptionDownPaymentClearingAcct].SetDatasourceValue(string.Empty);
            edt[EditText.OptionAccountReceivablePayable].SetDatasourceValue(string.Empty);
            edt[EditText.OptionDownPaymentClearingAcct].SetDatasourceValue(string.Empty);
            edt[EditText.OptionAccountReceivablePayable].SetDatasourceValue(string.Empty);
            edt[EditText.OptionDownPaymentClearingAcct].SetDatasourceValue(string.Empty);
            edt[EditText.OptionAccountReceivablePayable].SetDatasourceValue(string.Empty);
            // The twelve fiscal account codes are cleared in the same order as they are laid out.
            edt[EditText.OptionDownPaymentAccount].SetDatasourceValue(string.Empty);
            edt[EditText.OptionAssetsAccount].SetDatasourceValue(string.Empty);
            edt[EditText.OptionBillOfExchangeAccountReceivable].SetDatasourceValue(string.Empty);
            edt[EditText.OptionBillOfExchangeAccountPayable].SetDatasourceValue(string.Empty);
            edt[EditText.OptionBillOfExchangeOnCollection].SetDatasourceValue(string.Empty);
            edt[EditText.OptionBillOfExchangePresentation].SetDatasourceValue(string.Empty);
            edt[EditText.OptionAssetsBillOfExchangeAccountPayable].SetDatasourceValue(string.Empty);
            edt[EditText.OptionBillOfExchangeDiscountedAccount].SetDatasourceValue(string.Empty);
            edt[EditText.OptionUnpaidBillOfExchangeAccount].SetDatasourceValue(string.Empty);
            edt[EditText.OptionDoubtfulDebtsAccount].SetDatasourceValue(string.Empty);
            edt[EditText.OptionDomesticAccount].SetDatasourceValue(string.Empty);
            edt[EditText.OptionForeignAccount].SetDatasourceValue(string.Empty);
            // Each of the fourteen change flags goes back to "N", the value GetOptions reads
            // through ValueAsBoolean.
            Form.CheckBoxes[Checkbox.OptionDownPaymentClearingAcctChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionAccountReceivablePayableChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionAccountReceivablePayableChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionDownPaymentAccountChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionAssetsAccountChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionBillOfExchangeAccountReceivableChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionBillOfExchangeAccountPayableChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionBillOfExchangeOnCollectionChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionBillOfExchangePresentationChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionAssetsBillOfExchangeAccountPayableChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionBillOfExchangeDiscountedAccountChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionUnpaidBillOfExchangeAccountChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionDoubtfulDebtsAccountChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionDomesticAccountChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionForeignAccountChange].SetDatasourceValue("N");
            // -999 is also the key that PopulateComboBoxSpecialVatStatus gives to its
            // do-not-change entry. The choices for this combo box come from
            // Module.PopulateComboBoxSpecialIgnoreYesNo.
            Form.ComboBoxes[Combobox.OptionBlockDunningLetters].SetDatasourceValue(-999);
            // Tax group is filled with string keys in Fill, so it gets a string here, while the
            // other two combo boxes get an integer.
            Form.ComboBoxes[Combobox.OptionTaxGroup].SetDatasourceValue("X");
            // Returns tax status to -999, the key of the do-not-change entry that
            // PopulateComboBoxSpecialVatStatus builds.
            Form.ComboBoxes[Combobox.OptionTaxStatus].SetDatasourceValue(-999);
        }

        #endregion

        #region IOptionsTab<BusinessPartnerAccounting> Members

        /// <summary>
        /// Reads only the user data sources, never the controls, so it returns whatever the
        /// controls or Reset last wrote into them. Design must already have added every data source
        /// named here.
        /// </summary>
        public BusinessPartnerAccounting GetOptions()
        {
            // The arguments are positional: the block dunning letters integer, then fourteen pairs
            // of account code and change flag in layout order, then tax group as a string and tax
            // status as an integer. Tax group comes before tax status here, although tax status is
            // laid out first. A new field needs an argument at the matching position in the
            // BusinessPartnerAccounting constructor. For example, when the do-not-change tax
            // status entry is selected, the last argument is -999.
            return new BusinessPartnerAccounting(
                Form.UserDatasources[Userdatasource.OptionBlockDunningLetters].ValueAsInteger, 
                Form.UserDatasources[Userdatasource.OptionDownPaymentClearingAcct].ValueAsString, 
                Form.UserDatasources[Userdatasource.OptionDownPaymentClearingAcctChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionAccountReceivablePayable].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionAccountReceivablePayableChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionDownPaymentAccount].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionDownPaymentAccountChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionAssetsAccount].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionAssetsAccountChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionBillOfExchangeAccountReceivable].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionBillOfExchangeAccountReceivableChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionBillOfExchangeAccountPayable].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionBillOfExchangeAccountPayableChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionBillOfExchangeOnCollection].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionBillOfExchangeOnCollectionChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionBillOfExchangePresentation].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionBillOfExchangePresentationChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionAssetsBillOfExchangeAccountPayable].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionAssetsBillOfExchangeAccountPayableChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionBillOfExchangeDiscountedAccount].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionBillOfExchangeDiscountedAccountChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionUnpaidBillOfExchangeAccount].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionUnpaidBillOfExchangeAccountChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionDoubtfulDebtsAccount].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionDoubtfulDebtsAccountChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionDomesticAccount].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionDomesticAccountChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionForeignAccount].ValueAsString,
                Form.UserDatasources[Userdatasource.OptionForeignAccountChange].ValueAsBoolean,
                Form.UserDatasources[Userdatasource.OptionTaxGroup].ValueAsString, 
                Form.UserDatasources[Userdatasource.OptionTaxStatus].ValueAsInteger);
        }

        /// <summary>
        /// Call this after Design, since it looks up combo boxes by id.
        /// PopulateComboBoxSpecialVatStatus also writes -999 into the tax status data source, so
        /// calling Fill again sets back any tax status the user already picked. The other two combo
        /// boxes are filled by Module helpers.
        /// </summary>
        public void Fill()
        {
            // Loads the block dunning letters choices; Reset later writes -999 into this combo
            // box.
            Module.PopulateComboBoxSpecialIgnoreYesNo(Form, Combobox.OptionBlockDunningLetters);
            PopulateComboBoxSpecialVatStatus();

            // All company vatgroups (tax group) for combo box.
            var validTaxGroups = ValidValuesHelper.Common.TaxGroupsEu;
            // The remove entry uses the empty string as its key, so choosing it leaves an empty
            // tax group code for GetOptions. This check keeps Add from running when an empty key
            // is already there, because a dictionary's Add throws on an existing key.
            if (!validTaxGroups.ContainsKey(string.Empty))
            {
                // The display text is the translated RemoveValue text inside square brackets.
                validTaxGroups.Add(string.Empty, string.Format("[{0}]", Translation.RemoveValue));
            }

            // Fills the tax group combo box with the tax groups plus the remove entry, all with
            // string keys.
            Module.PopulateComboBoxAsString(Form, Combobox.OptionTaxGroup, validTaxGroups, true);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the tax status choices as four value-and-description pairs and makes the
        /// do-not-change entry the current value.
        /// </summary>
        private void PopulateComboBoxSpecialVatStatus()
        {
            // Keys are integers written with the invariant culture, so -999 always becomes "-999",
            // the text that is read back as an integer in GetOptions. The other three keys are the
            // integer values of SAPbobsCOM.BoVatStatus members, so the chosen status comes out of
            // GetOptions as that enum's number.
            var validValues = new Dictionary<string, string>
                                  {
                                      {
                                          (-999).ToString(CultureInfo.InvariantCulture),
                                          Translation.DoNotChangeThisField
                                      }, 
                                      {
                                          Convert.ToInt32(SAPbobsCOM.BoVatStatus.vEC).ToString(CultureInfo.InvariantCulture),
                                          SBO.QuariFen.LRF.SboTranslation.Eu
                                      },
                                      {
                                          Convert.ToInt32(SAPbobsCOM.BoVatStatus.vExempted).ToString(CultureInfo.InvariantCulture),
                                          Translation.Exempted
                                      },
                                      {
                                          Convert.ToInt32(SAPbobsCOM.BoVatStatus.vLiable).ToString(CultureInfo.InvariantCulture),
                                          Translation.Liable
                                      }
                                  };

            var comboBox = Form.ComboBoxes[Combobox.OptionTaxStatus];
            // Makes the list show each entry's value together with its description.
            comboBox.ExpandType = BoExpandType.et_ValueDescription;
            // Loads the four entries built above into the combo box.
            comboBox.SetValidValues(validValues);
            // Set after the valid values are loaded, so -999 is one of the listed values; each
            // Fill therefore starts tax status at the do-not-change entry.
            Form.UserDatasources[Userdatasource.OptionTaxStatus].ValueAsInteger = -999;
        }

        #endregion

        #region Constant Structs

        /// <summary>
        /// Item ids of the fourteen change checkboxes. In Design each one is bound to the flag data
        /// source of the same name in Userdatasource. None of the item ids in this struct and in
        /// Combobox, EditText and StaticText repeat one another, because items on one form need
        /// unique ids.
        /// </summary>
        private struct Checkbox
        {
            // General
            public const string OptionDownPaymentClearingAcctChange = "BOY_120";
            /// <summary>
            /// Bound to the receivable/payable flag source and laid out right after its label in
            /// PlaceItems.
            /// </summary>
            public const string OptionAccountReceivablePayableChange = "BOY_134";

            // Fiscal Matters
            public const string OptionDownPaymentAccountChange = "BOY_161";
            /// <summary>
            /// With the id above, the fiscal checkbox ids run consecutively in the same order as
            /// the rows are laid out.
            /// </summary>
            public const string OptionAssetsAccountChange = "BOY_162";
            public const string OptionBillOfExchangeAccountReceivableChange = "BOY_163";
            public const string OptionBillOfExchangeAccountPayableChange = "BOY_164";
            public const string OptionBillOfExchangeOnCollectionChange = "BOY_165";
            public const string OptionBillOfExchangePresentationChange = "BOY_166";
            public const string OptionAssetsBillOfExchangeAccountPayableChange = "BOY_167";
            public const string OptionBillOfExchangeDiscountedAccountChange = "BOY_168";
            public const string OptionUnpaidBillOfExchangeAccountChange = "BOY_169";
            public const string OptionDoubtfulDebtsAccountChange = "BOY_170";
            public const string OptionDomesticAccountChange = "BOY_171";
            public const string OptionForeignAccountChange = "BOY_172";
        }

        /// <summary>
        /// Item ids of the three combo boxes. Each is bound in Design to the Userdatasource entry
        /// with the same name, and Fill and Reset look them up by these ids.
        /// </summary>
        private struct Combobox
        {
            public const string OptionBlockDunningLetters = "BOY_77";
            public const string OptionTaxStatus = "BOY_78";
            public const string OptionTaxGroup = "BOY_79";
        }

        /// <summary>
        /// Item ids of the fourteen account edit texts. Reset and SetTabOrder address them by these
        /// ids, while GetOptions skips them and reads the data sources.
        /// </summary>
        private struct EditText
        {
            public const string OptionDownPaymentClearingAcct = "BOY_59";
            public const string OptionAccountReceivablePayable = "BOY_133";

            /// <summary>
            /// The fiscal edit text ids run consecutively in layout order, matching the order of
            /// the fiscal checkbox ids.
            /// </summary>
            public const string OptionDownPaymentAccount = "BOY_173";
            public const string OptionAssetsAccount = "BOY_174";
            public const string OptionBillOfExchangeAccountReceivable = "BOY_175";
            public const string OptionBillOfExchangeAccountPayable = "BOY_176";
            public const string OptionBillOfExchangeOnCollection = "BOY_177";
            public const string OptionBillOfExchangePresentation = "BOY_178";
            public const string OptionAssetsBillOfExchangeAccountPayable = "BOY_179";
            public const string OptionBillOfExchangeDiscountedAccount = "BOY_180";
            public const string OptionUnpaidBillOfExchangeAccount = "BOY_181";
            public const string OptionDoubtfulDebtsAccount = "BOY_182";
            public const string OptionDomesticAccount = "BOY_183";
            public const string OptionForeignAccount = "BOY_184";
        }

        /// <summary>
        /// Item ids of the labels. They are used only in Design, where the returned label objects,
        /// not these ids, are passed to the layout calls.
        /// </summary>
        private struct StaticText
        {
            public const string OptionBlockDunningLetters = "BOY_49";
            public const string OptionDownPaymentClearingAcct = "BOY_50";
            public const string OptionTaxStatus = "BOY_51";
            public const string OptionTaxGroup = "BOY_52";
            public const string OptionAccountReceivablePayable = "BOY_132";

            // Fiscal Matters
            public const string OptionDownPaymentAccount = "BOY_185";
            /// <summary>
            /// Like the checkboxes and edit texts, the fiscal label ids follow layout order.
            /// </summary>
            public const string OptionAssetsAccount = "BOY_186";
            public const string OptionBillOfExchangeAccountReceivable = "BOY_187";
            public const string OptionBillOfExchangeAccountPayable = "BOY_188";
            public const string OptionBillOfExchangeOnCollection = "BOY_189";
            public const string OptionBillOfExchangePresentation = "BOY_190";
            public const string OptionAssetsBillOfExchangeAccountPayable = "BOY_191";
            public const string OptionBillOfExchangeDiscountedAccount = "BOY_192";
            public const string OptionUnpaidBillOfExchangeAccount = "BOY_193";
            public const string OptionDoubtfulDebtsAccount = "BOY_194";
            public const string OptionDomesticAccount = "BOY_195";
            public const string OptionForeignAccount = "BOY_196";
        }

        /// <summary>
        /// Ids of the form's user data sources, the only storage for this tab's values; Design sets
        /// each one's type and size. In the fiscal block each account id is followed directly by
        /// its flag id, for example 137 and 138 for the down payment account.
        /// </summary>
        private struct Userdatasource
        {
            // General
            public const string OptionBlockDunningLetters = "BOY_104";
            /// <summary>
            /// The clearing account's flag id is 117, not the next id, so the pairing relies on the
            /// names, not on adjacent values.
            /// </summary>
            public const string OptionDownPaymentClearingAcct = "BOY_105";
            public const string OptionDownPaymentClearingAcctChange = "BOY_117";
            public const string OptionAccountReceivablePayable = "BOY_135";
            public const string OptionAccountReceivablePayableChange = "BOY_136";

            // Fiscal Matters
            public const string OptionDownPaymentAccount = "BOY_137";
            public const string OptionDownPaymentAccountChange = "BOY_138";
            public const string OptionAssetsAccount = "BOY_139";
            public const string OptionAssetsAccountChange = "BOY_140";
            public const string OptionBillOfExchangeAccountReceivable = "BOY_141";
            public const string OptionBillOfExchangeAccountReceivableChange = "BOY_142";
            public const string OptionBillOfExchangeAccountPayable = "BOY_143";
            public const string OptionBillOfExchangeAccountPayableChange = "BOY_144";
            public const string OptionBillOfExchangeOnCollection = "BOY_145";
            public const string OptionBillOfExchangeOnCollectionChange = "BOY_146";
            public const string OptionBillOfExchangePresentation = "BOY_147";
            public const string OptionBillOfExchangePresentationChange = "BOY_148";
            public const string OptionAssetsBillOfExchangeAccountPayable = "BOY_149";
            public const string OptionAssetsBillOfExchangeAccountPayableChange = "BOY_150";
            public const string OptionBillOfExchangeDiscountedAccount = "BOY_151";
            public const string OptionBillOfExchangeDiscountedAccountChange = "BOY_152";
            public const string OptionUnpaidBillOfExchangeAccount = "BOY_153";
            public const string OptionUnpaidBillOfExchangeAccountChange = "BOY_154";
            public const string OptionDoubtfulDebtsAccount = "BOY_155";
            public const string OptionDoubtfulDebtsAccountChange = "BOY_156";
            public const string OptionDomesticAccount = "BOY_157";
            public const string OptionDomesticAccountChange = "BOY_158";
            public const string OptionForeignAccount = "BOY_159";
            public const string OptionForeignAccountChange = "BOY_160";

            /// <summary>
            /// Tax status is read back with ValueAsInteger and tax group with ValueAsString, so
            /// only tax status needs a numeric value.
            /// </summary>
            public const string OptionTaxStatus = "BOY_106";
            public const string OptionTaxGroup = "BOY_107";
        }

        #endregion
    }
}
