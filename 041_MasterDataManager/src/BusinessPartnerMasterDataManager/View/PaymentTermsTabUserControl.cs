/*
 * Builds the payment-terms tab of a business-partner form and turns its state into a
 * BusinessPartnerPaymentTerms. Design creates one datasource per value, including a one-character
 * change flag for each of the four amount fields. It then adds labels, combo boxes, edit texts and
 * checkboxes bound to those datasources and arranges them. Fill loads the combos, first adding
 * extra entries to the price-list, dunning-term and priority dictionaries. Reset writes starting
 * values through each control's SetDatasourceValue, and GetOptions reads every datasource back, so
 * all of them depend on the ids and bindings Design registers.
 */
using System.Collections.Generic;
using MasterDataManager.BusinessPartnerMasterDataManager.Model;
using MasterDataManager.SharedMasterData.Model;
using SAPbouiCOM;
using SBO.QuariFen.LRF;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.UI;
using SBO.UI.FormItems;

namespace MasterDataManager.BusinessPartnerMasterDataManager.View
{
    /// <summary>
    /// Tab control that implements IOptionsTab for BusinessPartnerPaymentTerms, the type GetOptions
    /// builds.
    /// </summary>
    public class PaymentTermsTabUserControl : B1UserControl, IOptionsTab<BusinessPartnerPaymentTerms>
    {
        public PaymentTermsTabUserControl(B1Form form) : base(form)
        {
        }

        /// <summary>
        /// The limits use dt_RATE and the interest and discount fields use dt_PERCENT, all without
        /// a length. The list-chosen codes are dt_LONG_NUMBER of length 11, except the dunning
        /// term, which is 25-character text. The partial-delivery fields are 30-character text.
        /// </summary>
        public override void Design(B1UserControlPlacement placement)
        {
            Form.UserDatasources.Add(Userdatasource.OptionAllowPartialDeliveryOnSalesOrder,
                BoDataType.dt_SHORT_TEXT, 30);
            Form.UserDatasources.Add(Userdatasource.OptionAllowPartialDeliveryPerRow,
                BoDataType.dt_SHORT_TEXT, 30);
            Form.UserDatasources.Add(Userdatasource.OptionCommitmentLimit,
                BoDataType.dt_RATE);
            Form.UserDatasources.Add(Userdatasource.OptionCommitmentLimitChange,
                BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionCreditLimit,
                BoDataType.dt_RATE);
            Form.UserDatasources.Add(Userdatasource.OptionCreditLimitChange,
                BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionDunningTerm,
                BoDataType.dt_SHORT_TEXT, 25);
            Form.UserDatasources.Add(Userdatasource.OptionInterestOnArrears,
                BoDataType.dt_PERCENT);
            Form.UserDatasources.Add(Userdatasource.OptionInterestOnArrearsChange,
                BoDataType.dt_SHORT_TEXT, 1);
            Form.UserDatasources.Add(Userdatasource.OptionPaymentTerms,
                BoDataType.dt_LONG_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.OptionPricelist,
                BoDataType.dt_LONG_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.OptionPriority,
                BoDataType.dt_LONG_NUMBER, 11);
            Form.UserDatasources.Add(Userdatasource.OptionTotalDiscount,
                BoDataType.dt_PERCENT);
            Form.UserDatasources.Add(Userdatasource.OptionTotalDiscountChange,
                BoDataType.dt_SHORT_TEXT, 1);


            B1StaticText stAllowPartialDeliveryOnSalesOrder = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionAllowPartialDeliveryOnSalesOrder,
                LRF.Translation.AllowPartialDeliveryOnSalesOrder, 220);
            B1StaticText stAllowPartialDeliveryPerRow = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionAllowPartialDeliveryPerRow,
                LRF.Translation.AllowPartialDeliveryPerRow, 220);
            // The labels for commitment limit, credit limit, interest and total discount are 199
            // wide instead of 220, because their rows hold a checkbox plus an edit text.
            B1StaticText stCommitmentLimit = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionCommitmentLimit, LRF.Translation.CommitmentLimit, 199);
            B1StaticText stCredidtLimit = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionCreditLimit, LRF.Translation.CreditLimit, 199);
            // Dunning term, payment terms, price list and total discount take their captions from
            // SboTranslation; the rest use LRF.Translation.
            B1StaticText stDunningTerm = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionDunningTerm, SboTranslation.DunningTerm, 220);
            B1StaticText stInterestOnArrears = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionInterestOnArrears, LRF.Translation.InterestOnArrearsProcentage, 199);
            B1StaticText stPaymentTerm = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionPaymentTerms, SboTranslation.PaymentTerms, 220);
            B1StaticText stPricelist = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionPricelist, SboTranslation.PriceList, 220);
            B1StaticText stPriority = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionPriority, LRF.Translation.Priority, 220);
            B1StaticText stTotalDiscount = Form.StaticTexts.AddToPane(placement.Panelevel,
                StaticText.OptionTotalDiscount, SboTranslation.TotalDiscount, 199);

            B1ComboBox cbOptionAllowPartialDeliveryOnSalesOrder = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.OptionAllowPartialDeliveryOnSalesOrder, true,
                Userdatasource.OptionAllowPartialDeliveryOnSalesOrder, 300);
            B1ComboBox cbOptionAllowPartialDeliveryPerRow = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.OptionAllowPartialDeliveryPerRow, true,
                Userdatasource.OptionAllowPartialDeliveryPerRow, 300);
            B1ComboBox cbOptionDunningTerm = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.OptionDunningTerm, true, Userdatasource.OptionDunningTerm, 300);
            B1ComboBox cbOptionPaymentTerms = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.OptionPaymentTerms, true, Userdatasource.OptionPaymentTerms, 300);
            B1ComboBox cbOptionPricelist = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.OptionPricelist, true, Userdatasource.OptionPricelist, 300);
            B1ComboBox cbOptionPriority = Form.ComboBoxes.AddToPane(placement.Panelevel,
                Combobox.OptionPriority, true, Userdatasource.OptionPriority, 300);

            // The four edit texts are not passed to PlaceItems; each is attached beside its change
            // checkbox after the layout.
            B1EditText etOptionCommitmentLimit = Form.EditTexts.AddToPane(placement.Panelevel,
                EditText.OptionCommitmentLimit, LRF.Translation.CommitmentLimit,
                Userdatasource.OptionCommitmentLimit, 300);
            B1EditText etOptionCreditLimit = Form.EditTexts.AddToPane(placement.Panelevel,
                EditText.OptionCreditLimit, LRF.Translation.CreditLimit,
                Userdatasource.OptionCreditLimit, 300);
            B1EditText etOptionInterestOnArrears = Form.EditTexts.AddToPane(placement.Panelevel,
                EditText.OptionInterestOnArrears, LRF.Translation.InterestOnArrearsProcentage,
                Userdatasource.OptionInterestOnArrears, 300);
            B1EditText etOptionTotalDiscount = Form.EditTexts.AddToPane(placement.Panelevel,
                EditText.OptionTotalDiscount, SboTranslation.TotalDiscount,
                Userdatasource.OptionTotalDiscount, 300);

            B1CheckBox cbOptionTotalDiscountChange = Form.CheckBoxes.AddToPane(placement.Panelevel,
                Checkbox.OptionTotalDiscountChange, string.Empty,
                Userdatasource.OptionTotalDiscountChange, 20);
            B1CheckBox cbOptionInterestOnArrearsChange = Form.CheckBoxes.AddToPane(placement.Panelevel,
                Checkbox.OptionInterestOnArrearsChange, string.Empty,
                Userdatasource.OptionInterestOnArrearsChange, 20);
            B1CheckBox cbOptionCommitmentLimitChange = Form.CheckBoxes.AddToPane(placement.Panelevel,
                Checkbox.OptionCommitmentLimitChange, string.Empty,
                Userdatasource.OptionCommitmentLimitChange, 20);
            B1CheckBox cbOptionCreditLimitChange = Form.CheckBoxes.AddToPane(placement.Panelevel,
                Checkbox.OptionCreditLimitChange, string.Empty,
                Userdatasource.OptionCreditLimitChange, 20);

            // The payment-terms label gets a fixed position and is the first item handed to
            // PlaceItems.
            stPaymentTerm.Move(380, 75);

            // Items go as label/control pairs in display order. For interest, total discount,
            // credit limit and commitment limit, the control in the pair is the change checkbox,
            // not the amount field.
            Form.PlaceItems(2, true, 15, 5,
                stPaymentTerm,
                cbOptionPaymentTerms,
                stInterestOnArrears,
                cbOptionInterestOnArrearsChange,
                stPricelist,
                cbOptionPricelist,
                stTotalDiscount,
                cbOptionTotalDiscountChange,
                stCredidtLimit,
                cbOptionCreditLimitChange,
                stCommitmentLimit,
                cbOptionCommitmentLimitChange,
                stDunningTerm,
                cbOptionDunningTerm,
                stPriority,
                cbOptionPriority,
                stAllowPartialDeliveryOnSalesOrder,
                cbOptionAllowPartialDeliveryOnSalesOrder,
                stAllowPartialDeliveryPerRow,
                cbOptionAllowPartialDeliveryPerRow
                );

            // These calls must follow PlaceItems, because the checkboxes only have their final
            // positions after it runs. The 1 is the same gap used in the Intrastat tab.
            etOptionInterestOnArrears.PlaceRightTo(cbOptionInterestOnArrearsChange, 1);
            etOptionTotalDiscount.PlaceRightTo(cbOptionTotalDiscountChange, 1);
            etOptionCreditLimit.PlaceRightTo(cbOptionCreditLimitChange, 1);
            etOptionCommitmentLimit.PlaceRightTo(cbOptionCommitmentLimitChange, 1);

            // The tab stops list the edit texts for the four amount rows and skip their
            // checkboxes, keeping the same row order as the layout.
            Form.SetTabOrder(300, Combobox.OptionPaymentTerms, EditText.OptionInterestOnArrears, Combobox.OptionPricelist,
                EditText.OptionTotalDiscount, EditText.OptionCreditLimit, EditText.OptionCommitmentLimit, Combobox.OptionDunningTerm,
                Combobox.OptionPriority, Combobox.OptionAllowPartialDeliveryOnSalesOrder, Combobox.OptionAllowPartialDeliveryPerRow);
        }

        /// <summary>
        /// Sets the amounts to 0 and their change flags to "N". The partial-delivery,
        /// payment-terms, price-list and priority combos start at -999, and the dunning-term combo
        /// at "X". GetOptions reads the "N" flags back through ValueAsBoolean.
        /// </summary>
        public void Reset()
        {
            Form.EditTexts[EditText.OptionCommitmentLimit].SetDatasourceValue(0);
            Form.EditTexts[EditText.OptionCreditLimit].SetDatasourceValue(0);
            Form.EditTexts[EditText.OptionInterestOnArrears].SetDatasourceValue(0);
            Form.EditTexts[EditText.OptionTotalDiscount].SetDatasourceValue(0);
            Form.CheckBoxes[Checkbox.OptionCommitmentLimitChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionCreditLimitChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionInterestOnArrearsChange].SetDatasourceValue("N");
            Form.CheckBoxes[Checkbox.OptionTotalDiscountChange].SetDatasourceValue("N");
            Form.ComboBoxes[Combobox.OptionAllowPartialDeliveryOnSalesOrder].SetDatasourceValue(-999);
            Form.ComboBoxes[Combobox.OptionAllowPartialDeliveryPerRow].SetDatasourceValue(-999);
            Form.ComboBoxes[Combobox.OptionDunningTerm].SetDatasourceValue("X");
            Form.ComboBoxes[Combobox.OptionPaymentTerms].SetDatasourceValue(-999);
            Form.ComboBoxes[Combobox.OptionPricelist].SetDatasourceValue(-999);
            Form.ComboBoxes[Combobox.OptionPriority].SetDatasourceValue(-999);
        }

        /// <summary>
        /// The arguments are in alphabetical order of option name, not in the on-screen order, and
        /// each amount is followed directly by its change flag. The amounts come back as doubles,
        /// the codes as integers, and the dunning term as a string.
        /// </summary>
        public BusinessPartnerPaymentTerms GetOptions()
        {
            return
                new BusinessPartnerPaymentTerms(
                    Form.UserDatasources[Userdatasource.OptionAllowPartialDeliveryOnSalesOrder]
                        .ValueAsInteger,
                    Form.UserDatasources[Userdatasource.OptionAllowPartialDeliveryPerRow]
                        .ValueAsInteger,
                    Form.UserDatasources[Userdatasource.OptionCommitmentLimit]
                        .ValueAsDouble,
                    Form.UserDatasources[Userdatasource.OptionCommitmentLimitChange]
                        .ValueAsBoolean,
                    Form.UserDatasources[Userdatasource.OptionCreditLimit]
                        .ValueAsDouble,
                    Form.UserDatasources[Userdatasource.OptionCreditLimitChange]
                        .ValueAsBoolean,
                    Form.UserDatasources[Userdatasource.OptionDunningTerm]
                        .ValueAsString,
                    Form.UserDatasources[Userdatasource.OptionInterestOnArrears]
                        .ValueAsDouble,
                    Form.UserDatasources[Userdatasource.OptionInterestOnArrearsChange]
                        .ValueAsBoolean,
                    Form.UserDatasources[Userdatasource.OptionPaymentTerms]
                        .ValueAsInteger,
                    Form.UserDatasources[Userdatasource.OptionPricelist]
                        .ValueAsInteger,
                    Form.UserDatasources[Userdatasource.OptionPriority]
                        .ValueAsInteger,
                    Form.UserDatasources[Userdatasource.OptionTotalDiscount]
                        .ValueAsDouble,
                    Form.UserDatasources[Userdatasource.OptionTotalDiscountChange]
                        .ValueAsBoolean);
        }

        /// <summary>
        /// Payment terms are loaded straight from Common. The price list, dunning term and priority
        /// combos first get extra entries in the dictionaries Common returns.
        /// </summary>
        public void Fill()
        {
            this.Form.PopulateComboBoxAsInteger(Combobox.OptionPaymentTerms, Common.PaymentTerms, true);

            // The keys are strings even though this combo is populated as integers. "-1" and "-2"
            // add the last purchased price and last evaluated price entries.
            var prices = Common.Pricelists;
            // The ContainsKey guard stops an entry from being added when its key is already
            // present in what Common returned.
            if (!prices.ContainsKey("-1"))
            {
                prices.Add("-1", LRF.Translation.LastPurchasedPrice);
            }
            if (!prices.ContainsKey("-2"))
            {
                prices.Add("-2", LRF.Translation.LastEvaluatedPrice);
            }
            Form.PopulateComboBoxAsInteger(Combobox.OptionPricelist, prices, true);

            // Adds an entry with an empty key; its caption is the RemoveValue translation in
            // square brackets, built by string.Format. Because this is a Dictionary, an unguarded
            // Add of an existing key would throw, hence the ContainsKey check.
            Dictionary<string, string> dunning = Common.DunningTerms;
            if (!dunning.ContainsKey(string.Empty))
            {
                dunning.Add(string.Empty, string.Format("[{0}]", LRF.Translation.RemoveValue));
            }
            // Unlike the integer combos, this one is populated as strings, so its empty key can
            // stand as it is.
            this.Form.PopulateComboBoxAsString(Combobox.OptionDunningTerm, dunning, false);

            Dictionary<string, string> pri = Common.BpPriorities;
            // Priority uses "-1" as the key for its bracketed RemoveValue entry, unlike the empty
            // key used for dunning terms. Reset's -999 is a separate value from this entry.
            if (!pri.ContainsKey("-1"))
            {
                pri.Add("-1", string.Format("[{0}]", LRF.Translation.RemoveValue));
            }
            this.Form.PopulateComboBoxAsInteger(Combobox.OptionPriority, pri, true);

            // The two partial-delivery combos are filled by PopulateComboBoxSpecialIgnoreYesNo,
            // matching the -999 Reset gives them.
            this.Form.PopulateComboBoxSpecialIgnoreYesNo(Combobox.OptionAllowPartialDeliveryOnSalesOrder);
            this.Form.PopulateComboBoxSpecialIgnoreYesNo(Combobox.OptionAllowPartialDeliveryPerRow);
        }

        /// <summary>
        /// Ids for the change checkboxes. Design binds each one to the Userdatasource entry of the
        /// same name, and Reset looks them up to write "N".
        /// </summary>
        private struct Checkbox
        {
            public const string OptionTotalDiscountChange = "BOY_121";
            public const string OptionInterestOnArrearsChange = "BOY_112";
            public const string OptionCreditLimitChange = "BOY_118";
            public const string OptionCommitmentLimitChange = "BOY_119";
        }

        /// <summary>
        /// Ids under which Design registers the combos and by which Reset and Fill look them up.
        /// </summary>
        private struct Combobox
        {
            public const string OptionPaymentTerms = "BOY_67";
            public const string OptionPricelist = "BOY_68";
            public const string OptionDunningTerm = "BOY_69";
            public const string OptionPriority = "BOY_70";
            public const string OptionAllowPartialDeliveryOnSalesOrder = "BOY_71";
            public const string OptionAllowPartialDeliveryPerRow = "BOY_72";
        }

        /// <summary>
        /// Ids for the four amount edit texts. Design attaches each one beside its change checkbox,
        /// and Reset zeroes them.
        /// </summary>
        private struct EditText
        {
            public const string OptionInterestOnArrears = "BOY_55";
            public const string OptionTotalDiscount = "BOY_56";
            public const string OptionCreditLimit = "BOY_57";
            public const string OptionCommitmentLimit = "BOY_58";
        }

        private struct StaticText
        {
            public const string OptionPaymentTerms = "BOY_34";
            public const string OptionInterestOnArrears = "BOY_35";
            public const string OptionPricelist = "BOY_36";
            public const string OptionTotalDiscount = "BOY_37";
            public const string OptionCreditLimit = "BOY_38";
            public const string OptionCommitmentLimit = "BOY_39";
            public const string OptionDunningTerm = "BOY_40";
            public const string OptionPriority = "BOY_41";
            public const string OptionAllowPartialDeliveryOnSalesOrder = "BOY_42";
            public const string OptionAllowPartialDeliveryPerRow = "BOY_43";
        }

        /// <summary>
        /// Datasource ids. The four change-flag ids back the checkboxes of the same name, and
        /// GetOptions reads them as booleans next to their amounts.
        /// </summary>
        private struct Userdatasource
        {
            public const string OptionPaymentTerms = "BOY_89";
            public const string OptionInterestOnArrears = "BOY_90";
            public const string OptionPricelist = "BOY_91";
            public const string OptionTotalDiscount = "BOY_92";
            public const string OptionCreditLimit = "BOY_93";
            public const string OptionCommitmentLimit = "BOY_94";
            public const string OptionDunningTerm = "BOY_95";
            public const string OptionPriority = "BOY_96";
            public const string OptionAllowPartialDeliveryOnSalesOrder = "BOY_97";
            public const string OptionAllowPartialDeliveryPerRow = "BOY_98";

            public const string OptionInterestOnArrearsChange = "BOY_113";
            public const string OptionTotalDiscountChange = "BOY_114";
            public const string OptionCreditLimitChange = "BOY_115";
            public const string OptionCommitmentLimitChange = "BOY_116";
        }
    }
}
